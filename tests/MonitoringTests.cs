/*
 * End-to-end tests of live monitoring over a simulated serial line. Each Line is given a JSON
 * device set (reading r, current i and its unit, alarm thresholds, a reply delay, a garbled
 * reply), and Sites.Fresh sets up the site list. The main window (Form1), site window (Form4) and
 * base settings (Form2) are driven through Ui helpers that find controls by name, answer dialogs
 * and wait on conditions. The tests check the shown readings, alarm marks and colours, time-outs
 * and bad replies, one stored reading per minute, settings writes, self-checks, and that polling
 * stops when a window closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace FENDARIA.Tests
{
    public class MonitoringTests
    {
        /// <summary>
        /// The alarm label's text when a site is in alarm; AlarmsShown compares each site's label
        /// with it.
        /// </summary>
        const string Alarm = "📢";

        static List<SiteData> SiteList(Form1 main) => Ui.Get<List<SiteData>>(main, "siteList");
        static Label Label(Control form, string name) => Ui.Find<Label>(form, name);
        /// <summary>
        /// Labels are numbered from 1 in siteList order, so index i of the result is site i+1.
        /// </summary>
        static bool[] AlarmsShown(Form1 main) =>
            Enumerable.Range(1, SiteList(main).Count).Select(i => Label(main, $"DItemAlarmStatusLabel{i}").Text == Alarm).ToArray();

        [Fact]
        public void MainWindow_ShowsReadingsAlarms_TimeOutAndBadReply_AndStoresAMinute()
        {
            DateTime start = DateTime.Now;
            // Five sites; the third is Site(1), which the test expects to have no current label
            // (DItemAValue3 is null).
            Sites.Fresh(Sites.Site(0), Sites.Site(0), Sites.Site(1), Sites.Site(0), Sites.Site(0));
            // Device 5 is added with a garbled reply, which the test expects to show as Error;
            // site 4 is expected to time out.
            using (new Line(Line.Sample.Replace(@"""3"": {", @"""5"": {""r"": 1, ""garbled"": true}, ""3"": {")))
            {
                Form1 main = Ui.StartMain(Line.Port);
                // Waits up to 15 s for both failure texts before the other sites' readings are
                // checked.
                Assert.True(Ui.Pump(() => Label(main, "DItemRValue5").Text == "Error" && Label(main, "DItemRValue4").Text == "Timeout", 15000));

                Assert.Equal(new[] { "3.25", "12.5", "mA" }, new[] { "DItemRValue1", "DItemAValue1", "DItemAUnit1" }.Select(n => Label(main, n).Text));
                // R is shown with two decimals (15.8 becomes 15.80) and the current as sent with
                // its unit; site 2's red R matches its alarm mark.
                Assert.Equal(new[] { "15.80", "2.4", "A" }, new[] { "DItemRValue2", "DItemAValue2", "DItemAUnit2" }.Select(n => Label(main, n).Text));
                Assert.Equal(new[] { false, true, false, false, false }, AlarmsShown(main));
                Assert.Equal(Color.Red, Label(main, "DItemRValue2").ForeColor);
                Assert.Equal("4.10", Label(main, "DItemRValue3").Text);
                Assert.Null(Label(main, "DItemAValue3"));
                Assert.Equal("Timeout", Label(main, "DItemAValue4").Text);
                Assert.Equal("Error", Label(main, "DItemAValue5").Text);

                Ui.Wait(6000); // a second sweep: still one stored reading a site this minute
                var stored = new HistoryManager().QueryByTimeRange(start, DateTime.Now);
                // Sites 4 and 5 failed and store nothing, so only addresses 1 to 3 appear.
                Assert.Equal(new[] { 1, 2, 3 }, stored.Select(r => r.Address).OrderBy(a => a));
                var second = stored.Single(r => r.Address == 2);
                // The reading in A is stored with unit 1.
                Assert.Equal(new[] { 15.8, 2.4, 1 }, new[] { second.RValue, second.IValue, second.Unit });
                Ui.CloseMain(main);
            }
        }

        [Fact]
        public void MainWindow_ALateReply_IsNotTakenForTheNextSitesAnswer()
        {
            Sites.Fresh(Sites.Site(0), Sites.Site(0));
            // site 1 answers after its time-out, while the silent site 2 is polled
            using (new Line(@"{""devices"": {""1"": {""r"": 3.25, ""delay"": 1.6}}}"))
            {
                Form1 main = Ui.StartMain(Line.Port);
                // If site 1's late reply were taken as site 2's answer, site 2 would show 3.25
                // instead of Timeout.
                Assert.True(Ui.Pump(() => Label(main, "DItemRValue2").Text == "Timeout", 10000));
                Ui.CloseMain(main);
            }
        }

        [Fact]
        public void MainWindow_AlarmRules()
        {
            // Sites 1 to 5 report a current; site 6, made with Site(1), has none.
            Sites.Fresh(Sites.Site(0), Sites.Site(0), Sites.Site(0), Sites.Site(0), Sites.Site(0), Sites.Site(1));
            using (new Line(@"{""devices"": {
                ""1"": {""r"": 12, ""r_alarm"": 10, ""i"": 5, ""i_alarm"": 100},
                ""2"": {""r"": 3, ""r_alarm"": 10, ""i"": 1.5, ""unit"": ""A"", ""i_alarm"": 1000},
                ""3"": {""r"": 20, ""r_alarm"": 10, ""i"": 150, ""i_alarm"": 100},
                ""4"": {""r"": 520, ""r_alarm"": 500, ""i"": 5000, ""unit"": ""A"", ""i_alarm"": 0},
                ""5"": {""r"": 50, ""r_alarm"": 0, ""i"": 1, ""i_alarm"": 0},
                ""6"": {""r"": 12, ""r_alarm"": 10}}}"))
            {
                Form1 main = Ui.StartMain(Line.Port);
                // Index 5 is site 6; its R formatted as 12.00 shows that it has been read.
                Assert.True(Ui.Pump(() => SiteList(main)[5].RValue == "12.00", 15000));

                // R only, I only (1.5 A is 1500 mA), both, thresholds 500 and 0 switch the alarm off, site without current
                Assert.Equal(new[] { true, true, true, false, false, true }, AlarmsShown(main));
                Color Fore(string name) => Label(main, name).ForeColor;
                // R turns red when it exceeds a nonzero threshold: sites 1 and 6 at 12 over 10,
                // and site 3 at 20 over 10.
                Assert.Equal(new[] { Color.Red, Color.White, Color.Red, Color.White, Color.White, Color.Red },
                    Enumerable.Range(1, 6).Select(i => Fore($"DItemRValue{i}")));
                // Only five current labels exist because site 6 has none; site 3's 150 exceeds 100
                // while site 1's 5 does not.
                Assert.Equal(new[] { Color.White, Color.Red, Color.Red, Color.White, Color.White },
                    Enumerable.Range(1, 5).Select(i => Fore($"DItemAValue{i}")));
                // Site 4's R of 520 and current of 5000 A are both displayed as OL.
                Assert.Equal(new[] { "OL", "OL" }, new[] { Label(main, "DItemRValue4").Text, Label(main, "DItemAValue4").Text });
                Ui.CloseMain(main);
            }
        }

        [Fact]
        public void SiteWindow_ShowsTheDevice_SetsIt_AndRunsTheSelfChecks()
        {
            Ui.English();
            using (var line = new Line())
            {
                SerialManager serial = line.Open();
                var form = new Form4(serial) { siteUrl = 2, siteName = "North" };
                form.Show();
                var rAlarm = Ui.Find<NumericUpDown>(form, "RAlarmValue");
                Button setR = Ui.Find<Button>(form, "ButtonSetRAlarm");
                // Waits for ButtonSetRAlarm to be enabled before reading the fields, which must
                // then hold device 2's values: 10, 3000, 0.8, control mode and -2.5.
                Assert.True(Ui.Pump(() => setR.Enabled));
                Assert.Equal(new[] { 10m, 3000m, 0.8m }, new[] { rAlarm.Value, Ui.Find<NumericUpDown>(form, "IAlarmValue").Value, Ui.Find<NumericUpDown>(form, "LineRValue").Value });
                Assert.True(Ui.Find<RadioButton>(form, "RadioControlMode").Checked);
                Assert.Equal("-2.5", Ui.Find<TextBox>(form, "DTValue").Text);

                // Each setting or self-check is expected to end in one message box, answered OK,
                // whose text lands in the list.
                List<string> shown = Ui.AnswerMessage(DialogResult.OK);
                rAlarm.Value = 20;
                setR.PerformClick();
                Assert.True(Ui.Pump(() => shown.Count == 1));
                Assert.Equal("Setting saved", shown[0]);
                rAlarm.Value = 0; // not sent: the next poll shows the device's own value
                // The edited value is overwritten by the next poll, so the window shows the
                // device's values rather than unsent edits.
                Assert.True(Ui.Pump(() => rAlarm.Value == 20));

                Assert.True(Ui.Pump(() => setR.Enabled));
                shown = Ui.AnswerMessage(DialogResult.OK);
                // Checking the radio button alone sends the mode, with no button press, and one
                // message follows.
                Ui.Find<RadioButton>(form, "RadioRealMode").Checked = true;
                Assert.True(Ui.Pump(() => shown.Count == 1));
                Ui.Wait(2500); // polls read mode 0 back, else they would check control mode again
                Assert.True(Ui.Find<RadioButton>(form, "RadioRealMode").Checked);

                // The line's device is expected to fail the 36 Ω check and pass the 5.1 Ω check.
                foreach (var (button, expected) in new[] { ("Button36R", "36 Ω self-check failed"), ("Button5Dot1R", "5.1 Ω self-check passed") })
                {
                    Assert.True(Ui.Pump(() => setR.Enabled));
                    shown = Ui.AnswerMessage(DialogResult.OK);
                    Ui.Find<Button>(form, button).PerformClick();
                    Assert.True(Ui.Pump(() => shown.Count == 1));
                    Assert.Equal(expected, shown[0]);
                }
                form.Close();
                serial.Close();
            }
        }

        [Fact]
        public void SiteWindow_ClosedDuringASettingOrASelfCheck_LeavesPollingStopped()
        {
            Ui.English();
            using (var line = new Line())
            {
                SerialManager serial = line.Open();
                foreach (string button in new[] { "ButtonSetRAlarm", "Button5Dot1R" })
                {
                    // A fresh window for each button, all sharing the one open serial line.
                    var form = new Form4(serial) { siteUrl = 1 };
                    form.Show();
                    Assert.True(Ui.Pump(() => Ui.Find<Button>(form, button).Enabled));
                    // Ui.Get reads the form's pollingSingle field, so IsRunning can still be
                    // checked after the form is closed.
                    var polling = Ui.Get<PollingManager>(form, "pollingSingle");
                    var shown = new List<string>();
                    // This handler keeps answering message boxes and collecting their texts until
                    // disposed, so a result box arriving after the close would be caught.
                    var answer = Ui.When(Ui.IsMessageBox, f => { shown.Add(Ui.MessageText(f)); f.DialogResult = DialogResult.OK; });
                    Ui.Find<Button>(form, button).PerformClick();
                    // the write still awaits its echo; the self-check is in its 3 s wait for the result
                    if (button == "Button5Dot1R") Assert.True(Ui.Pump(() => Ui.Notices().Contains("Self-checking...")));
                    // The form closes while the operation is pending; the 4 s wait outlasts the 3
                    // s self-check wait, after which polling must be stopped and no pass result
                    // shown.
                    form.Close();
                    Ui.Wait(4000);
                    answer.Dispose();
                    Assert.False(polling.IsRunning);
                    Assert.DoesNotContain("5.1 Ω self-check passed", shown);
                }
                serial.Close();
            }
        }

        [Fact]
        public void SiteWindow_FromThePanel_ItsNewNameShowsOnThePanel()
        {
            Sites.Fresh(Sites.Site(0));
            using (new Line())
            {
                Form1 main = Ui.StartMain(Line.Port);
                // The site window is answered as it opens: it is renamed and closed, so the click
                // below returns only after the rename.
                Ui.When(f => f is Form4, f =>
                {
                    Ui.Find<TextBox>(f, "SiteName").Text = "North";
                    f.Close();
                });
                Ui.Find<Button>(main, "ButtonDItem1").PerformClick();
                // The panel button joins the site name and the word Settings.
                Assert.Equal("North Settings", Ui.Find<Button>(main, "ButtonDItem1").Text);
                Ui.CloseMain(main);
            }
        }

        [Fact]
        public void BaseSettings_SetAll_MovesEveryDevicesAlarm()
        {
            Sites.Fresh(Sites.Site(0), Sites.Site(0));
            using (new Line())
            {
                Form1 main = Ui.StartMain(Line.Port);
                // Site 2 starts in alarm; raising every site's R alarm to 20 must clear it.
                Assert.True(Ui.Pump(() => AlarmsShown(main)[1]));
                Ui.When(f => f is Form2, f =>
                {
                    Ui.Find<NumericUpDown>(f, "AllRAlarm").Value = 20;
                    Ui.Find<Button>(f, "SetAllAlarmButton").PerformClick();
                    // Base settings is closed only once its status label reports that all sites'
                    // resistance alarms were set.
                    Ui.When(g => g == f && Label(g, "LabelSetSatus").Text == "All sites: Resistance alarm set",
                        g => Ui.Find<Button>(g, "ExitBaseSetButton").PerformClick());
                });
                // Calls the menu handler by name on the main window to open base settings, as a
                // menu click would.
                Ui.Call(main, "MenuItemBaseSetting_Click", main, EventArgs.Empty);

                // Every site's RAlarmValue in the list must reach 20 before site 2's alarm mark is
                // expected to clear.
                Assert.True(Ui.Pump(() => SiteList(main).All(s => s.RAlarmValue == 20)));
                Assert.True(Ui.Pump(() => !AlarmsShown(main)[1]));
                Ui.CloseMain(main);
            }
        }
    }
}
