/*
 * A progress window for a run that copies files and then optimizes CSS and HTML files, showing a
 * log list, a status label and a progress bar. start must run before any update, since it sets
 * fileMost and the bar maximum that update counts against. Each update adds the saved bytes and
 * moves the bar and the "n/most" count, enabling OK once the count reaches fileMost. startCopy
 * zeroes the counters for a new run, and Status_Closing hides the window instead of closing it.
 */
#region Using directives

using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Management;

#endregion

namespace DreamWhittler {
    public class Status : System.Windows.Forms.Form {
        public System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Label statLabel;
        private System.Windows.Forms.Button okButt;
        /// <summary>
        /// Running total of saved bytes, summed by update and zeroed only by startCopy.
        /// </summary>
        private long bytes=0;
        private int fileNum=0;
        /// <summary>
        /// Expected file count from start; with 0, the first update already enables OK.
        /// </summary>
        private int fileMost=0;
        private System.Windows.Forms.ProgressBar progressBar1;
        private delegate void HelperDelegate(string line);


        private System.ComponentModel.Container components = null;

        public Status() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.okButt = new System.Windows.Forms.Button();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.statLabel = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // okButt
            // 
            this.okButt.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.okButt.Enabled = false;
            this.okButt.Location = new System.Drawing.Point(360, 128);
            this.okButt.Name = "okButt";
            this.okButt.Size = new System.Drawing.Size(75, 24);
            this.okButt.TabIndex = 3;
            this.okButt.Text = "OK";
            this.okButt.Click += new System.EventHandler(this.okButt_Click);
            // 
            // listBox1
            // 
            this.listBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.listBox1.Location = new System.Drawing.Point(0, 0);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(440, 121);
            this.listBox1.TabIndex = 2;
            // 
            // statLabel
            // 
            this.statLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.statLabel.Location = new System.Drawing.Point(8, 128);
            this.statLabel.Name = "statLabel";
            this.statLabel.Size = new System.Drawing.Size(120, 23);
            this.statLabel.TabIndex = 5;
            this.statLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.progressBar1.Location = new System.Drawing.Point(136, 128);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(216, 23);
            this.progressBar1.Step = 1;
            this.progressBar1.TabIndex = 6;
            // 
            // Status
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(440, 158);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.statLabel);
            this.Controls.Add(this.okButt);
            this.Controls.Add(this.listBox1);
            this.Name = "Status";
            this.Text = "Status";
            this.Resize += new System.EventHandler(this.Status_Resize);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Status_Closing);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// For example, most = 5 sets the bar maximum to 5 and the label to "0/5".
        /// </summary>
        public void start(int most) {
            if (this.InvokeRequired) {
                this.Invoke(new MethodInvoker(delegate { start(most); }));
                return;
            }
            listBox1.Items.Add("Optimizing HTML Files ...");
            fileMost=most;
            progressBar1.Maximum=most;
            statLabel.Text="0/"+fileMost.ToString();
        }

        public void startCopy () {
            // Only the counters and bar value are reset; fileMost and the bar maximum keep their
            // old values until start runs.
            bytes=0;
            fileNum=0;
            progressBar1.Value=0;
            listBox1.Items.Add("Copying Files ...");
        }
        public void startCSS () {
            if (this.InvokeRequired) {
                this.Invoke(new MethodInvoker(delegate { startCSS(); }));
                return;
            }
            // Clearing drops the per-file copy log and keeps one summary line in its place.
            listBox1.Items.Clear();
            listBox1.Items.Add("Copying Files ... Done.");
            listBox1.Items.Add("Optimizing CSS Files ...");
        }

        /// <summary>
        /// Only the label text changes; no file or byte is counted.
        /// </summary>
        public void copyUpdate(string line) {
            dostat(line);
        }

        public void update(string line, long saved) {
            if (this.InvokeRequired) {
                this.Invoke(new MethodInvoker(delegate { update(line, saved); }));
                return;
            }
            bytes=bytes+saved;
            listBox1.Items.Add(line+" -- Removed "+saved.ToString()+" Bytes");
            progressBar1.Increment(1);
            fileNum++;
            // Integer division rounds down, so 3000 saved bytes show as "2 KB".
            dostat("Removed: "+(bytes/1024)+" KB\nFiles: "+fileNum.ToString()+"/"+fileMost.ToString());
            // Using >= also keeps OK enabled if more updates arrive than fileMost.
            if (fileNum>=fileMost) {
                okButt.Enabled = true;
            }
        }

        /// <summary>
        /// Re-enters itself on the UI thread through Invoke when called from a worker thread, as
        /// start, startCSS and update do.
        /// </summary>
        private void dostat(string line) {
            if (this.InvokeRequired) {
                object[] arg={line};
                this.Invoke(new HelperDelegate(this.dostat), arg);
            } else
                statLabel.Text=line;
        }

        private void okButt_Click(object sender, System.EventArgs e) {
            // The list and label are cleared so the reused window starts empty next time.
            okButt.Enabled = false;
            listBox1.Items.Clear();
            statLabel.Text="";
            Close();
        }

        private void Status_Resize(object sender, System.EventArgs e) {
            // The list fills the height above the bottom-anchored row of button, label and bar.
            listBox1.Height=okButt.Location.Y;
        }

        /// <summary>
        /// Closing is cancelled and the form only hidden, so the same instance can be shown again;
        /// startCopy resets its counters (bytes, fileNum) for the next run.
        /// </summary>
        private void Status_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            e.Cancel = true;
            this.Visible = false;
        }
    }
}
