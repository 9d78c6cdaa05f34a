/*
 * Drives the 485 window (Form5), the module window (Form6) and PollingManager against a device
 * script that each Line fixture runs on a serial port. The tests click buttons and set fields as a
 * user would, then pump window messages until results appear. Each test opens its own
 * SerialManager on that port. It closes the form before the port, inside the Line's using block,
 * so the device process ends and its data file is removed afterwards. Reads go through a button
 * click followed by a wait until that button is enabled again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace FENDARIA.Tests
{
    public class SerialToolsTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts in en-US, and the
        /// asserted texts such as "Control mode" and "Address changed" are the English strings.
        /// </summary>
        public SerialToolsTests() => Ui.English();

        /// <summary>
        /// Shows the form so its handle exists and its timers and callbacks run while Ui.Pump
        /// processes messages; the caller closes it.
        /// </summary>
        static Form5 Open485(SerialManager serial)
        {
            var form = new Form5(serial);
            form.Show();
            return form;
        }

        /// <summary>Reads one value as a user does: the read button, then the field it fills.</summary>
        static string Read(Form5 form, string button, string field)
        {
            Ui.Find<Button>(form, button).PerformClick();
            // Pump gives up after its default 8000 ms and returns false, so a read that never
            // re-enables its button fails this assert instead of hanging the test.
            Assert.True(Ui.Pump(() => Ui.Find<Button>(form, button).Enabled));
            // Controls.Find searches nested containers, so the value is found whether it sits in a
            // label or a text box inside a panel.
            return Ui.Find<Control>(form, field).Text;
        }

        static void ChooseAddress(Form5 form, string address)
        {
            // The address is typed into the box text rather than picked from its items, so an
            // address that is not in the list yet, such as 5, can be chosen.
            Ui.Find<ComboBox>(form, "ComboBoxOldUrl").Text = address;
            Ui.Wait(700); // the address box settles after 500 ms
        }

        [Fact]
        public void Scan485_ListsTheAnsweringAddresses_UntilStopped()
        {
            using (var line = new Line())
            {
                SerialManager serial = line.Open();
                Form5 form = Open485(serial);
                Ui.Find<Button>(form, "ButtonReadUrls").PerformClick();
                var found = Ui.Get<List<int>>(form, "deviceAddrList");
                // The scan runs on the form's polling, so the count is checked while messages are
                // pumped, for up to 15000 ms.
                Assert.True(Ui.Pump(() => found.Count == 3, 15000));
                Ui.Find<Button>(form, "ButtonStopRead").PerformClick();
                // Stopping is asynchronous, so the test waits for IsRunning to turn false before
                // comparing, and no late reply can be appended after the check.
                Assert.True(Ui.Pump(() => !Ui.Get<PollingManager>(form, "pollingGet485Addr").IsRunning));

                // The found addresses come out in ascending order, and the first one is also
                // placed in the address box.
                Assert.Equal(new[] { 1, 2, 3 }, found);
                Assert.Equal("1", Ui.Find<ComboBox>(form, "ComboBoxOldUrl").Text);
                form.Close();
                serial.Close();
            }
        }

        [Fact]
        public void Read485_EachValueOfOneAddress()
        {
            using (var line = new Line())
            {
                SerialManager serial = line.Open();
                Form5 form = Open485(serial);
                // Each Read below clicks one button and waits for it, so the requests to address 2
                // go out one at a time.
                ChooseAddress(form, "2");

                Assert.Equal("15.80", Read(form, "ButtonReadR", "RValue"));
                Assert.Equal("2.4", Read(form, "ButtonReadI", "IValue"));
                // The unit label has no button of its own; it is checked right after the read that
                // fills IValue.
                Assert.Equal("A", Ui.Find<Label>(form, "IUnitValue").Text);
                Assert.Equal("Control mode", Read(form, "ButtonReadMode", "DMode"));
                Assert.Equal("10", Read(form, "ButtonReadRAlarm", "RAlarmValue"));
                Assert.Equal("3000", Read(form, "ButtonReadIAlarm", "IAlarmValue"));
                Assert.Equal("0.8", Read(form, "ButtonReadLineR", "LineRValue"));
                Assert.Equal("-2.5", Read(form, "ButtonReadTemp", "DTempValue"));
                form.Close();
                serial.Close();
            }
        }

        [Fact]
        public void Read485_ABadReplyOrAnAddressOver255_GivesTheButtonsBack()
        {
            // Inserts an entry for address 5 in front of address 3's entry, which keeps the sample
            // text valid JSON; the garbled flag makes that device send a reply the form rejects.
            using (var line = new Line(Line.Sample.Replace(@"""3"": {", @"""5"": {""r"": 1, ""garbled"": true}, ""3"": {")))
            {
                SerialManager serial = line.Open();
                Form5 form = Open485(serial);
                ChooseAddress(form, "5");
                // RValue stays empty, yet Read still found the button enabled again after the
                // rejected reply.
                Assert.Equal("", Read(form, "ButtonReadR", "RValue")); // bad CRC

                // The watcher is registered before 300 is entered, so it is already running when
                // the refusal box opens; the returned list collects that box's text.
                List<string> shown = Ui.AnswerMessage(DialogResult.OK);
                Ui.Find<ComboBox>(form, "ComboBoxOldUrl").Text = "300"; // read before the box refuses it
                // The returned text is not checked; what matters is that the button comes back
                // after the refusal, or Read's assert fails.
                Read(form, "ButtonReadI", "IValue");
                Assert.Equal(new[] { "The address cannot be above 255" }, shown);
                form.Close();
                serial.Close();
            }
        }

        [Fact]
        public void ChangeAddress485_MovesTheDevice_AndRefusesATakenAddress()
        {
            using (var line = new Line())
            {
                SerialManager serial = line.Open();
                Form5 form = Open485(serial);
                ChooseAddress(form, "3");
                Ui.Find<NumericUpDown>(form, "UpDownNewUrl").Value = 5;
                // Answers the confirmation box with OK and records its text; the 6000 ms pump
                // below waits for that box to appear.
                List<string> shown = Ui.AnswerMessage(DialogResult.OK);
                Ui.Find<Button>(form, "ButtonSetUrl").PerformClick();
                Assert.True(Ui.Pump(() => shown.Count == 1, 6000));
                Assert.Equal("Address changed", shown[0]);
                ChooseAddress(form, "5");
                // A read at the new address shows the device itself moved, not only an entry in
                // the form.
                Assert.Equal("4.10", Read(form, "ButtonReadR", "RValue"));

                ChooseAddress(form, "1");
                // Address 2 is held by another device in the sample file, so this change is
                // refused through a non-blocking notice rather than a message box.
                Ui.Find<NumericUpDown>(form, "UpDownNewUrl").Value = 2;
                Ui.Find<Button>(form, "ButtonSetUrl").PerformClick();
                Assert.True(Ui.Pump(() => Ui.Notices().Contains("A device already uses the new address")));
                ChooseAddress(form, "1");
                // Device 1 still answers at its old address with its own value, so the refused
                // change moved nothing.
                Assert.Equal("3.25", Read(form, "ButtonReadR", "RValue"));
                form.Close();
                serial.Close();
            }
        }

        [Fact]
        public void Module4G_ReadsItsValues_AndStoresNewOnes()
        {
            using (var line = new Line())
            {
                SerialManager serial = line.Open();
                // Form6 reads the module when shown; the pump waits for the password field, and
                // the other fields are expected to be filled by those same reads.
                var form = new Form6(serial);
                form.Show();
                Assert.True(Ui.Pump(() => Ui.Find<TextBox>(form, "TextPassword").Text == "public"));
                Assert.Equal("iot.example.com", Ui.Find<TextBox>(form, "TextIPUrl").Text);
                Assert.Equal("12008", Ui.Find<TextBox>(form, "TextPortNum").Text);
                Assert.Equal("root", Ui.Find<TextBox>(form, "TextUserName").Text);
                Assert.Equal(10, Ui.Find<NumericUpDown>(form, "IntervalTime").Value);

                Ui.Find<TextBox>(form, "TextIPUrl").Text = "mqtt.local";
                Ui.Find<NumericUpDown>(form, "IntervalTime").Value = 30;
                Ui.Find<TextBox>(form, "TextUserName").Text = "admin";
                Ui.Find<Button>(form, "Set4GInfoButton").PerformClick();

                // After "OK!" the window reads the module again; these fields hold what it read.
                Assert.True(Ui.Pump(() => Ui.Get<string>(form, "userName") == "admin", 12000));
                Assert.Equal("mqtt.local", Ui.Get<string>(form, "ipAddr"));
                Assert.Equal(30, Ui.Get<int>(form, "intervalTime"));

                // the module takes a setting, then misses the re-read: its time-outs still run
                Ui.Find<TextBox>(form, "TextPortNum").Text = "1883";
                Ui.Find<Button>(form, "Set4GInfoButton").PerformClick();
                // The test waits for the write's notice before pausing, so only the following
                // re-read meets a silent device.
                Assert.True(Ui.Pump(() => Ui.Notices().Contains("OK!.")));
                // SIGSTOP freezes the device process while the port stays open, so requests get no
                // reply rather than an error.
                line.Pause();
                var pending = Ui.Get<List<string>>(form, "codeList");
                // Two codeList entries appear first, and then both are removed as their time-outs
                // run out; the two waits must pass in that order.
                Assert.True(Ui.Pump(() => pending.Count == 2, 6000));
                Assert.True(Ui.Pump(() => pending.Count == 0, 8000));
                form.Close();
                serial.Close();
            }
        }

        [Fact]
        public void Module4G_Silent_ShowsTheFailure()
        {
            // A device file with no devices, so the module never answers.
            using (var line = new Line(@"{""devices"": {}}"))
            {
                SerialManager serial = line.Open();
                var form = new Form6(serial);
                form.Show();
                Ui.Wait(4500); // both reads time out
                Assert.Equal("", Ui.Find<TextBox>(form, "TextIPUrl").Text);
                Ui.Find<TextBox>(form, "TextIPUrl").Text = "mqtt.local";
                Ui.Find<Button>(form, "Set4GInfoButton").PerformClick();
                // With no reply, the write times out and ends in the "Setting failed" notice.
                Assert.True(Ui.Pump(() => Ui.Notices().Contains("Setting failed"), 6000));
                Ui.Wait(200); // then the window tries to read the module again
                // If the list does not empty within 8000 ms, the assert message prints the
                // leftover codeList entries.
                Assert.True(Ui.Pump(() => Ui.Get<List<string>>(form, "codeList").Count == 0, 8000), string.Join(",", Ui.Get<List<string>>(form, "codeList")));
                form.Close();
                serial.Close();
            }
        }

        [Fact]
        public void SettingCommand_AnsweredRefusedOrTimedOut()
        {
            using (var line = new Line())
            {
                SerialManager serial = line.Open();
                // A PollingManager built directly with one device at address 1, so setting
                // commands can be sent without any form.
                var polling = new PollingManager(serial, new List<Device> { new Device(1) });
                // Starts the async send and pumps messages until the task completes, then returns
                // its bool; Result cannot block here because the task has already finished.
                bool Send(byte addr, byte register, byte type, int timeoutMs = 1000)
                {
                    var task = polling.SendSettingCommandAsync(addr, register, new byte[] { 0, 1 }, type, timeoutMs);
                    Assert.True(Ui.Pump(() => task.IsCompleted));
                    return task.Result;
                }

                Assert.True(Send(1, 0x03, 0x06));      // write echoed
                Assert.False(Send(9, 0x03, 0x06));     // nobody at 9: time-out
                // && runs the second send only when the first succeeds; the second uses a longer
                // 3000 ms time-out.
                Assert.True(Send(2, 0x0A, 0x06) && Send(2, 0x0A, 0x03, 3000));   // 5.1 ohm check passes
                Assert.True(Send(2, 0x0B, 0x06));
                Assert.False(Send(2, 0x0B, 0x03, 3000));                          // 36 ohm check fails
                serial.Close();
            }
        }
    }
}
