/*
 * Drives the program's forms end to end under xUnit. Each test runs in a fresh temporary folder
 * that is also the current directory, writes settings.dat records in the layout Record builds,
 * starts Form1, and then reaches private controls and fields by reflection to click them and read
 * results. Message boxes are caught by a WinForms timer that closes them from inside the modal
 * loop the click starts. Uploads are awaited by pumping the message queue until the status window
 * reports every file done. Parallel runs are off because the tests share the process-wide current
 * directory, Application.OpenForms and static settings.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DreamWhittler.Tests
{
	/// <summary>
	/// Each test starts the program's forms as Form1 joins them, in a folder of its own that
	/// holds settings.dat, and drives them through their wired controls under Xvfb.
	/// </summary>
	public class JobTests : IDisposable
	{
		/// <summary>
		/// Expected link block at the end of optimized HTML: {0} takes the site's link size and {1}
		/// its location, for example "large" and "center" in the upload test.
		/// </summary>
		const string Link = "<div style=\"float:left;width:100%;clear:both;font-size:{0};text-align:{1};\">This site was optimized by <a title=\"Free HTML and CSS Optimization\" href=\"http://dreamwhittler.example\">Dreamwhittler</a>.</div>";
		const string Header = "/*This file was optimized by dreamwhittler.example*/\n";
		/// <summary>
		/// Per-test folder, also the current directory while the test runs, so relative files such
		/// as settings.dat and config2.dat land here.
		/// </summary>
		readonly string dir;
		readonly string oldDir = Environment.CurrentDirectory;
		/// <summary>
		/// Snapshot of the forms already open when the test starts, so Dispose disposes only the
		/// ones this test opened.
		/// </summary>
		readonly ArrayList oldForms = new ArrayList(Application.OpenForms);

		public JobTests()
		{
			// The "N" format gives 32 hex digits without dashes, so each test gets its own folder
			// name.
			dir = Path.Combine(Path.GetTempPath(), "dwtest" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Environment.CurrentDirectory = dir;
		}

		public void Dispose()
		{
			// OpenForms is copied first, because disposing a form removes it from the live
			// collection while it is being enumerated.
			foreach (Form f in new ArrayList(Application.OpenForms))
				if (!oldForms.Contains(f))
					f.Dispose();
			Environment.CurrentDirectory = oldDir;
			Directory.Delete(dir, true);
		}

		/// <summary>
		/// Finds an instance field, public or not, by its exact name; a wrong name makes GetField
		/// return null, so the call then throws NullReferenceException.
		/// </summary>
		static object Get(object o, string name)
		{
			return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
		}

		static T Get<T>(object o, string name)
		{
			return (T)Get(o, name);
		}

		static object[] Items(ListBox list)
		{
			return new ArrayList(list.Items).ToArray();
		}

		/// <summary>
		/// Named controls are either MenuItem or Button; any other type fails the cast with
		/// InvalidCastException.
		/// </summary>
		static void Click(object o, string name)
		{
			object c = Get(o, name);
			if (c is MenuItem)
				((MenuItem)c).PerformClick();
			else
				((Button)c).PerformClick();
		}

		/// <summary>Runs act; closes the message box it shows and returns "caption: text", or null.</summary>
		static string Box(Action act)
		{
			// Stays null if act shows no box; if several boxes appear, only the last one is
			// returned.
			string seen = null;
			System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
			t.Interval = 50;
			// Ticks run on the UI thread only while messages are pumped, and the modal box's own
			// message loop provides that pumping, so the tick fires inside act, records the box
			// and closes it so act can return.
			t.Tick += delegate
			{
				foreach (Form f in new ArrayList(Application.OpenForms))
					if (f.GetType().Name == "MessageBoxForm")
					{
						seen = f.Text + ": " + Get(f, "msgbox_text");
						f.Close();
					}
			};
			t.Start();
			act();
			t.Dispose();
			return seen;
		}

		/// <summary>
		/// Returns the first form of type T that was not open before act, or null when none opened,
		/// for example when a refusal box appears instead.
		/// </summary>
		static T Opened<T>(Action act) where T : Form
		{
			ArrayList before = new ArrayList(Application.OpenForms);
			act();
			foreach (Form f in Application.OpenForms)
				if (f is T && !before.Contains(f))
					return (T)f;
			return null;
		}

		/// <summary>
		/// Processes messages every 10 ms until done holds or 30 seconds pass, then asserts, so a
		/// hang fails with "timed out" instead of blocking.
		/// </summary>
		static void Pump(Func<bool> done)
		{
			DateTime end = DateTime.Now.AddSeconds(30);
			while (!done() && DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			Assert.True(done(), "timed out");
		}

		void Local(string file, string text)
		{
			// dir/local is the local folder Record gives the site named "Site"; parent folders
			// such as local/sub are created as needed.
			string path = Path.Combine(dir, "local", file);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, text);
		}

		string Saved(string file)
		{
			return File.ReadAllText(Path.Combine(dir, "save", file));
		}

		/// <summary>One settings.dat record in saveSites' order; the options are on unless named in off.</summary>
		string Record(string name, string size = "small", string loc = "right", string off = "")
		{
			string[] flags = { "CSS", "CSScom", "CSSlb", "CSSoc", "CSStb", "CSSvn", "CSSws", "DW", "LineBreaks" };
			string text = "Sitelist Settings\n";
			foreach (string flag in flags)
				text += (flag != "CSSoc" && flag != "CSSvn" && !off.Contains(" " + flag + " ")) + "\n";
			text += loc + "\n" + size + "\n" + Path.Combine(dir, name == "Site" ? "local" : name + "L") + "\n" + name + "\n";
			text += Path.Combine(dir, name == "Site" ? "save" : name + "S") + "\n";
			foreach (string flag in new string[] { "SubFolders", "Tabs", "WhiteSpace" })
				text += !off.Contains(" " + flag + " ") + "\n";
			return text;
		}

		Form1 Start(params string[] records)
		{
			// With no records, settings.dat is left as it is, so a second Start() reads back what
			// the program itself saved.
			if (records.Length > 0)
				File.WriteAllText("settings.dat", string.Concat(records));
			Form1 form = new Form1();
			form.Show();
			Application.DoEvents();
			return form;
		}

		/// <summary>
		/// Selects the first site, clicks Upload, selects the last site while the upload runs and
		/// waits for "Files: n/n" with OK enabled; a control touched off the UI thread throws.
		/// </summary>
		static Status Upload(Form1 form, int files)
		{
			// From here on, touching any control off the UI thread throws.
			Control.CheckForIllegalCrossThreadCalls = true;
			form.listBox1.SelectedIndex = 0;
			Click(form, "upButt");
			form.listBox1.SelectedIndex = form.listBox1.Items.Count - 1;
			Status status = Get<Status>(form, "statusWin");
			// With files = 4, this waits for the label to end with "Files: 4/4" and for OK to be
			// enabled.
			Pump(() => Get<Label>(status, "statLabel").Text.EndsWith("Files: " + files + "/" + files) && Get<Button>(status, "okButt").Enabled);
			return status;
		}

		[Fact]
		public void Start_ListsTheSitesOfSettingsDat()
		{
			// Beta turns SubFolders and CSS off but leaves WhiteSpace on.
			Form1 form = Start(Record("Alpha"), Record("Beta", "x-large", "left", " SubFolders CSS "));

			Assert.Equal("Dreamwhittler v0.1", form.Text);
			Assert.Equal(new object[] { "Alpha", "Beta" }, Items(form.listBox1));
			Site beta = (Site)form.sites[1];
			Assert.Equal(Path.Combine(dir, "BetaS"), beta.Save);
			Assert.Equal("x-large", beta.LinkSize);
			Assert.False(beta.SubFolders);
			Assert.False(beta.CSS);
			Assert.True(beta.WhiteSpace);
			// Upload stays disabled until a site is selected.
			Assert.False(Get<Button>(form, "upButt").Enabled);
			form.listBox1.SelectedIndex = 1;
			Assert.Same(beta, form.theSite);
			Assert.True(Get<Button>(form, "upButt").Enabled);
		}

		[Fact]
		public void NewSite_OkAddsSelectsAndSavesTheSite()
		{
			Form1 form = Start();
			setup win = Opened<setup>(() => Click(form, "menuNew"));
			Get<TextBox>(win, "siteName").Text = "Mine";
			Get<TextBox>(win, "locPath").Text = "/www/mine";
			win.savePath.Text = "/out/mine";
			Get<CheckBox>(win, "tabs").Checked = false;
			Get<ComboBox>(win, "lsize").SelectedItem = "large";

			// Null means OK raised no message box.
			Assert.Null(Box(() => Click(win, "okBut")));

			Assert.False(win.Visible);
			Assert.Equal("Mine", form.listBox1.SelectedItem);
			// Start() with no records reads back the settings.dat that OK wrote; the test never
			// sets the link location, so "right" is the value the form starts with.
			Site saved = (Site)Start().sites[0];
			Assert.Equal("/www/mine", saved.Local);
			Assert.Equal("/out/mine", saved.Save);
			Assert.False(saved.Tabs);
			Assert.Equal("large", saved.LinkSize);
			Assert.Equal("right", saved.LinkLoc);
		}

		[Fact]
		public void NewSite_RefusesEmptyFieldsAndWhatAnotherSiteHolds()
		{
			Form1 form = Start();
			setup first = Opened<setup>(() => Click(form, "menuNew"));
			setup second = Opened<setup>(() => Click(form, "menuNew"));
			Get<TextBox>(second, "siteName").Text = "";
			Assert.Equal("Required Fields Missing: Please fill in the required fields.", Box(() => Click(second, "okBut")));
			// The first window is accepted with the fields it opened with; in each loop pass the
			// second window copies just one of its fields and sets the others to "other", so a
			// clash on name, local path or save path alone is refused.
			Assert.Null(Box(() => Click(first, "okBut")));

			string[] fields = { "siteName", "locPath", "savePath" };
			foreach (string held in fields)
			{
				foreach (string field in fields)
					Get<TextBox>(second, field).Text = (field == held) ? Get<TextBox>(first, field).Text : "other";
				Assert.StartsWith("Site exists: That site name or directory allready exists.", Box(() => Click(second, "okBut")));
			}
			// Only the first window's site was added, and the refused window stays open.
			Assert.Single(form.sites);
			Assert.True(second.Visible);
		}

		[Fact]
		public void NewSite_UnregisteredCopyHoldingASiteIsRefused()
		{
			Form1 form = Start(Record("Alpha"));
			setup win = null;
			// When one site exists and the copy is unregistered, New shows a box instead of
			// opening a setup window.
			string box = Box(() => win = Opened<setup>(() => Click(form, "menuNew")));
			Assert.StartsWith("Registration Required: In order to add more than one site", box);
			Assert.Null(win);
		}

		[Fact]
		public void Browse_FillsThePathChosenInTheFolderBrowser()
		{
			setup win = Opened<setup>(() => Click(Start(), "menuNew"));
			foreach (string button in new string[] { "localBrowse", "saveBrowse" })
			{
				Get<FolderBrowserDialog>(win, "folderBrowserDialog1").SelectedPath = dir;
				System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
				// The timer runs at its default 100 ms during the modal browser and clicks the
				// visible browser's accept button, which returns the SelectedPath set above.
				t.Tick += delegate
				{
					foreach (Form f in new ArrayList(Application.OpenForms))
						if (f.Text == "Browse For Folder" && f.Visible)
							f.AcceptButton.PerformClick();
				};
				t.Start();
				Click(win, button);
				t.Dispose();
			}
			Assert.Equal(dir, Get<TextBox>(win, "locPath").Text);
			Assert.Equal(dir, win.savePath.Text);
		}

		[Fact]
		public void CssOptions_FollowTheOptimizeCssCheckbox()
		{
			setup win = Opened<setup>(() => Click(Start(), "menuNew"));
			CheckBox css = Get<CheckBox>(win, "css");
			GroupBox options = Get<GroupBox>(win, "cssGroupBox");
			css.Checked = false;
			Assert.False(options.Enabled);
			css.Checked = true;
			Assert.True(options.Enabled);
		}

		[Fact]
		public void Upload_CopiesAndStripsTheSiteAsChosen()
		{
			// CRLF line ends, tabs, 400 spaces and template markers; the expected output drops the
			// markers and line breaks and collapses whitespace.
			Local("index.html", "<html>\r\n<head>\r\n<!-- InstanceBegin template=\"/Templates/main.dwt\" -->\r\n\t<title>Home</title>\r\n</head>\r\n<body>\r\n\t<p>"
				+ new string(' ', 400) + "Hello   world</p>\r\n<!-- InstanceBeginEditable name=\"x\" --><ul>\n\t\t<li>One</li>\n</ul><!-- InstanceEndEditable -->\n</body>\n</html>\n");
			Local("sub/page.htm", "<body>\n\t<p>  Hi  </p>\n</body>\n");
			Local("style.css", "/* Main styles for the whole site, all kept in this one file here */\r\nbody {\r\n\tcolor : red ;\r\n\tmargin : 0 ;\r\n}\r\n/* Links */\r\na , p {\r\n\tfont-family : Arial, sans-serif ;\r\n}\r\n");
			Local("sub/small.css", "p { margin : 0 ; }\n");
			Local("logo.txt", "  kept \t as is\n");
			Form1 form = Start(Record("Site", "large", "center"), Record("Beta"));

			Status status = Upload(form, 4);

			// "<p>" followed by 400 spaces and "Hello   world" comes out as "<p> Hello world".
			Assert.Equal("<html><head><title>Home</title></head><body><p> Hello world</p><ul><li>One</li></ul>" + string.Format(Link, "large", "center") + "</body></html>", Saved("index.html"));
			// The input is 30 characters and the output 23, which gives the "Removed 7 Bytes"
			// checked below.
			Assert.Equal("<body><p> Hi</p></body>", Saved("sub/page.htm"));
			Assert.Equal(Header + "body{color:red;margin:0;}a,p{font-family:Arial,sans-serif;}", Saved("style.css"));
			// "p { margin : 0 ; }\n" has 19 characters and becomes 12, so 7 bytes are removed.
			Assert.Equal("p{margin:0;}", Saved("sub/small.css"));
			Assert.Equal("  kept \t as is\n", Saved("logo.txt"));
			// No files ending in "temp" are left anywhere under the save folder.
			Assert.Empty(Directory.GetFiles(Path.Combine(dir, "save"), "*temp", SearchOption.AllDirectories));
			Assert.Contains("/sub/page.htm -- Removed 7 Bytes", Items(status.listBox1));
			Assert.Contains("/sub/small.css -- Removed 7 Bytes", Items(status.listBox1));
			Assert.StartsWith("Removed: 0 KB", Get<Label>(status, "statLabel").Text);
			Click(status, "okButt");
			Assert.False(status.Visible);
		}

		[Fact]
		public void Upload_LeavesSubfoldersAndCssAloneWhenTheyAreOff()
		{
			Local("a.htm", "<p>  a</p>\n");
			Local("b.css", "p { margin : 0 ; }\n");
			Local("sub/c.htm", "<p>c</p>");
			// With CSS and SubFolders off, only a.htm is counted, b.css is copied unchanged, and
			// sub is never created.
			Form1 form = Start(Record("Site", off: " SubFolders CSS "));

			Upload(form, 1);

			Assert.Equal("<p> a</p>", Saved("a.htm"));
			Assert.Equal("p { margin : 0 ; }\n", Saved("b.css"));
			Assert.False(Directory.Exists(Path.Combine(dir, "save", "sub")));
		}

		[Fact]
		public void Upload_KeepsUnclosedMarkersAndComments()
		{
			// The unclosed InstanceEnd marker and the unclosed CSS comment stay in place, although
			// their tabs and line breaks are removed.
			Local("a.html", "<p><!-- InstanceBegin x -->a</p>\n<!-- InstanceEnd\t<b>  b</b>\n");
			Local("a.css", "/* one */p { }\n/* two\tq { }\n");
			Form1 form = Start(Record("Site"));

			Upload(form, 2);

			Assert.Equal("<p>a</p><!-- InstanceEnd<b> b</b>", Saved("a.html"));
			Assert.Equal("p{}/* twoq{}", Saved("a.css"));
		}

		[Fact]
		public void Upload_ASecondRunCountsAfresh()
		{
			// Both runs must report 1/1 with a full progress bar, so the counters start from zero
			// on each run instead of adding to the last one.
			Local("a.html", "<p>" + new string(' ', 700) + "a</p>");
			Form1 form = Start(Record("Site"));
			for (int run = 0; run < 2; run++)
			{
				Status status = Upload(form, 1);
				Assert.Equal("Removed: 0 KB\nFiles: 1/1", Get<Label>(status, "statLabel").Text);
				ProgressBar bar = Get<ProgressBar>(status, "progressBar1");
				Assert.Equal(bar.Maximum, bar.Value);
				Click(status, "okButt");
			}
		}

		[Fact]
		public void EditSite_SavesTheChangesInThatSameSite()
		{
			Form1 form = Start(Record("Alpha", "x-small", "left"), Record("Beta"));
			// With nothing selected, Edit opens no window.
			Assert.Null(Opened<setup>(() => Click(form, "editSite")));
			form.listBox1.SelectedIndex = 0;
			setup win = Opened<setup>(() => Click(form, "editSite"));
			Assert.Equal("x-small", Get<ComboBox>(win, "lsize").Text);
			Assert.Equal("left", Get<ComboBox>(win, "lloc").Text);
			Get<CheckBox>(win, "tabs").Checked = false;
			Get<ComboBox>(win, "lsize").SelectedItem = "medium";

			Assert.Null(Box(() => Click(win, "okBut")));

			Assert.Equal(new object[] { "Alpha", "Beta" }, Items(form.listBox1));
			Site alpha = (Site)Start().sites[0];
			Assert.False(alpha.Tabs);
			Assert.Equal("medium", alpha.LinkSize);
			Assert.Equal(2, form.sites.Count);

			// Renaming Alpha to Beta clashes with the other site, so it is refused and the name
			// stays Alpha.
			win = Opened<setup>(() => Click(form, "editSite"));
			Get<TextBox>(win, "siteName").Text = "Beta";
			Assert.StartsWith("Site exists", Box(() => Click(win, "okBut")));
			Assert.Equal("Alpha", ((Site)form.sites[0]).Name);
		}

		[Fact]
		public void RemoveSite_StaysGoneAtTheNextStart()
		{
			Form1 form = Start(Record("Alpha"), Record("Beta"));
			// With nothing selected, Remove leaves both sites in place.
			Click(form, "removeSite");
			Assert.Equal(2, form.sites.Count);
			form.listBox1.SelectedIndex = 0;
			Click(form, "removeSite");
			Assert.Equal(new object[] { "Beta" }, Items(form.listBox1));
			form.Close();

			// The next Start reads settings.dat, so the removal must have been written there.
			Assert.Equal(new object[] { "Beta" }, Items(Start().listBox1));
		}

		[Fact]
		public void About_OkHidesTheBox()
		{
			about box = Opened<about>(() => Click(Start(), "menuAbout"));
			Assert.True(box.Visible);
			Click(box, "button1");
			Assert.False(box.Visible);
		}

		[Fact]
		public void Register_TheRefusedCodeLeavesTheCopyUnregistered()
		{
			// The licence server's address points at a closed port on this machine.
			WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", 9);
			Form1 form = Start();
			setup win = Opened<setup>(() => Click(form, "menuNew"));
			// The fourth tab is selected before the registration boxes are used.
			Get<TabControl>(win, "tabControl1").SelectedIndex = 3;
			TextBox email = Get<TextBox>(win, "emailBox");
			TextBox code = Get<TextBox>(win, "codeBox");
			email.Text = "jdoe@example.org";
			// A long code and an empty code must each produce "Invalid Code." and leave both boxes
			// enabled.
			foreach (string tried in new string[] { "8T8H4A3N5Kabcdefghijklmnopqrstuvw", "" })
			{
				code.Text = tried;
				Assert.Contains("Invalid Code.", Box(() => Click(win, "buyButt")));
				Assert.True(email.Enabled && code.Enabled);
			}
			// No config2.dat is written in the test folder, and the copy stays unregistered.
			Assert.False(File.Exists("config2.dat"));
			Assert.False(form.registered);
		}
	}
}
