/*
 * A row control that shows one quote: name, bid, ask, percentage change with an icon, and close
 * price, under an optional green column header. InternalBind reads each value with GetValue, picks
 * visible columns and retitles the enclosing form by VisibilityStatus, then formats numbers and
 * colors each changed value against GetOldValue. InternalUnFlash turns those colors back to black.
 * SetControlIndex stripes rows, HeaderHide and HeaderShow move the data panel and resize the
 * control, and clicking the name opens a link built from the row's ISIN.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PDTicker2
{
	public class SPADDataRowControl : DataRowControl
	{
		private System.Windows.Forms.ImageList imIcons;
		private System.Windows.Forms.Panel pHeader;
		private System.Windows.Forms.Label LHeadASK;
		private System.Windows.Forms.Label LHeadPercentageChange;
		private System.Windows.Forms.Label LHeadBID;
		private System.Windows.Forms.Panel pData;
		private System.Windows.Forms.Label LASK;
		private System.Windows.Forms.Label LPercentageChange;
		private System.Windows.Forms.PictureBox picIcon;
		private System.Windows.Forms.Label LDisplayName;
		private System.Windows.Forms.Label LBID;
		private System.Windows.Forms.Label LClosePrice;
		private System.Windows.Forms.Label LHeadClosePrice;
		private System.Windows.Forms.Label LHeadDisplayName;
		private System.ComponentModel.IContainer components;

		public SPADDataRowControl()
		{
			// This call is required by the Windows.Forms Designer.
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
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SPADDataRowControl));
			this.imIcons = new System.Windows.Forms.ImageList(this.components);
			this.pHeader = new System.Windows.Forms.Panel();
			this.LHeadClosePrice = new System.Windows.Forms.Label();
			this.LHeadASK = new System.Windows.Forms.Label();
			this.LHeadPercentageChange = new System.Windows.Forms.Label();
			this.LHeadDisplayName = new System.Windows.Forms.Label();
			this.LHeadBID = new System.Windows.Forms.Label();
			this.pData = new System.Windows.Forms.Panel();
			this.LClosePrice = new System.Windows.Forms.Label();
			this.LASK = new System.Windows.Forms.Label();
			this.LPercentageChange = new System.Windows.Forms.Label();
			this.picIcon = new System.Windows.Forms.PictureBox();
			this.LDisplayName = new System.Windows.Forms.Label();
			this.LBID = new System.Windows.Forms.Label();
			this.pHeader.SuspendLayout();
			this.pData.SuspendLayout();
			this.SuspendLayout();
			// 
			// imIcons
			// 
			this.imIcons.ImageSize = new System.Drawing.Size(10, 10);
			this.imIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imIcons.ImageStream")));
			this.imIcons.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// pHeader
			// 
			this.pHeader.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(119)), ((System.Byte)(0)));
			this.pHeader.Controls.Add(this.LHeadClosePrice);
			this.pHeader.Controls.Add(this.LHeadASK);
			this.pHeader.Controls.Add(this.LHeadPercentageChange);
			this.pHeader.Controls.Add(this.LHeadDisplayName);
			this.pHeader.Controls.Add(this.LHeadBID);
			this.pHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.pHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.pHeader.ForeColor = System.Drawing.Color.White;
			this.pHeader.Location = new System.Drawing.Point(0, 0);
			this.pHeader.Name = "pHeader";
			this.pHeader.Size = new System.Drawing.Size(330, 28);
			this.pHeader.TabIndex = 7;
			// 
			// LHeadClosePrice
			// 
			this.LHeadClosePrice.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.LHeadClosePrice.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(238)));
			this.LHeadClosePrice.Location = new System.Drawing.Point(232, 0);
			this.LHeadClosePrice.Name = "LHeadClosePrice";
			this.LHeadClosePrice.Size = new System.Drawing.Size(96, 23);
			this.LHeadClosePrice.TabIndex = 8;
			this.LHeadClosePrice.Text = "Závěrečný kurs";
			this.LHeadClosePrice.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// LHeadASK
			// 
			this.LHeadASK.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.LHeadASK.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(238)));
			this.LHeadASK.Location = new System.Drawing.Point(202, 0);
			this.LHeadASK.Name = "LHeadASK";
			this.LHeadASK.Size = new System.Drawing.Size(72, 28);
			this.LHeadASK.TabIndex = 6;
			this.LHeadASK.Text = "Nejlepší prodej";
			this.LHeadASK.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// LHeadPercentageChange
			// 
			this.LHeadPercentageChange.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.LHeadPercentageChange.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(238)));
			this.LHeadPercentageChange.Location = new System.Drawing.Point(274, 0);
			this.LHeadPercentageChange.Name = "LHeadPercentageChange";
			this.LHeadPercentageChange.Size = new System.Drawing.Size(48, 28);
			this.LHeadPercentageChange.TabIndex = 7;
			this.LHeadPercentageChange.Text = "Změna(%)";
			this.LHeadPercentageChange.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// LHeadDisplayName
			// 
			this.LHeadDisplayName.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.LHeadDisplayName.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(238)));
			this.LHeadDisplayName.Location = new System.Drawing.Point(0, 0);
			this.LHeadDisplayName.Name = "LHeadDisplayName";
			this.LHeadDisplayName.Size = new System.Drawing.Size(130, 28);
			this.LHeadDisplayName.TabIndex = 4;
			this.LHeadDisplayName.Text = "Název";
			this.LHeadDisplayName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LHeadBID
			// 
			this.LHeadBID.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.LHeadBID.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(238)));
			this.LHeadBID.Location = new System.Drawing.Point(130, 0);
			this.LHeadBID.Name = "LHeadBID";
			this.LHeadBID.Size = new System.Drawing.Size(72, 28);
			this.LHeadBID.TabIndex = 5;
			this.LHeadBID.Text = "Nejlepší nákup";
			this.LHeadBID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// pData
			// 
			this.pData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pData.Controls.Add(this.LClosePrice);
			this.pData.Controls.Add(this.LASK);
			this.pData.Controls.Add(this.LPercentageChange);
			this.pData.Controls.Add(this.picIcon);
			this.pData.Controls.Add(this.LDisplayName);
			this.pData.Controls.Add(this.LBID);
			this.pData.Location = new System.Drawing.Point(0, 24);
			this.pData.Name = "pData";
			this.pData.Size = new System.Drawing.Size(330, 16);
			this.pData.TabIndex = 8;
			// 
			// LClosePrice
			// 
			this.LClosePrice.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.LClosePrice.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.LClosePrice.Location = new System.Drawing.Point(230, 0);
			this.LClosePrice.Name = "LClosePrice";
			this.LClosePrice.Size = new System.Drawing.Size(100, 16);
			this.LClosePrice.TabIndex = 5;
			this.LClosePrice.Text = "88 888.88";
			this.LClosePrice.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// LASK
			// 
			this.LASK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.LASK.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.LASK.Location = new System.Drawing.Point(202, 0);
			this.LASK.Name = "LASK";
			this.LASK.Size = new System.Drawing.Size(72, 16);
			this.LASK.TabIndex = 2;
			this.LASK.Text = "88 888.88";
			this.LASK.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// LPercentageChange
			// 
			this.LPercentageChange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.LPercentageChange.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.LPercentageChange.Location = new System.Drawing.Point(274, 0);
			this.LPercentageChange.Name = "LPercentageChange";
			this.LPercentageChange.Size = new System.Drawing.Size(40, 16);
			this.LPercentageChange.TabIndex = 3;
			this.LPercentageChange.Text = "888.88";
			this.LPercentageChange.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// picIcon
			// 
			this.picIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.picIcon.Location = new System.Drawing.Point(314, 2);
			this.picIcon.Name = "picIcon";
			this.picIcon.Size = new System.Drawing.Size(10, 10);
			this.picIcon.TabIndex = 4;
			this.picIcon.TabStop = false;
			// 
			// LDisplayName
			// 
			this.LDisplayName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.LDisplayName.Cursor = System.Windows.Forms.Cursors.Hand;
			this.LDisplayName.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.LDisplayName.Location = new System.Drawing.Point(0, 0);
			this.LDisplayName.Name = "LDisplayName";
			this.LDisplayName.Size = new System.Drawing.Size(130, 16);
			this.LDisplayName.TabIndex = 0;
			this.LDisplayName.Text = "WWWWWWWW";
			this.LDisplayName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.LDisplayName.Click += new System.EventHandler(this.pData_Click);
			// 
			// LBID
			// 
			this.LBID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.LBID.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.LBID.Location = new System.Drawing.Point(130, 0);
			this.LBID.Name = "LBID";
			this.LBID.Size = new System.Drawing.Size(72, 16);
			this.LBID.TabIndex = 1;
			this.LBID.Text = "88 888.88";
			this.LBID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// SPADDataRowControl
			// 
			this.Controls.Add(this.pData);
			this.Controls.Add(this.pHeader);
			this.Name = "SPADDataRowControl";
			this.Size = new System.Drawing.Size(330, 40);
			this.pHeader.ResumeLayout(false);
			this.pData.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Only the three labels that InternalBind colors are reset; name and close price never
		/// change color.
		/// </summary>
		protected override void InternalUnFlash()
		{
			LBID.ForeColor = Color.Black;
			LASK.ForeColor = Color.Black;
			LPercentageChange.ForeColor = Color.Black;
		}

		protected override void InternalBind()
		{
			base.InternalBind ();
			int ViewType = 0;

			// The unboxing cast needs a boxed int; any other type or a lookup failure leaves
			// ViewType at 0, the online layout.
			try { ViewType = (int)GetValue("VisibilityStatus"); }catch{}


			Form f = null;
			Control c = this;
			// Walks up Parent until a Form or the top is reached; f stays null while the control
			// is not on a form, and every title update checks that.
			while(true)
			{
				if(c is Form || c == null)
				{
					break;
				}
				c = c.Parent;
			}

			if(c is Form)
			{
				f = c as Form;
			}

			LHeadDisplayName.Visible = true;
			LDisplayName.Visible = true;

			// Values other than 0, 1 and 2 match no case, so column visibility and the form title
			// stay as the previous bind left them.
			switch(ViewType)
			{
				case 0:	// online
					LHeadBID.Visible = true;
					LHeadASK.Visible = true;
					LHeadPercentageChange.Visible = true;
					LHeadClosePrice.Visible = false;

					LBID.Visible	= true;
					LASK.Visible	= true;
					LPercentageChange.Visible = true;
					LClosePrice.Visible = false;
					picIcon.Visible = true;
					if(f != null)
					{
						f.Text = "["+(DateTime.Now.ToString()) +"] SPAD online";
					}
					break;
				case 1: // cooled
					LHeadBID.Visible = true;
					LHeadASK.Visible = true;
					LHeadPercentageChange.Visible = true;
					LHeadClosePrice.Visible = false;

					LBID.Visible	= true;
					LASK.Visible	= true;
					LPercentageChange.Visible = true;
					LClosePrice.Visible = false;
					picIcon.Visible = true;
					try
					{
						if(f != null)
						{
							// Uses the row's own TimeStamp; if it is missing or not a DateTime,
							// the catch falls back to the current time.
							f.Text = "["+((DateTime)GetValue("TimeStamp")).ToString()+"] SPAD online";
						}
					}
					catch
					{
						if(f != null)
						{
							f.Text = "["+(DateTime.Now.ToString()) +"] SPAD online";
						}
					}
					break;
				case 2:	// closeprice
					LHeadBID.Visible = false;
					LHeadASK.Visible = false;
					LHeadPercentageChange.Visible = false;
					LHeadClosePrice.Visible = true;

					LBID.Visible	= false;
					LASK.Visible	= false;
					LPercentageChange.Visible = false;
					LClosePrice.Visible = true;
					picIcon.Visible = false;
					try
					{
						if(f != null)
						{
							f.Text = "["+((DateTime)GetValue("TimeStamp")).ToString("dd.M.yyyy")+"] SPAD online";
						}
					}
					catch
					{
						if(f != null)
						{
							f.Text = "["+(DateTime.Now.ToString()) +"] SPAD online";
						}
					}
					break;
			}

			LDisplayName.Text 			= GetValue("DisplayName").ToString();

			// Reset first so a color from an earlier change does not stay when BID is unchanged
			// this time.
			LBID.ForeColor = Color.Black;
			try
			{
				// Rounds to four places, then the format shows two with culture group separators,
				// e.g. 1234.5 gives 1,234.50 where the separator is a comma; a missing or
				// non-double value jumps to the catch.
				LBID.Text					= Math.Round((double)GetValue("BID"),4).ToString("###,###,##0.00");

				
				if(ChangedValue("BID"))
				{
					try
					{
						double dOldBID = 0;
						// With no old value the comparison is against 0, so any positive BID is
						// painted green.
						try{dOldBID = (double)GetOldValue("BID");}catch{}
						// Lower than before paints red, higher paints the header's green, equal
						// leaves black; any exception in this block paints yellow.
						int chDir = ((double)GetValue("BID")).CompareTo(dOldBID);
						if(chDir < 0)
						{
							LBID.ForeColor = Color.Red;
						}
						else if(chDir > 0)
						{
							LBID.ForeColor = Color.FromArgb(0,119,0);
						}
						
					}
					catch(Exception)
					{
						LBID.ForeColor = Color.Yellow;
					}
				}
			}
			catch
			{
				LBID.Text					= "-";
			}

			LASK.ForeColor = Color.Black;
			try
			{
				LASK.Text					= Math.Round((double)GetValue("ASK"),4).ToString("###,###,##0.00");

				if(ChangedValue("ASK"))
				{
					try
					{
						double dOldASK = 0;
						try{dOldASK = (double)GetOldValue("ASK");}catch{}
						int chDir = ((double)GetValue("ASK")).CompareTo(dOldASK);
						if(chDir < 0)
						{
							LASK.ForeColor = Color.Red;
						}
						else if(chDir > 0)
						{
							LASK.ForeColor = Color.FromArgb(0,119,0);
						}
						
					}
					catch(Exception)
					{
						LASK.ForeColor = Color.Yellow;
					}
				}
			}
			catch
			{
				LASK.Text					= "-";
			}

			try
			{
				LClosePrice.Text				= Math.Round((double)GetValue("ClosePrice"),4).ToString("###,###,##0.00");
			}
			catch
			{
				LClosePrice.Text				= "-";
			}

			

			try
			{
				double dPercentageChange			= 0.0;
				int imageIndex = 1;

				// The sign test uses the value rounded to two places, so 0.004 becomes 0.00 and
				// picks index 1 rather than 0.
				dPercentageChange					= Math.Round((double)GetValue("PercentageChange"),2);
				
				if(dPercentageChange>0.0)
				{
					imageIndex	= 0;	// up
				}
				if(dPercentageChange == 0.0)
				{
					imageIndex	= 1;	// same
				}
				
				if(dPercentageChange < 0.0)
				{
					imageIndex	= 2;	// down
				}

				LPercentageChange.Text 	= dPercentageChange.ToString("##0.00");
				

				LPercentageChange.ForeColor = Color.Black;
				if(ChangedValue("PercentageChange"))
				{
					try
					{
						double dOldPercentageChange = 0;
						try{dOldPercentageChange = (double)GetOldValue("PercentageChange");}catch{}
						int chDir = ((double)GetValue("PercentageChange")).CompareTo(dOldPercentageChange);
						if(chDir < 0)
						{
							LPercentageChange.ForeColor = Color.Red;
						}
						else if(chDir > 0)
						{
							LPercentageChange.ForeColor = Color.FromArgb(0,119,0);
						}
						
					}
					catch(Exception)
					{
						LPercentageChange.ForeColor = Color.Yellow;
					}
				}
				picIcon.Visible = true;
				picIcon.Image 				= imIcons.Images[imageIndex];
			}
			catch
			{
				// Fallback shows the raw value's text if it has any, such as a string, otherwise a
				// dash, and hides the icon.
				string rString = "-";
				try{rString = GetValue("PercentageChange").ToString();}catch{}
				if(rString.Length < 1)
				{
					rString = "-";
				}
				LPercentageChange.Text			= rString;
				LPercentageChange.ForeColor		=  Color.Black;
				picIcon.Visible = false;
			}
			
		}

		public override void SetControlIndex(int index)
		{
			// Odd indexes get white and even ones light green; a negative odd index gives -1 from
			// %, so it gets green.
			if(index % 2 > 0)
			{
				pData.BackColor = Color.FromArgb(255,255,255);
			}
			else
			{
				pData.BackColor = Color.FromArgb(231,251,231);
			}
		}

		public override void HeaderHide()
		{
			base.HeaderHide();
			pHeader.Visible					= false;
			pData.Top						= 0;
			Height							= pData.Height;
		}

		public override void HeaderShow()
		{
			base.HeaderShow();
			pHeader.Visible					= true;
			// With the header, data sits below it at 28 and the control becomes 44 tall, not the
			// designer's 24 and 40.
			pData.Top						= pHeader.Height;
			Height							= pData.Height + pHeader.Height;
		}

		private void pData_Click(object sender, System.EventArgs e)
		{
			string URL = "https://www.quotes-portal.example/akcie_cr/titul_online.asp?ISIN="+GetValue("ISIN").ToString();
			if(URL.Length > 0)
			{
				System.Diagnostics.Process.Start(URL);
			}
		}
	}
}
