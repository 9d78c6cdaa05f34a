namespace FENDARIA
{
    partial class Form6
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.LabelTitle = new System.Windows.Forms.Label();
            this.Set4GInfoButton = new System.Windows.Forms.Button();
            this.Exit4GButton = new System.Windows.Forms.Button();
            this.LabelIPUrl = new System.Windows.Forms.Label();
            this.LabelPortNum = new System.Windows.Forms.Label();
            this.LabelUser = new System.Windows.Forms.Label();
            this.LabelPassword = new System.Windows.Forms.Label();
            this.LabelUpdateTime = new System.Windows.Forms.Label();
            this.TextIPUrl = new System.Windows.Forms.TextBox();
            this.TextPortNum = new System.Windows.Forms.TextBox();
            this.TextUserName = new System.Windows.Forms.TextBox();
            this.TextPassword = new System.Windows.Forms.TextBox();
            this.IntervalTime = new System.Windows.Forms.NumericUpDown();
            this.LabelMinutes = new System.Windows.Forms.Label();
            this.Form6Center = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.IntervalTime)).BeginInit();
            this.Form6Center.SuspendLayout();
            this.SuspendLayout();
            // 
            // LabelTitle
            // 
            this.LabelTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.LabelTitle.Font = new System.Drawing.Font("黑体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.LabelTitle.Location = new System.Drawing.Point(0, 0);
            this.LabelTitle.Name = "LabelTitle";
            this.LabelTitle.Size = new System.Drawing.Size(572, 46);
            this.LabelTitle.TabIndex = 7;
            this.LabelTitle.Text = "4G 配 置";
            this.LabelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Set4GInfoButton
            // 
            this.Set4GInfoButton.BackColor = System.Drawing.SystemColors.Info;
            this.Set4GInfoButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Set4GInfoButton.Location = new System.Drawing.Point(128, 376);
            this.Set4GInfoButton.Name = "Set4GInfoButton";
            this.Set4GInfoButton.Size = new System.Drawing.Size(107, 42);
            this.Set4GInfoButton.TabIndex = 8;
            this.Set4GInfoButton.Text = "确定";
            this.Set4GInfoButton.UseVisualStyleBackColor = false;
            this.Set4GInfoButton.Click += new System.EventHandler(this.Set4GInfoButton_Click);
            // 
            // Exit4GButton
            // 
            this.Exit4GButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Exit4GButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Exit4GButton.Location = new System.Drawing.Point(329, 376);
            this.Exit4GButton.Name = "Exit4GButton";
            this.Exit4GButton.Size = new System.Drawing.Size(107, 42);
            this.Exit4GButton.TabIndex = 9;
            this.Exit4GButton.Text = "退出";
            this.Exit4GButton.UseVisualStyleBackColor = true;
            // 
            // LabelIPUrl
            // 
            this.LabelIPUrl.AutoSize = true;
            this.LabelIPUrl.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.LabelIPUrl.Location = new System.Drawing.Point(53, 40);
            this.LabelIPUrl.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.LabelIPUrl.Name = "LabelIPUrl";
            this.LabelIPUrl.Size = new System.Drawing.Size(55, 16);
            this.LabelIPUrl.TabIndex = 1;
            this.LabelIPUrl.Text = "IP地址";
            // 
            // LabelPortNum
            // 
            this.LabelPortNum.AutoSize = true;
            this.LabelPortNum.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.LabelPortNum.Location = new System.Drawing.Point(53, 82);
            this.LabelPortNum.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.LabelPortNum.Name = "LabelPortNum";
            this.LabelPortNum.Size = new System.Drawing.Size(55, 16);
            this.LabelPortNum.TabIndex = 2;
            this.LabelPortNum.Text = "端口号";
            // 
            // LabelUser
            // 
            this.LabelUser.AutoSize = true;
            this.LabelUser.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.LabelUser.Location = new System.Drawing.Point(53, 125);
            this.LabelUser.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.LabelUser.Name = "LabelUser";
            this.LabelUser.Size = new System.Drawing.Size(55, 16);
            this.LabelUser.TabIndex = 3;
            this.LabelUser.Text = "用户名";
            // 
            // LabelPassword
            // 
            this.LabelPassword.AutoSize = true;
            this.LabelPassword.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.LabelPassword.Location = new System.Drawing.Point(53, 169);
            this.LabelPassword.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.LabelPassword.Name = "LabelPassword";
            this.LabelPassword.Size = new System.Drawing.Size(47, 16);
            this.LabelPassword.TabIndex = 4;
            this.LabelPassword.Text = "密 码";
            // 
            // LabelUpdateTime
            // 
            this.LabelUpdateTime.AutoSize = true;
            this.LabelUpdateTime.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.LabelUpdateTime.Location = new System.Drawing.Point(53, 214);
            this.LabelUpdateTime.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.LabelUpdateTime.Name = "LabelUpdateTime";
            this.LabelUpdateTime.Size = new System.Drawing.Size(151, 16);
            this.LabelUpdateTime.TabIndex = 5;
            this.LabelUpdateTime.Text = "上报间隔(上线时间)";
            // 
            // TextIPUrl
            // 
            this.TextIPUrl.BackColor = System.Drawing.SystemColors.Window;
            this.TextIPUrl.Location = new System.Drawing.Point(164, 37);
            this.TextIPUrl.Name = "TextIPUrl";
            this.TextIPUrl.Size = new System.Drawing.Size(260, 26);
            this.TextIPUrl.TabIndex = 7;
            // 
            // TextPortNum
            // 
            this.TextPortNum.BackColor = System.Drawing.SystemColors.Window;
            this.TextPortNum.Location = new System.Drawing.Point(164, 79);
            this.TextPortNum.Name = "TextPortNum";
            this.TextPortNum.Size = new System.Drawing.Size(260, 26);
            this.TextPortNum.TabIndex = 8;
            // 
            // TextUserName
            // 
            this.TextUserName.BackColor = System.Drawing.SystemColors.Window;
            this.TextUserName.Location = new System.Drawing.Point(164, 122);
            this.TextUserName.Name = "TextUserName";
            this.TextUserName.Size = new System.Drawing.Size(260, 26);
            this.TextUserName.TabIndex = 9;
            // 
            // TextPassword
            // 
            this.TextPassword.BackColor = System.Drawing.SystemColors.Window;
            this.TextPassword.Location = new System.Drawing.Point(164, 166);
            this.TextPassword.Name = "TextPassword";
            this.TextPassword.Size = new System.Drawing.Size(260, 26);
            this.TextPassword.TabIndex = 10;
            this.TextPassword.UseSystemPasswordChar = true;
            // 
            // IntervalTime
            // 
            this.IntervalTime.Location = new System.Drawing.Point(227, 209);
            this.IntervalTime.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            this.IntervalTime.Name = "IntervalTime";
            this.IntervalTime.Size = new System.Drawing.Size(148, 26);
            this.IntervalTime.TabIndex = 11;
            // 
            // LabelMinutes
            // 
            this.LabelMinutes.AutoSize = true;
            this.LabelMinutes.Location = new System.Drawing.Point(381, 214);
            this.LabelMinutes.Name = "LabelMinutes";
            this.LabelMinutes.Size = new System.Drawing.Size(39, 16);
            this.LabelMinutes.TabIndex = 12;
            this.LabelMinutes.Text = "分钟";
            // 
            // Form6Center
            // 
            this.Form6Center.BackColor = System.Drawing.SystemColors.Control;
            this.Form6Center.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Form6Center.Controls.Add(this.LabelMinutes);
            this.Form6Center.Controls.Add(this.IntervalTime);
            this.Form6Center.Controls.Add(this.TextPassword);
            this.Form6Center.Controls.Add(this.TextUserName);
            this.Form6Center.Controls.Add(this.TextPortNum);
            this.Form6Center.Controls.Add(this.TextIPUrl);
            this.Form6Center.Controls.Add(this.LabelUpdateTime);
            this.Form6Center.Controls.Add(this.LabelPassword);
            this.Form6Center.Controls.Add(this.LabelUser);
            this.Form6Center.Controls.Add(this.LabelPortNum);
            this.Form6Center.Controls.Add(this.LabelIPUrl);
            this.Form6Center.Location = new System.Drawing.Point(43, 87);
            this.Form6Center.Name = "Form6Center";
            this.Form6Center.Size = new System.Drawing.Size(485, 276);
            this.Form6Center.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.ForeColor = System.Drawing.Color.Brown;
            this.label1.Location = new System.Drawing.Point(43, 53);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(485, 34);
            this.label1.TabIndex = 10;
            this.label1.Text = "注意：配置4G时请确保只连接一个设备，仅限4G版本";
            // 
            // Form6
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(572, 439);
            this.Controls.Add(this.Form6Center);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Exit4GButton);
            this.Controls.Add(this.Set4GInfoButton);
            this.Controls.Add(this.LabelTitle);
            this.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.Name = "Form6";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "4G配置";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form6_FormClosing);
            this.Load += new System.EventHandler(this.Form6_Load);
            ((System.ComponentModel.ISupportInitialize)(this.IntervalTime)).EndInit();
            this.Form6Center.ResumeLayout(false);
            this.Form6Center.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label LabelTitle;
        private System.Windows.Forms.Button Set4GInfoButton;
        private System.Windows.Forms.Button Exit4GButton;
        private System.Windows.Forms.Label LabelIPUrl;
        private System.Windows.Forms.Label LabelPortNum;
        private System.Windows.Forms.Label LabelUser;
        private System.Windows.Forms.Label LabelPassword;
        private System.Windows.Forms.Label LabelUpdateTime;
        private System.Windows.Forms.TextBox TextIPUrl;
        private System.Windows.Forms.TextBox TextPortNum;
        private System.Windows.Forms.TextBox TextUserName;
        private System.Windows.Forms.TextBox TextPassword;
        private System.Windows.Forms.NumericUpDown IntervalTime;
        private System.Windows.Forms.Label LabelMinutes;
        private System.Windows.Forms.Panel Form6Center;
        private System.Windows.Forms.Label label1;
    }
}
