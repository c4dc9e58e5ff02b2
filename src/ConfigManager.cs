using System;
using System.Net;
using System.Xml;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;

namespace PDTicker2
{
	/// <summary>
	/// u povysi pro stazeni online konfigurace z WS
	/// </summary>	
	public class ConfigManager
	{		
		/// <summary>
		/// Server configuration, replaced on each redirect hop; read through GetServerValue.
		/// </summary>
		private XmlDocument cfg	= null;
		/// <summary>
		/// Per-user settings loaded from and saved to config.xml in the local application
		/// directory.
		/// </summary>
		private XmlDocument local = null;
		private string cfgurl = "https://www.ticker.example/Desktop/config.xml";
		private string localappdir = "";
		/// <summary>
		/// ConfigUrl from the application's appSettings, read once: under Mono, in an AppDomain
		/// of its own (as under NUnit), appSettings read empty once a web service proxy exists.
		/// </summary>
		private static string cfgurlSetting = System.Configuration.ConfigurationManager.AppSettings["ConfigUrl"];

		/// <summary>
		/// nastavi default
		/// </summary>
		public ConfigManager()
		{
			if (cfgurlSetting != null && cfgurlSetting.Length > 0)
				cfgurl = cfgurlSetting;
		}

		/// <summary>
		/// vrati cestu k adresari aplikace pro uzivatele a vytvori ho pokud neexistuje
		/// </summary>
		public string GetLocalAppDirectory()
		{
			// Stays empty only if both the formatted path and the fallback path fail.
			string res = "";
			try
			{
				string appdir = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);  //0
				string fmt = "{0}\\{1}\\{2}";
				string company =  Application.CompanyName;
				string prodname = Application.ProductName;
				string prodver = Application.ProductVersion;
				// Builds LocalApplicationData\CompanyName\ProductName; the format has no slot for
				// the version, so prodver does not appear in the result.
				res = string.Format(fmt, appdir, company, prodname, prodver);
			}
			catch
			{
				// Fallback used if reading the folder or the application names throws.
				res = Application.LocalUserAppDataPath;
			}

			// Serialises the filtering and directory creation between callers.
			lock(typeof(Application))
			{
				try 
				{
					// Characters outside this set are dropped from the path, so names with other
					// letters or symbols are shortened, not escaped.
					string allowed = "\\ :.abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
					string filtered = "";
					for(int i = 0; i < res.Length; i++)
					{
						if (allowed.IndexOf(res[i]) > -1)
						{
							filtered += res[i].ToString();
						}
					}

					res = filtered;
					// Failing to create the directory is only logged; the filtered path is
					// returned anyway.
					if (!Directory.Exists(res)) 
					{
						try 
						{
							// Made with the platform's separator: under Mono, MONO_IOMAP maps the
							// backslashes of file paths but not of a new directory's path.
							Directory.CreateDirectory(res.Replace('\\', Path.DirectorySeparatorChar));
						}
						catch 
						{
							Logger.Write("Chyba vytvareni adresare");
						}
					}
				} 
				catch 
				{
					Logger.Write("Chyba overovani existence cesty");
				}
				return res;
			}
		}

		/// <summary>
		/// Vytvori XML uzel 
		/// </summary>
		private void BuildNode(XmlDocument doc, string path)
		{
			// A null document is ignored, so callers need no check of their own.
			if(doc == null) return;
			try 
			{
				// Splits on the first character of "/", so "/a/b" gives "", "a", "b".
				string[] parts = path.Split("/"[0]);
				for (int i=0; i<parts.Length; i++) 
				{
					// Prefix of the path up to and including segment i, e.g. "/a" and then "/a/b".
					string part = string.Join("/", parts, 0, Math.Min(i+1, parts.Length));
					// A leading slash is added so that SelectSingleNode searches from the document
					// root.
					if (part.Length < 1 || part[0] != "/"[0]) part = "/"+part;
					XmlNode xnode = doc.SelectSingleNode(part);
					if (xnode == null || xnode.OuterXml == null || xnode.OuterXml.Length < 1) 
					{
						// Empty segments, such as the one before a leading slash, are skipped.
						if (parts[i].Length >= 1) 
						{
							// Parent path. One element is appended to it only when the parent
							// already exists, so missing levels are created one at a time, from
							// the top down.
							part = string.Join("/", parts, 0, i);
							if (part.Length < 1 || part[0] != "/"[0]) part = "/"+part;
							xnode = doc.SelectSingleNode(part);
							if (xnode != null) 
							{
								// The segment is used as an element name as is, so an invalid name
								// throws and ends up in the catch below.
								XmlElement newel = doc.CreateElement(parts[i]);
								if (newel != null) 
								{
									xnode.AppendChild(newel);
								}
							}
						}
					}
				}
			} 
			catch (Exception ex) 
			{
				Logger.Write(ex);
			}
		}

		/// <summary>
		/// Stahne URL 
		/// </summary>
		public string DownLoad(string url)
		{
			string res = "";

			WebRequest objWebRequest = null;
			WebResponse objWebResponse = null;
			// Creating the request is outside the try, so a malformed URL throws to the caller.
			objWebRequest = WebRequest.Create(url);
			
			try 
			{
				objWebResponse = objWebRequest.GetResponse();
			} 
			catch 
			{
				// Second attempt goes through the system default proxy with the current user's
				// credentials.
				try 
				{
					objWebRequest.Abort();
					WebProxy wp = WebProxy.GetDefaultProxy();
					wp.Credentials = CredentialCache.DefaultCredentials;
					objWebRequest = WebRequest.Create(url);
					objWebRequest.Proxy = wp;
					objWebResponse = objWebRequest.GetResponse();
				} 
				catch (Exception) 
				{
					// An empty string means both attempts failed; LoadXml on it throws in Init.
					return "";
				}
			}

			Stream objStream = objWebResponse.GetResponseStream();
			Encoding enc = Encoding.GetEncoding("utf-8");
			StreamReader sr = new StreamReader(objStream, enc);
			
			// Reads in 256-character chunks until Read returns 0 at the end of the stream.
			Char[] read = new Char[256];
			try
			{
				int count = sr.Read(read, 0, 256);
				while (count > 0)
				{
					string str = new string(read, 0, count);
					res += str;
					count = sr.Read(read, 0, 256);
				}
			}
			finally
			{
				sr.Close();
				objWebResponse.Close();
			}

            return res;
		}

		/// <summary>
		/// Stahne tab definici
		/// </summary>
		public bool Init()
		{
			localappdir = GetLocalAppDirectory();
			cfg = new XmlDocument();
			local = new XmlDocument();
			try 
			{
				string url = cfgurl;
				// Follows /configuration/redirect until it is missing or empty; cfgurl ends up as
				// the last URL that loaded.
				do   //tahame konfig, pokud je tag redirect, pak stahujeme znova a to dokavad neni redirect tag prazdny
				{
					try 
					{
						try 
						{
							cfg.LoadXml(DownLoad(url));
						} 
						catch (Exception e)
						{
							Logger.Write("Nelze stahnout konfiguraci ze serveru: "+url+"\n"+e.Message); 
							// Only a failure on the very first URL aborts Init; a failed redirect
							// keeps the document from the previous hop.
							if (url == cfgurl) return false;
						}
						cfgurl = url;
					}
					catch
					{
						// Reached only if logging itself throws; reloads the last good URL
						// directly.
						if (cfgurl.Length > 0)
						{
							cfg.Load(cfgurl);
						}
						break;
					}
					// If a redirect points back to a URL already visited, this loop does not end.
					url = GetServerValue("/configuration/redirect", ""); 
				}
				while (url.Length >= 1);
				
				//pokud nemuzem stahnout udaje z netu (napr. offline), pocitame, ze to je v adresari
				try 
				{
					// A missing or unreadable local file leaves `local` empty; SetValue then has
					// no DocumentElement to build on.
					local.Load(localappdir+"\\config.xml");
				} 
				catch (Exception) 
				{
					//tohle je OK, nezajima nas, ze je ID akt. subscribera, bude se resit pres pasky a login
				}
				// Written before returning, so it is saved with the other local values in Done.
				SetValue("/configuration/local/laststart", DateTime.Now.ToString());
				return true;
			}
			catch (Exception) 
			{
			}
			return false;
		}

		public void Done()
		{
			try
			{
				local.Save(localappdir+"\\config.xml");
			}
			catch{}
			// After Done, GetValue returns the default, and SetValue starts a new empty document.
			local = null;
			cfg = null;
		}

		/// <summary>
		/// Vyhleda hodnotu podle cesty ve stazenem XML
		/// </summary>
		public string GetServerValue(string path, string defvalue)
		{
			try 
			{
				// A missing node throws a NullReferenceException, which is turned into defvalue.
				return cfg.DocumentElement.SelectSingleNode(path).InnerText;
			} 
			catch 
			{
				return defvalue;
			}			
		}

		/// <summary>
		/// Vyhleda hodnotu podle cesty v lokalnim konfigu
		/// </summary>
		public string GetValue(string path, string defvalue)
		{
			try 
			{
				XmlNode xn = local.DocumentElement.SelectSingleNode(path);
				if (xn == null) 
					return defvalue;
				else            
					return xn.InnerText;
			} 
			catch 
			{
				return defvalue;
			}			
		}

		/// <summary>
		/// Ulozi hodnotu ktera se po vypnuti programu znovu vyuzije
		/// </summary>
		public void SetValue(string path, string val)
		{
			XmlNode xn = null;

			// Allows SetValue after Done, or before Init.
			if (local == null) 
			{
				local = new XmlDocument();
			}
			try  
			{
				xn = local.DocumentElement.SelectSingleNode(path);
			} 
			catch 
			{
				xn = null;
			}
			if (xn == null)  
			{
				// Creates the missing elements along the path; this needs an existing root
				// element.
				BuildNode(local, path);				
			}

			try
			{
				xn = local.DocumentElement.SelectSingleNode(path);
				if (xn != null) 
				{
					xn.InnerText = val;
				} 

			} 
			catch (Exception) 
			{
			}
		}
	}

	public class TrustAllCertificatePolicy : System.Net.ICertificatePolicy 
	{
		public TrustAllCertificatePolicy()
		{
		}

		public bool CheckValidationResult(ServicePoint sp,
			X509Certificate cert, WebRequest req, int problem)
		{
			// Accepts a certificate only when the platform reports no problem (code 0).
			return problem == 0;
		}
	}
}
