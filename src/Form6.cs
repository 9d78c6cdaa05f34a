/*
 * Reads and writes a device's 4G settings (server address, port, report interval, user name and
 * password) over a shared serial link, using CR LF terminated text commands and matching each
 * reply to the command it answers. Each command sent adds a tag to codeList, and each complete
 * reply line removes the oldest tag, which decides how that line is parsed. timer1 runs a 2 second
 * timeout that drops the oldest tag when no reply arrives. On load the form queries both settings,
 * and the confirm button writes only the groups whose fields differ from the last values read.
 * After the last pending write is answered or times out, the form queries the device again so the
 * fields show what it now holds.
 */
using System;
using System.Windows.Forms;

namespace FENDARIA
{
    public partial class Form6 : Form
    {
        private SerialManager serial;  // 串口对象
        private byte[] receiveData = new byte[255];// 串口接收数据的缓冲区
        /// <summary>
        /// Number of bytes held in receiveData from chunks that did not yet end in LF; reset to 0
        /// once a full line is handled.
        /// </summary>
        private int receiveCount = 0;
        /// <summary>
        /// Tags of sent commands awaiting a reply, oldest first; dealReceiveData and Timer1_Tick
        /// each remove the head, so replies must come back in the order the commands were written.
        /// </summary>
        private System.Collections.Generic.List<string> codeList = new System.Collections.Generic.List<string>();
        /// <summary>
        /// These fields hold the values last read from the device, untrimmed; Set4GInfoButton_Click
        /// compares the text boxes against them to decide which commands to send.
        /// </summary>
        private string ipAddr = string.Empty;
        private string portNum = string.Empty;
        private string userName = string.Empty;
        private string password = string.Empty;
        private int intervalTime = 0;
        /// <summary>
        /// Reply timeout timer, created only on the Load path; while it runs, each 2 second tick
        /// with no reply in between drops one pending tag.
        /// </summary>
        System.Windows.Forms.Timer timer1;
        public Form6(SerialManager serial)
        {
            InitializeComponent();
            InitializeLanguage();
            this.serial = serial;
            // Removed again in Form6_FormClosing, because the SerialManager is passed in from
            // outside and is not owned by this form.
            serial.DataReceived += Serial_DataReceived;
        }
        private void InitializeLanguage()
        {
            string languageCode = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
            LanguageManager.SetLanguage(languageCode);
            LanguageManager.ApplyLanguageToForm(this);
        }
        private void Form6_Load(object sender, EventArgs e)
        {
            if (!serial.IsOpen)
            {
                MessageBox.Show(LanguageManager.GetString("Message_PortColse"));
                // Disabling the button also keeps the click handler, which starts timer1, from
                // running when timer1 was never created.
                Set4GInfoButton.Enabled = false;
                return;
            }
            // A 100 ms one-shot timer moves the first query out of the Load handler onto a later
            // message-loop tick, then disposes itself.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += (s, et) =>
            {
                // timer1 must exist before Serial_GetDeviceInfo runs, because that method starts
                // it.
                timer1 = new System.Windows.Forms.Timer
                {
                    Interval = 2000,
                    Enabled = false
                };
                timer1.Tick += Timer1_Tick;
                Serial_GetDeviceInfo();
                timer.Stop();
                timer.Dispose();
            };
            timer.Start();
        }
        /// <summary>
        /// 获取
        /// </summary>
        private void Serial_GetDeviceInfo()
        {
            // Sends the address query first and the user query one second later, queuing their
            // tags in the same order so the replies match. Every caller reaches this method on the
            // UI thread, so the one-second sleep blocks the form.
            byte[] dataUser = AddEnter(System.Text.Encoding.UTF8.GetBytes("get user="));
            byte[] dataIp = AddEnter(System.Text.Encoding.UTF8.GetBytes("get dst=?"));
            serial.Port.Write(dataIp, 0, dataIp.Length);
            System.Console.WriteLine("发送post");
            codeList.Add("getport");
            timer1.Start();
            System.Threading.Thread.Sleep(1000);
            serial.Port.Write(dataUser, 0, dataUser.Length);
            System.Console.WriteLine("发送user");
            codeList.Add("getuser");
        }
        private void Serial_DataReceived(byte[] response)
        {
            // Data arriving while no command is pending is dropped, including partial chunks.
            if (codeList.Count == 0)
                return;

            System.Console.WriteLine(BitConverter.ToString(response));

            int len = response.Length;
            // A chunk that does not end in LF (0x0A) is appended to receiveData as part of a
            // reply. The next chunk that ends in LF is appended to them, and the whole line is
            // handled. The held chunks must fit in 255 bytes.
            if (response[len - 1] != 0x0A)
            {
                Array.Copy(response, 0, receiveData, receiveCount, response.Length);
                receiveCount += response.Length;
                return;
            }
            // Example: 6 held bytes plus a 12 byte chunk ending in LF give an 18 byte line. The
            // buffer is then replaced and the count reset, so the next reply starts empty.
            byte[] totalData = new byte[receiveCount + response.Length];
            Array.Copy(receiveData, 0, totalData, 0, receiveCount);
            Array.Copy(response, 0, totalData, receiveCount, response.Length);
            receiveCount = 0;
            receiveData = new byte[255];
            dealReceiveData(totalData);
        }

        private void dealReceiveData(byte[] bytes)
        {
            // Stopping timer1 on the UI thread, which owns it, ends the timeout for the command
            // being answered before its tag is removed.
            this.Invoke(new MethodInvoker(() =>
            {
                timer1.Stop();
            }));
            System.Console.WriteLine(codeList[0] + "收到回复" + string.Format("{0:HH: mm: ss.fff}", DateTime.Now));
            string code = codeList[0];
            codeList.RemoveAt(0);
            if (codeList.Count > 0)
            {
                // 串口数据通信区间要间隔,不能发送一个指令结束后立刻发送下一个
                this.Invoke(new MethodInvoker(() =>
                {
                    // Stopping and then starting the timer gives the next pending command a fresh
                    // 2 second window.
                    timer1.Start();
                }));
            }
            string str = System.Text.Encoding.UTF8.GetString(bytes);
            if (string.IsNullOrEmpty(str))
                return;
            System.Console.WriteLine($"接收数据：{str}");
            switch (code)
            {
                // Example: the reply dst= "86-99", host, 12008, 0, 10 splits on commas into five
                // parts. Index 1 " host" goes to the address, index 2 " 12008" goes to the port,
                // and index 3 " 0" goes to the interval, which Convert.ToInt32 parses despite the
                // leading space.
                case "getport"://dst= "86-99", host, 12008, 0, 10
                    {
                        string[] datasIp = str.Split(',');
                        // Fewer than four parts shows Err and 0 but leaves the stored values
                        // unchanged, so a later click compares the fields against the previous
                        // read.
                        if (datasIp.Length < 4)
                        {
                            TextIPUrl.Invoke(new Action(() => { TextIPUrl.Text = "Err"; }));
                            TextPortNum.Invoke(new Action(() => { TextPortNum.Text = "Err"; }));
                            IntervalTime.Invoke(new Action(() => { IntervalTime.Value = 0; }));
                            break;
                        }
                        TextIPUrl.Invoke(new Action(() => { TextIPUrl.Text = datasIp[1]; }));
                        TextPortNum.Invoke(new Action(() => { TextPortNum.Text = datasIp[2]; }));
                        IntervalTime.Invoke(new Action(() => { IntervalTime.Value = Convert.ToInt32(datasIp[3]); }));
                        ipAddr = datasIp[1];
                        portNum = datasIp[2];
                        intervalTime = Convert.ToInt32(datasIp[3]);
                    }
                    break;
                case "getuser":
                    {
                        //user="root","pass":"public"
                        string[] datasUser = str.Split('"');
                        if (datasUser.Length < 4)
                        {
                            // A reply with at least one quote but fewer than four parts shows Err.
                            // A reply with no quote at all is put whole into both fields and
                            // stored.
                            if (datasUser.Length > 1)
                            {
                                TextUserName.Invoke(new Action(() => { TextUserName.Text = "Err"; }));
                                TextPassword.Invoke(new Action(() => { TextPassword.Text = "Err"; }));
                            }
                            else
                            {
                                // 只有前缀,没有数据
                                TextUserName.Invoke(new Action(() => { TextUserName.Text = datasUser[0]; }));
                                TextPassword.Invoke(new Action(() => { TextPassword.Text = datasUser[0]; }));
                                userName = datasUser[0];
                                password = datasUser[0];
                            }
                        }
                        else
                        {
                            // Splitting on the double quote puts the first quoted text at index 1
                            // and the second at index 3.
                            TextUserName.Invoke(new Action(() => { TextUserName.Text = datasUser[1]; }));
                            TextPassword.Invoke(new Action(() => { TextPassword.Text = datasUser[3]; }));
                            userName = datasUser[1];
                            password = datasUser[3];
                        }
                    }
                    break;
                case "setport":
                    {
                        //OK!<CR><LF>
                        //dst="86-99","google.com",10101, 0 3 10
                        this.Invoke(new Action(() =>
                        {
                            // The reply's line breaks become dots, so the non-blocking message
                            // shows it on one line for 3 seconds.
                            Utils.ShowNonBlockingMessage(System.Text.RegularExpressions.Regex.Replace(str, @"[\r\n\u2028\u2029]+", "."), 3000);
                        }));
                        // 成功修改后,再次发送读取：2 秒后在界面线程发送，超时计时器由界面线程启动
                        if (codeList.Count == 0)
                        {
                            // The re-read runs only when this was the last pending command, so it
                            // never starts while a setUser is still queued.
                            System.Threading.Tasks.Task.Delay(2000).ContinueWith(t => this.BeginInvoke(new MethodInvoker(Serial_GetDeviceInfo)));
                        }
                    }
                    break;
                case "setUser":
                    {
                        //"set User="root","pass":"public"<CR><LF>
                        //OK!<CR><LF>
                        this.Invoke(new Action(() =>
                        {
                            Utils.ShowNonBlockingMessage(System.Text.RegularExpressions.Regex.Replace(str, @"[\r\n\u2028\u2029]+", "."), 3000);
                        }));
                        if (codeList.Count == 0)
                        {
                            // Same re-read as for setport, but after 1 second instead of 2.
                            System.Threading.Tasks.Task.Delay(1000).ContinueWith(t => this.BeginInvoke(new MethodInvoker(Serial_GetDeviceInfo)));
                        }
                    }
                    break;
            }
            System.Console.WriteLine($"codeList.Count：{codeList.Count}");
        }

        private void Set4GInfoButton_Click(object sender, EventArgs e)
        {
            // Truncates the spin box value to whole minutes. The result fits UInt16 because the
            // box's maximum is 2000.
            UInt16 interVal = Convert.ToUInt16(decimal.Truncate(IntervalTime.Value));
            // 只有在Ip地址、端口号或间隔修改的时候才会设置IP
            if ((TextIPUrl.Text != ipAddr || TextPortNum.Text != portNum) || interVal != intervalTime)
            {
                // Example: address host, port 12008 and 10 minutes give dst=86-99,host,12008,10
                // followed by CR LF.
                string datas = $"dst=86-99,{TextIPUrl.Text.Trim()},{TextPortNum.Text.Trim()},{interVal}";
                byte[] dataArray = AddEnter(System.Text.Encoding.UTF8.GetBytes(datas));
                System.Console.WriteLine($"设置IP和间隔:{BitConverter.ToString(dataArray)}");
                serial.Port.Write(dataArray, 0, dataArray.Length);
                codeList.Add("setport");
            }
            // The sleeps space the two writes about a second apart on the UI thread. timer1 is
            // started between them even if nothing was sent; in that case its first tick finds
            // codeList empty and stops it.
            System.Threading.Thread.Sleep(500);
            timer1.Start();
            System.Threading.Thread.Sleep(500);
            if (TextUserName.Text != userName || TextPassword.Text != password)
            {
                // Example: user root with password public gives set User="root","pass":"public"
                // followed by CR LF.
                string datas = $"set User=\"{TextUserName.Text.Trim()}\",\"pass\":\"{TextPassword.Text.Trim()}\"";
                byte[] dataArray = AddEnter(System.Text.Encoding.UTF8.GetBytes(datas));
                serial.Port.Write(dataArray, 0, dataArray.Length);
                codeList.Add("setUser");
                System.Console.WriteLine($"设置账户:{TextUserName.Text.Trim()}");
            }
        }
        private byte[] AddEnter(byte[] byteArray)
        {
            // Example: the 9 bytes of "get dst=?" become 11, ending 0x0D 0x0A. Replies are split
            // on that final LF.
            byte[] allArray = new byte[byteArray.Length + 2];
            System.Array.Copy(byteArray, 0, allArray, 0, byteArray.Length);
            allArray[allArray.Length - 2] = 0x0D;
            allArray[allArray.Length - 1] = 0x0A;
            return allArray;
        }
        private void Form6_FormClosing(object sender, FormClosingEventArgs e)
        {
            serial.DataReceived -= Serial_DataReceived; // 退出时取消事件订阅
        }
        /// <summary>
        /// Runs on the UI thread every 2 seconds while started, and treats the oldest pending
        /// command as unanswered.
        /// </summary>
        private void Timer1_Tick(object sender, EventArgs e)
        {
            System.Console.WriteLine($"T codeList.Count：{codeList.Count}");
            if (codeList.Count > 0)
            {
                System.Console.WriteLine($"{codeList[0]}没收到");
                string code = codeList[0];
                codeList.RemoveAt(0);
                // With more commands pending the timer keeps running, so each further tick drops
                // the next one.
                if (codeList.Count > 0)
                    return;
                timer1.Stop();
                // Timed-out queries are dropped silently. A timed-out write shows the failure
                // message and triggers a fresh read.
                if (!code.Contains("set"))
                {
                    return;
                }
                this.Invoke(new Action(() =>
                {
                    Utils.ShowNonBlockingMessage($"{LanguageManager.GetString("Message_EditFail")}", 3000);
                }));
                // A 10 ms one-shot timer runs the re-read on a later message-loop turn, after this
                // tick handler has returned.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                timer.Interval = 10;
                timer.Tick += (s, et) =>
                {
                    Serial_GetDeviceInfo();
                    timer.Stop();
                    timer.Dispose();
                };
                timer.Start();
            }
            else
            {
                // With no pending command there is nothing to time out, so the timer stops.
                timer1.Stop();
            }
        }
    }
}
