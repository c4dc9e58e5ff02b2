using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace PDTicker2
{
	public class DataRowControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		private System.EventHandler onBind;
		
		public Hashtable values = new Hashtable();

		public DataRowControl()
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
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary>
		///  Required method for Designer support - do not modify
		///  the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// DataRowControl
			// 
			this.Name = "DataRowControl";
			this.Size = new System.Drawing.Size(888, 48);
			this.Load += new System.EventHandler(this.DataRowControl_Load);
		}
		#endregion

		/// <summary>
		/// Old values live in the same hashtable under a key derived from the name, e.g. "Price"
		/// -&gt; "__ctrl_price_old__".
		/// </summary>
		public string GetOldValueKey(string key)
		{
			key = key.ToLower();
			return "__ctrl_"+key+"_old__";
		}

		public bool ChangedValue(string key)
		{
			key = key.ToLower();
			try 
			{
				// A null on either side throws, which counts as changed.
				return GetValue(GetOldValueKey(key)).ToString() != GetValue(key).ToString();
			} 
			catch 
			{
				return true;
			}
		}

		public bool SetOldValue(string key, object val)
		{
			key = key.ToLower();
			try 
			{
				return SetValue(GetOldValueKey(key), val);
			} 
			catch 
			{
				return false;
			}
		}

		public void AlterValue(string key)
		{
			key = key.ToLower();
			try 
			{
				// Makes the current value the baseline, so ChangedValue then returns false.
				SetValue(GetOldValueKey(key), GetValue(key));
			} 
			catch 
			{
			}
		}

		/// <summary>
		/// Keys are case-insensitive. Returns true when the text form differs from the previous
		/// value, or when the previous value was null, as with a first set.
		/// </summary>
		public bool SetValue(string key, object val)
		{
			key = key.ToLower();
			string k = GetOldValueKey(key);
			bool res = false;
			
			object o = null;
			if (values.ContainsKey(key)) 
			{
				o = values[key];
				values.Remove(key);
			}

			if (values.ContainsKey(k)) 
			{
				values.Remove(k);
			}
			// The previous value, possibly null, becomes the old value. Any earlier old value is
			// dropped.
			values.Add(k, o);

			values.Add(key, val);
			try 
			{
				if (val.ToString() != o.ToString()) 
				{
					res = true;
				}
			} 
			catch
			{
				res = true;
			}
			
			return res;
		}

		/// <summary>
		/// Sort order used by DataRowControlManager; subclasses override it. A negative result
		/// means this row is ordered before ctr.
		/// </summary>
		public virtual int CompareTo(DataRowControl ctr)
		{
			return 0;
		}

		public object GetValue(string key)
		{
			key = key.ToLower();
			object o = null;
			if (values.ContainsKey(key)) 
			{
				o = values[key];
			}
			return o;
		}

		public object GetOldValue(string key)
		{
			key = key.ToLower();
			string k = GetOldValueKey(key);
			object o = null;
			if (values.ContainsKey(k)) 
			{
				o = values[k];
			}
			if (o == null) 
			{
				// With no stored old value, the current value is returned, so the caller sees no
				// change.
				return GetValue(key);
			}
			return o;
		}
		
		/// <summary>
		/// Udalost probiha po zavolani metody Bind. Zde by mela byt vykreslena data (podklad). Musi se dedit bud od TemplateRowControl, 
		/// anebo se radit do automatiky pres OnNewControl v consuming controlu  (DataRowControlManager)
		/// </summary>
		public event EventHandler OnBind
		{
			add
			{
				this.onBind += value;
			}
			remove 
			{
				this.onBind -= value;
			}			
		}

		private int itemIndex = 0;
		
		public int ItemIndex  {get {return itemIndex;}}

		private void DataRowControl_Load(object sender, System.EventArgs e)
		{
			HeaderHide();
		}

		public void InitializeControlIndex(int index)
		{
			// Only the row at index 0 shows the header.
			if (index == 0)
			{
				HeaderShow();
			} 
			else
			{
				HeaderHide();
			}
			itemIndex = index;
			SetControlIndex(index);
		}

		public virtual void SetControlIndex(int index)	{}    

		/// <summary>
		/// Metoda, kterou mohou potomci prepsat pro vykresleni dat pred vyvolanim udalosti OnBind
		/// </summary>
		protected virtual void InternalBind()
		{
		}

		public virtual void HeaderHide() {}
		public virtual void HeaderShow() {}

		public void Bind()
		{
			// The subclass draws first, then the handlers run, then the control repaints at once.
			InternalBind();
			if (onBind != null) 
			{
				onBind(this, new EventArgs());
			}
			this.Update();
		}

		protected virtual void InternalUnFlash()
		{
		}

		public void UnFlash()
		{
			InternalUnFlash();
		}
	}
}
