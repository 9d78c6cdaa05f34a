/*
 * Runs a configuration dialog for one site over a shared serial link. On load it polls the device
 * at siteUrl for two registers, and Serial_DataReceived turns each reply into the alarm value,
 * test interval, voltage and resistance shown on the form. The set and test buttons send
 * single-register writes through Serial_sendData, which disables the buttons, awaits the reply,
 * restarts polling and re-enables them. The editType field, set by focus events, keeps polled
 * values from overwriting the box the user is typing in. The set and test buttons start disabled
 * and are first enabled from Serial_DataReceived, so pollingSingle and devicesSingle exist before
 * they can be clicked.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Threading.Tasks;
using FENDARIA;
using System.Threading;
using System.Text;
using System.Linq;

namespace FENDARIA
{
    public partial class Form4 : Form
    {
        /// <summary>
        /// Subscribed in the constructor and unsubscribed in Form4_FormClosing, so replies stop
        /// reaching this form once it closes.
        /// </summary>
        private SerialManager serial;
        /// <summary>
        /// Copied into the name box on load and read back from it on closing.
        /// </summary>
        public string siteName = string.Empty;
        /// <summary>
        /// Device address; -1 means no device, so no polling starts and the set buttons stay
        /// disabled.
        /// </summary>
        public int siteUrl = -1;
        /// <summary>
        /// Holds a single device; index 0 is the target address of every write this form sends.
        /// </summary>
        private List<Device> devicesSingle;
        private PollingManager pollingSingle;
        private int deviceIndex = 0;
        /// <summary>
        /// Both indices are copied from the polling manager on each reply to tell which command the
        /// reply answers.
        /// </summary>
        private int commandIndex = 0;
        /// <summary>
        /// "R" while the alarm box has focus, "T" while the interval box has focus, empty
        /// otherwise.
        /// </summary>
        private string editType = "";
        private int controlModeFlag = -1;
        public Dictionary<Byte, long> testOffset = new Dictionary<byte, long>();
        public Form4(SerialManager serial)
        {
            InitializeComponent();
            InitializeLanguage();
            this.serial = serial;
            // Replies can arrive before Load runs; the handler ignores them until pollingSingle
            // exists and is running.
            serial.DataReceived += Serial_DataReceived;
        }

        private void InitializeLanguage()
        {
            string currentLanguage = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
            LanguageManager.SetLanguage(currentLanguage);
            LanguageManager.ApplyLanguageToForm(this);
        }

        private void Form4_Load(object sender, EventArgs e)
        {
            SiteName.Text = siteName;
            // With no address, nothing is polled and Serial_sendData is never reachable, because
            // its buttons stay disabled.
            if (siteUrl == -1)
            {
                ButtonSetRAlarm.Enabled = false;
            }
            else
            {
                textBox1.Text = siteUrl.ToString();
                if (!serial.IsOpen)
                {
                    MessageBox.Show(LanguageManager.GetString("Message_PortColse"));
                    return;
                }
                // Both registers are polled in turn; Serial_DataReceived matches each reply to its
                // command through the manager's current indices.
                devicesSingle = new List<Device>();
                var siteSelect = new Device((byte)siteUrl)
                {
                    Commands = new List<DeviceCommand>
                    {
                        new DeviceCommand("电压及页面", 0x0F, 1000),  //寄存器：0x0F，名称：电压及页面
                        new DeviceCommand("电阻及报警值", 0x0C, 1000),  //寄存器：0x0C，名称：电阻及报警值
                    }
                };
                devicesSingle.Add(siteSelect);
                pollingSingle = new PollingManager(serial, devicesSingle);
                pollingSingle.StartPolling();
            }
        }

        // 处理接收到的串口数据
        private void Serial_DataReceived(byte[] response)
        {
            // Replies arriving after the form is closed or before its handle exists are dropped,
            // since BeginInvoke needs a handle.
            if (this.IsDisposed || !this.IsHandleCreated) return;
            if (this.InvokeRequired)
            {
                // The disposal check is repeated because the form may close between queuing this
                // call and running it.
                this.BeginInvoke(new Action(() => {
                    if (!this.IsDisposed) Serial_DataReceived(response);

                }));
                return;
            }

            if (pollingSingle?.IsRunning == true)
            {
                string hexReceived = BitConverter.ToString(response).Replace("-", " ");
                Console.WriteLine("接收数据内容：" + hexReceived);

                deviceIndex = pollingSingle.CurrentDeviceIndex;
                if (deviceIndex < 0 || deviceIndex >= devicesSingle.Count)
                {
                    return;
                }

                commandIndex = pollingSingle.CurrentCommandIndex;
                if (commandIndex < 0 || commandIndex >= devicesSingle[deviceIndex].Commands.Count) return;
                
                // The bar's Maximum is 2: the first reply sets it to 1, the second to 2, and the
                // next reply hides it and enables the buttons for the first time.
                if (progressBar1.Value < 2)
                {
                    progressBar1.Value = commandIndex + 1;
                }
                else
                {
                    if (progressBar1.Visible)
                    {
                        progressBar1.Visible = false;
                        ChangeButtonStatus(true);
                    }
                }

                // 使用独立解析器验证响应
                if (ModbusResponseParser.TryParseResponse(response, out byte address, out byte[] validData))
                {
                    // An address of 0 with null data marks an exception reply from the parser; it
                    // is logged and dropped.
                    if (address == 0x00 && validData == null)
                    {
                        // === 异常响应处理 ===
                        Console.WriteLine("解析异常");
                        return;
                    }
                    // === 正常数据解析 ===
                    int dataWordCount = validData.Length / 2;
                    // Words are read from response itself starting at byte 3, after address,
                    // function code and byte count, high byte first; e.g. 6 valid bytes give 3
                    // words from response[3..8].
                    ushort[] dataWords = new ushort[dataWordCount];
                    for (int i = 0; i < dataWordCount; i++)
                    {
                        int byteIndex = 3 + i * 2;
                        dataWords[i] = (ushort)((response[byteIndex] << 8) | response[byteIndex + 1]);
                    }

                    string commandName = devicesSingle[deviceIndex].Commands[commandIndex].Name;
                    byte register = devicesSingle[deviceIndex].Commands[commandIndex].Register;
                    Console.WriteLine($"地址: {address:X2}, 寄存器: {register:X2} ({commandName}), 数据字(共{dataWordCount}个): {string.Join(", ", dataWords)}");

                    switch (register)
                    {
                        // The 0x0F reply must carry 8 words: word 4 is shown as the alarm value,
                        // word 6 as the interval, word 7 as the mode and word 0 as the voltage.
                        case 0x0F:
                            if (dataWordCount == 8)
                            {
                                // Skipped while the user edits this box, so polling does not
                                // overwrite their typing.
                                if (RAlarmValue.Value != dataWords[4] && editType != "R") 
                                { 
                                    // NumericUpDown throws when Value exceeds Maximum, so device
                                    // values above 2000 (or 999 for the interval) are clamped.
                                    if(dataWords[4] > 2000)
                                    {
                                        RAlarmValue.Value = 2000;
                                    }
                                    else
                                    {
                                        RAlarmValue.Value = dataWords[4];
                                    }
                                    
                                }
                                if (IntervalValue.Value != dataWords[6] && editType != "T") 
                                { 
                                    if(dataWords[6] > 999)
                                    {
                                        IntervalValue.Value = 999;
                                    }
                                    else
                                    {
                                        IntervalValue.Value = dataWords[6];
                                    }
                                    
                                }
                                // Mode 2 is treated as voltage mode: the voltage is shown, the
                                // resistance test is locked and the switch button offers the way
                                // back.
                                if (dataWords[7] == 2) 
                                {
                                    TestVValue.Text = dataWords[0].ToString();
                                    ButtonStartTest.Enabled = false;
                                    ButtonSwitchV.Text = LanguageManager.GetString("Form4SiteTest_ButtonSwitchV_Over");
                                }
                               
                            }
                            break;
                        case 0x0C:
                            if (dataWordCount == 3)
                            {
                                // Word 2 is the number of decimals; e.g. words 1234 and 2 give
                                // 12.34, shown as "12.34Ω".
                                double resistance = dataWords[1] / Math.Pow(10, dataWords[2]);
                                // Values of 10000 or more are shown as "OL" instead of a number.
                                string resistanceStr = resistance >= 10000 ? "OL" : $"{resistance.ToString($"F{dataWords[2]}")}Ω";
                                if (TestRValue.Text != resistanceStr) 
                                {
                                    TestRValue.Text = resistanceStr;
                                }
                            }
                            break;
                    }
                }
            }
        }


        // 关闭窗口
        private void Form4_FormClosing(object sender, FormClosingEventArgs e)
        {
            // 先停轮询，关闭指令不会和轮询帧交错
            pollingSingle?.StopPolling();
            if (serial.IsOpen && devicesSingle != null)
            {
                // A write frame (Modbus function 0x06) to register 0x16 of the polled device,
                // finished with a CRC by CRC16.AddCRC.
                byte[] cmdSwitch_close = new byte[] { devicesSingle[0].Address, 0x06, 0x00, 0x16, 0x00, 0x01, 0x00, 0x00 };
                cmdSwitch_close = CRC16.AddCRC(cmdSwitch_close);
                serial.Port.Write(cmdSwitch_close, 0, cmdSwitch_close.Length);
            }
            // Unsubscribing here stops later replies from touching controls that are being torn
            // down.
            serial.DataReceived -= Serial_DataReceived;
            
            siteName = SiteName.Text;
            Application.DoEvents();

            // The one-second timer calls Close again on the UI thread after the frame above has
            // been written.
            var timer = new System.Windows.Forms.Timer();
            timer.Interval = 1000;
            timer.Tick += (s, ev) => {
                timer.Stop();
                timer.Dispose();
                timer = null;
                Close();
            };
            timer.Start();
        }

        private void RAlarmValue_Enter(object sender, EventArgs e)
        {
            editType = "R";
        }
        private void RAlarmValue_Leave(object sender, EventArgs e)
        {
            editType = "";
        }
        private void IntervalValue_Enter(object sender, EventArgs e)
        {
            editType = "T";
        }
        private void IntervalValue_Leave(object sender, EventArgs e)
        {
            editType = "";
        }
        /// <summary>
        /// Each click starts a write; the buttons stay disabled until the reply is handled and
        /// polling restarts, so writes cannot overlap.
        /// </summary>
        private async void  Serial_sendData(byte code, byte[] data, bool isSet = true, int timeoutMs = 1000)
        {
            ChangeButtonStatus(false);
            if (isSet)
            {
                // Sent with function code 0x06 to the single polled device; result is false when
                // no valid answer arrives within timeoutMs.
                bool result = await pollingSingle.SendSettingCommandAsync(devicesSingle[0].Address, code, data, 0x06, timeoutMs);
                if (result)
                {
                    switch(code) 
                    {
                        case 0x16:
                            // data[1] 0x02 requests voltage mode and 0x01 resistance mode; the
                            // button text set here is what ButtonSwitchV_Click reads next time.
                            if(data[1] == 0x02)
                            {
                                Utils.ShowNonBlockingMessage(LanguageManager.GetString("Form4_Message_SwitchToV"), 3000);
                                ButtonSwitchV.Text = LanguageManager.GetString("Form4SiteTest_ButtonSwitchV_Over");
                            }
                            else if(data[1] == 0x01)
                            {
                                Utils.ShowNonBlockingMessage(LanguageManager.GetString("Form4_Message_SwitchToR"), 3000);
                                ButtonSwitchV.Text = LanguageManager.GetString("Form4SiteTest_ButtonSwitchV_Text");
                            }
                            break;
                        case 0x11:
                            Utils.ShowNonBlockingMessage(LanguageManager.GetString("Form4_StartSuccess"), 3000);
                            // Starts a 30-second countdown; the buttons stay disabled until it
                            // reaches 0, about 31 ticks later, when the label is cleared.
                            TestTimeLabel.Text = "30";
                            var timer = new System.Windows.Forms.Timer() { Interval = 1000, Enabled = false };
                            timer.Tick += (s, r) => {
                                if (Convert.ToInt32(TestTimeLabel.Text) == 0)
                                {
                                    TestTimeLabel.Text = "";
                                    ChangeButtonStatus(true);
                                    timer.Stop();
                                    timer.Dispose();
                                    timer = null;
                                }
                                else
                                {
                                    TestTimeLabel.Text = (Convert.ToInt32(TestTimeLabel.Text) - 1).ToString();
                                }
                            };
                            timer.Start();
                            break;
                        default:
                            MessageBox.Show(LanguageManager.GetString("Message_EditSuccess"));
                            break;
                    }

                }
                else
                {
                    if (code == 0x11)
                    {
                        MessageBox.Show(LanguageManager.GetString("Form4_StartFail"));
                    }
                    else if(code == 0x16)
                    {
                        Utils.ShowNonBlockingMessage(LanguageManager.GetString("Message_NoResponse"), 3000);
                    }
                    else
                    {
                        MessageBox.Show(LanguageManager.GetString("Message_EditFail"));
                    }
                            
                }
            }

            // Polling is restarted whether or not the write succeeded.
            pollingSingle.StartPolling();
            await Task.Delay(2000);
            // A non-empty countdown label means a test is running, so the buttons are left for the
            // countdown timer to re-enable.
            if(TestTimeLabel.Text == "") { ChangeButtonStatus(true); }
            // Re-applies the voltage-mode lock that ChangeButtonStatus(true) just lifted.
            if (ButtonSwitchV.Text == LanguageManager.GetString("Form4SiteTest_ButtonSwitchV_Over")) { ButtonStartTest.Enabled = false; }
            

        }
        
        // 设置报警值
        private void ButtonSetRAlarm_Click(object sender, EventArgs e)
        {
            // The box's Maximum of 2000 bounds the value passed to Utils.decimalToUshortBytes.
            decimal R_decimalValue = RAlarmValue.Value;
            byte[] data = Utils.decimalToUshortBytes(R_decimalValue);
            Serial_sendData(0x13, data);
        }

        private void ChangeButtonStatus(bool s)
        {
            ButtonSetRAlarm.Enabled = s;
            ButtonSetInterval.Enabled = s;
            ButtonStartTest.Enabled = s;
            Form4ButtonExit.Enabled = s;
            Form4ButtonSave.Enabled = s;
            ButtonSwitchV.Enabled = s;
            ButtonHistory.Enabled = s;
        }

        private void ButtonHistory_Click(object sender, EventArgs e)
        {
            // Polling pauses while the history dialog is open and resumes once it closes, whatever
            // its result.
            pollingSingle?.StopPolling();
            using (var historyForm = new FormHistory((byte)siteUrl))
            {
                var result = historyForm.ShowDialog();
                pollingSingle?.StartPolling();
            }
        }

        private void ButtonSetInterval_Click(object sender, EventArgs e)
        {
            decimal T_decimalValue = IntervalValue.Value;
            byte[] data = Utils.decimalToUshortBytes(T_decimalValue);
            Serial_sendData(0x15, data);
        }

        private void ButtonStartTest_Click(object sender, EventArgs e)
        {
            Serial_sendData(0x11, new byte[] {0x00, 0x01});
        }

        private void ButtonSwitchV_Click(object sender, EventArgs e)
        {
            // The button's current text decides the mode to request, so a text that matches
            // neither resource string sends nothing.
            if (ButtonSwitchV.Text == LanguageManager.GetString("Form4SiteTest_ButtonSwitchV_Text"))
            {
                Serial_sendData(0x16, new byte[] { 0x00, 0x02 });
            }
            else if(ButtonSwitchV.Text == LanguageManager.GetString("Form4SiteTest_ButtonSwitchV_Over"))
            {
                Serial_sendData(0x16, new byte[] { 0x00, 0x01 });
            }
        }
    }
}
