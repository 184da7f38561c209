/*
 * A settings dialog that edits one site entry in the owning form's site list, and also handles
 * product registration. OK requires the name and both paths. addSite then rejects any other site
 * that shares the name, local path or save path. If it passes, addSite creates or updates a Site,
 * mirrors its name in form1.listBox1 and calls form1.saveSites. loadSite copies form1.theSite into
 * the controls and records it in editedSite, which addSite uses to update rather than add. On
 * load, a config2.dat whose second line matches a CPU-salted hash of its first line sets
 * form1.registered and removes the Link tab. Closing only hides the form, so one instance is shown
 * again and again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Management;
using System.Net;
namespace DreamWhittler
{
	/// <summary>
	/// Summary description for setup.
	/// </summary>
	public class setup : System.Windows.Forms.Form
	{
		/// <summary>
		/// Owning main form; its sites list, listBox1, theSite, saveSites and registered flag are
		/// all read or written here.
		/// </summary>
		private DreamWhittler.Form1 form1;
		/// <summary>
		/// Site being edited, set only by loadSite. While null, addSite appends a new Site;
		/// otherwise it overwrites this one, and it is skipped in the duplicate check.
		/// </summary>
		private Site editedSite;
		/// <summary>
		/// Expected license value, set by testCode before its download. buyButt_Click writes it to
		/// config2.dat only after testCode returns true.
		/// </summary>
		private string contents;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.Button cancelBut;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		private System.Windows.Forms.CheckBox DW;
		private System.Windows.Forms.CheckBox whiteSpace;
		private System.Windows.Forms.Button okBut;
		private System.Windows.Forms.TextBox siteName;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox lineBreaks;
		private System.Windows.Forms.TextBox locPath;
		private System.Windows.Forms.Button saveBrowse;
		public System.Windows.Forms.TextBox savePath;
		private System.Windows.Forms.Button localBrowse;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox subFolders;
		private System.Windows.Forms.CheckBox checkBox1;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox textBox2;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.CheckBox checkBox2;
		private System.Windows.Forms.TextBox textBox3;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.CheckBox checkBox3;
		private System.Windows.Forms.CheckBox tabs;
		private System.Windows.Forms.TabPage htmltab;
		private System.Windows.Forms.TabPage csstab;
		private System.Windows.Forms.TabPage ftptab;
		private System.Windows.Forms.CheckBox css;
		private System.Windows.Forms.CheckBox cssws;
		private System.Windows.Forms.CheckBox csslb;
		private System.Windows.Forms.CheckBox cssoc;
		private System.Windows.Forms.CheckBox cssvn;
		private System.Windows.Forms.CheckBox csstb;
		private System.Windows.Forms.CheckBox csscom;
		private System.Windows.Forms.GroupBox cssGroupBox;
		private System.Windows.Forms.TabPage linktab;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.ComboBox lsize;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.ComboBox lloc;
		private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.TextBox codeBox;
		private System.Windows.Forms.Button buyButt;
		private System.Windows.Forms.TextBox emailBox;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label13;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent runs first so every control exists before any other member touches
		/// it.
		/// </summary>
		public setup(DreamWhittler.Form1 form1)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		 this.form1=form1;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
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
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(setup));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.htmltab = new System.Windows.Forms.TabPage();
			this.siteName = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.locPath = new System.Windows.Forms.TextBox();
			this.saveBrowse = new System.Windows.Forms.Button();
			this.savePath = new System.Windows.Forms.TextBox();
			this.localBrowse = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.subFolders = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.tabs = new System.Windows.Forms.CheckBox();
			this.DW = new System.Windows.Forms.CheckBox();
			this.whiteSpace = new System.Windows.Forms.CheckBox();
			this.lineBreaks = new System.Windows.Forms.CheckBox();
			this.csstab = new System.Windows.Forms.TabPage();
			this.cssGroupBox = new System.Windows.Forms.GroupBox();
			this.csscom = new System.Windows.Forms.CheckBox();
			this.csstb = new System.Windows.Forms.CheckBox();
			this.cssvn = new System.Windows.Forms.CheckBox();
			this.cssoc = new System.Windows.Forms.CheckBox();
			this.csslb = new System.Windows.Forms.CheckBox();
			this.cssws = new System.Windows.Forms.CheckBox();
			this.css = new System.Windows.Forms.CheckBox();
			this.ftptab = new System.Windows.Forms.TabPage();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.checkBox3 = new System.Windows.Forms.CheckBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.checkBox2 = new System.Windows.Forms.CheckBox();
			this.textBox3 = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.linktab = new System.Windows.Forms.TabPage();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.label11 = new System.Windows.Forms.Label();
			this.codeBox = new System.Windows.Forms.TextBox();
			this.buyButt = new System.Windows.Forms.Button();
			this.emailBox = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.label10 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.lloc = new System.Windows.Forms.ComboBox();
			this.label8 = new System.Windows.Forms.Label();
			this.lsize = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.cancelBut = new System.Windows.Forms.Button();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.okBut = new System.Windows.Forms.Button();
			this.label13 = new System.Windows.Forms.Label();
			this.tabControl1.SuspendLayout();
			this.htmltab.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.csstab.SuspendLayout();
			this.cssGroupBox.SuspendLayout();
			this.ftptab.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.linktab.SuspendLayout();
			this.groupBox6.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.htmltab);
			this.tabControl1.Controls.Add(this.csstab);
			this.tabControl1.Controls.Add(this.ftptab);
			this.tabControl1.Controls.Add(this.linktab);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Top;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(344, 272);
			this.tabControl1.TabIndex = 13;
			// 
			// htmltab
			// 
			this.htmltab.Controls.Add(this.siteName);
			this.htmltab.Controls.Add(this.label3);
			this.htmltab.Controls.Add(this.groupBox1);
			this.htmltab.Controls.Add(this.groupBox2);
			this.htmltab.Location = new System.Drawing.Point(4, 22);
			this.htmltab.Name = "htmltab";
			this.htmltab.Size = new System.Drawing.Size(336, 246);
			this.htmltab.TabIndex = 0;
			this.htmltab.Text = "HTML";
			// 
			// siteName
			// 
			this.siteName.Location = new System.Drawing.Point(80, 8);
			this.siteName.Name = "siteName";
			this.siteName.Size = new System.Drawing.Size(248, 20);
			this.siteName.TabIndex = 9;
			this.siteName.Text = "poo";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 8);
			this.label3.Name = "label3";
			this.label3.TabIndex = 8;
			this.label3.Text = "Name of Site:";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.locPath);
			this.groupBox1.Controls.Add(this.saveBrowse);
			this.groupBox1.Controls.Add(this.savePath);
			this.groupBox1.Controls.Add(this.localBrowse);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.subFolders);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Location = new System.Drawing.Point(8, 32);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(320, 128);
			this.groupBox1.TabIndex = 7;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "File Locations";
			// 
			// locPath
			// 
			this.locPath.Location = new System.Drawing.Point(8, 32);
			this.locPath.Name = "locPath";
			this.locPath.Size = new System.Drawing.Size(280, 20);
			this.locPath.TabIndex = 0;
			this.locPath.Text = "C:\\Documents and Settings\\jdoe\\Desktop\\temp";
			// 
			// saveBrowse
			// 
			this.saveBrowse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.saveBrowse.Image = ((System.Drawing.Image)(resources.GetObject("saveBrowse.Image")));
			this.saveBrowse.Location = new System.Drawing.Point(288, 96);
			this.saveBrowse.Name = "saveBrowse";
			this.saveBrowse.Size = new System.Drawing.Size(22, 20);
			this.saveBrowse.TabIndex = 6;
			this.saveBrowse.Text = "...";
			this.saveBrowse.Click += new System.EventHandler(this.saveBrowse_Click);
			// 
			// savePath
			// 
			this.savePath.Location = new System.Drawing.Point(8, 96);
			this.savePath.Name = "savePath";
			this.savePath.Size = new System.Drawing.Size(280, 20);
			this.savePath.TabIndex = 4;
			this.savePath.Text = "C:\\Documents and Settings\\jdoe\\Desktop\\temp1";
			// 
			// localBrowse
			// 
			this.localBrowse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.localBrowse.Image = ((System.Drawing.Image)(resources.GetObject("localBrowse.Image")));
			this.localBrowse.Location = new System.Drawing.Point(288, 32);
			this.localBrowse.Name = "localBrowse";
			this.localBrowse.Size = new System.Drawing.Size(22, 20);
			this.localBrowse.TabIndex = 2;
			this.localBrowse.Text = "...";
			this.localBrowse.Click += new System.EventHandler(this.localBrowse_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.TabIndex = 1;
			this.label1.Text = "Path to local files:";
			// 
			// subFolders
			// 
			this.subFolders.Checked = true;
			this.subFolders.CheckState = System.Windows.Forms.CheckState.Checked;
			this.subFolders.Location = new System.Drawing.Point(24, 56);
			this.subFolders.Name = "subFolders";
			this.subFolders.Size = new System.Drawing.Size(160, 24);
			this.subFolders.TabIndex = 3;
			this.subFolders.Text = "Include Subfolders";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 80);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(152, 23);
			this.label2.TabIndex = 5;
			this.label2.Text = "Path to save stripped files:";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.tabs);
			this.groupBox2.Controls.Add(this.DW);
			this.groupBox2.Controls.Add(this.whiteSpace);
			this.groupBox2.Controls.Add(this.lineBreaks);
			this.groupBox2.Location = new System.Drawing.Point(8, 160);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(320, 72);
			this.groupBox2.TabIndex = 12;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Removal Options";
			// 
			// tabs
			// 
			this.tabs.Checked = true;
			this.tabs.CheckState = System.Windows.Forms.CheckState.Checked;
			this.tabs.Location = new System.Drawing.Point(112, 16);
			this.tabs.Name = "tabs";
			this.tabs.Size = new System.Drawing.Size(64, 24);
			this.tabs.TabIndex = 10;
			this.tabs.Text = "Tabs";
			// 
			// DW
			// 
			this.DW.Checked = true;
			this.DW.CheckState = System.Windows.Forms.CheckState.Checked;
			this.DW.Location = new System.Drawing.Point(8, 16);
			this.DW.Name = "DW";
			this.DW.TabIndex = 9;
			this.DW.Text = "DW comments";
			// 
			// whiteSpace
			// 
			this.whiteSpace.Checked = true;
			this.whiteSpace.CheckState = System.Windows.Forms.CheckState.Checked;
			this.whiteSpace.Location = new System.Drawing.Point(8, 40);
			this.whiteSpace.Name = "whiteSpace";
			this.whiteSpace.Size = new System.Drawing.Size(96, 24);
			this.whiteSpace.TabIndex = 7;
			this.whiteSpace.Text = "Whitespace";
			// 
			// lineBreaks
			// 
			this.lineBreaks.Checked = true;
			this.lineBreaks.CheckState = System.Windows.Forms.CheckState.Checked;
			this.lineBreaks.Location = new System.Drawing.Point(112, 40);
			this.lineBreaks.Name = "lineBreaks";
			this.lineBreaks.Size = new System.Drawing.Size(88, 24);
			this.lineBreaks.TabIndex = 8;
			this.lineBreaks.Tag = "";
			this.lineBreaks.Text = "Line Breaks";
			// 
			// csstab
			// 
			this.csstab.Controls.Add(this.cssGroupBox);
			this.csstab.Controls.Add(this.css);
			this.csstab.Location = new System.Drawing.Point(4, 22);
			this.csstab.Name = "csstab";
			this.csstab.Size = new System.Drawing.Size(336, 246);
			this.csstab.TabIndex = 2;
			this.csstab.Text = "CSS";
			// 
			// cssGroupBox
			// 
			this.cssGroupBox.Controls.Add(this.csscom);
			this.cssGroupBox.Controls.Add(this.csstb);
			this.cssGroupBox.Controls.Add(this.cssvn);
			this.cssGroupBox.Controls.Add(this.cssoc);
			this.cssGroupBox.Controls.Add(this.csslb);
			this.cssGroupBox.Controls.Add(this.cssws);
			this.cssGroupBox.Location = new System.Drawing.Point(8, 40);
			this.cssGroupBox.Name = "cssGroupBox";
			this.cssGroupBox.Size = new System.Drawing.Size(320, 96);
			this.cssGroupBox.TabIndex = 1;
			this.cssGroupBox.TabStop = false;
			this.cssGroupBox.Text = "CSS Optimization Options";
			// 
			// csscom
			// 
			this.csscom.Checked = true;
			this.csscom.CheckState = System.Windows.Forms.CheckState.Checked;
			this.csscom.Location = new System.Drawing.Point(152, 40);
			this.csscom.Name = "csscom";
			this.csscom.Size = new System.Drawing.Size(128, 24);
			this.csscom.TabIndex = 6;
			this.csscom.Text = "Remove Comments";
			// 
			// csstb
			// 
			this.csstb.Checked = true;
			this.csstb.CheckState = System.Windows.Forms.CheckState.Checked;
			this.csstb.Location = new System.Drawing.Point(8, 64);
			this.csstb.Name = "csstb";
			this.csstb.TabIndex = 5;
			this.csstb.Text = "Remove Tabs";
			// 
			// cssvn
			// 
			this.cssvn.Enabled = false;
			this.cssvn.Location = new System.Drawing.Point(152, 16);
			this.cssvn.Name = "cssvn";
			this.cssvn.TabIndex = 4;
			this.cssvn.Text = "Var Names";
			// 
			// cssoc
			// 
			this.cssoc.Enabled = false;
			this.cssoc.Location = new System.Drawing.Point(152, 64);
			this.cssoc.Name = "cssoc";
			this.cssoc.TabIndex = 3;
			this.cssoc.Text = "Optimize code";
			// 
			// csslb
			// 
			this.csslb.Checked = true;
			this.csslb.CheckState = System.Windows.Forms.CheckState.Checked;
			this.csslb.Location = new System.Drawing.Point(8, 40);
			this.csslb.Name = "csslb";
			this.csslb.Size = new System.Drawing.Size(152, 24);
			this.csslb.TabIndex = 2;
			this.csslb.Text = "Remove Line Breaks";
			// 
			// cssws
			// 
			this.cssws.Checked = true;
			this.cssws.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cssws.Location = new System.Drawing.Point(8, 16);
			this.cssws.Name = "cssws";
			this.cssws.Size = new System.Drawing.Size(144, 24);
			this.cssws.TabIndex = 1;
			this.cssws.Text = "Remove White Space";
			this.cssws.CheckedChanged += new System.EventHandler(this.cssws_CheckedChanged);
			// 
			// css
			// 
			this.css.Checked = true;
			this.css.CheckState = System.Windows.Forms.CheckState.Checked;
			this.css.Location = new System.Drawing.Point(8, 8);
			this.css.Name = "css";
			this.css.TabIndex = 0;
			this.css.Text = "Optimize CSS";
			this.css.CheckedChanged += new System.EventHandler(this.css_CheckedChanged);
			// 
			// ftptab
			// 
			this.ftptab.Controls.Add(this.groupBox4);
			this.ftptab.Controls.Add(this.groupBox3);
			this.ftptab.Location = new System.Drawing.Point(4, 22);
			this.ftptab.Name = "ftptab";
			this.ftptab.Size = new System.Drawing.Size(336, 246);
			this.ftptab.TabIndex = 1;
			this.ftptab.Text = "FTP";
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.checkBox3);
			this.groupBox4.Enabled = false;
			this.groupBox4.Location = new System.Drawing.Point(0, 120);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(336, 100);
			this.groupBox4.TabIndex = 2;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "FTP upload settings";
			// 
			// checkBox3
			// 
			this.checkBox3.Location = new System.Drawing.Point(8, 16);
			this.checkBox3.Name = "checkBox3";
			this.checkBox3.Size = new System.Drawing.Size(144, 24);
			this.checkBox3.TabIndex = 0;
			this.checkBox3.Text = "Only upload newer files";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.checkBox2);
			this.groupBox3.Controls.Add(this.textBox3);
			this.groupBox3.Controls.Add(this.label6);
			this.groupBox3.Controls.Add(this.textBox2);
			this.groupBox3.Controls.Add(this.label5);
			this.groupBox3.Controls.Add(this.textBox1);
			this.groupBox3.Controls.Add(this.label4);
			this.groupBox3.Controls.Add(this.checkBox1);
			this.groupBox3.Enabled = false;
			this.groupBox3.Location = new System.Drawing.Point(0, 0);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(336, 120);
			this.groupBox3.TabIndex = 1;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "FTP Logon Settings";
			// 
			// checkBox2
			// 
			this.checkBox2.Location = new System.Drawing.Point(240, 88);
			this.checkBox2.Name = "checkBox2";
			this.checkBox2.Size = new System.Drawing.Size(72, 24);
			this.checkBox2.TabIndex = 7;
			this.checkBox2.Text = "Save PW";
			// 
			// textBox3
			// 
			this.textBox3.Location = new System.Drawing.Point(80, 88);
			this.textBox3.Name = "textBox3";
			this.textBox3.PasswordChar = '*';
			this.textBox3.Size = new System.Drawing.Size(152, 20);
			this.textBox3.TabIndex = 6;
			this.textBox3.Text = "";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 88);
			this.label6.Name = "label6";
			this.label6.TabIndex = 5;
			this.label6.Text = "Password:";
			// 
			// textBox2
			// 
			this.textBox2.Location = new System.Drawing.Point(80, 64);
			this.textBox2.Name = "textBox2";
			this.textBox2.Size = new System.Drawing.Size(232, 20);
			this.textBox2.TabIndex = 4;
			this.textBox2.Text = "";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 64);
			this.label5.Name = "label5";
			this.label5.TabIndex = 3;
			this.label5.Text = "Login:";
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(80, 40);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(232, 20);
			this.textBox1.TabIndex = 2;
			this.textBox1.Text = "";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 40);
			this.label4.Name = "label4";
			this.label4.TabIndex = 1;
			this.label4.Text = "Site Address:";
			// 
			// checkBox1
			// 
			this.checkBox1.Location = new System.Drawing.Point(8, 16);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.TabIndex = 0;
			this.checkBox1.Text = "Enable FTP";
			// 
			// linktab
			// 
			this.linktab.Controls.Add(this.groupBox6);
			this.linktab.Controls.Add(this.groupBox5);
			this.linktab.Location = new System.Drawing.Point(4, 22);
			this.linktab.Name = "linktab";
			this.linktab.Size = new System.Drawing.Size(336, 246);
			this.linktab.TabIndex = 3;
			this.linktab.Text = "Link";
			// 
			// groupBox6
			// 
			this.groupBox6.Controls.Add(this.label11);
			this.groupBox6.Controls.Add(this.codeBox);
			this.groupBox6.Controls.Add(this.buyButt);
			this.groupBox6.Controls.Add(this.emailBox);
			this.groupBox6.Controls.Add(this.label9);
			this.groupBox6.Controls.Add(this.linkLabel1);
			this.groupBox6.Controls.Add(this.label10);
			this.groupBox6.Controls.Add(this.label12);
			this.groupBox6.Controls.Add(this.label13);
			this.groupBox6.Location = new System.Drawing.Point(0, 64);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size(336, 180);
			this.groupBox6.TabIndex = 2;
			this.groupBox6.TabStop = false;
			this.groupBox6.Text = "Register";
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(16, 40);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(40, 23);
			this.label11.TabIndex = 11;
			this.label11.Text = "Email:";
			// 
			// codeBox
			// 
			this.codeBox.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.codeBox.Location = new System.Drawing.Point(56, 64);
			this.codeBox.Multiline = true;
			this.codeBox.Name = "codeBox";
			this.codeBox.Size = new System.Drawing.Size(264, 80);
			this.codeBox.TabIndex = 12;
			this.codeBox.Text = "";
			// 
			// buyButt
			// 
			this.buyButt.Location = new System.Drawing.Point(248, 150);
			this.buyButt.Name = "buyButt";
			this.buyButt.TabIndex = 13;
			this.buyButt.Text = "Submit";
			this.buyButt.Click += new System.EventHandler(this.buyButt_Click);
			// 
			// emailBox
			// 
			this.emailBox.Location = new System.Drawing.Point(56, 40);
			this.emailBox.Name = "emailBox";
			this.emailBox.Size = new System.Drawing.Size(264, 20);
			this.emailBox.TabIndex = 10;
			this.emailBox.Text = "";
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(128, 16);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(200, 16);
			this.label9.TabIndex = 9;
			this.label9.Text = "Step 2: Get activation code from email.";
			// 
			// linkLabel1
			// 
			this.linkLabel1.Location = new System.Drawing.Point(48, 16);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(88, 16);
			this.linkLabel1.TabIndex = 8;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "Register Here";
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(8, 16);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(40, 23);
			this.label10.TabIndex = 7;
			this.label10.Text = "Step 1: ";
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(16, 64);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(40, 23);
			this.label12.TabIndex = 14;
			this.label12.Text = "Code:";
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.lloc);
			this.groupBox5.Controls.Add(this.label8);
			this.groupBox5.Controls.Add(this.lsize);
			this.groupBox5.Controls.Add(this.label7);
			this.groupBox5.Location = new System.Drawing.Point(0, 0);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(336, 64);
			this.groupBox5.TabIndex = 1;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "Link Options";
			// 
			// lloc
			// 
			this.lloc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.lloc.Items.AddRange(new object[] {
															"left",
															"center",
															"right"});
			this.lloc.Location = new System.Drawing.Point(216, 24);
			this.lloc.Name = "lloc";
			this.lloc.Size = new System.Drawing.Size(96, 21);
			this.lloc.TabIndex = 3;
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(184, 24);
			this.label8.Name = "label8";
			this.label8.TabIndex = 2;
			this.label8.Text = "Align:";
			// 
			// lsize
			// 
			this.lsize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.lsize.Items.AddRange(new object[] {
															"x-small",
															"small",
															"medium",
															"large",
															"x-large"});
			this.lsize.Location = new System.Drawing.Point(72, 24);
			this.lsize.Name = "lsize";
			this.lsize.Size = new System.Drawing.Size(96, 21);
			this.lsize.TabIndex = 1;
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(16, 24);
			this.label7.Name = "label7";
			this.label7.TabIndex = 0;
			this.label7.Text = "Font size:";
			// 
			// cancelBut
			// 
			this.cancelBut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelBut.Location = new System.Drawing.Point(184, 277);
			this.cancelBut.Name = "cancelBut";
			this.cancelBut.TabIndex = 11;
			this.cancelBut.Text = "Cancel";
			this.cancelBut.Click += new System.EventHandler(this.cancelBut_Click);
			// 
			// okBut
			// 
			this.okBut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.okBut.Location = new System.Drawing.Point(264, 277);
			this.okBut.Name = "okBut";
			this.okBut.TabIndex = 10;
			this.okBut.Text = "OK";
			this.okBut.Click += new System.EventHandler(this.okBut_Click);
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(8, 152);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(248, 23);
			this.label13.TabIndex = 15;
			this.label13.Text = "Step 3: Fill in your information and click Submit.";
			this.label13.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// setup
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(344, 302);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.cancelBut);
			this.Controls.Add(this.okBut);
			this.Name = "setup";
			this.Text = "setup";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.setup_Closing);
			this.Load += new System.EventHandler(this.setup_Load);
			this.tabControl1.ResumeLayout(false);
			this.htmltab.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.csstab.ResumeLayout(false);
			this.cssGroupBox.ResumeLayout(false);
			this.ftptab.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.linktab.ResumeLayout(false);
			this.groupBox6.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void cancelBut_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void setup_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
				// Cancelling the close keeps the form and its control values alive for the next
				// Show; Close elsewhere in this class just hides it.
				e.Cancel = true;
				this.Visible=false;
		}

		private void okBut_Click(object sender, System.EventArgs e)
		{
			// Only the empty string is rejected, so a field holding just spaces passes.
			if (locPath.Text != "" && savePath.Text != "" && siteName.Text != "")
			{
				// dont lockup system
				Cursor theCursor = Cursor.Current;
				Cursor.Current = Cursors.WaitCursor;

				// On a duplicate, the dialog stays open so the user can change the name or paths.
				if (!addSite())
					MessageBox.Show("That site name or directory allready exists.\nPlease choose another name or directory.", "Site exists", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				else
				{
					this.Close();
					Cursor.Current = theCursor;
				}
			}
			else
				MessageBox.Show("Please fill in the required fields.", "Required Fields Missing", MessageBoxButtons.OK, MessageBoxIcon.Question);
	
		}

		private void localBrowse_Click(object sender, System.EventArgs e)
		{
			// Both browse buttons share one dialog, whose SelectedPath from the last pick is the
			// folder it starts at next time.
			if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
			{
				this.locPath.Text = folderBrowserDialog1.SelectedPath;
			}
		}

		private void saveBrowse_Click(object sender, System.EventArgs e)
		{
			if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
			{
				this.savePath.Text = folderBrowserDialog1.SelectedPath;
			}
		}

		private bool addSite()
		{
			// Comparisons use string.Equals, which is ordinal and case-sensitive, so "C:\Temp" and
			// "c:\temp" count as different folders.
			foreach (Site s in form1.sites)
			{
				if (s == editedSite)
					continue;
				if (s.Name.Equals(siteName.Text))
					return false;
				else if (s.Local.Equals(locPath.Text))
					return false;
				else if (s.Save.Equals(savePath.Text))
					return false;
			}
			Site theSite = editedSite;
			// New sites are appended to both form1.sites and listBox1 so their indexes stay
			// aligned. The else branch depends on that alignment to find the list entry to rename.
			if (theSite == null)
			{
				theSite = new Site();
				form1.sites.Add(theSite);
				form1.listBox1.Items.Add(siteName.Text);
			}
			else
				form1.listBox1.Items[form1.sites.IndexOf(theSite)] = siteName.Text;

			theSite.Name = siteName.Text;
			theSite.Local = locPath.Text;
			theSite.Save = savePath.Text;
			theSite.SubFolders = subFolders.Checked;
			theSite.DW = DW.Checked;
			theSite.WhiteSpace = whiteSpace.Checked;
			theSite.LineBreaks = lineBreaks.Checked;
			theSite.Tabs = tabs.Checked;
			theSite.CSS = css.Checked;
			theSite.CSSws = cssws.Checked;
			theSite.CSSlb = csslb.Checked;
			theSite.CSSoc = cssoc.Checked;
			theSite.CSStb = csstb.Checked;
			theSite.CSSvn = cssvn.Checked;
			theSite.CSScom = csscom.Checked;
			theSite.LinkSize = lsize.Text;
			theSite.LinkLoc = lloc.Text;

			// The name is selected in the list and the whole site list is persisted only after
			// every field is copied.
			form1.listBox1.SelectedItem = siteName.Text;
			form1.saveSites();

			return true;
		}

		public void loadSite()
		{
			// form1.theSite must be set before this call, since every line dereferences it.
			editedSite = form1.theSite;
			siteName.Text = form1.theSite.Name;
			locPath.Text = form1.theSite.Local;
			savePath.Text = form1.theSite.Save;
			subFolders.Checked =  form1.theSite.SubFolders;
			DW.Checked =  form1.theSite.DW;
			whiteSpace.Checked = form1.theSite.WhiteSpace;
			lineBreaks.Checked =form1.theSite.LineBreaks;
			tabs.Checked = form1.theSite.Tabs;
			css.Checked = form1.theSite.CSS;
			cssws.Checked = form1.theSite.CSSws;
			csslb.Checked = form1.theSite.CSSlb;
			cssoc.Checked = form1.theSite.CSSoc;
			csstb.Checked = form1.theSite.CSStb;
			cssvn.Checked = form1.theSite.CSSvn;
			csscom.Checked = form1.theSite.CSScom;
			lsize.SelectedItem = form1.theSite.LinkSize;
			lloc.SelectedItem = form1.theSite.LinkLoc;
		}

		private void cssws_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		private void css_CheckedChanged(object sender, System.EventArgs e)
		{
			// Disabling the group greys out its check boxes, but their Checked values are still
			// saved by addSite.
			if (css.Checked)
			{
				cssGroupBox.Enabled = true;
			}
			else
			{
				cssGroupBox.Enabled = false;
			}
		}

		/// <summary>
		/// The code starts with five decimal lengths, each ended by the letters T, H, A, N and K in
		/// that order, for example "20T20H30A8N4K". This gives oneSize=20, twoSize=20,
		/// threeSize=30, fourSize=8 and fiveSize=4, with the body at start=13. Four body segments
		/// follow: a login seed, a password seed, a file seed and a URL path part. A missing
		/// marker, non-numeric length, short segment, network error or a response without a newline
		/// all throw and return false.
		/// </summary>
		private bool testCode(string toAdd, string code)
		{
			try
			{
					// test and set login info
					code = Regex.Replace(code, "\n", "");
					code = Regex.Replace(code, "\r", "");
					int x = 0;
					while (code.Substring(x, 1) != "T")
						x++;
					int y = x;
					while (code.Substring(y, 1) != "H")
						y++;
					int z = y;
					while (code.Substring(z, 1) != "A")
						z++;
					int a = z;
					while (code.Substring(a, 1) != "N")
						a++;
					int b = a;
					while (code.Substring(b, 1) != "K")
						b++;

					int oneSize = int.Parse(code.Substring(0, x));
					int twoSize = int.Parse(code.Substring(x+1, y-x-1));
					int threeSize = int.Parse(code.Substring(y+1, z-y-1));
					int fourSize = int.Parse(code.Substring(z+1, a-z-1));
					int fiveSize = int.Parse(code.Substring(a+1, b-a-1));


					int start = b+1;

					// In segments one and two, the first 7 characters are the text to hash and the
					// remaining size-7 characters are the salt. A size below 7 throws, so the
					// check fails.
					byte[] Two = Encoding.UTF8.GetBytes(code.Substring(start+7, oneSize-7));
					byte[] Four = Encoding.UTF8.GetBytes(code.Substring(start+oneSize+7, twoSize-7));

					// SHA1 plus salt yields at least 28 base64 characters, and removeInvalid keeps
					// the length, so 16 characters are always available.
					string login = removeInvalid(ComputeHash(code.Substring(start, 7), "SHA1", Two)).Substring(0, 16);
					string pass = removeInvalid(ComputeHash(code.Substring(start+oneSize, 7), "SHA1", Four)).Substring(0, 16);

					byte[] One = Encoding.UTF8.GetBytes(toAdd);
					string file = removeInvalid(ComputeHash(code.Substring(start+oneSize+twoSize, threeSize), "SHA512", One));

					// fiveSize splits the SHA512-based string, at least 88 characters long, into a
					// directory and a file name for the download path.
					string directory = file.Substring(0, fiveSize);
					string fileName = file.Substring(fiveSize, file.Length-fiveSize);

					// The hash covers the whole code, with newlines already stripped, salted with
					// the uppercased email. The server file's first line must equal this.
					contents = removeInvalid(ComputeHash(code, "SHA512", One));
 
					WebClient wClient = new WebClient();
					wClient.Credentials = new NetworkCredential(login, pass);

					// get the file
					string check = Encoding.ASCII.GetString(wClient.DownloadData("http://licensing.example/"+code.Substring(start+threeSize+twoSize+oneSize, fourSize) + "/" + directory + "/" + fileName));
					// Only text up to the first newline is compared.
					int ch = 0;
					while (check.Substring(ch, 1) != "\n")
						ch++;
					check = check.Substring(0, ch);
					if (check.Equals(contents))
						return true;
					else
						return false;

			}
			catch
			{
				return false;
			}
		}


		/// <summary>
		/// Each replacement maps one character to one character, so the length never changes. For
		/// the base64 strings passed here, only '/', '+' and '=' can occur.
		/// </summary>
		private string removeInvalid(string orig)
		{
			orig = orig.Replace("\\", "P");
			orig = orig.Replace("/", "O");
			orig = orig.Replace(":", "K");
			orig = orig.Replace("*", "E");
			orig = orig.Replace("?", "R");
			orig = orig.Replace("\"", "R");
			orig = orig.Replace("<", "O");
			orig = orig.Replace(">", "O");
			orig = orig.Replace("|", "M");
			orig = orig.Replace(",", "M");
			orig = orig.Replace(";", "A");
			orig = orig.Replace(" ", "T");
			orig = orig.Replace("•", "E");
			orig = orig.Replace("%", "1");
			orig = orig.Replace("&", "2");
			orig = orig.Replace("=", "3");
			orig = orig.Replace("+", "4");

			return orig;
		}

		// <remarks>
		/// Computes a base64-encoded hash value for the specified string.
		/// </remarks>
		/// 
		/// <param name="plainText">
		/// Plaintext value to be hashed. The function does not check whether
		/// this parameter is null.
		/// </param>
		/// <param name="hashAlgorithm">
		/// Name of the hash algorithm. Allowed values are: "MD5", "SHA1", "SHA256", "SHA384", and "SHA512" 
		/// (if any other value is specified, MD5 hashing algorithm will be used). This value is case-insensitive.
		/// </param>
		/// <param name="saltBytes">
		/// Salt bytes. This parameter must not be null.
		/// </param>
		/// 
		/// <returns>
		/// Base64-encoded hash value produced by concatenation of
		/// plaintext and salt bytes, which is then hashed.
		/// </returns>
		/// 
		private static string ComputeHash(string plainText, 
			string hashAlgorithm, 
			byte[] saltBytes) 
		{
			// Convert plain text into a byte array.
			byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);
 
			// Allocate array, which will hold plain text and salt.
			byte[] plainTextWithSaltBytes =new byte[plainTextBytes.Length + saltBytes.Length];
 
			// Copy plain text bytes into resulting array.
			int i;
			// Hash input is the plain text's UTF-8 bytes followed by the salt; the salt is
			// appended again after the digest.
			for (i=0; i<plainTextBytes.Length; i++)
				plainTextWithSaltBytes[i] = plainTextBytes[i];
 
			// Append salt bytes to the resulting array.
			for (i=0; i<saltBytes.Length; i++)
				plainTextWithSaltBytes[plainTextBytes.Length+i] = saltBytes[i];
 
			// Because we support multiple hashing algorithms, we must define
			// hash object as a common (abstract) base class. We will specify the
			// actual hashing algorithm class later during object creation.
			HashAlgorithm hash;
 
			// Make sure hashing algorithm name is specified.
			if (hashAlgorithm == null)
				hashAlgorithm = "";
 
                // Initialize appropriate hashing algorithm class.
                switch (hashAlgorithm.ToUpper())
                {
                    case ("SHA1"):
                        hash = new SHA1Managed();
                        break;

                    case ("SHA256"):
                        hash = new SHA256Managed();
                        break;

                    case ("SHA384"):
                        hash = new SHA384Managed();
                        break;

                    case ("SHA512"):
                        hash = new SHA512Managed();
                        break;

                    default:
                        hash = new MD5CryptoServiceProvider();
                        break;
                }
 
			// Compute hash value of our plain text with appended salt.
			byte[] hashBytes = hash.ComputeHash(plainTextWithSaltBytes);
 
			// Create array which will hold hash and original salt bytes.
			byte[] hashWithSaltBytes = new byte[hashBytes.Length + 
				saltBytes.Length];
 
			// Copy hash bytes into resulting array.
			for (i=0; i<hashBytes.Length; i++)
				hashWithSaltBytes[i] = hashBytes[i];
 
			// Append salt bytes to the result.
			for (i=0; i<saltBytes.Length; i++)
				hashWithSaltBytes[hashBytes.Length+i] = saltBytes[i];
 

			// The length is 4*ceil((digest+salt)/3). For example, SHA1's 20 bytes plus a 7-byte
			// salt make 27 bytes, which gives 36 characters.
			string hashValue = Convert.ToBase64String(hashWithSaltBytes);

 
			// Return the result.
			return hashValue;
		}

		public string GetCPUId() 
		{ 
			string cpuInfo= string.Empty; 
			string temp= string.Empty; 
			// The WMI Win32_Processor class is queried. The first instance with a non-empty
			// ProcessorId wins, and an empty string is returned when there are none.
			ManagementClass mc = new ManagementClass("Win32_Processor"); 
			ManagementObjectCollection moc = mc.GetInstances(); 

			foreach(ManagementObject mo in moc) 
			{ 
				if (cpuInfo == string.Empty) 
				{ // only return cpuInfo from first CPU 
					cpuInfo = mo.Properties["ProcessorId"].Value.ToString();
				} 
			} 
			return cpuInfo; 
		} 

		private void buyButt_Click(object sender, System.EventArgs e)
		{
			// The inputs stay disabled while testCode blocks on its download, and are re-enabled
			// only on failure.
			emailBox.Enabled = false;
			codeBox.Enabled = false;
			// The email is uppercased, so its case never changes the result.
			if (testCode(emailBox.Text.ToUpper(), codeBox.Text))
			{
				// write the file
				TextWriter sw = new StreamWriter("config2.dat");
				sw.WriteLine(contents);
				byte[] x = Encoding.UTF8.GetBytes(GetCPUId());
				// The second line binds the license to this machine: it is contents hashed with
				// the CPU id as salt, which setup_Load recomputes.
				sw.WriteLine(ComputeHash(contents, "SHA1", x));
				sw.Close();
				MessageBox.Show("              Thank you for registering Dreamwhittler.\nYou must restart the application for the changes to take effect.");
				Close();
			}
			else
			{
				MessageBox.Show("              Invalid Code.\nIf it has been more than 14 days since\nregistration you must get a new code.");
				emailBox.Enabled = true;
				codeBox.Enabled = true;
			}
		}

		private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start("xdg-open", "http://dreamwhittler.example/purchase/");
		}

		private void setup_Load(object sender, System.EventArgs e)
		{
			// Index 1 is "small" and index 2 is "right". Load fires only on the first showing, so
			// these defaults replace any link choices loadSite made before then.
			lsize.SelectedIndex = 1;
			lloc.SelectedIndex = 2;

			if (File.Exists("config2.dat"))
			{
				TextReader tr = new StreamReader("config2.dat");
				string user = tr.ReadLine();
				string pass = tr.ReadLine();
				byte[] x = Encoding.UTF8.GetBytes(GetCPUId());
				// A match needs the same contents and the same CPU id as when the file was
				// written.
				if (ComputeHash(user, "SHA1", x) == pass)
				{
					form1.registered = true;
					// Disposing the TabPage removes it from tabControl1, hiding registration once
					// registered.
					linktab.Dispose();
				}
				tr.Close();
			}
		}
	}
}
