/*
 * A user control that shows one package's details, tracks whether a phone is connected and drives
 * one button through install, wait and close states. Callers push data in through ShowIpaInfo,
 * ShowIco, SetThemeColor, the connect and disconnect methods and the install callbacks, and each
 * marshals its UI work with Invoke. The app info kept in the button's Tag and the connection flag
 * together decide, in btnInstallEnable, whether the button is live. A click hands that Tag to
 * mInstallApkOrIpa. InstallProgress and InstallFinish then report back, and after success the
 * button's caption makes the next click call mCloseMainForm.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Tools;
using static Tools.AppInfoUtils;

namespace ApkIpaUi
{
    public partial class ipaPanel : UserControl
    {
        const string WELCOME = "请先插上您的手机";
        public delegate void CloseFormHandle();
        public CloseFormHandle mCloseMainForm;
        public delegate void InstallApkOrIpaHandle(ApkOrIpaInfo appInfo);
        public InstallApkOrIpaHandle mInstallApkOrIpa;

        public Color mUiColor;
        bool mMobileConnection;

        public ipaPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The designer's sample texts are cleared, and the button stays grey and disabled until
        /// app info and a connected phone both arrive. Image.FromFile throws if either PNG is
        /// missing from the program folder.
        /// </summary>
        private void ipaPanel_Load(object sender, EventArgs e)
        {
            string progressBackgroundImagePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProgressBackgroundImage.png");
            string progressForeimagePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProgressForeImage.png");
            myProgressBar1.ProgressBackgroundImage = Image.FromFile(progressBackgroundImagePath);
            myProgressBar1.ProgressForeImage = Image.FromFile(progressForeimagePath);
            myProgressBar1.Value = 0;
            myProgressBar1.Visible = false;
            this.m_lblAppName.Text = string.Empty;
            this.m_lblVersion.Text = string.Empty;
            this.m_lblSize.Text = string.Empty;
            this.m_lblSystemRequirements.Text = string.Empty;
            this.m_lblMessage.Text = string.Empty;
            this.m_btnInstall.BackColor = Color.Gray;
            this.m_btnInstall.Enabled = false;
        }

        public void ShowIpaInfo(ApkOrIpaInfo ipaInfo)
        {
            // This runs on the parent's thread, so a parent with a created handle is required.
            // Storing ipaInfo in Tag before btnInstallEnable lets the button enable at once when a
            // phone is already connected.
            this.Parent.Invoke(new MethodInvoker(() =>
            {
                m_lblAppName.Text = ipaInfo.AppName;
                this.m_lblVersion.Text = ipaInfo.AppVersion;
                FileInfo fileInfo = new FileInfo(ipaInfo.ApkOrIpaPath);
                this.m_lblSize.Text = CommonHelper.formatSize(fileInfo.Length.ToString());
                this.m_lblSystemRequirements.Text = ipaInfo.AppSystemRequirements;
                if (!mMobileConnection)
                {
                    m_lblMessage.Text = WELCOME;
                }
                m_btnInstall.Text = "安装";
                this.m_btnInstall.Tag = ipaInfo;
                this.btnInstallEnable();
            }));
        }

        public void ShowIco(string icoPath)
        {
            if (!string.IsNullOrEmpty(icoPath))
            {
                // Invoke blocks until decoding ends, so the stream is still open while it is read.
                // Copying into a new Bitmap leaves the PictureBox holding no reference to the
                // stream.
                using (FileStream fs = new FileStream(icoPath, FileMode.Open))
                {
                    this.Parent.Invoke(new MethodInvoker(() =>
                    {
                        using (Bitmap bitmap = new Bitmap(fs))
                        {
                            m_picAppIco.Image = new Bitmap(bitmap);
                        }
                    }));
                    fs.Close();
                }
            }
        }

        public void SetThemeColor(Color colorValue)
        {
            // Any exception is discarded, including one caused by a missing parent. The button
            // stays grey here, and mUiColor only reaches it when btnInstallEnable or a failed
            // install recolours it.
            try
            {
                this.Parent.Invoke(new MethodInvoker(() =>
                {
                    this.mUiColor = colorValue;
                    this.m_btnInstall.BackColor = Color.Gray;
                    this.m_pnlContent.BorderColor = colorValue;
                }));
            }
            catch (Exception) { }
        }

        public void ApkIpaInstaller_Disconnect()
        {
            // Invoke needs a window handle, so connection changes reported before the control is
            // created are dropped.
            if (!this.IsHandleCreated)
                return;
            this.Invoke(new MethodInvoker(() =>
            {
                mMobileConnection = false;
                btnInstallEnable();
                if (m_btnInstall.Tag != null)
                {
                    m_lblMessage.Text = WELCOME;
                }
            }));
        }

        public void ApkIpaInstaller_Connect()
        {
            if (!this.IsHandleCreated)
                return;
            this.Invoke(new MethodInvoker(() =>
            {
                m_btnInstall.Text = "安装";
                mMobileConnection = true;
                btnInstallEnable();
            }));
        }

        private void m_btnInstall_Click(object sender, EventArgs e)
        {
            // The close caption is checked first, so after a successful install the same button
            // closes the main form.
            if (this.m_btnInstall.Text == "关闭")
            {
                if (mCloseMainForm != null)
                {
                    mCloseMainForm();
                }
                return;
            }
            if (this.m_btnInstall.Tag == null)
            {
                this.m_lblMessage.Text = "请稍等，正在解释应用信息。";
                return;
            }
            // The button is disabled before the delegate runs, so only InstallFinish can re-enable
            // it and a second click cannot start another install.
            if (mInstallApkOrIpa != null)
            {
                this.m_btnInstall.BackColor = Color.Gray;
                this.m_btnInstall.Enabled = false;
                this.m_lblMessage.Text = "正在安装,请稍等...";
                mInstallApkOrIpa(this.m_btnInstall.Tag as ApkOrIpaInfo);
            }
        }

        /// <summary>
        /// On success the caption becomes the close caption. On failure the theme colour returns so
        /// the user can retry, and in both cases the last Invoke hides the bar and enables the
        /// button.
        /// </summary>
        public void InstallFinish(bool result, string error)
        {
            if (result)
            {
                this.Invoke(new Action(() =>
                {
                    this.m_lblMessage.Text = "安装成功。";
                    this.m_btnInstall.BackColor = Color.Gray;
                    this.m_btnInstall.Text = "关闭";
                    myProgressBar1.Value = 0;
                }));
            }
            else
            {
                this.Invoke(new Action(() =>
                {
                    this.m_lblMessage.Text = "安装失败。" + error;
                    this.m_btnInstall.BackColor = this.mUiColor;
                    myProgressBar1.Value = 0;
                }));
            }
            this.Invoke(new Action(() =>
            {
                myProgressBar1.Visible = false;
                this.m_btnInstall.Enabled = true;
            }));
        }

        public void InstallWaiting()
        {
            this.Invoke(new Action(() =>
            {
                m_lblMessage.Text = "等待安装";
            }));
        }

        public void InstallProgress(int progress)
        {
            // Values such as -1 or 101 are ignored. The first value in range reveals the bar that
            // Load and InstallFinish hide.
            if (progress >= 0 && progress <= 100)
            {
                this.Invoke(new Action(() =>
                {
                    if (!myProgressBar1.Visible)
                    {
                        myProgressBar1.Visible = true;
                    }
                    myProgressBar1.Value = progress;
                }));
            }
        }

        public void btnInstallEnable()
        {
            // The button is live only with a connected phone and app info in Tag. Otherwise it
            // turns grey but stays clickable under the close caption, so the form can still be
            // closed after the phone is unplugged.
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
    }
}
