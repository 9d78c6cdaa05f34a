/*
 * Shows one panel per monitoring site in a table, polls the site devices over a serial link, and
 * turns each Modbus reply into resistance, current and alarm values on those panels. Site count,
 * column count and the two footer texts are kept in application settings, and the site list is
 * kept in a binary file beside the executable; Form1_Load reads both, and Save_LocalData writes
 * both when the application exits. resetPanel is the hub: it rebuilds every site panel from
 * siteList and then calls updateDeviceList, which builds a new device list and starts a new
 * PollingManager. Serial replies and timeout callbacks change SiteData entries on the UI thread,
 * and ChangeSiteView pushes those values into the data-bound labels. The configuration dialogs
 * stop polling before they open and restart it afterwards through updateDeviceList or resetPanel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using FENDARIA.Properties;

namespace FENDARIA
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// siteNum is the count of site panels and of polled devices; AddPanel_Click stops at 255
        /// and updateDeviceList polls only for 1 to 255. columnNum is the table column count, which
        /// Form1_Load sets to 7 when the stored setting is not positive.
        /// </summary>
        private int siteNum = 0,columnNum = 7;//点数,列数
        private SerialManager serial;//串口管理类实例
        private HistoryManager history;//历史管理类实例
        private List<Device> devicesAll;//设备集合
        private PollingManager pollingAll;//轮询控制
        /// <summary>
        /// -1 means no version has been chosen for all sites. MenuItemBaseSetting_Click takes a new
        /// value from Form2, and resetPanel gives it to new sites, using 0 while it is still -1.
        /// Version 0 sites show resistance and current; version 1 sites show resistance only.
        /// </summary>
        private int allVersionCode = -1;//所有站点版本号

        /// <summary>
        /// 每个点的站点信息
        /// </summary>
        List<SiteData> siteList = new List<SiteData>();
        /// <summary>
        /// Loaded from settings in Form1_Load, shown in the footer labels, changed through Form2
        /// and written back by Save_LocalData.
        /// </summary>
        string OfficeInfo = string.Empty, TelePhoneNumber = string.Empty;//单位信息，电话号码
        /// <summary>
        /// B格式序列化，集合 文件格式
        /// </summary>
        private BinaryFormatter formatter = new BinaryFormatter();
        /// <summary>
        /// Written by Save_LocalData and read back in Form1_Load through SiteListBinder.
        /// </summary>
        private readonly string filePath = AppDomain.CurrentDomain.BaseDirectory + @"\sites.dat";

        /// <summary>
        /// 绘制相应曲线
        /// </summary>
        private DeviceHistoryRecord deviceHistoryRecord = new DeviceHistoryRecord();

        /// <summary>
        /// Minimum number of seconds between two history records of one site, compared with Unix
        /// seconds. Example: a site recorded at 1000 is recorded again only once the timestamp
        /// exceeds 1060, so 1061 or later.
        /// </summary>
        private static readonly long SAVE_TIME = 60L; // 60秒
        /// <summary>
        /// True from OnResizeBegin to OnResizeEnd, so OnPaint skips drawing the background while
        /// the window is being dragged.
        /// </summary>
        private bool _isResizing = false;
        /// <summary>
        /// One-shot flag. MenuItemBaseSetting_Click sets it when Form2 picks a new version for all
        /// sites; the next resetPanel stamps that version on every site and then clears the flag.
        /// </summary>
        private bool isInitPanel = false;
        /// <summary>
        /// 缓存背景图，避免 OnPaint 中重复解码
        /// </summary>
        private readonly Bitmap _cachedPanelBg = Resources.Form1Panel_BackgroundImage;
        /// <summary>
        /// Drawn across the whole client area by OnPaint. _cachedPanelBg is shared as the
        /// background of every site panel and of the add panel.
        /// </summary>
        private readonly Bitmap _cachedFormBg = Resources.Form1Center_BackgroundImage;

        /// <summary>
        /// Builds the designer controls, creates the serial and history managers, and then shows
        /// Form3 modally with the serial manager before the main window appears. Any exception in
        /// this sequence shows a message and ends the process with exit code 1.
        /// </summary>
        public Form1()
        {
            // 先设置 BackgroundImage 再禁用绘制
            BackgroundImage = _cachedFormBg;
            DoubleBuffered = true;
            SuspendLayout();
            InitializeComponent();
            try
            {
                //串口数据
                devicesAll = new List<Device>();
                // Applies the system UI culture to the form before the managers are created.
                InitializeLanguage();//多语言选择
                // Serial_DataReceived is subscribed immediately, but it ignores replies until a
                // PollingManager exists and reports that it is running.
                serial = new SerialManager();

                // 注册到事件中
                serial.DataReceived += Serial_DataReceived;

                history = new HistoryManager();

                // Hooking ApplicationExit means settings and sites are saved whenever the
                // application ends, whether or not FormClosing ran.
                Application.ApplicationExit += OnApplicationExit;
                ResumeLayout(false);
                PerformLayout();

                // The main window stays hidden while the progress dialog is modal. It is shown
                // afterwards whatever that dialog returns.
                Hide();

                //显示进度条窗口
                using (var progress = new Form3(serial, true))
                {
                    progress.ShowDialog();
                    base.Show();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"初始化失败: {ex.Message}");
                // 构造中的窗体关不掉，Run 会拿到已释放的窗体：直接结束程序
                Environment.Exit(1);
            }
            // With Opaque set, the form skips its own background erase and relies on OnPaint to
            // draw the cached image. AllPaintingInWmPaint together with OptimizedDoubleBuffer
            // makes all of that drawing go through one buffered paint pass.
            SetStyle(ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        // 覆盖 CreateParams 以启用 WS_EX_COMPOSITED
        protected override CreateParams CreateParams
        {
            // WS_EX_COMPOSITED makes Windows paint the form and all of its children bottom to top
            // with double buffering. This reduces flicker among the many transparent panels and
            // labels.
            get
            {
                var cp = base.CreateParams;
                cp.ExStyle |= 0x02000000; // WS_EX_COMPOSITED
                return cp;
            }
        }

        /// <summary>
        /// Marks the start of a drag resize so OnPaint stops drawing during it.
        /// </summary>
        protected override void OnResizeBegin(EventArgs e)
        {
            _isResizing = true;
            base.OnResizeBegin(e);
        }

        protected override void OnResizeEnd(EventArgs e)
        {
            _isResizing = false;
            // Repaints once at the final size, because the background was skipped during the drag.
            this.Invalidate();
            base.OnResizeEnd(e);
        }

        /// <summary>
        /// 把图片画到 窗体上
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // During a resize nothing is drawn, and because of the Opaque style the previous
            // pixels stay on screen.
            if (_isResizing) return;
            if (_cachedFormBg != null)
                e.Graphics.DrawImage(_cachedFormBg, this.ClientRectangle);
        }

        #region 多语言选择
        /// <summary>
        /// Uses the current thread's UI culture name, for example "zh-CN", as the language key.
        /// </summary>
        private void InitializeLanguage()
        {
            // 获取当前系统语言
            string culture = Thread.CurrentThread.CurrentUICulture.Name;
            // 手动设置当前语言（可选）
            LanguageManager.SetLanguage(culture);
            // 应用当前语言到主窗口
            LanguageManager.ApplyLanguageToForm(this);
        }
        #endregion

        private void OnApplicationExit(object sender, EventArgs e)
        {
            Save_LocalData();
        }
        /// <summary>
        /// Settings are saved first and the site list second. Errors in settings, directory or file
        /// handling appear in a message box, while serialization errors are swallowed inside.
        /// </summary>
        private void Save_LocalData()
        {
            try
            {
                // 保存总数到用户设置
                Settings.Default.SiteNum = siteNum;
                Settings.Default.ColumnNum = columnNum;
                Settings.Default.OfficeInfo = OfficeInfo;
                Settings.Default.TelePhoneNumber = TelePhoneNumber;
                Settings.Default.Save();

                // 确保目录存在
                string directory = Path.GetDirectoryName(filePath);
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                // Live readings and alarm state are cleared on the same objects before writing, so
                // the file holds only names, versions and thresholds. On the next start the labels
                // show "---" until new data arrives.
                siteList.ForEach(item =>
                {
                    item.RValue = null;
                    item.IValue = null;
                    item.IUnit = "mA";
                    item.AlarmStatus = null;
                });

                // 保存站点列表到文件
                using (FileStream fs = new FileStream(filePath, FileMode.Create))
                {
                    try
                    {
                        formatter.Serialize(fs, siteList);
                    }
                    catch (Exception) { }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, LanguageManager.GetString("Message_error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // ================= 数据处理 =================
        private void Serial_DataReceived(byte[] response)
        {
            // Serial events may arrive on another thread. Invoke runs this method again
            // synchronously on the UI thread, so every step below touches controls and siteList
            // only from that thread.
            if (InvokeRequired)
            {
                Invoke(new Action(() => Serial_DataReceived(response)));
                return;
            }

            // Replies are dropped when no polling manager exists or it is not running, for example
            // after StopPollingAsync was called for a dialog.
            if (!(pollingAll?.IsRunning ?? false)) return;

            // Example: the bytes {0x01, 0x03} become "01 03".
            string hex = BitConverter.ToString(response).Replace("-", " ");
            Console.WriteLine($"主界面接收到的数据：{hex} ，时间: {DateTime.Now:HH:mm:ss.fff}");

            //轮训开始
            deviceIndex = pollingAll.CurrentDeviceIndex;
            // The polling manager's current indices identify which device and command this reply
            // answers. Out-of-range indices drop the reply.
            if (deviceIndex < 0 || deviceIndex >= devicesAll.Count) return;
            commandIndex = pollingAll.CurrentCommandIndex;
            if (commandIndex < 0 || commandIndex >= devicesAll[deviceIndex].Commands.Count) return;

            // 解析响应
            if (ModbusResponseParser.TryParseResponse(response, out byte address, out byte[] data))//解析数据 将字节转化为数据
            {
                // 获取原始寄存器值（假设都是16位）
                int count = data.Length / 2;
                // The registers are read from the raw response, starting after the address,
                // function and byte-count bytes of a Modbus read reply, high byte first. Example:
                // response bytes 3 and 4 of 0x01 and 0xF4 give registers[0] = 500.
                ushort[] registers = new ushort[count];
                for (int i = 0; i < count; i++)
                {
                    int offset = 3 + i * 2;
                    registers[i] = (ushort)((response[offset] << 8) | response[offset + 1]);
                }

                string name = devicesAll[deviceIndex].Commands[commandIndex].Name;
                byte register = devicesAll[deviceIndex].Commands[commandIndex].Register;
                Console.WriteLine($"地址: {address:X2}, 寄存器: {register:X2} ({name}), 数据字(共{count}个): {string.Join(", ", registers)}");

                // Anything shorter than 12 registers is ignored, even though the code below reads
                // only indices 0 to 8.
                if (count < 12)
                {
                    return;
                }

                // The register comes from the command being polled, not from the reply bytes.
                switch (register)
                {
                    // A register 0x01 reply is a full measurement block. [0] is resistance in
                    // hundredths of an ohm, [2] is the resistance alarm threshold, [6] is current
                    // in tenths, [7] is the unit flag (1 means A, anything else mA) and [8] is the
                    // current alarm threshold. The site is taken from the address in the reply,
                    // and address n maps to siteList[n-1].
                    case 0x01:
                        // 更新下限阈值——电阻
                        //更新下限阈值——电流
                        siteList[address - 1].RAlarmValue = registers[2];
                        if (siteList[address - 1].VersionCode == 0)
                        {
                            siteList[address - 1].IAlarmValue = registers[8];
                        }

                        #region 实时数据更新
                        //基准单位为欧(Ω)，上限500欧
                        double R = registers[0] / 100.0;
                        // Example: 12345 gives 123.45, shown as "123.45"; 50000 gives 500.00,
                        // shown as "OL".
                        siteList[address - 1].RValue = R >= 500 ? "OL" : R.ToString("0.00");

                        // The panel and label names match the ones built in CreateSubPanel, and
                        // the first match of each recursive search is used.
                        var subPanel = ParentPanel.Controls.Find($"PanelDItem{address}", true);
                        var labelR = subPanel[0].Controls.Find($"DItemRValue{address}", true);
                        // 默认显示电阻和电流正常值
                        double A = 0;
                        // A threshold of 0 or 500 disables the resistance alarm. Otherwise a
                        // reading at or above the threshold alarms; for example, a threshold of 10
                        // and R = 12.3 alarm.
                        bool isAlarmR = (siteList[address - 1].RAlarmValue != 0 && siteList[address - 1].RAlarmValue != 500 && R >= siteList[address - 1].RAlarmValue);
                        if (siteList[address - 1].VersionCode == 0)
                        {
                            var labelA = subPanel[0].Controls.Find($"DItemAValue{address}", true);
                            // Example: registers[6] = 123 gives 12.3, in A or mA depending on
                            // registers[7].
                            A = registers[6] / 10.0;
                            if (registers[7] == 0x01)
                                //基准单位为A，上限5000A
                                siteList[address - 1].IUnit = "A";
                            else
                                siteList[address - 1].IUnit = "mA";

                            string IV = $"{A:0.0}{siteList[address - 1].IUnit}";
                            // Only the exact text "5000.0A" becomes "OL", which needs registers[6]
                            // = 50000 with unit flag 1. Any other reading is shown as a number
                            // without its unit, because the unit is bound separately through
                            // IUnit.
                            siteList[address - 1].IValue = (IV == "5000.0A") ? "OL" : A.ToString("0.0");
                            // Converts to mA before comparing with IAlarmValue. Example: 1.5 A
                            // becomes 1500.
                            double ampConvertMilliAmpA = registers[7] == 1 ? A * 1000 : A;
                            bool isAlarmA = (siteList[address - 1].IAlarmValue != 0 && ampConvertMilliAmpA >= siteList[address - 1].IAlarmValue);
                            // Any alarm sets the speaker symbol and turns the alarming value red.
                            // A value that is not alarming turns white, and with no alarm at all
                            // the status is cleared.
                            if (isAlarmA && isAlarmR)
                            {
                                siteList[address - 1].AlarmStatus = "📢";
                                if (isAlarmA) labelA[0].ForeColor = Color.Red;
                                if (isAlarmR) labelR[0].ForeColor = Color.Red;
                            }
                            else
                            {
                                if (!isAlarmR && isAlarmA)
                                {
                                    siteList[address - 1].AlarmStatus = "📢";
                                    labelR[0].ForeColor = Color.White;
                                    labelA[0].ForeColor = Color.Red;
                                }
                                if (!isAlarmA && isAlarmR)
                                {
                                    siteList[address - 1].AlarmStatus = "📢";
                                    labelA[0].ForeColor = Color.White;
                                    labelR[0].ForeColor = Color.Red;
                                }
                                if(!isAlarmR && !isAlarmA)
                                {
                                    labelR[0].ForeColor = Color.White;
                                    labelA[0].ForeColor = Color.White;
                                    siteList[address - 1].AlarmStatus = null;
                                }
                            }
                        }
                        else if (siteList[address - 1].VersionCode == 1)
                        {
                            if (isAlarmR)
                            {
                                siteList[address - 1].AlarmStatus = "📢";
                                labelR[0].ForeColor = Color.Red;
                            }
                            else {
                                labelR[0].ForeColor = Color.White;
                                siteList[address - 1].AlarmStatus = null;
                            }
                        }

                        // 历史记录存储
                        long timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                        // Each site 1 to 255 has its own last-save time in recodingOffset. The
                        // value 0 means never saved, so the first reading of a site is always
                        // recorded.
                        if (recodingOffset[address - 1] == 0 || timestamp - recodingOffset[address - 1] > SAVE_TIME)
                        {
                            Console.WriteLine($"I setData，{deviceHistoryRecord.Address},{address}");

                            // The single deviceHistoryRecord object is overwritten for every save.
                            recodingOffset[address - 1] = timestamp;
                            deviceHistoryRecord.Address = address;
                            // Stored values are capped: R at or above 206 is stored as 205, and A
                            // at or above 201 is stored as 200.
                            deviceHistoryRecord.RValue = R >= 206 ? 205 : R;
                            deviceHistoryRecord.IValue = A >= 201 ? 200 : A;
                            deviceHistoryRecord.Timestamp = DateTime.Now;
                            // The raw unit flag is stored, not the converted unit text.
                            deviceHistoryRecord.Unit = registers[7];

                            Console.WriteLine($"deviceHistoryRecord.Address，{deviceHistoryRecord.Address}");
                            history.Save(deviceHistoryRecord);
                        }
                        #endregion
                        // 更新界面
                        ChangeSiteView(address - 1);
                        break;
                    // Replies to any other command register change nothing.
                    default:
                        break;
                }
            }
            else
            {
                //设备数据异常
                int addr = devicesAll[deviceIndex].Address;
                siteList[addr - 1].RValue = LanguageManager.GetString("Form1_PanelSite_error");
                if (siteList[addr - 1].VersionCode == 0)
                {
                    siteList[addr - 1].IValue = LanguageManager.GetString("Form1_PanelSite_error");
                }

                ChangeSiteView(addr - 1);
                Console.WriteLine($"设备地址{devicesAll[deviceIndex].Address:X2}");
            }
        }

        //==================数据处理结束==========================================================================================
        /// <summary>
        /// 基本信息。文件读取
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            // Stored values that are not positive fall back to 0 sites and 7 columns.
            siteNum = Settings.Default.SiteNum > 0 ? Settings.Default.SiteNum : 0;
            columnNum = Settings.Default.ColumnNum > 0 ? Settings.Default.ColumnNum : 7;
            OfficeInfo = Settings.Default.OfficeInfo;
            TelePhoneNumber = Settings.Default.TelePhoneNumber;

            OfficeText.Text = OfficeInfo;
            TelephoneNum.Text = TelePhoneNumber;

            // The column count must be set before resetPanel adds panels, so they flow into the
            // right cells.
            ParentPanel.ColumnCount = columnNum;//列数

            // The list ends up empty when the file is absent, refused or damaged. resetPanel then
            // pads it with new sites up to siteNum.
            siteList.Clear();
            if (File.Exists(filePath))
            {
                using (FileStream fs = new FileStream(filePath, FileMode.Open))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    // The binder limits which types sites.dat may name. Any other type throws
                    // SerializationException; a refused, empty or damaged file starts with no
                    // saved sites, as if it were absent.
                    formatter.Binder = new SiteListBinder();
                    try { siteList = (List<SiteData>)formatter.Deserialize(fs); }
                    catch (Exception) { siteList = new List<SiteData>(); }
                }
            }
            // Builds the panels and starts polling. The Scroll handler is attached afterwards.
            resetPanel();
            Form1Center.Scroll += Form1Center_Scroll;
        }
        /// <summary>
        /// Attached in Form1_Load; it currently performs no action.
        /// </summary>
        private void Form1Center_Scroll(object sender, ScrollEventArgs e)
        {
        }

        /// <summary>
        /// 仅允许还原站点列表所需的类型
        /// </summary>
        private sealed class SiteListBinder : SerializationBinder
        {
            /// <summary>
            /// Resolves the serialized type name and returns it only if IsAllowed accepts it.
            /// Otherwise it throws, and Form1_Load's catch turns that into an empty site list.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType($"{typeName}, {assemblyName}");
                if (type != null && IsAllowed(type))
                {
                    return type;
                }
                throw new SerializationException($"不允许的类型: {typeName}");
            }

            /// <summary>
            /// Arrays are judged by their element type. Any type from this program's assembly is
            /// accepted, as are primitives, enums, string, decimal and DateTime. List&lt;&gt; and
            /// Nullable&lt;&gt; are accepted only when every type argument is allowed. Example:
            /// List&lt;SiteData&gt; passes, while a Dictionary fails.
            /// </summary>
            private static bool IsAllowed(Type type)
            {
                if (type.IsArray)
                    return IsAllowed(type.GetElementType());
                if (type.Assembly == typeof(SiteData).Assembly)
                    return true;
                if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime))
                    return true;
                if (type.IsGenericType)
                {
                    Type definition = type.GetGenericTypeDefinition();
                    return (definition == typeof(List<>) || definition == typeof(Nullable<>)) && type.GetGenericArguments().All(IsAllowed);
                }
                return false;
            }
        }

        /// <summary>
        /// Always stops the current polling. A new device list and a new PollingManager are built
        /// only for 1 to 255 sites with an open port. Otherwise polling stays stopped and
        /// devicesAll keeps its previous contents.
        /// </summary>
        private void updateDeviceList()
        {
            pollingAll?.StopPollingAsync();
            if (siteNum > 0 && siteNum < 256 && (serial?.IsOpen ?? false))
            {
                devicesAll = new List<Device>();
                for (int i = 1; i <= siteNum; i++)
                {
                    // Devices use addresses 1 to siteNum, which is the same numbering as the panel
                    // names and siteList index plus 1.
                    devicesAll.Add(new Device((byte)i));
                }
                Console.WriteLine("DeviceAll.Count：" + devicesAll.Count.ToString());
                //开始轮询
                pollingAll = new PollingManager(serial, devicesAll);
                // The timeout callback is wired to each new manager before StartPolling.
                pollingAll.putCurrentDeviceAddress += Serial_putCurrentDeviceAddress;
                pollingAll.StartPolling();
            }

        }
        /// <summary>
        /// The polling manager calls this with a device address. It acts only when that device is
        /// flagged isTimeOut and sites exist; index is the 0-based position in devicesAll and
        /// siteList.
        /// </summary>
        private void Serial_putCurrentDeviceAddress(int addr)
        {
            int index = addr - 1;
            if (index >= 0 && index <= 255 && devicesAll != null && devicesAll.Count > index && devicesAll[index].isTimeOut && siteList.Count > 0)
            {
                Console.WriteLine($"{addr}设备超时");

                // The panel labels and siteList are touched only on the UI thread.
                this.Invoke(new MethodInvoker(delegate
                {
                    var subPanel = ParentPanel.Controls.Find($"PanelDItem{addr}", true);
                    var labelR = subPanel[0].Controls.Find($"DItemRValue{addr}", true);
                    labelR[0].ForeColor = Color.White;
                    if (siteList.Count >= index + 1)
                    {
                        // Timed-out sites show the localized timeout text for resistance, and for
                        // current on version 0 sites. The labels turn white again and the alarm
                        // symbol is cleared.
                        siteList[index].RValue = LanguageManager.GetString("Message_TimeOut");
                        if (siteList[addr - 1].VersionCode == 0)
                        {
                            var labelA = subPanel[0].Controls.Find($"DItemAValue{addr}", true);
                            labelA[0].ForeColor = Color.White;
                            siteList[index].IValue = LanguageManager.GetString("Message_TimeOut");
                        }

                        siteList[index].AlarmStatus = null;
                        ChangeSiteView(index);
                    }
                }));
            }
        }

        /// <summary>
        /// Fonts are collected before Dispose because each label owns a Font created in
        /// CreateSubPanel. Bindings are cleared so the disposed labels no longer follow their
        /// SiteData objects.
        /// </summary>
        private void resetPanel()
        {
            // 控件清空并释放：先解除标签的数据绑定，面板连同其标签、按钮一起释放，再释放各自的字体
            foreach (Control panel in ParentPanel.Controls.Cast<Control>().ToList())
            {
                var fonts = panel.Controls.Cast<Control>().Select(c => c.Font).ToList();
                foreach (Control c in panel.Controls) c.DataBindings.Clear();
                panel.Dispose();
                fonts.ForEach(f => f.Dispose());
            }
            // Trims extra sites. Example: with 10 entries and siteNum 8, the entries at indices 8
            // and 9 are removed.
            if (siteList.Count > siteNum)
            {
                siteList.RemoveRange(siteNum, siteList.Count - siteNum);
            }
            for (int site = 1; site <= siteNum; site++)
            {
                // After a version change in Form2, missing sites are created with the new version
                // and existing ones are overwritten. Such sites are not added again by the check
                // below, because the list already has them.
                if (isInitPanel)
                {
                    if (site > siteList.Count) {
                        siteList.Add(new SiteData() { SiteName = "", RValue = null, IValue = null, IUnit = "mA", VersionCode = allVersionCode, AlarmStatus = null, RAlarmValue = 0, IAlarmValue = 0 });
                    }
                    else {
                        siteList[site - 1].VersionCode = allVersionCode;
                    }
                    
                }
                if (site > siteList.Count)
                {
                    // The normal path: a missing site gets allVersionCode, or 0 while that is -1.
                    siteList.Add(new SiteData() { SiteName = "", RValue = null, IValue = null, IUnit = "mA", VersionCode = allVersionCode==-1?0: allVersionCode, AlarmStatus = null, RAlarmValue = 0, IAlarmValue = 0 });
                }
                var panel = CreateSubPanel(site);
                ParentPanel.Controls.Add(panel);
            }
            // The add panel is always placed last, after every site panel.
            var addPanel = CreateAddPanel();
            ParentPanel.Controls.Add(addPanel);
            // Cleared so only this rebuild applies the version. The following call then restarts
            // polling for the new site count.
            isInitPanel = false;
            updateDeviceList();
        }

        #region 添加站点按钮
        private NoFlickerPanel CreateAddPanel()
        {
            var panel = new NoFlickerPanel
            {
                Name = $"AddPanel",
                BackColor = Color.Transparent,
                BackgroundImage = _cachedPanelBg,
                BackgroundImageLayout = ImageLayout.Stretch,
                BorderStyle = BorderStyle.None,
                Size = new Size(196, 210),
                Margin = new Padding(20, 10, 20, 10),
                Padding = new Padding(0, 0, 0, 10),
                Location = new Point(30, 20)
            };

            var addLabel = new Label
            {
                Name = $"AddLabel",
                Text = $"＋{LanguageManager.GetString("Form1_PanelSite_Add")}",
                Font = new Font("黑体", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 134),
                AutoSize = false,
                Dock = DockStyle.Fill,
                BackColor = Color.Transparent,
                ForeColor = Color.White,
                TextAlign = ContentAlignment.MiddleCenter
            };
            addLabel.Click += AddPanel_Click;
            panel.Controls.Add(addLabel);

            return panel;
        }
        // 添加站点按钮
        private void AddPanel_Click(object sender, EventArgs e)
        {
            // 255 matches the size of recodingOffset and the limit in updateDeviceList.
            if (siteNum == 255)
            {
                MessageBox.Show(LanguageManager.GetString("Message_MaxSite"));
                return;
            }
            // 显示自定义对话框
            DialogResult result = Utils.CustomDialog_UI(LanguageManager.GetString("Message_Select"), LanguageManager.GetString("Message_SelectSiteType"), LanguageManager.GetString("Form1_SiteType_WithI"), LanguageManager.GetString("Form1_SiteType_WithoutI"));
            if (result == DialogResult.Yes)
            {
                // The entry is appended before resetPanel, so the trim step does not remove it.
                siteNum++;
                siteList.Add(new SiteData(){ SiteName = "", RValue = null, IValue = null, IUnit = "mA", VersionCode = 0, AlarmStatus = null, RAlarmValue = 0, IAlarmValue = 0 });
                resetPanel();
            }
            else if (result == DialogResult.No)
            {
                siteNum++;
                siteList.Add(new SiteData() { SiteName = "", RValue = null, IValue = null, IUnit = "mA", VersionCode = 1, AlarmStatus = null, RAlarmValue = 0, IAlarmValue = 0 });
                resetPanel();
            }
        }

        #endregion

        #region 删除站点按钮--label1
        // 删除站点按钮——label1点击事件
        private void DelPanel_Click(object sender, EventArgs e)
        {
            // The Tag holds the 1-based site number set in CreateSubPanel. Later sites move up one
            // number, because resetPanel renumbers the panels from list order.
            var label = (Label)sender;
            int url = (int)label.Tag;

            if (MessageBox.Show(LanguageManager.GetString("Message_DelSite"), LanguageManager.GetString("Message_Notice"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                siteNum--;
                siteList.Remove(siteList[url - 1]);
                resetPanel();
            }
        }

        #endregion

        #region 子面板：挂载编号按钮——label2\挂载点名称label3 \接地阻值label4 \电流label5\设置按钮label9

        /// <summary>
        /// 创建子面板函数
        /// </summary>
        /// <param name="index">序号</param>
        /// <returns></returns>
        private NoFlickerPanel CreateSubPanel(int index)
        {
            // 动态显示 DItemAlarmLabel和DItemAlarmStatusLabel位置，0不显示，40占位显示
            int top = siteList[index - 1].VersionCode == 0 ? 40 : 0;
            // 面板
            var panel = new NoFlickerPanel
            {
                Name = $"PanelDItem{index}",
                BackColor = Color.Transparent, // 透明背景让Parent的背景显示
                BackgroundImage = _cachedPanelBg,//图片文件
                BackgroundImageLayout = ImageLayout.Stretch,//拉伸图片
                BorderStyle = BorderStyle.None,//删除默认边框
                Size = new Size(196, 220),//面板大小
                Margin = new Padding(20, 10, 20, 10),//每一块面板的间隔
                Padding = new Padding(0, 0, 0, 10),//面板内间距
                Location = new Point(30, 20)//面板起始位置
            };

            // 右上角删除按钮
            var DelPanelButton = new Label
            {
                Name = $"LabelDItemDel{index}",
                Text = "×",
                BackColor = Color.Red,
                Location = new Point(168, 0),
                Font = new Font("黑体", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 134),
                ForeColor = Color.White,
                AutoSize = true,
                Tag = index
            };

            // The site number label is framed and re-centred by label1_Paint.
            var UrlLabel = new Label
            {
                Name = $"LabelDItemUrl{index}",
                Text = index.ToString(), //编号
                Location = new Point(85, 16),
                Font = new Font("黑体", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 134),
                AutoSize = true,
                Size = new Size(30, 25),
                ForeColor = Color.White,
                TextAlign = ContentAlignment.MiddleCenter
            };

            // 第三行：接地阻值
            var RValueLabel = new Label
            {
                Name = $"LabelDItemR{index}",
                Text = LanguageManager.GetString("Form1_PanelSite_R"),
                Location = new Point(13, 54),
                Font = new Font("黑体", 12F, FontStyle.Regular, GraphicsUnit.Point, 134),
                ForeColor = Color.White,
                Size = new Size(49, 19)
            };

            // Current captions and values are added to the panel only for version 0 sites.
            var AValueLabel = new Label
            {
                Name = $"LabelDItemA{index}",
                Text = LanguageManager.GetString("Form1_PanelSite_I"),
                Location = new Point(13, 93),
                Font = new Font("黑体", 12F, FontStyle.Regular, GraphicsUnit.Point, 134),
                ForeColor = Color.White,
                Size = new Size(49, 19)
            };

            var RUnitLabel = new Label
            {
                Name = $"DItemRUnit{index}",
                Text = "Ω",
                Location = new Point(65, 49),
                Font = new Font("黑体", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 134),
                ForeColor = Color.White,
                Margin = new Padding(0),
                TextAlign = ContentAlignment.MiddleRight,
                Size = new Size(108, 29)
            };
            // This label has no text of its own; for version 0 it takes the site's IUnit through
            // its binding.
            var AUnitLabel = new Label
            {
                Name = $"DItemAUnit{index}",
                Location = new Point(65, 88),
                Font = new Font("黑体", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 134),
                ForeColor = Color.White,
                Margin = new Padding(0),
                TextAlign = ContentAlignment.MiddleRight,
                Size = new Size(108, 29)
            };
            
            // 总阻值显示框
            var RValueDLabel = new Label
            {
                BorderStyle = BorderStyle.None,
                Font = new Font("黑体", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 134),
                Location = new Point(60, 53),
                Name = $"DItemRValue{index}",
                Padding = new Padding(0),
                ForeColor = Color.White,
                Size = new Size(86, 22),
                AutoSize = false
            };
            // 第四行：电流总阻和电流
            var AValueDLabel = new Label
            {
                BorderStyle = BorderStyle.None,
                Font = new Font("黑体", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 134),
                ForeColor = Color.White,
                Location = new Point(60, 92),
                Name = $"DItemAValue{index}",
                Padding = new Padding(0),
                Size = new Size(86, 22),
                AutoSize = false
            };

            // 显示站点报警开关状态Label
            var AlarmLabel = new Label
            {
                Name = $"LabelDItemAlarm{index}",
                Text = LanguageManager.GetString("Form1_PanelSite_Alarm"),
                Location = new Point(13, 90 + top),
                Font = new Font("黑体", 12F, FontStyle.Regular, GraphicsUnit.Point, 134),
                ForeColor = Color.White,
                Size = new Size(49, 19)
            };

            // 报警：采用符号📢
            var DItemAlarmStatusLabel = new Label
            {
                Name = $"DItemAlarmStatusLabel{index}",
                Location = new Point(65, 85 + top),
                Font = new Font("黑体", 19F, FontStyle.Regular, GraphicsUnit.Point, 134),
                Margin = new Padding(0),
                Size = new Size(99, 29),
                ForeColor = Color.Red,
                AutoSize = false,
                TextAlign = ContentAlignment.MiddleLeft,
            };

            // 设置按钮
            var button = new Button
            {
                Name = $"ButtonDItem{index}",
                Text = siteList[index - 1].SiteName + LanguageManager.GetString("Form1_PanelSite_Set"),
                Location = new Point(20, 168),
                Size = new Size(156, 30),
                Padding = new Padding(0, 3, 0, 3),
                Font = new Font("黑体", 9F, FontStyle.Regular, GraphicsUnit.Point, 134),
                ForeColor = Color.White,
                TabIndex = index,
                Tag = index,
                BackColor = Color.FromArgb(25, 52, 95),
                FlatStyle = FlatStyle.Flat,
                FlatAppearance = { BorderColor = Color.FromArgb(42, 150, 239), BorderSize = 1, MouseOverBackColor = Color.FromArgb(38, 78, 145) },
                AutoEllipsis = true,
                AutoSize = false
            };

            // 添加元素
            // 绘制label2
            UrlLabel.Paint += label1_Paint;
            // Button点击事件
            button.Click += SubPanelButton_Click;
            // 点击删除站点按钮事件
            DelPanelButton.Click += DelPanel_Click;

            // 添加数据绑定,接地阻值标签、接地电流标签、报警状态信息标签绑定站点
            RValueDLabel.DataBindings.Add(
                propertyName: "Text",
                dataSource: siteList[index - 1],
                dataMember: "RValue",
                formattingEnabled: true,
                updateMode: DataSourceUpdateMode.OnPropertyChanged,
                nullValue: "---");
            // A null AlarmStatus shows a blank space.
            DItemAlarmStatusLabel.DataBindings.Add(
                propertyName: "Text",
                dataSource: siteList[index - 1],
                dataMember: "AlarmStatus",
                formattingEnabled: true,
                updateMode: DataSourceUpdateMode.OnPropertyChanged,
                nullValue: " ");

            // Controls are added in this order and later ones sit beneath earlier ones. The
            // BringToFront calls below still lift the value labels above the unit labels they
            // overlap.
            panel.Controls.Add(DelPanelButton);
            panel.Controls.Add(UrlLabel);
            panel.Controls.Add(RValueLabel);
            panel.Controls.Add(RUnitLabel);
            panel.Controls.Add(RValueDLabel);
            if (siteList[index - 1].VersionCode == 0)
            {
                // These bindings exist only on version 0 panels, so only there do IValue and IUnit
                // reach the screen.
                AValueDLabel.DataBindings.Add(
                    propertyName: "Text",
                    dataSource: siteList[index - 1],
                    dataMember: "IValue",
                    formattingEnabled: true,
                    updateMode: DataSourceUpdateMode.OnPropertyChanged,
                    nullValue: "---");
                AUnitLabel.DataBindings.Add(
                    propertyName: "Text",
                    dataSource: siteList[index - 1],
                    dataMember: "IUnit",
                    formattingEnabled: false,
                    updateMode: DataSourceUpdateMode.OnPropertyChanged,
                    nullValue: null);
                panel.Controls.Add(AValueLabel);
                panel.Controls.Add(AUnitLabel);
                panel.Controls.Add(AValueDLabel);
            }
            panel.Controls.Add(AlarmLabel);
            panel.Controls.Add(DItemAlarmStatusLabel);
            panel.Controls.Add(button);

            // 置顶
            RValueDLabel.BringToFront();
            // The value labels start at x 60 and overlap the right-aligned unit labels at x 65, so
            // they are raised to keep the numbers on top.
            AValueDLabel.BringToFront();
            DItemAlarmStatusLabel.BringToFront();

            return panel;
        }
        // 绘制label1的空心矩形，并保持文本居中显示
        private void label1_Paint(object sender, PaintEventArgs e)
        {
            // Draws a 2-pixel white frame and then draws the text centred in the whole label.
            Label label = (Label)sender;
            using (Pen pen = new Pen(Color.White, 2))
            {
                // Width - 1 and Height - 1 keep the right and bottom edges inside the client area.
                e.Graphics.DrawRectangle(pen, 0, 0, label.Width - 1, label.Height - 1);
            }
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
        /// 子面板设置按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SubPanelButton_Click(object sender, EventArgs e)
        {
            // The Tag holds the 1-based site number. Values below 0 or above 256 are rejected with
            // a message.
            var button = (Button)sender;
            int url = (int)button.Tag;
            
            if (url < 0 || url > 256)
            {
                MessageBox.Show(LanguageManager.GetString("Message_AddressError"));
                return;
            }
            //---serial----
            serial.DataReceived -= Serial_DataReceived; // 取消注册事件
            // While Form4, which receives the same serial manager, is open, replies do not reach
            // this form and polling is stopped.
            pollingAll?.StopPollingAsync();
            //编号站点设置窗口
            using (Form4 childForm4 = new Form4(serial))
            {
                childForm4.siteName = siteList[url - 1].SiteName;
                childForm4.siteUrl = url;
                DialogResult result = childForm4.ShowDialog();
                // The edited name is copied back only when the dialog returns Cancel. In every
                // case the handler is reattached and polling is rebuilt afterwards.
                if (result == DialogResult.Cancel)//点了取消按钮
                {
                    siteList[url - 1].SiteName = childForm4.siteName;
                    button.Text = siteList[url - 1].SiteName + LanguageManager.GetString("Form1_PanelSite_Set");
                }
                serial.DataReceived += Serial_DataReceived; // 重新注册事件
                updateDeviceList();
            }
        }
        #endregion

        #region  基本设置相关（站点数量、列数）
        /// <summary>
        /// 子窗口（Form2）的基本设置
        /// </summary>
        private void MenuItemBaseSetting_Click(object sender, EventArgs e)
        {
            // The dialog receives the current values together with the device list and the polling
            // manager. OK applies them and rebuilds the panels, which also restarts polling; any
            // other result only restarts polling.
            pollingAll?.StopPollingAsync();
            using (Form2 childForm2 = new Form2(serial, devicesAll, pollingAll))
            {
                childForm2.siteTotal = siteNum;
                childForm2.viewCol = ParentPanel.ColumnCount;
                childForm2.officeInfo = OfficeInfo;
                childForm2.telePhoneNumber = TelePhoneNumber;
                childForm2.allVersionCode = allVersionCode;

                DialogResult result = childForm2.ShowDialog();

                if (result == DialogResult.OK)
                {
                    siteNum = childForm2.siteTotal;
                    columnNum = childForm2.viewCol;
                    ParentPanel.ColumnCount = childForm2.viewCol;
                    // A full version rewrite is flagged only when Form2 returns a real version
                    // that differs from the current one.
                    if (childForm2.allVersionCode != -1 && allVersionCode != childForm2.allVersionCode) {
                        // 采用新的站点版本
                        allVersionCode = childForm2.allVersionCode;
                        // 全刷新
                        isInitPanel = true;
                    }
                    OfficeInfo = childForm2.officeInfo;
                    TelePhoneNumber = childForm2.telePhoneNumber;
                    OfficeText.Text = OfficeInfo;
                    TelephoneNum.Text = TelePhoneNumber;
                    Console.WriteLine(allVersionCode);
                    resetPanel();
                }
                else {
                    updateDeviceList();
                }
            }
        }
        #endregion
        /// <summary>
        /// 子窗口（Form3）的串口设置
        /// </summary>
        private void MenuItemSerial_Click(object sender, EventArgs e)
        {
            // Polling restarts only if the port is open after the dialog, and updateDeviceList
            // checks that again.
            pollingAll?.StopPollingAsync();
            //启动串口
            using (Form3 form3 = new Form3(serial, false))
            {
                form3.ShowDialog();
                if (serial?.IsOpen ?? false)
                {
                    updateDeviceList();
                }
            }
        }
        /// <summary>
        /// 视图更新
        /// </summary>
        /// <param name="index">第几个子面板</param>
        private void ChangeSiteView(int index)
        {
            // BindingContext keyed by a SiteData object returns the manager shared by every
            // binding on that object. ResumeBinding and then ReadValue on each binding copy its
            // current properties into the labels. index is 0-based.
            BindingManagerBase manager = this.BindingContext[siteList[index]];
            manager.ResumeBinding();
            // Mono 的 ResumeBinding 不把值推到控件上，逐个绑定读取一次
            foreach (Binding binding in manager.Bindings) binding.ReadValue();
        }
        #region 485Name菜单
        private void D485UrlSeting_Click(object sender, EventArgs e)
        {
            // Polling is stopped while the dialog uses the serial manager and rebuilt afterwards
            // whatever the dialog returned.
            pollingAll?.StopPollingAsync();
            using (Form5 form5 = new Form5(serial))
            {
                form5.ShowDialog();
                updateDeviceList();
            }
        }
        #endregion
        private void D4GUrlSeting_Click(object sender, EventArgs e)
        {
            // Same stop, dialog and rebuild sequence as the 485 menu.
            pollingAll?.StopPollingAsync();
            using (Form6 form6 = new Form6(serial))
            {
                form6.ShowDialog();
                updateDeviceList();
            }
        }

        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Yes detaches the reply handler, stops polling and closes the port; No cancels the
            // close. Saving happens later through OnApplicationExit.
            if (MessageBox.Show(LanguageManager.GetString("Message_CloseProgram"), LanguageManager.GetString("Message_Notice"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                serial.DataReceived -= Serial_DataReceived; // 取消注册事件
                pollingAll?.StopPollingAsync();
                serial.Close();
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// 切换语言
        /// </summary>
        private void ChangeLanguage_Click(object sender, EventArgs e)
        {
            pollingAll?.StopPollingAsync();
            // 获取当前系统语言
            string culture = Thread.CurrentThread.CurrentUICulture.Name;
            // Exactly "en-US" switches to "zh-CN", and every other culture name switches to
            // "en-US".
            if (culture == "en-US")
            {
                culture = "zh-CN";
            }
            else {
                culture = "en-US";
            }
            // 手动设置当前语言（可选）
            LanguageManager.SetLanguage(culture);
            // 应用当前语言到主窗口
            LanguageManager.ApplyLanguageToForm(this);
            // Rebuilding the panels fetches their localized texts again and restarts polling.
            resetPanel();
        }
        private void MenuItemHelp_Click(object sender, EventArgs e)
        {
            // Unlike the other menu items, this one leaves polling running while the help dialog
            // is open.
            using (FormHelp helpForm = new FormHelp())
            {
                helpForm.ShowDialog();
            }
        }
    }
}
