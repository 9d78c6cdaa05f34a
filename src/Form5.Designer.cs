using ClosedXML.Excel;
using System;
using System.IO.Ports;
using System.Windows.Forms;
using static FENDARIA.PollingManager;
using Timer = System.Windows.Forms.Timer;

namespace FENDARIA
{
    partial class Form5
    {
        string preAddr = "";

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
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
        private void InitializeComponent()
        {
            this.ButtonReadUrls = new System.Windows.Forms.Button();
            this.Form5SearchBox = new System.Windows.Forms.GroupBox();
            this.LabelReadStatus = new System.Windows.Forms.Label();
            this.ButtonStopRead = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.Form5RightBox = new System.Windows.Forms.GroupBox();
            this.Form5GetBox = new System.Windows.Forms.Panel();
            this.ButtonReadTemp = new System.Windows.Forms.Button();
            this.ButtonReadLineR = new System.Windows.Forms.Button();
            this.ButtonReadIAlarm = new System.Windows.Forms.Button();
            this.ButtonReadRAlarm = new System.Windows.Forms.Button();
            this.ButtonReadMode = new System.Windows.Forms.Button();
            this.ButtonReadI = new System.Windows.Forms.Button();
            this.ButtonReadR = new System.Windows.Forms.Button();
            this.LineRValue = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.IAlarmValue = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.RAlarmValue = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.DMode = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.RValue = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.IValue = new System.Windows.Forms.TextBox();
            this.IUnitValue = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.DTempValue = new System.Windows.Forms.TextBox();
            this.LabelDTUnit = new System.Windows.Forms.Label();
            this.LabelDTValue = new System.Windows.Forms.Label();
            this.ButtonSetUrl = new System.Windows.Forms.Button();
            this.UpDownNewUrl = new System.Windows.Forms.NumericUpDown();
            this.LabelNewUrl = new System.Windows.Forms.Label();
            this.LabelOldUrl = new System.Windows.Forms.Label();
            this.ComboBoxOldUrl = new System.Windows.Forms.ComboBox();
            this.Form5SearchBox.SuspendLayout();
            this.panel1.SuspendLayout();
            this.Form5RightBox.SuspendLayout();
            this.Form5GetBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UpDownNewUrl)).BeginInit();
            this.SuspendLayout();
            // 
            // ButtonReadUrls
            // 
            this.ButtonReadUrls.BackColor = System.Drawing.SystemColors.Window;
            this.ButtonReadUrls.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ButtonReadUrls.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ButtonReadUrls.Location = new System.Drawing.Point(85, 29);
            this.ButtonReadUrls.Margin = new System.Windows.Forms.Padding(4);
            this.ButtonReadUrls.Name = "ButtonReadUrls";
            this.ButtonReadUrls.Size = new System.Drawing.Size(106, 30);
            this.ButtonReadUrls.TabIndex = 2;
            this.ButtonReadUrls.Text = "查询地址";
            this.ButtonReadUrls.UseVisualStyleBackColor = false;
            this.ButtonReadUrls.Click += new System.EventHandler(this.ButtonReadUrls_Click);
            // 
            // Form5SearchBox
            // 
            this.Form5SearchBox.Controls.Add(this.LabelReadStatus);
            this.Form5SearchBox.Controls.Add(this.ButtonStopRead);
            this.Form5SearchBox.Controls.Add(this.panel1);
            this.Form5SearchBox.Controls.Add(this.ButtonReadUrls);
            this.Form5SearchBox.Font = new System.Drawing.Font("黑体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Form5SearchBox.Location = new System.Drawing.Point(29, 32);
            this.Form5SearchBox.Margin = new System.Windows.Forms.Padding(4);
            this.Form5SearchBox.Name = "Form5SearchBox";
            this.Form5SearchBox.Padding = new System.Windows.Forms.Padding(4);
            this.Form5SearchBox.Size = new System.Drawing.Size(318, 497);
            this.Form5SearchBox.TabIndex = 2;
            this.Form5SearchBox.TabStop = false;
            this.Form5SearchBox.Text = "485地址";
            // 
            // LabelReadStatus
            // 
            this.LabelReadStatus.BackColor = System.Drawing.SystemColors.Window;
            this.LabelReadStatus.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.LabelReadStatus.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.LabelReadStatus.Location = new System.Drawing.Point(7, 71);
            this.LabelReadStatus.Name = "LabelReadStatus";
            this.LabelReadStatus.Size = new System.Drawing.Size(301, 29);
            this.LabelReadStatus.TabIndex = 0;
            this.LabelReadStatus.Text = "请点击查询地址...";
            this.LabelReadStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ButtonStopRead
            // 
            this.ButtonStopRead.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ButtonStopRead.Enabled = false;
            this.ButtonStopRead.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ButtonStopRead.Location = new System.Drawing.Point(209, 29);
            this.ButtonStopRead.Name = "ButtonStopRead";
            this.ButtonStopRead.Size = new System.Drawing.Size(92, 30);
            this.ButtonStopRead.TabIndex = 1;
            this.ButtonStopRead.Text = "停止查询";
            this.ButtonStopRead.UseVisualStyleBackColor = true;
            this.ButtonStopRead.Click += new System.EventHandler(this.ButtonStopRead_Click);
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panel1.Location = new System.Drawing.Point(7, 105);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(301, 376);
            this.panel1.TabIndex = 4;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoScrollMargin = new System.Drawing.Size(10, 0);
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 231F));
            this.tableLayoutPanel1.Enabled = false;
            this.tableLayoutPanel1.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(40, 8, 0, 20);
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(271, 376);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // Form5RightBox
            // 
            this.Form5RightBox.Controls.Add(this.Form5GetBox);
            this.Form5RightBox.Controls.Add(this.LabelOldUrl);
            this.Form5RightBox.Controls.Add(this.ComboBoxOldUrl);
            this.Form5RightBox.Font = new System.Drawing.Font("黑体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Form5RightBox.Location = new System.Drawing.Point(364, 32);
            this.Form5RightBox.Margin = new System.Windows.Forms.Padding(4);
            this.Form5RightBox.Name = "Form5RightBox";
            this.Form5RightBox.Padding = new System.Windows.Forms.Padding(4);
            this.Form5RightBox.Size = new System.Drawing.Size(389, 497);
            this.Form5RightBox.TabIndex = 3;
            this.Form5RightBox.TabStop = false;
            this.Form5RightBox.Text = "设备信息设置和查询";
            // 
            // Form5GetBox
            // 
            this.Form5GetBox.BackColor = System.Drawing.SystemColors.Control;
            this.Form5GetBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Form5GetBox.Controls.Add(this.ButtonReadTemp);
            this.Form5GetBox.Controls.Add(this.ButtonReadLineR);
            this.Form5GetBox.Controls.Add(this.ButtonReadIAlarm);
            this.Form5GetBox.Controls.Add(this.ButtonReadRAlarm);
            this.Form5GetBox.Controls.Add(this.ButtonReadMode);
            this.Form5GetBox.Controls.Add(this.ButtonReadI);
            this.Form5GetBox.Controls.Add(this.ButtonReadR);
            this.Form5GetBox.Controls.Add(this.LineRValue);
            this.Form5GetBox.Controls.Add(this.label11);
            this.Form5GetBox.Controls.Add(this.label12);
            this.Form5GetBox.Controls.Add(this.IAlarmValue);
            this.Form5GetBox.Controls.Add(this.label9);
            this.Form5GetBox.Controls.Add(this.label10);
            this.Form5GetBox.Controls.Add(this.RAlarmValue);
            this.Form5GetBox.Controls.Add(this.label7);
            this.Form5GetBox.Controls.Add(this.label8);
            this.Form5GetBox.Controls.Add(this.DMode);
            this.Form5GetBox.Controls.Add(this.label5);
            this.Form5GetBox.Controls.Add(this.label6);
            this.Form5GetBox.Controls.Add(this.RValue);
            this.Form5GetBox.Controls.Add(this.label3);
            this.Form5GetBox.Controls.Add(this.label4);
            this.Form5GetBox.Controls.Add(this.IValue);
            this.Form5GetBox.Controls.Add(this.IUnitValue);
            this.Form5GetBox.Controls.Add(this.label2);
            this.Form5GetBox.Controls.Add(this.DTempValue);
            this.Form5GetBox.Controls.Add(this.LabelDTUnit);
            this.Form5GetBox.Controls.Add(this.LabelDTValue);
            this.Form5GetBox.Controls.Add(this.ButtonSetUrl);
            this.Form5GetBox.Controls.Add(this.UpDownNewUrl);
            this.Form5GetBox.Controls.Add(this.LabelNewUrl);
            this.Form5GetBox.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Form5GetBox.Location = new System.Drawing.Point(18, 71);
            this.Form5GetBox.Name = "Form5GetBox";
            this.Form5GetBox.Size = new System.Drawing.Size(354, 409);
            this.Form5GetBox.TabIndex = 7;
            // 
            // ButtonReadTemp
            // 
            this.ButtonReadTemp.BackColor = System.Drawing.SystemColors.Window;
            this.ButtonReadTemp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ButtonReadTemp.Font = new System.Drawing.Font("黑体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ButtonReadTemp.Location = new System.Drawing.Point(267, 351);
            this.ButtonReadTemp.Margin = new System.Windows.Forms.Padding(4);
            this.ButtonReadTemp.Name = "ButtonReadTemp";
            this.ButtonReadTemp.Size = new System.Drawing.Size(70, 30);
            this.ButtonReadTemp.TabIndex = 43;
            this.ButtonReadTemp.Text = "查询";
            this.ButtonReadTemp.UseVisualStyleBackColor = false;
            this.ButtonReadTemp.Click += new System.EventHandler(this.ButtonReadTemp_Click);
            // 
            // ButtonReadLineR
            // 
            this.ButtonReadLineR.BackColor = System.Drawing.SystemColors.Window;
            this.ButtonReadLineR.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ButtonReadLineR.Font = new System.Drawing.Font("黑体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ButtonReadLineR.Location = new System.Drawing.Point(267, 303);
            this.ButtonReadLineR.Margin = new System.Windows.Forms.Padding(4);
            this.ButtonReadLineR.Name = "ButtonReadLineR";
            this.ButtonReadLineR.Size = new System.Drawing.Size(70, 30);
            this.ButtonReadLineR.TabIndex = 42;
            this.ButtonReadLineR.Text = "查询";
            this.ButtonReadLineR.UseVisualStyleBackColor = false;
            this.ButtonReadLineR.Click += new System.EventHandler(this.ButtonReadLineR_Click);
            // 
            // ButtonReadIAlarm
            // 
            this.ButtonReadIAlarm.BackColor = System.Drawing.SystemColors.Window;
            this.ButtonReadIAlarm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ButtonReadIAlarm.Font = new System.Drawing.Font("黑体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ButtonReadIAlarm.Location = new System.Drawing.Point(267, 257);
            this.ButtonReadIAlarm.Margin = new System.Windows.Forms.Padding(4);
            this.ButtonReadIAlarm.Name = "ButtonReadIAlarm";
            this.ButtonReadIAlarm.Size = new System.Drawing.Size(70, 30);
            this.ButtonReadIAlarm.TabIndex = 41;
            this.ButtonReadIAlarm.Text = "查询";
            this.ButtonReadIAlarm.UseVisualStyleBackColor = false;
            this.ButtonReadIAlarm.Click += new System.EventHandler(this.ButtonReadIAlarm_Click);
            // 
            // ButtonReadRAlarm
            // 
            this.ButtonReadRAlarm.BackColor = System.Drawing.SystemColors.Window;
            this.ButtonReadRAlarm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ButtonReadRAlarm.Font = new System.Drawing.Font("黑体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ButtonReadRAlarm.Location = new System.Drawing.Point(267, 210);
            this.ButtonReadRAlarm.Margin = new System.Windows.Forms.Padding(4);
            this.ButtonReadRAlarm.Name = "ButtonReadRAlarm";
            this.ButtonReadRAlarm.Size = new System.Drawing.Size(70, 30);
            this.ButtonReadRAlarm.TabIndex = 40;
            this.ButtonReadRAlarm.Text = "查询";
            this.ButtonReadRAlarm.UseVisualStyleBackColor = false;
            this.ButtonReadRAlarm.Click += new System.EventHandler(this.ButtonReadRAlarm_Click);
            // 
            // ButtonReadMode
            // 
            this.ButtonReadMode.BackColor = System.Drawing.SystemColors.Window;
            this.ButtonReadMode.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ButtonReadMode.Font = new System.Drawing.Font("黑体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ButtonReadMode.Location = new System.Drawing.Point(267, 163);
            this.ButtonReadMode.Margin = new System.Windows.Forms.Padding(4);
            this.ButtonReadMode.Name = "ButtonReadMode";
            this.ButtonReadMode.Size = new System.Drawing.Size(70, 30);
            this.ButtonReadMode.TabIndex = 39;
            this.ButtonReadMode.Text = "查询";
            this.ButtonReadMode.UseVisualStyleBackColor = false;
            this.ButtonReadMode.Click += new System.EventHandler(this.ButtonReadMode_Click);
            // 
            // ButtonReadI
            // 
            this.ButtonReadI.BackColor = System.Drawing.SystemColors.Window;
            this.ButtonReadI.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ButtonReadI.Font = new System.Drawing.Font("黑体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ButtonReadI.Location = new System.Drawing.Point(267, 113);
            this.ButtonReadI.Margin = new System.Windows.Forms.Padding(4);
            this.ButtonReadI.Name = "ButtonReadI";
            this.ButtonReadI.Size = new System.Drawing.Size(70, 30);
            this.ButtonReadI.TabIndex = 38;
            this.ButtonReadI.Text = "查询";
            this.ButtonReadI.UseVisualStyleBackColor = false;
            this.ButtonReadI.Click += new System.EventHandler(this.ButtonReadI_Click);
            // 
            // ButtonReadR
            // 
            this.ButtonReadR.BackColor = System.Drawing.SystemColors.Window;
            this.ButtonReadR.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ButtonReadR.Font = new System.Drawing.Font("黑体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ButtonReadR.Location = new System.Drawing.Point(267, 64);
            this.ButtonReadR.Margin = new System.Windows.Forms.Padding(4);
            this.ButtonReadR.Name = "ButtonReadR";
            this.ButtonReadR.Size = new System.Drawing.Size(70, 30);
            this.ButtonReadR.TabIndex = 37;
            this.ButtonReadR.Text = "查询";
            this.ButtonReadR.UseVisualStyleBackColor = false;
            this.ButtonReadR.Click += new System.EventHandler(this.ButtonReadR_Click);
            // 
            // LineRValue
            // 
            this.LineRValue.BackColor = System.Drawing.SystemColors.Window;
            this.LineRValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.LineRValue.Font = new System.Drawing.Font("黑体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.LineRValue.Location = new System.Drawing.Point(136, 307);
            this.LineRValue.Name = "LineRValue";
            this.LineRValue.ReadOnly = true;
            this.LineRValue.Size = new System.Drawing.Size(77, 22);
            this.LineRValue.TabIndex = 36;
            this.LineRValue.Text = "---";
            // 
            // label11
            // 
            this.label11.BackColor = System.Drawing.SystemColors.Window;
            this.label11.Location = new System.Drawing.Point(124, 303);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(113, 30);
            this.label11.TabIndex = 35;
            this.label11.Text = "Ω";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label12.Location = new System.Drawing.Point(10, 310);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(103, 16);
            this.label12.TabIndex = 34;
            this.label12.Text = "设备线阻值：";
            // 
            // IAlarmValue
            // 
            this.IAlarmValue.BackColor = System.Drawing.SystemColors.Window;
            this.IAlarmValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.IAlarmValue.Font = new System.Drawing.Font("黑体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.IAlarmValue.Location = new System.Drawing.Point(136, 261);
            this.IAlarmValue.Name = "IAlarmValue";
            this.IAlarmValue.ReadOnly = true;
            this.IAlarmValue.Size = new System.Drawing.Size(77, 22);
            this.IAlarmValue.TabIndex = 33;
            this.IAlarmValue.Text = "---";
            // 
            // label9
            // 
            this.label9.BackColor = System.Drawing.SystemColors.Window;
            this.label9.Location = new System.Drawing.Point(124, 257);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(113, 30);
            this.label9.TabIndex = 32;
            this.label9.Text = "mA";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label10.Location = new System.Drawing.Point(10, 264);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(103, 16);
            this.label10.TabIndex = 31;
            this.label10.Text = "电流报警值：";
            // 
            // RAlarmValue
            // 
            this.RAlarmValue.BackColor = System.Drawing.SystemColors.Window;
            this.RAlarmValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.RAlarmValue.Font = new System.Drawing.Font("黑体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.RAlarmValue.Location = new System.Drawing.Point(136, 214);
            this.RAlarmValue.Name = "RAlarmValue";
            this.RAlarmValue.ReadOnly = true;
            this.RAlarmValue.Size = new System.Drawing.Size(77, 22);
            this.RAlarmValue.TabIndex = 30;
            this.RAlarmValue.Text = "---";
            // 
            // label7
            // 
            this.label7.BackColor = System.Drawing.SystemColors.Window;
            this.label7.Location = new System.Drawing.Point(124, 210);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(113, 30);
            this.label7.TabIndex = 29;
            this.label7.Text = "Ω";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label8.Location = new System.Drawing.Point(10, 217);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(103, 16);
            this.label8.TabIndex = 28;
            this.label8.Text = "电阻报警值：";
            // 
            // DMode
            // 
            this.DMode.BackColor = System.Drawing.SystemColors.Window;
            this.DMode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.DMode.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.DMode.Location = new System.Drawing.Point(135, 168);
            this.DMode.Name = "DMode";
            this.DMode.ReadOnly = true;
            this.DMode.Size = new System.Drawing.Size(91, 19);
            this.DMode.TabIndex = 27;
            this.DMode.Text = "---";
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.SystemColors.Window;
            this.label5.Location = new System.Drawing.Point(124, 162);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(113, 30);
            this.label5.TabIndex = 26;
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label6.Location = new System.Drawing.Point(10, 169);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(87, 16);
            this.label6.TabIndex = 25;
            this.label6.Text = "设备模式：";
            // 
            // RValue
            // 
            this.RValue.BackColor = System.Drawing.SystemColors.Window;
            this.RValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.RValue.Font = new System.Drawing.Font("黑体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.RValue.Location = new System.Drawing.Point(136, 68);
            this.RValue.Name = "RValue";
            this.RValue.ReadOnly = true;
            this.RValue.Size = new System.Drawing.Size(77, 22);
            this.RValue.TabIndex = 24;
            this.RValue.Text = "---";
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.SystemColors.Window;
            this.label3.Location = new System.Drawing.Point(124, 64);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(113, 30);
            this.label3.TabIndex = 23;
            this.label3.Text = "Ω";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.Location = new System.Drawing.Point(10, 71);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(87, 16);
            this.label4.TabIndex = 22;
            this.label4.Text = "测试电阻：";
            // 
            // IValue
            // 
            this.IValue.BackColor = System.Drawing.SystemColors.Window;
            this.IValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.IValue.Font = new System.Drawing.Font("黑体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.IValue.Location = new System.Drawing.Point(136, 117);
            this.IValue.Name = "IValue";
            this.IValue.ReadOnly = true;
            this.IValue.Size = new System.Drawing.Size(77, 22);
            this.IValue.TabIndex = 21;
            this.IValue.Text = "---";
            // 
            // IUnitValue
            // 
            this.IUnitValue.BackColor = System.Drawing.SystemColors.Window;
            this.IUnitValue.Location = new System.Drawing.Point(124, 113);
            this.IUnitValue.Name = "IUnitValue";
            this.IUnitValue.Size = new System.Drawing.Size(113, 30);
            this.IUnitValue.TabIndex = 20;
            this.IUnitValue.Text = "mA";
            this.IUnitValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(10, 120);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(87, 16);
            this.label2.TabIndex = 19;
            this.label2.Text = "测试电流：";
            // 
            // DTempValue
            // 
            this.DTempValue.BackColor = System.Drawing.SystemColors.Window;
            this.DTempValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.DTempValue.Font = new System.Drawing.Font("黑体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.DTempValue.Location = new System.Drawing.Point(136, 355);
            this.DTempValue.Name = "DTempValue";
            this.DTempValue.ReadOnly = true;
            this.DTempValue.Size = new System.Drawing.Size(77, 22);
            this.DTempValue.TabIndex = 18;
            this.DTempValue.Text = "---";
            // 
            // LabelDTUnit
            // 
            this.LabelDTUnit.BackColor = System.Drawing.SystemColors.Window;
            this.LabelDTUnit.Location = new System.Drawing.Point(124, 351);
            this.LabelDTUnit.Name = "LabelDTUnit";
            this.LabelDTUnit.Size = new System.Drawing.Size(113, 30);
            this.LabelDTUnit.TabIndex = 17;
            this.LabelDTUnit.Text = "℃";
            this.LabelDTUnit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LabelDTValue
            // 
            this.LabelDTValue.AutoSize = true;
            this.LabelDTValue.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.LabelDTValue.Location = new System.Drawing.Point(10, 358);
            this.LabelDTValue.Name = "LabelDTValue";
            this.LabelDTValue.Size = new System.Drawing.Size(87, 16);
            this.LabelDTValue.TabIndex = 16;
            this.LabelDTValue.Text = "设备温度：";
            // 
            // ButtonSetUrl
            // 
            this.ButtonSetUrl.BackColor = System.Drawing.SystemColors.Window;
            this.ButtonSetUrl.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ButtonSetUrl.Font = new System.Drawing.Font("黑体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ButtonSetUrl.Location = new System.Drawing.Point(267, 16);
            this.ButtonSetUrl.Margin = new System.Windows.Forms.Padding(4);
            this.ButtonSetUrl.Name = "ButtonSetUrl";
            this.ButtonSetUrl.Size = new System.Drawing.Size(70, 30);
            this.ButtonSetUrl.TabIndex = 6;
            this.ButtonSetUrl.Text = "设置";
            this.ButtonSetUrl.UseVisualStyleBackColor = false;
            this.ButtonSetUrl.Click += new System.EventHandler(this.ButtonSetUrl_Click);
            // 
            // UpDownNewUrl
            // 
            this.UpDownNewUrl.Location = new System.Drawing.Point(125, 18);
            this.UpDownNewUrl.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.UpDownNewUrl.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.UpDownNewUrl.Name = "UpDownNewUrl";
            this.UpDownNewUrl.Size = new System.Drawing.Size(112, 26);
            this.UpDownNewUrl.TabIndex = 5;
            this.UpDownNewUrl.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // LabelNewUrl
            // 
            this.LabelNewUrl.AutoSize = true;
            this.LabelNewUrl.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.LabelNewUrl.Location = new System.Drawing.Point(10, 23);
            this.LabelNewUrl.Name = "LabelNewUrl";
            this.LabelNewUrl.Size = new System.Drawing.Size(71, 16);
            this.LabelNewUrl.TabIndex = 2;
            this.LabelNewUrl.Text = "新地址：";
            // 
            // LabelOldUrl
            // 
            this.LabelOldUrl.AutoSize = true;
            this.LabelOldUrl.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.LabelOldUrl.Location = new System.Drawing.Point(30, 36);
            this.LabelOldUrl.Name = "LabelOldUrl";
            this.LabelOldUrl.Size = new System.Drawing.Size(55, 16);
            this.LabelOldUrl.TabIndex = 1;
            this.LabelOldUrl.Text = "地址：";
            // 
            // ComboBoxOldUrl
            // 
            this.ComboBoxOldUrl.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ComboBoxOldUrl.FormattingEnabled = true;
            this.ComboBoxOldUrl.Location = new System.Drawing.Point(108, 33);
            this.ComboBoxOldUrl.MaxDropDownItems = 100;
            this.ComboBoxOldUrl.Name = "ComboBoxOldUrl";
            this.ComboBoxOldUrl.Size = new System.Drawing.Size(100, 24);
            this.ComboBoxOldUrl.TabIndex = 4;
            this.ComboBoxOldUrl.TextChanged += new System.EventHandler(this.ComboBoxOldUrl_TextChanged);
            this.ComboBoxOldUrl.Leave += new System.EventHandler(this.ComboBoxOldUrl_Leave);
            // 
            // Form5
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(778, 542);
            this.Controls.Add(this.Form5RightBox);
            this.Controls.Add(this.Form5SearchBox);
            this.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.Name = "Form5";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "485配置";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form5_FormClosing);
            this.Load += new System.EventHandler(this.Form5_Load);
            this.Form5SearchBox.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.Form5RightBox.ResumeLayout(false);
            this.Form5RightBox.PerformLayout();
            this.Form5GetBox.ResumeLayout(false);
            this.Form5GetBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UpDownNewUrl)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Button ButtonReadUrls;
        private GroupBox Form5SearchBox;
        private GroupBox Form5RightBox;
        private Label LabelOldUrl;
        private ComboBox ComboBoxOldUrl;
        private Button ButtonSetUrl;
        private NumericUpDown UpDownNewUrl;
        private Label LabelNewUrl;
        private Timer timer1;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;
        private Label LabelReadStatus;
        private Button ButtonStopRead;
        private Panel Form5GetBox;
        private TextBox DTempValue;
        private Label LabelDTUnit;
        private Label LabelDTValue;
        private TextBox RAlarmValue;
        private Label label7;
        private Label label8;
        private TextBox DMode;
        private Label label5;
        private Label label6;
        private TextBox RValue;
        private Label label3;
        private Label label4;
        private TextBox IValue;
        private Label IUnitValue;
        private Label label2;
        private TextBox LineRValue;
        private Label label11;
        private Label label12;
        private TextBox IAlarmValue;
        private Label label9;
        private Label label10;
        private Button ButtonReadLineR;
        private Button ButtonReadIAlarm;
        private Button ButtonReadRAlarm;
        private Button ButtonReadMode;
        private Button ButtonReadI;
        private Button ButtonReadR;
        private Button ButtonReadTemp;
    }
}
