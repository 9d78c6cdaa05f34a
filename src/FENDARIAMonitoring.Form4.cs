/*
 * Provides a per-device configuration dialog that polls one device over a shared serial link and
 * lets the user change its settings. On load, a single-device poller is built from siteUrl and
 * started. Each response comes in through Serial_DataReceived, which marshals onto the UI thread
 * and decodes a 12-register reply to register 1 into the alarm, line-resistance, mode and
 * temperature fields. Serial_sendData sends settings and self-check commands, then restarts
 * polling and re-enables the controls. editType and controlModeFlag are shared between the poll
 * handler and the input handlers, so the poll does not overwrite a field the user is editing and
 * does not echo a mode change back to the device.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FENDARIA
{
    public class Form4 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shared port handed in by the opener; this form subscribes to its DataReceived event and
        /// unsubscribes on closing.
        /// </summary>
        private SerialManager serial;
        /// <summary>
        /// Holds exactly one Device built from siteUrl; Serial_sendData addresses element 0 of it.
        /// </summary>
        private List<Device> devicesSingle;
        /// <summary>
        /// Stays null when siteUrl is -1 or the port was closed at load, so every use below is
        /// guarded with ?. or reached only through controls left disabled.
        /// </summary>
        private PollingManager pollingSingle;
        /// <summary>
        /// Filled by the opener before showing the form, and written back from the name box on
        /// closing so the opener can read the edited name.
        /// </summary>
        public string siteName = string.Empty;
        /// <summary>
        /// -1 means no device address, which leaves the command buttons disabled and starts no
        /// polling.
        /// </summary>
        public int siteUrl = -1;
        private System.Windows.Forms.GroupBox Form4SiteProp;
        private System.Windows.Forms.TextBox SiteName;
        private System.Windows.Forms.Label LabelSiteName;
        private System.Windows.Forms.GroupBox Form4SiteValue;
        private System.Windows.Forms.NumericUpDown IAlarmValue;
        private System.Windows.Forms.NumericUpDown RAlarmValue;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label LabelIAlarmValue;
        private System.Windows.Forms.GroupBox Form4SiteMode;
        private System.Windows.Forms.Label LabelRAlarmValue;
        private System.Windows.Forms.GroupBox Form4SiteSelfCheck;
        private System.Windows.Forms.Button Button36R;
        private System.Windows.Forms.Button Button5Dot1R;
        private System.Windows.Forms.RadioButton RadioRealMode;
        private System.Windows.Forms.RadioButton RadioControlMode;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.NumericUpDown LineRValue;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label LabelLineRValue;
        /// <summary>
        /// Copied from the poller on each response to find out which device and command the reply
        /// answers.
        /// </summary>
        private int deviceIndex = 0;
        private int commandIndex = 0;
        private System.Windows.Forms.GroupBox Form4SiteInfo;
        private System.Windows.Forms.Label LabelDTValue;
        private System.Windows.Forms.TextBox textBox1;
        /// <summary>
        /// -1 until a mode radio first becomes checked, which comes from the poll reflecting the
        /// device state; that first check only records 0 or 1 so the displayed mode is not sent
        /// back to the device.
        /// </summary>
        private int controlModeFlag = -1;
        private System.Windows.Forms.Label LabelSiteUrl;
        /// <summary>
        /// "R", "I" or "LR" while the matching input has focus; the poll handler skips that field
        /// so it does not overwrite what the user is typing.
        /// </summary>
        private string editType = "";
        private System.Windows.Forms.Button ButtonSetIAlarm;
        private System.Windows.Forms.Button ButtonSetRAlarm;
        private System.Windows.Forms.Button ButtonSetLineR;
        private System.Windows.Forms.TextBox DTValue;
        private System.Windows.Forms.Label LabelDTUnit;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Button ButtonHistory;
        private System.Windows.Forms.Timer timeCheck; // 自检结果读取的延时

        /// <summary>
        /// Subscribes to the port right away, but responses are dropped until Form4_Load has
        /// started pollingSingle.
        /// </summary>
        public Form4(SerialManager serial)
        {
            InitializeComponent();
            InitializeLanguage();          
            this.serial = serial;
            serial.DataReceived += Serial_DataReceived;
        }
        #region 初始化表单
        private void InitializeLanguage()
        {

            string currentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
            LanguageManager.SetLanguage(currentCulture);
            LanguageManager.ApplyLanguageToForm(this);
        }



        /// <summary>
        /// With no address, the command buttons are disabled and no poller is created. With a
        /// closed port, a message is shown and the method returns, so the buttons keep their
        /// designer-disabled state.
        /// </summary>
        private void Form4_Load(object sender, EventArgs e)
        {
            SiteName.Text = siteName;
            if (siteUrl == -1)
            {
                Button5Dot1R.Enabled = false;
                Button36R.Enabled = false;
                ButtonSetRAlarm.Enabled = false;
                ButtonSetLineR.Enabled = false;
                ButtonSetIAlarm.Enabled = false;
                ButtonHistory.Enabled = false;

            }
            else
            {
                textBox1.Text = siteUrl.ToString();

                if (!serial.IsOpen)
                {
                    System.Windows.Forms.MessageBox.Show(LanguageManager.GetString("Message_PortColse"));
                    return;
                }

                devicesSingle = new List<Device>();
                // The int address is cast to byte for the Device.
                Device device = new Device((byte)siteUrl);
                devicesSingle.Add(device);
                pollingSingle = new PollingManager(serial, devicesSingle);
                pollingSingle.StartPolling();
            }
        }
        #endregion
        #region 事件处理
        /// <summary>
        /// Can be raised off the UI thread; it re-posts itself through BeginInvoke and re-checks
        /// IsDisposed, because the form may close between posting and running.
        /// </summary>
        private void Serial_DataReceived(byte[] response)
        {

            if (this.IsDisposed || !this.IsHandleCreated) return;
            // 检测跨线程操作
            if (this.InvokeRequired)
            {


                // 异步调用目标方法，传递参数
                this.BeginInvoke(new Action(() =>
                {
                    if (!this.IsDisposed)
                    {
                        Serial_DataReceived(response);
                    }
                }));
                return;
            }
            // Responses that arrive while polling is stopped, for example while the history dialog
            // is open, are ignored.
            if (!(pollingSingle?.IsRunning ?? false)) { return; }

            string hex = BitConverter.ToString(response).Replace("-", " ");
            Console.WriteLine("接收数据内容：" + hex);
            deviceIndex = pollingSingle.CurrentDeviceIndex;
            if (deviceIndex < 0 || deviceIndex >= devicesSingle.Count)
            {
                return;
            }
            commandIndex = pollingSingle.CurrentCommandIndex;

            if (commandIndex < 0 || commandIndex >= devicesSingle[deviceIndex].Commands.Count) { return; }
            // progressBar1.Maximum is 1, so the first valid response fills the bar (command 0
            // gives Value 1). The next response hides the bar and enables the controls, so nothing
            // can be pressed until the device has answered twice.
            if (progressBar1.Value < 1)
            {
                progressBar1.Value = commandIndex + 1;
            }
            else if(progressBar1.Visible == true)
            {
                progressBar1.Visible = false;
                ChangeButtonStatus(true);
            }

            if (ModbusResponseParser.TryParseResponse(response, out byte address, out byte[] data))
            {
                // The parse result is rejected only when both address is 0 and data is null.
                if(address == 0 &&data==null)
                {
                    Console.WriteLine("解析异常");
                    return;
                }
                // The count is worked out from the payload length; for example, 24 data bytes give
                // 12 registers.
                int registerCount = data.Length / 2; // 每个寄存器2字节


                ushort[] registerValues = new ushort[registerCount];

                for (int regIndex = 0; regIndex < registerCount; regIndex++)
                {
                    // Values are read from the raw response, not from data. Each register is
                    // big-endian, so bytes 0x01 0xF4 give 500.
                    int byteIndex = 3 + regIndex * 2; // 3: 地址(1)+功能码(1)+字节数(1)
                    registerValues[regIndex] = (ushort)((response[byteIndex] << 8) | response[byteIndex + 1]);
                }

                string commandName = devicesSingle[deviceIndex].Commands[commandIndex].Name;
                byte register = devicesSingle[deviceIndex].Commands[commandIndex].Register;
                Console.WriteLine($"地址: {address:X2}, 寄存器: {register:X2} ({commandName}), 数据字(共{registerCount}个): {string.Join(", ", registerValues)}");
                // Only a 12-register answer to register 1 updates the form; other replies are only
                // logged.
                if (registerCount == 12)
                {
                    switch (register)
                    {
                        case 1:
                            // The control's Maximum is 500, so a larger device value is clamped to
                            // 500 instead of being assigned outright.
                            if (RAlarmValue.Value != registerValues[2] && editType != "R")
                            {
                                if (registerValues[2] > 500)
                                {
                                    RAlarmValue.Value = 500;
                                }
                                else
                                {
                                    RAlarmValue.Value = registerValues[2];
                                }
                            }
                            // Register 4 selects the mode: 0 checks the real-time radio and 1 the
                            // control radio. Any other value leaves both as they are. Checking a
                            // radio fires its CheckedChanged handler.
                            if (registerValues[4] == 0 && RadioRealMode.Checked == false)
                            {
                                RadioRealMode.Checked = true;
                            }
                            else if (registerValues[4] == 1 && RadioControlMode.Checked == false)
                            {
                                RadioControlMode.Checked = true;
                            }
                            if (LineRValue.Value != registerValues[5] && editType != "LR")
                            {
                                // The line resistance is stored in tenths, so 57 shows as 5.7;
                                // ButtonSetLineR_Click multiplies by ten on the way back.
                                LineRValue.Value = (decimal)(registerValues[5] / 10.0);
                            }
                            if (IAlarmValue.Value != registerValues[8] && editType != "I")
                            {
                                IAlarmValue.Value = registerValues[8];
                            }
                            string tempValue = "";
                            // Values above 1000 mean a negative temperature in tenths: 1253 shows
                            // as "-25.3" and 253 as "25.3".
                            if(registerValues[11] >1000)
                                tempValue = "-"+((registerValues[11] -1000)/10.0).ToString("0.0");
                            else
                                tempValue = (registerValues[11] / 10.0).ToString("0.0");
                            // Writing only on change avoids resetting the text box on every poll.
                            if (DTValue.Text != tempValue)
                            {
                                DTValue.Text = tempValue;
                            }
                            break;
                        default:
                            break;
                    }



                }


            }
        }
      
        
        /// <summary>
        /// Unsubscribing first keeps later port events off the closing form. Disposing timeCheck
        /// stops a pending self-check read-back. DoEvents then pumps queued messages before the
        /// form goes away.
        /// </summary>
        private void Form4_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            siteName = SiteName.Text;
            serial.DataReceived -= Serial_DataReceived;
            timeCheck?.Dispose(); // 自检等待中关闭：不再读取自检结果
            pollingSingle?.StopPollingAsync();
            System.Windows.Forms.Application.DoEvents();
        }
        /// <summary>
        /// After the first, poll-driven check, a user selection sends command 0x05 with value
        /// 0x0001.
        /// </summary>
        private void RadioControlMode_CheckedChanged(object sender, EventArgs e)
        {
            if (RadioControlMode.Checked)
            {
                if (controlModeFlag == -1)
                {
                    controlModeFlag = 1;
                }
                else
                    Serial_sendData(0x05, new byte[] { 0x00, 0x01 });
            }
        }

        /// <summary>
        /// After the first check, a user selection sends command 0x05 with value 0x0000.
        /// </summary>
        private void RadioRealMode_CheckedChanged(object sender, EventArgs e)
        {
            if (RadioRealMode.Checked)
            {
                if (controlModeFlag == -1)
                {
                    controlModeFlag = 0;
                }
                else
                    Serial_sendData(0x05, new byte[] { 0x00, 0x00 });
            }
        }
        private void RAlarmValue_Enter(object sender, EventArgs e)
        {
            editType = "R";
        }
        private void IAlarmValue_Enter(object sender, EventArgs e)
        {
            editType = "I";
        }

        private void LineRValue_Enter(object sender, EventArgs e)
        {
            editType = "LR";
        }
        private void RAlarmValue_Leave(object sender, EventArgs e)
        {
            editType = "";
        }
        private void IAlarmValue_Leave(object sender, EventArgs e)
        {
            editType = "";
        }
        private void LineRValue_Leave(object sender, EventArgs e)
        {
            editType = "";
        }
        #endregion
        #region Serial_sendData
        /// <summary>
        /// async void: callers do not wait, so the controls are disabled at once and stay off until
        /// the end of this method, or until the timed read-back has finished for self-checks. isSet
        /// chooses between the setting send (passing 6) and the result read-back (passing 3).
        /// </summary>
        private async void Serial_sendData(byte code, byte[] data, bool isSet = true, int timeoutMs = 1000)
        {
           
            ChangeButtonStatus(false);
            if (isSet)
            {
                bool result = await pollingSingle.SendSettingCommandAsync(devicesSingle[0].Address, code, data, 6, timeoutMs);
                if (result)
                {
                    // A self-check needs device time before its result can be read. A one-shot 3 s
                    // timer calls this method again with isSet false, and the early return leaves
                    // polling and re-enabling to that second call.
                    if (code == 0x0A || code == 0x0B)
                    {
                        Utils.ShowNonBlockingMessage(LanguageManager.GetString("Form4_Checking"), 3000);

                        timeCheck = new System.Windows.Forms.Timer { Interval = 3000, Enabled = false };
                        timeCheck.Tick += (s, e) =>
                        {
                            Serial_sendData(code, data, false);
                            timeCheck.Stop();

                        };
                        timeCheck.Start();
                        return;
                    }
                    System.Windows.Forms.MessageBox.Show(LanguageManager.GetString("Message_EditSuccess"));

                }
                else
                {
                    // After a failed mode write the flag goes back to -1, so the next poll-driven
                    // radio change is recorded again rather than sent.
                    if (code == 0X05)
                        controlModeFlag = -1;
                    if(code == 0x0A || code == 0x0B)
                    {
                        System.Windows.Forms.MessageBox.Show(LanguageManager.GetString("Form4_CheckFail"));
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(LanguageManager.GetString("Message_EditFail"));
                    }
                    
                }
            }
            else
            {
                // Read-back path, reached only from the self-check timer; the result picks the
                // pass or fail message for 0x0A or 0x0B.
                bool result = await pollingSingle.SendSettingCommandAsync(devicesSingle[0].Address, code, data, 3, timeoutMs);
                if (result)
                {                   

                    switch (code)
                    {
                        case 0X0A:
                            System.Windows.Forms.MessageBox.Show(LanguageManager.GetString("Form4_SelfCheck_5Dot1RTrue"));
                            break;
                        case 0X0B:
                            System.Windows.Forms.MessageBox.Show(LanguageManager.GetString("Form4_SelfCheck_36RTrue"));
                            break;
                        default:
                            break;
                    }
                  
                }
                else
                {
                    switch (code)
                    {
                        case 0X0A:
                            System.Windows.Forms.MessageBox.Show(LanguageManager.GetString("Form4_SelfCheck_5Dot1RFalse"));
                            break;
                        case 0X0B:
                            System.Windows.Forms.MessageBox.Show(LanguageManager.GetString("Form4_SelfCheck_36RFalse"));
                            break;
                        default:
                            break;
                    }
                }
            }
            
            // A form closed while the command was pending has stopped polling; it stays stopped.
            if (this.IsDisposed || !this.Visible) return;
            // Buttons come back 2 s after polling restarts, which spaces out the user's next
            // command.
            pollingSingle.StartPolling();

            await Task.Delay(2000);
            ChangeButtonStatus(true);
        }
        #endregion
        #region 按钮事件
        /// <summary>
        /// The resistance alarm goes out as command 0x03, converted to two bytes by
        /// Utils.decimalToUshortBytes.
        /// </summary>
        private void ButtonSetRAlarm_Click(object sender, EventArgs e)
        {
            decimal result = RAlarmValue.Value;
            byte[] data = Utils.decimalToUshortBytes(result);
            Serial_sendData(0X03, data, true);
        }

        /// <summary>
        /// The current alarm goes out as command 0x09.
        /// </summary>
        private void ButtonSetIAlarm_Click(object sender, EventArgs e)
        {
            decimal result = IAlarmValue.Value;
            byte[] data = Utils.decimalToUshortBytes(result);
            Serial_sendData(0X09, data, true);
        }

        /// <summary>
        /// Scaled by ten to match the tenths the device reports, so 5.7 becomes 57 and is sent as
        /// command 0x06.
        /// </summary>
        private void ButtonSetLineR_Click(object sender, EventArgs e)
        {
            decimal result = LineRValue.Value * 10;
            byte[] data = Utils.decimalToUshortBytes(result);
            Serial_sendData(0X06, data, true);
        }

        /// <summary>
        /// Self-checks use a 3000 ms timeout instead of the 1000 ms default; 0x0A is the 5.1 Ω
        /// check.
        /// </summary>
        private void Button5Dot1R_Click(object sender, EventArgs e)
        {

            byte[] data = new byte[] { 0X00, 0x01 };
            Serial_sendData(0X0A, data, true, 3000);
        }

        /// <summary>
        /// 0x0B is the 36 Ω check, sent with the same data and timeout.
        /// </summary>
        private void Button36R_Click(object sender, EventArgs e)
        {
            byte[] data = new byte[] { 0X00, 0x01 };
            Serial_sendData(0X0B, data, true, 3000);

        }
        #endregion
        #region ChangeButtonStatus
        /// <summary>
        /// Switches all command inputs together, the radios included, so no second command starts
        /// while one is pending.
        /// </summary>
        private void ChangeButtonStatus(bool s)
        {
            Button5Dot1R.Enabled = s;
            Button36R.Enabled = s;
            ButtonSetRAlarm.Enabled = s;
            ButtonSetIAlarm.Enabled = s;
            ButtonSetLineR.Enabled = s;
            RadioRealMode.Enabled = s;
            RadioControlMode.Enabled = s;
            ButtonHistory.Enabled = s;
        }
        #endregion
        #region ButtonHistory
        /// <summary>
        /// Polling stops while the modal history dialog for the same address is open, and restarts
        /// once it closes.
        /// </summary>
        private void ButtonHistory_Click(object sender, EventArgs e)
        {
            pollingSingle?.StopPolling();
            using (FormHistory historyForm = new FormHistory((byte)siteUrl))
            {

                historyForm.ShowDialog();


                pollingSingle?.StartPolling();
            }
        }
        #endregion





        #region 表单初始化-代码生成
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Designer layout. The limits set here match the parser: progressBar1.Maximum of 1 drives
        /// the two-response startup, RAlarmValue's maximum of 500 matches the clamp, and
        /// LineRValue's one decimal place matches the tenths scaling.
        /// </summary>
        private void InitializeComponent()
        {
            this.Form4SiteProp = new System.Windows.Forms.GroupBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.LabelSiteUrl = new System.Windows.Forms.Label();
            this.SiteName = new System.Windows.Forms.TextBox();
            this.LabelSiteName = new System.Windows.Forms.Label();
            this.Form4SiteValue = new System.Windows.Forms.GroupBox();
            this.ButtonSetLineR = new System.Windows.Forms.Button();
            this.ButtonSetIAlarm = new System.Windows.Forms.Button();
            this.ButtonSetRAlarm = new System.Windows.Forms.Button();
            this.LineRValue = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.LabelLineRValue = new System.Windows.Forms.Label();
            this.IAlarmValue = new System.Windows.Forms.NumericUpDown();
            this.RAlarmValue = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.LabelIAlarmValue = new System.Windows.Forms.Label();
            this.LabelRAlarmValue = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.Form4SiteMode = new System.Windows.Forms.GroupBox();
            this.RadioControlMode = new System.Windows.Forms.RadioButton();
            this.RadioRealMode = new System.Windows.Forms.RadioButton();
            this.Form4SiteSelfCheck = new System.Windows.Forms.GroupBox();
            this.Button36R = new System.Windows.Forms.Button();
            this.Button5Dot1R = new System.Windows.Forms.Button();
            this.Form4SiteInfo = new System.Windows.Forms.GroupBox();
            this.ButtonHistory = new System.Windows.Forms.Button();
            this.DTValue = new System.Windows.Forms.TextBox();
            this.LabelDTUnit = new System.Windows.Forms.Label();
            this.LabelDTValue = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.Form4SiteProp.SuspendLayout();
            this.Form4SiteValue.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LineRValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IAlarmValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RAlarmValue)).BeginInit();
            this.Form4SiteMode.SuspendLayout();
            this.Form4SiteSelfCheck.SuspendLayout();
            this.Form4SiteInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // Form4SiteProp
            // 
            this.Form4SiteProp.Controls.Add(this.textBox1);
            this.Form4SiteProp.Controls.Add(this.LabelSiteUrl);
            this.Form4SiteProp.Controls.Add(this.SiteName);
            this.Form4SiteProp.Controls.Add(this.LabelSiteName);
            this.Form4SiteProp.Font = new System.Drawing.Font("黑体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Form4SiteProp.Location = new System.Drawing.Point(44, 75);
            this.Form4SiteProp.Margin = new System.Windows.Forms.Padding(4);
            this.Form4SiteProp.Name = "Form4SiteProp";
            this.Form4SiteProp.Padding = new System.Windows.Forms.Padding(4);
            this.Form4SiteProp.Size = new System.Drawing.Size(261, 161);
            this.Form4SiteProp.TabIndex = 0;
            this.Form4SiteProp.TabStop = false;
            this.Form4SiteProp.Text = "测点属性设置";
            // 
            // textBox1
            // 
            this.textBox1.BackColor = System.Drawing.SystemColors.Control;
            this.textBox1.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBox1.Location = new System.Drawing.Point(99, 100);
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(105, 26);
            this.textBox1.TabIndex = 10;
            this.textBox1.Text = "1";
            // 
            // LabelSiteUrl
            // 
            this.LabelSiteUrl.AutoSize = true;
            this.LabelSiteUrl.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.LabelSiteUrl.Location = new System.Drawing.Point(20, 105);
            this.LabelSiteUrl.Name = "LabelSiteUrl";
            this.LabelSiteUrl.Size = new System.Drawing.Size(71, 16);
            this.LabelSiteUrl.TabIndex = 8;
            this.LabelSiteUrl.Text = "测点地址";
            // 
            // SiteName
            // 
            this.SiteName.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.SiteName.Location = new System.Drawing.Point(99, 45);
            this.SiteName.Name = "SiteName";
            this.SiteName.Size = new System.Drawing.Size(137, 26);
            this.SiteName.TabIndex = 1;
            // 
            // LabelSiteName
            // 
            this.LabelSiteName.AutoSize = true;
            this.LabelSiteName.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.LabelSiteName.Location = new System.Drawing.Point(20, 50);
            this.LabelSiteName.Name = "LabelSiteName";
            this.LabelSiteName.Size = new System.Drawing.Size(71, 16);
            this.LabelSiteName.TabIndex = 0;
            this.LabelSiteName.Text = "测点名称";
            // 
            // Form4SiteValue
            // 
            this.Form4SiteValue.Controls.Add(this.ButtonSetLineR);
            this.Form4SiteValue.Controls.Add(this.ButtonSetIAlarm);
            this.Form4SiteValue.Controls.Add(this.ButtonSetRAlarm);
            this.Form4SiteValue.Controls.Add(this.LineRValue);
            this.Form4SiteValue.Controls.Add(this.label10);
            this.Form4SiteValue.Controls.Add(this.LabelLineRValue);
            this.Form4SiteValue.Controls.Add(this.IAlarmValue);
            this.Form4SiteValue.Controls.Add(this.RAlarmValue);
            this.Form4SiteValue.Controls.Add(this.label6);
            this.Form4SiteValue.Controls.Add(this.label5);
            this.Form4SiteValue.Controls.Add(this.LabelIAlarmValue);
            this.Form4SiteValue.Controls.Add(this.LabelRAlarmValue);
            this.Form4SiteValue.Font = new System.Drawing.Font("黑体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Form4SiteValue.Location = new System.Drawing.Point(325, 75);
            this.Form4SiteValue.Margin = new System.Windows.Forms.Padding(4);
            this.Form4SiteValue.Name = "Form4SiteValue";
            this.Form4SiteValue.Padding = new System.Windows.Forms.Padding(4);
            this.Form4SiteValue.Size = new System.Drawing.Size(280, 206);
            this.Form4SiteValue.TabIndex = 1;
            this.Form4SiteValue.TabStop = false;
            this.Form4SiteValue.Text = "测点数值设置";
            // 
            // ButtonSetLineR
            // 
            this.ButtonSetLineR.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.ButtonSetLineR.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ButtonSetLineR.Enabled = false;
            this.ButtonSetLineR.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ButtonSetLineR.Location = new System.Drawing.Point(214, 152);
            this.ButtonSetLineR.Name = "ButtonSetLineR";
            this.ButtonSetLineR.Size = new System.Drawing.Size(55, 27);
            this.ButtonSetLineR.TabIndex = 22;
            this.ButtonSetLineR.Text = "设置";
            this.ButtonSetLineR.UseVisualStyleBackColor = false;
            this.ButtonSetLineR.Click += new System.EventHandler(this.ButtonSetLineR_Click);
            // 
            // ButtonSetIAlarm
            // 
            this.ButtonSetIAlarm.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.ButtonSetIAlarm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ButtonSetIAlarm.Enabled = false;
            this.ButtonSetIAlarm.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ButtonSetIAlarm.Location = new System.Drawing.Point(214, 101);
            this.ButtonSetIAlarm.Name = "ButtonSetIAlarm";
            this.ButtonSetIAlarm.Size = new System.Drawing.Size(55, 27);
            this.ButtonSetIAlarm.TabIndex = 21;
            this.ButtonSetIAlarm.Text = "设置";
            this.ButtonSetIAlarm.UseVisualStyleBackColor = false;
            this.ButtonSetIAlarm.Click += new System.EventHandler(this.ButtonSetIAlarm_Click);
            // 
            // ButtonSetRAlarm
            // 
            this.ButtonSetRAlarm.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.ButtonSetRAlarm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ButtonSetRAlarm.Enabled = false;
            this.ButtonSetRAlarm.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ButtonSetRAlarm.Location = new System.Drawing.Point(214, 47);
            this.ButtonSetRAlarm.Name = "ButtonSetRAlarm";
            this.ButtonSetRAlarm.Size = new System.Drawing.Size(55, 27);
            this.ButtonSetRAlarm.TabIndex = 20;
            this.ButtonSetRAlarm.Text = "设置";
            this.ButtonSetRAlarm.UseVisualStyleBackColor = false;
            this.ButtonSetRAlarm.Click += new System.EventHandler(this.ButtonSetRAlarm_Click);
            // 
            // LineRValue
            // 
            this.LineRValue.DecimalPlaces = 1;
            this.LineRValue.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.LineRValue.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.LineRValue.Location = new System.Drawing.Point(114, 152);
            this.LineRValue.Name = "LineRValue";
            this.LineRValue.Size = new System.Drawing.Size(72, 26);
            this.LineRValue.TabIndex = 18;
            this.LineRValue.Enter += new System.EventHandler(this.LineRValue_Enter);
            this.LineRValue.Leave += new System.EventHandler(this.LineRValue_Leave);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("黑体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label10.Location = new System.Drawing.Point(183, 157);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(29, 19);
            this.label10.TabIndex = 17;
            this.label10.Text = "Ω";
            // 
            // LabelLineRValue
            // 
            this.LabelLineRValue.AutoSize = true;
            this.LabelLineRValue.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.LabelLineRValue.Location = new System.Drawing.Point(7, 157);
            this.LabelLineRValue.Name = "LabelLineRValue";
            this.LabelLineRValue.Size = new System.Drawing.Size(103, 16);
            this.LabelLineRValue.TabIndex = 16;
            this.LabelLineRValue.Text = "设备线阻值：";
            // 
            // IAlarmValue
            // 
            this.IAlarmValue.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.IAlarmValue.Location = new System.Drawing.Point(115, 101);
            this.IAlarmValue.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.IAlarmValue.Name = "IAlarmValue";
            this.IAlarmValue.Size = new System.Drawing.Size(72, 26);
            this.IAlarmValue.TabIndex = 15;
            this.IAlarmValue.Enter += new System.EventHandler(this.IAlarmValue_Enter);
            this.IAlarmValue.Leave += new System.EventHandler(this.IAlarmValue_Leave);
            // 
            // RAlarmValue
            // 
            this.RAlarmValue.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.RAlarmValue.Location = new System.Drawing.Point(114, 48);
            this.RAlarmValue.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.RAlarmValue.Name = "RAlarmValue";
            this.RAlarmValue.Size = new System.Drawing.Size(72, 26);
            this.RAlarmValue.TabIndex = 14;
            this.RAlarmValue.Enter += new System.EventHandler(this.RAlarmValue_Enter);
            this.RAlarmValue.Leave += new System.EventHandler(this.RAlarmValue_Leave);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("黑体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label6.Location = new System.Drawing.Point(185, 104);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(29, 19);
            this.label6.TabIndex = 13;
            this.label6.Text = "mA";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("黑体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label5.Location = new System.Drawing.Point(184, 52);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(29, 19);
            this.label5.TabIndex = 12;
            this.label5.Text = "Ω";
            // 
            // LabelIAlarmValue
            // 
            this.LabelIAlarmValue.AutoSize = true;
            this.LabelIAlarmValue.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.LabelIAlarmValue.Location = new System.Drawing.Point(8, 106);
            this.LabelIAlarmValue.Name = "LabelIAlarmValue";
            this.LabelIAlarmValue.Size = new System.Drawing.Size(103, 16);
            this.LabelIAlarmValue.TabIndex = 11;
            this.LabelIAlarmValue.Text = "电流报警值：";
            // 
            // LabelRAlarmValue
            // 
            this.LabelRAlarmValue.AutoSize = true;
            this.LabelRAlarmValue.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.LabelRAlarmValue.Location = new System.Drawing.Point(8, 52);
            this.LabelRAlarmValue.Name = "LabelRAlarmValue";
            this.LabelRAlarmValue.Size = new System.Drawing.Size(103, 16);
            this.LabelRAlarmValue.TabIndex = 10;
            this.LabelRAlarmValue.Text = "电阻报警值：";
            // 
            // label7
            // 
            this.label7.Dock = System.Windows.Forms.DockStyle.Top;
            this.label7.Font = new System.Drawing.Font("黑体", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label7.Location = new System.Drawing.Point(0, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(648, 71);
            this.label7.TabIndex = 2;
            this.label7.Text = "测点配置";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Form4SiteMode
            // 
            this.Form4SiteMode.Controls.Add(this.RadioControlMode);
            this.Form4SiteMode.Controls.Add(this.RadioRealMode);
            this.Form4SiteMode.Font = new System.Drawing.Font("黑体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Form4SiteMode.Location = new System.Drawing.Point(325, 297);
            this.Form4SiteMode.Margin = new System.Windows.Forms.Padding(4);
            this.Form4SiteMode.Name = "Form4SiteMode";
            this.Form4SiteMode.Padding = new System.Windows.Forms.Padding(4);
            this.Form4SiteMode.Size = new System.Drawing.Size(280, 133);
            this.Form4SiteMode.TabIndex = 3;
            this.Form4SiteMode.TabStop = false;
            this.Form4SiteMode.Text = "测点模式设置";
            // 
            // RadioControlMode
            // 
            this.RadioControlMode.AutoSize = true;
            this.RadioControlMode.Enabled = false;
            this.RadioControlMode.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.RadioControlMode.Location = new System.Drawing.Point(43, 79);
            this.RadioControlMode.Name = "RadioControlMode";
            this.RadioControlMode.Size = new System.Drawing.Size(121, 20);
            this.RadioControlMode.TabIndex = 10;
            this.RadioControlMode.Text = "控制测试模式";
            this.RadioControlMode.UseVisualStyleBackColor = true;
            this.RadioControlMode.CheckedChanged += new System.EventHandler(this.RadioControlMode_CheckedChanged);
            // 
            // RadioRealMode
            // 
            this.RadioRealMode.AutoSize = true;
            this.RadioRealMode.Enabled = false;
            this.RadioRealMode.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.RadioRealMode.Location = new System.Drawing.Point(43, 39);
            this.RadioRealMode.Name = "RadioRealMode";
            this.RadioRealMode.Size = new System.Drawing.Size(121, 20);
            this.RadioRealMode.TabIndex = 9;
            this.RadioRealMode.Text = "实时测试模式";
            this.RadioRealMode.UseVisualStyleBackColor = true;
            this.RadioRealMode.CheckedChanged += new System.EventHandler(this.RadioRealMode_CheckedChanged);
            // 
            // Form4SiteSelfCheck
            // 
            this.Form4SiteSelfCheck.Controls.Add(this.Button36R);
            this.Form4SiteSelfCheck.Controls.Add(this.Button5Dot1R);
            this.Form4SiteSelfCheck.Font = new System.Drawing.Font("黑体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Form4SiteSelfCheck.Location = new System.Drawing.Point(44, 253);
            this.Form4SiteSelfCheck.Margin = new System.Windows.Forms.Padding(4);
            this.Form4SiteSelfCheck.Name = "Form4SiteSelfCheck";
            this.Form4SiteSelfCheck.Padding = new System.Windows.Forms.Padding(4);
            this.Form4SiteSelfCheck.Size = new System.Drawing.Size(261, 177);
            this.Form4SiteSelfCheck.TabIndex = 4;
            this.Form4SiteSelfCheck.TabStop = false;
            this.Form4SiteSelfCheck.Text = "测点自检";
            // 
            // Button36R
            // 
            this.Button36R.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.Button36R.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Button36R.Enabled = false;
            this.Button36R.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Button36R.Location = new System.Drawing.Point(58, 104);
            this.Button36R.Name = "Button36R";
            this.Button36R.Size = new System.Drawing.Size(131, 37);
            this.Button36R.TabIndex = 1;
            this.Button36R.Text = "36欧姆自检";
            this.Button36R.UseVisualStyleBackColor = false;
            this.Button36R.Click += new System.EventHandler(this.Button36R_Click);
            // 
            // Button5Dot1R
            // 
            this.Button5Dot1R.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.Button5Dot1R.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Button5Dot1R.Enabled = false;
            this.Button5Dot1R.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Button5Dot1R.Location = new System.Drawing.Point(58, 41);
            this.Button5Dot1R.Name = "Button5Dot1R";
            this.Button5Dot1R.Size = new System.Drawing.Size(131, 41);
            this.Button5Dot1R.TabIndex = 0;
            this.Button5Dot1R.Text = "5.1欧姆自检";
            this.Button5Dot1R.UseVisualStyleBackColor = false;
            this.Button5Dot1R.Click += new System.EventHandler(this.Button5Dot1R_Click);
            // 
            // Form4SiteInfo
            // 
            this.Form4SiteInfo.Controls.Add(this.ButtonHistory);
            this.Form4SiteInfo.Controls.Add(this.DTValue);
            this.Form4SiteInfo.Controls.Add(this.LabelDTUnit);
            this.Form4SiteInfo.Controls.Add(this.LabelDTValue);
            this.Form4SiteInfo.Font = new System.Drawing.Font("黑体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Form4SiteInfo.Location = new System.Drawing.Point(44, 448);
            this.Form4SiteInfo.Margin = new System.Windows.Forms.Padding(4);
            this.Form4SiteInfo.Name = "Form4SiteInfo";
            this.Form4SiteInfo.Padding = new System.Windows.Forms.Padding(4);
            this.Form4SiteInfo.Size = new System.Drawing.Size(561, 120);
            this.Form4SiteInfo.TabIndex = 7;
            this.Form4SiteInfo.TabStop = false;
            this.Form4SiteInfo.Text = "设备信息";
            // 
            // ButtonHistory
            // 
            this.ButtonHistory.AutoSize = true;
            this.ButtonHistory.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.ButtonHistory.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ButtonHistory.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ButtonHistory.Location = new System.Drawing.Point(318, 61);
            this.ButtonHistory.Name = "ButtonHistory";
            this.ButtonHistory.Size = new System.Drawing.Size(161, 36);
            this.ButtonHistory.TabIndex = 16;
            this.ButtonHistory.Text = "设备历史数据";
            this.ButtonHistory.UseVisualStyleBackColor = false;
            this.ButtonHistory.Click += new System.EventHandler(this.ButtonHistory_Click);
            // 
            // DTValue
            // 
            this.DTValue.BackColor = System.Drawing.SystemColors.Window;
            this.DTValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.DTValue.Font = new System.Drawing.Font("黑体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.DTValue.Location = new System.Drawing.Point(74, 71);
            this.DTValue.Name = "DTValue";
            this.DTValue.ReadOnly = true;
            this.DTValue.Size = new System.Drawing.Size(150, 22);
            this.DTValue.TabIndex = 15;
            this.DTValue.Text = "---";
            // 
            // LabelDTUnit
            // 
            this.LabelDTUnit.BackColor = System.Drawing.SystemColors.Window;
            this.LabelDTUnit.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.LabelDTUnit.Location = new System.Drawing.Point(62, 67);
            this.LabelDTUnit.Name = "LabelDTUnit";
            this.LabelDTUnit.Size = new System.Drawing.Size(186, 30);
            this.LabelDTUnit.TabIndex = 14;
            this.LabelDTUnit.Text = "℃";
            this.LabelDTUnit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LabelDTValue
            // 
            this.LabelDTValue.AutoSize = true;
            this.LabelDTValue.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.LabelDTValue.Location = new System.Drawing.Point(55, 34);
            this.LabelDTValue.Name = "LabelDTValue";
            this.LabelDTValue.Size = new System.Drawing.Size(119, 16);
            this.LabelDTValue.TabIndex = 7;
            this.LabelDTValue.Text = "设备内部温度：";
            // 
            // progressBar1
            // 
            this.progressBar1.BackColor = System.Drawing.SystemColors.Control;
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar1.Location = new System.Drawing.Point(0, 596);
            this.progressBar1.Maximum = 1;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(648, 17);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar1.TabIndex = 8;
            // 
            // Form4
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(648, 613);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.Form4SiteInfo);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.Form4SiteProp);
            this.Controls.Add(this.Form4SiteMode);
            this.Controls.Add(this.Form4SiteSelfCheck);
            this.Controls.Add(this.Form4SiteValue);
            this.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.Name = "Form4";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "测点配置";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form4_FormClosing);
            this.Load += new System.EventHandler(this.Form4_Load);
            this.Form4SiteProp.ResumeLayout(false);
            this.Form4SiteProp.PerformLayout();
            this.Form4SiteValue.ResumeLayout(false);
            this.Form4SiteValue.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LineRValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IAlarmValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RAlarmValue)).EndInit();
            this.Form4SiteMode.ResumeLayout(false);
            this.Form4SiteMode.PerformLayout();
            this.Form4SiteSelfCheck.ResumeLayout(false);
            this.Form4SiteInfo.ResumeLayout(false);
            this.Form4SiteInfo.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}
