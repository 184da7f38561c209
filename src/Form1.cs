/*
 * Keeps a list of site profiles in settings.dat and, for the selected profile, copies its source
 * folder into a save folder and then shrinks the copied HTML and CSS files in place. Clicking
 * Upload stores the profile in upSite and starts a copy thread. CopyDirectory fills fileWork with
 * HTML paths and cssFiles with CSS paths. The copy thread processes the CSS files one by one, then
 * starts three removeTags threads that pull HTML paths from fileWork through the lock in getWork.
 * The sites list and listBox1 are matched by Name, loaded when the form loads and written back on
 * Exit or when the form closes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.IO;


namespace DreamWhittler
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Profiles in the order they are saved; each one is found again by comparing its Name with
		/// the text of a listBox1 entry.
		/// </summary>
		public ArrayList sites = new ArrayList();
		/// <summary>
		/// theSite follows the list selection, while upSite is fixed when Upload is clicked, and
		/// the worker threads read only upSite.
		/// </summary>
		public Site theSite;
		Site upSite;
		public bool registered = false;
		/// <summary>
		/// A single status window is reused for every upload; the copy and worker threads call its
		/// update methods directly.
		/// </summary>
		Status statusWin = new Status();

		private System.Collections.ArrayList vNames;
		/// <summary>
		/// Destination paths of the copied .htm/.html files, replaced on each upload; it is filled
		/// during the copy and then emptied by getWork under its own lock.
		/// </summary>
		private System.Collections.ArrayList fileWork;
		/// <summary>
		/// Destination paths of the copied .css files; only the copy thread reads it, one file
		/// after another, so it takes no lock.
		/// </summary>
		private System.Collections.ArrayList cssFiles;
		public System.Windows.Forms.ListBox listBox1;

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuNew;
		private System.Windows.Forms.MenuItem menuExit;
		private System.Windows.Forms.Button upButt;
		private System.Windows.Forms.MenuItem menuAbout;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem editSite;
		private System.Windows.Forms.MenuItem removeSite;
	
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.upButt = new System.Windows.Forms.Button();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuNew = new System.Windows.Forms.MenuItem();
			this.menuExit = new System.Windows.Forms.MenuItem();
			this.menuAbout = new System.Windows.Forms.MenuItem();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.editSite = new System.Windows.Forms.MenuItem();
			this.removeSite = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// listBox1
			// 
			this.listBox1.ContextMenu = this.contextMenu1;
			this.listBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.listBox1.Location = new System.Drawing.Point(0, 0);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(280, 121);
			this.listBox1.TabIndex = 0;
			this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
			// 
			// upButt
			// 
			this.upButt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.upButt.Enabled = false;
			this.upButt.Location = new System.Drawing.Point(200, 128);
			this.upButt.Name = "upButt";
			this.upButt.TabIndex = 1;
			this.upButt.Text = "Upload";
			this.upButt.Click += new System.EventHandler(this.upButt_Click);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem1,
																					  this.menuAbout});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuNew,
																					  this.menuExit});
			this.menuItem1.Text = "File";
			// 
			// menuNew
			// 
			this.menuNew.Index = 0;
			this.menuNew.Text = "New Site";
			this.menuNew.Click += new System.EventHandler(this.menuNew_Click);
			// 
			// menuExit
			// 
			this.menuExit.Index = 1;
			this.menuExit.Text = "Exit";
			this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
			// 
			// menuAbout
			// 
			this.menuAbout.Index = 1;
			this.menuAbout.Text = "About";
			this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.editSite,
																						 this.removeSite});
			// 
			// editSite
			// 
			this.editSite.Index = 0;
			this.editSite.Text = "Edit Site";
			this.editSite.Click += new System.EventHandler(this.editSite_Click);
			// 
			// removeSite
			// 
			this.removeSite.Index = 1;
			this.removeSite.Text = "Remove Site";
			this.removeSite.Click += new System.EventHandler(this.removeSite_Click);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(280, 153);
			this.Controls.Add(this.upButt);
			this.Controls.Add(this.listBox1);
			this.Menu = this.mainMenu1;
			this.Name = "Form1";
			this.Text = "Dreamwhittler v0.1";
			this.Resize += new System.EventHandler(this.Form1_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new Form1());
		}

		private void menuNew_Click(object sender, System.EventArgs e)
		{
			// An unregistered copy allows only one profile: once the list has any entry, a new one
			// is refused.
			if (!registered)
			{
				if (listBox1.Items.Count >=1)
				{
					MessageBox.Show("In order to add more than one site at a time, you must register Dreamwhittler","Registration Required",MessageBoxButtons.OK,MessageBoxIcon.Information);
					return;
				}
			}
			setup setupForm = new setup(this);
			setupForm.Show();
		}

		private void menuExit_Click(object sender, System.EventArgs e)
		{
			// Exits the process without raising Closing, so the sites are saved here first.
			saveSites();
			Environment.Exit(0);
		}

		private void Form1_Resize(object sender, System.EventArgs e)
		{
			//resize the list down to the button
			listBox1.Height = upButt.Location.Y;
		}

		private void menuAbout_Click(object sender, System.EventArgs e)
		{
			about info = new about();
			info.Show();
		}

		private void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// SelectedIndex is -1 when nothing is selected; if two profiles share a name, the loop
			// leaves theSite on the last match.
			if (listBox1.SelectedIndex != -1)
			{
				foreach (Site thisSite in this.sites)
				{
					if (thisSite.Name.Equals(listBox1.SelectedItem.ToString()))
					{
						theSite = thisSite;
					}
				}
				upButt.Enabled = true;
			}
			else
			{
				upButt.Enabled = false;
			}
		}

		/// <summary>
		/// Takes the front path off the queue while holding the lock, so each file goes to exactly
		/// one of the three workers; null means the queue is empty and ends the caller's loop.
		/// </summary>
		private string getWork()
		{
			lock(fileWork)
			{
				if (fileWork.Count > 0)
				{
					string sWork = fileWork[0].ToString();
					fileWork.Remove(fileWork[0]);
					return sWork;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Each worker loops until getWork returns null. For each file it reads the whole text,
		/// applies the enabled passes in a fixed order, adds the link, writes the result to
		/// name+"temp", copies that over the file and reports the bytes saved. An exception shows a
		/// message for that file and the loop goes on to the next one.
		/// </summary>
		private void removeTags()
		{
			string fName = getWork();
			while (fName != null)
			{
				try
				{
					FileInfo fi = new FileInfo(fName);
					Int64 lOrigSize = fi.Length;
					TextReader tr = new StreamReader(fName);
					TextWriter tw = new StreamWriter(fName+"temp");
					string strFile = tr.ReadToEnd();

					if (upSite.DW == true)
					{
						// Each removal restarts the search from the start of the already shortened
						// text; an opening marker with no closing "-->", and what follows it, stay.
						int ifirst = strFile.IndexOf("<!-- Instance");
						while (ifirst != -1 && strFile.IndexOf("-->",ifirst) != -1)
						{
							int off = strFile.IndexOf("-->",ifirst)+3;
							strFile = strFile.Substring(0,ifirst)+strFile.Substring(off);
							ifirst = strFile.IndexOf("<!-- Instance");
						}
					}

					if (upSite.WhiteSpace == true)
					{
						// Replace works on pairs that do not overlap, so runs shrink in steps:
						// four spaces become two, then one; the loop stops when no double space is
						// left.
						while (strFile.IndexOf("  ") != -1)
						{
							strFile = strFile.Replace("  "," ");
						}
						// Because runs are already down to one space, removing a single space
						// before these tags removes all of it.
						strFile = strFile.Replace(" <p>","<p>");
						strFile = strFile.Replace(" <br>","<br>");
						strFile = strFile.Replace(" <br />","<br />");
						strFile = strFile.Replace(" <li>","<li>");
						strFile = strFile.Replace(" <ul>","<ul>");
						strFile = strFile.Replace(" </p>","</p>");
						strFile = strFile.Replace(" </br>","</br>");
						strFile = strFile.Replace(" </li>","</li>");
						strFile = strFile.Replace(" <P>","<P>");
						strFile = strFile.Replace(" <BR>","<BR>");
						strFile = strFile.Replace(" <BR />","<BR />");
						strFile = strFile.Replace(" <LI>","<LI>");
						strFile = strFile.Replace(" <UL>","<UL>");
						strFile = strFile.Replace(" </P>","</P>");
						strFile = strFile.Replace(" </BR>","</BR>");
						strFile = strFile.Replace(" </LI>","</LI>");
					}
					if (upSite.Tabs == true)
					{
						// The search string is a literal tab character.
						strFile = strFile.Replace("	","");
					}
					if (upSite.LineBreaks == true)
					{
						// CRLF is removed first so that no CR is left behind; a lone CR is kept.
						strFile = strFile.Replace("\r\n","");
						strFile = strFile.Replace("\n","");
					}
					// The link is added before writing, so the size comparison below includes it.
					strFile = insertLink(strFile);
					tw.Write(strFile);
					tw.Close();
					tr.Close();
					fi = new FileInfo(fName+"temp");
					// lOrigSize now holds the bytes saved, which is negative if the file grew.
					lOrigSize -= fi.Length;
					// Example: original 5000 bytes, temp 4900, saving 100 < 212, so the text is
					// written again without the link and the saving is worked out again from the
					// original 5000 bytes.
					if (lOrigSize < 212)
					{
						fi = new FileInfo(fName);
						lOrigSize = fi.Length;
						strFile = removeLink(strFile);
						tw = new StreamWriter(fName+"temp");
						tw.Write(strFile);
						tw.Close();
						fi = new FileInfo(fName+"temp");
						lOrigSize -= fi.Length;
					}
					// This overwrites the copy in the save folder; the source folder under Local
					// is never written.
					File.Copy(fName+"temp",fName,true);
					File.Delete(fName+"temp");
					// This assumes the path starts with Save; for Save "C:\out" and file
					// "C:\out\a.htm" it gives "\a.htm".
					string shortName = fName.Substring(upSite.Save.Length);
					statusWin.update(shortName,lOrigSize);
				}
				catch(Exception e)
				{
					MessageBox.Show("There was an error while stripping the file: \n"+fName.ToString()+"\nError:"+e.Message,"Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
				
				fName = getWork();
			} 
		} //end removeTags

		private void upButt_Click(object sender, System.EventArgs e)
		{
			// Unlike the selection handler, this takes the first profile whose name matches.
			bool found = false;

			foreach (Site thisSite in sites)
			{
				if (thisSite.Name.Equals(listBox1.SelectedItem.ToString()))
				{
					theSite = thisSite;
					found = true;
					break;
				}
			}
			if (found)
			{
				upSite = theSite;
				statusWin.Show();
				statusWin.startCopy();
				// Copying and stripping run off the UI thread on upSite, which selecting another
				// site in the list doesn't change.
				Thread copy = new Thread(new ThreadStart(this.copyFiles));
				copy.Start();
			}
			else
			{
				MessageBox.Show("Could not find site record.","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				// Only the list entry is removed; a Site with that name stays in sites and is
				// saved again.
				listBox1.Items.Remove(listBox1.SelectedItem);
			}
		}

		private void copyFiles()
		{
			// New lists for each run; the removeTags threads started below read these same
			// instances.
			fileWork = new ArrayList();
			cssFiles = new ArrayList();

			try
			{
				CopyDirectory(upSite.Local,upSite.Save,upSite.SubFolders);
			}
			catch (Exception e)
			{
				// On a copy failure the whole save folder is deleted recursively, including files
				// that were there before the copy.
				Directory.Delete(upSite.Save,true);
				MessageBox.Show("Error Copying Files\nError:\n"+e,"Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				// The save folder and the files queued in it are gone.
				return;
			}
			// With no HTML files the CSS files are not processed either.
			if (fileWork.Count > 0)
			{
				if (upSite.CSS)
				{
					statusWin.startCSS();
					foreach (string fname in cssFiles)
					{
						removeCSS(fname);
					}
				}

				// The total counts the HTML files and the CSS files processed above.
				statusWin.start(fileWork.Count+(upSite.CSS ? cssFiles.Count : 0));
				// The three workers share fileWork only through getWork; each one ends on its own
				// when the queue is empty.
				Thread tag1 = new Thread(new ThreadStart(this.removeTags));
				tag1.Start();
				Thread tag2 = new Thread(new ThreadStart(this.removeTags));
				tag2.Start();
				Thread tag3 = new Thread(new ThreadStart(this.removeTags));
				tag3.Start();
			}
			else
			{
				MessageBox.Show("Could not find any HTML files.","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}





		/// <summary>
		/// Uses the same temp-file-and-copy scheme as removeTags for a single CSS file, and runs on
		/// the copy thread before the HTML workers start.
		/// </summary>
		private void removeCSS(string path)
		{

			try
			{
				FileInfo fi = new FileInfo(path);
				Int64 lOrigSize = fi.Length;
				TextReader tr = new StreamReader(path);
				TextWriter tw = new StreamWriter(path+"temp");
				string strFile = tr.ReadToEnd();
				
				if (upSite.CSScom == true)
				{
					// An unterminated comment, and what follows it, stay, as in the HTML marker
					// loop.
					int ifirst = strFile.IndexOf("/*");
					while (ifirst != -1 && strFile.IndexOf("*/",ifirst) != -1)
					{
						int off = strFile.IndexOf("*/",ifirst)+2;
						strFile = strFile.Substring(0,ifirst)+strFile.Substring(off);
						ifirst = strFile.IndexOf("/*");
					}
				}

				if (upSite.CSSws == true)
				{
					// After collapsing spaces, the single spaces around punctuation go: "a : b ;"
					// becomes "a :b ;", then "a:b ;", then "a:b;".
					while (strFile.IndexOf("  ") != -1)
					{
						strFile = strFile.Replace("  "," ");
					}
					strFile = strFile.Replace(": ",":");
					strFile = strFile.Replace(" :",":");
					strFile = strFile.Replace("; ",";");
					strFile = strFile.Replace(" ;",";");
					strFile = strFile.Replace("{ ","{");
					strFile = strFile.Replace(" {","{");
					strFile = strFile.Replace("( ","(");
					strFile = strFile.Replace(" (","(");
					strFile = strFile.Replace(" )",")");
					strFile = strFile.Replace(", ",",");
					strFile = strFile.Replace(" ,",",");
				}

				if (upSite.CSStb == true)
				{
					strFile = strFile.Replace("	","");
				}
				if (upSite.CSSlb == true)
				{
					strFile = strFile.Replace("\r\n","");
					strFile = strFile.Replace("\n","");
				}
				if (upSite.CSSvn == true)
				{
					ArrayList nums = new ArrayList();
				}

				// The notice goes out as its own first line, ahead of the stripped text.
				if (registered == false)
				{
					tw.WriteLine("/*This file was optimized by dreamwhittler.example*/");
				}
	
				tw.Write(strFile);
				tr.Close();
				tw.Close();
				fi = new FileInfo(path+"temp");
				lOrigSize -= fi.Length;
				// Example: original 1000 bytes, temp 980, saving 20 < 56, so the temp file is
				// written again with only strFile, which drops the notice line, and the saving is
				// recomputed.
				if (lOrigSize < 56)
				{
					fi = new FileInfo(path);
					lOrigSize = fi.Length;
					tw = new StreamWriter(path+"temp");
					tw.Write(strFile);
					tw.Close();
					fi = new FileInfo(path+"temp");
					lOrigSize -= fi.Length;
				}
				File.Copy(path+"temp",path,true);
				File.Delete(path+"temp");
				string shortName = path.Substring(upSite.Save.Length);
				statusWin.update(shortName,lOrigSize);
			}
			catch(Exception e)
			{
				MessageBox.Show("There was an error while stripping the file: \n"+path.ToString()+"\nError:"+e.Message,"Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
			
		} //end removeCSS


		/// <summary>
		/// Overwrites settings.dat in the current working directory. Each profile is a header line
		/// followed by 17 values, and their order must match loadSites; the bool values are written
		/// as True/False.
		/// </summary>
		public void saveSites()
		{
			TextWriter tw = new StreamWriter("settings.dat");
			foreach (Site thisSite in sites)
			{
				tw.WriteLine("Sitelist Settings");
				tw.WriteLine(thisSite.CSS);
				tw.WriteLine(thisSite.CSScom);
				tw.WriteLine(thisSite.CSSlb);
				tw.WriteLine(thisSite.CSSoc);
				tw.WriteLine(thisSite.CSStb);
				tw.WriteLine(thisSite.CSSvn);
				tw.WriteLine(thisSite.CSSws);
				tw.WriteLine(thisSite.DW);
				tw.WriteLine(thisSite.LineBreaks);
				tw.WriteLine(thisSite.LinkLoc);
				tw.WriteLine(thisSite.LinkSize);
				tw.WriteLine(thisSite.Local);
				tw.WriteLine(thisSite.Name);
				tw.WriteLine(thisSite.Save);
				tw.WriteLine(thisSite.SubFolders);
				tw.WriteLine(thisSite.Tabs);
				tw.WriteLine(thisSite.WhiteSpace);
			}
			tw.Close();
		}

		private void loadSites()
		{
			if (File.Exists("settings.dat"))
			{
				TextReader tr = new StreamReader("settings.dat");
				// The first line of each record is the header, which is read but not checked. The
				// loop then reads 17 value lines and the next header, and it stops when that read
				// returns null. A file cut off inside a record makes Boolean.Parse throw.
				string line = tr.ReadLine();
				while (line != null)
				{
					Site nextSite = new Site();
					nextSite.CSS = Boolean.Parse(tr.ReadLine());
					nextSite.CSScom = Boolean.Parse(tr.ReadLine());
					nextSite.CSSlb = Boolean.Parse(tr.ReadLine());
					nextSite.CSSoc = Boolean.Parse(tr.ReadLine());
					nextSite.CSStb = Boolean.Parse(tr.ReadLine());
					nextSite.CSSvn = Boolean.Parse(tr.ReadLine());
					nextSite.CSSws = Boolean.Parse(tr.ReadLine());
					nextSite.DW = Boolean.Parse(tr.ReadLine());
					nextSite.LineBreaks = Boolean.Parse(tr.ReadLine());
					nextSite.LinkLoc = tr.ReadLine();
					nextSite.LinkSize = tr.ReadLine();
					nextSite.Local = tr.ReadLine();
					nextSite.Name = tr.ReadLine();
					nextSite.Save = tr.ReadLine();
					nextSite.SubFolders = Boolean.Parse(tr.ReadLine());
					nextSite.Tabs = Boolean.Parse(tr.ReadLine());
					nextSite.WhiteSpace = Boolean.Parse(tr.ReadLine());					
					sites.Add(nextSite);
					listBox1.Items.Add(nextSite.Name);
					line = tr.ReadLine();
				}
				tr.Close();
			}
		}

		/// <summary>
		/// Builds the same text that insertLink adds, using the current LinkSize and LinkLoc, and
		/// removes it only where it sits directly before the closing body tag, so the two strings
		/// must stay identical.
		/// </summary>
		private string removeLink(string text)
		{
			string link;
			link = "<div style=\"float:left;width:100%;clear:both;font-size:"+
								upSite.LinkSize+";text-align:"+upSite.LinkLoc+";\">This site was optimized by "+
								"<a title=\"Free HTML and CSS Optimization\" href=\"http://dreamwhittler.example\">Dreamwhittler</a>.</div>";

			if (text.IndexOf("</body>") != -1)
			{
				text = text.Replace(link+"</body>","</body>");
			}
			else if (text.IndexOf("</BODY>") != -1)
			{
				text = text.Replace(link+"</BODY>","</BODY>");
			}
			return text;
		}

		/// <summary>
		/// Replace puts the link before every lowercase closing body tag; the uppercase form is
		/// used only when no lowercase one exists, and text with neither form is returned
		/// unchanged.
		/// </summary>
		private string insertLink(string text)
		{
			if (!registered)
			{
				string link;
				link = "<div style=\"float:left;width:100%;clear:both;font-size:"+
					upSite.LinkSize+";text-align:"+upSite.LinkLoc+";\">This site was optimized by "+
					"<a title=\"Free HTML and CSS Optimization\" href=\"http://dreamwhittler.example\">Dreamwhittler</a>.</div>";

				if (text.IndexOf("</body>") != -1)
				{
					text = text.Replace("</body>",link+"</body>");
				}
				else if (text.IndexOf("</BODY>") != -1)
				{
					text = text.Replace("</BODY>",link+"</BODY>");
				}
			}
			return text;
		}

		/// <summary>
		/// Copies files into destinationPath with overwrite, going into subfolders only when
		/// recurse is true. Every copied .htm/.html/.css file is queued by its destination path, so
		/// later passes change only the copies. Exceptions propagate to copyFiles.
		/// </summary>
		public void CopyDirectory(string sourcePath, string destinationPath, bool recurse) 
		{ 
			//Standardize the trailing End of the string to a backslash 
			if (destinationPath[destinationPath.Length - 1] != Path.DirectorySeparatorChar) 
			{ 
				destinationPath += Path.DirectorySeparatorChar; 
			} 

			//Create the destination directory if it doesn't exist 
			if (Directory.Exists(destinationPath) == false) 
			{ 
				Directory.CreateDirectory(destinationPath); 
			} 

			//get all files and sub directories within the sourcePath 
			string[] fileList = Directory.GetFileSystemEntries(sourcePath); 

			//Loop through each file or sub directory found 
			foreach( string file in fileList)
			{ 
				if (recurse) 
				{ 
					//if the file is actually a directory, then do a recursive call to copy it 
					if (Directory.Exists(file)) 
					{ 
						// The subfolder name is kept under the destination, so the tree structure
						// is copied as it is.
						CopyDirectory(file, destinationPath+Path.GetFileName(file), recurse); 
					} 
					else 
					{ 
						//just a plain ole file, copy it to the destination directory 
						File.Copy(file, destinationPath+Path.GetFileName(file),true); 
						statusWin.copyUpdate(Path.GetFileName(file).ToString());
						// The extension test is case-sensitive: "page.HTML" is copied but not
						// queued.
						if (file.EndsWith(".htm")||file.EndsWith(".html"))
						{
							fileWork.Add(destinationPath+Path.GetFileName(file));
						}
						if (file.EndsWith(".css"))
						{
							cssFiles.Add(destinationPath+Path.GetFileName(file));
						}
					} 
				} 
				else 
				{ 
						//just a plain ole file, copy it to the destination directory 
						if (!Directory.Exists(file))
						{
							File.Copy(file, destinationPath+Path.GetFileName(file),true); 
							statusWin.copyUpdate(Path.GetFileName(file).ToString());
							if (file.EndsWith(".htm")||file.EndsWith(".html"))
							{
								fileWork.Add(destinationPath+Path.GetFileName(file));
							}
							if (file.EndsWith(".css"))
							{
								cssFiles.Add(destinationPath+Path.GetFileName(file));
							}
						}

				} 
			} 
		} 


		private void Form1_Load(object sender, System.EventArgs e)
		{
			loadSites();
		}

		private void editSite_Click(object sender, System.EventArgs e)
		{
			// Without a selection there is nothing to edit.
			if (listBox1.SelectedItem == null)
				return;
			setup setupForm = new setup(this);
			setupForm.Show();
			// loadSite is called only after the form is shown.
			setupForm.loadSite();
		}

		private void removeSite_Click(object sender, System.EventArgs e)
		{
			if (listBox1.SelectedItem == null)
				return;
			// Removes the first profile with the selected name; the break is needed because
			// changing sites while the foreach keeps going would throw.
			foreach(Site thisSite in this.sites)
			{
				if (thisSite.Name.Equals(listBox1.SelectedItem.ToString()))
				{
					this.sites.Remove(thisSite);
					break;
				}
			}
			this.listBox1.Items.Remove(listBox1.SelectedItem);
		}

		private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.saveSites();
		}


	} //end class





	
	/// <summary>
	/// Holds one profile: the source (Local) and output (Save) folders, the HTML and CSS options,
	/// and the link's size and alignment. LinkSize and LinkLoc are put as they are into the link's
	/// style attribute. Every property only gets or sets its field, with no checks.
	/// </summary>
	public class Site
	{
		private string name;
		private string local;
		private string save;
		private bool dw;
		private bool whitespace;
		private bool lineBreaks;
		private bool tabs;
		private bool subFolders;
		private bool css;
		private bool cssWS;
		private bool cssLB;
		private bool cssVN;
		private bool cssOC;
		private bool cssTB;
		private bool cssCOM;
		private string linkSize;
		private string linkLoc;

		public string LinkSize
		{
			get
			{
				return this.linkSize;
			}
			set
			{
				this.linkSize = value;
			}
		}

		public string LinkLoc
		{
			get
			{
				return this.linkLoc;
			}
			set
			{
				this.linkLoc = value;
			}
		}

		public bool CSS
		{
			get
			{
				return this.css;
			}
			set
			{
				this.css = value;
			}
		}

		public bool CSScom
		{
			get
			{
				return this.cssCOM;
			}
			set
			{
				this.cssCOM = value;
			}
		}

		public bool CSSws
		{
			get
			{
				return this.cssWS;
			}
			set
			{
				this.cssWS = value;
			}
		}

		public bool CSSlb
		{
			get
			{
				return this.cssLB;
			}
			set
			{
				this.cssLB = value;
			}
		}

		public bool CSSvn
		{
			get
			{
				return this.cssVN;
			}
			set
			{
				this.cssVN = value;
			}
		}

		public bool CSSoc
		{
			get
			{
				return this.cssOC;
			}
			set
			{
				this.cssOC = value;
			}
		}

		public bool CSStb
		{
			get
			{
				return this.cssTB;
			}
			set
			{
				this.cssTB = value;
			}
		}

		public string Local
		{
			get
			{
				return this.local;
			}
			set
			{
				this.local = value;
			}
		}

		public string Save
		{
			get
			{
				return this.save;
			}
			set
			{
				this.save = value;
			}
		}

		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		public bool DW
		{
			get
			{
				return this.dw;
			}
			set
			{
				this.dw = value;
			}
		}

		public bool WhiteSpace
		{
			get
			{
				return this.whitespace;
			}
			set
			{
				this.whitespace = value;
			}
		}

		public bool LineBreaks
		{
			get
			{
				return this.lineBreaks;
			}
			set
			{
				this.lineBreaks = value;
			}
		}

		public bool Tabs
		{
			get
			{
				return this.tabs;
			}
			set
			{
				this.tabs = value;
			}
		}

		public bool SubFolders
		{
			get
			{				
				return this.subFolders;
			}
			set
			{
				this.subFolders = value;
			}
		}
		
	}
}
