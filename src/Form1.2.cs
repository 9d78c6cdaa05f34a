/*
 * Shows one tile per monitored site in a scrolling grid, polls the sites' devices over a shared
 * serial link through PollingManager, and turns each register reply into a resistance reading and
 * an alarm mark on that site's tile. Site names live in siteList, which is saved to sites.dat with
 * BinaryFormatter. The site count, column count and office details go to application Settings. All
 * of these are loaded in Form1_Load and saved on ApplicationExit. resetPanel rebuilds every tile
 * from siteNum and siteList and then calls updateDeviceList to recreate the device list and
 * restart polling. Every menu dialog stops polling before it opens and restarts it after it
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using FENDARIA.Properties;

namespace FENDARIA
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Shared serial link, handed to every settings dialog and to PollingManager; its
        /// DataReceived event feeds Serial_DataReceived.
        /// </summary>
        private SerialManager serial;
        /// <summary>
        /// Receives at most one resistance sample per site every SAVE_TIME seconds.
        /// </summary>
        private HistoryManager history;
        /// <summary>
        /// Sites are addressed 1..siteNum; AddPanel_Click caps this at 255, and updateDeviceList
        /// polls only when it lies in 1..255.
        /// </summary>
        private int siteNum = 0;
        /// <summary>
        /// Column count of the ParentPanel grid; Form1_Load falls back to 7 when the stored value
        /// is not positive.
        /// </summary>
        private int columnNum = 7;
        private string OfficeInfo = string.Empty;
        private string TelePhoneNumber = string.Empty;
        /// <summary>
        /// Passed to the base settings dialog as it stands; nothing in this class assigns it.
        /// </summary>
        private int allVersionCode = -1;

        /// <summary>
        /// Entry i belongs to device address i+1; resetPanel trims or pads the list so its Count
        /// equals siteNum.
        /// </summary>
        private List<SiteData> siteList = new List<SiteData>();
        /// <summary>
        /// One Device per address 1..siteNum, rebuilt by updateDeviceList; the device and command
        /// indices reported by pollingAll point into this list.
        /// </summary>
        private List<Device> devicesAll;
        private PollingManager pollingAll;
        /// <summary>
        /// Used only for saving; Form1_Load makes its own formatter for loading.
        /// </summary>
        private BinaryFormatter formatter = new BinaryFormatter();
        /// <summary>
        /// sites.dat sits in the application base directory.
        /// </summary>
        private readonly string filePath = AppDomain.CurrentDomain.BaseDirectory + "\\sites.dat";
        private DeviceHistoryRecord deviceHistoryRecord = new DeviceHistoryRecord();

        // 缓存背景图像避免重复加载
        private readonly Bitmap _cachedFormBg = Properties.Resources.cristiano_firmani_tmTidmpILWw_unsplash;
        /// <summary>
        /// Stays true between OnResizeBegin and OnResizeEnd so that OnPaint skips the background
        /// image while the user drags.
        /// </summary>
        private bool _isResizing = false;

        /// <summary>
        /// Sets the background before InitializeComponent and builds the form under a suspended
        /// layout. It then hides the form and shows Form3 modally in startup mode (true) with the
        /// shared serial link, and shows the main form only after that dialog closes. Any exception
        /// during this setup shows a message and ends the process with exit code 1.
        /// </summary>
        public Form1()
        {
            // 1. 先设置背景属性并缓存
            this.BackgroundImage = _cachedFormBg;

            // 2. 启用双缓冲
            this.DoubleBuffered = true;
            // With Opaque set, the form does not erase its own background, so the bitmap that
            // OnPaint draws is the only background painting.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint |
                         ControlStyles.Opaque, true);

            // Paired with the ResumeLayout(false) and PerformLayout inside the try block, after
            // the language has been applied.
            this.SuspendLayout();

            // 3. 初始化组件
            this.InitializeComponent();

            try
            {
                // Created empty so the range checks in Serial_DataReceived reject replies before
                // any polling has started.
                this.devicesAll = new List<Device>();
                // Must follow InitializeComponent because ApplyLanguageToForm works on the
                // controls that it creates.
                this.InitializeLanguage();
                this.serial = new SerialManager();
                // SubPanelButton_Click detaches and reattaches this handler around Form4, and
                // Form_FormClosing detaches it for good.
                this.serial.DataReceived += Serial_DataReceived;
                history = new HistoryManager();
                // Saving is tied to application exit, not to FormClosing, so a cancelled close
                // writes nothing.
                Application.ApplicationExit += OnApplicationExit;

                this.ResumeLayout(false);
                this.PerformLayout();

                // The main window stays hidden until the serial dialog is dismissed, whatever the
                // dialog's result.
                this.Hide();
                using (Form3 form3 = new Form3(this.serial, true))
                {
                    form3.ShowDialog();
                    this.Show();
                }

            }
            catch (Exception ex)
            {
                // A form that is still being constructed cannot be closed normally, so the process
                // is terminated instead.
                MessageBox.Show($"初始化失败: {ex.Message}");
                // 构造中的窗体关不掉，Run 会拿到已释放的窗体：直接结束程序
                Environment.Exit(1);
            }
        }
        /// <summary>
        /// Adds WS_EX_COMPOSITED so the form and its transparent children are painted in one
        /// composited pass over the background image.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x2000000; // WS_EX_COMPOSITED
                return cp;
            }
        }

        /// <summary>
        /// Background drawing is suspended from here until OnResizeEnd.
        /// </summary>
        protected override void OnResizeBegin(EventArgs e)
        {
            _isResizing = true;
            base.OnResizeBegin(e);
        }

        /// <summary>
        /// The Invalidate repaints the background that OnPaint skipped while the resize was in
        /// progress.
        /// </summary>
        protected override void OnResizeEnd(EventArgs e)
        {
            _isResizing = false;
            this.Invalidate(); // 强制完整重绘
            base.OnResizeEnd(e);
        }

        /// <summary>
        /// base.OnPaint is not called, so handlers attached to the form's own Paint event are not
        /// raised. While a resize is in progress nothing is drawn at all.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // 重绘时跳过昂贵的背景绘制
            if (_isResizing) return;

            // 完全绘制背景图像（缓冲后只是简单复制）
            if (_cachedFormBg != null)
                e.Graphics.DrawImage(_cachedFormBg, this.ClientRectangle);
        }

        /// <summary>
        /// Takes the current thread's UI culture name, for example "zh-CN", as the starting
        /// language.
        /// </summary>
        private void InitializeLanguage()
        {
            string currentCulture = Thread.CurrentThread.CurrentUICulture.Name;
            LanguageManager.SetLanguage(currentCulture);
            LanguageManager.ApplyLanguageToForm(this);
        }

        /// <summary>
        /// Runs once when the application exits, after the close has been confirmed in
        /// Form_FormClosing.
        /// </summary>
        private void OnApplicationExit(object sender, EventArgs e)
        {
            Save_LocalData();
        }

        /// <summary>
        /// Writes Settings first and then rewrites sites.dat with FileMode.Create. A serialization
        /// error is swallowed by the inner catch, which can leave the file empty or partly written.
        /// Errors from Settings, directory creation or opening the file show a message box instead.
        /// </summary>
        private void Save_LocalData()
        {
            try
            {
                Settings.Default.SiteNum = this.siteNum;
                Settings.Default.ColumnNum = this.columnNum;
                Settings.Default.OfficeInfo = this.OfficeInfo;
                Settings.Default.TelePhoneNumber = this.TelePhoneNumber;
                Settings.Default.Save();

                // The directory is the application base directory, recreated here if it is
                // missing.
                var dir = System.IO.Path.GetDirectoryName(filePath);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                // Clears the live readings on the shared SiteData objects so only names are
                // stored; tiles bound to these objects lose their values too.
                siteList.ForEach(item =>
                {
                    item.RValue = null;
                    item.AlarmStatus = null;
                });
                using (FileStream stream = new FileStream(filePath, FileMode.Create))
                {
                    try
                    {
                        formatter.Serialize(stream, this.siteList);
                    }
                    catch (Exception)
                    {
                    }
                }

            }
            catch (System.Exception e)
            {
                MessageBox.Show(e.Message, LanguageManager.GetString("Message_error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Marshals onto the UI thread with a synchronous Invoke, so the calling thread waits until
        /// the reply has been handled. The reply is matched to the request by the current device
        /// and command indices of pollingAll, and it is dropped when no polling is running or
        /// either index is out of range. A failed parse marks the device currently being polled
        /// with an error text.
        /// </summary>
        private void Serial_DataReceived(byte[] response)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => Serial_DataReceived(response)));
                return;
            }

            if (this.pollingAll?.IsRunning != true) return;


            this.deviceIndex = pollingAll.CurrentDeviceIndex;
            if (this.deviceIndex < 0 || this.deviceIndex >= this.devicesAll.Count)
            {
                return;
            }
            this.commandIndex = pollingAll.CurrentCommandIndex;
            if (this.commandIndex < 0 || this.commandIndex >= this.devicesAll[this.deviceIndex].Commands.Count) return;
            // 统一使用解析方法
            if (ModbusResponseParser.TryParseResponse(response, out byte address, out byte[] data))
            {
                // 多寄存器响应
                var values = new ushort[data.Length / 2];
                // The words are read from the raw response at offset 3, after the Modbus RTU
                // address, function code and byte count. They are big-endian: bytes 00 01 04 D2 00
                // 02 give the words [1, 1234, 2].
                for (int i = 0; i < values.Length; i++)
                {
                    var offset = 3 + i * 2;
                    values[i] = (ushort)((response[offset] << 8) | response[offset + 1]);
                }
                string cmdName = devicesAll[deviceIndex].Commands[commandIndex].Name;
                byte register = devicesAll[deviceIndex].Commands[commandIndex].Register;
                Console.WriteLine(
                    $"地址: {address:X2}, " +
                    $"寄存器: {register:X2} ({cmdName}), " +
                    $"数据字(共{values.Length}个): {string.Join(", ", values)}"
                );
                // Only three-word replies to register 0x0C are acted on; every other reply is
                // logged and ignored.
                if (values.Length == 3)
                {
                    switch (register)
                    {
                        case 0x0C:
                            // The third word is the number of decimal places. The words [1, 1234,
                            // 2] give r = 1234 / 10^2 = 12.34, displayed as "12.34Ω".
                            double r = values[1] / Math.Pow(10, values[2]);
                            // The reply address picks the site, so address 1 updates siteList[0];
                            // any reading of 10000 or more is displayed as "OL".
                            siteList[address - 1].RValue = (r >= 10000.0) ? "OL" : r.ToString($"F{values[2]}") + "Ω";
                            // Any non-zero first word sets the speaker mark, but the colour switch
                            // below only reacts to 0 (white) and 1 (red); other values leave the
                            // colour as it was.
                            siteList[address - 1].AlarmStatus = values[0] == 0 ? null : "🔊";
                            // Tiles are found by the names that CreateSubPanel gives them, with
                            // the address as the suffix.
                            Control[] panelControls = this.ParentPanel.Controls.Find($"PanelDItem{address}", true);
                            Control[] itemRControls = panelControls[0].Controls.Find($"DItemRValue{address}", true);
                            switch (values[0])
                            {
                                case 0:
                                    itemRControls[0].ForeColor = Color.White;
                                    break;
                                case 1:
                                    itemRControls[0].ForeColor = Color.Red;
                                    break;
                                default:
                                    break;
                            }
                            // recodingOffset holds the Unix second of the last saved sample, and 0
                            // means never saved. With a last save at 1000, a reply at 1061 is
                            // saved (61 > 60) but a reply at 1060 is not.
                            var currentTimestampSeconds = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

                            // 当第一次记录或者当前记录已经超过设置的间隔，重新记录
                            if (this.recodingOffset[address - 1] == 0 || currentTimestampSeconds - this.recodingOffset[address - 1] > SAVE_TIME)
                            {
                                this.recodingOffset[address - 1] = currentTimestampSeconds;
                                // The same record object is reused and overwritten for every save.
                                this.deviceHistoryRecord.Address = address;
                                // History stores values capped at 2200, while the tile shows the
                                // uncapped reading up to "OL".
                                this.deviceHistoryRecord.RValue = (r >= 2200.0 ? 2200.0 : r);
                                this.deviceHistoryRecord.Timestamp = DateTime.Now;
                                history.Save(this.deviceHistoryRecord);
                                Console.WriteLine($"I setData，{this.deviceHistoryRecord.Address},{address}");

                            }
                            // Pushes the new RValue and AlarmStatus into the tile's bound labels.
                            ChangeSiteView(address - 1);
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                // This uses the address of the device being polled, because a reply that failed to
                // parse yields no address.
                int idx = this.devicesAll[this.deviceIndex].Address;
                siteList[idx - 1].RValue = LanguageManager.GetString("Form1_PanelSite_error");
                ChangeSiteView(idx - 1);
            }
        }

        /// <summary>
        /// Minimum gap, in seconds, between two history samples for the same site.
        /// </summary>
        private static readonly long SAVE_TIME = 60; // seconds
        private int deviceIndex = 0;
        private int commandIndex = 0;
        /// <summary>
        /// 255 slots, one per address 1..255, each at index address-1.
        /// </summary>
        private List<long> recodingOffset = Enumerable.Repeat(0L, 255).ToList();

        /// <summary>
        /// Restores the settings, falling back to 0 sites and 7 columns for non-positive values. It
        /// sets the column count before any tiles exist, then replaces siteList from sites.dat when
        /// the file is present. resetPanel then fits the list to siteNum, builds the tiles and
        /// starts polling.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            siteNum = Settings.Default.SiteNum > 0 ? Settings.Default.SiteNum : 0;
            columnNum = Settings.Default.ColumnNum > 0 ? Settings.Default.ColumnNum : 7;
            OfficeInfo = Settings.Default.OfficeInfo;
            TelePhoneNumber = Settings.Default.TelePhoneNumber;
            OfficeText.Text = OfficeInfo;
            TelephoneNum.Text = TelePhoneNumber;

            ParentPanel.ColumnCount = columnNum;
            this.siteList.Clear();
            if (File.Exists(this.filePath))
            {
                using (FileStream stream = new FileStream(this.filePath, FileMode.Open))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    // The loaded list replaces the field, so the Clear above matters only when the
                    // file is absent.
                    siteList = (List<SiteData>)formatter.Deserialize(stream);
                }
            }
            resetPanel();
            Form1Center.Scroll += new ScrollEventHandler(this.Form1Center_Scroll);
        }

        /// <summary>
        /// Empty handler; subscribing it has no effect on scrolling.
        /// </summary>
        private void Form1Center_Scroll(object sender, ScrollEventArgs e) { }

        /// <summary>
        /// Always stops the current polling. Polling is rebuilt only when siteNum is in 1..255 and
        /// the port is open; otherwise it stays stopped. Device addresses run from 1 to siteNum,
        /// and the byte cast cannot overflow in that range.
        /// </summary>
        private void updateDeviceList()
        {
            this.pollingAll?.StopPollingAsync();
            if (this.siteNum > 0 && this.siteNum < 256 && this.serial?.IsOpen == true)
            {
                this.devicesAll = new List<Device>();

                for (int i = 1; i <= this.siteNum; i++)
                {
                    this.devicesAll.Add(new Device((byte)i));
                }
                this.pollingAll = new PollingManager(this.serial, this.devicesAll);
                // PollingManager reports addresses through this event, which drives the timeout
                // display.
                this.pollingAll.putCurrentDeviceAddress += new Action<int>(Serial_putCurrentDeviceAddress);
                this.pollingAll.StartPolling();
            }
        }

        /// <summary>
        /// Converts the address to a list index (address 3 becomes index 2). A timeout text is
        /// shown only when that device has isTimeOut set and the index is inside both lists.
        /// Control work is marshalled with Invoke because the event may arrive off the UI thread.
        /// </summary>
        private void Serial_putCurrentDeviceAddress(int addr)
        {
            var index = addr - 1;
            if (index >= 0 && index <= 255 && devicesAll != null && devicesAll.Count > index && devicesAll[index].isTimeOut && siteList.Count > 0)
            {
                Console.WriteLine($"{addr}设备超时");
                this.Invoke(new MethodInvoker(() =>
                {
                    // 控件只在界面线程查找和修改
                    Control[] panelControls = this.ParentPanel.Controls.Find($"PanelDItem{addr}", true);
                    Control[] itemRControls = panelControls[0].Controls.Find($"DItemRValue{addr}", true);
                    itemRControls[0].ForeColor = Color.White;
                    if (siteList.Count >= index + 1)
                    {
                        siteList[index].RValue = LanguageManager.GetString("Message_TimeOut");
                        siteList[index].AlarmStatus = null;
                        ChangeSiteView(index);
                    }
                }));
            }
        }



        /// <summary>
        /// Stops polling and disposes every tile, Add tile included. It then trims siteList to
        /// siteNum or pads it with empty sites: with siteNum 3 and five entries, entries 3 and 4
        /// are removed. It builds tiles 1..siteNum, appends the Add tile last, and restarts polling
        /// through updateDeviceList.
        /// </summary>
        private void resetPanel()
        {
            this.pollingAll?.StopPollingAsync();
            // 控件清空并释放：先解除标签的数据绑定，面板连同其标签、按钮一起释放，再释放各自的字体
            foreach (Control panel in this.ParentPanel.Controls.Cast<Control>().ToList())
            {
                // Each child got its own Font in CreateSubPanel or CreateAddPanel, so the fonts
                // are collected before Dispose and released after it.
                var fonts = panel.Controls.Cast<Control>().Select(c => c.Font).ToList();
                foreach (Control c in panel.Controls) c.DataBindings.Clear();
                panel.Dispose();
                fonts.ForEach(f => f.Dispose());
            }
            if (this.siteList.Count > siteNum)
            {
                this.siteList.RemoveRange(siteNum, siteList.Count - siteNum);
            }
            for (int i = 1; i <= siteNum; i++)
            {
                if (i > this.siteList.Count)
                {
                    this.siteList.Add(new SiteData { SiteName = "", RValue = null, AlarmStatus = null });
                }
                System.Windows.Forms.Panel panel = CreateSubPanel(i);
                this.ParentPanel.Controls.Add(panel);
            }
            Panel addPanel = CreateAddPanel();
            this.ParentPanel.Controls.Add(addPanel);
            updateDeviceList();
        }


        /// <summary>
        /// Builds the trailing "add" tile; its label fills the whole tile, so clicks land on the
        /// label.
        /// </summary>
        private NoFlickerPanel CreateAddPanel()
        {
            // 使用无闪烁面板
            var panel = new NoFlickerPanel
            {
                Name = "AddPanel",
                BackColor = Color.FromArgb(198, 25, 52, 95),
                BorderStyle = BorderStyle.None,
                Size = new Size(196, 210),
                Margin = new Padding(20, 10, 20, 10),
                Padding = new Padding(0, 0, 0, 10),
                Location = new Point(30, 20)
            };

            Label label = new Label
            {
                Name = "AddLabel",
                Text = "＋" + LanguageManager.GetString("Form1_PanelSite_Add"),
                Font = new Font("黑体", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134))),
                AutoSize = false,
                Dock = DockStyle.Fill,
                BackColor = Color.Transparent,
                ForeColor = Color.White,
                TextAlign = ContentAlignment.MiddleCenter
            };
            label.Click += (s, e) => AddPanel_Click(s, e);
            panel.Controls.Add(label);
            return panel;
        }

        /// <summary>
        /// The 255 limit matches the one-byte device address and the 255 recodingOffset slots. The
        /// new site is added here, so the padding step in resetPanel does not run.
        /// </summary>
        private void AddPanel_Click(object sender, EventArgs e)
        {
            if (this.siteNum == 255)
            {
                MessageBox.Show(LanguageManager.GetString("Message_MaxSite"));
                return;
            }
            this.siteNum += 1;
            this.siteList.Add(new SiteData { SiteName = "", RValue = null, AlarmStatus = null });
            resetPanel();
        }

        /// <summary>
        /// The tile's Tag holds its 1-based site number. Removing that entry shifts every later
        /// site down one address, so their names move to the next lower device address.
        /// </summary>
        private void DelPanel_Click(object sender, EventArgs e)
        {
            Label dialogButton = (Label)sender;
            int index = (int)dialogButton.Tag;

            // 显示消息框
            DialogResult result = MessageBox.Show(
                LanguageManager.GetString("Message_DelSite"),
                LanguageManager.GetString("Message_Notice"),
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Warning);

            // 检查用户的选择
            if (result == DialogResult.Yes)
            {
                this.siteNum--;
                this.siteList.Remove(this.siteList[index - 1]);
                resetPanel();
            }
        }

        /// <summary>
        /// Requires siteList to hold at least index entries. The name suffixes match the lookups in
        /// Serial_DataReceived and Serial_putCurrentDeviceAddress, and the two value labels are
        /// data-bound to siteList[index - 1].
        /// </summary>
        private NoFlickerPanel CreateSubPanel(int index)
        {
            var panel = new NoFlickerPanel
            {
                Name = $"PanelDItem{index}",
                BackColor = Color.FromArgb(198, 25, 52, 95),
                BorderStyle = BorderStyle.None,
                Size = new Size(196, 220),
                Margin = new Padding(20, 10, 20, 10),
                Padding = new Padding(0, 0, 0, 10),
                Location = new Point(30, 20)
            };


            var LabelDel = new Label
            {
                Name = $"LabelDItemDel{index}",
                Text = "×",
                BackColor = Color.Red,
                Location = new Point(168, 0),
                Font = new Font("黑体", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134))),
                ForeColor = Color.White,
                AutoSize = true,
                Tag = index,
            };


            var LabelUrlDItem = new Label
            {
                Name = $"LabelDItemUrl{index}",
                Text = index.ToString(),
                Location = new Point(85, 20),
                Font = new Font("黑体", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134))),
                AutoSize = true,
                Size = new Size(30, 25),
                ForeColor = Color.White,
                TextAlign = ContentAlignment.MiddleCenter

            };
            var LabelDItemR = new Label
            {
                Name = $"LabelDItemR{index}",
                Text = LanguageManager.GetString("Form1_PanelSite_R"),
                Location = new Point(13, 64),
                Font = new Font("黑体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134))),
                ForeColor = Color.White,
                Size = new Size(49, 19)
            };


            var LabelDataRDItem = new Label
            {
                BorderStyle = BorderStyle.None,
                Font = new Font("黑体", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134))),
                Location = new Point(60, 63),
                Name = $"DItemRValue{index}",
                Padding = new Padding(0),
                ForeColor = Color.White,
                Size = new Size(120, 22),
                AutoSize = false,
            };

            var LabelDItemAlarm = new Label
            {
                Name = $"LabelDItemAlarm{index}",
                Text = LanguageManager.GetString("Form1_PanelSite_Alarm"),
                Location = new Point(13, 110),
                Font = new Font("黑体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134))),
                ForeColor = Color.White,
                Size = new Size(49, 19)
            };

            var DItemAlarmStatusLabel = new Label
            {
                Name = $"DItemAlarmStatusLabel{index}",
                Location = new Point(65, 105),
                Font = new Font("黑体", 19F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134))),
                Margin = new Padding(0),
                Size = new Size(99, 29),
                ForeColor = Color.Red,
                AutoSize = false,
                TextAlign = ContentAlignment.MiddleLeft,
            };

            var ButtonDItem = new Button
            {
                Name = $"ButtonDItem{index}",
                Text = siteList[index - 1].SiteName + LanguageManager.GetString("Form1_PanelSite_Set"),
                Location = new Point(20, 168),
                Size = new Size(156, 30),
                Padding = new Padding(0, 3, 0, 3),
                Font = new Font("黑体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134))),
                ForeColor = Color.White,
                TabIndex = index,
                Tag = index,
                BackColor = Color.FromArgb(25, 52, 95),
                FlatStyle = FlatStyle.Flat,
                FlatAppearance = {
                BorderColor = Color.FromArgb(42, 150, 239),
                BorderSize = 1,    // 边框粗细
                MouseOverBackColor = Color.FromArgb(38,78,145) // 悬停效果
                },
                AutoEllipsis = true,
                AutoSize = false
            };


            LabelUrlDItem.Paint += new PaintEventHandler(this.label1_Paint);

            ButtonDItem.Click += new EventHandler(SubPanelButton_Click);
            LabelDel.Click += new EventHandler(DelPanel_Click);

            // Formatting is enabled, so a null RValue shows "---" and a null AlarmStatus shows a
            // space.
            LabelDataRDItem.DataBindings.Add("Text", siteList[index - 1], "RValue", true, DataSourceUpdateMode.OnPropertyChanged, "---");
            DItemAlarmStatusLabel.DataBindings.Add("Text", siteList[index - 1], "AlarmStatus", true, DataSourceUpdateMode.OnPropertyChanged, " ");

            panel.Controls.Add(LabelDel);
            panel.Controls.Add(LabelUrlDItem);

            panel.Controls.Add(LabelDItemR);
            panel.Controls.Add(LabelDataRDItem);

            panel.Controls.Add(LabelDItemAlarm);
            panel.Controls.Add(DItemAlarmStatusLabel);



            panel.Controls.Add(ButtonDItem);
            // Raises the two value labels above their caption labels; the reading label's left
            // edge overlaps the "R" caption.
            LabelDataRDItem.BringToFront();
            DItemAlarmStatusLabel.BringToFront();
            return panel;
        }


        /// <summary>
        /// Draws a 2-pixel white border inside the label bounds, using Width-1 and Height-1 so the
        /// right and bottom edges stay visible, then draws the text centred. It is attached to each
        /// tile's number label.
        /// </summary>
        private void label1_Paint(object sender, PaintEventArgs e)
        {
            Label label = (Label)sender;
            // 绘制自定义边框
            using (Pen borderPen = new Pen(Color.White, 2))
            {
                e.Graphics.DrawRectangle(borderPen,
                    0, 0, label.Width - 1, label.Height - 1);
            }

            // 绘制文字（避免重影）
            TextRenderer.DrawText(
                e.Graphics,
                label.Text,
                label.Font,
                new Rectangle(0, 0, label.Width, label.Height),
                label.ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter
            );
        }
        /// <summary>
        /// The Tag is the 1-based site number. Replies are detached and polling stopped while Form4
        /// uses the shared port. Polling and the handler are restored whatever the dialog's result.
        /// </summary>
        private void SubPanelButton_Click(object sender, EventArgs e)
        {
            Button itemSetButton = (Button)sender;
            int currentButtonIndex = (int)itemSetButton.Tag;
            if (currentButtonIndex < 0 || currentButtonIndex > 256)
            {
                MessageBox.Show(LanguageManager.GetString("Message_AddressError"));
                return;
            }

            this.serial.DataReceived -= Serial_DataReceived;
            this.pollingAll?.StopPollingAsync();
            using (Form4 form4 = new Form4(this.serial))
            {
                form4.siteName = this.siteList[currentButtonIndex - 1].SiteName;
                form4.siteUrl = currentButtonIndex;
                var result = form4.ShowDialog();
                Console.WriteLine(result.ToString());
                if (result == DialogResult.OK)
                {
                    this.siteList[currentButtonIndex - 1].SiteName = form4.siteName;
                    // The button text is not data-bound, so it is rebuilt by hand after the name
                    // changes.
                    itemSetButton.Text = this.siteList[currentButtonIndex - 1].SiteName + LanguageManager.GetString("Form1_PanelSite_Set");

                }

                updateDeviceList();
                this.serial.DataReceived += Serial_DataReceived;
            }
        }

        /// <summary>
        /// Form2 gets the serial link, device list and poller. OK copies the count, columns and
        /// office details back and rebuilds the tiles, which also restarts polling. Any other
        /// result only restarts polling.
        /// </summary>
        private void MenuItemBaseSetting_Click(object sender, EventArgs e)
        {
            this.pollingAll?.StopPollingAsync();
            using (Form2 form2 = new Form2(this.serial, this.devicesAll, this.pollingAll))
            {
                form2.siteTotal = this.siteNum;
                form2.viewCol = this.ParentPanel.ColumnCount;
                form2.officeInfo = this.OfficeInfo;
                form2.telePhoneNumber = this.TelePhoneNumber;
                form2.allVersionCode = this.allVersionCode;
                DialogResult result = form2.ShowDialog();
                if (result == DialogResult.OK)
                {
                    this.siteNum = form2.siteTotal;
                    this.columnNum = form2.viewCol;
                    this.ParentPanel.ColumnCount = form2.viewCol;
                    this.OfficeInfo = form2.officeInfo;
                    this.TelePhoneNumber = form2.telePhoneNumber;
                    OfficeText.Text = OfficeInfo;
                    TelephoneNum.Text = TelePhoneNumber;
                    Console.WriteLine(allVersionCode);
                    resetPanel();
                }
                else
                {
                    updateDeviceList();
                }
            }
        }

        /// <summary>
        /// Opens the serial dialog in non-startup mode (false); polling restarts only if the port
        /// is open afterwards.
        /// </summary>
        private void MenuItemSerial_Click(object sender, EventArgs e)
        {
            this.pollingAll?.StopPollingAsync();
            using (Form3 form3 = new Form3(this.serial, false))
            {
                form3.ShowDialog();
                if (serial?.IsOpen == true)
                {
                    updateDeviceList();
                }
            }
        }



        /// <summary>
        /// Both value labels of a tile are bound to the same SiteData, so they share one binding
        /// manager. ResumeBinding pushes that object's current values into the labels.
        /// </summary>
        private void ChangeSiteView(int index)
        {
            BindingManagerBase bm = this.BindingContext[this.siteList[index]];
            bm.ResumeBinding(); // 强制刷新控制器
        }


        /// <summary>
        /// Polling restarts whatever result Form5 returns.
        /// </summary>
        private void D485UrlSeting_Click(object sender, EventArgs e)
        {
            this.pollingAll?.StopPollingAsync();
            using (Form5 form5 = new Form5(this.serial))
            {
                DialogResult result = form5.ShowDialog();
                updateDeviceList();
            }
        }

        /// <summary>
        /// Polling restarts whatever result Form6 returns.
        /// </summary>
        private void D4GUrlSeting_Click(object sender, EventArgs e)
        {
            this.pollingAll?.StopPollingAsync();
            using (Form6 form6 = new Form6(this.serial))
            {
                form6.ShowDialog();
                updateDeviceList();
            }
        }
        /// <summary>
        /// Yes detaches replies, stops polling and closes the port, and saving then follows on
        /// application exit. No cancels the close.
        /// </summary>
        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            DialogResult result = MessageBox.Show(
                LanguageManager.GetString("Message_CloseProgram"),
                LanguageManager.GetString("Message_Notice"),
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Warning);

            // 检查用户的选择
            if (result == DialogResult.Yes)
            {
                this.serial.DataReceived -= Serial_DataReceived;
                this.pollingAll?.StopPollingAsync();
                this.serial.Close();
            }
            else
            {
                // 如果用户选择 "No"，则取消关闭
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Toggles between en-US and zh-CN, and any other culture switches to en-US. resetPanel
        /// rebuilds the tiles because their texts were read from LanguageManager when they were
        /// created.
        /// </summary>
        private void ChangeLanguage_Click(object sender, EventArgs e)
        {
            pollingAll?.StopPollingAsync();
            string lang = Thread.CurrentThread.CurrentUICulture.Name;
            if (lang == "en-US")
            {
                lang = "zh-CN";
            }
            else
            {
                lang = "en-US";
            }
            LanguageManager.SetLanguage(lang);
            LanguageManager.ApplyLanguageToForm(this);
            this.resetPanel();
        }

        /// <summary>
        /// Shows the help window modally; its result is not used.
        /// </summary>
        private void MenuItemHelp_Click(object sender, EventArgs e)
        {
            using (FormHelp form7 = new FormHelp())
            {
                DialogResult result = form7.ShowDialog();
            }
        }
    }
}
