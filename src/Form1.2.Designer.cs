namespace FENDARIA
{
    partial class Form1
    {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.Form1MenuStrip = new System.Windows.Forms.MenuStrip();
            this.MenuItemHome = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemBaseSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemSerial = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem485Set = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem4GSet = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.Form1Bottom = new System.Windows.Forms.Panel();
            this.TelephoneNum = new System.Windows.Forms.Label();
            this.OfficeText = new System.Windows.Forms.Label();
            this.ChangeLanguage = new System.Windows.Forms.Label();
            this.LabelTel = new System.Windows.Forms.Label();
            this.LabelOffice = new System.Windows.Forms.Label();
            this.Form1Top = new System.Windows.Forms.Panel();
            this.Form1Center = new FENDARIA.PanelScroll();
            this.ParentPanel = new FENDARIA.BufferedTableLayoutPanel();
            this.Form1MenuStrip.SuspendLayout();
            this.Form1Bottom.SuspendLayout();
            this.Form1Top.SuspendLayout();
            this.Form1Center.SuspendLayout();
            this.SuspendLayout();
            // 
            // Form1MenuStrip
            // 
            resources.ApplyResources(this.Form1MenuStrip, "Form1MenuStrip");
            this.Form1MenuStrip.BackColor = System.Drawing.Color.Navy;
            this.Form1MenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemHome,
            this.MenuItemBaseSetting,
            this.MenuItemSerial,
            this.MenuItem485Set,
            this.MenuItem4GSet,
            this.MenuItemHelp});
            this.Form1MenuStrip.Name = "Form1MenuStrip";
            // 
            // MenuItemHome
            // 
            resources.ApplyResources(this.MenuItemHome, "MenuItemHome");
            this.MenuItemHome.Checked = true;
            this.MenuItemHome.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItemHome.ForeColor = System.Drawing.SystemColors.Window;
            this.MenuItemHome.Name = "MenuItemHome";
            this.MenuItemHome.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            // 
            // MenuItemBaseSetting
            // 
            resources.ApplyResources(this.MenuItemBaseSetting, "MenuItemBaseSetting");
            this.MenuItemBaseSetting.ForeColor = System.Drawing.SystemColors.Window;
            this.MenuItemBaseSetting.Name = "MenuItemBaseSetting";
            this.MenuItemBaseSetting.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.MenuItemBaseSetting.Click += new System.EventHandler(this.MenuItemBaseSetting_Click);
            // 
            // MenuItemSerial
            // 
            resources.ApplyResources(this.MenuItemSerial, "MenuItemSerial");
            this.MenuItemSerial.ForeColor = System.Drawing.SystemColors.Window;
            this.MenuItemSerial.Name = "MenuItemSerial";
            this.MenuItemSerial.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.MenuItemSerial.Click += new System.EventHandler(this.MenuItemSerial_Click);
            // 
            // MenuItem485Set
            // 
            resources.ApplyResources(this.MenuItem485Set, "MenuItem485Set");
            this.MenuItem485Set.ForeColor = System.Drawing.SystemColors.Window;
            this.MenuItem485Set.Name = "MenuItem485Set";
            this.MenuItem485Set.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.MenuItem485Set.Click += new System.EventHandler(this.D485UrlSeting_Click);
            // 
            // MenuItem4GSet
            // 
            resources.ApplyResources(this.MenuItem4GSet, "MenuItem4GSet");
            this.MenuItem4GSet.ForeColor = System.Drawing.SystemColors.Window;
            this.MenuItem4GSet.Name = "MenuItem4GSet";
            this.MenuItem4GSet.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.MenuItem4GSet.Click += new System.EventHandler(this.D4GUrlSeting_Click);
            // 
            // MenuItemHelp
            // 
            resources.ApplyResources(this.MenuItemHelp, "MenuItemHelp");
            this.MenuItemHelp.ForeColor = System.Drawing.SystemColors.Window;
            this.MenuItemHelp.Name = "MenuItemHelp";
            this.MenuItemHelp.Padding = new System.Windows.Forms.Padding(15, 0, 15, 0);
            this.MenuItemHelp.Click += new System.EventHandler(this.MenuItemHelp_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.SystemColors.Window;
            this.label1.Name = "label1";
            // 
            // Form1Bottom
            // 
            resources.ApplyResources(this.Form1Bottom, "Form1Bottom");
            this.Form1Bottom.BackColor = System.Drawing.Color.Transparent;
            this.Form1Bottom.Controls.Add(this.TelephoneNum);
            this.Form1Bottom.Controls.Add(this.OfficeText);
            this.Form1Bottom.Controls.Add(this.ChangeLanguage);
            this.Form1Bottom.Controls.Add(this.LabelTel);
            this.Form1Bottom.Controls.Add(this.LabelOffice);
            this.Form1Bottom.Name = "Form1Bottom";
            // 
            // TelephoneNum
            // 
            resources.ApplyResources(this.TelephoneNum, "TelephoneNum");
            this.TelephoneNum.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.TelephoneNum.Name = "TelephoneNum";
            // 
            // OfficeText
            // 
            resources.ApplyResources(this.OfficeText, "OfficeText");
            this.OfficeText.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.OfficeText.Name = "OfficeText";
            // 
            // ChangeLanguage
            // 
            resources.ApplyResources(this.ChangeLanguage, "ChangeLanguage");
            this.ChangeLanguage.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ChangeLanguage.ForeColor = System.Drawing.SystemColors.Window;
            this.ChangeLanguage.Name = "ChangeLanguage";
            this.ChangeLanguage.Click += new System.EventHandler(this.ChangeLanguage_Click);
            // 
            // LabelTel
            // 
            resources.ApplyResources(this.LabelTel, "LabelTel");
            this.LabelTel.ForeColor = System.Drawing.SystemColors.Window;
            this.LabelTel.Name = "LabelTel";
            // 
            // LabelOffice
            // 
            resources.ApplyResources(this.LabelOffice, "LabelOffice");
            this.LabelOffice.ForeColor = System.Drawing.SystemColors.Window;
            this.LabelOffice.Name = "LabelOffice";
            // 
            // Form1Top
            // 
            resources.ApplyResources(this.Form1Top, "Form1Top");
            this.Form1Top.BackColor = System.Drawing.Color.Transparent;
            this.Form1Top.Controls.Add(this.label1);
            this.Form1Top.Controls.Add(this.Form1MenuStrip);
            this.Form1Top.Name = "Form1Top";
            // 
            // Form1Center
            // 
            resources.ApplyResources(this.Form1Center, "Form1Center");
            this.Form1Center.BackColor = System.Drawing.Color.Transparent;
            this.Form1Center.Controls.Add(this.ParentPanel);
            this.Form1Center.Name = "Form1Center";
            // 
            // ParentPanel
            // 
            resources.ApplyResources(this.ParentPanel, "ParentPanel");
            this.ParentPanel.BackColor = System.Drawing.Color.Transparent;
            this.ParentPanel.Name = "ParentPanel";
            // 
            // Form1
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(101)))), ((int)(((byte)(160)))));
            this.Controls.Add(this.Form1Bottom);
            this.Controls.Add(this.Form1Center);
            this.Controls.Add(this.Form1Top);
            this.DoubleBuffered = true;
            this.MainMenuStrip = this.Form1MenuStrip;
            this.Name = "Form1";
            this.ShowIcon = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Form1MenuStrip.ResumeLayout(false);
            this.Form1MenuStrip.PerformLayout();
            this.Form1Bottom.ResumeLayout(false);
            this.Form1Bottom.PerformLayout();
            this.Form1Top.ResumeLayout(false);
            this.Form1Center.ResumeLayout(false);
            this.Form1Center.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.MenuStrip Form1MenuStrip;
        private System.Windows.Forms.ToolStripMenuItem MenuItemHome;
        private System.Windows.Forms.ToolStripMenuItem MenuItemBaseSetting;
        private System.Windows.Forms.Label label1;
        private PanelScroll Form1Center;
        private BufferedTableLayoutPanel ParentPanel;
        private System.Windows.Forms.ToolStripMenuItem MenuItemSerial;
        private System.Windows.Forms.ToolStripMenuItem MenuItem485Set;
        private System.Windows.Forms.ToolStripMenuItem MenuItem4GSet;
        private System.Windows.Forms.Panel Form1Top;
        private System.Windows.Forms.Panel Form1Bottom;
        private System.Windows.Forms.Label LabelOffice;
        private System.Windows.Forms.Label LabelTel;
        private System.Windows.Forms.ToolStripMenuItem MenuItemHelp;
        private System.Windows.Forms.Label ChangeLanguage;
        private System.Windows.Forms.Label OfficeText;
        private System.Windows.Forms.Label TelephoneNum;
    }
}
