using System.Collections.Generic;
using System.Linq;
using FENDARIA.Properties;

namespace FENDARIA
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Form1MenuStrip = new System.Windows.Forms.MenuStrip();
            MenuItemHome = new System.Windows.Forms.ToolStripMenuItem();
            MenuItemBaseSetting = new System.Windows.Forms.ToolStripMenuItem();
            MenuItemSerial = new System.Windows.Forms.ToolStripMenuItem();
            MenuItem485Set = new System.Windows.Forms.ToolStripMenuItem();
            MenuItem4GSet = new System.Windows.Forms.ToolStripMenuItem();
            MenuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
            label1 = new System.Windows.Forms.Label();
            Form1Center = new PanelScroll();
            ParentPanel = new BufferedTableLayoutPanel();
            Form1Bottom = new System.Windows.Forms.Panel();
            TelephoneNum = new System.Windows.Forms.Label();
            OfficeText = new System.Windows.Forms.Label();
            ChangeLanguage = new System.Windows.Forms.Label();
            LabelTel = new System.Windows.Forms.Label();
            LabelOffice = new System.Windows.Forms.Label();
            Form1Top = new System.Windows.Forms.Panel();
            Form1MenuStrip.SuspendLayout();
            Form1Center.SuspendLayout();
            Form1Bottom.SuspendLayout();
            Form1Top.SuspendLayout();
            SuspendLayout();
            // 
            // Form1MenuStrip
            // 
            Form1MenuStrip.AutoSize = false;
            Form1MenuStrip.BackColor = System.Drawing.SystemColors.Highlight;
            Form1MenuStrip.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            Form1MenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { MenuItemHome, MenuItemBaseSetting, MenuItemSerial, MenuItem485Set, MenuItem4GSet, MenuItemHelp });
            Form1MenuStrip.Location = new System.Drawing.Point(0, 0);
            Form1MenuStrip.Name = "Form1MenuStrip";
            Form1MenuStrip.Size = new System.Drawing.Size(959, 42);
            Form1MenuStrip.TabIndex = 0;
            // 
            // MenuItemHome
            // 
            MenuItemHome.Checked = true;
            MenuItemHome.CheckState = System.Windows.Forms.CheckState.Checked;
            MenuItemHome.ForeColor = System.Drawing.SystemColors.Window;
            MenuItemHome.Name = "MenuItemHome";
            MenuItemHome.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            MenuItemHome.Size = new System.Drawing.Size(79, 38);
            MenuItemHome.Text = "主菜单";
            MenuItemHome.Visible = false;
            // 
            // MenuItemBaseSetting
            // 
            MenuItemBaseSetting.ForeColor = System.Drawing.SystemColors.Window;
            MenuItemBaseSetting.Name = "MenuItemBaseSetting";
            MenuItemBaseSetting.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            MenuItemBaseSetting.Size = new System.Drawing.Size(95, 38);
            MenuItemBaseSetting.Text = "基本设置";
            MenuItemBaseSetting.Click += MenuItemBaseSetting_Click;
            // 
            // MenuItemSerial
            // 
            MenuItemSerial.ForeColor = System.Drawing.SystemColors.Window;
            MenuItemSerial.Name = "MenuItemSerial";
            MenuItemSerial.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            MenuItemSerial.Size = new System.Drawing.Size(95, 38);
            MenuItemSerial.Text = "串口设置";
            MenuItemSerial.Click += MenuItemSerial_Click;
            // 
            // MenuItem485Set
            // 
            MenuItem485Set.ForeColor = System.Drawing.SystemColors.Window;
            MenuItem485Set.Name = "MenuItem485Set";
            MenuItem485Set.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            MenuItem485Set.Size = new System.Drawing.Size(87, 38);
            MenuItem485Set.Text = "485配置";
            MenuItem485Set.Click += D485UrlSeting_Click;
            // 
            // MenuItem4GSet
            // 
            MenuItem4GSet.ForeColor = System.Drawing.SystemColors.Window;
            MenuItem4GSet.Name = "MenuItem4GSet";
            MenuItem4GSet.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            MenuItem4GSet.Size = new System.Drawing.Size(79, 38);
            MenuItem4GSet.Text = "4G配置";
            MenuItem4GSet.Click += D4GUrlSeting_Click;
            // 
            // MenuItemHelp
            // 
            MenuItemHelp.ForeColor = System.Drawing.SystemColors.Window;
            MenuItemHelp.Name = "MenuItemHelp";
            MenuItemHelp.Padding = new System.Windows.Forms.Padding(15, 0, 15, 0);
            MenuItemHelp.Size = new System.Drawing.Size(73, 38);
            MenuItemHelp.Text = "帮助";
            MenuItemHelp.Click += MenuItemHelp_Click;
            // 
            // label1
            // 
            label1.BackColor = System.Drawing.Color.Transparent;
            label1.Dock = System.Windows.Forms.DockStyle.Fill;
            label1.Font = new System.Drawing.Font("黑体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            label1.ForeColor = System.Drawing.SystemColors.Window;
            label1.Location = new System.Drawing.Point(0, 42);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(959, 54);
            label1.TabIndex = 1;
            label1.Text = "接地电阻监测平台";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Form1Center
            // 
            Form1Center.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            Form1Center.AutoScroll = true;
            Form1Center.BackColor = System.Drawing.Color.Transparent;
            Form1Center.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            Form1Center.Controls.Add(ParentPanel);
            Form1Center.Location = new System.Drawing.Point(0, 96);
            Form1Center.Margin = new System.Windows.Forms.Padding(3, 3, 3, 50);
            Form1Center.Name = "Form1Center";
            Form1Center.Size = new System.Drawing.Size(959, 468);
            Form1Center.TabIndex = 1;
            // ParentPanel
            // 
            ParentPanel.AutoSize = true;
            ParentPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            ParentPanel.BackColor = System.Drawing.Color.Transparent;
            ParentPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            ParentPanel.ColumnCount = 7;
            ParentPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            ParentPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            ParentPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            ParentPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            ParentPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            ParentPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            ParentPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            ParentPanel.Location = new System.Drawing.Point(0, 0);
            ParentPanel.Name = "ParentPanel";
            ParentPanel.Padding = new System.Windows.Forms.Padding(40, 0, 40, 20);
            ParentPanel.RowCount = 2;
            ParentPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            ParentPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            ParentPanel.Size = new System.Drawing.Size(80, 20);
            ParentPanel.TabIndex = 2;
            // 
            // Form1Bottom
            // 
            Form1Bottom.BackColor = System.Drawing.Color.Transparent;
            Form1Bottom.Controls.Add(TelephoneNum);
            Form1Bottom.Controls.Add(OfficeText);
            Form1Bottom.Controls.Add(ChangeLanguage);
            Form1Bottom.Controls.Add(LabelTel);
            Form1Bottom.Controls.Add(LabelOffice);
            Form1Bottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            Form1Bottom.Font = new System.Drawing.Font("黑体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            Form1Bottom.Location = new System.Drawing.Point(0, 564);
            Form1Bottom.Name = "Form1Bottom";
            Form1Bottom.Size = new System.Drawing.Size(959, 56);
            Form1Bottom.TabIndex = 3;
            // 
            // TelephoneNum
            // 
            TelephoneNum.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            TelephoneNum.Location = new System.Drawing.Point(724, 17);
            TelephoneNum.Name = "TelephoneNum";
            TelephoneNum.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            TelephoneNum.Size = new System.Drawing.Size(156, 27);
            TelephoneNum.TabIndex = 8;
            TelephoneNum.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OfficeText
            // 
            OfficeText.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            OfficeText.Font = new System.Drawing.Font("黑体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            OfficeText.Location = new System.Drawing.Point(123, 17);
            OfficeText.Name = "OfficeText";
            OfficeText.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            OfficeText.Size = new System.Drawing.Size(470, 27);
            OfficeText.TabIndex = 7;
            OfficeText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ChangeLanguage
            // 
            ChangeLanguage.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            ChangeLanguage.Cursor = System.Windows.Forms.Cursors.Hand;
            ChangeLanguage.ForeColor = System.Drawing.SystemColors.Highlight;
            ChangeLanguage.Location = new System.Drawing.Point(895, 0);
            ChangeLanguage.Name = "ChangeLanguage";
            ChangeLanguage.Size = new System.Drawing.Size(63, 55);
            ChangeLanguage.TabIndex = 5;
            ChangeLanguage.Text = "中/En";
            ChangeLanguage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            ChangeLanguage.Click += ChangeLanguage_Click;
            // 
            // LabelTel
            // 
            LabelTel.AutoSize = true;
            LabelTel.ForeColor = System.Drawing.SystemColors.Window;
            LabelTel.Location = new System.Drawing.Point(613, 21);
            LabelTel.Name = "LabelTel";
            LabelTel.Size = new System.Drawing.Size(109, 19);
            LabelTel.TabIndex = 2;
            LabelTel.Text = "联系电话：";
            // 
            // LabelOffice
            // 
            LabelOffice.AutoSize = true;
            LabelOffice.ForeColor = System.Drawing.SystemColors.Window;
            LabelOffice.Location = new System.Drawing.Point(48, 21);
            LabelOffice.Name = "LabelOffice";
            LabelOffice.Size = new System.Drawing.Size(69, 19);
            LabelOffice.TabIndex = 0;
            LabelOffice.Text = "单位：";
            // 
            // Form1Top
            // 
            Form1Top.BackColor = System.Drawing.Color.Transparent;
            Form1Top.Controls.Add(label1);
            Form1Top.Controls.Add(Form1MenuStrip);
            Form1Top.Dock = System.Windows.Forms.DockStyle.Top;
            Form1Top.Location = new System.Drawing.Point(0, 0);
            Form1Top.Name = "Form1Top";
            Form1Top.Size = new System.Drawing.Size(959, 96);
            Form1Top.TabIndex = 2;

            // 
            // Form1
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            ClientSize = new System.Drawing.Size(959, 620);
            Controls.Add(Form1Bottom);
            Controls.Add(Form1Center);
            Controls.Add(Form1Top);
            DoubleBuffered = true;
            Font = new System.Drawing.Font("黑体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            MainMenuStrip = Form1MenuStrip;
            MinimumSize = new System.Drawing.Size(975, 659);
            Name = "Form1";
            ShowIcon = false;
            Text = "接地电阻监测平台 V1.0";
            WindowState = System.Windows.Forms.FormWindowState.Maximized;
            FormClosing += Form_FormClosing;
            Load += Form1_Load;
            Form1MenuStrip.ResumeLayout(false);
            Form1MenuStrip.PerformLayout();
            Form1Center.ResumeLayout(false);
            Form1Center.PerformLayout();
            Form1Bottom.ResumeLayout(false);
            Form1Bottom.PerformLayout();
            Form1Top.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        // --- 基础控件 ---
        private PanelScroll Form1Center;
        private BufferedTableLayoutPanel ParentPanel;
        private System.Windows.Forms.Label label1, LabelOffice, LabelTel, ChangeLanguage, OfficeText, TelephoneNum;
        private System.Windows.Forms.MenuStrip Form1MenuStrip;
        private System.Windows.Forms.ToolStripMenuItem MenuItemHome;
        private System.Windows.Forms.ToolStripMenuItem MenuItemSerial;
        private System.Windows.Forms.ToolStripMenuItem MenuItem485Set;
        private System.Windows.Forms.ToolStripMenuItem MenuItem4GSet;
        private System.Windows.Forms.ToolStripMenuItem MenuItemBaseSetting;
        private System.Windows.Forms.ToolStripMenuItem MenuItemHelp;
        private System.Windows.Forms.Panel Form1Top;
        private System.Windows.Forms.Panel Form1Bottom;

        // --- 业务数据（仅UI线程访问） ---
        private int deviceIndex = 0, commandIndex = 0;
        private long lastTimeSavaI = 0;

        // recodingOffset
        // 站点是1——255
        private List<long> recodingOffset = Enumerable.Repeat(0L, 255).ToList();
    }
}
