/*
 * One test for each job of the program, through the installer window as Program starts it, with
 * the test playing the companion's side of the socket.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ApkIpaDeploy;
using Xunit;

namespace ApkIpaUi.Tests
{
    public class JobTests
    {
        [Fact]
        public void StartShowsThePanelOfThePackageKindAndEndsWithoutOnePath()
        {
            var apk = Companion.Start(".apk");
            var ipa = Companion.Start(".IPA");
            Assert.True(Ui.Run(() => apk.Panel.Visible && !Ui.Field<Control>(apk.Form, "ipaPanel1").Visible));
            Assert.True(Ui.Run(() => ipa.Panel.Visible && !Ui.Field<Control>(ipa.Form, "apkPanel1").Visible));
            foreach (Companion shown in new[] { apk, ipa })
            {
                // The shown panel fills the client area below the top bar.
                var (fill, bounds) = Ui.Run(() =>
                {
                    int top = Ui.Field<Panel>(shown.Form, "m_pnlTop").Height;
                    Size client = shown.Form.ClientSize;
                    return (new Rectangle(0, top, client.Width, client.Height - top), shown.Panel.Bounds);
                });
                Assert.Equal(fill, bounds);
            }
            apk.Close();
            ipa.Close();

            foreach (string arguments in new[] { "", "a.apk b.apk" })
            {
                using (Process process = Program.Start("ApkIpaUi.exe", arguments))
                {
                    Assert.True(process.WaitForExit(20000), "ApkIpaUi.exe " + arguments + " did not end");
                }
            }
        }

        [Fact]
        public void ConnectStartsTheCompanionFromItsOwnFolderOnce()
        {
            Program.KillCompanions();
            string package = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".apk");
            using (ZipArchive zip = ZipFile.Open(package, ZipArchiveMode.Create))
            using (var writer = new StreamWriter(zip.CreateEntry("AndroidManifest.xml").Open()))
            {
                writer.Write("<manifest package='com.example.demo'/>");
            }
            using (Process installer = Program.Start("ApkIpaUi.exe", "\"" + package + "\"", "android"))
            {
                try
                {
                    Thread.Sleep(6000);
                    Assert.False(installer.HasExited);
                    Assert.Single(Process.GetProcessesByName("MobileAssistant"));
                }
                finally
                {
                    installer.Kill();
                    Program.KillCompanions();
                }
            }
        }

        [Fact]
        public void ConnectMovesPastEveryPortAndExitsWhileTheCompanionRunsSilent()
        {
            Program.KillCompanions();
            // A process named MobileAssistant that answers on no port.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            File.Copy("/bin/sleep", Path.Combine(folder, "MobileAssistant"));
            Process.Start(new ProcessStartInfo("chmod", "+x " + Path.Combine(folder, "MobileAssistant")) { UseShellExecute = false }).WaitForExit();
            using (Process silent = Process.Start(new ProcessStartInfo(Path.Combine(folder, "MobileAssistant"), "60") { UseShellExecute = false }))
            using (Process installer = Program.Start("ApkIpaUi.exe", "x.apk"))
            {
                try
                {
                    Assert.True(installer.WaitForExit(40000), "The installer did not exit past the last port");
                }
                finally
                {
                    if (!installer.HasExited) installer.Kill();
                    silent.Kill();
                }
            }
        }

        [Fact]
        public void ConnectionTakesRepliesHoweverTheReadsCutThemAndRestsWhenTheCompanionHangsUp()
        {
            var companion = Companion.Start(".apk", true);
            using (Process child = companion.Child)
            {
                try
                {
                    companion.Expect("connect");
                    // Two replies in one stream, cut inside a character of the second.
                    string info = Companion.Message("getApkOrIpaInfo", new { ApkOrIpaPath = companion.PackagePath, AppName = "演示", AppPermissions = new string[0] });
                    byte[] bytes = Encoding.UTF8.GetBytes(Companion.Message("connect", "success") + info);
                    int cut = Array.FindIndex(bytes, b => b >= 0x80) + 1;
                    companion.Write(bytes.Take(cut).ToArray());
                    Thread.Sleep(500);
                    companion.Write(bytes.Skip(cut).ToArray());
                    companion.Expect("getApkOrIpaInfo");
                    companion.Expect("getCurrentMobile");
                    Assert.Equal("演示", (string)companion.Expect("getApkOrIpaIco")["AppName"]);

                    companion.Hangup();
                    Thread.Sleep(500);
                    double used = ProcessorSeconds(child);
                    Thread.Sleep(2000);
                    Assert.True(ProcessorSeconds(child) - used < 1, "ApkIpaUi.exe keeps reading a closed connection");
                }
                finally
                {
                    if (!child.HasExited) child.Kill();
                }
            }
        }

        [Fact]
        public void PackageInfoFillsThePanelAndAsksForTheIcon()
        {
            var companion = Companion.Connected(".apk");
            companion.Info();
            var icon = companion.Expect("getApkOrIpaIco");
            Assert.Equal(companion.PackagePath, (string)icon["ApkOrIpaPath"]);
            Assert.Equal(Companion.Name, (string)icon["AppName"]);
            Assert.Equal(Companion.Name, Ui.Text(companion.Panel, "m_lblAppName"));
            Assert.Equal("1.2.3", Ui.Text(companion.Panel, "m_lblVersion"));
            Assert.Equal("5.21MB", Ui.Text(companion.Panel, "m_lblSize"));
            Assert.Equal("Android 5.0+", Ui.Text(companion.Panel, "m_lblSystemRequirements"));
            // No phone has been reported, so the panel asks for one.
            Assert.Equal("请先插上您的手机", Ui.Text(companion.Panel, "m_lblMessage"));
            companion.Close();
        }

        [Fact]
        public void PackageInfoErrorIsShownInTheMessageLabel()
        {
            var companion = Companion.Connected(".ipa");
            companion.Send("getApkOrIpaInfo", new { error = "无法读取安装包" });
            Ui.WaitFor(() => Ui.Field<Label>(companion.Panel, "m_lblMessage").Text == "无法读取安装包", "the error text");
            companion.Close();
        }

        [Fact]
        public void IconReplyShowsTheImageFile()
        {
            var companion = Connected();
            string icon = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            using (var bitmap = new Bitmap(48, 40)) bitmap.Save(icon);
            companion.Send("getApkOrIpaIco", new { AppIcon = icon });
            Ui.WaitFor(() => Ui.Field<PictureBox>(companion.Panel, "m_picAppIco").Image?.Size == new Size(48, 40), "the icon");
            companion.Close();
        }

        [Fact]
        public void PhoneStatusEnablesInstallOnlyForAPhoneOfThePackageKind()
        {
            var companion = Connected();
            var button = Ui.Field<Button>(companion.Panel, "m_btnInstall");
            companion.Phone("iphone", "connected");
            Ui.WaitFor(() => Ui.Field<Label>(companion.Panel, "m_lblMessage").Text == "请插入安卓手机", "the prompt for an Android phone");
            Assert.False(Ui.Run(() => button.Enabled));
            companion.Send("getCurrentMobile", new { mobileInfo = new { mobileType = "android", status = "connected" } });
            Ui.WaitFor(() => button.Enabled, "the install button");
            Assert.Equal("手机已经连接好。", Ui.Text(companion.Panel, "m_lblMessage"));
            companion.Phone("android", "remove");
            Ui.WaitFor(() => !button.Enabled, "the install button to be disabled");
            Assert.Equal("请先插上您的手机", Ui.Text(companion.Panel, "m_lblMessage"));
            companion.Close();
        }

        [Fact]
        public void InstallShowsProgressFailureAndThenSuccess()
        {
            var companion = Connected();
            var button = Ui.Field<Button>(companion.Panel, "m_btnInstall");
            var bar = Ui.Field<MyProgressBar>(companion.Panel, "myProgressBar1");
            companion.Phone("android", "connected");
            Ui.WaitFor(() => button.Enabled, "the install button");
            for (int attempt = 0; attempt < 2; attempt++)
            {
                Ui.Run(() => button.PerformClick());
                Assert.Equal(companion.PackagePath, (string)companion.Expect("installApkOrIpa")["ApkOrIpaPath"]);
                companion.Send("installApkOrIpaProgress", new { installProgress = "installWaiting" });
                Ui.WaitFor(() => Ui.Field<Label>(companion.Panel, "m_lblMessage").Text == "等待安装", "the waiting text");
                companion.Send("installApkOrIpaProgress", new { installProgress = "57" });
                Ui.WaitFor(() => bar.Visible && bar.Value == 57, "the progress bar at 57");
                if (attempt == 0)
                {
                    companion.Send("installApkOrIpa", new { success = "false", error = "手机空间不足" });
                    // InstallFinish sets the text and then, in a second Invoke, the button and bar.
                    Ui.WaitFor(() => Ui.Field<Label>(companion.Panel, "m_lblMessage").Text == "安装失败。手机空间不足"
                        && button.Enabled && button.Text == "安装" && !bar.Visible, "the failure");
                }
                else
                {
                    companion.Send("installApkOrIpa", new { success = "true" });
                    Ui.WaitFor(() => Ui.Field<Label>(companion.Panel, "m_lblMessage").Text == "安装成功。"
                        && button.Enabled && button.Text == "关闭", "the success");
                }
            }
            companion.Close();
        }

        [Fact]
        public void CloseMessageFromTheCompanionClosesTheWindow()
        {
            var companion = Connected();
            companion.Send("closeApkIpaInstaller", "true");
            Ui.WaitFor(() => companion.Form.IsDisposed, "the window to close");
        }

        [Fact]
        public void ClosePictureSendsDisconnectAndEndsTheProgram()
        {
            // The window is centred, so ApkIpaUi.exe puts its close picture where this one is.
            var inProcess = Companion.Connected(".apk");
            Point close = Ui.Run(() =>
            {
                var picture = Ui.Field<PictureBox>(inProcess.Form, "m_picClose");
                return picture.PointToScreen(new Point(picture.Width / 2, picture.Height / 2));
            });
            inProcess.Close();

            var companion = Companion.Connected(".apk", true);
            using (Process child = companion.Child)
            using (Process click = Process.Start("xdotool", "mousemove " + close.X + " " + close.Y + " click 1"))
            {
                Assert.True(click.WaitForExit(10000));
                Assert.Equal("server", (string)companion.Expect("disconnect"));
                Assert.True(child.WaitForExit(10000), "ApkIpaUi.exe did not end");
            }
        }

        [Fact]
        public void ErrorReplyIsWrittenToTheLog()
        {
            var companion = Connected();
            string error = "companion error " + Guid.NewGuid();
            companion.Send("error", error, "false");
            string log = Path.Combine(Program.Folder, "log", "ApkIpaUi.log");
            var watch = Stopwatch.StartNew();
            while (!(File.Exists(log) && ReadShared(log).Contains(error)) && watch.ElapsedMilliseconds < 10000)
            {
                Thread.Sleep(100);
            }
            Assert.Contains(error, ReadShared(log));
            companion.Close();
        }

        [Fact]
        public void WindowMovesWithTheTopBarAndDrawsThePanelBorder()
        {
            var companion = Connected();
            var top = Ui.Field<Panel>(companion.Form, "m_pnlTop");
            var down = typeof(Installer).GetMethod("m_pnlTop_MouseDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            var move = typeof(Installer).GetMethod("m_pnlTop_MouseMove", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            Ui.Run(() => down.Invoke(companion.Form, new object[] { top, new MouseEventArgs(MouseButtons.Left, 1, 10, 5, 0) }));
            Ui.Run(() => move.Invoke(companion.Form, new object[] { top, new MouseEventArgs(MouseButtons.Left, 0, 0, 0, 0) }));
            Point cursor = Control.MousePosition;
            Assert.Equal(new Point(cursor.X - 10, cursor.Y - 5), Ui.Run(() => companion.Form.Location));

            var content = Ui.Field<Control>(companion.Panel, "m_pnlContent");
            Thread.Sleep(1500);
            Rectangle bounds = Ui.Run(() => content.RectangleToScreen(content.ClientRectangle));
            using (var screen = new Bitmap(1, 1))
            {
                using (Graphics g = Graphics.FromImage(screen))
                {
                    g.CopyFromScreen(bounds.Left - 1, bounds.Top + bounds.Height / 2, 0, 0, new Size(1, 1));
                }
                Assert.Equal(Color.FromArgb(103, 193, 18).ToArgb(), screen.GetPixel(0, 0).ToArgb());
            }
            companion.Close();
        }

        [Fact]
        public void ResourcesComeFromResourceDllOrFallBackToDefaults()
        {
            string dll = Path.GetFullPath(Path.Combine(Program.Folder, "..", "..", "MobileAssistant", "Resource.dll"));
            Assert.True(File.Exists(dll), dll);
            Assert.Equal("MobileAssistant stand-in|16|32|120", ReadResources());
            File.Move(dll, dll + ".off");
            try
            {
                Assert.Equal("telvemex|null|null|null", ReadResources());
            }
            finally
            {
                File.Move(dll + ".off", dll);
            }
        }

        static string ReadResources()
        {
            AppDomain domain = AppDomain.CreateDomain("resources", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(() => AppDomain.CurrentDomain.SetData("result", string.Join("|",
                    ResourcesConfig.TrayName,
                    ResourcesConfig.TrayIco?.Width.ToString() ?? "null",
                    ResourcesConfig.TaskbarIco?.Width.ToString() ?? "null",
                    ResourcesConfig.LeadingLogo?.Width.ToString() ?? "null")));
                return (string)domain.GetData("result");
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        static Companion Connected()
        {
            var companion = Companion.Connected(".apk");
            companion.Info();
            companion.Expect("getApkOrIpaIco");
            return companion;
        }

        /// <summary>User and system time from /proc, as Mono reports none for a started child.</summary>
        static double ProcessorSeconds(Process process)
        {
            string[] fields = File.ReadAllText("/proc/" + process.Id + "/stat").Split(')')[1].Split(' ');
            return (long.Parse(fields[12]) + long.Parse(fields[13])) / 100.0;
        }

        static string ReadShared(string path)
        {
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
