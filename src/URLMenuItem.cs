/*
 * Menu item holding a URL; setting URL enables it only when the string is non-empty.
 */
using System.Windows.Forms;

namespace PDTicker2
{
	public class URLMenuItem : MenuItem
	{
		private string url				= "";
		public URLMenuItem():base()
		{
			
		}

		public string URL
		{
			get{return url.ToString();}
			set
			{
				url						= value;
				Enabled					= false;
				if(url.Length > 0)
				{
					Enabled				= true;
				}
			}
		}
	}
}
