namespace ApkIpaUi
{
    partial class Installer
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Installer));
            this.m_pnlTop = new System.Windows.Forms.Panel();
            this.m_picClose = new System.Windows.Forms.PictureBox();
            this.m_picTitle = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.apkPanel1 = new ApkIpaUi.apkPanel();
            this.ipaPanel1 = new ApkIpaUi.ipaPanel();
            this.m_pnlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picTitle)).BeginInit();
            this.SuspendLayout();
            // 
            // m_pnlTop
            // 
            this.m_pnlTop.BackColor = System.Drawing.Color.FromArgb(110, 193, 18);
            this.m_pnlTop.Controls.Add(this.m_picClose);
            this.m_pnlTop.Controls.Add(this.m_picTitle);
            this.m_pnlTop.Controls.Add(this.label1);
            this.m_pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pnlTop.ForeColor = System.Drawing.Color.White;
            this.m_pnlTop.Location = new System.Drawing.Point(0, 0);
            this.m_pnlTop.Name = "m_pnlTop";
            this.m_pnlTop.Size = new System.Drawing.Size(429, 41);
            this.m_pnlTop.TabIndex = 0;
            this.m_pnlTop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_pnlTop_MouseDown);
            this.m_pnlTop.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_pnlTop_MouseMove);
            // 
            // m_picClose
            // 
            this.m_picClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_picClose.Image = ((System.Drawing.Image)(resources.GetObject("m_picClose.Image")));
            this.m_picClose.Location = new System.Drawing.Point(398, 12);
            this.m_picClose.Name = "m_picClose";
            this.m_picClose.Size = new System.Drawing.Size(19, 19);
            this.m_picClose.TabIndex = 2;
            this.m_picClose.TabStop = false;
            this.m_picClose.Click += new System.EventHandler(this.m_picClose_Click);
            // 
            // m_picTitle
            // 
            this.m_picTitle.Image = ((System.Drawing.Image)(resources.GetObject("m_picTitle.Image")));
            this.m_picTitle.InitialImage = null;
            this.m_picTitle.Location = new System.Drawing.Point(3, 5);
            this.m_picTitle.Name = "m_picTitle";
            this.m_picTitle.Size = new System.Drawing.Size(33, 33);
            this.m_picTitle.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.m_picTitle.TabIndex = 1;
            this.m_picTitle.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(33, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(127, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "蜂助手应用安装器";
            // 
            // apkPanel1
            // 
            this.apkPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.apkPanel1.Location = new System.Drawing.Point(0, 41);
            this.apkPanel1.Name = "apkPanel1";
            this.apkPanel1.Size = new System.Drawing.Size(429, 244);
            this.apkPanel1.TabIndex = 1;
            // 
            // ipaPanel1
            // 
            this.ipaPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ipaPanel1.Location = new System.Drawing.Point(0, 41);
            this.ipaPanel1.Name = "ipaPanel1";
            this.ipaPanel1.Size = new System.Drawing.Size(429, 244);
            this.ipaPanel1.TabIndex = 2;
            // 
            // Installer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(429, 285);
            this.Controls.Add(this.ipaPanel1);
            this.Controls.Add(this.apkPanel1);
            this.Controls.Add(this.m_pnlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ApkIpaInstaller";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "蜂助手应用安装器";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.m_pnlTop.ResumeLayout(false);
            this.m_pnlTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picTitle)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel m_pnlTop;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox m_picTitle;
        private System.Windows.Forms.PictureBox m_picClose;
        private apkPanel apkPanel1;
        private ipaPanel ipaPanel1;
    }
}
