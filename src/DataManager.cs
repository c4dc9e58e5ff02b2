/*
 * Connects to the ticker web service, handles the login dialog and keeps a local DataSet that
 * mirrors the tables the service returns. Init must run first: it resets the data, cookies and
 * URL, probes the connection in WS and then runs Login until an access key is stored.
 * SynchronizeData then calls ReadData with that key and merges each returned table through
 * SynchronizeTable, recording a status per table name in states. GetDataStatus reads that status
 * back, and repeated read failures trigger a new login.
 */
using System;
using System.Net;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using PDTicker2.PDTickerWS;

namespace PDTicker2
{
	/// <summary>
	/// Zpravuje sit a Data pro panely. Hlavni verze.
	/// </summary>
	public class DataManager
	{
		public DataSet Data;
		private Hashtable states;
		private CookieContainer wsCookieContainer;
		private string AccessKey = "";

		/// <summary>
		/// Provadi pokusy o pripojeni k WS
		/// -1 - nezname, zdali je proxy ziskana automaticky potrebna
		///  0 - vypnuta nepouziva se
		///  1 - zapnuta
		/// </summary>
		private int wsNeedsProxy = -1;

		private string wsURL = "";

		/// <summary>
		/// Inicializuje balicek pro praci s WS
		/// </summary>
		private PDTickerWS.PDTickerWS WS()
		{
			PDTickerWS.PDTickerWS oWS = new PDTickerWS.PDTickerWS();
			oWS.CookieContainer = wsCookieContainer;
			oWS.Timeout = 15000;
			// ServicePointManager is process-wide, so this policy covers every web request in the
			// application, not just this proxy.
			System.Net.ServicePointManager.CertificatePolicy = new TrustAllCertificatePolicy();
			if (wsURL.Length > 0)
			{
				oWS.Url = wsURL;
			}

			// needsProxy is true only when a Diagnostic call answered "OK". The first try is
			// direct (mode 0), the second through the default proxy with the user's credentials
			// (mode 1). If neither answers "OK", the method returns null.
			if (wsNeedsProxy == -1)
			{
				bool needsProxy = false;
				try
				{
					if (oWS.Diagnostic() == "OK") 
					{					
						needsProxy = true;
					}
					wsNeedsProxy = 0;
				}
				catch {}

				if (!needsProxy)
				{
					WebProxy wp = WebProxy.GetDefaultProxy();
					wp.Credentials = CredentialCache.DefaultCredentials;
					oWS.Proxy = wp;
					try 
					{
						if (oWS.Diagnostic() == "OK") 
						{					
							needsProxy = true;
						}
						wsNeedsProxy = 1;
					}
					catch (Exception ex) 
					{
						Logger.Write("ProxyConfiguration: "+ex.Message);
						needsProxy = false;
					}
				}
				if (!needsProxy) 
					return null;
				else
					return oWS;
			}
			else
			{
				if (wsNeedsProxy == 1)
				{
					WebProxy wp = WebProxy.GetDefaultProxy();
					wp.Credentials = CredentialCache.DefaultCredentials;
					oWS.Proxy = wp;
				}
				return oWS;
			}
		}

		public void CheckLogin(object sender, EventArgs e)
		{
			if (!(sender is LoginF)) return;
			LoginF lf = sender as LoginF;
			string res = "";
			using (PDTickerWS.PDTickerWS oWS = WS())
			{
				res = "";			
				if (oWS != null)
				{
					try 
					{
						res = oWS.GetAuthKey(lf.Login, lf.Password);
					} 
					catch (Exception ex) 
					{
						Logger.Write("GetAuthKey: "+ex.Message);
						res = "";
					}
				}
			}
			// An empty reply, from either no connection or an exception, is turned into error text
			// so the check below reports it.
			if (res.Length < 1) res = "ERROR:Nelze navázat spojení";
			if (res.Length > 0)
			{
				// The check ignores case. Text after the 6-character prefix becomes the message,
				// e.g. "ERROR:Bad password" shows "Bad password", while a bare "ERROR:" shows the
				// default text.
				if (res.Substring(0, Math.Min(6, res.Length)).ToUpper() == "ERROR:") 
				{
					string mes = "Přihlášení nebylo úspěšné";
					if (res.Length > 6)
					{
						mes = res.Substring(6);
					}
					MessageBox.Show(mes, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error); 
				}
				else
				{
					AccessKey = res;
				}
			}
			lf.Result = res.Length > 0;
		}

		/// <summary>
		/// Provede prihlaseni
		/// </summary>
		public bool Login()
		{
			bool res = false;
			AccessKey = "";
            try 
			{  //prihlaseni uzivatelem
				LoginF lf = new LoginF();
				// CheckLogin is the handler that sets AccessKey. The loop repeats until a key is
				// stored or the user cancels.
				lf.OnLoginCheck += new EventHandler(CheckLogin);
				do 
				{
					if (lf.ShowDialog() == DialogResult.Cancel) 
					{
						break; 
					}
					lf.CheckLogin();					
				} 
				while (AccessKey.Length <= 0);

				lf.Dispose();
				res = AccessKey.Length > 0;
			} 
			catch
			{
			}
			return res;
		}

		/// <summary>
		/// Inicializuje balicek pro praci s daty
		/// </summary>
		public bool Init(string newurl)
		{
			bool res = true;
			Data = new DataSet();
			states = new Hashtable();
			wsCookieContainer = new CookieContainer();
			// The collections are reset before WS runs, because each proxy it builds takes this
			// cookie container.
			wsURL = newurl;
			using (PDTickerWS.PDTickerWS oWS = WS())
			{
				if (oWS == null)
				{
					MessageBox.Show("Nelze navázat spojení se serverem.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					res = false;
				}
				else
				{
					res = Login();
				}
			}
			if (!res)			
			{
				Application.Exit();
			}
			return res;
		}

		public void Done()
		{
			Data.Dispose();
			Data = null;
		}

		/// <summary>
		/// Vrati ladici data (zatim bez zmen, spise pro potreby debugu GUI)
		/// </summary>
		public DataSet GetDebugData()
		{
			DataSet res = new DataSet();
			DataTable dt = new DataTable("comments");
			dt.Columns.Add("ID", typeof(int));
			dt.Columns.Add("Datum", typeof(DateTime));
			dt.Columns.Add("Titulek", typeof(string));
			dt.Columns.Add("Anotace", typeof(string));
			dt.PrimaryKey = new DataColumn[1] { dt.Columns["ID"] };

			Random rnd = new Random();
			for (int i = 0; i < 1; i ++)
			{
				DataRow r = dt.NewRow();            
				// The value falls in the range 0 to 9. Only one row is made, so the duplicate-ID
				// catch below never has two rows to clash.
				int n = (int)(rnd.NextDouble() * 10);
				r["ID"] = n;
				r["Datum"] = DateTime.Today;
				r["Titulek"] = "Title #"+n.ToString();
				int m = (int)(rnd.NextDouble() * 65535);
				r["Anotace"] = "Text:"+m.ToString();
				try 
				{
					dt.Rows.Add(r); //pokud se trefi nahodne 2x do stejneho ID
				}
				catch {}
			}

			res.Tables.Add(dt);
			return res;
		}

		/// <summary>
		/// Provede synchronizaci jednoho DataSetu s pripojenym DataSetem
		/// </summary>
		public DataSet ReadData()
		{
			using (PDTickerWS.PDTickerWS oWS = WS())
			{
				if (oWS == null) return null;
				try
				{
					// The second argument is the time one hour before now.
					return oWS.GetData(AccessKey, DateTime.Now.AddMinutes(-60));
				} 
				catch (Exception e)
				{
					Logger.Write(e.Message);
					return null;
				}
			}
		}

		/// <summary>
		/// Synchronizuje data v tabulce s tabulkou pripojenou
		/// </summary>
		public void SynchronizeTable(DataTable dt)
		{
			if (dt == null) return;
			// The table is marked OnLine on every call, and is moved to Changed only if it has
			// rows.
			if (states.ContainsKey(dt.TableName)) 
			{
				states[dt.TableName] = RowDataStatus.OnLine;
			}
			else
			{
				states.Add(dt.TableName, RowDataStatus.OnLine);
			}

			if (dt == null) return;

			DataTable c = null;
			// The first time a name is seen, an empty copy with the same columns and key is built.
			try { c = Data.Tables[dt.TableName]; } catch {}
			if (c == null)
			{
				c = new DataTable(dt.TableName);
				foreach(DataColumn dc in dt.Columns)
				{
					c.Columns.Add(dc.ColumnName, dc.DataType, dc.Expression);
				}
				DataColumn[] d = new DataColumn[dt.PrimaryKey.Length];
				for (int i=0; i < dt.PrimaryKey.Length; i++)
				{
					DataColumn dc = dt.PrimaryKey[i];
					d[i] = c.Columns[dc.ColumnName];
				}

				c.PrimaryKey = d;
				Data.Tables.Add(c);
			}
			lock(c)
			{
				foreach(DataRow r in dt.Rows)
				{
					// LoadDataRow finds rows by the primary key. It updates a match or adds a new
					// row, and accepts the changes.
					c.LoadDataRow(r.ItemArray, true);
				}

				if (dt.Rows.Count > 0)
				{
					if (states.ContainsKey(dt.TableName)) 
					{
						states[dt.TableName] = RowDataStatus.Changed;
					}
				}
			}
		}

		public RowDataStatus GetDataStatus(string tablename)
		{
			try 
			{
				// A missing name gives null, and unboxing null throws, so unknown tables read as
				// OffLine.
				return (RowDataStatus)(states[tablename]);
			} 
			catch
			{
				return RowDataStatus.OffLine;
			}
		}

		/// <summary>
		/// Aktualizuje data v tabulce s napojenou tabulkou
		/// </summary>
		public bool SynchronizeData()
		{
			if (Data == null || states == null) 
			{
				throw new Exception("DataManager is not initialized. Call initialization method.");
			}
			// Clearing first means any table absent from this reply reads OffLine.
			states.Clear();
			try 
			{
				DataSet ds = ReadData();
				if (ds != null)
				{
					errorcount = 0;
					foreach(DataTable dt in ds.Tables)
					{
						try 
						{
							SynchronizeTable(dt);
						}
						catch 
						{
						}
					}
				} 
				else 
				{
					// After three failed reads in a row (errorcount 3), the fourth resets the
					// count, asks for a new login and then counts to 1. A successful read resets
					// the count to 0.
					if (errorcount > 2)
					{
						errorcount = 0;
						if (!Login())
						{
							Application.DoEvents();
							Application.Exit();
							return false;
						}
					}
					errorcount ++;
				}
			}
			catch (Exception e)
			{
				Logger.Write(e.Message);
			}
			return true;
		}

		private int errorcount = 0; 
	}
}
