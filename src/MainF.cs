/*
 * Hosts a tray icon whose menu opens and closes four feed windows, each a RowDataForm subclass,
 * and refreshes them from a DataManager on a timer. MainF_Load reads local and server settings
 * through a ConfigManager, synchronizes data, reopens the windows recorded as open, builds the
 * link submenu and starts the timer. Each tick synchronizes again and pushes every table into its
 * window. Window positions go to the config when a window closes, and open/closed flags are stored
 * on Exit, so the next start restores the layout. The form itself stays hidden and is only the
 * owner of the tray and menu.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;

namespace PDTicker2
{
	public class MainF : System.Windows.Forms.Form
	{
		private System.Windows.Forms.NotifyIcon tray;
		private System.Windows.Forms.ContextMenu pmTray;
		private System.Windows.Forms.MenuItem pmiExit;
		private System.Windows.Forms.MenuItem pmiAbout;
		private System.Windows.Forms.MenuItem pmiForex;
		private System.Windows.Forms.Timer tmrReread;
		private System.Windows.Forms.MenuItem pmiComments;
		private System.Windows.Forms.MenuItem pmiHotNews;
		private System.Windows.Forms.MenuItem pmiSPAD;
		private System.Windows.Forms.MenuItem pmiLinks;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.TextBox ecfg;
		private System.Windows.Forms.Label lcfg;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Created in MainF_Load only after the config loads; RefreshData and the menu handlers use
		/// it without a null check.
		/// </summary>
		private DataManager dm;
		private ConfigManager cfg;

		public MainF()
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainF));
			this.tray = new System.Windows.Forms.NotifyIcon(this.components);
			this.pmTray = new System.Windows.Forms.ContextMenu();
			this.pmiHotNews = new System.Windows.Forms.MenuItem();
			this.pmiComments = new System.Windows.Forms.MenuItem();
			this.pmiSPAD = new System.Windows.Forms.MenuItem();
			this.pmiForex = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.pmiAbout = new System.Windows.Forms.MenuItem();
			this.pmiLinks = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.pmiExit = new System.Windows.Forms.MenuItem();
			this.tmrReread = new System.Windows.Forms.Timer(this.components);
			this.lcfg = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.ecfg = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// tray
			// 
			this.tray.Icon = ((System.Drawing.Icon)(resources.GetObject("tray.Icon")));
			this.tray.Text = "notifyIcon1";
			this.tray.Visible = true;
			// 
			// pmTray
			// 
			this.pmTray.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				   this.pmiHotNews,
																				   this.pmiComments,
																				   this.pmiSPAD,
																				   this.pmiForex,
																				   this.menuItem3,
																				   this.pmiAbout,
																				   this.pmiLinks,
																				   this.menuItem4,
																				   this.pmiExit});
			this.pmTray.Popup += new System.EventHandler(this.pmTray_Popup);
			// 
			// pmiHotNews
			// 
			this.pmiHotNews.Index = 0;
			this.pmiHotNews.Text = "Hot News";
			this.pmiHotNews.Click += new System.EventHandler(this.pmiHotNews_Click);
			// 
			// pmiComments
			// 
			this.pmiComments.Index = 1;
			this.pmiComments.Text = "Komentáře";
			this.pmiComments.Click += new System.EventHandler(this.pmiComments_Click);
			// 
			// pmiSPAD
			// 
			this.pmiSPAD.Index = 2;
			this.pmiSPAD.Text = "SPAD";
			this.pmiSPAD.Click += new System.EventHandler(this.pmiSPAD_Click);
			// 
			// pmiForex
			// 
			this.pmiForex.Index = 3;
			this.pmiForex.Text = "Forex";
			this.pmiForex.Click += new System.EventHandler(this.pmiForex_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 4;
			this.menuItem3.Text = "-";
			// 
			// pmiAbout
			// 
			this.pmiAbout.Index = 5;
			this.pmiAbout.Text = "About";
			this.pmiAbout.Visible = false;
			// 
			// pmiLinks
			// 
			this.pmiLinks.Index = 6;
			this.pmiLinks.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuItem2});
			this.pmiLinks.Text = "Jdi na...";
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 0;
			this.menuItem2.Text = "template";
			this.menuItem2.Click += new System.EventHandler(this.pmiLink_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 7;
			this.menuItem4.Text = "-";
			// 
			// pmiExit
			// 
			this.pmiExit.Index = 8;
			this.pmiExit.Text = "Exit";
			this.pmiExit.Click += new System.EventHandler(this.pmiExit_Click);
			// 
			// tmrReread
			// 
			this.tmrReread.Interval = 5000;
			this.tmrReread.Tick += new System.EventHandler(this.tmrReread_Tick);
			// 
			// lcfg
			// 
			this.lcfg.Location = new System.Drawing.Point(10, 55);
			this.lcfg.Name = "lcfg";
			this.lcfg.Size = new System.Drawing.Size(120, 27);
			this.lcfg.TabIndex = 0;
			this.lcfg.Text = "label1";
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(307, 9);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(90, 27);
			this.button1.TabIndex = 1;
			this.button1.Text = "button1";
			this.button1.Click += new System.EventHandler(this.button1_Click_1);
			// 
			// ecfg
			// 
			this.ecfg.Location = new System.Drawing.Point(10, 9);
			this.ecfg.Name = "ecfg";
			this.ecfg.Size = new System.Drawing.Size(268, 22);
			this.ecfg.TabIndex = 2;
			this.ecfg.Text = "textBox1";
			// 
			// MainF
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(643, 116);
			this.Controls.Add(this.ecfg);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.lcfg);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "MainF";
			this.Text = "Garrorex Desktop 1.0";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainF_Closing);
			this.Load += new System.EventHandler(this.MainF_Load);
			this.Closed += new System.EventHandler(this.MainF_Closed);
			this.Activated += new System.EventHandler(this.MainF_Activated);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			
			// Runs the message loop until the main form closes, which happens on Exit or when
			// loading or synchronizing fails.
			Application.Run(new MainF());
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Copied to every feed window it opens; MainF_Load replaces it with the configured value,
		/// clamped to at least 1, and keeps 1000 if parsing fails.
		/// </summary>
		private int FlashInterval = 1000;

		/// <summary>
		/// Handler for the comments window, so each of its rows is shown with a NewsDataRowControl.
		/// </summary>
		private DataRowControl cmNews_OnNewControl(object sender, System.EventArgs e)
		{
			return new NewsDataRowControl();
		}

		private RowDataForm FComments;
		private RowDataForm FHotNews;
		private RowDataForm FSPAD;
		private RowDataForm FForex;

		private bool IsValidForm(Form frm)
		{
			return ((frm != null) && (!frm.IsDisposed));
		}

		public void CfgWrite(string path,string val)
		{
			cfg.SetValue(path,val);
		}

		public string CfgRead(string path,string defval)
		{
			return cfg.GetValue(path,defval);
		}

		private void MainF_Load(object sender, System.EventArgs e)
		{
			string ver = Application.ProductVersion;
			string[] ver2 = ver.Split(new char[] {'.'});
			// Keeps only the first two version parts, e.g. "1.0.1234.5678" becomes "1.0", for the
			// tray tooltip.
			ver = String.Join(".",ver2,0,2);
			tray.Text = Application.ProductName + " " + ver;

			cfg = new ConfigManager();
			// Cleared on any failure; the form is then closed after the try block.
			bool skip = true;

			try
			{
				if (cfg.Init())
				{
					try
					{
						FlashInterval = Math.Max(1,System.Convert.ToInt32(cfg.GetValue("/configuration/flashinterval",	"1000")));
					}
					catch
					{;}
					dm = new DataManager();
					if (dm.Init(cfg.GetServerValue("/configuration/ws/url","")))
					{
						dm.SynchronizeData();
						RefreshData();
						tmrReread.Enabled = true;

						tray.ContextMenu = pmTray;
						// Each open flag defaults to "true", so on the first start, with no saved
						// flags, all four windows open.
						if (System.Convert.ToBoolean(cfg.GetValue("/configuration/forms/opened/FComments","true")))
							pmiComments_Click(this,new System.EventArgs());

						if (System.Convert.ToBoolean(cfg.GetValue("/configuration/forms/opened/FHotNews","true")))
							pmiHotNews_Click(this,new System.EventArgs());

						if (System.Convert.ToBoolean(cfg.GetValue("/configuration/forms/opened/FForex","true")))
							pmiForex_Click(this,new System.EventArgs());

						if (System.Convert.ToBoolean(cfg.GetValue("/configuration/forms/opened/FSPAD","true")))
							pmiSPAD_Click(this,new System.EventArgs());

						// Shows a server notice only once: only when the server id is non-empty
						// and differs from the id stored locally, and that id is stored right
						// after.
						if ((cfg.GetServerValue("/configuration/message/id","") != "") && 
							(cfg.GetServerValue("/configuration/message/id","") != cfg.GetValue("/configuration/message/id","")))
						{
							MessageBox.Show(cfg.GetServerValue("/configuration/message/text",""),Application.ProductName + " - Upozornění systému",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
							cfg.SetValue("/configuration/message/id",cfg.GetServerValue("/configuration/message/id",""));
						}
					}
					else
					{
						skip = false;
					}
				}
				else
				{
					MessageBox.Show("Nelze stáhnout konfiguraci te serveru.\n",Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Error);
					skip = false;
				}
			}
			catch (Exception)
			{
				skip = false;

			}

			if (!skip)
				Close();

			// Drops the designer placeholder item and rebuilds the submenu from the server's
			// 1-based link list. With links 1 to 3 present, link[4] reads as "" and the loop ends
			// with three items; the check on i caps it at 100.
			pmiLinks.MenuItems.Clear();
			int i = 1;
			while (cfg.GetServerValue("/configuration/links/link[" + i.ToString() + "]","") != "")
			{
				string displayname = cfg.GetServerValue("/configuration/links/link[" + i.ToString() + "]/displayname","");
				string url = cfg.GetServerValue("/configuration/links/link[" + i.ToString() + "]/url","");
				URLMenuItem mm = new URLMenuItem();
				mm.Text = displayname;
				mm.URL = url;
				mm.Click += new System.EventHandler(this.pmiLink_Click);
				pmiLinks.MenuItems.Add(mm);
				i++;
				if (i > 100)
					break;
			}
			if (pmiLinks.MenuItems.Count < 1)
				pmiLinks.Enabled = false;

			// Server value, default 5000 ms; unparsable text keeps 5000 and the result is clamped
			// to at least 1 ms.
			int interval = 5000;
			try
			{
				interval = System.Convert.ToInt32(cfg.GetServerValue("/configuration/interval","5000"));
			}
			catch
			{;}
			tmrReread.Interval = Math.Max(interval,1);
		}

		private void MainF_Closed(object sender, System.EventArgs e)
		{
			if (dm != null)
				dm.Done();
			if (cfg != null)
				cfg.Done();
		}

		/// <summary>
		/// Called on Exit. Records which feed windows were open, so that MainF_Load reopens them on
		/// the next start, then closes them. A window the user already closed is stored as false.
		/// </summary>
		private void CloseAll()
		{
			if ((FForex != null) && (!FForex.IsDisposed))
			{
				FForex.Close();
				FForex.Dispose();
				cfg.SetValue("/configuration/forms/opened/FForex",true.ToString());
			}
			else
				cfg.SetValue("/configuration/forms/opened/FForex",false.ToString());


			if ((FSPAD != null) && (!FSPAD.IsDisposed))
			{
				FSPAD.Close();
				FSPAD.Dispose();
				cfg.SetValue("/configuration/forms/opened/FSPAD",true.ToString());
			}
			else
				cfg.SetValue("/configuration/forms/opened/FSPAD",false.ToString());

			if ((FComments != null) && (!FComments.IsDisposed))
			{
				FComments.Close();
				FComments.Dispose();
				cfg.SetValue("/configuration/forms/opened/FComments",true.ToString());
			}
			else
				cfg.SetValue("/configuration/forms/opened/FComments",false.ToString());

			if ((FHotNews != null) && (!FHotNews.IsDisposed))
			{
				FHotNews.Close();
				FHotNews.Dispose();
				cfg.SetValue("/configuration/forms/opened/FHotNews",true.ToString());
			}
			else
				cfg.SetValue("/configuration/forms/opened/FHotNews",false.ToString());

			// Stores the current timer interval in the local config together with the window
			// flags.
			cfg.SetValue("/configuration/interval",tmrReread.Interval.ToString());
		}

		private void pmiExit_Click(object sender, System.EventArgs e)
		{
			CloseAll();
			Close();
		}

		private void pmTray_Popup(object sender, System.EventArgs e)
		{
			// Each item is checked only while its window exists, is not disposed and is visible,
			// so the menu shows which windows are open now.
			pmiComments.Checked = ((FComments != null) && (!FComments.IsDisposed) && (FComments.Visible));
			pmiForex.Checked = ((FForex != null) && (!FForex.IsDisposed) && (FForex.Visible));
			pmiSPAD.Checked = ((FSPAD != null) && (!FSPAD.IsDisposed) && (FSPAD.Visible));
			pmiHotNews.Checked = ((FHotNews != null) && (!FHotNews.IsDisposed) && (FHotNews.Visible));
		}

		private void RefreshData()
		{
			// Holds the lock on dm.Data while its tables are read, so code that locks the same
			// object cannot run at the same time. Each window has its own try, so an error in one
			// does not stop the others; only forex errors are shown, the rest are ignored.
			lock (dm.Data)
			{
				try
				{
					if (IsValidForm(FForex))
						FForex.RefreshData(dm.Data.Tables["forex"],dm.GetDataStatus("forex"));
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
				}

				try
				{
				
					if (IsValidForm(FSPAD))
						FSPAD.RefreshData(dm.Data.Tables["spad"],dm.GetDataStatus("spad"));
				}
				catch
				{;}

				try
				{
				
					if (IsValidForm(FComments))
						FComments.RefreshData(dm.Data.Tables["comments"],dm.GetDataStatus("comments"));
				}
				catch
				{;}

				try
				{
					if (IsValidForm(FHotNews))
						FHotNews.RefreshData(dm.Data.Tables["hotnews"],dm.GetDataStatus("hotnews"));
				}
				catch
				{;}
			}
		}

		private void tmrReread_Tick(object sender, System.EventArgs e)
		{
			// Disabled while synchronizing so no second tick can start during a slow sync or a
			// message box; the finally block turns it back on even after an exception.
			tmrReread.Enabled = false;
			try
			{
				if (!dm.SynchronizeData())
				{
					Close();
					return;
				}
				RefreshData();
			}
			finally
			{
				tmrReread.Enabled = true;
			}
		}

		private void MainF_Activated(object sender, System.EventArgs e)
		{
			// Hides the main form each time it is activated, so only the tray icon and feed
			// windows are seen.
			this.Hide();
		}

		/// <summary>
		/// Toggles the forex window. A disposed instance is dropped, so a new form is built on each
		/// open and the Closing handler is attached once per instance. The first fill uses Changed
		/// so rows are bound, and true keeps the designer size, restoring only the position.
		/// </summary>
		private void pmiForex_Click(object sender, System.EventArgs e)
		{
			if (!IsValidForm(FForex))
			{
				if ((FForex != null) && (FForex.IsDisposed))
					FForex = null;
				if (FForex == null)
				{
					FForex = new ForexF(); 
				}
				FForex.FlashInterval = FlashInterval;
				FForex.Closing += new CancelEventHandler(MainF_Closing);
				FForex.RefreshData(dm.Data.Tables["forex"],RowDataStatus.Changed);
				LoadFormPosition(FForex,true);
				FForex.Show();
			}
			else
			{
				FForex.Close();
				FForex.Dispose();
			}
		}

		/// <summary>
		/// Same toggle as forex, but the new form gets the row factory, its stored size is
		/// restored, and it is scrolled to the newest entry at the top.
		/// </summary>
		private void pmiComments_Click(object sender, System.EventArgs e)
		{
			if (!IsValidForm(FComments))
			{
				if ((FComments != null) && (FComments.IsDisposed))
					FComments = null;
				if (FComments == null)
				{
					FComments = new CommentF(); 
					FComments.OnNewControl += new OnDataRowControlManagerNewControl(cmNews_OnNewControl);
				}
				FComments.FlashInterval = FlashInterval;
				FComments.Closing += new CancelEventHandler(MainF_Closing);
				FComments.RefreshData(dm.Data.Tables["comments"],RowDataStatus.Changed);
				LoadFormPosition(FComments,false);
				FComments.Show();
				FComments.ScrollOnTop();
			}
			else
			{
				FComments.Close();
				FComments.Dispose();
			}
		}

		/// <summary>
		/// Same toggle as comments, without a custom row factory.
		/// </summary>
		private void pmiHotNews_Click(object sender, System.EventArgs e)
		{
			if (!IsValidForm(FHotNews))
			{
				if ((FHotNews != null) && (FHotNews.IsDisposed))
					FHotNews = null;
				if (FHotNews == null)
				{
					FHotNews = new HotNewsF(); 
				}
				FHotNews.FlashInterval = FlashInterval;
				FHotNews.Closing += new CancelEventHandler(MainF_Closing);
				FHotNews.RefreshData(dm.Data.Tables["hotnews"],RowDataStatus.Changed);
				LoadFormPosition(FHotNews,false);
				FHotNews.Show();
				FHotNews.ScrollOnTop();
			}
			else
			{
				FHotNews.Close();
				FHotNews.Dispose();
			}
		}

		/// <summary>
		/// Same toggle as forex; the size is kept and only the position is restored.
		/// </summary>
		private void pmiSPAD_Click(object sender, System.EventArgs e)
		{
			if (!IsValidForm(FSPAD))
			{
				if ((FSPAD != null) && (FSPAD.IsDisposed))
					FSPAD = null;
				if (FSPAD == null)
				{
					FSPAD = new SPADF(); 
				}
				FSPAD.FlashInterval = FlashInterval;
				FSPAD.Closing += new CancelEventHandler(MainF_Closing);
				FSPAD.RefreshData(dm.Data.Tables["spad"],RowDataStatus.Changed);
				LoadFormPosition(FSPAD,true);
				FSPAD.Show();
			}
			else
			{
				FSPAD.Close();
				FSPAD.Dispose();
			}
		}

		/// <summary>
		/// Saves the designer size as UserSize before any stored size is applied. Missing values
		/// keep the current position. The default size is cut to the working area minus a 20 px
		/// margin: area width 1280, Left 900 and width 652 give min(1280-20-900, 652) = 360.
		/// </summary>
		private void LoadFormPosition(Form frm,bool protectsize)
		{
			string frmname = frm.Name;
			string spath = "/configuration/forms/" + frmname;
			if (frm is RowDataForm)
			{
				RowDataForm rdf = frm as RowDataForm;
				System.Drawing.Size sz = new System.Drawing.Size(frm.Width,frm.Height);
				rdf.UserSize = sz;
			}
			frm.Top = System.Convert.ToInt32(cfg.GetValue(spath + "/top",frm.Top.ToString()));
			frm.Left = System.Convert.ToInt32(cfg.GetValue(spath + "/left",frm.Left.ToString()));
			if (!protectsize)
			{
				frm.Width = System.Convert.ToInt32(cfg.GetValue(spath + "/width",Math.Min(Screen.GetWorkingArea(this).Width - 20 - frm.Left,frm.Width).ToString()));
				frm.Height = System.Convert.ToInt32(cfg.GetValue(spath + "/height",Math.Min(Screen.GetWorkingArea(this).Height - 20 - frm.Top,frm.Height).ToString()));
			}
		}

		/// <summary>
		/// Also wired to each feed window's Closing, so sender is the closing form, whose Name
		/// selects its config key. Bounds are saved only in the Normal state, so minimized or
		/// maximized bounds are not stored.
		/// </summary>
		private void MainF_Closing(object sender, CancelEventArgs e)
		{
			Form frm = sender as Form;
			if (frm.WindowState == FormWindowState.Normal)
			{
				string frmname = frm.Name;
				string spath = "/configuration/forms/" + frmname;
				cfg.SetValue(spath + "/top",frm.Top.ToString());
				cfg.SetValue(spath + "/left",frm.Left.ToString());
				cfg.SetValue(spath + "/width",frm.Width.ToString());
				cfg.SetValue(spath + "/height",frm.Height.ToString());
			}
		}

		/// <summary>
		/// Looks up the server config value at the path typed into ecfg and shows it in lcfg.
		/// </summary>
		private void button1_Click_1(object sender, System.EventArgs e)
		{
			lcfg.Text = cfg.GetServerValue(ecfg.Text,"");
		}

		/// <summary>
		/// Only items made by the link loop carry a URL; anything else returns. Only absolute http
		/// or https addresses are opened, and launch errors are ignored.
		/// </summary>
		private void pmiLink_Click(object sender, System.EventArgs e)
		{
			URLMenuItem it = sender as URLMenuItem;

			if (it == null)
				return;

			try
			{
				if (it.URL != "")
				{
					Uri uri;
					if (IsWebUri(it.URL, out uri))
						Process.Start(uri.AbsoluteUri);
				}
			}
			catch
			{;}
		}

		private static bool IsWebUri(string url, out Uri uri)
		{
			return Uri.TryCreate(url, UriKind.Absolute, out uri) &&
				(uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
		}
	}

	public class NewsDataRowControl: DataRowControl
	{
		private System.Windows.Forms.Label LDateTime;
		private System.Windows.Forms.Label LTitle;
		private System.Windows.Forms.Label LText;
		private System.ComponentModel.Container components = null;

		public NewsDataRowControl()
		{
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.LDateTime = new System.Windows.Forms.Label();
			this.LTitle = new System.Windows.Forms.Label();
			this.LText = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// LDateTime
			// 
			this.LDateTime.Location = new System.Drawing.Point(0, 0);
			this.LDateTime.Name = "LDateTime";
			this.LDateTime.Size = new System.Drawing.Size(128, 20);
			this.LDateTime.TabIndex = 0;
			this.LDateTime.Text = "01.01.2005 20:21:22 AM";
			// 
			// LTitle
			// 
			this.LTitle.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.LTitle.Location = new System.Drawing.Point(128, 0);
			this.LTitle.Name = "LTitle";
			this.LTitle.Size = new System.Drawing.Size(748, 20);
			this.LTitle.TabIndex = 1;
			this.LTitle.Text = "label2";
			// 
			// LText
			// 
			this.LText.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.LText.Location = new System.Drawing.Point(0, 20);
			this.LText.Name = "LText";
			this.LText.Size = new System.Drawing.Size(878, 28);
			this.LText.TabIndex = 2;
			this.LText.Text = "label3";
			// 
			// NewsDataRowControl
			// 
			this.AutoScroll = true;
			this.Controls.Add(this.LText);
			this.Controls.Add(this.LTitle);
			this.Controls.Add(this.LDateTime);
			this.Name = "NewsDataRowControl";
			this.Size = new System.Drawing.Size(880, 48);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Fills the labels from the bound row's text, title and date values, each turned into text
		/// with ToString.
		/// </summary>
		protected override void InternalBind()
		{
			LText.Text = GetValue("text").ToString();
			LTitle.Text = GetValue("title").ToString();
			LDateTime.Text = GetValue("date").ToString();
		}
	}
}
