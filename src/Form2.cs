/*
 * Edits the base settings (site count, display columns, office text and phone number) and pushes
 * one resistance alarm value to every device. The caller sets the four public fields before
 * showing the form. Form2_Load copies them into the controls, and SaveBaseSetButton_Click copies
 * them back, so the caller should read them after an OK result. SetAllAlarmButton_Click sends the
 * alarm to one device per 200 ms timer tick and reports progress through Update_DeviceIndexUI.
 * isSendTaskRunning blocks a second run, and Form2_FormClosing uses it to stop the timer.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FENDARIA
{
    public partial class Form2 : Form
    {
        public int siteTotal;//测点总数
        public int viewCol;//显示列数
        public string officeInfo;//单位信息
        public string telePhoneNumber;//联系电话
        SerialManager serial;
        List<Device> devicesAll;
        PollingManager pollingSetAll;
        public int allVersionCode = -1;
        Timer timer1;
        Timer timer2;
        bool isSendTaskRunning = false; // 标记一键设置任务是否正在执行

        public Form2(SerialManager serial, List<Device> devicesAll, PollingManager pollingSetAll)
        {
            InitializeComponent();
            InitializeLanguage();
            this.serial = serial;
            this.devicesAll = devicesAll;
            this.pollingSetAll = pollingSetAll;
        }

        private void InitializeLanguage()
        {
            string cultureName = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
            LanguageManager.SetLanguage(cultureName);
            LanguageManager.ApplyLanguageToForm(this);
        }

        private void Form2_Load(object sender, EventArgs e)
        {
            // NumericUpDown.Value throws when given a value outside Minimum..Maximum, so siteTotal
            // must lie in 0..255 and viewCol in 1..100 (the default Maximum) before the form
            // loads.
            SiteTotal.Value = siteTotal;
            ViewCol.Value = viewCol;
            OfficeText.Text = officeInfo;
            TelephoneNum.Text = telePhoneNumber;

            // A closed port disables only the alarm push; the base settings stay editable and can
            // still be saved.
            if (!serial.IsOpen)
            {
                MessageBox.Show(LanguageManager.GetString("Message_PortColse"));
                SetAllAlarmButton.Enabled = false; // 串口关闭时禁用设置按钮
            }
        }

        private void SaveBaseSetButton_Click(object sender, EventArgs e)
        {
            // Both controls show no decimal places, so the cast to int drops nothing.
            siteTotal = (int)SiteTotal.Value;
            viewCol = (int)ViewCol.Value;
            officeInfo = OfficeText.Text;
            telePhoneNumber = TelephoneNum.Text;
        }

        /// <summary>
        /// deviceNumber is a 1-based device number, or -1 for the finished message.
        /// </summary>
        private void Update_DeviceIndexUI(int deviceNumber, string type)
        {
            // 使用InvokeRequired确保线程安全
            if (LabelSetSatus.InvokeRequired)
            {
                // Invoke runs the update on the UI thread. The timer here is the Forms timer,
                // whose ticks already run on that thread, so the else branch is the usual path.
                LabelSetSatus.Invoke(new MethodInvoker(() =>
                {
                    LabelSetSatus.Text = LanguageManager.GetString("Form2_SetText") + deviceNumber.ToString() + " " + type + LanguageManager.GetString("Form2_AlarmText");
                    // The progress text is built first and then replaced for -1. For example,
                    // deviceNumber 3 gives SetText + "3 " + type + AlarmText.
                    if(deviceNumber == -1)
                    {
                        LabelSetSatus.Text = LanguageManager.GetString("Form2_AllText") + type + LanguageManager.GetString("Form2_SetOverText");
                    }
                }));
            }
            else
            {
                LabelSetSatus.Text = $"{LanguageManager.GetString("Form2_SetText")}{deviceNumber} {type}{LanguageManager.GetString("Form2_AlarmText")}";
                if (deviceNumber == -1)
                {
                    LabelSetSatus.Text = $"{LanguageManager.GetString("Form2_AllText")}{type}{LanguageManager.GetString("Form2_SetOverText")}";
                }
            }
        }

        private void SetAllAlarmButton_Click(object sender, EventArgs e)
        {
            if (isSendTaskRunning)
            {
                return;
            }
            isSendTaskRunning = true;

            decimal restanceAlarmValue = AllRAlarm.Value;
            // AllRAlarm is limited to 0..2000.
            byte[] restanceAlarmBytes = Utils.decimalToUshortBytes(restanceAlarmValue);

            // 检查设备数量和测点数量
            if (devicesAll.Count == 0 || siteTotal <= 0)
            {
                // The flag must be reset on this early exit, or later clicks would be ignored for
                // good.
                isSendTaskRunning = false;
                return;
            }

            // 初始化定时器（200ms间隔）
            timer1 = new Timer { Interval = 200 };
            // The tick lambda captures indexR, so the count persists across ticks.
            int indexR = 0;

            timer1.Tick += (s, et) =>
            {
                // 发送有效设置指令
                if (indexR < devicesAll.Count)
                {
                    // One device is sent per tick, in list order.
                    pollingSetAll.SendData(devicesAll[indexR].Address, 0x03, restanceAlarmBytes, 6);
                    Update_DeviceIndexUI(indexR + 1, LanguageManager.GetString("FormHistory_Colums_R"));
                }
                // The count keeps growing after the last device so that the end check can pad
                // short lists. With 2 devices, ticks 1 and 2 send, and the timer stops on tick 6
                // after about 1.2 s. With 10 devices, it stops on tick 10, right after the last
                // send.
                indexR++;

                // 至少等待6个周期且全部设备发送完毕后结束
                if (indexR > 5 && indexR >= devicesAll.Count)
                {
                    // 停止定时器
                    timer1.Stop();
                    timer1.Dispose();
                    // Clearing the field makes the ?. calls in Form2_FormClosing skip a timer that
                    // is already disposed.
                    timer1 = null;
                    Update_DeviceIndexUI(-1, LanguageManager.GetString("FormHistory_Colums_R"));

                    isSendTaskRunning = false;
                }
            };

            // 启动定时器
            timer1.Start();
        }

        // 窗口关闭时停止定时器
        private void Form2_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The timer exists only while a push is running, so there is nothing to stop
            // otherwise.
            if (isSendTaskRunning)
            {
                timer1?.Stop();
                timer1?.Dispose();
                timer2?.Stop();
                timer2?.Dispose();
            }
        }
    }
}
