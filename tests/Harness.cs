/*
 * Test helpers: a UI thread for the installer windows, the companion's side of the socket, and
 * reflection on the designer's private controls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ApkIpaUi;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ApkIpaUi.Tests
{
    static class Ui
    {
        static readonly Control invoker = StartThread();

        static Control StartThread()
        {
            var ready = new ManualResetEvent(false);
            Control control = null;
            var thread = new Thread(() =>
            {
                control = new Control();
                control.CreateControl();
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            return control;
        }

        public static T Run<T>(Func<T> action)
        {
            return (T)invoker.Invoke(action);
        }

        public static void Run(Action action)
        {
            invoker.Invoke(action);
        }

        /// <summary>Polls a condition on the UI thread for up to ten seconds.</summary>
        public static void WaitFor(Func<bool> condition, string what)
        {
            var watch = Stopwatch.StartNew();
            while (!Run(condition))
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10), "Timed out waiting for " + what);
                Thread.Sleep(50);
            }
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        public static string Text(object owner, string label)
        {
            return Run(() => Field<Control>(owner, label).Text);
        }
    }

    /// <summary>
    /// The companion's side: listens on the installer's first port, accepts the window's
    /// connection and reads the concatenated JSON arrays that it writes.
    /// </summary>
    sealed class Companion
    {
        public Installer Form;
        public Process Child;
        public UserControl Panel;
        public string PackagePath;
        TcpClient client;
        JsonTextReader reader;
        /// <summary>
        /// Every connection stays open and reachable until the test domain unloads: a window's
        /// reader that ended on a collected connection made Mono's unload of the domain hang.
        /// </summary>
        static readonly List<TcpClient> clients = new List<TcpClient>();

        /// <summary>Starts a window, in this process or as ApkIpaUi.exe, and accepts its connection.</summary>
        public static Companion Start(string extension, bool child = false)
        {
            var companion = new Companion { PackagePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension) };
            File.WriteAllBytes(companion.PackagePath, new byte[5463000]);
            var listener = new TcpListener(IPAddress.Loopback, 65432);
            listener.Start();
            try
            {
                if (child) companion.Child = Program.Start("ApkIpaUi.exe", "\"" + companion.PackagePath + "\"");
                else companion.Form = Ui.Run(() =>
                {
                    var form = new Installer(companion.PackagePath);
                    form.Show();
                    return form;
                });
                Task<TcpClient> accept = listener.AcceptTcpClientAsync();
                Assert.True(accept.Wait(TimeSpan.FromSeconds(20)), "The installer did not connect");
                companion.client = accept.Result;
                clients.Add(companion.client);
                companion.client.ReceiveTimeout = 20000;
            }
            finally
            {
                listener.Stop();
            }
            companion.reader = new JsonTextReader(new StreamReader(companion.client.GetStream(), Encoding.UTF8)) { SupportMultipleContent = true };
            if (!child) companion.Panel = Ui.Field<UserControl>(companion.Form, extension == ".apk" ? "apkPanel1" : "ipaPanel1");
            return companion;
        }

        /// <summary>Starts a window and answers its connect request.</summary>
        public static Companion Connected(string extension, bool child = false)
        {
            var companion = Start(extension, child);
            companion.Expect("connect");
            companion.Send("connect", "success");
            Assert.Equal(companion.PackagePath, (string)companion.Expect("getApkOrIpaInfo")["path"]);
            companion.Expect("getCurrentMobile");
            return companion;
        }

        /// <summary>Reads the next message and returns the payload of its command.</summary>
        public JToken Expect(string command)
        {
            Assert.True(reader.Read(), "The installer closed the connection");
            var message = (JObject)((JArray)JToken.ReadFrom(reader))[0];
            Assert.Equal("true", (string)message["success"]);
            Assert.True(message[command] != null, "Expected " + command + " but got " + message);
            return message[command];
        }

        public void Send(string command, object payload, string success = "true")
        {
            Write(Encoding.UTF8.GetBytes(Message(command, payload, success)));
        }

        public static string Message(string command, object payload, string success = "true")
        {
            var message = new JObject { ["success"] = success };
            if (command != null) message[command] = JToken.FromObject(payload);
            return new JArray(message).ToString(Formatting.None);
        }

        public void Write(byte[] bytes)
        {
            client.GetStream().Write(bytes, 0, bytes.Length);
        }

        /// <summary>Closes the companion's side of the connection, as the companion does on exit.</summary>
        public void Hangup()
        {
            client.Client.Shutdown(SocketShutdown.Send);
        }

        public void Phone(string kind, string status)
        {
            Send("mobileConnentStatus", new { mobileInfo = new { mobileType = kind, status } });
        }

        public const string Name = "Demo \"HD\"";

        public void Info()
        {
            Send("getApkOrIpaInfo", new
            {
                ApkOrIpaPath = PackagePath,
                AppName = Name,
                AppVersion = "1.2.3",
                AppSystemRequirements = "Android 5.0+",
                AppPermissions = new[] { "INTERNET", "CAMERA" }
            });
        }

        public void Close()
        {
            Ui.Run(() => Form.Dispose());
        }
    }

    static class Program
    {
        public static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>Runs ApkIpaUi.exe, or another program of its folder, as a user would under Mono.</summary>
        public static Process Start(string exe, string arguments, string phone = "none")
        {
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(Folder, exe) + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardInput = true
            };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["MOBILEASSISTANT_PHONE"] = phone;
            return Process.Start(info);
        }

        public static void KillCompanions()
        {
            foreach (Process process in Process.GetProcessesByName("MobileAssistant"))
            {
                try { process.Kill(); process.WaitForExit(5000); } catch (Exception) { }
            }
        }
    }
}
