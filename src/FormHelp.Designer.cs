namespace FENDARIA
{
    partial class FormHelp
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
            this.LabelHelp = new System.Windows.Forms.Label();
            this.ButtonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // LabelHelp
            // 
            this.LabelHelp.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.LabelHelp.Location = new System.Drawing.Point(20, 20);
            this.LabelHelp.Name = "LabelHelp";
            this.LabelHelp.Size = new System.Drawing.Size(440, 220);
            this.LabelHelp.TabIndex = 0;
            this.LabelHelp.Text = "1. 串口设置：选择串口并打开（9600 波特率）。\r\n2. 基本设置：测点总数、显示列数、单位和联系电话，可一键设置全部测点的电阻报警值。\r\n3. 点击“＋添加站点”添加测点，点击测点右上角“×”删除测点。\r\n4. 点击测点下方的设置按钮：修改测点名称、报警值、线阻值、模式，自检，查看历史数据。\r\n5. 485配置：查询和修改设备地址，读取设备数值。\r\n6. 4G配置：读取和设置 4G 模块的服务器、端口、上报间隔和账户。";
            // 
            // ButtonClose
            // 
            this.ButtonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonClose.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ButtonClose.Location = new System.Drawing.Point(190, 250);
            this.ButtonClose.Name = "ButtonClose";
            this.ButtonClose.Size = new System.Drawing.Size(100, 32);
            this.ButtonClose.TabIndex = 1;
            this.ButtonClose.Text = "关闭";
            this.ButtonClose.UseVisualStyleBackColor = true;
            // 
            // FormHelp
            // 
            this.AcceptButton = this.ButtonClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(480, 300);
            this.Controls.Add(this.ButtonClose);
            this.Controls.Add(this.LabelHelp);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormHelp";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "帮助";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label LabelHelp;
        private System.Windows.Forms.Button ButtonClose;
    }
}
