/*
 * Runs the install window. It picks the APK or IPA panel from the package path's extension. On a
 * pool thread it keeps trying to open a loopback TCP connection to the companion application,
 * launching the companion or moving to the next port when attempts keep failing. Once connected, a
 * reader thread takes each whole one-element JSON array from the received text and routes it by
 * command key to a callback that updates the visible panel. All requests go out over the socket
 * held in mTcpClient. The connect reply triggers the package-info and current-phone requests, and
 * the info reply triggers the icon request and enables installing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Tools;
using System.Net.Sockets;
using System.Net;
using Logger;
using System.Threading;
using Newtonsoft.Json;

namespace ApkIpaUi
{
    public partial class Installer : Form
    {
        /// <summary>
        /// Set only through ApkOrIpaPath, so mInstallType always matches the last path assigned
        /// that way.
        /// </summary>
        string mApkOrIpaPath = string.Empty;
        /// <summary>
        /// The first loopback port tried. The connect loop in MainForm_Load can raise it as far as
        /// 65442 before the process exits.
        /// </summary>
        int mPort = 65432;
        /// <summary>
        /// Chosen from the path's extension. Every panel choice, status reaction and callback
        /// routing in this class branches on it.
        /// </summary>
        InstallType mInstallType;
        /// <summary>
        /// A new instance is created on every connect attempt. The reader thread and every sender
        /// use whichever instance was stored last.
        /// </summary>
        TcpClient mTcpClient = null;
        /// <summary>
        /// Holds the icon text from the latest icon reply.
        /// </summary>
        String mCurrentAppIcon = string.Empty;

        /// <summary>
        /// Apk或Ipa路径
        /// </summary>
        private string ApkOrIpaPath
        {
            get { return mApkOrIpaPath; }
            set { 
                mApkOrIpaPath = value;
                string type = string.Empty;
                // Paths of four characters or fewer leave type empty. For example, D:\Game.APK
                // gives ".APK", lowered to ".apk", which selects Apk. Any other extension leaves
                // mInstallType at whatever value it already had.
                if (mApkOrIpaPath.Length > 4)
                {
                    type = mApkOrIpaPath.Substring(mApkOrIpaPath.Length - 4,4).ToLower();
                }
                if (type == ".apk")
                {
                    mInstallType = InstallType.Apk;
                }
                else if (type == ".ipa")
                {
                    mInstallType = InstallType.Ipa;
                }
            }
        }

        public Installer(string apkOrIpaPath)
        {
            InitializeComponent();
            // Goes through the property rather than the field so the install type is set before
            // MainForm_Load reads it.
            this.ApkOrIpaPath = apkOrIpaPath;
        }

        #region 展示窗口

        /// <summary>
        /// 窗口加载
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Both panels get the same exit callback, so closing from either panel ends the whole
            // process.
            this.apkPanel1.mCloseMainForm = new apkPanel.CloseFormHandle(this.CloseMainForm);
            this.ipaPanel1.mCloseMainForm = new ipaPanel.CloseFormHandle(this.CloseMainForm);

            if (mInstallType == InstallType.Apk)
            {
                this.apkPanel1.Visible = true;
                this.ipaPanel1.Visible = false;
            }
            else if (mInstallType == InstallType.Ipa)
            {
                this.apkPanel1.Visible = false;
                this.ipaPanel1.Visible = true;
            }

            // Applied before connecting starts, so the colours are in place however long the
            // connection takes.
            this.setThemeColor();
            // Connecting runs on a pool thread so the one-second retries do not keep the window
            // from appearing.
            ThreadPool.QueueUserWorkItem(state =>
            {
                //开启连接PC服务器通道
                int count = 0;//连接计数
                // A connection attempt is made on each pass. Trace with the companion already
                // running: port 65432 is tried 16 times about a second apart (count 0 to 15).
                // After that, each failure moves to the next port with no pause, so 65433 to 65442
                // are tried once each. The step that reaches 65443 exits.
                while (!StartInstallerChannel())
                {
                    try
                    {
                        if (count >= 15)
                        {
                            // The port advances once 15 attempts have passed, whether or not the
                            // companion process is found running or could be started.
                            mPort += 1;
                            if (mPort > 65432 + 10)
                            {
                                // Ends the process after the eleventh port has also failed.
                                Environment.Exit(0);
                            }
                        }
                        //开启蜂助手
                        Process[] processes = Process.GetProcessesByName("MobileAssistant");
                        if (processes == null || processes.Length == 0)
                        {
                            // The companion is looked up by process name and launched from this
                            // program's own base directory. It is started on each failed pass
                            // while no such process is found.
                            Process.Start(AppDomain.CurrentDomain.BaseDirectory + "MobileAssistant.exe");
                        }
                    }
                    catch (Exception)
                    { }

                    // Sleeps only during the first 15 failures, so later attempts follow each
                    // other immediately.
                    if (count < 15)
                    {
                        count++;
                        Thread.Sleep(1000);
                    }
                }

                //发送连接服务器消息
                ConnectServer();

            });
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        public void CloseMainForm()
        {
            // Environment.Exit ends the process at once, with every thread, including a reader
            // blocked in NetworkStream.Read.
            Environment.Exit(0);//强制关闭窗口--退出当前程序所有线程
        }

        #endregion

        #region 最小化、关闭窗口

        private void m_picClose_Click(object sender, EventArgs e)
        {
            // The disconnect notice is written first, because after Environment.Exit nothing more
            // can be sent.
            this.DisconnectServer();
            this.CloseMainForm();
        }

        #endregion

        Point formPoint;
        private void m_pnlTop_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point pit = this.PointToScreen(e.Location); //获取鼠标相对与窗体的坐标
                // Stores the cursor's offset from the form's top-left corner. The top panel sits
                // at the form's origin and the form has no border, so panel coordinates match form
                // coordinates here.
                formPoint = new Point(pit.X - this.Left, pit.Y - this.Top);
            }
        }
        private void m_pnlTop_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Keeps the cursor at the offset taken on MouseDown. For example, offset (20,10)
                // with the cursor at (500,300) moves the form to (480,290).
                Point mouseSet = Control.MousePosition;
                Thread.Sleep(100);
                this.Location = new Point(mouseSet.X - formPoint.X, mouseSet.Y - formPoint.Y);
            }
        }

        #region TCP服务器连接
        #region 与服务器连接通道

        /// <summary>
        /// 开启客户端连接
        /// </summary>
        private bool StartInstallerChannel()
        {
            bool success = false;
            try
            {
                // A fresh client is made for every attempt, and a failed attempt's client is
                // closed in the catch below.
                mTcpClient = new TcpClient();
                IPEndPoint ied = new IPEndPoint(IPAddress.Loopback, mPort);
                // Throws when nothing listens on the port. The catch below turns that into a false
                // result for the retry loop.
                mTcpClient.Connect(ied);

                if (mTcpClient.Connected)
                {
                    ThreadPool.QueueUserWorkItem(state =>
                    {
                        // The reader runs on its own pool thread so this method can return and let
                        // the caller send the connect request.
                        this.ConnectInstallerChannel();
                    });
                    success = true;
                }
            }
            catch
            {
                mTcpClient.Close();
                success = false;
            }
            return success;
        }

        /// <summary>
        /// 连接渠道
        /// </summary>
        private void ConnectInstallerChannel()
        {
            // The inner loop ends on a read error, and the outer loop then rechecks Connected,
            // which reflects the state after the last socket operation. When the peer closes, the
            // reader returns, since Connected stays true after a zero-byte read.
            while (mTcpClient.Connected)
            {
                NetworkStream networkStream = mTcpClient.GetStream();

                // One buffer is reused for every read of this connection.
                Byte[] bytesData = new byte[4096];
                int readByteCount;
                // Messages carry no delimiter, so reads are gathered here and each whole JSON array
                // is taken off the front, however the reads split or join the messages. The
                // decoder keeps a character that is split between reads, so a full read can give
                // one character more than it has bytes.
                Decoder utf8 = Encoding.UTF8.GetDecoder();
                StringBuilder pending = new StringBuilder();
                char[] chars = new char[Encoding.UTF8.GetMaxCharCount(bytesData.Length)];

                while (true)
                {
                    readByteCount = 0;
                    try
                    {
                        // Blocks until data arrives or the connection ends.
                        readByteCount = networkStream.Read(bytesData, 0, bytesData.Length);
                    }
                    catch
                    {
                        break;
                    }

                    //是否接收数据
                    if (readByteCount == 0)
                    {
                        // A zero-byte read means the companion closed its side.
                        return;
                    }

                    //消息接收处理
                    pending.Append(chars, 0, utf8.GetChars(bytesData, 0, readByteCount, chars, 0));
                    int depth = 0, start = 0;
                    char quote = '\0';
                    for (int i = 0; i < pending.Length; i++)
                    {
                        char c = pending[i];
                        if (quote != '\0')
                        {
                            if (c == '\\') i++;
                            else if (c == quote) quote = '\0';
                        }
                        else if (c == '"' || c == '\'') quote = c;
                        else if (c == '[' || c == '{') depth++;
                        else if ((c == ']' || c == '}') && --depth == 0)
                        {
                            String strData = pending.ToString(start, i + 1 - start);
                            start = i + 1;
                            // Runs on the reader thread, so callbacks that touch labels marshal
                            // through Invoke.
                            this.ReceiveInstallerMessage(strData, mTcpClient);
                        }
                    }
                    pending.Remove(0, start);
                }
            }
        }

        /// <summary>
        /// 接收安装器通道消息
        /// </summary>
        private void ReceiveInstallerMessage(string message, TcpClient tcpClient)
        {
            // Expected shape: [{"success":"true","<command>":payload}]. The payload is passed on
            // via ToString, which yields the JSON text of a nested object, and each callback
            // parses that text again.
            List<Dictionary<string, object>> jsonDic = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(message);
            // Arrays with zero or several elements are ignored.
            if (jsonDic.Count == 1)
            {
                Dictionary<string, object> dicJson = jsonDic[0];
                // success must be the string "true". A JSON boolean would turn into "True" through
                // ToString and match neither branch.
                if (dicJson.ContainsKey("success") && dicJson["success"].ToString() == "true")
                {
                    if (dicJson.ContainsKey("connect"))
                    {
                        //通道连接成功-后续操作
                        this.ConnectServer_callback(dicJson["connect"].ToString());
                    }
                    else if (dicJson.ContainsKey("getCurrentMobile"))
                    {
                        //获取当前手机连接状态
                        this.GetCurrentMobile_callback(dicJson["getCurrentMobile"].ToString());
                    }
                    else if (dicJson.ContainsKey("mobileConnentStatus"))
                    {
                        //手机连接状态通知
                        this.MobileConnectStatus_receive(dicJson["mobileConnentStatus"].ToString());
                    }
                    else if (dicJson.ContainsKey("getApkOrIpaInfo"))
                    {
                        //获取应用信息
                        this.GetApkOrIpaInfo_callback(dicJson["getApkOrIpaInfo"].ToString());
                    }
                    else if (dicJson.ContainsKey("getApkOrIpaIco"))
                    {
                        //异步获取应用icon
                        this.GetApkOrIpaIco_callback(dicJson["getApkOrIpaIco"].ToString());
                    }
                    else if (dicJson.ContainsKey("installApkOrIpa"))
                    {
                        //安装应用反馈
                        this.InstallApkOrIpa_callback(dicJson["installApkOrIpa"].ToString());
                    }
                    else if (dicJson.ContainsKey("installApkOrIpaProgress"))
                    {
                        //应用安装进度
                        this.InstallApkOrIpaProgress_callback(dicJson["installApkOrIpaProgress"].ToString());
                    }
                    else if (dicJson.ContainsKey("closeApkIpaInstaller"))
                    {
                        //收到即将关闭App的安装器通知
                        this.CloseApkIpaInstaller_receive(dicJson["closeApkIpaInstaller"].ToString());
                    }
                }
                else if (dicJson.ContainsKey("success") && dicJson["success"].ToString() == "false" && dicJson.ContainsKey("error"))
                {
                    // Error replies are only logged. No panel shows them.
                    Logger.Logger.GetLogger(this).Error(dicJson["error"]);
                }
            }
        }

        /// <summary>
        /// 连接PC端服务器
        /// </summary>
        bool ConnectServer_callback(String message)
        {
            bool success = false;
            // Only the exact text "success" starts the session. Package info is requested before
            // the current phone, and the replies are handled in whatever order they arrive.
            if (message == "success")
            {
                //获取应用Apk或Ipa信息
                this.GetApkOrIpaInfo(this.mApkOrIpaPath);

                //获取蜂助手处于连接状态手机
                this.GetCurrentMobile();
                success = true;
            }
            else
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// 获取蜂助手连接状态手机
        /// </summary>
        bool GetCurrentMobile_callback(String message)
        {
            //获取蜂助手处于连接状态手机
            return this.SetConnectStatus(message);
        }

        /// <summary>
        ///  手机连接状态通知
        /// </summary>
        bool MobileConnectStatus_receive(String message)
        {
            //手机连接状态通知
            return this.SetConnectStatus(message);
        }

        /// <summary>
        /// 设置手机连接状态
        /// </summary>
        bool SetConnectStatus(string message)
        {
            bool success = false;

            try
            {
                // Expects an object with a mobileInfo member, whose fields are re-read as a string
                // dictionary. Messages without mobileType and status change nothing.
                Dictionary<String, Object> jsonDic = JsonConvert.DeserializeObject<Dictionary<String, Object>>(message);
                if (jsonDic.ContainsKey("mobileInfo"))
                {
                    // The mobileInfo object's JSON text is parsed again, so each of its values
                    // must convert to a string.
                    Dictionary<String, String> dic = JsonConvert.DeserializeObject<Dictionary<String, String>>(
                        jsonDic["mobileInfo"].ToString());
                    if (dic.ContainsKey("mobileType") && dic.ContainsKey("status"))
                    {
                        // Only the status values "connected" and "remove" are acted on. Any other
                        // status is ignored.
                        if (dic["status"] == "connected")
                        {
                            if (dic["mobileType"] == "android")
                            {
                                // A phone of the matching kind enables the visible panel. A phone
                                // of the other kind only puts a prompt in that panel's message
                                // label.
                                if (mInstallType == InstallType.Apk)
                                {
                                    apkPanel1.ApkIpaInstaller_Connect();
                                }
                                else if (mInstallType == InstallType.Ipa)
                                {
                                    // Label updates are marshalled to the UI thread because this
                                    // runs on the reader thread.
                                    this.Invoke(new MethodInvoker(() =>
                                    {
                                        ipaPanel1.m_lblMessage.Text = "请插入苹果手机";
                                    }));
                                }
                            }
                            else if (dic["mobileType"] == "iphone")
                            {
                                if (mInstallType == InstallType.Ipa)
                                {
                                    ipaPanel1.ApkIpaInstaller_Connect();
                                }
                                else if (mInstallType == InstallType.Apk)
                                {
                                    this.Invoke(new MethodInvoker(() =>
                                    {
                                        apkPanel1.m_lblMessage.Text = "请插入安卓手机";
                                    }));
                                }
                            }
                        }
                        else if (dic["status"] == "remove")
                        {
                            // Removal disconnects the visible panel whatever kind of phone was
                            // removed.
                            if (mInstallType == InstallType.Ipa)
                            {
                                ipaPanel1.ApkIpaInstaller_Disconnect();
                            }
                            else if (mInstallType == InstallType.Apk)
                            {
                                apkPanel1.ApkIpaInstaller_Disconnect();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Parse failures are logged, and the panels are left as they were.
                Logger.Logger.GetLogger(this).Error(ex);
                success = false;
            }
            return success;
        }

        /// <summary>
        /// 获取应用信息
        /// </summary>
        bool GetApkOrIpaInfo_callback(string json)
        {
            bool success = false;

            // An error key means the package could not be read. The text is then shown instead of
            // package details.
            Dictionary<String, Object> dicJson = JsonConvert.DeserializeObject<Dictionary<String, Object>>(json);
            if (!dicJson.ContainsKey("error"))
            {
                //先获取Apk或Ipa信息，然后异步获取Icon信息
                try
                {
                    // The same JSON text is parsed again as the package-info type, so the reply's
                    // fields map straight onto it.
                    AppInfoUtils.ApkOrIpaInfo appInfo = JsonConvert.DeserializeObject<AppInfoUtils.ApkOrIpaInfo>(json);

                    if (appInfo != null)
                    {
                        if (mInstallType == InstallType.Apk)
                        {
                            this.apkPanel1.ShowApkInfo(appInfo);
                            // The install handler is only assigned here, after package details
                            // have been shown.
                            this.apkPanel1.mInstallApkOrIpa = new apkPanel.InstallApkOrIpaHandle(this.InstallApkOrIpa);
                        }
                        else if (mInstallType == InstallType.Ipa)
                        {
                            this.ipaPanel1.ShowIpaInfo(appInfo);
                            this.ipaPanel1.mInstallApkOrIpa = new ipaPanel.InstallApkOrIpaHandle(this.InstallApkOrIpa);
                        }
                        // The icon is requested on a separate pool thread. Its reply comes back
                        // later as its own getApkOrIpaIco message.
                        ThreadPool.QueueUserWorkItem(delegate
                        {
                            this.GetApkOrIpaIco(appInfo);
                        });
                    }
                }
                catch (Exception ex)
                {
                    Logger.Logger.GetLogger(this).Error(ex);
                    success = false;
                }
            }
            else
            {
                // Invoke moves the label update onto the UI thread.
                this.Invoke(new MethodInvoker(() =>
                {
                    if (mInstallType == InstallType.Apk)
                    {
                        this.apkPanel1.m_lblMessage.Text = dicJson["error"].ToString();
                    }
                    else if (mInstallType == InstallType.Ipa)
                    {
                        this.ipaPanel1.m_lblMessage.Text = dicJson["error"].ToString();
                    }
                }));
            }

            return success;
        }

        /// <summary>
        /// 获取应用ico
        /// </summary>
        bool GetApkOrIpaIco_callback(string json)
        {
            bool success = false;
            try
            {
                AppInfoUtils.ApkOrIpaInfo appInfo = JsonConvert.DeserializeObject<AppInfoUtils.ApkOrIpaInfo>(json);
                // Kept on the form as well as shown in the panel.
                mCurrentAppIcon = appInfo.AppIcon;

                if (mInstallType == InstallType.Apk)
                {
                    this.apkPanel1.ShowIco(appInfo.AppIcon);
                }
                else if (mInstallType == InstallType.Ipa)
                {
                    this.ipaPanel1.ShowIco(appInfo.AppIcon);
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error(ex);
                success = false;
            }
            return success;
        }

        /// <summary>
        ///  安装应用反馈
        /// </summary>
        void InstallApkOrIpa_callback(string json)
        {
            bool success = false;
            string errorMessage = string.Empty;

            Dictionary<String, String> dicJson = JsonConvert.DeserializeObject<Dictionary<String, String>>(json);
            // Success needs the string "true". A missing key or any other value counts as failure.
            if (dicJson.ContainsKey("success") && dicJson["success"] == "true")
            {
                success = true;
            }
            // The error text is optional and stays empty when absent.
            if (dicJson.ContainsKey("error"))
            {
                errorMessage = dicJson["error"];
            }

            if (mInstallType == InstallType.Apk)
            {
                this.apkPanel1.InstallFinish(success, errorMessage);
            }
            else if (mInstallType == InstallType.Ipa)
            {
                this.ipaPanel1.InstallFinish(success, errorMessage);
            }
        }

        /// <summary>
        ///  安装应用进度反馈
        /// </summary>
        void InstallApkOrIpaProgress_callback(string json)
        {
            int progress = 0;

            Dictionary<String, String> dicJson = JsonConvert.DeserializeObject<Dictionary<String, String>>(json);
            if (dicJson.ContainsKey("installProgress"))
            {
                // installWaiting is a state, not a number, so it is routed separately and returns
                // before any parsing.
                if (dicJson["installProgress"] == "installWaiting")
                {
                    if (mInstallType == InstallType.Apk)
                    {
                        this.apkPanel1.InstallWaiting();
                    }
                    else if (mInstallType == InstallType.Ipa)
                    {
                        this.ipaPanel1.InstallWaiting();
                    }
                    return;
                }
                else
                {
                    // Non-numeric text leaves progress at 0. For example, "57" gives 57, while
                    // "abc" gives 0.
                    int.TryParse(dicJson["installProgress"], out progress);

                    if (mInstallType == InstallType.Apk)
                    {
                        this.apkPanel1.InstallProgress(progress);
                    }
                    else if (mInstallType == InstallType.Ipa)
                    {
                        this.ipaPanel1.InstallProgress(progress);
                    }
                }
            }
        }

        /// <summary>
        /// 收到即将关闭App的安装器通知
        /// </summary>
        bool CloseApkIpaInstaller_receive(String message)
        {
            bool success = false;

            // Only the exact text "true" closes the window. Any other value is ignored.
            if (message == "true")
            {
                // Close must run on the UI thread, and this runs on the reader thread.
                this.Invoke(new MethodInvoker(() =>
                    {
                        //检测关闭窗口
                        this.Close();
                    }));
            }

            return success;
        }
        #endregion

        #region 发送消息

        /// <summary>
        /// 发送消息
        /// </summary>
        bool SendInstallerMessage(string message)
        {
            bool success = false;

            try
            {
                // 2. 向服务端发送应答信息
                NetworkStream networkStream = mTcpClient.GetStream();
                UTF8Encoding utf8 = new UTF8Encoding();
                // Sent as raw UTF-8 with no delimiter or length prefix. The companion has to tell
                // messages apart from how they arrive.
                Byte[] bytesAnswer = utf8.GetBytes(message);
                // 发送应答消息
                networkStream.Write(bytesAnswer, 0, bytesAnswer.Length);
                networkStream.Flush();
                success = true;
            }
            catch (Exception ex)
            {
                // Errors such as writing on a closed connection are logged and reported as false.
                // The callers in this class ignore that result.
                success = false;
                Logger.Logger.GetLogger(this).Error(ex);
            }
            return success;
        }



        /// <summary>
        /// 连接PC服务器
        /// </summary>
        private void ConnectServer()
        {
            try
            {
                // Produces [{success:'true',connect:'server'}]. The doubled braces in the format
                // string emit literal braces.
                string json =
                    String.Format("[{{success:'true',{0}:'server'}}]",
                                    "connect");
                SendInstallerMessage(json);
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error(ex);
            }
        }

        /// <summary>
        /// 获取蜂助手当前连接状态的手机
        /// </summary>
        private void GetCurrentMobile()
        {
            try
            {
                // The command carries an empty value. Only the key matters to the reply routing.
                string json =
                    String.Format("[{{success:'true',{0}:''}}]",
                                    "getCurrentMobile");
                SendInstallerMessage(json);
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error(ex);
            }
        }

        /// <summary>
        /// 获取应用Apk或Ipa信息
        /// </summary>
        private void GetApkOrIpaInfo(string path)
        {
            try
            {
                List<Object> list = new List<Object>();
                Dictionary<String, Object> dic = new Dictionary<string, Object>();
                dic.Add("success", "true");
                Dictionary<String, String> apkIpaDic = new Dictionary<string, string>();
                apkIpaDic.Add("path", path);
                dic.Add("getApkOrIpaInfo", apkIpaDic);
                list.Add(dic);
                // Serialized properly, for example
                // [{"success":"true","getApkOrIpaInfo":{"path":"D:\\Game.apk"}}], so paths are
                // escaped by the serializer alone.
                string json = JsonConvert.SerializeObject(list);
                SendInstallerMessage(json);
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error(ex);
            }
        }

        /// <summary>
        ///获取Ipa、Apk应用icon
        /// </summary>
        private void GetApkOrIpaIco(AppInfoUtils.ApkOrIpaInfo appInfo)
        {
            try
            {
                String jsonApkInfo = JsonConvert.SerializeObject(appInfo);
                string json =
                    String.Format("[{{success:'true',{0}:{1}}}]",
                                    "getApkOrIpaIco", jsonApkInfo);
                SendInstallerMessage(json);
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error(ex);
            }
        }

        /// <summary>
        /// 安装应用
        /// </summary>
        private void InstallApkOrIpa(AppInfoUtils.ApkOrIpaInfo appInfo)
        {
            try
            {
                String jsonApkInfo = JsonConvert.SerializeObject(appInfo);
                // Same framing as the icon request, with installApkOrIpa as the command key.
                string json =
                    String.Format("[{{success:'true',{0}:{1}}}]",
                                    "installApkOrIpa", jsonApkInfo);
                SendInstallerMessage(json);
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error(ex);
            }
        }

        /// <summary>
        /// 断开服务器连接
        /// </summary>
        private void DisconnectServer()
        {
            try
            {
                // Produces [{success:'true',disconnect:'server'}].
                string json =
                    String.Format("[{{success:'true',{0}:'server'}}]",
                                    "disconnect");
                SendInstallerMessage(json);
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error(ex);
            }
        }

        #region Ui颜色

        void setThemeColor()
        {
            try
            {
                // Replaces the top bar's designer colour and passes the same colour to both
                // panels. Any failure leaves the designer colours in place.
                Color themeColor = getThemeColor();
                this.m_pnlTop.BackColor = themeColor;
                this.apkPanel1.SetThemeColor(themeColor);
                this.ipaPanel1.SetThemeColor(themeColor);
            }
            catch (Exception)
            { }
        }

        static Color getThemeColor()
        {
            // A fixed green. No setting or resource is consulted.
            Color color = Color.FromArgb(103, 193, 18);//绿色
            return color;
        }
        #endregion
        #endregion

        #endregion
    }
}
