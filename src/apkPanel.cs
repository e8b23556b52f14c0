/*
 * Shows an app package's details and drives one button through the install flow. The host calls
 * ShowApkInfo, which stores the package info in the button's Tag. The host also calls
 * ApkIpaInstaller_Connect or ApkIpaInstaller_Disconnect to set the connection flag. Both paths end
 * in btnInstallEnable, which enables the button only when the info is loaded and a phone is
 * connected. A click raises mInstallApkOrIpa, and the host reports back through InstallWaiting,
 * InstallProgress and InstallFinish. Every update is marshalled with Invoke so worker threads can
 * call these methods, and after a success the next click raises mCloseMainForm.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Tools;

namespace ApkIpaUi
{
    public class apkPanel : UserControl
    {

        /// <summary>
        /// Prompt shown while no phone is connected; it is also the designer's initial message
        /// text.
        /// </summary>
        private const String WELCOME = "请先插上您的手机";
        public delegate void CloseFormHandle();
        public delegate void InstallApkOrIpaHandle(AppInfoUtils.ApkOrIpaInfo appInfo);
        /// <summary>
        /// Callbacks assigned by the host; while either is null, its branch of the click handler
        /// does nothing.
        /// </summary>
        public CloseFormHandle mCloseMainForm;
        public InstallApkOrIpaHandle mInstallApkOrIpa;
        /// <summary>
        /// Colour used when the button is active; it is Color.Empty until SetThemeColor runs.
        /// </summary>
        public Color mUiColor;

        /// <summary>
        /// Written only inside Invoke blocks, so it is read and changed on the UI thread.
        /// </summary>
        private bool mMobileConnection;
        /// <summary>
        /// Rebuilt by ShowApkInfo: this one holds every permission, and the one below holds the
        /// first five.
        /// </summary>
        private StringBuilder mPermissionsMore = new StringBuilder();
        private StringBuilder msbPermissionsLatter = new StringBuilder();

        private IContainer components;
        private Label m_lblSystemRequirements;
        private Label m_lblSize;
        private Label m_lblVersion;
        private Label m_lblAppName;
        private PictureBox m_picAppIco;
        private MyRadioButton m_rdoSdCardMemory;
        private MyRadioButton m_rdoMobileMemory;
        private Label label9;
        private MyPanel m_pnlContent;
        private Panel m_pnlContentTop;
        internal Button m_btnInstall;
        internal Label m_lblMessage;
        private ApkIpaDeploy.MyProgressBar myProgressBar1;
        private Label label6;
        private Label label4;
        private Label label3;
        private Label label2;
        private Label label1;
        private Label label5;


        public apkPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Image.FromFile throws if either image is missing from the application folder, which
        /// stops the rest of Load. The label texts set in InitializeComponent are cleared here, and
        /// the button starts grey and disabled.
        /// </summary>
        private void apkPanel_Load(object sender, EventArgs e)
        {
            string path1 = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProgressBackgroundImage.png");
            string path2 = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProgressForeImage.png");
            myProgressBar1.ProgressBackgroundImage = Image.FromFile(path1);
            myProgressBar1.ProgressForeImage = Image.FromFile(path2);
            myProgressBar1.Value = 0;
            myProgressBar1.Visible = false;
            m_lblAppName.Text = String.Empty;
            m_lblVersion.Text = String.Empty;
            m_lblSize.Text = String.Empty;
            m_lblSystemRequirements.Text = String.Empty;
            m_lblMessage.Text = String.Empty;
            m_btnInstall.BackColor = Color.Gray;
            m_btnInstall.Enabled = false;
        }


        /// <summary>
        /// Marshals through Parent.Invoke, so the panel must already sit in a parent whose handle
        /// exists. The size is read from the file on disk, and FileInfo.Length throws if that file
        /// is gone.
        /// </summary>
        public void ShowApkInfo(AppInfoUtils.ApkOrIpaInfo apkInfo)
        {
            Parent.Invoke(new MethodInvoker(delegate
            {
                            m_lblAppName.Text = apkInfo.AppName;
                            m_lblVersion.Text = apkInfo.AppVersion;
                            var fi = new FileInfo(apkInfo.ApkOrIpaPath);
                            m_lblSize.Text = CommonHelper.formatSize(fi.Length.ToString());
                            m_lblSystemRequirements.Text = apkInfo.AppSystemRequirements;
                            int index = 0;
                            msbPermissionsLatter = new StringBuilder();
                            mPermissionsMore = new StringBuilder();
                            // Example: with 8 permissions, all 8 go into mPermissionsMore, while
                            // indices 0 to 4 (five in total) go into msbPermissionsLatter.
                            foreach (string p in apkInfo.AppPermissions)
                            {
                                mPermissionsMore.AppendLine(p);
                                if (index < 5)
                                {
                                    msbPermissionsLatter.AppendLine(p);
                                }
                                index++;
                            }
                            if (!mMobileConnection)
                            {
                                m_lblMessage.Text = WELCOME;
                            }
                            m_btnInstall.Text = "安装";
                            // A non-null Tag is what btnInstallEnable and the click handler treat
                            // as "info loaded".
                            m_btnInstall.Tag = apkInfo;
                            btnInstallEnable();
            }));
        }


        /// <summary>
        /// Invoke is synchronous, so the stream is still open while the Bitmap reads it. Copying
        /// the image into a new Bitmap makes the displayed picture independent of the stream, which
        /// is disposed afterwards.
        /// </summary>
        public void ShowIco(string icoPath)
        {
            if (!String.IsNullOrEmpty(icoPath))
            {
                using (var fs = new FileStream(icoPath, FileMode.Open))
                {
                    Parent.Invoke(new MethodInvoker(delegate
                    {
                        
                        using (var source = new Bitmap(fs))
                        {
                            m_picAppIco.Image = new Bitmap(source);
                        }

                    }));
                    fs.Close();
                }
            }

        }


        /// <summary>
        /// The button stays grey here; the new colour reaches it on the next btnInstallEnable call
        /// or after a failed install. Any exception, for example from a null Parent, is discarded.
        /// </summary>
        public void SetThemeColor(Color colorValue)
        {
            
            try
            {
                Parent.Invoke(new MethodInvoker(delegate
                {
                    mUiColor = colorValue;
                    m_btnInstall.BackColor = Color.Gray;
                    m_pnlContent.BorderColor = colorValue;
                }));
            }
            catch (Exception)
            {
            }

        }


        /// <summary>
        /// If the handle is not yet created, the event is dropped and the flag keeps its previous
        /// value.
        /// </summary>
        public void ApkIpaInstaller_Disconnect()
        {
            if (IsHandleCreated)
            {
                Invoke(new MethodInvoker(delegate
                {
                    mMobileConnection = false;
                    btnInstallEnable();
                    if (m_btnInstall.Tag != null)
                    {
                        m_lblMessage.Text = WELCOME;
                    }

                }));
            }

        }


        /// <summary>
        /// Resetting the caption replaces the close caption left by an earlier success, so the
        /// button returns to installing.
        /// </summary>
        public void ApkIpaInstaller_Connect()
        {
            if (IsHandleCreated)
            {
                Invoke(new MethodInvoker(delegate
                {
                    m_btnInstall.Text = "安装";
                    mMobileConnection = true;
                    btnInstallEnable();
                }));
            }
        }


        /// <summary>
        /// The caption decides the action. A null Tag means ShowApkInfo has not run yet. The button
        /// is disabled before the callback so a second click cannot start a second install;
        /// InstallFinish re-enables it.
        /// </summary>
        private void m_btnInstall_Click(object sender, EventArgs e)
        {
            if (m_btnInstall.Text == "关闭")
            {
                if (mCloseMainForm != null)
                {
                    mCloseMainForm();
                }
            }
            else
            {
                if (m_btnInstall.Tag == null)
                {
                    MessageBox.Show("请稍等，正在解释应用信息。");
                    return;
                }
                if (mInstallApkOrIpa != null)
                {
                    m_btnInstall.BackColor = Color.Gray;
                    m_btnInstall.Enabled = false;
                    m_lblMessage.Text = "正在安装,请稍等...";
                    mInstallApkOrIpa(m_btnInstall.Tag as AppInfoUtils.ApkOrIpaInfo);

                }
            }
        }
        /// <summary>
        /// Uses three Invoke calls, each of which blocks the caller until the UI has updated. On
        /// success the caption becomes close and the button stays grey but enabled. On failure the
        /// caption is unchanged and the theme colour returns, so the user can retry.
        /// </summary>
        public void InstallFinish(bool result, String error)
        {
            if (result)
            {
                Invoke(new Action(delegate
                {
                    m_lblMessage.Text = "安装成功。";
                    m_btnInstall.BackColor = Color.Gray;
                    m_btnInstall.Text = "关闭";
                    myProgressBar1.Value = 0;
                }));
            }
            else
            {
                Invoke(new Action(delegate
                {
                    m_lblMessage.Text = "安装失败。" + error;
                    m_btnInstall.BackColor = mUiColor;
                    myProgressBar1.Value = 0;
                }));
            }
            Invoke(new Action(delegate
            {
                myProgressBar1.Visible = false;
                m_btnInstall.Enabled = true;
            }));
        }


        public void InstallWaiting()
        {
            Invoke(new Action(delegate
            {
                m_lblMessage.Text = "等待安装";
            }));
        }

        /// <summary>
        /// Values outside 0 to 100 are dropped, for example -1 or 101. The first valid value makes
        /// the bar visible.
        /// </summary>
        public void InstallProgress(int progress)
        {
            if (progress >= 0 && progress <= 100)
            {
                Invoke(new Action(delegate
                {
                    if (!myProgressBar1.Visible)
                    {
                        myProgressBar1.Visible = true;
                    }
                    myProgressBar1.Value = progress;
                }));
            }
        }

        /// <summary>
        /// Must run on the UI thread. If the phone is connected and Tag is set, the button is
        /// coloured and enabled. Otherwise it turns grey and stays clickable only under the close
        /// caption. For example, a disconnect after a success still leaves close usable.
        /// </summary>
        public void btnInstallEnable()
        {
            if (mMobileConnection && m_btnInstall.Tag != null)
            {
                m_lblMessage.Text = "手机已经连接好。";
                m_btnInstall.BackColor = mUiColor;
                m_btnInstall.Enabled = true;
            }
            else
            {
                m_btnInstall.BackColor = Color.Gray;
                if (m_btnInstall.Text == "关闭")
                {
                    m_btnInstall.Enabled = true;
                }
                else
                {
                    m_btnInstall.Enabled = false;
                }
            }
        }

        private void m_lblMore_Click(object sender, EventArgs e)
        {
           
        }


        /// <summary>
        /// Disposes the designer's component container along with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the labels, storage radio buttons, progress bar and button sit inside
        /// two docked panels, and the click and Load handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_pnlContent = new MyPanel();
            this.m_pnlContentTop = new System.Windows.Forms.Panel();
            this.myProgressBar1 = new ApkIpaDeploy.MyProgressBar();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_btnInstall = new System.Windows.Forms.Button();
            this.m_lblMessage = new System.Windows.Forms.Label();
            this.m_lblSystemRequirements = new System.Windows.Forms.Label();
            this.m_lblSize = new System.Windows.Forms.Label();
            this.m_rdoSdCardMemory = new MyRadioButton();
            this.m_lblVersion = new System.Windows.Forms.Label();
            this.m_rdoMobileMemory = new MyRadioButton();
            this.m_lblAppName = new System.Windows.Forms.Label();
            this.m_picAppIco = new System.Windows.Forms.PictureBox();
            this.label9 = new System.Windows.Forms.Label();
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
            this.m_pnlContent.TabIndex = 2;
            // 
            // m_pnlContentTop
            // 
            this.m_pnlContentTop.Controls.Add(this.myProgressBar1);
            this.m_pnlContentTop.Controls.Add(this.label5);
            this.m_pnlContentTop.Controls.Add(this.label6);
            this.m_pnlContentTop.Controls.Add(this.label4);
            this.m_pnlContentTop.Controls.Add(this.label3);
            this.m_pnlContentTop.Controls.Add(this.label2);
            this.m_pnlContentTop.Controls.Add(this.label1);
            this.m_pnlContentTop.Controls.Add(this.m_btnInstall);
            this.m_pnlContentTop.Controls.Add(this.m_lblMessage);
            this.m_pnlContentTop.Controls.Add(this.m_lblSystemRequirements);
            this.m_pnlContentTop.Controls.Add(this.m_lblSize);
            this.m_pnlContentTop.Controls.Add(this.m_rdoSdCardMemory);
            this.m_pnlContentTop.Controls.Add(this.m_lblVersion);
            this.m_pnlContentTop.Controls.Add(this.m_rdoMobileMemory);
            this.m_pnlContentTop.Controls.Add(this.m_lblAppName);
            this.m_pnlContentTop.Controls.Add(this.m_picAppIco);
            this.m_pnlContentTop.Controls.Add(this.label9);
            this.m_pnlContentTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlContentTop.Location = new System.Drawing.Point(0, 0);
            this.m_pnlContentTop.Name = "m_pnlContentTop";
            this.m_pnlContentTop.Size = new System.Drawing.Size(427, 242);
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
            this.myProgressBar1.TabIndex = 8;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(353, 93);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 12);
            this.label5.TabIndex = 19;
            this.label5.Text = "安卓设备";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label6.Location = new System.Drawing.Point(100, 153);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(70, 12);
            this.label6.TabIndex = 18;
            this.label6.Text = "连接状态：";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.Location = new System.Drawing.Point(277, 93);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(70, 12);
            this.label4.TabIndex = 17;
            this.label4.Text = "适用设备：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new System.Drawing.Point(100, 93);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 12);
            this.label3.TabIndex = 16;
            this.label3.Text = "系统要求：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(277, 63);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(70, 12);
            this.label2.TabIndex = 15;
            this.label2.Text = "应用大小：";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(100, 63);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 12);
            this.label1.TabIndex = 14;
            this.label1.Text = "应用版本：";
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
            // m_lblMessage
            // 
            this.m_lblMessage.Location = new System.Drawing.Point(177, 153);
            this.m_lblMessage.Name = "m_lblMessage";
            this.m_lblMessage.Size = new System.Drawing.Size(229, 32);
            this.m_lblMessage.TabIndex = 1;
            this.m_lblMessage.Text = WELCOME;
            // 
            // m_lblSystemRequirements
            // 
            this.m_lblSystemRequirements.AutoSize = true;
            this.m_lblSystemRequirements.Location = new System.Drawing.Point(176, 93);
            this.m_lblSystemRequirements.Name = "m_lblSystemRequirements";
            this.m_lblSystemRequirements.Size = new System.Drawing.Size(71, 12);
            this.m_lblSystemRequirements.TabIndex = 4;
            this.m_lblSystemRequirements.Text = "Android 2.3";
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
            // m_rdoSdCardMemory
            // 
            this.m_rdoSdCardMemory.AutoSize = true;
            this.m_rdoSdCardMemory.Location = new System.Drawing.Point(223, 123);
            this.m_rdoSdCardMemory.Name = "m_rdoSdCardMemory";
            this.m_rdoSdCardMemory.Size = new System.Drawing.Size(47, 16);
            this.m_rdoSdCardMemory.TabIndex = 6;
            this.m_rdoSdCardMemory.Text = "SD卡";
            this.m_rdoSdCardMemory.UseVisualStyleBackColor = true;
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
            // m_rdoMobileMemory
            // 
            this.m_rdoMobileMemory.AutoSize = true;
            this.m_rdoMobileMemory.Checked = true;
            this.m_rdoMobileMemory.Location = new System.Drawing.Point(168, 123);
            this.m_rdoMobileMemory.Name = "m_rdoMobileMemory";
            this.m_rdoMobileMemory.Size = new System.Drawing.Size(47, 16);
            this.m_rdoMobileMemory.TabIndex = 5;
            this.m_rdoMobileMemory.TabStop = true;
            this.m_rdoMobileMemory.Text = "手机";
            this.m_rdoMobileMemory.UseVisualStyleBackColor = true;
            // 
            // m_lblAppName
            // 
            this.m_lblAppName.AutoSize = true;
            this.m_lblAppName.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.m_lblAppName.Location = new System.Drawing.Point(100, 26);
            this.m_lblAppName.Name = "m_lblAppName";
            this.m_lblAppName.Size = new System.Drawing.Size(51, 19);
            this.m_lblAppName.TabIndex = 1;
            this.m_lblAppName.Text = "telvemex";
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
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            this.label9.Location = new System.Drawing.Point(100, 123);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(70, 12);
            this.label9.TabIndex = 0;
            this.label9.Text = "优先安装：";
            // 
            // apkPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_pnlContent);
            this.Name = "apkPanel";
            this.Size = new System.Drawing.Size(429, 244);
            this.Load += new System.EventHandler(this.apkPanel_Load);
            this.m_pnlContent.ResumeLayout(false);
            this.m_pnlContentTop.ResumeLayout(false);
            this.m_pnlContentTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picAppIco)).EndInit();
            this.ResumeLayout(false);
        }

    }

}
