/*
 * Lets the user pick a serial port and open or close it on the shared SerialManager. Form3_Load
 * fills the list with the system port names and enables whichever button fits the port's current
 * state. A successful open at 9600 baud closes the dialog. When the form is shown as the first
 * dialog (isFirstOpen), closing it without an open port ends the whole process.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;

namespace FENDARIA
{
    public partial class Form3 : Form
    {
        SerialManager serial;
        bool isFirstOpen;
        public Form3(SerialManager serial, bool isFirstOpen)
        {
            InitializeComponent();
            InitializeLanguage();
            this.serial = serial;
            this.isFirstOpen = isFirstOpen;
        }

        private void InitializeLanguage()
        {
            string cultureName = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
            LanguageManager.SetLanguage(cultureName);
            LanguageManager.ApplyLanguageToForm(this);
        }
        #region 串口操作
        private void Form3_Load(object sender, EventArgs e)
        {

            getAllPort();
            // The == true comparison treats a null serial as closed.
            if (serial?.IsOpen == true)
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
        /// <summary>
        /// 获取可用串口
        /// </summary>
        private void getAllPort()
        {
            try
            {
                comports.Items.Clear();
                // Clearing the text keeps a stale port name from showing when no ports are found.
                comports.Text = string.Empty;
                string[] names = SerialPort.GetPortNames();
                if (names.Length > 0)
                {
                    comports.Items.AddRange(names);
                    // The first port is preselected, so Open works without a manual choice.
                    comports.SelectedItem = names[0];
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void OpenPortButton_Click(object sender, EventArgs e)
        {
            // With no selection, SelectedItem is null, so portName becomes null and is caught by
            // the check below.
            var portName = comports.SelectedItem?.ToString();
            if (string.IsNullOrEmpty(portName))
            {
                MessageBox.Show(LanguageManager.GetString("Message_SerialError"), LanguageManager.GetString("Message_error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            try
            {
                serial.Open(portName, 9600);
                // Close raises Form3_FormClosing; since the port is now open, the process is not
                // ended.
                Close();
            }
            catch (Exception ex)
            {
                // On failure the dialog stays open so the user can retry or pick another port.
                MessageBox.Show(LanguageManager.GetString("Message_SerialOpenfail") + ex.Message, LanguageManager.GetString("Message_error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ClosePortButton_Click(object sender, EventArgs e)
        {
            try
            {
                serial.Close();
                // The buttons swap only after Close returns without throwing.
                ClosePortButton.Enabled = false;
                OpenPortButton.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void RefreshPortButton_Click(object sender, EventArgs e)
        {
            getAllPort();
        }

        private void Form3_FormClosing(object sender, FormClosingEventArgs e)
        {
            // This also fires when the user closes the window with the title-bar button. When
            // isFirstOpen is false, the dialog simply closes and the port stays closed.
            if ((serial?.IsOpen != true) && isFirstOpen)
            {
                System.Environment.Exit(0);
            }
        }
        #endregion
    }
}
