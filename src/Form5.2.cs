/*
 * Configures devices on a 485 serial bus through one reply handler that works in two modes. While
 * a PollingManager scan runs, every reply that parses adds its device address to the combo box and
 * to a new row in the table panel. The scan ends when polling reports address 255 or the stop
 * button is pressed. After that, each button sends one Modbus RTU frame to the address held in
 * preAddr, adds a tag to codeList, disables the buttons and starts the one-second timer T. The
 * next reply, or the next timer tick, takes the oldest tag off codeList, updates the matching
 * field and enables the buttons again. Choosing a different address, after a one-second pause in
 * typing, switches the devices to resistance mode and clears the shown readings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace FENDARIA
{
    public partial class Form5 : Form
    {
        /// <summary>
        /// Shared port wrapper passed in by the caller. Its DataReceived event is subscribed in the
        /// constructor and unsubscribed when the form closes, and frames are written straight to
        /// its Port.
        /// </summary>
        SerialManager serial;
        /// <summary>
        /// The 255 Device objects for addresses 1 to 255 that are handed to the scan; the list is
        /// rebuilt on every scan.
        /// </summary>
        List<Device> devices255 = new List<Device>();
        /// <summary>
        /// Addresses found by the scan, in the order their replies arrived. The combo box items and
        /// the numbered panels follow the same order, so entry n-1 belongs to panel n.
        /// </summary>
        List<int> deviceAddrList = new List<int>();
        /// <summary>
        /// Null until the first scan. Its IsRunning flag decides whether a reply counts as a scan
        /// hit or as the answer to a button command.
        /// </summary>
        PollingManager pollingGet485Addr;
        int deviceIndex = 0;
        int commandIndex = 0;
        /// <summary>
        /// Reply timeout timer, created in Form5_Load only when the port is open; each one-second
        /// tick expires the oldest tag in codeList.
        /// </summary>
        System.Windows.Forms.Timer T;
        /// <summary>
        /// Tags of sent requests that still wait for a reply. A tag gives the register in hex,
        /// sometimes followed by the function code ("1203", "1206") or by the value written
        /// ("1601", "1602").
        /// </summary>
        List<string> codeList = new List<string>();
        /// <summary>
        /// Debounce timer for the address box; a new one replaces it on every text change.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// Address, as text, that Serial_SendData sends every frame to. It is empty until an
        /// address is chosen, and while it is empty nothing is sent.
        /// </summary>
        string preAddr = "";
        bool isChange = false;
        /// <summary>
        /// InitializeComponent must run before InitializeLanguage so the controls exist when the
        /// form is passed to LanguageManager. The port subscription made here delivers replies to
        /// Serial_DataReceived even before Load runs.
        /// </summary>
        public Form5(SerialManager serial)
        {
            InitializeComponent();
            InitializeLanguage();
            this.serial = serial;
            serial.DataReceived += Serial_DataReceived;
        }

        /// <summary>
        /// Takes the language from the UI culture name of the calling thread and applies it to this
        /// form.
        /// </summary>
        private void InitializeLanguage()
        {
            // 获取当前线程的语言设置
            string culture = Thread.CurrentThread.CurrentUICulture.Name;

            // 设置语言并更新窗体控件
            LanguageManager.SetLanguage(culture);
            LanguageManager.ApplyLanguageToForm(this);
        }

        /// <summary>
        /// Builds one row for the found-address list. index is 1-based: the caller passes
        /// deviceAddrList.Count right after adding an address, so for the third device found, at
        /// address 17, index is 3, the label shows deviceAddrList[2] = 17, and the controls are
        /// named urlPanelItem3, itemUrl3 and itemLabel3.
        /// </summary>
        private Panel CreateUrlPanel(int index)
        {
            
            Panel panel = new Panel
            {
                BackColor = Color.Transparent, // 透明背景
                BorderStyle = BorderStyle.FixedSingle,
                Location = new Point(43, 11),
                Name = $"urlPanelItem{index}",
                Size = new Size(190, 36), // 固定高度
                TabIndex = 2
            };

            // 标签（靠右对齐）
            Label urlLabel = new Label
            {
                BackColor = SystemColors.GradientInactiveCaption,
                Location = new Point(80, 4),
                Name = $"itemUrl{index}",
                Padding = new Padding(0, 0, 30, 0), // 右侧间距
                Size = new Size(90, 27), // 固定高度
                TabIndex = 1,
                Text = deviceAddrList[index - 1].ToString(),
                TextAlign = ContentAlignment.MiddleRight // 文本右对齐
            };

            // 标签
            Label autoLabel = new Label
            {
                AutoSize = true,
                Location = new Point(15, 9),
                Name = $"itemLabel{index}",
                Size = new Size(40, 16),
                TabIndex = 0,
                Text = LanguageManager.GetString("Form5RightBox_LabelOldUrl_Text")
            };

            // 将子控件添加到面板中
            panel.Controls.Add(urlLabel);
            panel.Controls.Add(autoLabel);

            return panel;
        }

        #region 查询地址
        /// <summary>
        /// 查询回路地址
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonReadUrls_Click(object sender, EventArgs e)
        {
            // The list panel is cleared on every click, even when the port is closed and no scan
            // starts: the old address panels are released, and the rows go back to the
            // designer's one row.
            while (tableLayoutPanel1.Controls.Count > 0) tableLayoutPanel1.Controls[0].Dispose();
            tableLayoutPanel1.RowCount = 1;
            while (tableLayoutPanel1.RowStyles.Count > 1) tableLayoutPanel1.RowStyles.RemoveAt(1);
            // With the port closed nothing more happens: the list stays empty and the buttons keep
            // their state.
            if (serial?.IsOpen == true)
            {
                if (devices255?.Count > 0)
                {
                    devices255.Clear();
                }
                // Clearing the combo text raises TextChanged and starts the debounce timer, but an
                // empty text does nothing when that timer ticks.
                if (deviceAddrList?.Count > 0)
                {
                    deviceAddrList.Clear();
                    ComboBoxOldUrl.Items.Clear();
                    ComboBoxOldUrl.Text = "";
                }

                // 创建设备命令
                var commands = new List<DeviceCommand>
                {
                    new DeviceCommand("485地址", 0x12, 1000)
                };
                // Every address from 1 to 255 gets a Device, and all of them share the one command
                // list built above.
                for (int i = 1; i <= 255; i++)
                {
                    // 创建设备
                    Device device = new Device((byte)i)
                    {
                        Commands = commands
                    };
                    devices255.Add(device);
                }

                // 启动轮询
                pollingGet485Addr = new PollingManager(serial, devices255);
                pollingGet485Addr.putCurrentDeviceAddress += Serial_putCurrentDeviceAddress;
                pollingGet485Addr.StartPolling();
                ChangeAllButton(false);
                ButtonStopRead.Enabled = true;
            }
        }

        /// <summary>
        /// Called with the address now being polled, possibly from a thread other than the UI
        /// thread, so the label update is marshalled with Invoke. Address 255 is the last device
        /// built in ButtonReadUrls_Click, so reaching it ends the scan. A disabled stop button
        /// means the scan was already stopped; the label then shows the finished text and
        /// StopREadAddr is called again.
        /// </summary>
        private void Serial_putCurrentDeviceAddress(int address)
        {
            if (LabelReadStatus.InvokeRequired)
            {
                LabelReadStatus.Invoke(new Action(() => {
                    LabelReadStatus.Text = LanguageManager.GetString("Form5SearchBox_SearchAt")  + $"{address}...";
                    if (address == 255 || !ButtonStopRead.Enabled)
                    {
                        LabelReadStatus.Text = LanguageManager.GetString("Form5SearchBox_SearchOver");
                        StopREadAddr();
                    }
                }));
            }
            else
            {
                LabelReadStatus.Text = LanguageManager.GetString("Form5SearchBox_SearchAt") + $"{address}...";
                if (address == 255 || !ButtonStopRead.Enabled)
                {
                    LabelReadStatus.Text = LanguageManager.GetString("Form5SearchBox_SearchOver");
                    StopREadAddr();
                }

            }

        }

        /// <summary>
        /// Single handler for all port replies. It re-invokes itself on the UI thread because it
        /// updates controls and shares codeList with T_Tick, which also runs there.
        /// </summary>
        private void Serial_DataReceived(byte[] response)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => Serial_DataReceived(response)));
            }
            else
            {
                // During a scan, any frame that parses counts as a hit, with the address taken
                // from its device id; codeList is not touched.
                if (pollingGet485Addr?.IsRunning == true)
                {
                    if (ModbusResponseParser.TryParseResponse(response, out byte deviceId, out byte[] payload))
                    {
                        string byteString = BitConverter.ToString(response).Replace("-", " ");
                        deviceIndex = pollingGet485Addr.CurrentDeviceIndex;
                        commandIndex = pollingGet485Addr.CurrentCommandIndex;
                        // deviceId is a byte, so this test only rejects address 0.
                        if (deviceId >= 1 && deviceId <= 255)
                        {
                            deviceAddrList.Add(deviceId);
                            ComboBoxOldUrl.Items.Add(deviceId);
                            Panel panel = CreateUrlPanel(deviceAddrList.Count);
                            // 添加到表格布局
                            tableLayoutPanel1.Controls.Add(panel);
                            // Each found device adds a fixed 45-pixel row. The table's AutoSize
                            // lets it grow, and the outer panel1 scrolls.
                            tableLayoutPanel1.RowCount += 1; // 手动新增行
                            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 45));

                        }
                    }
                }
                else
                {
                    // A reply that arrives with no pending request is ignored.
                    if (codeList.Count == 0)
                        return;
                    // Any matched reply stops the timeout timer; the 1203 case starts it again for
                    // its follow-up request.
                    this.Invoke(new MethodInvoker(delegate
                    {
                        T.Stop();
                    }));
                    Console.WriteLine(codeList[0] + "收到回复" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString());
                    Console.WriteLine("接收数据内容：" + BitConverter.ToString(response));
                    // codeList is a FIFO of tags for requests still waiting for a reply. Each
                    // reply is matched to the oldest tag and consumes it, whether or not it
                    // parses; one that does not parse gives the buttons back. An extra or late
                    // reply is therefore matched to the wrong request.
                    string code = codeList[0];
                    codeList.RemoveAt(0);
                    if (ModbusResponseParser.TryParseResponse(response, out byte deviceId, out byte[] payload))
                    {
                        // 将 Payload 转换为 uint16
                        int wordCount = payload.Length / 2;
                        // Registers are big-endian words read from response offset 3 on, after the
                        // id, function and byte-count bytes. For a "0D" reply with data 00 7B 00
                        // 02, dataWords is {123, 2}.
                        ushort[] dataWords = new ushort[wordCount];

                        for (int i = 0; i < wordCount; i++)
                        {
                            // 从原始响应数据中直接读取（因为 payload 是从响应数据切下来的）
                            int dataStartIndex = 3 + i * 2; // DataStartIndex = 3
                            dataWords[i] = (ushort)((response[dataStartIndex] << 8) | response[dataStartIndex + 1]);
                        }
                        {
                            switch (code)
                            {
                                // The device at the old address answered the read of register
                                // 0x12. Before anything is written, the same register (18 is 0x12)
                                // is read at the new address, taken from the second byte returned
                                // for the up-down value. Whether that probe gets a reply decides
                                // the next step under the "1203new" tag.
                                case "1203": //收到485地址查询的回复
                                    {
                                        decimal url = UpDownNewUrl.Value;
                                        byte[] urls = Utils.decimalToUshortBytes(url);
                                        byte[] changeUrl = new byte[] { urls[1], 0x03, 00, 18, 0x00, 0x01, 00, 00 };

                                        changeUrl = CRC16.AddCRC(changeUrl);
                                        // Blocks the UI thread for 0.8 s before the probe frame is
                                        // written, so the window does not repaint during that
                                        // time.
                                        Thread.Sleep(800);
                                        serial.Port.Write(changeUrl, 0, changeUrl.Length);
                                        codeList.Add("1203new");
                                        this.Invoke(new MethodInvoker(delegate
                                        {
                                            Console.WriteLine("1203new发送" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString());
                                            T.Start();

                                        }));
                                        break;
                                    }
                                // A device answered at the new address, so the address is reported
                                // as taken and no write is sent. When nothing answers, T_Tick
                                // sends the write instead.
                                case "1203new": //查询新485地址回复
                                    ChangeAllButton(true);
                                    Utils.ShowNonBlockingMessage(LanguageManager.GetString("Form5GetBox_NewAddrIsFond"), 3000);
                                    break;
                                // Reply to the write of the new address into register 0x12 at the
                                // old address.
                                case "1206": //收到设置485地址的回复
                                    ChangeAllButton(true);
                                    MessageBox.Show(LanguageManager.GetString("Form5GetBox_SetAddrSuccess"));
                                    break;
                                case "0D"://接地电阻
                                    {
                                        // Resistance arrives as a mantissa and a count of decimal
                                        // places: the words {123, 2} give 123 / 10^2 = 1.23,
                                        // printed with F2 as "1.23". Any result of 10000 or more
                                        // shows as OL.
                                        double value = (double)dataWords[0] / Math.Pow(10, dataWords[1]);
                                        RValue.Invoke(new Action(() => {
                                            RValue.Text = value >= 10000 ? "OL" : value.ToString($"F{dataWords[1]}");
                                        }));
                                        ChangeAllButton(true);
                                        break;
                                    }
                                case "0F":// 接地电压
                                    {
                                        // Voltage is the raw first word: 230 shows as "230", and
                                        // 600 or more shows as OL.
                                        double value = dataWords[0];
                                        VValue.Text = value >= 600 ? "OL" : value.ToString();
                                        ChangeAllButton(true);
                                        break;
                                    }
                                case "0C":// 报警状态
                                    {
                                        // Zero shows the normal text in black; any other value
                                        // shows the alarm text in red.
                                        AlarmValue.Text = dataWords[0] == 0 ? LanguageManager.GetString("Form5GetBox_AlarmValue_Normal") : LanguageManager.GetString("Form5GetBox_AlarmValue_Alarm");
                                        AlarmValue.ForeColor = dataWords[0] == 0 ? Color.Black : Color.Red;
                                        ChangeAllButton(true);
                                        break;
                                    }
                                case "13":// 电阻报警值
                                    {
                                        RAlarmValue.Text = dataWords[0].ToString();
                                        ChangeAllButton(true);
                                        break;
                                    }
                                case "15"://定时测试间隔
                                    {
                                        IntervalValue.Text = dataWords[0].ToString();
                                        ChangeAllButton(true);
                                        break;
                                    }
                                // The device confirmed resistance mode. The two panels share one
                                // location, so BringToFront keeps the visible one on top, and
                                // ButtonChange now offers the switch to voltage.
                                case "1601"://仪器切换成电阻测试
                                    {
                                        Form5PanelV.Visible = false;
                                        Form5PanelR.Visible = true;
                                        ButtonRTest.Visible = true;
                                        Form5PanelR.BringToFront();
                                        RValue.Text = "";
                                        ButtonChange.Text = LanguageManager.GetString("Form5GetBox_ButtonChange_Text"); ;
                                        ChangeAllButton(true);
                                        break;
                                    }
                                // Mirror of the 1601 case for voltage mode; the resistance test
                                // button is hidden while the voltage panel is shown.
                                case "1602"://仪器切换成电压测试
                                    {
                                        Form5PanelR.Visible = false;
                                        Form5PanelV.Visible = true;
                                        ButtonRTest.Visible = false;
                                        Form5PanelV.BringToFront();
                                        VValue.Text = "";
                                        ButtonChange.Text = LanguageManager.GetString("Form5GetBox_ButtonChange_TextR"); ;
                                        ChangeAllButton(true);
                                        break;
                                    }
                                // Reply to the write that starts a resistance test. The notice
                                // stays up for 25 s while the buttons are enabled at once, and no
                                // reading is set.
                                case "1106"://仪器测试中
                                    {
                                        Utils.ShowNonBlockingMessage(LanguageManager.GetString("Form5_Testing"), 25000);
                                        ChangeAllButton(true);
                                        break;
                                    }
                            }
                        }

                    }
                    else ChangeAllButton(true);
                }

            }
        }



        #endregion



        /// <summary>
        /// With the port closed at load, every command button is disabled and T is never created.
        /// Otherwise T is made once, stopped, with a one-second interval.
        /// </summary>
        private void Form5_Load(object sender, EventArgs e)
        {
            if (!serial.IsOpen)
            {
                MessageBox.Show(LanguageManager.GetString("Message_PortColse"));
                ChangeAllButton(false);
            }
            else
            {
                T = new System.Windows.Forms.Timer { Interval = 1000, Enabled = false };
                T.Tick += T_Tick;
            }
        }

        #region 超时处理
        /// <summary>
        /// Runs once a second while requests are pending and treats the oldest tag as timed out.
        /// For example, an unanswered "0F" read is dropped silently, VValue stays empty and the
        /// buttons are enabled again. The timer stops once no tags remain.
        /// </summary>
        private void T_Tick(object sender, EventArgs e)
        {
            Console.WriteLine("codeList[0]:" + codeList[0]);
            if (codeList.Count > 0)
            {
                switch (codeList[0])
                {
                    case "1203": // 查询地址超时
                        Utils.ShowNonBlockingMessage(LanguageManager.GetString("Form5GetBox_AddrNoFond"), 3000);
                        break;
                    // No device answered at the new address, so the new address is written to
                    // register 0x12 of the device at preAddr. "1206" is queued behind the expiring
                    // tag, so it is still pending after the removal below.
                    case "1203new":
                        decimal url = UpDownNewUrl.Value;
                        byte[] urls = Utils.decimalToUshortBytes(url);
                        Serial_SendData(0x12, urls, 0x06);
                        codeList.Add("1206");
                        break;
                    case "1206": // 设置485地址超时
                        Utils.ShowNonBlockingMessage(LanguageManager.GetString("Message_EditFail"), 3000);
                        break;
                    case "1601":
                    case "1602":// 仪器切换超时
                        Utils.ShowNonBlockingMessage(LanguageManager.GetString("Message_NoResponse"), 3000);
                        break;
                    case "1106":// 开始电阻测试超时
                        Utils.ShowNonBlockingMessage(LanguageManager.GetString("Form5_TestFail"), 3000);
                        break;
                    default:
                        break;
                }
                codeList.RemoveAt(0);
                ChangeAllButton(true);
                if (codeList.Count == 0)
                {
                    T.Stop();
                }
            }
            else
            {
                T.Stop();
            }
        }



        #endregion

        /// <summary>
        /// When the port is open, closing writes 1 to register 0x16, the resistance-mode switch,
        /// and tags it "1601". The handler is detached right after, so that reply is not processed
        /// here.
        /// </summary>
        private void Form5_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (serial.IsOpen)
            {
                Serial_SendData(0x16, new byte[] { 0, 0x01 }, 0x06);
                codeList.Add("1601");
            }
            serial.DataReceived -= Serial_DataReceived;
            // Stops a scan if one was ever started; the returned task is not awaited.
            if (pollingGet485Addr != null)
            {
                pollingGet485Addr.StopPollingAsync();
            }
            System.Windows.Forms.Timer k = new System.Windows.Forms.Timer();
            k.Interval = 1000;
            k.Tick += (s, ev) =>
            {
                k.Stop();
                k.Dispose();
                k = null;
                Close();
            };
            k.Start();
        }

        /// <summary>
        /// 修改485回路配置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonSetUrl_Click(object sender, EventArgs e)
        {
            // Setting an address is a chain of steps. First register 0x12 is read at the current
            // address ("1203"), then the new address is probed ("1203new"), and only when the
            // probe gets no answer is the new address written ("1206").
            if (ComboBoxOldUrl.Text.Length == 0)
            {
                MessageBox.Show(LanguageManager.GetString("Form5GetBox_SelectAddr"));
                return;
            }
            Serial_SendData(0x12, new byte[] { 0x00, 0x01 }, 0x03);
            codeList.Add("1203");
            T.Start();
            ChangeAllButton(false);
        }
        /// <summary>
        /// Fills an 8-byte buffer: the address from preAddr, the function type (0x03 read, 0x06
        /// write), register 0x00 and code, then data[0] and data[1], which hold the register count
        /// for a read or the value for a write. The last two bytes are left zero, and the buffer
        /// goes to CRC16.AddCRC before it is written. Example: preAddr "5" with ButtonReadR gives
        /// 05 03 00 0D 00 02, then the CRC. When preAddr is not a number nothing is sent, but the
        /// caller still queues its tag.
        /// </summary>
        private void Serial_SendData(byte code, byte[] data, byte type = 0x03)
        {
            if (int.TryParse(preAddr, out int a))
            {
                // preAddr only gets texts checked to lie between 1 and 255, or addresses taken
                // from the scan list, so the value fits in a byte.
                byte addr = Convert.ToByte(a);
                try
                {
                    byte[] b = new byte[] { addr, type, 0x00, code, 0x00, 0x00, 0x00, 0x00 };
                    b[4] = data[0];
                    b[5] = data[1];
                    b = CRC16.AddCRC(b);
                    Console.WriteLine(BitConverter.ToString(b).Replace("-", " "));
                    serial.Port.Write(b, 0, b.Length);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("发送byte错误：" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Ends a scan without awaiting the stop, enables the buttons again, and selects the first
        /// found address as current. Selecting it raises TextChanged, but preAddr already equals
        /// the text when the debounce tick runs, so no mode-switch frame is sent.
        /// </summary>
        private void StopREadAddr()
        {
            pollingGet485Addr.StopPollingAsync();
            ChangeAllButton(true);
            ButtonStopRead.Enabled = false;
            if (deviceAddrList.Count > 0)
            {
                ComboBoxOldUrl.SelectedIndex = 0;
                preAddr = ComboBoxOldUrl.Text;
            }

        }

        private void ButtonStopRead_Click(object sender, EventArgs e)
        {
            StopREadAddr();
        }

        private void ComboBoxOldUrl_Leave(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Reads two registers starting at 0x0D: the value and the count of decimal places used by
        /// the "0D" case. The field is cleared first, so a request that times out leaves it blank.
        /// </summary>
        private void ButtonReadR_Click(object sender, EventArgs e)
        {
            if (ComboBoxOldUrl.Text.Length == 0)
            {
                MessageBox.Show(LanguageManager.GetString("Form5GetBox_SelectAddr"));
                return;
            }
            RValue.Text = "";
            Serial_SendData(0x0D, new byte[] { 0x00, 0x02 });
            codeList.Add("0D");
            T.Start();
            ChangeAllButton(false);
        }



        /// <summary>
        /// Reads one register at 0x0F; the field stays empty if the request times out.
        /// </summary>
        private void ButtonReadV_Click(object sender, EventArgs e)
        {
            if (ComboBoxOldUrl.Text.Length == 0)
            {
                MessageBox.Show(LanguageManager.GetString("Form5GetBox_SelectAddr"));
                return;
            }
            VValue.Text = "";
            Serial_SendData(0x0F, new byte[] { 0x00, 0x01 });
            codeList.Add("0F");
            T.Start();
            ChangeAllButton(false);
        }

        /// <summary>
        /// 修改全部按钮可点击状态
        /// </summary>
        /// <param name="s"></param>
        private void ChangeAllButton(bool s)
        {
            // Switches every command button together, so no new request can be started from them
            // while one is waiting. ButtonStopRead is left out because the scan code handles it.
            ButtonReadUrls.Enabled = s;
            ButtonReadR.Enabled = s;
            ButtonReadV.Enabled = s;
            ButtonReadRAlarm.Enabled = s;
            ButtonReadInterval.Enabled = s;
            ButtonSetUrl.Enabled = s;
            ButtonReadAlarm.Enabled = s;
            ButtonChange.Enabled = s;
            ButtonRTest.Enabled = s;
        }

        /// <summary>
        /// Reads register 0x13, which is shown raw in RAlarmValue.
        /// </summary>
        private void ButtonReadRAlarm_Click(object sender, EventArgs e)
        {
            if (ComboBoxOldUrl.Text.Length == 0)
            {
                MessageBox.Show(LanguageManager.GetString("Form5GetBox_SelectAddr"));
                return;
            }
            RAlarmValue.Text = "";
            Serial_SendData(0x13, new byte[] { 0x00, 0x01 });
            codeList.Add("13");
            T.Start();
            ChangeAllButton(false);

        }

        /// <summary>
        /// Reads register 0x15, which is shown raw in IntervalValue.
        /// </summary>
        private void ButtonReadInterval_Click(object sender, EventArgs e)
        {
            if (ComboBoxOldUrl.Text.Length == 0)
            {
                MessageBox.Show(LanguageManager.GetString("Form5GetBox_SelectAddr"));
                return;
            }
            IntervalValue.Text = "";
            Serial_SendData(0x15, new byte[] { 0x00, 0x01 });
            codeList.Add("15");
            T.Start();
            ChangeAllButton(false);

        }

        /// <summary>
        /// Reads register 0x0C, the alarm status word.
        /// </summary>
        private void ButtonReadAlarm_Click(object sender, EventArgs e)
        {
            if (ComboBoxOldUrl.Text.Length == 0)
            {
                MessageBox.Show(LanguageManager.GetString("Form5GetBox_SelectAddr"));
                return;
            }
            AlarmValue.Text = "";
            Serial_SendData(0x0C, new byte[] { 0x00, 0x01 });
            codeList.Add("0C");
            T.Start();
            ChangeAllButton(false);

        }

        /// <summary>
        /// Writes 1 to register 0x11. The reply, tagged "1106", only shows a notice and sets no
        /// reading.
        /// </summary>
        private void ButtonRTest_Click(object sender, EventArgs e)
        {
            if (ComboBoxOldUrl.Text.Length == 0)
            {
                MessageBox.Show(LanguageManager.GetString("Form5GetBox_SelectAddr"));
                return;
            }
            Serial_SendData(0x11, new byte[] { 0x00, 0x01 }, 0x06);
            codeList.Add("1106");
            T.Start();
            ChangeAllButton(false);
        }

        /// <summary>
        /// Chooses the measuring mode from the panel now visible: from voltage it writes 1 to
        /// register 0x16 ("1601"), from resistance it writes 2 ("1602"). The panels swap only when
        /// the device replies.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (ComboBoxOldUrl.Text.Length == 0)
            {
                MessageBox.Show(LanguageManager.GetString("Form5GetBox_SelectAddr"));
                return;
            }
            if (Form5PanelV.Visible)
            {

                Serial_SendData(0x16, new byte[] { 0x00, 0x01 }, 0x06);
                codeList.Add("1601");
            }
            else if (Form5PanelR.Visible)
            {
                Serial_SendData(0x16, new byte[] { 0x00, 0x02 }, 0x06);
                codeList.Add("1602");
            }
            T.Start();
            ChangeAllButton(false);
        }


        /// <summary>
        /// Debounces typing: each change stops the previous timer and makes a new one, so typing
        /// "1" and then "2" within a second leads to one check of "12". The tick runs on the UI
        /// thread and checks that the text is an address from 1 to 255.
        /// </summary>
        private void ComboBoxOldUrl_TextChanged(object sender, EventArgs e)
        {
            timer1?.Stop();
            timer1 = new System.Windows.Forms.Timer();
            timer1.Interval = 1000;
            timer1.Tick += (s, ev) =>
            {
                timer1.Stop();
                timer1.Dispose();
                timer1 = null;
                if (int.TryParse(ComboBoxOldUrl.Text, out int result))
                {
                    if (result <= 0)
                    {
                        MessageBox.Show(LanguageManager.GetString("Message_MinAddr"));
                        ComboBoxOldUrl.Text = String.Empty;
                        return;
                    }
                    // Out-of-range input clears the text, which raises TextChanged again and
                    // restarts the debounce; the chosen device and its readings stay as they are.
                    if (result > 255)
                    {
                        MessageBox.Show(LanguageManager.GetString("Message_MaxAddr"));
                        ComboBoxOldUrl.Text = String.Empty;
                        return;
                    }
                    // When the user moves to another address, the first switch-to-resistance write
                    // goes out before preAddr changes, so it reaches the old device. The second
                    // write, sent after the update, reaches the new one. Going from 3 to 7, for
                    // example, the frames go to 3 and then to 7, and all shown readings are
                    // cleared.
                    if (preAddr != string.Empty && preAddr != ComboBoxOldUrl.Text)
                    {
                        Serial_SendData(0x16, new byte[] { 0x00, 0x01 }, 0x06);
                        preAddr = ComboBoxOldUrl.Text;
                        this.Invoke(new MethodInvoker(delegate
                        {
                            Form5PanelV.Visible = false;
                            Form5PanelR.Visible = true;
                            ButtonRTest.Visible = true;
                            RValue.Text = String.Empty;
                            RAlarmValue.Text = String.Empty;
                            AlarmValue.Text = String.Empty;
                            IntervalValue.Text = String.Empty;
                            Form5PanelR.BringToFront();
                            ButtonChange.Text = LanguageManager.GetString("Form5GetBox_ButtonChange_Text");
                        }));
                        Serial_SendData(0x16, new byte[] { 0x00, 0x01 }, 0x06);
                    }
                    // The first address chosen by hand becomes current, and only that device is
                    // switched to resistance mode.
                    if (preAddr == string.Empty)
                    {
                        preAddr = ComboBoxOldUrl.Text;
                        Serial_SendData(0x16, new byte[] { 0x00, 0x01 }, 0x06);
                    }
                }
                else if (ComboBoxOldUrl.Text != "")
                {
                    // Text that is not a number is rejected and cleared. Clearing raises
                    // TextChanged again, and the empty text then does nothing.
                    MessageBox.Show(LanguageManager.GetString("Message_InputError"));
                    ComboBoxOldUrl.Text = String.Empty;
                }

            };
            timer1.Start();


        }



    }
}
