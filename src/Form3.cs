/*
 * Lets the user pick one of the machine's serial port names and open it at 9600 baud through the
 * shared SerialManager, or close it. On load it fills the list and enables whichever of Open or
 * Close matches the port's current state. A successful open also closes the dialog. When the
 * dialog is shown as the first-open dialog, closing it without an open port ends the whole
 * process.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;

namespace FENDARIA
{
    public partial class Form3 : Form
    {
        private SerialManager serial;
        /// <summary>
        /// When true, leaving the dialog with no open port exits the application (see
        /// Form3_FormClosing).
        /// </summary>
        private bool isFirstOpen;

        public Form3(SerialManager serial, bool isFirstOpen)
        {
            InitializeComponent();
            // Runs after InitializeComponent so the controls exist when their texts are applied.
            InitializeLanguage();
            
            this.serial = serial;
            this.isFirstOpen = isFirstOpen;
        }

        private void InitializeLanguage()
        {
            // 获取当前系统文化
            var culture = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
            
            // 设置语言管理器
            LanguageManager.SetLanguage(culture);
            
            // 应用语言到窗体
            LanguageManager.ApplyLanguageToForm(this);
        }

        private void Form3_Load(object sender, EventArgs e)
        {
           
            getAllPort();

            // A null serial is treated as closed, so only Open is enabled.
            if (serial?.IsOpen ?? false)
            {
                ClosePortButton.Enabled = true;
                OpenPortButton.Enabled = false;
            }
            else
            {
                ClosePortButton.Enabled = false;
                OpenPortButton.Enabled = true;
            }
        }

        private void getAllPort()
        {
            try
            {
                comports.Items.Clear();
                // Clearing Text as well keeps no stale port name shown when no ports are found.
                comports.Text = string.Empty;

                string[] ports = SerialPort.GetPortNames();
                if (ports.Length > 0)
                {
                    comports.Items.AddRange(ports);
                    // Preselects the first port so Open works without the user choosing.
                    comports.SelectedItem = ports[0];
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void OpenPortButton_Click(object sender, EventArgs e)
        {
            string portName = comports.SelectedItem?.ToString();

            // An empty list leaves SelectedItem null, which lands here.
            if (string.IsNullOrEmpty(portName))
            {
                MessageBox.Show(LanguageManager.GetString("Message_SerialError"), 
                    LanguageManager.GetString("Message_error"), 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                // Close then raises FormClosing, which sees the port open and does not exit the
                // application.
                serial.Open(portName, 9600);
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(LanguageManager.GetString("Message_SerialOpenfail") + ex.Message, 
                    LanguageManager.GetString("Message_error"), 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ClosePortButton_Click(object sender, EventArgs e)
        {
            try
            {
                serial.Close();
                // The buttons swap only after Close succeeds; on failure they stay as they were.
                ClosePortButton.Enabled = false;
                OpenPortButton.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "错误", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void RefreshPortButton_Click(object sender, EventArgs e)
        {
            getAllPort();
        }

        private void Form3_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A null serial counts as closed, as in Form3_Load.
            if (!(serial?.IsOpen ?? false) && isFirstOpen)
            {
                // Ends the whole process with exit code 0, not just this form.
                Environment.Exit(0);
            }
        }
    }
}
