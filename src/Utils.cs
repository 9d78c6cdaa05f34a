/*
 * Small UI helpers built in code rather than in the designer: a modal two-button question, a
 * conversion of a number to a big-endian register byte pair, and a notice window that closes
 * itself on a WinForms timer.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FENDARIA
{
    /// <summary>
    /// 公共工具：自定义对话框、数值转字节、非阻塞提示
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// 两个按钮的对话框：点第一个按钮返回 Yes，点第二个返回 No，关闭窗口返回 Cancel
        /// </summary>
        public static DialogResult CustomDialog_UI(string title, string message, string yesText, string noText)
        {
            using (Form dialog = new Form())
            {
                dialog.Text = title;
                dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
                dialog.StartPosition = FormStartPosition.CenterParent;
                dialog.MaximizeBox = false;
                dialog.MinimizeBox = false;
                dialog.ShowIcon = false;
                dialog.ClientSize = new Size(360, 140);
                dialog.Font = new Font("黑体", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);

                var messageLabel = new Label { Text = message, Location = new Point(20, 20), Size = new Size(320, 50) };
                // Setting DialogResult on each button makes a click close the modal dialog with
                // that value, so the buttons need no click handlers.
                var yesButton = new Button { Text = yesText, DialogResult = DialogResult.Yes, Location = new Point(40, 85), Size = new Size(130, 32) };
                var noButton = new Button { Text = noText, DialogResult = DialogResult.No, Location = new Point(190, 85), Size = new Size(130, 32) };
                dialog.Controls.Add(messageLabel);
                dialog.Controls.Add(yesButton);
                dialog.Controls.Add(noButton);
                return dialog.ShowDialog();
            }
        }

        /// <summary>
        /// 数值转寄存器的两个字节：[0] 高字节，[1] 低字节
        /// </summary>
        public static byte[] decimalToUshortBytes(decimal value)
        {
            // The decimal cast drops the fraction and throws OverflowException outside 0..65535;
            // for example 300.7 gives 300 = 0x012C, so the bytes are {0x01, 0x2C}.
            ushort v = (ushort)value;
            return new byte[] { (byte)(v >> 8), (byte)(v & 0xFF) };
        }

        /// <summary>
        /// 非阻塞提示：显示文字，milliseconds 毫秒后自动关闭
        /// </summary>
        public static void ShowNonBlockingMessage(string text, int milliseconds)
        {
            // Show rather than ShowDialog returns at once, so the caller goes on while the notice
            // stays up.
            Form messageForm = new Form
            {
                Text = string.Empty,
                FormBorderStyle = FormBorderStyle.FixedToolWindow,
                StartPosition = FormStartPosition.CenterScreen,
                ShowInTaskbar = false,
                ClientSize = new Size(320, 80)
            };
            messageForm.Controls.Add(new Label
            {
                Text = text,
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font("黑体", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134)
            });

            // A WinForms Timer ticks on the UI thread, so disposing the form from the tick happens
            // on the thread that owns it; Interval rejects values below 1, so milliseconds must be
            // positive.
            Timer closeTimer = new Timer { Interval = milliseconds };
            closeTimer.Tick += (s, e) =>
            {
                // Stopping first makes the tick run only once; disposing the form removes the
                // window along with its label.
                closeTimer.Stop();
                closeTimer.Dispose();
                messageForm.Dispose();
            };
            messageForm.Show();
            closeTimer.Start();
        }
    }
}
