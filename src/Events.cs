/*
 * Delegates for announcing refreshed data and for supplying new row controls.
 */
using System;
using System.Data;

namespace PDTicker2
{
	public delegate void DataRefreshedEventHandler(object sender, DataTable data, EventArgs e);
	public delegate DataRowControl OnDataRowControlManagerNewControl(object sender, EventArgs e);	
}
