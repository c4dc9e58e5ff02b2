// Stand-in for the ticker server, which does not exist here. It serves, on 127.0.0.1, the server
// configuration (config.xml beside it, with ws/url set to its own SOAP address) and the SOAP
// operations of the ticker web service that PDTicker2 calls: Diagnostic, GetAuthKey (checked
// against users.xml) and GetData (data.xml, read at every call).
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using System.Data;

namespace PDTicker2.Stubs
{
	public class TickerServer
	{
		private const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
		private const string ServiceNamespace = "http://tempuri.org/";

		private HttpListener listener = new HttpListener();
		private string folder;
		private string prefix;
		/// <summary>
		/// Access keys issued by GetAuthKey -&gt; login.
		/// </summary>
		private Hashtable keys = Hashtable.Synchronized(new Hashtable());

		public TickerServer(int port, string folder)
		{
			this.folder = folder;
			prefix = "http://127.0.0.1:" + port.ToString() + "/";
			listener.Prefixes.Add(prefix);
		}

		public void Start()
		{
			listener.Start();
			Thread t = new Thread(new ThreadStart(Serve));
			t.IsBackground = true;
			t.Start();
		}

		public void Stop()
		{
			listener.Close();
		}

		private void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext ctx;
				try
				{
					ctx = listener.GetContext();
				}
				catch
				{
					return;
				}
				try
				{
					Handle(ctx);
				}
				catch (Exception ex)
				{
					Console.Error.WriteLine(ex);
					ctx.Response.StatusCode = 500;
				}
				ctx.Response.Close();
			}
		}

		private void Handle(HttpListenerContext ctx)
		{
			HttpListenerResponse res = ctx.Response;
			if (ctx.Request.HttpMethod == "GET")
			{
				string path = Path.Combine(folder, "config.xml");
				if (!File.Exists(path))
				{
					res.StatusCode = 404;
					return;
				}
				XmlDocument cfg = new XmlDocument();
				cfg.Load(path);
				XmlNode url = cfg.SelectSingleNode("/configuration/ws/url");
				if (url != null)
					url.InnerText = prefix + "PDTickerWS/Ticker.asmx";
				Write(res, "text/xml", cfg.OuterXml);
				return;
			}

			XmlDocument req = new XmlDocument();
			req.Load(ctx.Request.InputStream);
			XmlNamespaceManager ns = new XmlNamespaceManager(req.NameTable);
			ns.AddNamespace("soap", SoapNamespace);
			ns.AddNamespace("t", ServiceNamespace);
			XmlElement call = req.SelectSingleNode("/soap:Envelope/soap:Body/t:*", ns) as XmlElement;
			string op = call == null ? "" : call.LocalName;

			StringWriter sw = new StringWriter();
			XmlTextWriter w = new XmlTextWriter(sw);
			w.WriteStartElement("soap", "Envelope", SoapNamespace);
			w.WriteStartElement("soap", "Body", SoapNamespace);
			w.WriteStartElement(op + "Response", ServiceNamespace);
			switch (op)
			{
				case "Diagnostic":
					w.WriteElementString("DiagnosticResult", ServiceNamespace, "OK");
					break;
				case "GetAuthKey":
					w.WriteElementString("GetAuthKeyResult", ServiceNamespace,
						GetAuthKey(Arg(call, "login"), Arg(call, "password")));
					break;
				case "GetData":
					if (keys.ContainsKey(Arg(call, "key")))
					{
						DataSet ds = new DataSet();
						ds.ReadXml(Path.Combine(folder, "data.xml"), XmlReadMode.ReadSchema);
						w.WriteStartElement("GetDataResult", ServiceNamespace);
						((IXmlSerializable)ds).WriteXml(w);
						w.WriteEndElement();
					}
					break;
				default:
					res.StatusCode = 404;
					return;
			}
			w.WriteEndElement();
			w.WriteEndElement();
			w.WriteEndElement();
			w.Flush();
			Write(res, "text/xml; charset=utf-8", sw.ToString());
		}

		private static string Arg(XmlElement call, string name)
		{
			XmlNode n = call[name, ServiceNamespace];
			return n == null ? "" : n.InnerText;
		}

		/// <summary>
		/// A new key for a login and password found in users.xml, else "ERROR:" and the reason.
		/// </summary>
		private string GetAuthKey(string login, string password)
		{
			XmlDocument users = new XmlDocument();
			users.Load(Path.Combine(folder, "users.xml"));
			foreach (XmlElement u in users.SelectNodes("/users/user"))
			{
				if (u.GetAttribute("login") == login && u.GetAttribute("password") == password)
				{
					string key = Guid.NewGuid().ToString("N");
					keys[key] = login;
					return key;
				}
			}
			return "ERROR:Neplatné přihlašovací jméno nebo heslo.";
		}

		private static void Write(HttpListenerResponse res, string type, string text)
		{
			byte[] data = new UTF8Encoding(false).GetBytes(text);
			res.ContentType = type;
			res.ContentLength64 = data.Length;
			res.OutputStream.Write(data, 0, data.Length);
		}

		/// <summary>
		/// TickerStub.exe [port [folder]]: serves on 127.0.0.1, port 8765 and the program's own
		/// folder by default, until it is ended.
		/// </summary>
		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? Convert.ToInt32(args[0]) : 8765;
			string dir = args.Length > 1 ? args[1] : AppDomain.CurrentDomain.BaseDirectory;
			new TickerServer(port, dir).Start();
			Console.WriteLine("Ticker stub server on http://127.0.0.1:" + port.ToString() + "/");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
