/*
 * Tests the history store and its month window. Each test stores readings through Store, then
 * checks queries, the FormHistory table and chart, per-site and whole-month deletion, and xlsx and
 * CSV export. Most tests first clear the months they read with DeleteMonth, so records left from
 * earlier runs do not change the counts; the deletion test instead checks only what it adds and
 * removes. The constructor's Ui.English() lets the assertions compare English message and header
 * texts.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using ClosedXML.Excel;
using Xunit;

namespace FENDARIA.Tests
{
    public class HistoryTests
    {
        readonly HistoryManager history = new HistoryManager();

        public HistoryTests() => Ui.English();

        /// <summary>
        /// Unit 0 and 1 are the two current units, which the first test expects shown as mA and A.
        /// </summary>
        void Store(DateTime time, int address, double r, double i, int unit) =>
            history.Save(new DeviceHistoryRecord { Timestamp = time, Address = address, RValue = r, IValue = i, Unit = unit });

        /// <summary>The history window of one site, a month picked and queried.</summary>
        static FormHistory Month(byte address, DateTime month)
        {
            // Only the month of the picked date matters: the first test picks a day mid-month and
            // still gets that whole month.
            var form = new FormHistory(address);
            form.Show();
            Ui.Find<DateTimePicker>(form, "dateTimePicker1").Value = month;
            Ui.Find<Button>(form, "ButtonSelect").PerformClick();
            return form;
        }

        [Fact]
        public void MonthQuery_ShowsThisSitesR_IAndUnit_InTableAndChart()
        {
            var march = new DateTime(2023, 3, 1);
            history.DeleteMonth(march);
            // Site 2's reading must not appear in site 1's window, and the test expects an R of
            // 205 to show as OL.
            Store(march.AddDays(2), 1, 3.25, 12.5, 0);
            Store(march.AddDays(4), 1, 205, 2.4, 1);
            Store(march.AddDays(5), 2, 9.9, 1, 0);

            FormHistory form = Month(1, march.AddDays(10));
            var rows = Ui.Find<DataGridView>(form, "dataGridView1").Rows.Cast<DataGridViewRow>()
                .Select(r => string.Join(" ", r.Cells.Cast<DataGridViewCell>().Skip(2).Select(c => c.Value))).ToList();
            // The cells from the third on hold the address, R with Ω, and the current with its
            // unit; the table lists the newest reading first.
            Assert.Equal(new[] { "1 OL Ω 2.4 A", "1 3.25 Ω 12.5 mA" }, rows);

            // Single also asserts that the chart page holds exactly one chart.
            var chart = Ui.Find<Control>(form, "PageChart").Controls.OfType<Chart>().Single();
            Assert.Equal(new[] { "R", "I" }, chart.Series.Select(s => s.Name));
            // oldest first, mA shown in A, an empty point breaks the line over the two-day gap
            var current = chart.Series[1].Points;
            Assert.Equal(new[] { false, true, false }, current.Select(p => p.IsEmpty));
            Assert.Equal(new[] { 0.0125, 2.4 }, current.Where(p => !p.IsEmpty).Select(p => p.YValues[0]));
            form.Close();
        }

        [Fact]
        public void DeleteMonth_ForThisSiteKeepsOthers_ForAllEmptiesIt()
        {
            var may = new DateTime(2023, 5, 1);
            Store(may.AddDays(1), 1, 3, 1, 0);
            Store(may.AddDays(1), 2, 4, 1, 0);
            FormHistory form = Month(1, may);

            // The returned list receives the texts of the confirmations shown, and the next one is
            // answered Yes.
            var asked = Ui.AnswerMessage(DialogResult.Yes);
            Ui.Find<Button>(form, "ButtonDel").PerformClick();
            Assert.Equal("Delete this month's data of this site?", Assert.Single(asked));
            // Site 1's rows for the month are gone while site 2's remain.
            Assert.Empty(history.QueryByTimeRangeByYearAndMonth(2023, 5, 1));
            Assert.NotEmpty(history.QueryByTimeRangeByYearAndMonth(2023, 5, 2));

            // ButtonDelAll removes the month for every site, so the month drops out of the year's
            // list of months with data.
            Ui.AnswerMessage(DialogResult.Yes);
            Ui.Find<Button>(form, "ButtonDelAll").PerformClick();
            Assert.DoesNotContain(may, history.GetMonthsWithDataByYear(2023));
            form.Close();
        }

        [Fact]
        public void Export_WritesTheMonthsRowsToAnXlsx()
        {
            var april = new DateTime(2023, 4, 1);
            history.DeleteMonth(april);
            // Hours 30 and 40 fall on the second day of the month, so both rows land in the same
            // month.
            Store(april.AddHours(30), 3, 4.5, 0, 0);
            Store(april.AddHours(40), 3, 5.5, 0, 0);
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "export");
            // Deleting the export folder first proves that this click writes the file.
            if (Directory.Exists(dir)) Directory.Delete(dir, true);

            FormHistory form = Month(3, april);
            Ui.Find<Button>(form, "ButtonExport").PerformClick();

            Assert.Contains(Ui.Notices(), n => n.StartsWith("Exported to: "));
            using (var book = new XLWorkbook(Path.Combine(dir, "2023-04.xlsx")))
            {
                var sheet = book.Worksheets.First();
                Assert.Equal("Time", sheet.Cell(1, 1).GetString());
                // Column 3 holds R, newest first: 5.5 (hour 40) above 4.5 (hour 30); an empty row
                // 4 shows that only these two rows were written.
                Assert.Equal(new[] { 5.5, 4.5 }, new[] { sheet.Cell(2, 3).GetDouble(), sheet.Cell(3, 3).GetDouble() });
                Assert.True(sheet.Cell(4, 1).IsEmpty());
            }
            form.Close();
        }

        [Fact]
        public void Top100_AreTheNewestOfTheYear_AndTheCsvKeepsItsColumns()
        {
            var june = new DateTime(2022, 6, 1);
            history.DeleteMonth(june);
            history.DeleteMonth(june.AddMonths(1));
            // Hundred readings a minute apart fill one month; one newer reading in the next month
            // must come first and push the oldest of the hundred out.
            for (int i = 0; i < 100; i++) Store(june.AddMinutes(i), 8, 1, 0, 0);
            Store(june.AddMonths(1), 8, 2.5, 0, 0);

            var top = history.GetYearTop100Records(2022, 8);
            Assert.Equal(new[] { 2.5, 1 }, top.Take(2).Select(r => r.RValue));
            Assert.Equal(100, top.Count);

            string file = Path.GetTempFileName();
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // German culture would write 2.5 as 2,5; the expected ",8,2.5" means the export
            // formats numbers independently of the thread culture. The range starts at the next
            // month, so only the single newer reading is in it.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try { history.ExportToCsv(file, june.AddMonths(1), june.AddMonths(2), 8); }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
            Assert.EndsWith(",8,2.5", File.ReadAllLines(file)[1]);
            File.Delete(file);
        }

        [Fact]
        public void MonthTables_ARangeAcrossAYear_AndAMonthWithoutTable()
        {
            history.DeleteMonth(new DateTime(2024, 11, 1));
            history.DeleteMonth(new DateTime(2025, 1, 1));
            Store(new DateTime(2024, 11, 25), 7, 1, 0, 0);
            Store(new DateTime(2025, 1, 5), 7, 2, 0, 0);

            // The range crosses a year boundary; both months' records must come back in time order
            // with the month in between contributing nothing.
            var records = history.QueryByTimeRange(new DateTime(2024, 11, 20), new DateTime(2025, 2, 3), 7);
            Assert.Equal(new[] { 1.0, 2.0 }, records.Select(r => r.RValue));
            // A month that was never stored gives an empty result, not an error.
            Assert.Empty(history.QueryByTimeRangeByYearAndMonth(2019, 7, 7));
        }
    }
}
