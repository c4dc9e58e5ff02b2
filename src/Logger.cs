/*
 * Write shows an object's text in a message box; WriteLine discards its argument.
 */
#region Using directives

using System;
using System.Windows.Forms;

#endregion

namespace PDTicker2 {
	/// <summary>
	/// Summary description for Logger.
	/// </summary>
	public class Logger : Object	{
		public Logger() {}

		public static void Write(object obj) {
			MessageBox.Show(obj.ToString());
		}

		public static void WriteLine(object obj) {
		}
	}
}
