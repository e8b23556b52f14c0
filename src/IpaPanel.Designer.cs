namespace ApkIpaUi
{
    partial class ipaPanel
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
            this.m_pnlContent = new ApkIpaUi.MyPanel();
            this.m_pnlContentTop = new System.Windows.Forms.Panel();
            this.myProgressBar1 = new ApkIpaDeploy.MyProgressBar();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_lblMessage = new System.Windows.Forms.Label();
            this.m_btnInstall = new System.Windows.Forms.Button();
            this.m_lblSystemRequirements = new System.Windows.Forms.Label();
            this.m_lblSize = new System.Windows.Forms.Label();
            this.m_lblVersion = new System.Windows.Forms.Label();
            this.m_lblAppName = new System.Windows.Forms.Label();
            this.m_picAppIco = new System.Windows.Forms.PictureBox();
            this.m_pnlContent.SuspendLayout();
            this.m_pnlContentTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picAppIco)).BeginInit();
            this.SuspendLayout();
            // 
            // m_pnlContent
            // 
            this.m_pnlContent.BackColor = System.Drawing.Color.White;
            this.m_pnlContent.BorderColor = System.Drawing.Color.FromArgb(110, 193, 18);
            this.m_pnlContent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_pnlContent.BorderWidth = 1;
            this.m_pnlContent.Controls.Add(this.m_pnlContentTop);
            this.m_pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlContent.Location = new System.Drawing.Point(0, 0);
            this.m_pnlContent.Name = "m_pnlContent";
            this.m_pnlContent.Size = new System.Drawing.Size(429, 244);
            this.m_pnlContent.TabIndex = 3;
            // 
            // m_pnlContentTop
            // 
            this.m_pnlContentTop.Controls.Add(this.myProgressBar1);
            this.m_pnlContentTop.Controls.Add(this.label6);
            this.m_pnlContentTop.Controls.Add(this.label5);
            this.m_pnlContentTop.Controls.Add(this.label4);
            this.m_pnlContentTop.Controls.Add(this.label3);
            this.m_pnlContentTop.Controls.Add(this.label2);
            this.m_pnlContentTop.Controls.Add(this.label1);
            this.m_pnlContentTop.Controls.Add(this.m_lblMessage);
            this.m_pnlContentTop.Controls.Add(this.m_btnInstall);
            this.m_pnlContentTop.Controls.Add(this.m_lblSystemRequirements);
            this.m_pnlContentTop.Controls.Add(this.m_lblSize);
            this.m_pnlContentTop.Controls.Add(this.m_lblVersion);
            this.m_pnlContentTop.Controls.Add(this.m_lblAppName);
            this.m_pnlContentTop.Controls.Add(this.m_picAppIco);
            this.m_pnlContentTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pnlContentTop.Location = new System.Drawing.Point(0, 0);
            this.m_pnlContentTop.Name = "m_pnlContentTop";
            this.m_pnlContentTop.Size = new System.Drawing.Size(427, 243);
            this.m_pnlContentTop.TabIndex = 0;
            // 
            // myProgressBar1
            // 
            this.myProgressBar1.BackColor = System.Drawing.Color.Transparent;
            this.myProgressBar1.Location = new System.Drawing.Point(102, 153);
            this.myProgressBar1.Name = "myProgressBar1";
            this.myProgressBar1.ProgressBackgroundImage = null;
            this.myProgressBar1.ProgressForeImage = null;
            this.myProgressBar1.Size = new System.Drawing.Size(224, 20);
            this.myProgressBar1.TabIndex = 14;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label6.Location = new System.Drawing.Point(100, 153);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(70, 12);
            this.label6.TabIndex = 13;
            this.label6.Text = "连接状态：";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(353, 93);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 12);
            this.label5.TabIndex = 12;
            this.label5.Text = "苹果设备";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.Location = new System.Drawing.Point(277, 93);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(70, 12);
            this.label4.TabIndex = 11;
            this.label4.Text = "适用设备：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new System.Drawing.Point(100, 93);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 12);
            this.label3.TabIndex = 10;
            this.label3.Text = "系统要求：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(277, 63);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(70, 12);
            this.label2.TabIndex = 9;
            this.label2.Text = "应用大小：";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(100, 63);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 12);
            this.label1.TabIndex = 8;
            this.label1.Text = "应用版本：";
            // 
            // m_lblMessage
            // 
            this.m_lblMessage.Location = new System.Drawing.Point(177, 153);
            this.m_lblMessage.Name = "m_lblMessage";
            this.m_lblMessage.Size = new System.Drawing.Size(229, 32);
            this.m_lblMessage.TabIndex = 1;
            this.m_lblMessage.Text = "请先插上您的手机";
            // 
            // m_btnInstall
            // 
            this.m_btnInstall.BackColor = System.Drawing.Color.FromArgb(110, 193, 18);
            this.m_btnInstall.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_btnInstall.FlatAppearance.BorderSize = 0;
            this.m_btnInstall.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_btnInstall.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.m_btnInstall.ForeColor = System.Drawing.Color.White;
            this.m_btnInstall.Location = new System.Drawing.Point(178, 193);
            this.m_btnInstall.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnInstall.Name = "m_btnInstall";
            this.m_btnInstall.Size = new System.Drawing.Size(74, 32);
            this.m_btnInstall.TabIndex = 7;
            this.m_btnInstall.Text = "安装";
            this.m_btnInstall.UseVisualStyleBackColor = false;
            this.m_btnInstall.Click += new System.EventHandler(this.m_btnInstall_Click);
            // 
            // m_lblSystemRequirements
            // 
            this.m_lblSystemRequirements.AutoSize = true;
            this.m_lblSystemRequirements.Location = new System.Drawing.Point(176, 93);
            this.m_lblSystemRequirements.Name = "m_lblSystemRequirements";
            this.m_lblSystemRequirements.Size = new System.Drawing.Size(47, 12);
            this.m_lblSystemRequirements.TabIndex = 4;
            this.m_lblSystemRequirements.Text = "IOS 5.0";
            // 
            // m_lblSize
            // 
            this.m_lblSize.AutoSize = true;
            this.m_lblSize.Location = new System.Drawing.Point(353, 63);
            this.m_lblSize.Name = "m_lblSize";
            this.m_lblSize.Size = new System.Drawing.Size(41, 12);
            this.m_lblSize.TabIndex = 3;
            this.m_lblSize.Text = "5.21MB";
            // 
            // m_lblVersion
            // 
            this.m_lblVersion.AutoSize = true;
            this.m_lblVersion.Location = new System.Drawing.Point(176, 63);
            this.m_lblVersion.Name = "m_lblVersion";
            this.m_lblVersion.Size = new System.Drawing.Size(35, 12);
            this.m_lblVersion.TabIndex = 2;
            this.m_lblVersion.Text = "1.0.2";
            // 
            // m_lblAppName
            // 
            this.m_lblAppName.AutoSize = true;
            this.m_lblAppName.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.m_lblAppName.Location = new System.Drawing.Point(100, 26);
            this.m_lblAppName.Name = "m_lblAppName";
            this.m_lblAppName.Size = new System.Drawing.Size(51, 19);
            this.m_lblAppName.TabIndex = 1;
            this.m_lblAppName.Text = "示例应用";
            // 
            // m_picAppIco
            // 
            this.m_picAppIco.Location = new System.Drawing.Point(30, 27);
            this.m_picAppIco.Name = "m_picAppIco";
            this.m_picAppIco.Size = new System.Drawing.Size(48, 48);
            this.m_picAppIco.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.m_picAppIco.TabIndex = 0;
            this.m_picAppIco.TabStop = false;
            // 
            // ipaPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_pnlContent);
            this.Name = "ipaPanel";
            this.Size = new System.Drawing.Size(429, 244);
            this.Load += new System.EventHandler(this.ipaPanel_Load);
            this.m_pnlContent.ResumeLayout(false);
            this.m_pnlContentTop.ResumeLayout(false);
            this.m_pnlContentTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picAppIco)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel m_pnlContentTop;
        private System.Windows.Forms.Label m_lblSystemRequirements;
        private System.Windows.Forms.Label m_lblSize;
        private System.Windows.Forms.Label m_lblVersion;
        private System.Windows.Forms.Label m_lblAppName;
        private System.Windows.Forms.PictureBox m_picAppIco;
        private MyPanel m_pnlContent;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label6;
        internal System.Windows.Forms.Button m_btnInstall;
        internal System.Windows.Forms.Label m_lblMessage;
        private ApkIpaDeploy.MyProgressBar myProgressBar1;
    }
}
