/*
 * Shows one foreign exchange row: a display name, bid, ask and percentage change in a data panel,
 * with an optional green header panel of column captions above it. InternalBind fills the labels
 * from GetValue and colours each value that ChangedValue reports: red if it fell and green if it
 * rose, compared with GetOldValue. InternalUnFlash later resets those colours to black.
 * SetControlIndex stripes the data panel by row position. HeaderHide and HeaderShow move the data
 * panel and resize the control to match.
 */
#region Using directives

using System;
using System.Windows.Forms;


#endregion

namespace PDTicker2 {
	using System.Drawing;
	using System.ComponentModel;

	/// <summary>
	/// Summary description for ForexDataRowControl.
	/// </summary>
	public class ForexDataRowControl : DataRowControl {
		private System.Windows.Forms.Label LDisplayName;
		private System.Windows.Forms.Label LBID;
		private System.Windows.Forms.PictureBox picIcon;
		/// <summary>
		/// Holds the change icons loaded from the resource stream; InternalBind uses indices 0, 1
		/// and 2.
		/// </summary>
		private System.Windows.Forms.ImageList imIcons;
		private System.Windows.Forms.Label LPercentageChange;
		private System.Windows.Forms.Label LASK;
		private System.Windows.Forms.Panel pData;
		private System.Windows.Forms.Panel pHeader;
		private System.Windows.Forms.Label LHeadDisplayName;
		private System.Windows.Forms.Label LHeadASK;
		private System.Windows.Forms.Label LHeadPercentageChange;
		private System.Windows.Forms.Label LHeadBID;
		private System.ComponentModel.IContainer components;

		public ForexDataRowControl() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if ( disposing ) {
				if (components != null) {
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
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ForexDataRowControl));
			this.LDisplayName = new System.Windows.Forms.Label();
			this.LBID = new System.Windows.Forms.Label();
			this.LASK = new System.Windows.Forms.Label();
			this.LPercentageChange = new System.Windows.Forms.Label();
			this.picIcon = new System.Windows.Forms.PictureBox();
			this.imIcons = new System.Windows.Forms.ImageList(this.components);
			this.pData = new System.Windows.Forms.Panel();
			this.pHeader = new System.Windows.Forms.Panel();
			this.LHeadASK = new System.Windows.Forms.Label();
			this.LHeadPercentageChange = new System.Windows.Forms.Label();
			this.LHeadDisplayName = new System.Windows.Forms.Label();
			this.LHeadBID = new System.Windows.Forms.Label();
			this.pData.SuspendLayout();
			this.pHeader.SuspendLayout();
			this.SuspendLayout();
			// 
			// LDisplayName
			// 
			this.LDisplayName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.LDisplayName.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(238)));
			this.LDisplayName.Location = new System.Drawing.Point(0, 0);
			this.LDisplayName.Name = "LDisplayName";
			this.LDisplayName.Size = new System.Drawing.Size(130, 12);
			this.LDisplayName.TabIndex = 0;
			this.LDisplayName.Text = "WWWWWWWW";
			this.LDisplayName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LBID
			// 
			this.LBID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.LBID.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(238)));
			this.LBID.Location = new System.Drawing.Point(130, 0);
			this.LBID.Name = "LBID";
			this.LBID.Size = new System.Drawing.Size(72, 12);
			this.LBID.TabIndex = 1;
			this.LBID.Text = "88 888.8888";
			this.LBID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// LASK
			// 
			this.LASK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.LASK.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(238)));
			this.LASK.Location = new System.Drawing.Point(202, 0);
			this.LASK.Name = "LASK";
			this.LASK.Size = new System.Drawing.Size(72, 12);
			this.LASK.TabIndex = 2;
			this.LASK.Text = "88 888.8888";
			this.LASK.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// LPercentageChange
			// 
			this.LPercentageChange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.LPercentageChange.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(238)));
			this.LPercentageChange.Location = new System.Drawing.Point(274, 0);
			this.LPercentageChange.Name = "LPercentageChange";
			this.LPercentageChange.Size = new System.Drawing.Size(40, 12);
			this.LPercentageChange.TabIndex = 3;
			this.LPercentageChange.Text = "888.88";
			this.LPercentageChange.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// picIcon
			// 
			this.picIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.picIcon.Location = new System.Drawing.Point(314, 1);
			this.picIcon.Name = "picIcon";
			this.picIcon.Size = new System.Drawing.Size(10, 10);
			this.picIcon.TabIndex = 4;
			this.picIcon.TabStop = false;
			// 
			// imIcons
			// 
			this.imIcons.ImageSize = new System.Drawing.Size(10, 10);
			this.imIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imIcons.ImageStream")));
			this.imIcons.TransparentColor = System.Drawing.Color.White;
			// 
			// pData
			// 
			this.pData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pData.Controls.Add(this.LASK);
			this.pData.Controls.Add(this.LPercentageChange);
			this.pData.Controls.Add(this.picIcon);
			this.pData.Controls.Add(this.LDisplayName);
			this.pData.Controls.Add(this.LBID);
			this.pData.Location = new System.Drawing.Point(0, 32);
			this.pData.Name = "pData";
			this.pData.Size = new System.Drawing.Size(330, 16);
			this.pData.TabIndex = 5;
			// 
			// pHeader
			// 
			this.pHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pHeader.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(119)), ((System.Byte)(0)));
			this.pHeader.Controls.Add(this.LHeadASK);
			this.pHeader.Controls.Add(this.LHeadPercentageChange);
			this.pHeader.Controls.Add(this.LHeadDisplayName);
			this.pHeader.Controls.Add(this.LHeadBID);
			this.pHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.pHeader.ForeColor = System.Drawing.Color.White;
			this.pHeader.Location = new System.Drawing.Point(0, 0);
			this.pHeader.Name = "pHeader";
			this.pHeader.Size = new System.Drawing.Size(330, 28);
			this.pHeader.TabIndex = 6;
			// 
			// LHeadASK
			// 
			this.LHeadASK.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.LHeadASK.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(238)));
			this.LHeadASK.Location = new System.Drawing.Point(202, 0);
			this.LHeadASK.Name = "LHeadASK";
			this.LHeadASK.Size = new System.Drawing.Size(64, 27);
			this.LHeadASK.TabIndex = 6;
			this.LHeadASK.Text = "Nejlepší prodej";
			this.LHeadASK.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// LHeadPercentageChange
			// 
			this.LHeadPercentageChange.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.LHeadPercentageChange.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(238)));
			this.LHeadPercentageChange.Location = new System.Drawing.Point(266, 0);
			this.LHeadPercentageChange.Name = "LHeadPercentageChange";
			this.LHeadPercentageChange.Size = new System.Drawing.Size(50, 27);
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
			this.LHeadDisplayName.Size = new System.Drawing.Size(130, 27);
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
			this.LHeadBID.Size = new System.Drawing.Size(72, 27);
			this.LHeadBID.TabIndex = 5;
			this.LHeadBID.Text = "Nejlepší nákup";
			this.LHeadBID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ForexDataRowControl
			// 
			this.AutoScroll = true;
			this.Controls.Add(this.pHeader);
			this.Controls.Add(this.pData);
			this.Name = "ForexDataRowControl";
			this.Size = new System.Drawing.Size(330, 50);
			this.pData.ResumeLayout(false);
			this.pHeader.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#region DataRowControl custom code

		protected override void InternalUnFlash() {
			this.LBID.ForeColor = Color.Black;
			this.LASK.ForeColor = Color.Black;
			this.LPercentageChange.ForeColor = Color.Black;
		}

		protected override void InternalBind() {
			base.InternalBind ();
			this.LDisplayName.Text = this.GetValue("DisplayName").ToString();
			// BID
			this.LBID.ForeColor = Color.Black;
			try {
				// Rounds to four decimals, then prints grouped thousands with exactly four
				// decimals, e.g. 1234.56789 gives 1,234.5679 with culture separators; a value that
				// is not a boxed double throws here and the outer catch shows a dash.
				this.LBID.Text = Math.Round((double)this.GetValue("BID"), 4).ToString("###,###,##0.0000");
				if (ChangedValue("BID")) {
					try {
						double oldValue = 0;
						try {
							// If the old value cannot be read as a double it stays 0, so any
							// positive new price counts as a rise and turns green.
							oldValue = (double)GetOldValue("BID");
						} catch { }
						// A negative result means the price fell (red), a positive one means it
						// rose (green); an equal value keeps the black set just above.
						int result = ((double)GetValue("BID")).CompareTo(oldValue);
						if (result < 0)
							this.LBID.ForeColor = Color.Red;
						else if (result > 0)
							this.LBID.ForeColor = Color.FromArgb(0, 119, 0);
					} catch (System.Exception) {
						// Yellow marks a change whose comparison threw, so it stays distinct from
						// a plain rise or fall.
						this.LBID.ForeColor = Color.Yellow;
					}
				}
				} catch {
					this.LBID.Text = "-";
				}
			// ASK
			this.LASK.ForeColor = Color.Black;
			try {
				this.LASK.Text = Math.Round((double)this.GetValue("ASK"), 4).ToString("###,###,##0.0000");
				if (ChangedValue("ASK")) {
					try {
						double oldValue = 0;
						try {
							oldValue = (double)GetOldValue("ASK");
						} catch { }
						int result = ((double)GetValue("ASK")).CompareTo(oldValue);
						if (result < 0)
							this.LASK.ForeColor = Color.Red;
						else if (result > 0)
							this.LASK.ForeColor = Color.FromArgb(0, 119, 0);
					} catch (System.Exception) {
						this.LASK.ForeColor = Color.Yellow;
					}
				}
			} catch {
				this.LASK.Text = "-";
			}
			try {
				double change = 0;
				// Two decimals, e.g. -0.456 gives -0.46; this rounded value also picks the icon,
				// so 0.004 rounds to 0 and shows the neutral icon.
				change = Math.Round((double)this.GetValue("PercentageChange"), 2);
				this.LPercentageChange.Text = change.ToString("##0.00");
				this.LPercentageChange.ForeColor = Color.Black;
				if (ChangedValue("PercentageChange")) {
					try {
						double oldValue = 0;
						try {
							oldValue = (double)GetOldValue("PercentageChange");
						} catch { }
						int result = ((double)GetValue("PercentageChange")).CompareTo(oldValue);
						if (result < 0)
							this.LPercentageChange.ForeColor = Color.Red;
						else if (result > 0)
							this.LPercentageChange.ForeColor = Color.FromArgb(0, 119, 0);
					} catch (System.Exception) {
						this.LPercentageChange.ForeColor = Color.Yellow;
					}
				}
				// Icon index 0 is a rise, 1 no change, 2 a fall; a missing image at that index
				// throws, and the catch below hides the icon.
				int imgIcon = 1;
				if (change > 0) imgIcon = 0;
				if (change == 0) imgIcon = 1;
				if (change < 0) imgIcon = 2;
				this.picIcon.Visible = true;
				this.picIcon.Image = this.imIcons.Images[imgIcon];
			} catch {
				// Fallback for a value that is not a double: shows its raw text, or a dash when
				// that text is empty, in black with no icon.
				string data = this.GetValue("PercentageChange").ToString();
				if (data.Length < 1)
					data = "-";
				this.LPercentageChange.Text = data;
				this.LPercentageChange.ForeColor = Color.Black;
				this.picIcon.Visible = false;
			}
		}

		/// <summary>
		/// Odd positions get white and even ones light green, e.g. index 3 is white and index 4 is
		/// green.
		/// </summary>
		public override void SetControlIndex(int index) {
			if (index % 2 > 0)
				this.pData.BackColor = Color.FromArgb(255,255,255);
			else
				this.pData.BackColor = Color.FromArgb(231,251,231);
		}

		public override void HeaderHide() {
			base.HeaderHide()
				;
			pHeader.Visible = false;
			// With the header gone the data panel moves to the top and the control shrinks to the
			// data panel's height.
			pData.Top = 0;
			this.Height = pData.Height;
		}

		public override void HeaderShow() {
			base.HeaderShow()
				;
			pHeader.Visible = true;
			pData.Top = pHeader.Height;
			// E.g. a 28 px header plus a 16 px data panel gives a 44 px control, with the data
			// panel placed just below the header.
			this.Height = pData.Height + pHeader.Height;
		}
		#endregion
	}
}
