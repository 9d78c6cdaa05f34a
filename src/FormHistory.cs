/*
 * Shows one device's stored measurement history for a chosen year and month, as a table and as a
 * zoomable, pannable line chart of R and I, and lets the user delete or export it. The constructor
 * builds the controls, applies the UI language and keeps the device address. Load adds the grid
 * columns. The query button replaces deviceHistoryRecords with the HistoryManager result, rebuilds
 * the chart through CreateChart and CreateSeries, then fills the grid. The mouse handlers share
 * chartArea1, isDragging and mouseDownPoint. The axis math reads deviceHistoryRecords with index 0
 * as the newest record and the last index as the oldest.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.IO;

namespace FENDARIA
{

/// <summary>
/// 历史数据窗体类
/// </summary>
public class FormHistory : Form
{
    /// <summary>
    /// 当前设备地址
    /// </summary>
    private byte address;

    /// <summary>
    /// 按钮提示
    /// </summary>
    private ToolTip toolTip1 = new ToolTip();
    /// <summary>
    /// 历史数据管理器
    /// </summary>
    private HistoryManager historyManager = new HistoryManager();
    /// <summary>
    /// 设备历史记录
    /// </summary>
    private List<DeviceHistoryRecord> deviceHistoryRecords = new List<DeviceHistoryRecord>();
    #region 图表配置相关定义
    /// <summary>
    /// 图表区域
    /// </summary>
    private ChartArea chartArea1;
    /// <summary>
    /// 图表
    /// </summary>
    private Chart chart1;
    /// <summary>
    /// 图表拖动标识位
    /// </summary>
    private bool isDragging = false;
    /// <summary>
    /// 鼠标按下位置
    /// </summary>
    private Point mouseDownPoint = new Point();
    #endregion

    /// <summary>
    /// Controls built in InitializeComponent. dateTimePicker1 uses the custom format yyyy-MM, and
    /// the button handlers split its Text on '-' to get the year and month.
    /// </summary>
    private Label label1;
    private GroupBox FormHisDataBox;
    private TabControl FormHisTabControl;
    private TabPage PageTabel;
    private DataGridView dataGridView1;
    private TabPage PageChart;
    private DateTimePicker dateTimePicker1;
    private Button ButtonSelect;
    private Button ButtonDel;
    private Button ButtonExport;
    private GroupBox FormHisSelectBox;
    private Button ButtonDelAll;

    /// <summary>
    /// InitializeComponent never assigns this, so it stays null and Dispose skips it.
    /// </summary>
    private IContainer components = null;

    /// <summary>
    /// 页面初始化
    /// </summary>
    /// <param name="address">当前地址</param>
    public FormHistory(byte address)
    {
        // Must run first, because InitializeLanguage and the picker assignment below both work on
        // controls created here.
        this.InitializeComponent();

        InitializeLanguage();

        this.address = address;
        // Replaces the fixed design-time value so the picker opens on the current month.
        dateTimePicker1.Value = DateTime.Now;
    }


    /// <summary>
    /// 初始化语言
    /// </summary>
    private void InitializeLanguage()
    {
        // 获取当前Windows区域设置的语言代码
        string currentLang = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;

        // 根据Windows区域设置确定语言
        LanguageManager.SetLanguage(currentLang);

        // 将语言应用到窗体
        LanguageManager.ApplyLanguageToForm(this);
    }

    #region 窗口加载
    /// <summary>
    /// 页初始化
    /// </summary>
    private void FormHistory_Load(object sender, EventArgs e)
    {
        // 数据Tabel页初始化
        dataGridView1.Columns.Add("No.", LanguageManager.GetString("FormHistory_Colums_No"));
        // With AutoSizeColumnsMode Fill, a weight of 200 makes the timestamp column twice as wide
        // as a column at the default weight of 100.
        dataGridView1.Columns.Add("Timestamp", LanguageManager.GetString("FormHistory_Colums_Time"));
        dataGridView1.Columns[1].FillWeight = 200;
        dataGridView1.Columns.Add("Address", LanguageManager.GetString("FormHistory_Colums_Addr"));
        dataGridView1.Columns.Add("RValue", LanguageManager.GetString("FormHistory_Colums_RValue"));
        dataGridView1.Columns.Add("RUnit", LanguageManager.GetString("FormHistory_Colums_Unit"));
        dataGridView1.Columns.Add("IValue", LanguageManager.GetString("FormHistory_Colums_IValue"));
        dataGridView1.Columns.Add("IUnit", LanguageManager.GetString("FormHistory_Colums_Unit"));
    }

    /// <summary>
    /// 创建图表
    /// </summary>
    private void CreateChart()
    {
        // 清除现有控件，释放上一次的图表
        this.chart1?.Dispose();
        // The old chart is disposed and removed first, so an empty query leaves the page blank,
        // though chart1 still references the disposed chart.
        this.PageChart.Controls.Clear();

        // Returning here also keeps CreateSeries from reading temp[0] on an empty list.
        if (deviceHistoryRecords.Count == 0)
            return;

        this.chart1 = new Chart();
        this.chart1.Dock = DockStyle.Fill;
        //主要的图表区域  
        chartArea1 = new ChartArea();

        // 设置X轴
        chartArea1.AxisX.IsStartedFromZero = false;
        chartArea1.AxisX.IsMarginVisible = true;
        // The "\n" splits each label into a time line and a date line.
        chartArea1.AxisX.LabelStyle.Format = "HH:mm\n yyyy-MM-dd";
        chartArea1.AxisX.IntervalType = DateTimeIntervalType.Auto;

        // 动态设置X轴范围
        var startTime = deviceHistoryRecords[0].Timestamp.ToOADate();
        // Because index 0 is the newest record, startTime is greater than endTime. Example: newest
        // noon, oldest midnight of the same day gives a span of 0.5, so minGap = 0.5 × 0.0005 =
        // 0.00025 day, about 21.6 s of margin on each side. A single record gives a zero gap.
        var endTime = deviceHistoryRecords[deviceHistoryRecords.Count - 1].Timestamp.ToOADate();
        var minGap = (startTime - endTime) * 0.0005;
        chartArea1.AxisX.Minimum = endTime - minGap;
        chartArea1.AxisX.Maximum = startTime + minGap;
        chartArea1.AxisX.MajorGrid.LineColor = Color.LightGray;
        chartArea1.AxisY.MajorGrid.LineColor = Color.LightGray;

        // The wheel and drag handlers need a zoomable view with a scrollbar, because they move the
        // view through ScaleView.Zoom and Scroll.
        chartArea1.AxisX.ScaleView.Zoomable = true;  // 设置视图可缩放
        chartArea1.AxisX.ScrollBar.Enabled = true;   // 显示滚动条

        // 滚动条样式
        chartArea1.AxisX.ScrollBar.ButtonStyle = ScrollBarButtonStyles.All;//All全部，SmallDecrement左箭头，SmallIncrement右箭头，
        //DecrementLargeDecrement左箭头和后侧背景，IncrementLargeIncrement右箭头前侧背景，ThumbTracker拉动条，
        //ResetZoom标记缩放标志，All全部，PageScroll继续缩范围滚动, None不显示范围滚动
        chartArea1.AxisX.ScrollBar.BackColor = Color.LightGray;
        chartArea1.AxisX.ScrollBar.ButtonColor = Color.Gray;

        // 设置X轴标题
        chartArea1.AxisX.Title = LanguageManager.GetString("FormHistory_Colums_Time");

        // 显示标题，并设置字体、颜色  
        Title title = new Title(LanguageManager.GetString("FormHistory_Chart_Title"), Docking.Top, new Font("微软雅黑", 12, FontStyle.Bold), Color.Black);  
        this.chart1.Titles.Add(title);

        // The series names "R" and "I" are matched again in the click handler and in CreateSeries.
        this.chart1.Series.Add(this.CreateSeries("R", Color.Red));
        this.chart1.Series.Add(this.CreateSeries("I", Color.Blue));

        // Starts the view on the exact data span, without the minGap margins, so ViewMinimum and
        // ViewMaximum are explicit when the wheel handler first reads them.
        chartArea1.AxisX.ScaleView.Zoom(endTime, startTime); // 更新视图范围

        this.chart1.ChartAreas.Add(this.chartArea1);
        this.chart1.Legends.Add(new Legend());
        // 添加Tooltip事件
        this.chart1.MouseClick += (s, e) =>
        {
            // HitTest maps the click pixel to a chart element. Only data points show a tooltip, 10
            // px from the pointer for 2000 ms.
            var result = chart1.HitTest(e.X, e.Y);
            if (result.ChartElementType == ChartElementType.DataPoint)
            {
                var point = result.Series.Points[result.PointIndex];
                var unit = result.Series.Name == "R" ? "Ω" : "A";
                var axis = result.Series.Name == "R" ? LanguageManager.GetString("FormHistory_Colums_R") : LanguageManager.GetString("FormHistory_Colums_I");
                // The format 0.### keeps up to three decimals, so 1.23456 shows as 1.235 and 2.5
                // as 2.5.
                toolTip1.Show(axis + "\n" + LanguageManager.GetString("FormHistory_Colums_Time") + $": {DateTime.FromOADate(point.XValue)}\n" + LanguageManager.GetString("FormHistory_Colums_Value") + $": {point.YValues[0]:0.###}{unit}",
                    chart1, e.X + 10, e.Y + 10, 2000);
            }
            else
            {
                toolTip1.Hide(chart1);
            }
        };
        // 鼠标滚轮缩放
        chart1.MouseWheel += Chart_MouseWheel;
        // 添加鼠标拖动事件
        chart1.MouseDown += Chart_MouseDown;
        chart1.MouseMove += Chart_MouseMove;
        chart1.MouseUp += Chart_MouseUp;
        // 添加图例和标题
        this.chart1.Legends[0].Docking = Docking.Bottom;
        this.chart1.Legends[0].Alignment = StringAlignment.Center;
        // 设置字体和背景
        // 图例（右侧或底部，根据长度防止遮挡）
        this.chart1.Legends[0].Font = new Font("微软雅黑", 9);
        this.chart1.Legends[0].BorderColor = Color.LightGray;

        // 将图表添加到面板
        this.PageChart.Controls.Add(this.chart1);
    }
    #endregion

    #region 图表相关操作
    /// <summary>
    /// 图表区域缩放
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Chart_MouseWheel(object sender, MouseEventArgs e)
    {
        // Outside a drag, the wheel zooms wherever the pointer is. During a right-button drag, it
        // only zooms while the pointer is over the chart area.
        if (isDragging && chart1.HitTest(e.X, e.Y).ChartArea != chartArea1)
            return;
        try
        {
            // 获取当前视图范围
            double min = chartArea1.AxisX.ScaleView.ViewMinimum;
            double max = chartArea1.AxisX.ScaleView.ViewMaximum;

            // These are swapped compared with CreateChart: startTime is the oldest record and
            // endTime the newest, so zoom limits are the bare data span without margins.
            var startTime = deviceHistoryRecords[deviceHistoryRecords.Count - 1].Timestamp.ToOADate();
            var endTime = deviceHistoryRecords[0].Timestamp.ToOADate();

            // 获取鼠标位置对应的X值
            double xVal = chartArea1.AxisX.PixelPositionToValue(e.X);

            // 曲线可见区域长度
            double range = max - min;

            // 设置最小可见曲线长度
            double minRange = (endTime - startTime) * 0.0001;

            var oldRange = endTime - startTime;
            // Zooming out widens the view by 1.2, capped at the full span, and returns once the
            // view already fills it. The pointer's X value stays fixed: min 0, max 10, xVal 5
            // gives newMin -1 and newMax 11.
            if (e.Delta < 0) // 向下滚动，缩小
            {
                var newRang = range * 1.2;
                if (newRang > oldRange)
                {
                    if (Math.Abs(range - oldRange) < double.Epsilon) return;
                    newRang = oldRange;
                }
                double newMin = xVal - (xVal - min) * (newRang / range);
                double newMax = xVal + (max - xVal) * (newRang / range);
                // Only one edge is clamped per step, with the left edge checked first. Clamping
                // does not shift the other edge, so the view narrows instead of sliding.
                if (newMin < startTime)
                {
                    newMin = startTime;
                }
                else if (newMax > endTime)
                {
                    newMax = endTime;
                }
                chartArea1.AxisX.ScaleView.Zoom(newMin, newMax);
            }
            else // 向上滚动，放大
            {
                // Zooming in keeps 80% of the range per notch, never going below minRange, and
                // returns once the range already equals it.
                var newRang = range * 0.8;
                if (newRang < minRange)
                {
                    if (Math.Abs(range - minRange) < double.Epsilon) return;
                    newRang = minRange;
                }
                double newMin = xVal - (xVal - min) * (newRang / range);
                double newMax = xVal + (max - xVal) * (newRang / range);
                if (newMin < startTime)
                {
                    newMin = startTime;
                }
                else if (newMax > endTime)
                {
                    newMax = endTime;
                }
                chartArea1.AxisX.ScaleView.Zoom(newMin, newMax);
            }
        }
        catch (Exception ex)
        {
            // Any exception is only written to the debug output, and the view is left unchanged.
            Debug.WriteLine("缩放错误: " + ex.Message);
        }
    }

    /// <summary>
    /// 图表区域鼠标按下事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Chart_MouseDown(object sender, MouseEventArgs e)
    {
        // Only the right button starts a drag, so left clicks stay free for the point tooltip.
        if (e.Button == MouseButtons.Right)
        {
            mouseDownPoint = e.Location;
            isDragging = true;
            chart1.Cursor = Cursors.Hand;
        }
    }
    /// <summary>
    /// 滑动图表
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Chart_MouseMove(object sender, MouseEventArgs e)
    {
        if (isDragging && chart1.HitTest(e.X, e.Y).ChartArea == chartArea1)
        {
            try
            {
                // The axis distance from the last pointer position to the current one. Dragging
                // left gives a positive value, which moves the view toward later times.
                double deltaValue = chartArea1.AxisX.PixelPositionToValue(mouseDownPoint.X) -
                                    chartArea1.AxisX.PixelPositionToValue(e.X);

                // 获取当前视图范围
                double min = chartArea1.AxisX.ScaleView.ViewMinimum;
                double max = chartArea1.AxisX.ScaleView.ViewMaximum;
                // 曲线可见区域长度
                double range = max - min;

                // 获取数据边界
                double dataMin = double.IsNaN(chartArea1.AxisX.Minimum) ?
                    chart1.Series[0].Points.Min(p => p.XValue) : chartArea1.AxisX.Minimum;
                double dataMax = double.IsNaN(chartArea1.AxisX.Maximum) ?
                    chart1.Series[0].Points.Max(p => p.XValue) : chartArea1.AxisX.Maximum;

                // 计算新的视图范围
                double newMin = min + deltaValue * 10;
                if (newMin < dataMin)
                {
                    newMin = dataMin;
                }
                // The right bound is checked after the left, so when the view is wider than the
                // data, the right bound wins.
                if (newMin + range >= dataMax)
                {
                    newMin = dataMax - range;
                }
                // Resetting the anchor after each scroll makes every move event pan by its own
                // increment, not by the total distance since the button was pressed.
                if (Math.Abs(deltaValue) > 0)
                {
                    chartArea1.AxisX.ScaleView.Scroll(newMin);
                    mouseDownPoint = e.Location;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine("平移错误: " + ex.Message);
            }
        }
    }
    /// <summary>
    /// 鼠标松开
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Chart_MouseUp(object sender, MouseEventArgs e)
    {
        // Only the right button ends the drag, matching the button that started it.
        if (e.Button == MouseButtons.Right)
        {
            isDragging = false;
            chart1.Cursor = Cursors.Default;
        }
    }
    /// <summary>
    /// 构造折线图Series
    /// </summary>
    /// <param name="name"></param>
    /// <param name="c"></param>
    private Series CreateSeries(string name, Color c)
    {
        Series series = new Series();
        series.ChartType = SeriesChartType.Line;
        series.Name = name;
        // When two records are more than 5 minutes apart, an empty point is placed 5 minutes after
        // the earlier one, so the line is not joined across the gap. Records at 10:00 and 10:20
        // get an empty point at 10:05.
        var maxGap = TimeSpan.FromMinutes(5);
        // The copy is reversed into oldest-first order without reordering deviceHistoryRecords,
        // which other methods index as newest first.
        var temp = new List<DeviceHistoryRecord>(deviceHistoryRecords);
        temp.Reverse();
        var prevTime = temp[0].Timestamp;
        temp.ForEach(item =>
        {
            // Unit 0 is shown as mA in the grid, so it is divided by 1000 here: IValue 250 with
            // Unit 0 is plotted as 0.25. R values are plotted as stored.
            var value = name == "R" ? item.RValue : item.Unit == 0 ? item.IValue / 1000.0 : item.IValue;
            if (item.Timestamp - prevTime > maxGap)
            {
                var emptyPoint = new DataPoint(prevTime.AddMinutes(5).ToOADate(), double.NaN);
                emptyPoint.IsEmpty = true;
                series.Points.Add(emptyPoint);
            }
            prevTime = item.Timestamp;
            series.Points.AddXY(item.Timestamp, value);
        });
        series.Color = c;
        series.BorderWidth = 3;
        series.ShadowOffset = 1;
        series.MarkerStyle = MarkerStyle.Circle;
        series.MarkerSize = 10;
        series.MarkerColor = c;
        // Points are placed by their real timestamps, so the 5-minute gap points sit at true time
        // positions.
        series.IsXValueIndexed = false; // 按时间轴等比例缩放
        return series;
    }

    #endregion

    /// <summary>
    /// 月份查询并显示
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ButtonSelect_Click(object sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(dateTimePicker1.Text))
        {
            return;
        }
        deviceHistoryRecords.Clear();
        this.dataGridView1.Rows.Clear();

        // The yyyy-MM text splits into year and month, for example "2024-03" gives 2024 and 3.
        var temp = dateTimePicker1.Text.Split('-');

        // The list is replaced by the query result, so the Clear above only empties the previous
        // list.
        deviceHistoryRecords = historyManager.QueryByTimeRangeByYearAndMonth(int.Parse(temp[0]), int.Parse(temp[1]), address);
        // The chart is built from the new list before the grid rows are added.
        this.CreateChart();

        deviceHistoryRecords.ForEach(record =>
        {
            // The row count before the add gives 1-based sequential numbers.
            int cur_no = this.dataGridView1.Rows.Count;
            // 0-mA 1-A
            string iUnit = record.Unit == 0 ? "mA" : "A";

            this.dataGridView1.Rows.Add(new object[] {
                cur_no + 1,
                record.Timestamp,
                record.Address,
                (record.RValue >= 205 ? "OL" : record.RValue.ToString("0.00")),
                "Ω",
                record.IValue,
                iUnit});
        });
    }

    /// <summary>
    /// 删除本月所有相关数据
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ButtonDel_Click(object sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(dateTimePicker1.Text))
        {
            return;
        }
        // The memory list, grid and chart are cleared before the stored data for this month and
        // device is deleted.
        if (MessageBox.Show(LanguageManager.GetString("Message_DelData"), LanguageManager.GetString("Message_Notice"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
        {
            deviceHistoryRecords.Clear();
            this.dataGridView1.Rows.Clear();
            this.CreateChart(); // 图表页随表格一起清空

            var temp = dateTimePicker1.Text.Split('-');

            // The delete is limited to the current device address.
            historyManager.DeleteDeviceDataInMonthNum(int.Parse(temp[0]), int.Parse(temp[1]), address);
        }
    }

    /// <summary>
    /// 导出数据
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ButtonExport_Click(object sender, EventArgs e)
    {
        // The name comes from the picker text, for example export\2024-03.xlsx under the
        // application folder. The content is whatever the last query loaded, even if the picker
        // changed since.
        string filePath = AppDomain.CurrentDomain.BaseDirectory + "\\export\\" + dateTimePicker1.Text + ".xlsx";
        // 默认文件名
        string dir = Path.GetDirectoryName(filePath);
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }

        // 文件重名处理
        int count = 1;
        while (File.Exists(filePath))
        {
            // Each suffix is built from the name already tried, so suffixes pile up: 2024-03.xlsx,
            // then 2024-03_1.xlsx, then 2024-03_1_2.xlsx.
            filePath = Path.Combine(Path.GetDirectoryName(filePath), $"{Path.GetFileNameWithoutExtension(filePath)}_{count}{Path.GetExtension(filePath)}");
            count++;
        }

        historyManager.ExportToExcel(filePath, deviceHistoryRecords);
        // The message shows the export folder, not the file name, and closes by itself after 3000
        // ms.
        Utils.ShowNonBlockingMessage(LanguageManager.GetString("Message_ExportSuccess") + dir, 3000); // 3秒后自动关闭
    }

    /// <summary>
    /// 删除所有数据
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ButtonDelAll_Click(object sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(dateTimePicker1.Text))
        {
            return;
        }
        if (MessageBox.Show(LanguageManager.GetString("Message_DelAllData"), LanguageManager.GetString("Message_Notice"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
        {
            deviceHistoryRecords.Clear();
            this.dataGridView1.Rows.Clear();
            this.CreateChart(); // 图表页随表格一起清空

            var temp = dateTimePicker1.Text.Split('-');

            // No address is passed, so this delete is for the whole month and is not limited to
            // the current device.
            historyManager.DeleteDataByYearAndMonth(int.Parse(temp[0]), int.Parse(temp[1]));
        }
    }

    /// <summary>
    /// 销毁资源
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
        // base.Dispose also disposes the child controls still on the form, including a chart left
        // on PageChart.
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// 控件初始化
    /// </summary>
    private void InitializeComponent()
    {
        this.label1 = new Label();
        this.FormHisDataBox = new GroupBox();
        this.FormHisTabControl = new TabControl();
        this.PageTabel = new TabPage();
        this.dataGridView1 = new DataGridView();
        this.PageChart = new TabPage();
        this.dateTimePicker1 = new DateTimePicker();
        this.ButtonSelect = new Button();
        this.ButtonDel = new Button();
        this.ButtonExport = new Button();
        this.FormHisSelectBox = new GroupBox();
        this.ButtonDelAll = new Button();
        this.FormHisDataBox.SuspendLayout();
        this.FormHisTabControl.SuspendLayout();
        this.PageTabel.SuspendLayout();
        ((ISupportInitialize)(this.dataGridView1)).BeginInit();
        this.FormHisSelectBox.SuspendLayout();
        this.SuspendLayout();
        // 
        // label1
        // 
        this.label1.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
        this.label1.Location = new Point(0, 0);
        this.label1.Margin = new Padding(5, 0, 5, 0);
        this.label1.Name = "label1";
        this.label1.Size = new Size(883, 66);
        this.label1.TabIndex = 0;
        this.label1.Text = "历史数据";
        this.label1.TextAlign = ContentAlignment.MiddleCenter;
        // 
        // FormHisDataBox
        // 
        this.FormHisDataBox.Anchor = (AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                    | AnchorStyles.Left) | AnchorStyles.Right);
        this.FormHisDataBox.Controls.Add(this.FormHisTabControl);
        this.FormHisDataBox.Font = new Font("黑体", 10.5F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
        this.FormHisDataBox.Location = new Point(33, 166);
        this.FormHisDataBox.Name = "FormHisDataBox";
        this.FormHisDataBox.Size = new Size(816, 494);
        this.FormHisDataBox.TabIndex = 6;
        this.FormHisDataBox.TabStop = false;
        this.FormHisDataBox.Text = "查询结果";
        // 
        // FormHisTabControl
        // 
        this.FormHisTabControl.Anchor = (AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                    | AnchorStyles.Left) | AnchorStyles.Right);
        this.FormHisTabControl.Controls.Add(this.PageTabel);
        this.FormHisTabControl.Controls.Add(this.PageChart);
        this.FormHisTabControl.Font = new Font("黑体", 12F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
        this.FormHisTabControl.Location = new Point(6, 23);
        this.FormHisTabControl.Margin = new Padding(2, 4, 2, 4);
        this.FormHisTabControl.Name = "FormHisTabControl";
        this.FormHisTabControl.SelectedIndex = 0;
        this.FormHisTabControl.Size = new Size(805, 467);
        this.FormHisTabControl.TabIndex = 4;
        // 
        // PageTabel
        // 
        this.PageTabel.BackColor = SystemColors.Menu;
        this.PageTabel.Controls.Add(this.dataGridView1);
        this.PageTabel.Location = new Point(4, 26);
        this.PageTabel.Margin = new Padding(2, 4, 2, 4);
        this.PageTabel.Name = "PageTabel";
        this.PageTabel.Padding = new Padding(2, 4, 2, 4);
        this.PageTabel.Size = new Size(797, 437);
        this.PageTabel.TabIndex = 0;
        this.PageTabel.Text = "表格";
        // 
        // dataGridView1
        // 
        this.dataGridView1.AllowUserToAddRows = false;
        this.dataGridView1.AllowUserToDeleteRows = false;
        this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        this.dataGridView1.BackgroundColor = SystemColors.Window;
        this.dataGridView1.BorderStyle = BorderStyle.None;
        this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.dataGridView1.Dock = DockStyle.Fill;
        this.dataGridView1.Location = new Point(2, 4);
        this.dataGridView1.Margin = new Padding(0);
        this.dataGridView1.Name = "dataGridView1";
        this.dataGridView1.ReadOnly = true;
        this.dataGridView1.RowHeadersVisible = false;
        this.dataGridView1.RowTemplate.Height = 23;
        this.dataGridView1.Size = new Size(793, 429);
        this.dataGridView1.TabIndex = 0;
        // 
        // PageChart
        // 
        this.PageChart.BackColor = SystemColors.Window;
        this.PageChart.Location = new Point(4, 26);
        this.PageChart.Margin = new Padding(2, 4, 2, 4);
        this.PageChart.Name = "PageChart";
        this.PageChart.Padding = new Padding(8, 4, 8, 4);
        this.PageChart.Size = new Size(797, 437);
        this.PageChart.TabIndex = 1;
        this.PageChart.Text = "图表";
        // 
        // dateTimePicker1
        // 
        this.dateTimePicker1.CalendarFont = new Font("黑体", 14.25F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
        this.dateTimePicker1.CustomFormat = "yyyy-MM";
        this.dateTimePicker1.Font = new Font("黑体", 12F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
        this.dateTimePicker1.Format = DateTimePickerFormat.Custom;
        this.dateTimePicker1.Location = new Point(50, 37);
        this.dateTimePicker1.Margin = new Padding(2, 4, 2, 4);
        this.dateTimePicker1.Name = "dateTimePicker1";
        this.dateTimePicker1.ShowUpDown = true;
        this.dateTimePicker1.Size = new Size(143, 26);
        this.dateTimePicker1.TabIndex = 2;
        this.dateTimePicker1.Value = new DateTime(2025, 8, 4, 16, 48, 6, 0);
        // 
        // ButtonSelect
        // 
        this.ButtonSelect.BackColor = SystemColors.GradientInactiveCaption;
        this.ButtonSelect.Font = new Font("黑体", 12F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
        this.ButtonSelect.Location = new Point(240, 35);
        this.ButtonSelect.Margin = new Padding(2, 4, 2, 4);
        this.ButtonSelect.Name = "ButtonSelect";
        this.ButtonSelect.Size = new Size(72, 28);
        this.ButtonSelect.TabIndex = 4;
        this.ButtonSelect.Text = "查询";
        this.ButtonSelect.UseVisualStyleBackColor = false;
        this.ButtonSelect.Click += new EventHandler(this.ButtonSelect_Click);
        // 
        // ButtonDel
        // 
        this.ButtonDel.BackColor = SystemColors.GradientInactiveCaption;
        this.ButtonDel.Font = new Font("黑体", 12F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
        this.ButtonDel.Location = new Point(370, 35);
        this.ButtonDel.Margin = new Padding(2, 4, 2, 4);
        this.ButtonDel.Name = "ButtonDel";
        this.ButtonDel.Size = new Size(72, 28);
        this.ButtonDel.TabIndex = 5;
        this.ButtonDel.Text = "删除";
        this.ButtonDel.UseVisualStyleBackColor = false;
        this.ButtonDel.Click += new EventHandler(this.ButtonDel_Click);
        // 
        // ButtonExport
        // 
        this.ButtonExport.BackColor = SystemColors.GradientInactiveCaption;
        this.ButtonExport.Font = new Font("黑体", 12F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
        this.ButtonExport.Location = new Point(507, 35);
        this.ButtonExport.Margin = new Padding(2, 4, 2, 4);
        this.ButtonExport.Name = "ButtonExport";
        this.ButtonExport.Size = new Size(72, 28);
        this.ButtonExport.TabIndex = 6;
        this.ButtonExport.Text = "导出";
        this.ButtonExport.UseVisualStyleBackColor = false;
        this.ButtonExport.Click += new EventHandler(this.ButtonExport_Click);
        // 
        // FormHisSelectBox
        // 
        this.FormHisSelectBox.Anchor = (AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                    | AnchorStyles.Left) | AnchorStyles.Right);
        this.FormHisSelectBox.Controls.Add(this.ButtonDelAll);
        this.FormHisSelectBox.Controls.Add(this.ButtonExport);
        this.FormHisSelectBox.Controls.Add(this.ButtonDel);
        this.FormHisSelectBox.Controls.Add(this.ButtonSelect);
        this.FormHisSelectBox.Controls.Add(this.dateTimePicker1);
        this.FormHisSelectBox.Font = new Font("黑体", 10.5F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
        this.FormHisSelectBox.Location = new Point(33, 59);
        this.FormHisSelectBox.Name = "FormHisSelectBox";
        this.FormHisSelectBox.Size = new Size(816, 88);
        this.FormHisSelectBox.TabIndex = 5;
        this.FormHisSelectBox.TabStop = false;
        this.FormHisSelectBox.Text = "选择月份";
        // 
        // ButtonDelAll
        // 
        this.ButtonDelAll.BackColor = SystemColors.GradientInactiveCaption;
        this.ButtonDelAll.Font = new Font("黑体", 12F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
        this.ButtonDelAll.Location = new Point(684, 34);
        this.ButtonDelAll.Margin = new Padding(2, 4, 2, 4);
        this.ButtonDelAll.Name = "ButtonDelAll";
        this.ButtonDelAll.Size = new Size(99, 28);
        this.ButtonDelAll.TabIndex = 7;
        this.ButtonDelAll.Text = "删除所有";
        this.ButtonDelAll.UseVisualStyleBackColor = false;
        this.ButtonDelAll.Click += new EventHandler(this.ButtonDelAll_Click);
        // 
        // FormHistory
        // 
        this.AutoScaleDimensions = new SizeF(10F, 19F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = SystemColors.Control;
        this.ClientSize = new Size(884, 681);
        this.Controls.Add(this.FormHisDataBox);
        this.Controls.Add(this.FormHisSelectBox);
        this.Controls.Add(this.label1);
        this.Font = new Font("黑体", 14.25F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
        this.Margin = new Padding(5);
        this.MinimumSize = new Size(900, 720);
        this.Name = "FormHistory";
        this.ShowIcon = false;
        this.StartPosition = FormStartPosition.CenterParent;
        this.Text = "设备历史数据";
        this.Load += new EventHandler(this.FormHistory_Load);
        this.FormHisDataBox.ResumeLayout(false);
        this.FormHisTabControl.ResumeLayout(false);
        this.PageTabel.ResumeLayout(false);
        ((ISupportInitialize)(this.dataGridView1)).EndInit();
        this.FormHisSelectBox.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}
}
