/*
 * Runs the whole program, MainF with ConfigManager and DataManager, against the TickerServer that
 * UI keeps on loopback. SetUp restores the server's config.xml, users.xml and data.xml and deletes
 * the local config.xml, so each test starts with no remembered windows or message id. A Dialogs
 * instance answers the login prompts and collects message box texts while MainF starts up inside
 * Show. Tests then change the server files with SetConfig and EditData and wait with UI.Pump until
 * polling shows the change. The last tests call ConfigManager and DataManager directly.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using NUnit.Framework;

namespace PDTicker2.Tests
{
	/// <summary>
	/// The whole program, MainF with its ConfigManager and DataManager, against the stub server.
	/// </summary>
	[TestFixture]
	public class ProgramTests
	{
		/// <summary>
		/// The reason text that TickerServer's GetAuthKey returns after "ERROR:"; the message box
		/// is expected to show it without that prefix.
		/// </summary>
		private const string WrongLogin = "Neplatné přihlašovací jméno nebo heslo.";
		/// <summary>
		/// The only message box text expected after a normal sign-in.
		/// </summary>
		private const string Welcome = "Vítejte v testovacím provozu tickeru.";
		private static readonly Color Green = Color.FromArgb(0, 119, 0);

		private static string LocalConfig
		{
			// GetLocalAppDirectory returns a path with backslashes, as the XDG check below
			// expects, so they are turned into slashes before Path.Combine.
			get { return Path.Combine(new ConfigManager().GetLocalAppDirectory().Replace('\\', '/'), "config.xml"); }
		}

		[SetUp]
		public void FreshServerAndLocalConfig()
		{
			// Undoes any file edits from earlier tests, and deleting the local config drops saved
			// window positions, open-window flags and the shown message id.
			UI.ResetServerFiles();
			File.Delete(LocalConfig);
		}

		[TearDown]
		public void CloseWindows()
		{
			UI.CloseAll();
		}

		private static XmlDocument Xml(string path)
		{
			// A missing file yields an empty configuration root, which lets SetConfig create a new
			// config file such as second.xml.
			XmlDocument doc = new XmlDocument();
			if (File.Exists(path))
				doc.Load(path);
			else
				doc.LoadXml("<configuration/>");
			return doc;
		}

		/// <summary>
		/// Sets an element of the server's config.xml (or of another config file), making it if
		/// it is missing.
		/// </summary>
		private static void SetConfig(string path, string element, string value)
		{
			XmlDocument doc = Xml(path);
			// The lookup is relative to the root, so element names a direct child of
			// configuration, such as "redirect" or "interval".
			XmlNode n = doc.DocumentElement.SelectSingleNode(element);
			if (n == null)
				n = doc.DocumentElement.AppendChild(doc.CreateElement(element));
			n.InnerText = value;
			doc.Save(path);
		}

		private static void EditData(Action<DataSet> edit)
		{
			// The data is read and written with its schema so that TickerServer, which reads
			// data.xml with ReadSchema on every GetData call, still gets the column types and keys
			// at the next poll.
			DataSet ds = new DataSet();
			ds.ReadXml(UI.ServerPath("data.xml"), XmlReadMode.ReadSchema);
			edit(ds);
			ds.WriteXml(UI.ServerPath("data.xml"), XmlWriteMode.WriteSchema);
		}

		private static MainF Start()
		{
			// The asserts right after Start expect the config download, the login and the first
			// data to be done by the time Show returns.
			MainF main = new MainF();
			main.Show();
			return main;
		}

		private static MenuItem Menu(MainF main, string name)
		{
			return (MenuItem)UI.Field(main, name);
		}

		[Test]
		public void WrongPasswordShowsTheServerReasonThenTheRightOneSignsIn()
		{
			// The first pair has a wrong password and is refused, so the login comes back and the
			// second pair signs in.
			using (Dialogs d = new Dialogs("demo", "heslo", "demo", "demo"))
			{
				MainF main = Start();
				Assert.AreEqual(2, d.LoginsShown);
				Assert.AreEqual(WrongLogin, d.Messages[0]);
				Assert.IsFalse(main.IsDisposed);
				Assert.IsNotNull(UI.Open<ForexF>());
			}
		}

		[Test]
		public void CancelAtLoginEndsTheProgram()
		{
			// With no pairs left, Dialogs cancels the first login.
			using (Dialogs d = new Dialogs())
			{
				MainF main = Start();
				UI.Pump(200);
				Assert.AreEqual(1, d.LoginsShown);
				Assert.IsTrue(main.IsDisposed);
				Assert.IsNull(UI.Open<ForexF>());
			}
		}

		private static void StartEndsBeforeTheLoginWith(string message)
		{
			// A valid pair is supplied, so the zero login count shows that startup ended before
			// any login prompt.
			using (Dialogs d = new Dialogs("demo", "demo"))
			{
				MainF main = Start();
				UI.Pump(200);
				Assert.AreEqual(0, d.LoginsShown);
				CollectionAssert.Contains(d.Messages, message);
				Assert.IsTrue(main.IsDisposed);
			}
		}

		[Test]
		public void ConfigThatCannotBeDownloadedShowsTheErrorAndEnds()
		{
			File.Delete(UI.ServerPath("config.xml"));
			StartEndsBeforeTheLoginWith("Nelze stáhnout konfiguraci te serveru.\n");
		}

		[Test]
		public void ServiceThatCannotBeReachedShowsTheErrorAndEnds()
		{
			// dead.xml points ws/url at port 1, where nothing listens. The server config redirects
			// to it by file URI, so the config downloads but the service cannot be reached.
			string dead = Path.Combine(UI.ServerFolder, "dead.xml");
			File.WriteAllText(dead, "<configuration><ws><url>http://127.0.0.1:1/Ticker.asmx</url></ws></configuration>");
			SetConfig(UI.ServerPath("config.xml"), "redirect", new Uri(dead).AbsoluteUri);
			StartEndsBeforeTheLoginWith("Nelze navázat spojení se serverem.");
		}

		[Test]
		public void FeedWindowsOpenWithTheFirstData()
		{
			using (new Dialogs("demo", "demo"))
			{
				Start();
				Assert.AreEqual(3, UI.Rows(UI.Open<ForexF>()).Length);
				Assert.AreEqual(3, UI.Rows(UI.Open<SPADF>()).Length);
				Assert.AreEqual(2, UI.Rows(UI.Open<HotNewsF>()).Length);
				DataRowControl[] comments = UI.Rows(UI.Open<CommentF>());
				Assert.AreEqual(2, comments.Length);
				Assert.AreEqual("Odpolední komentář", UI.Text(comments[0], "LTitle"));
				Assert.AreEqual("24.3125", UI.Text(UI.Rows(UI.Open<ForexF>())[0], "LBID"));
			}
		}

		[Test]
		public void PollingMergesChangesFlashesThemAndTagsMissingTables()
		{
			// A short server poll interval speeds the test up, and the local flashinterval sets
			// FlashInterval on every window.
			SetConfig(UI.ServerPath("config.xml"), "interval", "150");
			SetConfig(LocalConfig, "flashinterval", "300");
			using (new Dialogs("demo", "demo"))
			{
				Start();
				ForexF forex = UI.Open<ForexF>();
				CommentF comments = UI.Open<CommentF>();
				Assert.AreEqual(300, forex.FlashInterval);
				Assert.AreEqual(300, comments.FlashInterval);
				// BID rises, ASK falls, a news item is added and the comments table is removed, so
				// polling should flash the prices, show the news and tag the comments window
				// offline while keeping its 2 rows.
				EditData(delegate(DataSet ds) {
					ds.Tables["forex"].Rows.Find(1)["BID"] = 25.0;
					ds.Tables["forex"].Rows.Find(1)["ASK"] = 24.0;
					ds.Tables["hotnews"].Rows.Add(3, DateTime.Now, "Nová zpráva");
					ds.Tables.Remove("comments");
				});
				DataRowControl eur = UI.Rows(forex)[0];
				Assert.IsTrue(UI.Pump(3000, () => UI.Text(eur, "LBID") == "25.0000"));
				Assert.AreEqual(Green, UI.Find(eur, "LBID").ForeColor);
				Assert.AreEqual(Color.Red, UI.Find(eur, "LASK").ForeColor);
				Assert.IsTrue(UI.Pump(2000, () => UI.Find(eur, "LBID").ForeColor == Color.Black));

				Assert.AreEqual("Nová zpráva", UI.Text(UI.Rows(UI.Open<HotNewsF>())[0], "LText"));
				StringAssert.EndsWith(" [OFFLINE]", comments.Text);
				Assert.AreEqual(2, UI.Rows(comments).Length);
			}
		}

		[Test]
		public void ReadsThatFailThreeTimesBringBackTheLogin()
		{
			SetConfig(UI.ServerPath("config.xml"), "interval", "100");
			using (Dialogs d = new Dialogs("demo", "demo", "demo", "demo"))
			{
				Start();
				// A new server instance forgets the issued keys, so GetData with the old key
				// returns no result. The failing reads are expected to bring the login back, no
				// new message box to appear, and polling to resume with the new key.
				UI.RestartServer();
				Assert.IsTrue(UI.Pump(5000, () => d.LoginsShown == 2));
				CollectionAssert.AreEqual(new string[] {Welcome}, d.Messages);
				EditData(delegate(DataSet ds) { ds.Tables["forex"].Rows.Find(1)["BID"] = 26.0; });
				DataRowControl eur = UI.Rows(UI.Open<ForexF>())[0];
				Assert.IsTrue(UI.Pump(3000, () => UI.Text(eur, "LBID") == "26.0000"));
			}
		}

		[Test]
		public void TrayMenuTogglesWindowsListsLinksAndExitRecordsWhatIsOpen()
		{
			using (new Dialogs("demo", "demo"))
			{
				MainF main = Start();
				MenuItem forex = Menu(main, "pmiForex");
				ContextMenu tray = (ContextMenu)UI.Field(main, "pmTray");
				// OnPopup is protected, so it is invoked by reflection to run the tray menu's
				// Popup handling, which sets the Checked marks, without opening the menu.
				MethodInfo popup = typeof(ContextMenu).GetMethod("OnPopup", BindingFlags.Instance | BindingFlags.NonPublic);

				// The first click hides the Forex window opened at start, and the second shows it
				// again.
				forex.PerformClick();
				Assert.IsNull(UI.Open<ForexF>());
				popup.Invoke(tray, new object[] {EventArgs.Empty});
				Assert.IsFalse(forex.Checked);
				Assert.IsTrue(Menu(main, "pmiSPAD").Checked);
				forex.PerformClick();
				Assert.IsNotNull(UI.Open<ForexF>());
				popup.Invoke(tray, new object[] {EventArgs.Empty});
				Assert.IsTrue(forex.Checked);

				MenuItem links = Menu(main, "pmiLinks");
				Assert.IsTrue(links.Enabled);
				// The Links submenu is built from the links in the server config, two of them
				// here.
				Assert.AreEqual(2, links.MenuItems.Count);
				Assert.AreEqual("Kurzovní lístek", links.MenuItems[0].Text);
				Assert.AreEqual("https://www.rates-portal.example/menysazby/online.asp", ((URLMenuItem)links.MenuItems[0]).URL);

				// Comments is closed before Exit, so the saved open flags record FComments as
				// False and FForex as True.
				Menu(main, "pmiComments").PerformClick();
				Menu(main, "pmiExit").PerformClick();
				Assert.IsTrue(main.IsDisposed);
				Assert.IsNull(UI.Open<ForexF>());
			}
			XmlDocument local = Xml(LocalConfig);
			Assert.AreEqual("False", local.SelectSingleNode("/configuration/forms/opened/FComments").InnerText);
			Assert.AreEqual("True", local.SelectSingleNode("/configuration/forms/opened/FForex").InnerText);
			Assert.AreEqual("5000", local.SelectSingleNode("/configuration/interval").InnerText);
		}

		[Test]
		public void TheLinksMenuIsDisabledWithoutLinks()
		{
			XmlDocument cfg = Xml(UI.ServerPath("config.xml"));
			// Removing the links element leaves nothing for the Links submenu, which should then
			// be disabled.
			cfg.DocumentElement.RemoveChild(cfg.SelectSingleNode("/configuration/links"));
			cfg.Save(UI.ServerPath("config.xml"));
			using (new Dialogs("demo", "demo"))
				Assert.IsFalse(Menu(Start(), "pmiLinks").Enabled);
		}

		[Test]
		public void WindowsReopenWhereTheyWereAtTheNextStart()
		{
			// Two pairs are given because the program starts twice.
			using (new Dialogs("demo", "demo", "demo", "demo"))
			{
				MainF main = Start();
				ForexF forex = UI.Open<ForexF>();
				// Positions set here are saved on Exit and expected back at the next start.
				forex.Location = new Point(123, 234);
				HotNewsF news = UI.Open<HotNewsF>();
				news.Bounds = new Rectangle(500, 300, 420, 150);
				Menu(main, "pmiComments").PerformClick();
				Menu(main, "pmiExit").PerformClick();
				Assert.IsTrue(File.Exists(LocalConfig));

				Start();
				Assert.AreEqual(new Point(123, 234), UI.Open<ForexF>().Location);
				Assert.AreEqual(new Rectangle(500, 300, 420, 150), UI.Open<HotNewsF>().Bounds);
				Assert.IsNull(UI.Open<CommentF>());
				Assert.IsNotNull(UI.Open<SPADF>());
			}
		}

		[Test]
		public void TheServerMessageIsShownOncePerId()
		{
			using (Dialogs d = new Dialogs("demo", "demo", "demo", "demo"))
			{
				MainF main = Start();
				CollectionAssert.AreEqual(new string[] {Welcome}, d.Messages);
				Menu(main, "pmiExit").PerformClick();
				Start();
				Assert.AreEqual(1, d.Messages.Count);
			}
			// The shown message id is kept in the local config, so the second start shows no
			// message.
			Assert.AreEqual("1", Xml(LocalConfig).SelectSingleNode("/configuration/message/id").InnerText);
		}

		[Test]
		public void TheDebugBoxShowsTheServerConfigValueAtAnXPath()
		{
			using (new Dialogs("demo", "demo"))
			{
				MainF main = Start();
				// The debug box evaluates the XPath in ecfg against the server config; link[2] is
				// the second link.
				UI.Find(main, "ecfg").Text = "/configuration/links/link[2]/displayname";
				((Button)UI.Find(main, "button1")).PerformClick();
				Assert.AreEqual("Akcie online", UI.Text(main, "lcfg"));
			}
		}

		[Test]
		public void ConfigFollowsTheRedirectChainAndKeepsLocalValues()
		{
			string second = Path.Combine(UI.ServerFolder, "second.xml");
			string last = Path.Combine(UI.ServerFolder, "last.xml");
			// The chain runs config.xml to second.xml to last.xml by file URIs. last.xml has an
			// interval and no ws/url, so server values come from the last document alone.
			File.WriteAllText(last, "<configuration><interval>42</interval></configuration>");
			SetConfig(second, "redirect", new Uri(last).AbsoluteUri);
			SetConfig(UI.ServerPath("config.xml"), "redirect", new Uri(second).AbsoluteUri);

			ConfigManager cfg = new ConfigManager();
			Assert.IsTrue(cfg.Init());
			Assert.AreEqual("42", cfg.GetServerValue("/configuration/interval", ""));
			Assert.AreEqual("", cfg.GetServerValue("/configuration/ws/url", ""));
			// Done writes the local values, so a new instance reads 77 back, returns the default
			// for an unset key, and has recorded laststart.
			cfg.SetValue("/configuration/forms/ForexF/top", "77");
			cfg.Done();

			cfg = new ConfigManager();
			Assert.IsTrue(cfg.Init());
			Assert.AreEqual("77", cfg.GetValue("/configuration/forms/ForexF/top", "0"));
			Assert.AreEqual("x", cfg.GetValue("/configuration/forms/ForexF/left", "x"));
			Assert.AreNotEqual("", cfg.GetValue("/configuration/local/laststart", ""));

			string data = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
			// With XDG_DATA_HOME set to "data6", the local folder is expected under data6; the
			// test restores the variable and deletes the folder afterwards.
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", "data6");
			try
			{
				StringAssert.StartsWith("data6\\", new ConfigManager().GetLocalAppDirectory(), "the local folder keeps a 6");
			}
			finally
			{
				Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
				Directory.Delete("data6", true);
			}
		}

		[Test]
		public void ConfigInitFailsWhenTheFirstConfigCannotBeDownloaded()
		{
			File.Delete(UI.ServerPath("config.xml"));
			using (Dialogs d = new Dialogs())
			{
				Assert.IsFalse(new ConfigManager().Init());
				// ConfigManager shows its own message followed by the server URL.
				StringAssert.StartsWith("Nelze stahnout konfiguraci ze serveru: http://127.0.0.1:", (string)d.Messages[0]);
			}
		}

		[Test]
		public void SynchronizeTableMergesByKeyAndTracksTableStates()
		{
			ConfigManager cfg = new ConfigManager();
			cfg.Init();
			DataManager dm = new DataManager();
			using (new Dialogs("demo", "demo"))
				Assert.IsTrue(dm.Init(cfg.GetServerValue("/configuration/ws/url", "")));
			Assert.IsTrue(dm.SynchronizeData());
			Assert.AreEqual(RowDataStatus.Changed, dm.GetDataStatus("forex"));
			// A table name with no data reports OffLine.
			Assert.AreEqual(RowDataStatus.OffLine, dm.GetDataStatus("nothing"));

			DataTable forex = dm.Data.Tables["forex"].Clone();
			forex.Rows.Add(1, "EUR/CZK", 30.0, 31.0, 1.0);
			forex.Rows.Add(9, "CHF/CZK", 26.0, 26.5, 0.0);
			// The merge updates row 1 and adds row 9 while keeping the other rows, so 3 rows
			// become 4.
			dm.SynchronizeTable(forex);
			Assert.AreEqual(4, dm.Data.Tables["forex"].Rows.Count);
			Assert.AreEqual(30.0, dm.Data.Tables["forex"].Rows.Find(1)["BID"]);

			// An empty table of the same shape marks the table OnLine and removes no rows.
			dm.SynchronizeTable(forex.Clone());
			Assert.AreEqual(RowDataStatus.OnLine, dm.GetDataStatus("forex"));
			Assert.AreEqual(4, dm.Data.Tables["forex"].Rows.Count);
		}
	}
}
