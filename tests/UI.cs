using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using PDTicker2.Stubs;

namespace PDTicker2.Tests
{
	/// <summary>
	/// Runs the stub server on loopback for the whole run, from a folder of its own.
	/// </summary>
	[SetUpFixture]
	public class UI
	{
		public const int Port = 18765;
		public static string ServerFolder;
		private static TickerServer server;

		[SetUp]
		public void StartServer()
		{
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			ServerFolder = Path.Combine(Path.GetTempPath(), "pdticker2-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(ServerFolder);
			ResetServerFiles();
			server = new TickerServer(Port, ServerFolder);
			server.Start();
		}

		[TearDown]
		public void StopServer()
		{
			server.Stop();
			Directory.Delete(ServerFolder, true);
		}

		/// <summary>
		/// The stub server forgets the keys it issued, as after a server restart.
		/// </summary>
		public static void RestartServer()
		{
			server.Stop();
			server = new TickerServer(Port, ServerFolder);
			server.Start();
		}

		public static void ResetServerFiles()
		{
			string stubs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../stubs");
			foreach (string name in new string[] {"config.xml", "users.xml", "data.xml"})
				File.Copy(Path.Combine(stubs, name), ServerPath(name), true);
		}

		public static string ServerPath(string name)
		{
			return Path.Combine(ServerFolder, name);
		}

		/// <summary>
		/// Runs the message loop for ms milliseconds, or until done says so.
		/// </summary>
		public static bool Pump(int ms, Func<bool> done = null)
		{
			DateTime end = DateTime.Now.AddMilliseconds(ms);
			while (DateTime.Now < end)
			{
				Application.DoEvents();
				if (done != null && done())
					return true;
				Thread.Sleep(10);
			}
			return done == null;
		}

		public static Control Find(Control root, string name)
		{
			Control[] found = root.Controls.Find(name, true);
			return found.Length > 0 ? found[0] : null;
		}

		public static string Text(Control root, string name)
		{
			return Find(root, name).Text;
		}

		public static object Field(object o, string name)
		{
			return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
		}

		/// <summary>
		/// The window's row controls from the top row down (Top docking lays out the last child
		/// first).
		/// </summary>
		public static DataRowControl[] Rows(Form f)
		{
			Control manager = f.Controls.Find("drManager", false)[0];
			ArrayList rows = new ArrayList();
			for (int i = manager.Controls.Count - 1; i >= 0; i--)
				if (manager.Controls[i] is DataRowControl)
					rows.Add(manager.Controls[i]);
			return (DataRowControl[])rows.ToArray(typeof(DataRowControl));
		}

		public static T Open<T>() where T : Form
		{
			foreach (Form f in Application.OpenForms)
				if (f is T && !f.IsDisposed && f.Visible)
					return (T)f;
			return null;
		}

		public static void CloseAll()
		{
			foreach (Form f in new ArrayList(Application.OpenForms))
				f.Dispose();
			Application.DoEvents();
		}
	}

	/// <summary>
	/// Answers the dialogs that the program opens while the test waits inside them: fills each
	/// login dialog from the given login and password pairs (Cancel once they run out) and closes
	/// each message box, keeping its text.
	/// </summary>
	public class Dialogs : IDisposable
	{
		private Queue logins = new Queue();
		private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
		public ArrayList Messages = new ArrayList();
		public int LoginsShown = 0;

		public Dialogs(params string[] loginsAndPasswords)
		{
			foreach (string s in loginsAndPasswords)
				logins.Enqueue(s);
			timer.Interval = 50;
			timer.Tick += new EventHandler(Answer);
			timer.Start();
		}

		private void Answer(object sender, EventArgs e)
		{
			foreach (Form f in new ArrayList(Application.OpenForms))
			{
				if (!f.Visible || f.IsDisposed)
					continue;
				LoginF login = f as LoginF;
				if (login != null)
				{
					LoginsShown++;
					if (logins.Count < 2)
					{
						login.DialogResult = DialogResult.Cancel;
						continue;
					}
					login.Login = (string)logins.Dequeue();
					login.Password = (string)logins.Dequeue();
					login.DialogResult = DialogResult.OK;
				}
				else if (f.GetType().Name == "MessageBoxForm")
				{
					Messages.Add(UI.Field(f, "msgbox_text"));
					f.Close();
				}
			}
		}

		public void Dispose()
		{
			timer.Dispose();
		}
	}
}
