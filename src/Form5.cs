/*
 * Configures RS-485 devices over the shared SerialManager. A scan hands PollingManager one device
 * per address 1 to 255 and lists every address that replies. Single requests read registers from,
 * or change the address of, the device chosen in ComboBoxOldUrl: each sends one frame through
 * Serial_SendData, appends a code to codeList, starts timeoutTimer and disables the buttons.
 * Serial_DataReceived consumes the head code on a reply and TimeoutTimer_Tick consumes it on
 * silence. An address change chains codes: "0203" at the old address, then "0203new" at the new
 * one, and a "0206" write only if the new address stays silent.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using Timer = System.Windows.Forms.Timer;

namespace FENDARIA
{
    public partial class Form5 : Form
    {
        /// <summary>
        /// Passed in by the caller. Form5 subscribes to its DataReceived in the constructor,
        /// unsubscribes in Form5_FormClosing, and writes frames directly to its Port.
        /// </summary>
        SerialManager serial;
        /// <summary>
        /// Created fresh by each scan. While IsRunning is true, Serial_DataReceived treats every
        /// reply as a scan answer and leaves codeList untouched.
        /// </summary>
        PollingManager pollingGet485Addr;
        /// <summary>
        /// One 1000 ms timer shared by all single requests. Form5_Load creates it only when the
        /// port is open.
        /// </summary>
        Timer timeoutTimer;
        /// <summary>
        /// Rebuilt on each scan with 255 entries, addresses 1 to 255 in order.
        /// </summary>
        List<Device> devices255 = new List<Device>();
        /// <summary>
        /// Copied from the poller each time a scan reply parses.
        /// </summary>
        int deviceIndex = 0, commandIndex = 0;
        List<int> deviceAddrList = new List<int>(); // 暂存地址查询到的设备地址
        public Form5(SerialManager serial)
        {
            InitializeComponent();
            InitializeLanguage();
            this.serial = serial;
            // Every reply on the port reaches Serial_DataReceived for the form's lifetime, whether
            // it answers a scan or a single request.
            serial.DataReceived += Serial_DataReceived;
        }

        /// <summary>
        /// 初始化语言设置
        /// </summary>
        private void InitializeLanguage()
        {
            // 获取当前系统语言
            string currentLanguage = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;

            // 设置语言
            LanguageManager.SetLanguage(currentLanguage);

            // 应用语言到窗体控件
            LanguageManager.ApplyLanguageToForm(this);
        }
        // 动态追加数据
        private Panel CreateUrlPanel(int index)
        {
            // Builds one result row for the scan list. index is 1-based and counts into
            // deviceAddrList, so the address must be added to the list before the call; the first
            // found address is created with index 1 and shows deviceAddrList[0].
            var panel = new Panel
            {
                BackColor = Color.Transparent,
                BorderStyle = BorderStyle.FixedSingle,
                Location = new Point(43, 11),
                Name = $"urlPanelItem{index}",
                Size = new Size(190, 36),
                TabIndex = 2
            };

            var itemUrl = new Label
            {
                BackColor = SystemColors.GradientInactiveCaption,
                Location = new Point(80, 4),
                Name = $"itemUrl{index}",
                Padding = new Padding(0, 0, 30, 0),
                Size = new Size(90, 27),
                TabIndex = 1,
                Text = deviceAddrList[index - 1].ToString(),
                TextAlign = ContentAlignment.MiddleRight
            };

            // The caption reuses the localized text of the right box's address label.
            var itemLabel = new Label
            {
                AutoSize = true,
                Location = new Point(15, 9),
                Name = $"itemLabel{index}",
                Size = new Size(40, 16),
                TabIndex = 0,
                Text = LanguageManager.GetString("Form5RightBox_LabelOldUrl_Text"),
            };

            panel.Controls.Add(itemUrl);
            panel.Controls.Add(itemLabel);
            return panel;
        }

        private void ButtonReadUrls_Click(object sender, EventArgs e)
        {
            // 先清除地址显示列表：释放旧的地址面板，行数和行样式回到设计器的一行
            while (tableLayoutPanel1.Controls.Count > 0) tableLayoutPanel1.Controls[0].Dispose();
            tableLayoutPanel1.RowCount = 1;
            while (tableLayoutPanel1.RowStyles.Count > 1) tableLayoutPanel1.RowStyles.RemoveAt(1);


            // With the port closed, the list is only cleared and no scan starts.
            if (serial?.IsOpen == true)
            {
                // Results of a previous scan are dropped, and the combo box loses its items and
                // text, so no address from that scan stays selected.
                if (devices255?.Count > 0) { devices255.Clear(); }
                if (deviceAddrList?.Count > 0) { deviceAddrList.Clear(); ComboBoxOldUrl.Items.Clear(); ComboBoxOldUrl.Text = ""; }

                // A single command list instance is shared by all 255 devices.
                var deviceCommand485Addrs = new List<DeviceCommand>()
                {
                    new DeviceCommand("485地址", 2, 1000)
                };
                // The loop bounds give addresses 1 to 255, so the (byte) cast never truncates.
                for (int i = 1; i <= 255; i++)
                {
                    Device _device = new Device((byte)i)
                    {
                        Commands = deviceCommand485Addrs
                    };
                    devices255.Add(_device);
                }
                pollingGet485Addr = new PollingManager(serial, devices255);

                // Progress callback; Serial_putCurrentDeviceAddress ends the scan when it reports
                // 255 or when the stop button is off.
                pollingGet485Addr.putCurrentDeviceAddress += Serial_putCurrentDeviceAddress;

                pollingGet485Addr.StartPolling();

                // Every request button stays off during a scan and only ButtonStopRead is enabled;
                // StopREadAddr reverses both.
                ChangeAllButton(false);
                ButtonStopRead.Enabled = true;

            }
        }

        private void Serial_putCurrentDeviceAddress(int address)
        {
            // The poller may report from a non-UI thread, so the label update is marshalled with
            // Invoke; both branches run the same steps.
            if (LabelReadStatus.InvokeRequired)
            {
                LabelReadStatus.Invoke(new MethodInvoker(() => {
                    LabelReadStatus.Text = $"{LanguageManager.GetString("Form5SearchBox_SearchAt")}{address}...";
                    // Reaching address 255, or finding ButtonStopRead disabled by
                    // ButtonStopRead_Click, switches the label to the finished text and stops the
                    // scan.
                    if (address == 255 || !ButtonStopRead.Enabled)
                    {
                        LabelReadStatus.Text = LanguageManager.GetString("Form5SearchBox_SearchOver");
                        StopREadAddr();
                    }
                }));
            }
            else
            {
                LabelReadStatus.Text = $"{LanguageManager.GetString("Form5SearchBox_SearchAt")}{address}...";
                // Same end-of-scan check as the marshalled branch above.
                if (address == 255 || !ButtonStopRead.Enabled)
                {
                    LabelReadStatus.Text = LanguageManager.GetString("Form5SearchBox_SearchOver");
                    StopREadAddr();
                }
            }
            
        }

        /// <summary>
        /// FIFO of pending request codes. The head is what the next reply or timeout is matched to,
        /// so codes must be added in the order their frames are sent.
        /// </summary>
        List<string> codeList = new List<String>();
        private void Serial_DataReceived(byte[] response)
        {
            // Replies may arrive off the UI thread. The call re-enters itself through Invoke, so
            // all parsing and control updates below run on the UI thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => Serial_DataReceived(response)));
            }
            else
            {
                // 查询485地址的轮询发出的查询命令返回结果
                if (pollingGet485Addr?.IsRunning == true)
                {
                    // Scan replies are matched only by the address they carry, not by the poller's
                    // current position.
                    if (ModbusResponseParser.TryParseResponse(response, out var addr, out var data))
                    {
                        deviceIndex = pollingGet485Addr.CurrentDeviceIndex;
                        commandIndex = pollingGet485Addr.CurrentCommandIndex;

                        // Parsed addresses outside 1-255 are not listed.
                        if (addr >=1 && addr<= 255)
                        {
                            deviceAddrList.Add(addr);
                            ComboBoxOldUrl.Items.Add(addr);

                            // 添加显示查询出来的地址
                            var panels = CreateUrlPanel(deviceAddrList.Count);
                            // RowCount and RowStyles grow together, one absolute 45-pixel row per
                            // found address.
                            tableLayoutPanel1.Controls.Add(panels);
                            tableLayoutPanel1.RowCount++;
                            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 45));
                        }
                    }
                }
                else
                {
                    // 设置相关值的结果显示
                    if (this.codeList.Count == 0) return;
                    // Any reply while a request is pending stops the timeout first; branch "0203"
                    // restarts it after sending its follow-up query.
                    this.Invoke(new MethodInvoker(() => {
                        timeoutTimer.Stop();
                    }));
                    Console.WriteLine($"{this.codeList[0]}收到回复" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString());
                    // The pending code is removed before parsing. A reply that fails
                    // TryParseResponse still settles the request: the timer is stopped, no
                    // timeout message appears and the buttons come back.
                    string nowCode = this.codeList[0];
                    codeList.RemoveAt(0);
                    if (ModbusResponseParser.TryParseResponse(response, out byte addr, out byte[] data))
                    {
                        // 数据处理
                        int responseLength = data.Length / 2;
                        // responseLength comes from the parsed data, but the words are read from
                        // the raw response starting at byte 3, after the address, function and
                        // byte-count bytes. Example: if data holds two bytes and the response
                        // starts 01 03 02 30 39, VALUE[0] is 0x3039 = 12345.
                        ushort[] VALUE = new ushort[responseLength];
                        // 每 2 个字节作为一个 ushort
                        for (int i = 0; i < responseLength; i++)
                        {
                            int startIndex = 3 + i * 2;
                            VALUE[i] = (ushort)(response[startIndex] << 8 | response[startIndex + 1]);
                        }

                        switch (nowCode)
                        {
                            case "0203":
                                {
                                    // The designer limits UpDownNewUrl to 1-255. Element [1] of
                                    // the converted bytes becomes the slave address of the
                                    // confirmation frame.
                                    decimal newAddr = UpDownNewUrl.Value;
                                    byte[] newAddrBytes = Utils.decimalToUshortBytes(newAddr);
                                    // Confirmation query (function 0x03, register 0x0002, one
                                    // register) sent to the new address before any write. A reply
                                    // here ends the flow with the NewAddrIsFond message and
                                    // nothing is written. The address write happens only when this
                                    // query times out in TimeoutTimer_Tick.
                                    byte[] sendData = new byte[] { newAddrBytes[1], 0x03, 0x00, 0x02, 0x00, 0x01, 0x00, 0x00 };
                                    sendData = CRC16.AddCRC(sendData);
                                    // The sleep runs on the UI thread, so the form does not
                                    // respond for 800 ms before the frame goes out.
                                    Thread.Sleep(800);
                                    serial.Port.Write(sendData, 0, sendData.Length);
                                    // Unlike the other branches, this one leaves the buttons
                                    // disabled because the flow continues with "0203new".
                                    codeList.Add("0203new");
                                    this.Invoke(new MethodInvoker(() =>
                                    {
                                        Console.WriteLine($"0203new发送" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString());
                                        timeoutTimer.Start();
                                    }));
                                    break;
                                }
                            case "0203new":
                                {
                                    // A device already answers at the new address, so the change
                                    // is abandoned and only a notice is shown.
                                    ChangeAllButton(true);
                                    Utils.ShowNonBlockingMessage(LanguageManager.GetString("Form5GetBox_NewAddrIsFond"), 3000);
                                }
                                break;
                            case "0206":
                                {
                                    // Reached when the device answers the function 0x06 write sent
                                    // from TimeoutTimer_Tick.
                                    ChangeAllButton(true);
                                    MessageBox.Show(LanguageManager.GetString("Form5GetBox_SetAddrSuccess"));
                                }
                                break;
                            case "01":
                                {
                                    // The register holds hundredths: 12345 shows 123.45, and 50000
                                    // gives 500.00, which shows OL.
                                    double value = VALUE[0] / 100.0;
                                    RValue.Invoke(new Action(() =>
                                    {
                                        RValue.Text = value >= 500 ? "OL" : value.ToString("0.00");
                                    }));
                                    ChangeAllButton(true);
                                }
                                break;
                            case "07":
                                {
                                    // This read requests two registers: VALUE[0] in tenths and
                                    // VALUE[1] choosing the unit, 1 meaning A. OL appears only for
                                    // the exact text "5000.0A", e.g. VALUE[0] = 50000 with
                                    // VALUE[1] = 1; the same number in mA prints 5000.0.
                                    double value = VALUE[0] / 10.0;
                                    if (VALUE[1] == 1) IUnitValue.Text = "A";
                                    else IUnitValue.Text = "mA";
                                    IValue.Text = (value.ToString("0.0") + IUnitValue.Text == "5000.0A") ? "OL" : value.ToString("0.0");
                                    ChangeAllButton(true);
                                }
                                break;
                            case "05":
                                {
                                    // 0 selects the real-mode caption and any other value the
                                    // control-mode caption, both taken from Form4's resource keys.
                                    if (VALUE[0] == 0) DMode.Text = LanguageManager.GetString("Form4SiteMode_RadioRealMode_Text");
                                    else DMode.Text = LanguageManager.GetString("Form4SiteMode_RadioControlMode_Text");
                                    ChangeAllButton(true);
                                }
                                break;
                            case "03":
                                {
                                    // Alarm thresholds are shown as the raw register integer,
                                    // without scaling.
                                    RAlarmValue.Text = VALUE[0].ToString();
                                    ChangeAllButton(true);
                                }
                                break;
                            case "09":
                                {
                                    IAlarmValue.Text = VALUE[0].ToString();
                                    ChangeAllButton(true);
                                }
                                break;
                            case "06":
                                {
                                    // Tenths: 123 shows 12.3.
                                    LineRValue.Text = (VALUE[0] / 10.0).ToString("0.0");
                                    ChangeAllButton(true);
                                }
                                break;
                            case "0C":
                                {
                                    string valueStr = "";
                                    // Values above 1000 encode negatives offset by 1000: 1025
                                    // shows -2.5, 250 shows 25.0, and exactly 1000 shows 100.0.
                                    if (VALUE[0] > 1000) valueStr = "-" + ((VALUE[0] - 1000) / 10.0).ToString("0.0");
                                    else valueStr = (VALUE[0] / 10.0).ToString("0.0");
                                    DTempValue.Text = valueStr;
                                    ChangeAllButton(true);
                                }
                                break;
                        }
                    }
                    else ChangeAllButton(true);
                }
            }
        }

        private void Form5_Load(object sender, EventArgs e)
        {
            // timeoutTimer is only created when the port is open. With a closed port all request
            // buttons stay disabled, so the click handlers never reach a null timeoutTimer.
            if (!serial.IsOpen)
            {
                MessageBox.Show(LanguageManager.GetString("Message_PortColse"));
                ChangeAllButton(false);
            }
            else
            {
                // Created disabled, so the timer runs only from a request's Start until its reply
                // or its last timeout.
                timeoutTimer = new Timer { Interval = 1000, Enabled = false };
                timeoutTimer.Tick += TimeoutTimer_Tick;
            }
        }


        private void TimeoutTimer_Tick(object sender, EventArgs e)
        {
            Console.WriteLine($"codeList[0]:" + codeList[0]);
            if (codeList.Count > 0)
            {
                // Each tick settles only the head request as unanswered, so every pending code
                // gets one 1000 ms interval.
                switch (codeList[0])
                {
                    // Silence at the old address ends the change flow and nothing is written.
                    case "0203":
                        Utils.ShowNonBlockingMessage(LanguageManager.GetString("Form5GetBox_AddrNoFond"), 3000);
                        break;
                    case "0203new":
                        // Nothing answers at the new address, so the write goes to the old
                        // address: function 0x06 on register 0x0002 carrying the new address.
                        // "0206" is queued to wait for its reply.
                        decimal newAddr = UpDownNewUrl.Value;
                        byte[] newAddrBytes = Utils.decimalToUshortBytes(newAddr);
                        Serial_SendData(0x02, newAddrBytes, 0x06);
                        codeList.Add("0206");
                        break;
                    case "0206":
                        Utils.ShowNonBlockingMessage(LanguageManager.GetString("Message_EditFail"), 3000);
                        break;
                }
                codeList.RemoveAt(0);
                // Buttons come back after every timeout, including the "0203new" case, where
                // "0206" is still queued.
                ChangeAllButton(true);
                // The timer keeps running while codes remain, so a queued "0206" gets its own
                // one-second wait.
                if (codeList.Count == 0)
                {
                    timeoutTimer.Stop();
                }
            }
            else timeoutTimer.Stop();
        }

        private void Form5_FormClosing(object sender, FormClosingEventArgs e)
        {
            // 脱离事件
            serial.DataReceived -= Serial_DataReceived;
            timeoutTimer?.Dispose(); // 关闭后不再有超时处理，也不再发出地址写入
            if (pollingGet485Addr != null)
            {
                // Called without waiting on its result, so closing does not wait for the scan to
                // stop.
                pollingGet485Addr.StopPollingAsync();
            }
        }

        private void ButtonSetUrl_Click(object sender, EventArgs e)
        {
            // Only emptiness is checked here; range and format are checked by the debounce in
            // ComboBoxOldUrl_TextChanged.
            if (ComboBoxOldUrl.Text.Length == 0)
            {
                MessageBox.Show(LanguageManager.GetString("Form5GetBox_SelectAddr"));
                return;
            }

            // 先检测旧地址是否存在，根据是否有返回来判断;
            Serial_SendData(0x02, new byte[] { 0x00, 0x01 }, 0x03);
            // 添加查询指令集合
            codeList.Add("0203");
            // Started after the code is queued, so a tick always finds the request it belongs to.
            timeoutTimer.Start();
            ChangeAllButton(false);
        }

        /// <summary>
        /// Builds an 8-byte frame from the address in ComboBoxOldUrl, the function type (0x03 read
        /// by default, 0x06 write), register 0x00 code, the two data bytes and two trailing zeros.
        /// The frame then passes through CRC16.AddCRC before it is written. Example: code 0x07 with
        /// data 00 02 reads two registers starting at register 7.
        /// </summary>
        private void Serial_SendData(byte code, byte[] data, byte type = 0x03)
        {
            int oldAddrInt;
            // Text that does not parse leaves oldAddrInt at 0, which converts and is sent as
            // address 0.
            int.TryParse(ComboBoxOldUrl.Text, out oldAddrInt);
            try
            {
                // An address outside 0-255 throws here and is logged below; nothing is sent.
                byte oldAddrByte = Convert.ToByte(oldAddrInt);
                byte[] sendData = new byte[] { oldAddrByte, type, 0x00, code, 0x00, 0x00, 0x00, 0x00 };
                // data must hold at least two bytes; they fill the register-count field of a read
                // or the value field of a write.
                sendData[4] = data[0];
                sendData[5] = data[1];
                sendData = CRC16.AddCRC(sendData);
                serial.Port.Write(sendData, 0, sendData.Length);
            }
            catch (Exception ex)
            {
                Console.WriteLine("发送byte错误：" + ex.Message);
            }
        }

        private void StopREadAddr()
        {
            // The buttons are re-enabled without waiting for the poller to stop.
            pollingGet485Addr.StopPollingAsync();
            ChangeAllButton(true);
            ButtonStopRead.Enabled = false;
            if (deviceAddrList.Count > 0)
            {
                // Selecting the first found address fires TextChanged, so the debounce validates
                // it and resets the readouts.
                ComboBoxOldUrl.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Only disables the button; Serial_putCurrentDeviceAddress sees this on the next progress
        /// callback and stops the scan.
        /// </summary>
        private void ButtonStopRead_Click(object sender, EventArgs e)
        {
            ButtonStopRead.Enabled = false;
        }

        private void ComboBoxOldUrl_Leave(object sender, EventArgs e) { }

        private void ButtonReadR_Click(object sender, EventArgs e)
        {
            if (ComboBoxOldUrl.Text.Length == 0)
            {
                MessageBox.Show(LanguageManager.GetString("Form5GetBox_SelectAddr"));
                return;
            }
            // The field stays blank while the request is pending, until the reply fills it.
            RValue.Text = "";
            Serial_SendData(0x01, new byte[] { 0x00, 0x01 });
            // Queued after sending; the reply handler or TimeoutTimer_Tick removes it.
            this.codeList.Add("01");
            timeoutTimer.Start();
            ChangeAllButton(false);
        }
        private void ButtonReadI_Click(object sender, EventArgs e)
        {
            if (ComboBoxOldUrl.Text.Length == 0)
            {
                MessageBox.Show(LanguageManager.GetString("Form5GetBox_SelectAddr"));
                return;
            }
            IValue.Text = "";
            // The current read needs two registers, the value and the unit flag, which the "07"
            // branch decodes.
            Serial_SendData(0x07, new byte[] { 0x00, 0x02 });
            this.codeList.Add("07");
            timeoutTimer.Start();
            ChangeAllButton(false);
        }

        /// <summary>
        /// Toggles every request button together; ButtonStopRead is handled separately by the scan
        /// code.
        /// </summary>
        private void ChangeAllButton(bool s)
        {
            ButtonReadUrls.Enabled = s;
            ButtonReadR.Enabled = s;
            ButtonReadI.Enabled = s;
            ButtonReadRAlarm.Enabled = s;
            ButtonReadMode.Enabled = s;
            ButtonReadIAlarm.Enabled = s;
            ButtonReadLineR.Enabled = s;
            ButtonReadTemp.Enabled = s;
            ButtonSetUrl.Enabled = s;
        }
        private void ButtonReadMode_Click(object sender, EventArgs e)
        {
            if (ComboBoxOldUrl.Text.Length == 0)
            {
                MessageBox.Show(LanguageManager.GetString("Form5GetBox_SelectAddr"));
                return;
            }
            DMode.Text = "";
            Serial_SendData(0x05, new byte[] { 0x00, 0x01 });
            this.codeList.Add("05");
            timeoutTimer.Start();

            ChangeAllButton(false);
        }
        private void ButtonReadRAlarm_Click(object sender, EventArgs e)
        {
            if (ComboBoxOldUrl.Text.Length == 0)
            {
                MessageBox.Show(LanguageManager.GetString("Form5GetBox_SelectAddr"));
                return;
            }
            RAlarmValue.Text = "";
            Serial_SendData(0x03, new byte[] { 0x00, 0x01 });
            this.codeList.Add("03");
            timeoutTimer.Start();

            ChangeAllButton(false);
        }
        private void ButtonReadIAlarm_Click(object sender, EventArgs e)
        {
            if (ComboBoxOldUrl.Text.Length == 0)
            {
                MessageBox.Show(LanguageManager.GetString("Form5GetBox_SelectAddr"));
                return;
            }
            IAlarmValue.Text = "";
            // Reads one register at 0x09; the reply shows unscaled.
            Serial_SendData(0x09, new byte[] { 0x00, 0x01 });
            this.codeList.Add("09");
            timeoutTimer.Start();

            ChangeAllButton(false);
        }
        private void ButtonReadLineR_Click(object sender, EventArgs e)
        {
            if (ComboBoxOldUrl.Text.Length == 0)
            {
                MessageBox.Show(LanguageManager.GetString("Form5GetBox_SelectAddr"));
                return;
            }
            LineRValue.Text = "";
            Serial_SendData(0x06, new byte[] { 0x00, 0x01 });
            this.codeList.Add("06");
            timeoutTimer.Start();

            ChangeAllButton(false);
        }
        private void ButtonReadTemp_Click(object sender, EventArgs e)
        {
            if (ComboBoxOldUrl.Text.Length == 0)
            {
                MessageBox.Show(LanguageManager.GetString("Form5GetBox_SelectAddr"));
                return;
            }
            DTempValue.Text = "";
            // Reads register 0x0C; the "0C" branch decodes its offset sign.
            Serial_SendData(0x0C, new byte[] { 0x00, 0x01 });
            this.codeList.Add("0C");
            timeoutTimer.Start();

            ChangeAllButton(false);
        }

        private void ComboBoxOldUrl_TextChanged(object sender, EventArgs e)
        {
            // 防抖 
            timer1?.Stop();
            // Each text change stops the previous timer and starts a new one, so validation runs
            // only after 500 ms without changes.
            timer1 = new Timer();
            timer1.Interval = 500;

            timer1.Tick += (s, ev) => {
                // The timer stops and releases itself before validating, because clearing the text
                // below raises TextChanged and schedules a fresh pass.
                timer1.Stop();
                timer1.Dispose();
                timer1 = null;
                int outInt;
                if (int.TryParse(ComboBoxOldUrl.Text, out outInt))
                {
                    // Out-of-range input is cleared. The empty text then differs from preAddr, so
                    // the readouts reset as well; typing 300 shows the maximum message and empties
                    // the box.
                    if (outInt <= 0) { MessageBox.Show(LanguageManager.GetString("Message_MinAddr")); ComboBoxOldUrl.Text = string.Empty; }

                    if (outInt > 255) { MessageBox.Show(LanguageManager.GetString("Message_MaxAddr")); ComboBoxOldUrl.Text = string.Empty; }

                    // preAddr holds the last accepted text, so selecting the same address again
                    // keeps the values already shown.
                    if (preAddr != ComboBoxOldUrl.Text)
                    {
                        preAddr = ComboBoxOldUrl.Text;

                        RValue.Text = "---";
                        IValue.Text = "---";
                        IUnitValue.Text = "mA";
                        DMode.Text = "---";
                        RAlarmValue.Text = "---";
                        IAlarmValue.Text = "---";
                        LineRValue.Text = "---";
                        DTempValue.Text = "---";
                    }

                }
                else if(ComboBoxOldUrl.Text != "")
                {
                    // Text that is not a number is rejected; an empty box is left alone without a
                    // message.
                    MessageBox.Show(LanguageManager.GetString("Message_InputError"));
                    ComboBoxOldUrl.Text = string.Empty;
                }
            };
            timer1.Start();
        }
    }
}
