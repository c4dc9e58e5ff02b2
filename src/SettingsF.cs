using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PDTicker2
{
	/// <summary>
	/// Settings window with only an empty panel.
	/// </summary>
	public class SettingsF : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel1;

		private System.ComponentModel.Container components = null;

		public SettingsF()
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
			this.panel1 = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.TabIndex = 0;
			// 
			// SettingsF
			// 
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 273);
			this.Controls.Add(this.panel1);
			this.Name = "SettingsF";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
