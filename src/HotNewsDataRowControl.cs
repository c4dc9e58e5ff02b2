/*
 * Shows one news item as a date and time label followed by text cleaned of HTML, with the full
 * text also shown as a tooltip. CompareTo orders rows by their Datum value. SetControlIndex
 * stripes rows and paints a row red while its flash value is true. InternalUnFlash restores the
 * stripe colour from ItemIndex. HeaderShow calls HeaderHide straight after the base call, so these
 * rows never keep a header.
 */
#region Using directives

using System;
using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;

#endregion

namespace PDTicker2 {
	using System.Data;

	/// <summary>
	/// Summary description for HotNewsDataRowControl.
	/// </summary>
	public class HotNewsDataRowControl : DataRowControl {
		private System.Windows.Forms.Label LDateTime;
		private System.Windows.Forms.Label LText;
		private System.Windows.Forms.ToolTip ttText;
		private System.ComponentModel.IContainer components;

		public HotNewsDataRowControl() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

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
			this.LDateTime = new System.Windows.Forms.Label();
			this.LText = new System.Windows.Forms.Label();
			this.ttText = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// LDateTime
			// 
			this.LDateTime.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.LDateTime.Location = new System.Drawing.Point(0, 0);
			this.LDateTime.Name = "LDateTime";
			this.LDateTime.Size = new System.Drawing.Size(80, 12);
			this.LDateTime.TabIndex = 0;
			this.LDateTime.Text = "01.01. 01:01";
			// 
			// LText
			// 
			this.LText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.LText.AutoSize = true;
			this.LText.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.LText.Location = new System.Drawing.Point(84, 0);
			this.LText.Name = "LText";
			this.LText.Size = new System.Drawing.Size(35, 16);
			this.LText.TabIndex = 1;
			this.LText.Text = "label1";
			// 
			// HotNewsDataRowControl
			// 
			this.AutoScroll = true;
			this.Controls.Add(this.LText);
			this.Controls.Add(this.LDateTime);
			this.Name = "HotNewsDataRowControl";
			this.Size = new System.Drawing.Size(872, 16);
			this.Click += new System.EventHandler(this.HotNewsDataRowControl_Click);
			this.ResumeLayout(false);

		}
		#endregion

		#region Util functions
		/// <summary>
		/// Turns HTML into plain text: whitespace runs become one space, br tags become line
		/// breaks, other tags become spaces, and three entities are decoded. E.g. "a&lt;br/&gt;  b"
		/// becomes "a\n b". Because &amp;amp; is decoded last, "&amp;amp;lt;" ends as the literal
		/// text "&amp;lt;".
		/// </summary>
		private string NormalizeText(string data) {
			Regex whites = new Regex(@"\s{1,}");
			data = whites.Replace(data, " ");
			data = data.Replace("\n", " ");
			Regex brs = new Regex(@"<{1}\s*\W?\s*[b,B]{1}[r,R]{1}\s*/?\s*>{1}");
			data = brs.Replace(data, "\n");
			Regex tags = new Regex(@"<\S+\s*/?\s*>");
			data = tags.Replace(data, " ");
			data = data.Replace("&lt;","<");
			data = data.Replace("&gt;", ">");
			data = data.Replace("&amp;", "&");
			whites = new Regex(@" {1,}");
			data = whites.Replace(data, " ");
			return data.Trim();
		}
		#endregion

		#region DataRowControl custom code
		protected override void InternalUnFlash() {
			if (this.ItemIndex % 2 > 0)
				this.BackColor = Color.FromArgb(255,255,255);
			else
				this.BackColor = Color.FromArgb(231, 251, 231);
		}

		protected override void InternalBind() {
			base.InternalBind ();
			// Datum must be a boxed DateTime, printed like 31.12. 23:59.
			this.LDateTime.Text = ((DateTime)this.GetValue("Datum")).ToString("dd.MM. HH:mm");
			string tmpData = this.NormalizeText(this.GetValue("HotNews").ToString());
			this.LText.Text = tmpData;
			this.ttText.SetToolTip(this.LText, tmpData);
		}

		public override int CompareTo(DataRowControl ctrl) {
			// If this row's date cannot be read, the current time is used; if the other row's date
			// cannot be read, it takes this row's date, so the two compare equal.
			DateTime result = DateTime.Now;
			try {
				result = (DateTime)this.GetValue("Datum");
			} catch {}
			DateTime anotherResult = result;
			try {
				anotherResult = (DateTime)ctrl.GetValue("Datum");
			}
			catch { }
			if (result < anotherResult) return -1;
			if (result > anotherResult) return 1;
			return 0;
		}

		public override void SetControlIndex(int index) {
			if (index % 2 > 0)
				this.BackColor = Color.FromArgb(255,255,255);
			else
				this.BackColor = Color.FromArgb(231, 251, 231);
			try {
				// A true flash value overrides the stripe with red; a missing or non-bool value
				// throws and is ignored, leaving the stripe.
				if ((bool)GetValue(DataRowControlManager.constFlashValueName))
					this.BackColor = Color.FromArgb(255, 120, 120);
			} catch {}
		}

		public override void HeaderHide() {
			base.HeaderHide();
		}

		public override void HeaderShow() {
			base.HeaderShow();
			this.HeaderHide();
		}

		#endregion

		private void HotNewsDataRowControl_Click(object sender, System.EventArgs e) {

		}
	}
}
