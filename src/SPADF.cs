/*
 * A form whose rows each use a SPADDataRowControl, with DataSort set to DisplayName descending and
 * a title stamped with the current time. The designer method wires the row-control factory and the
 * refresh handler. The refresh handler retitles only for a null or empty table or a first row
 * whose VisibilityStatus is 0, leaving other states to the row control's own title logic.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PDTicker2
{
	public class SPADF : RowDataForm
	{
		private System.ComponentModel.IContainer components;

		public SPADF()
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
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.AutoSize = true;
			this.ClientSize = new System.Drawing.Size(304, 20);
			this.DataSort = "DisplayName desc";
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.LinkText = "Bližší informace najdete zde";
			this.Location = new System.Drawing.Point(10, 250);
			this.MinimumSize = new System.Drawing.Size(310, 46);
			this.Name = "SPADF";
			this.Text = "SPAD online";

			this.Closing += new System.ComponentModel.CancelEventHandler(SPADF_Closing);
			this.Load += new System.EventHandler(SPADF_Load);
			OnNewControl += new OnDataRowControlManagerNewControl(SPADF_OnNewControl);
			OnDataRefreshed += new DataRefreshedEventHandler(SPADF_OnDataRefreshed);
		}
		#endregion

		private DataRowControl SPADF_OnNewControl(object sender, System.EventArgs e)
		{
			return new SPADDataRowControl();
		}

		private void SPADF_Load(object sender, System.EventArgs e)
		{
			Links.Add(25, 3, "https://www.quotes-portal.example/akcie_cr/titul_online.asp");
		}

		private void SPADF_OnDataRefreshed(object sender, DataTable data, EventArgs e)
		{
			string formatter = "";

			try
			{
				if(data != null && data.Rows.Count > 0 )
				{
					if(data.Rows[0]["VisibilityStatus"].ToString() == "0")
					{
						formatter = DateTime.Now.ToString();
					}

				}
				else
				{
					formatter = DateTime.Now.ToString();
				}
			}
			catch{}


			if(formatter != "")
			{
				this.Text = "["+formatter+"] SPAD online";
			}
		}

		private void SPADF_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}
	}
}
