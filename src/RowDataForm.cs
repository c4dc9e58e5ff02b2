/*
 * Shows a table as a list of row controls in a tool window, with an optional link strip at the
 * bottom. The row list, sorting, filtering and flashing are handled by a DataRowControlManager,
 * and this form exposes its settings and events. RefreshData, Show and activation size the window
 * to the height of the data: either capping the maximum height or, with AutoSize, setting the
 * height outright. An OffLine status only marks the title. Subclasses set the form Name that MainF
 * uses as the config key.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using Microsoft.Win32;
using System.Windows.Forms;


namespace PDTicker2
{
	public class RowDataForm : System.Windows.Forms.Form
	{
		private DataRowControlManager drManager;
		private System.Windows.Forms.Panel pComment;
		private System.Windows.Forms.LinkLabel llLink;
		private System.ComponentModel.Container components = null;

		public RowDataForm()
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
			this.drManager = new PDTicker2.DataRowControlManager();
			this.pComment = new System.Windows.Forms.Panel();
			this.llLink = new System.Windows.Forms.LinkLabel();
			this.pComment.SuspendLayout();
			this.SuspendLayout();
			// 
			// drManager
			// 
			this.drManager.AutoScroll = true;
			this.drManager.BackColor = System.Drawing.SystemColors.Control;
			this.drManager.DataFilter = "";
			this.drManager.DataSort = "";
			this.drManager.Dock = System.Windows.Forms.DockStyle.Fill;
			this.drManager.FlashInterval = 1000;
			this.drManager.KeyColumnName = "id";
			this.drManager.Location = new System.Drawing.Point(0, 0);
			this.drManager.Name = "drManager";
			this.drManager.Size = new System.Drawing.Size(652, 314);
			this.drManager.TabIndex = 0;
			// 
			// pComment
			// 
			this.pComment.BackColor = System.Drawing.Color.White;
			this.pComment.Controls.Add(this.llLink);
			this.pComment.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pComment.Location = new System.Drawing.Point(0, 299);
			this.pComment.Name = "pComment";
			this.pComment.Size = new System.Drawing.Size(652, 15);
			this.pComment.TabIndex = 1;
			// 
			// llLink
			// 
			this.llLink.Dock = System.Windows.Forms.DockStyle.Fill;
			this.llLink.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.llLink.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
			this.llLink.Location = new System.Drawing.Point(0, 0);
			this.llLink.Name = "llLink";
			this.llLink.Size = new System.Drawing.Size(652, 15);
			this.llLink.TabIndex = 1;
			this.llLink.TabStop = true;
			this.llLink.Text = "zde";
			this.llLink.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.llLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llLink_LinkClicked);
			// 
			// RowDataForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(652, 314);
			this.Controls.Add(this.pComment);
			this.Controls.Add(this.drManager);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "RowDataForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "<form>";
			this.Activated += new System.EventHandler(this.RowDataForm_Activated);
			this.Load += new System.EventHandler(this.RowDataForm_Load);
			this.Enter += new System.EventHandler(this.RowDataForm_Activated);
			this.pComment.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public int FlashInterval
		{
			get
			{
				return drManager.FlashInterval;
			}
			set
			{
				drManager.FlashInterval = value;
			}
		}

		public string IDColumnName
		{
			get
			{
				return drManager.KeyColumnName;
			}
			set
			{
				drManager.KeyColumnName = value;
			}
		}

		public string DataSort
		{
			get
			{
				return drManager.DataSort;
			}
			set
			{
				drManager.DataSort = value;
			}
		}

		public string DataFilter
		{
			get
			{
				return drManager.DataFilter;
			}
			set
			{
				drManager.DataFilter = value;
			}
		}

		/// <summary>
		/// Passes handlers straight to the manager, so subscribers receive its events directly,
		/// with sender coming from the manager.
		/// </summary>
		public event OnDataRowControlManagerNewControl OnNewControl
		{
			add 
			{
				drManager.OnNewControl += value;
			}
		remove
			{
				drManager.OnNewControl -= value;
			}
		}

		public event DataRefreshedEventHandler OnDataRefreshed;

		public event System.EventHandler OnControlInserted
		{
			add
			{
				drManager.OnControlInserted += value;
			}
			remove
			{
				drManager.OnControlInserted -= value;
			}
		}

		public event System.EventHandler OnControlUpdated
		{
			add
			{
				drManager.OnControlUpdated  += value;
			}
			remove
			{
				drManager.OnControlUpdated  -= value;
			}
		}


		/// <summary>
		/// Caps the maximum height at data height, plus the link strip if it has text, plus the
		/// frame (Height minus ClientSize.Height). E.g. 200 + 15 + 25 gives 240. A zero width means
		/// unset, so it is replaced by int.MaxValue to leave the width unbounded.
		/// </summary>
		private void ProcessSizeRestrictions()
		{
			int h = drManager.DataHeight;
			if (VisibleLinkPanel())
				h += pComment.Height;
			h += this.Height - this.ClientSize.Height;

			Size sz = this.MaximumSize;
			sz.Height = h;

			if (sz.Width == 0)
				sz.Width = int.MaxValue;

			this.MaximumSize = sz;
		}
		bool autoSize;

		/// <summary>
		/// Same sum as ProcessSizeRestrictions, but sets the height exactly, using the strip's
		/// current Visible flag. MaximizedBounds keeps the current position and width, and errors
		/// are ignored.
		/// </summary>
		private void ProcessAutoSize()
		{
			try
			{
				int h = drManager.DataHeight;
				if (pComment.Visible)
					h += pComment.Height;
				h += this.Height - this.ClientSize.Height;
				this.MaximizedBounds = new Rectangle(this.Left,this.Top,this.Width,h);
				this.Height = h;
			}
			catch
			{;}
		}
		/// <summary>
		/// Size to return to when the first rows arrive; set on Load and again by
		/// MainF.LoadFormPosition before the stored size is applied.
		/// </summary>
		public Size UserSize = new Size(0,0);

		
		/// <summary>
		/// OffLine only tags the title once and keeps the old rows; any other status drops the tag.
		/// A null table is ignored. Rows are rebound only when the status is Changed.
		/// </summary>
		public void RefreshData(DataTable dt,RowDataStatus status)
		{
			if (status == RowDataStatus.OffLine)
			{
				if (Text.IndexOf("[OFFLINE]") < 0)
					Text = Text + " [OFFLINE]";
				return;
			}
			else
			{
				Text = Text.Replace(" [OFFLINE]", "");
				if (dt == null)
					return;
				// Counts the rows before the refresh: a form that was empty and visible is reset
				// to UserSize once data arrives.
				int cc = drManager.RecordCount;
				if (status == RowDataStatus.Changed)
					drManager.RefreshData(dt);
				if (autoSize)
				{
					ProcessAutoSize();
				}
				else
					ProcessSizeRestrictions();

				if ((cc == 0) && (this.Visible))
				{
					this.Height = UserSize.Height;
					this.Width = UserSize.Width;
				}
			}
			if (OnDataRefreshed != null)
				OnDataRefreshed(this,dt,new EventArgs());
		}

		/// <summary>
		/// Shows the strip only when the link text is non-empty; callers use the result in the
		/// height sum.
		/// </summary>
		private bool VisibleLinkPanel()
		{
			bool res = llLink.Text.Length > 0;
			pComment.Visible = res;
			return res;
		}

		private void llLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				Uri uri;
				// Only absolute http or https link data is opened; missing data or a launch error
				// is caught and ignored.
				if (Uri.TryCreate(e.Link.LinkData.ToString(), UriKind.Absolute, out uri) &&
					(uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
					Process.Start(uri.AbsoluteUri);
			}
			catch
			{;}
		}

		private void RowDataForm_Load(object sender, System.EventArgs e)
		{
			VisibleLinkPanel();
			UserSize = new Size(this.Width,this.Height);
		}

		public LinkLabel.LinkCollection Links
		{
			get
			{
				return llLink.Links;
			}
		}

		/// <summary>
		/// Declared without override, so it hides Form.Show: only calls through a RowDataForm
		/// reference run it. It clears flashing first and makes the window topmost.
		/// </summary>
		public void Show()
		{
			drManager.Unflash();
			base.Show();
			TopMost = true;
			drManager.UpdateDesign();
			if (autoSize)
			{
				ProcessAutoSize();
			}
			else
				ProcessSizeRestrictions();
			if (drManager.Controls.Count > 0)
				drManager.ScrollToTop();
		}

		public string LinkText
		{
			get {return llLink.Text;}
			set 
			{
				llLink.Text = value;
				VisibleLinkPanel();
			}
		}

		private void RowDataForm_Activated(object sender, System.EventArgs e)
		{
			drManager.UpdateDesign();
			if (autoSize)
			{
				ProcessAutoSize();
			}
			else
				ProcessSizeRestrictions();
		}

		/// <summary>
		/// Setting true resizes at once; setting false applies the height cap only at the next
		/// refresh, Show or activation.
		/// </summary>
		public bool AutoSize
		{
			get
			{
				return autoSize;
			}
			set 
			{
				autoSize = value;
				if (autoSize)
				{
					ProcessAutoSize();
				}
			}
		} 

		public void ScrollOnTop()
		{
			drManager.ScrollToTop();
		}

		public void ScrollTo(Control ctrl)
		{
			drManager.ScrollTo(ctrl);
		}

	}
}
