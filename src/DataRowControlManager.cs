using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace PDTicker2
{
    public class DataRowControlManager : System.Windows.Forms.UserControl
    {
		/// <summary>
		/// Key names for manager flags stored in each row's value table; the lowercase form must
		/// not clash with data column names.
		/// </summary>
		public const string constKeyValueName = "___manager_key";
		public const string constInvalidValueName = "___manager_invalid_flag";    
		public const string constUpdatedValueName = "___manager_updated_flag";    
		public const string constNewValueName = "___manager_new_flag";    
		public const string constFlashValueName = "___manager_flash_flag";    

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer tmrRedesign;

		private int recordCount = 0;
		private int dataHeight = 0;

		private string keyColumnName = "id";

		private string dataFilter = "";

		public string DataFilter { get {return dataFilter;} set {dataFilter = value;}}

		private string dataSort = "";
		
		public string DataSort { get {return dataSort;} set {dataSort = value;}}
		 
		public string KeyColumnName { get {return keyColumnName;} set {keyColumnName = value;}}

		private OnDataRowControlManagerNewControl onNewControl;

		private EventHandler onControlInserted;

		private EventHandler onControlUpdated;

		/// <summary>
		/// Hodnota timeru pro restore ancien kolorace
		/// </summary>
		public int FlashInterval {get {return tmrRedesign.Interval;} set {tmrRedesign.Interval = value;}}

		public DataRowControlManager()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Need to dispose our child control on disposing.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing )
			{
				if (components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tmrRedesign = new System.Windows.Forms.Timer(this.components);
			this.tmrRedesign.Interval = 1000;
			this.tmrRedesign.Tick += new System.EventHandler(this.tmrRedesign_Tick);
			// 
			// DataRowControlManager
			// 
			this.Name = "DataRowControlManager";
			this.Size = new System.Drawing.Size(960, 208);
		}
		#endregion

		
		/// <summary>
		/// Generuje udalost OnNewControl. Tato udalost je pouzita tehdy, kdyz UC v tomto panelu nenajde existujici suroviny ve svem poli prvku. Pokud je soucasti UC
		/// obsluha udalosti OnNewControl, muze byt zavolana a v ni volejici vrati do funkce pri reference na svuj novy prvek (v pripade, kdy prislusny datovy radek je
		/// v tridenti). Parametr toho je kde len kontrolu umisti a typ polozky jako data: object (object.ToString...)
		/// </summary>
		public event OnDataRowControlManagerNewControl OnNewControl
		{
			add {onNewControl += value;}
			remove {onNewControl -= value;}
		}

		/// <summary>
		/// Generuje udalost OnControlInserted - to probiha po vkladani noveho radku do kontrolovaciho pole
		/// </summary>
		public event EventHandler OnControlInserted
		{
			add {onControlInserted += value;}
			remove {onControlInserted -= value;}
		}

		/// <summary>
		/// Genruje udalost OnControlUpdated - probiha po zavolani metody Refresh na prave comitem prvku
		/// </summary>
		public event EventHandler OnControlUpdated
		{
			add {onControlUpdated += value;}
			remove {onControlUpdated -= value;}			
		}

		/// <summary>
		/// Vyhledani podle klice mezi controly, jejichz rodic je mgr
		/// </summary>
		public DataRowControl FindByKey(string keyvalue)
		{
			for (int i = 0; i < this.Controls.Count; i++)
			{
				if (this.Controls[i] is DataRowControl) 
				{
					DataRowControl ctrl = this.Controls[i] as DataRowControl;
					// Every DataRowControl child must have a key value set, or ToString on null
					// throws.
					if (ctrl.GetValue(constKeyValueName).ToString() == keyvalue) 
					{
						return ctrl;
					}
				}
			}
			return null;
		}

		private void PreparePlace(DataRowControl ctrl)
		{
			for(int i=0; i < this.Controls.Count; i++)
			{
				if (this.Controls[i] is DataRowControl)
				{
					DataRowControl udc = this.Controls[i] as DataRowControl;
					if (udc != ctrl)
						udc.Top = udc.Top + ctrl.Height;
				}
			}
		}

		private Control.ControlCollection GetControlsSorted()
		{
			return null;
		}

		private void ReleasePlace(DataRowControl ctrl)
		{
			for (int i=0; i < this.Controls.Count; i++)
			{
				if (this.Controls[i] is DataRowControl)
				{
					DataRowControl udc = this.Controls[i] as DataRowControl;
					if (udc.Top >= ctrl.Top)
						udc.Top = udc.Top - ctrl.Height;
				}
			}
		}

		/// <summary>
		/// Uses KeyColumnName when the table has no primary key; composite keys are joined with
		/// "_", e.g. 12 and "A" give "12_A".
		/// </summary>
		private string BuildManagerKey(DataRow r, DataColumn[] primarykey)
		{
			string key = "";
			if (primarykey.Length == 0)
			{
				key = r[KeyColumnName].ToString();
			} 
			else
			{
				foreach (DataColumn c in primarykey)
				{
					if (key.Length > 0) 
					{
						key += "_";
					}
					key += r[c.ColumnName].ToString();
				}
			}
			return key;
		}

		/// <summary>
		/// vypocita efekt, potransluje barvy
		/// </summary>
		public void RefreshData(DataTable tbl)
		{
			bool redraw = false;
			// Remembers the row at the top-left, to restore the scroll position afterwards;
			// inserting a row clears it.
			Control ctrl_for_scroll = this.GetChildAtPoint(new Point(1, 1));
			if (tbl == null)
				return;

			//nastavime invalidni priznak
			for (int i=0; i < this.Controls.Count; i ++) 
			{
				if (this.Controls[i] is DataRowControl) 
				{
					DataRowControl ctrl = this.Controls[i] as DataRowControl;
					if (ctrl != null) 
					{
						ctrl.SetValue(constInvalidValueName, true);
						ctrl.SetValue(constUpdatedValueName, false);
						ctrl.SetValue(constNewValueName, false);
						ctrl.SetValue(constFlashValueName, false);
					}
				}
			}
			
			//prochazeni vsech zmenenych radku
			foreach (DataRow r in tbl.Select(dataFilter, dataSort))
			{
				string k = BuildManagerKey(r, tbl.PrimaryKey);

				DataRowControl ctrl = this.FindByKey(k); //najde kontrol s danym key
				if (ctrl == null) //neexistuje
				{
					if (onNewControl != null) 
					{
						ctrl = onNewControl(this, new EventArgs());
						redraw = true;
					}

					if (ctrl != null) 
					{
						PreparePlace(ctrl);
						ctrl.Top = 0;
						ctrl.Dock = DockStyle.Top;						
						this.Controls.Add(ctrl);
						// The last child index docks first with DockStyle.Top, so a new row
						// appears at the top of the list.
						this.Controls.SetChildIndex(ctrl, this.Controls.Count-1);						
						ctrl.SetValue(constNewValueName, true);
						ctrl.SetValue(constFlashValueName, true);
						if (onControlInserted != null) 
						{
							onControlInserted(ctrl, new EventArgs());
						}
						ctrl_for_scroll = null;
					}
				}

				if (ctrl != null) 
				{							
					bool upd = false;
					// This is never false, so every row passes through the re-sort below.
					bool sortrefresh = true;
					//ulozi hodnoty do hashtable (vsechny hodnoty jsou potom pristupne od kontrolniho prvku)
					string col_name = "";
					string[] sort_parts = this.dataSort.Split(new char[]{' '});
					if (sort_parts.Length > 0)
						col_name = sort_parts[0].ToUpper();

					for (int i=0; i < tbl.Columns.Count; i++)
					{
						if (ctrl.SetValue(tbl.Columns[i].ColumnName, r[i]))
						{
							upd = true;
							if (tbl.Columns[i].ColumnName.ToUpper() == col_name)
								sortrefresh = true;
							//ostatni hodnoty na true neni treba, u vsech by na true melo byt. Probiha to na sloupcich z tabulky, zatim neni zadny prvek,
							//ktery by nemel byt v tabulce namapovany spolu s desktopovym DataRowControlem
						}
					}
					// Set after the column values, so a column named like the key constant cannot
					// overwrite it.
					ctrl.SetValue(constKeyValueName, this.BuildManagerKey(r, tbl.PrimaryKey));
					ctrl.SetValue(constInvalidValueName, false);
					ctrl.SetValue(constUpdatedValueName, upd);
					ctrl.SetValue(constFlashValueName, upd);
					ctrl.UnFlash();
					
					//refresh controlu
					ctrl.Bind();
					if (sortrefresh)
					{
						DataRowControl insertafter = null;
						// Searches from the top row down for the first row that CompareTo puts
						// before ctrl, and moves ctrl to just above it.
						for (int i=this.Controls.Count - 1; i > -1; i --)
						{
							DataRowControl c = this.Controls[i] as DataRowControl;
							// The comparison includes ctrl itself, in which case it is placed next
							// to its current position.
							if (c != null && insertafter != ctrl) 
							{
								try 
								{
									if (c.CompareTo(ctrl) < 0)
									{
										insertafter = c;
										break;
									}
								}
								catch
								{
								}
							}
						}
						if (insertafter != null)
						{
							try 
							{
								int loc = this.Controls.GetChildIndex(insertafter, false);
								// Taking ctrl out from below insertafter moves insertafter down one.
								if (this.Controls.GetChildIndex(ctrl, false) < loc)
									loc--;
								this.Controls.SetChildIndex(ctrl, loc+1);
							} 
							catch {}
						}
					}
					if (onControlUpdated != null)
					{
						onControlUpdated(ctrl, new EventArgs());
					}
					redraw = true;
				}
			} //foreach		

			//smazeme controly, ktere nejsou k dispozici v tomto stavu
			for (int i=this.Controls.Count - 1; i > -1; i--)
			{
				if (this.Controls[i] is DataRowControl) 
				{
					DataRowControl ctrl = (this.Controls[i] as DataRowControl);
					if (Convert.ToBoolean(ctrl.GetValue(constInvalidValueName))) 
					{
						ctrl.Visible = false;
						this.Controls.Remove(ctrl);
						ReleasePlace(ctrl);
						ctrl.Dispose();
					}
				}
			}

			// Recomputes row indexes, the header row, RecordCount and DataHeight after inserts and
			// removals.
			UpdateDesign();

			// Starts the one-shot timer that clears the highlight after FlashInterval
			// milliseconds.
			tmrRedesign.Enabled = redraw;
			if (ctrl_for_scroll != null && this.Controls.IndexOf(ctrl_for_scroll) > -1)
			{				
				this.ScrollControlIntoView(ctrl_for_scroll);
			}
		}    

		/// <summary>
		/// POcet zaznamu v zobrazenych rowcontrolech
		/// </summary>
		public int RecordCount {get {return recordCount;}}
		public int DataHeight {get {return dataHeight;}}
		
		/// <summary>
		/// Aktualizuje navrh
		/// </summary>
		public void UpdateDesign()
		{
			int i=0;
			recordCount = 0;
			dataHeight = 0;
			// Child indexes run from the bottom up with Top docking, so k = Count-1 is the top row
			// and gets index 0.
			for (int k = this.Controls.Count - 1; k >= 0; k--)
			{
				if (this.Controls[k] is DataRowControl) 
				{
					DataRowControl ctrl = (this.Controls[k] as DataRowControl);
					ctrl.InitializeControlIndex(i);
					dataHeight += ctrl.Height;
					i++;
					recordCount ++;
				}
			}
		}
		
		/// <summary>
		/// Scroll-ne na prvni polozku
		/// </summary>
		public void ScrollToTop()
		{
			if (this.Controls.Count > 0) 
			{
				try 
				{
					// The last child is the top row when docked to the top.
					this.ScrollControlIntoView(this.Controls[this.Controls.Count - 1]);
				} 
				catch {} //asi nema cenu to instrumentovat
			}
		}
		
		/// <summary>
		/// Scroll-ne na ctrl
		/// </summary>
		public void ScrollTo(Control ctrl)
		{
			if (this.Controls.IndexOf(ctrl) > -1)
			{
				try 
				{
					this.ScrollControlIntoView(ctrl);
				} 
				catch {} //asi nema cenu to instrumentovat
			}
		}

		public void Unflash()
		{
			lock(this.Controls)
			{
				for (int i = this.Controls.Count - 1; i > -1; i --) 
				{
					if (this.Controls[i] is DataRowControl)
					{
						DataRowControl ctrl = this.Controls[i] as DataRowControl;
						ctrl.SetValue(constFlashValueName, false);
						ctrl.UnFlash();
					}
				}
			}
		}

		private void tmrRedesign_Tick(object sender, EventArgs e)
		{
			// Disabled first so the highlight is cleared only once per RefreshData.
			tmrRedesign.Enabled = false;
			Unflash();
		}
	}
}
