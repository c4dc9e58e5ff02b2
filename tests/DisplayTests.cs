/*
 * Drives the feed windows ForexF, SPADF, HotNewsF and CommentF and their row controls directly,
 * with no server involved. Each test shows a window, passes a hand-built DataTable and a
 * RowDataStatus to RefreshData, and reads back label texts, colours and visibility through the UI
 * helpers. Tables are keyed on ID, so later refreshes update the row controls already created
 * rather than adding new ones. Flash timing is checked by pumping the message loop with UI.Pump.
 * DataRowControl and DataRowControlManager are also tested on their own, outside any window.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using NUnit.Framework;

namespace PDTicker2.Tests
{
	/// <summary>
	/// The feed windows and their row controls, fed a table as MainF feeds them.
	/// </summary>
	[TestFixture]
	public class DisplayTests
	{
		/// <summary>
		/// Foreground colour the tests expect on a price that rose; a fall is expected in
		/// Color.Red.
		/// </summary>
		private static readonly Color Green = Color.FromArgb(0, 119, 0);
		/// <summary>
		/// Background colour expected on the striped rows' pData panel; the top row is striped and
		/// the next one is white.
		/// </summary>
		private static readonly Color Stripe = Color.FromArgb(231, 251, 231);

		/// <summary>
		/// Disposes every open form so that UI.Open and Application.OpenForms in the next test see
		/// none of this test's windows.
		/// </summary>
		[TearDown]
		public void CloseWindows()
		{
			UI.CloseAll();
		}

		/// <summary>
		/// Builds an empty table with an int ID column as its primary key, then adds one column for
		/// each name and type pair in columns; for example, ("BID", typeof(double)) adds one double
		/// column.
		/// </summary>
		private static DataTable Table(string name, params object[] columns)
		{
			DataTable t = new DataTable(name);
			t.Columns.Add("ID", typeof(int));
			for (int i = 0; i < columns.Length; i += 2)
				t.Columns.Add((string)columns[i], (Type)columns[i + 1]);
			// The key lets a refresh match each row to its existing row control, so the same
			// controls are updated across calls.
			t.PrimaryKey = new DataColumn[] {t.Columns["ID"]};
			return t;
		}

		private static DataTable Forex()
		{
			DataTable t = Table("forex", "DisplayName", typeof(string), "BID", typeof(double),
				"ASK", typeof(double), "PercentageChange", typeof(double));
			// The values test the formatting: 24.31254 rounds to 24.3125 at four places,
			// 1234.56789 needs a thousands separator, and the DBNull change in GBP/CZK must show
			// as "-" with no icon.
			t.Rows.Add(1, "EUR/CZK", 24.31254, 24.5, 0.456);
			t.Rows.Add(2, "USD/CZK", 1234.56789, 22.0, -0.1);
			t.Rows.Add(3, "GBP/CZK", 28.0, 28.2, DBNull.Value);
			return t;
		}

		/// <summary>
		/// Returns the same form with its concrete type, so the caller can chain the call straight
		/// into new ForexF().
		/// </summary>
		private static T Shown<T>(T f) where T : RowDataForm
		{
			f.Show();
			return f;
		}

		[Test]
		public void ForexRowsShowFormattedPricesHeaderAndStripes()
		{
			ForexF f = Shown(new ForexF());
			f.RefreshData(Forex(), RowDataStatus.Changed);
			DataRowControl[] rows = UI.Rows(f);

			// DisplayName desc, each new row docked on top: the names read A to Z from the top.
			Assert.AreEqual(new string[] {"EUR/CZK", "GBP/CZK", "USD/CZK"},
				Array.ConvertAll(rows, r => UI.Text(r, "LDisplayName")));
			// Prices use four decimals and the change uses two, so 0.456 becomes "0.46". The dot
			// and comma come from the invariant culture that UI sets for the whole run.
			Assert.AreEqual("24.3125", UI.Text(rows[0], "LBID"));
			Assert.AreEqual("24.5000", UI.Text(rows[0], "LASK"));
			Assert.AreEqual("0.46", UI.Text(rows[0], "LPercentageChange"));
			Assert.AreEqual("1,234.5679", UI.Text(rows[2], "LBID"));
			Assert.AreEqual("-0.10", UI.Text(rows[2], "LPercentageChange"));
			// The change icon shows for a numeric change such as -0.1 and is hidden when the
			// change is null.
			Assert.IsTrue(UI.Find(rows[2], "picIcon").Visible);
			Assert.AreEqual("-", UI.Text(rows[1], "LPercentageChange"));
			Assert.IsFalse(UI.Find(rows[1], "picIcon").Visible);

			// Only the top row carries the column header.
			Assert.IsTrue(UI.Find(rows[0], "pHeader").Visible);
			Assert.IsFalse(UI.Find(rows[1], "pHeader").Visible);
			Assert.AreEqual(Stripe.ToArgb(), UI.Find(rows[0], "pData").BackColor.ToArgb());
			Assert.AreEqual(Color.White.ToArgb(), UI.Find(rows[1], "pData").BackColor.ToArgb());
			// Only the end of the title is checked, because the bracketed prefix before it varies.
			StringAssert.EndsWith("] FOREX online", f.Text);
			Assert.AreEqual("https://www.rates-portal.example/menysazby/online.asp", f.Links[0].LinkData);
		}

		[Test]
		public void ChangedPricesFlashGreenUpRedDownThenTurnBlack()
		{
			ForexF f = Shown(new ForexF());
			// A short flash keeps the waits below brief.
			f.FlashInterval = 200;
			DataTable t = Forex();
			f.RefreshData(t, RowDataStatus.Changed);
			// Waits longer than FlashInterval so that any highlight from the first binding has run
			// out before prices change.
			UI.Pump(400);
			// BID rises from 24.31254 to 25 (green) and ASK falls from 24.5 to 24 (red); the
			// unchanged PercentageChange, and the rows that were not touched, stay black.
			t.Rows[0]["BID"] = 25.0;
			t.Rows[0]["ASK"] = 24.0;
			f.RefreshData(t, RowDataStatus.Changed);

			DataRowControl eur = UI.Rows(f)[0];
			Assert.AreEqual("25.0000", UI.Text(eur, "LBID"));
			Assert.AreEqual(Green, UI.Find(eur, "LBID").ForeColor);
			Assert.AreEqual(Color.Red, UI.Find(eur, "LASK").ForeColor);
			Assert.AreEqual(Color.Black, UI.Find(eur, "LPercentageChange").ForeColor);
			Assert.AreEqual(Color.Black, UI.Find(UI.Rows(f)[2], "LBID").ForeColor);

			// Pump returns true as soon as BID turns black within 2 seconds, and false if it does
			// not, which fails the assert.
			Assert.IsTrue(UI.Pump(2000, () => UI.Find(eur, "LBID").ForeColor == Color.Black));
			Assert.AreEqual(Color.Black, UI.Find(eur, "LASK").ForeColor);
		}

		/// <summary>
		/// Builds one SPAD row whose VisibilityStatus is status. PercentageChange is an object
		/// column so that change can be a number or a string such as "n/a".
		/// </summary>
		private static DataTable Spad(int status, object change)
		{
			DataTable t = Table("spad", "ISIN", typeof(string), "DisplayName", typeof(string),
				"BID", typeof(double), "ASK", typeof(double), "ClosePrice", typeof(double),
				"PercentageChange", typeof(object), "VisibilityStatus", typeof(int), "TimeStamp", typeof(DateTime));
			t.Rows.Add(1, "CZ0005112300", "CEZ", 12345.678, 12350.0, 12000.0, change, status,
				new DateTime(2026, 12, 11, 16, 25, 0));
			return t;
		}

		[Test]
		public void SpadRowsFollowVisibilityStatus()
		{
			SPADF f = Shown(new SPADF());
			// Status 0 shows live BID and ASK and hides the close price. SPAD prices use two
			// decimals, so 12345.678 becomes "12,345.68".
			f.RefreshData(Spad(0, 0.444), RowDataStatus.Changed);
			DataRowControl row = UI.Rows(f)[0];
			Assert.AreEqual("12,345.68", UI.Text(row, "LBID"));
			Assert.AreEqual("0.44", UI.Text(row, "LPercentageChange"));
			Assert.IsTrue(UI.Find(row, "LBID").Visible);
			Assert.IsFalse(UI.Find(row, "LClosePrice").Visible);

			// The same row control, with key ID 1, is read again after each refresh. Under status
			// 1 the title carries the full TimeStamp, and a non-numeric change is shown unchanged
			// with no icon.
			f.RefreshData(Spad(1, "n/a"), RowDataStatus.Changed);
			Assert.AreEqual("[" + new DateTime(2026, 12, 11, 16, 25, 0).ToString() + "] SPAD online", f.Text);
			Assert.AreEqual("n/a", UI.Text(row, "LPercentageChange"));
			Assert.IsFalse(UI.Find(row, "picIcon").Visible);

			// Status 2 shows only the close price, and the title carries just the date part of
			// TimeStamp.
			f.RefreshData(Spad(2, 0.0), RowDataStatus.Changed);
			Assert.AreEqual("[11.12.2026] SPAD online", f.Text);
			Assert.IsTrue(UI.Find(row, "LClosePrice").Visible);
			Assert.AreEqual("12,000.00", UI.Text(row, "LClosePrice"));
			Assert.IsFalse(UI.Find(row, "LBID").Visible);
			Assert.IsFalse(UI.Find(row, "LASK").Visible);
			Assert.AreEqual("https://www.quotes-portal.example/akcie_cr/titul_online.asp", f.Links[0].LinkData);
		}

		[Test]
		public void HotNewsRowsShowNormalisedTextNewestOnTop()
		{
			HotNewsF f = Shown(new HotNewsF());
			DataTable t = Table("hotnews", "Datum", typeof(DateTime), "HotNews", typeof(string));
			// The text is normalised: tags are dropped, each form of br becomes a line break,
			// entities are decoded, and runs of whitespace shrink to one space with the ends
			// trimmed, giving "Koruna & akcie\nrostou <5%>".
			t.Rows.Add(1, new DateTime(2026, 12, 11, 9, 5, 0), "<p> Koruna &amp;  akcie<br>rostou \n &lt;5%&gt; </p>");
			t.Rows.Add(2, new DateTime(2026, 12, 11, 10, 30, 0), "Druhá<BR />zpráva</br>konec");
			f.RefreshData(t, RowDataStatus.Changed);

			DataRowControl[] rows = UI.Rows(f);
			// Rows are sorted newest first, so the 10:30 item is on top, with its date shown as
			// day.month. hour:minute.
			Assert.AreEqual("11.12. 10:30", UI.Text(rows[0], "LDateTime"));
			Assert.AreEqual("Druhá\nzpráva\nkonec", UI.Text(rows[0], "LText"));
			Assert.AreEqual("Koruna & akcie\nrostou <5%>", UI.Text(rows[1], "LText"));
			Assert.AreEqual("Koruna & akcie\nrostou <5%>", ((ToolTip)UI.Field(rows[1], "ttText")).GetToolTip(UI.Find(rows[1], "LText")));
			StringAssert.EndsWith("] Horké zprávy", f.Text);

			// A newer item added to the same table moves to the top on the next refresh.
			t.Rows.Add(3, new DateTime(2026, 12, 11, 11, 0, 0), "Nejnovější");
			f.RefreshData(t, RowDataStatus.Changed);
			Assert.AreEqual("Nejnovější", UI.Text(UI.Rows(f)[0], "LText"));
		}

		[Test]
		public void CommentRowsShowDateTitleAndText()
		{
			CommentF f = new CommentF();
			// CommentF makes its row controls through OnNewControl, so the handler is attached
			// before the first RefreshData.
			f.OnNewControl += delegate { return new NewsDataRowControl(); };
			f.Show();
			DataTable t = Table("comments", "date", typeof(DateTime), "title", typeof(string), "text", typeof(string));
			DateTime date = new DateTime(2026, 12, 11, 8, 0, 0);
			t.Rows.Add(1, date, "Ranní komentář", "Trh otevírá v klidu.");
			f.RefreshData(t, RowDataStatus.Changed);

			DataRowControl row = UI.Rows(f)[0];
			Assert.AreEqual(date.ToString(), UI.Text(row, "LDateTime"));
			Assert.AreEqual("Ranní komentář", UI.Text(row, "LTitle"));
			Assert.AreEqual("Trh otevírá v klidu.", UI.Text(row, "LText"));
			StringAssert.EndsWith("] Komentáře", f.Text);
		}

		[Test]
		public void RowControlKeepsTheOldValueAndTellsChanges()
		{
			// Value names are case-insensitive. SetValue returns true only when the value differs
			// from the stored one. Before any old value exists, ChangedValue is true and
			// GetOldValue returns the current value; AlterValue makes the old value equal to the
			// current one.
			DataRowControl c = new DataRowControl();
			Assert.IsTrue(c.SetValue("Price", 1.5));
			Assert.IsTrue(c.ChangedValue("PRICE"), "no old value counts as changed");
			Assert.AreEqual(1.5, c.GetOldValue("price"), "no old value gives the current one");
			Assert.IsFalse(c.SetValue("price", 1.5));
			Assert.IsFalse(c.ChangedValue("Price"));
			Assert.IsTrue(c.SetValue("price", 2.0));
			Assert.AreEqual(1.5, c.GetOldValue("Price"));
			Assert.IsTrue(c.ChangedValue("Price"));
			c.AlterValue("Price");
			Assert.IsFalse(c.ChangedValue("Price"));
		}

		[Test]
		public void ManagerInsertsUpdatesFlashesAndRemovesRowsByKey()
		{
			DataRowControlManager m = new DataRowControlManager();
			m.FlashInterval = 100;
			int inserted = 0;
			m.OnNewControl += delegate { return new DataRowControl(); };
			m.OnControlInserted += delegate { inserted++; };
			DataTable t = new DataTable("t");
			t.Columns.Add("ID", typeof(int));
			t.Columns.Add("Code", typeof(string));
			t.Columns.Add("Price", typeof(double));
			t.Rows.Add(12, "A", 1.0);
			t.Rows.Add(13, "B", 2.0);
			// This table has no PrimaryKey yet, so rows are keyed on KeyColumnName and found by
			// the ID text, here "12".
			m.KeyColumnName = "ID";
			m.RefreshData(t);
			Assert.AreEqual(2, m.RecordCount);
			Assert.AreEqual(2, inserted);
			Assert.IsNotNull(m.FindByKey("12"));

			t.Rows[1]["Price"] = 3.0;
			t.Rows.RemoveAt(0);
			// The composite key ID+Code joins with "_" into keys like "13_B". No key from the
			// first refresh matches any more, so both remaining rows count as inserted (4 in all)
			// and row 12 is gone.
			t.PrimaryKey = new DataColumn[] {t.Columns["ID"], t.Columns["Code"]};
			t.Rows.Add(14, "C", 4.0);
			m.RefreshData(t);
			Assert.AreEqual(2, m.RecordCount);
			Assert.AreEqual(4, inserted, "a composite key is a new key");
			Assert.IsNull(m.FindByKey("12"));
			DataRowControl b = m.FindByKey("13_B");
			Assert.AreEqual(3.0, b.GetValue("price"));
			Assert.AreEqual(true, b.GetValue(DataRowControlManager.constFlashValueName));

			// A refresh with no change clears the flash flag that the previous change set.
			m.RefreshData(t);
			Assert.AreEqual(false, b.GetValue(DataRowControlManager.constFlashValueName), "unchanged rows do not flash");
			t.Rows[0]["Price"] = 5.0;
			m.RefreshData(t);
			// The flag is reset after FlashInterval (100 ms) only while the message loop runs, so
			// the test pumps it.
			Assert.IsTrue(UI.Pump(1000, () => false.Equals(b.GetValue(DataRowControlManager.constFlashValueName))),
				"the flash ends after FlashInterval");
		}

		[Test]
		public void OfflineTagsTheTitleOnceAndKeepsTheRows()
		{
			ForexF f = Shown(new ForexF());
			DataTable t = Forex();
			f.RefreshData(t, RowDataStatus.Changed);
			// A null table with OffLine keeps the existing rows, and a second OffLine does not add
			// a second tag.
			f.RefreshData(null, RowDataStatus.OffLine);
			f.RefreshData(null, RowDataStatus.OffLine);
			StringAssert.EndsWith("FOREX online [OFFLINE]", f.Text);
			// "[time] FOREX online [OFFLINE]" split on '[' gives 3 parts; minus 2 for the leading
			// empty part and the time leaves 1 tag.
			Assert.AreEqual(1, f.Text.Split('[').Length - 2);
			Assert.AreEqual(3, UI.Rows(f).Length);

			t.Rows[0]["BID"] = 30.0;
			// OnLine only updates the status, so the edited BID appears only after the Changed
			// refresh, which also clears the tag.
			f.RefreshData(t, RowDataStatus.OnLine);
			Assert.AreEqual("24.3125", UI.Text(UI.Rows(f)[0], "LBID"), "OnLine does not rebind");
			f.RefreshData(t, RowDataStatus.Changed);
			Assert.AreEqual("30.0000", UI.Text(UI.Rows(f)[0], "LBID"));
			Assert.IsFalse(f.Text.Contains("[OFFLINE]"));

			SPADF spad = Shown(new SPADF());
			spad.RefreshData(Spad(1, 0.5), RowDataStatus.Changed);
			spad.RefreshData(null, RowDataStatus.OffLine);
			// A SPAD window at status 1 drops its offline tag on OnLine alone, with no Changed
			// refresh.
			spad.RefreshData(Spad(1, 0.5), RowDataStatus.OnLine);
			Assert.IsFalse(spad.Text.Contains("[OFFLINE]"), "a cooled SPAD window back on line");
		}
	}
}
