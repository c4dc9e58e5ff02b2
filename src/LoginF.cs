/*
 * Login dialog with name and password boxes, with Login and Cancel buttons mapped to OK and Cancel
 * results. CheckLogin is the check step: it clears the result and raises OnLoginCheck, whose
 * handlers must set Result to true to accept. It then raises OnLoginOK or OnLoginFailed and
 * returns the result. The Login and Password properties read and write the text boxes directly.
 */
#region Using directives

using System;
using System.Windows.Forms;


#endregion

namespace PDTicker2 {
	using System.Drawing;
	using System.ComponentModel;

	/// <summary>
	/// Summary description for LoginF.
	/// </summary>
	public class LoginF : System.Windows.Forms.Form {
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button BLogin;
		private System.Windows.Forms.Button BCancel;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.TextBox EPassword;
		private System.Windows.Forms.TextBox ELogin;
		private System.Windows.Forms.Label LLogin;
		private System.Windows.Forms.Label LPassword;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		/// <summary>
		/// Set only through Result, usually by an OnLoginCheck handler; CheckLogin clears it first.
		/// </summary>
		bool loginResult;

		/// <summary>
		/// Backing delegates for the three public events; each is null until a handler is added.
		/// </summary>
		EventHandler onCheckLogin, onLoginFailed, onLoginOK;

		public LoginF() {
			//
			// Required for Windows Form Designer support
			//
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.panel1 = new System.Windows.Forms.Panel();
			this.BCancel = new System.Windows.Forms.Button();
			this.BLogin = new System.Windows.Forms.Button();
			this.panel2 = new System.Windows.Forms.Panel();
			this.ELogin = new System.Windows.Forms.TextBox();
			this.EPassword = new System.Windows.Forms.TextBox();
			this.LPassword = new System.Windows.Forms.Label();
			this.LLogin = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.BCancel);
			this.panel1.Controls.Add(this.BLogin);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 51);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(284, 30);
			this.panel1.TabIndex = 1;
			// 
			// BCancel
			// 
			this.BCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.BCancel.Location = new System.Drawing.Point(205, 4);
			this.BCancel.Name = "BCancel";
			this.BCancel.Size = new System.Drawing.Size(75, 23);
			this.BCancel.TabIndex = 1;
			this.BCancel.Text = "Cancel";
			// 
			// BLogin
			// 
			this.BLogin.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.BLogin.Location = new System.Drawing.Point(124, 3);
			this.BLogin.Name = "BLogin";
			this.BLogin.Size = new System.Drawing.Size(75, 23);
			this.BLogin.TabIndex = 0;
			this.BLogin.Text = "Login";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.ELogin);
			this.panel2.Controls.Add(this.EPassword);
			this.panel2.Controls.Add(this.LPassword);
			this.panel2.Controls.Add(this.LLogin);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(284, 49);
			this.panel2.TabIndex = 0;
			// 
			// ELogin
			// 
			this.ELogin.Location = new System.Drawing.Point(112, 8);
			this.ELogin.Name = "ELogin";
			this.ELogin.Size = new System.Drawing.Size(168, 20);
			this.ELogin.TabIndex = 0;
			// 
			// EPassword
			// 
			this.EPassword.Location = new System.Drawing.Point(112, 32);
			this.EPassword.Name = "EPassword";
			this.EPassword.PasswordChar = '*';
			this.EPassword.Size = new System.Drawing.Size(168, 20);
			this.EPassword.TabIndex = 2;
			// 
			// LPassword
			// 
			this.LPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(238)));
			this.LPassword.Location = new System.Drawing.Point(8, 32);
			this.LPassword.Name = "LPassword";
			this.LPassword.Size = new System.Drawing.Size(100, 23);
			this.LPassword.TabIndex = 1;
			this.LPassword.Text = "Password:";
			this.LPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// LLogin
			// 
			this.LLogin.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(238)));
			this.LLogin.Location = new System.Drawing.Point(8, 8);
			this.LLogin.Name = "LLogin";
			this.LLogin.Size = new System.Drawing.Size(100, 23);
			this.LLogin.TabIndex = 0;
			this.LLogin.Text = "Login:";
			this.LLogin.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// LoginF
			// 
			this.AcceptButton = this.BLogin;
			this.CancelButton = this.BCancel;
			this.ClientSize = new System.Drawing.Size(284, 81);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(300, 120);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(300, 120);
			this.Name = "LoginF";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Login...";
			this.Load += new System.EventHandler(this.LoginF_Load);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		public string Login {
			get { return ELogin.Text; }
			set { ELogin.Text = value; }
		}

		public string Password {
			get { return EPassword.Text; }
			set { EPassword.Text = value; }
		}

		public bool Result {
			get { return loginResult; }
			set { loginResult = value; }
		}

		public event EventHandler OnLoginCheck {
			add { onCheckLogin += value; }
			remove { onCheckLogin -= value; }
		}

		public event EventHandler OnLoginFailed {
			add { onLoginFailed += value; }
			remove { onLoginFailed -= value; }
		}

		public event EventHandler OnLoginOK {
			add { onLoginOK += value; }
			remove { onLoginOK -= value; }
		}

		public bool CheckLogin() {
			// Clearing first means a result left over from an earlier check cannot accept this
			// one; with no check handler the login always fails.
			loginResult = false;
			if (onCheckLogin != null)
				onCheckLogin(this, new EventArgs());
			if (loginResult) {
				if (onLoginOK != null)
						onLoginOK(this, new EventArgs());
			} else {
				if (onLoginFailed != null)
					onLoginFailed(this, new EventArgs());
			}
			return loginResult;
		}

		/// <summary>
		/// Hides the base Show, so the focus step runs only when Show is called through a LoginF
		/// reference.
		/// </summary>
		public void Show() {
			base.Show ();
			this.ELogin.Focus();
		}
		
		public new DialogResult ShowDialog() {
			return base.ShowDialog();
		}
		private void LoginF_Load(object sender, System.EventArgs e) {
			// The title joins the application's product name with a fixed suffix.
			this.Text = Application.ProductName+" - Přihlášení";
		}
	}
}
