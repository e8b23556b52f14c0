/*
 * Stand-in for MobileAssistant.exe, the companion desktop program that this project does not
 * hold, and for the phone plugged into it. It listens on the first free loopback port from 65432
 * to 65442 and answers the installer's JSON messages (src/Installer.cs) from the package file it
 * is given. The phone is a setting: MOBILEASSISTANT_PHONE names its kind (android, iphone or
 * none) and MOBILEASSISTANT_PHONE_DIR the folder standing for it. Typed on the console:
 * "plug android", "plug iphone", "unplug" and "close".
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace MobileAssistant
{
    static class Program
    {
        static string mPhone = Environment.GetEnvironmentVariable("MOBILEASSISTANT_PHONE") ?? "none";
        static readonly string mPhoneDir = Environment.GetEnvironmentVariable("MOBILEASSISTANT_PHONE_DIR")
            ?? Path.Combine(Path.GetTempPath(), "MobileAssistantPhone");
        static readonly List<Session> mSessions = new List<Session>();

        static void Main()
        {
            TcpListener listener = null;
            for (int port = 65432; port <= 65442 && listener == null; port++)
            {
                try
                {
                    listener = new TcpListener(IPAddress.Loopback, port);
                    listener.Start();
                    Console.WriteLine("MobileAssistant stand-in on port {0}, phone {1}", port, mPhone);
                }
                catch (SocketException)
                {
                    listener = null;
                }
            }
            if (listener == null)
            {
                Console.WriteLine("No free port from 65432 to 65442");
                return;
            }
            new Thread(ReadConsole) { IsBackground = true }.Start();
            while (true)
            {
                Session session = new Session(listener.AcceptTcpClient());
                lock (mSessions) mSessions.Add(session);
                new Thread(session.Run) { IsBackground = true }.Start();
            }
        }

        static void ReadConsole()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 2 && words[0] == "plug" && (words[1] == "android" || words[1] == "iphone"))
                {
                    mPhone = words[1];
                    Broadcast("mobileConnentStatus", MobileInfo(mPhone, "connected"));
                }
                else if (words.Length == 1 && words[0] == "unplug" && mPhone != "none")
                {
                    string kind = mPhone;
                    mPhone = "none";
                    Broadcast("mobileConnentStatus", MobileInfo(kind, "remove"));
                }
                else if (words.Length == 1 && words[0] == "close")
                {
                    Broadcast("closeApkIpaInstaller", "true");
                }
                else
                {
                    Console.WriteLine("Commands: plug android | plug iphone | unplug | close");
                }
            }
        }

        static void Broadcast(string command, JToken payload)
        {
            lock (mSessions)
            {
                foreach (Session session in mSessions)
                {
                    session.Send(command, payload);
                }
            }
        }

        static JObject MobileInfo(string kind, string status)
        {
            return new JObject { ["mobileInfo"] = new JObject { ["mobileType"] = kind, ["status"] = status } };
        }

        class Session
        {
            readonly TcpClient mClient;
            readonly object mSendLock = new object();

            public Session(TcpClient client)
            {
                mClient = client;
            }

            public void Run()
            {
                NetworkStream stream = mClient.GetStream();
                StringBuilder pending = new StringBuilder();
                byte[] buffer = new byte[4096];
                Decoder decoder = Encoding.UTF8.GetDecoder();
                char[] chars = new char[Encoding.UTF8.GetMaxCharCount(buffer.Length)];
                int read;
                try
                {
                    while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        pending.Append(chars, 0, decoder.GetChars(buffer, 0, read, chars, 0));
                        foreach (string message in TakeMessages(pending))
                        {
                            if (!Handle(message))
                            {
                                mClient.Close();
                                return;
                            }
                        }
                    }
                }
                catch (IOException)
                {
                }
                finally
                {
                    lock (mSessions) mSessions.Remove(this);
                    mClient.Close();
                }
            }

            /// <summary>
            /// Takes each whole top-level JSON array off the front of the text; a part that has
            /// not fully arrived stays for the next read.
            /// </summary>
            static List<string> TakeMessages(StringBuilder pending)
            {
                List<string> messages = new List<string>();
                string text = pending.ToString();
                int depth = 0, start = -1, used = 0;
                char quote = '\0';
                for (int i = 0; i < text.Length; i++)
                {
                    char c = text[i];
                    if (quote != '\0')
                    {
                        if (c == '\\') i++;
                        else if (c == quote) quote = '\0';
                    }
                    else if (c == '"' || c == '\'') quote = c;
                    else if (c == '[' || c == '{')
                    {
                        if (depth++ == 0) start = i;
                    }
                    else if ((c == ']' || c == '}') && depth > 0 && --depth == 0)
                    {
                        messages.Add(text.Substring(start, i - start + 1));
                        used = i + 1;
                    }
                }
                pending.Remove(0, used);
                return messages;
            }

            /// <summary>
            /// Answers one message; false when the installer disconnects.
            /// </summary>
            bool Handle(string message)
            {
                JObject request;
                try
                {
                    request = (JObject)JArray.Parse(message).Single();
                }
                catch (Exception ex)
                {
                    SendError("Unreadable message: " + ex.Message);
                    return true;
                }
                JProperty command = request.Properties().FirstOrDefault(p => p.Name != "success");
                switch (command?.Name)
                {
                    case "connect":
                        Send("connect", "success");
                        break;
                    case "disconnect":
                        return false;
                    case "getCurrentMobile":
                        Send("getCurrentMobile", MobileInfo(mPhone, mPhone == "none" ? "remove" : "connected"));
                        break;
                    case "getApkOrIpaInfo":
                        Send("getApkOrIpaInfo", PackageReader.Info((string)command.Value["path"]));
                        break;
                    case "getApkOrIpaIco":
                        Send("getApkOrIpaIco", new JObject { ["AppIcon"] = PackageReader.Icon((string)command.Value["ApkOrIpaPath"]) });
                        break;
                    case "installApkOrIpa":
                        Install((string)command.Value["ApkOrIpaPath"]);
                        break;
                    default:
                        SendError("Unknown command: " + command?.Name);
                        break;
                }
                return true;
            }

            void Install(string path)
            {
                Send("installApkOrIpaProgress", new JObject { ["installProgress"] = "installWaiting" });
                string kind = Path.GetExtension(path ?? "").ToLowerInvariant() == ".ipa" ? "iphone" : "android";
                string error = null;
                if (mPhone == "none")
                {
                    error = "没有连接手机";
                }
                else if (mPhone != kind)
                {
                    error = "手机类型不符：" + mPhone;
                }
                else
                {
                    try
                    {
                        Directory.CreateDirectory(mPhoneDir);
                        using (FileStream source = File.OpenRead(path))
                        using (FileStream target = File.Create(Path.Combine(mPhoneDir, Path.GetFileName(path))))
                        {
                            byte[] buffer = new byte[Math.Max(1, (int)(source.Length / 10) + 1)];
                            int read, sent = -1;
                            while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                target.Write(buffer, 0, read);
                                int percent = (int)(source.Position * 100 / source.Length);
                                if (percent != sent)
                                {
                                    sent = percent;
                                    Send("installApkOrIpaProgress", new JObject { ["installProgress"] = percent.ToString() });
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        error = ex.Message;
                    }
                }
                JObject result = new JObject { ["success"] = error == null ? "true" : "false" };
                if (error != null)
                {
                    result["error"] = error;
                }
                Send("installApkOrIpa", result);
            }

            void SendError(string error)
            {
                Write(new JObject { ["success"] = "false", ["error"] = error });
            }

            public void Send(string command, JToken payload)
            {
                Write(new JObject { ["success"] = "true", [command] = payload });
            }

            void Write(JObject message)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(new JArray(message).ToString(Newtonsoft.Json.Formatting.None));
                lock (mSendLock)
                {
                    try
                    {
                        mClient.GetStream().Write(bytes, 0, bytes.Length);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads what an .apk or .ipa (both zip archives) holds in plain text: an .apk's
    /// AndroidManifest.xml, an .ipa's Payload/*.app/Info.plist.
    /// </summary>
    static class PackageReader
    {
        static readonly XNamespace Android = "http://schemas.android.com/apk/res/android";

        public static JObject Info(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return new JObject { ["error"] = "找不到安装包：" + path };
            }
            string name = Path.GetFileNameWithoutExtension(path), version = "", requirements = "";
            List<string> permissions = new List<string>();
            try
            {
                using (ZipArchive zip = ZipFile.OpenRead(path))
                {
                    ZipArchiveEntry manifest = zip.GetEntry("AndroidManifest.xml");
                    ZipArchiveEntry plist = zip.Entries.FirstOrDefault(e =>
                        e.FullName.StartsWith("Payload/") && e.FullName.EndsWith(".app/Info.plist")
                        && e.FullName.Count(c => c == '/') == 2);
                    XDocument document = Parse(manifest ?? plist);
                    if (document != null && manifest != null)
                    {
                        XElement root = document.Root;
                        string label = (string)root.Element("application")?.Attribute(Android + "label");
                        name = label != null && !label.StartsWith("@") ? label : (string)root.Attribute("package") ?? name;
                        version = (string)root.Attribute(Android + "versionName") ?? "";
                        string minSdk = (string)root.Element("uses-sdk")?.Attribute(Android + "minSdkVersion");
                        requirements = minSdk == null ? "" : "Android API " + minSdk + "+";
                        permissions = root.Elements("uses-permission")
                            .Select(e => (string)e.Attribute(Android + "name")).Where(p => p != null).ToList();
                    }
                    else if (document != null)
                    {
                        Dictionary<string, string> keys = PlistStrings(document);
                        name = Value(keys, "CFBundleDisplayName") ?? Value(keys, "CFBundleName") ?? name;
                        version = Value(keys, "CFBundleShortVersionString") ?? Value(keys, "CFBundleVersion") ?? "";
                        requirements = keys.ContainsKey("MinimumOSVersion") ? "iOS " + keys["MinimumOSVersion"] + "+" : "";
                        permissions = keys.Keys.Where(k => k.EndsWith("UsageDescription")).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                return new JObject { ["error"] = "无法读取安装包：" + ex.Message };
            }
            return new JObject
            {
                ["ApkOrIpaPath"] = path,
                ["AppName"] = name,
                ["AppVersion"] = version,
                ["AppSize"] = new FileInfo(path).Length.ToString(),
                ["AppSystemRequirements"] = requirements,
                ["AppPermissions"] = new JArray(permissions)
            };
        }

        /// <summary>
        /// The path of a picture taken from the package (an entry named like an icon first, then
        /// any PNG), or of a blank one where it holds none.
        /// </summary>
        public static string Icon(string path)
        {
            string target = Path.Combine(Path.GetTempPath(), "MobileAssistantIcons", Guid.NewGuid() + ".png");
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            try
            {
                using (ZipArchive zip = ZipFile.OpenRead(path))
                {
                    List<ZipArchiveEntry> pictures = zip.Entries.Where(e => e.FullName.EndsWith(".png", StringComparison.OrdinalIgnoreCase)).ToList();
                    ZipArchiveEntry icon = pictures.FirstOrDefault(e => e.Name.IndexOf("icon", StringComparison.OrdinalIgnoreCase) >= 0
                        || e.Name.StartsWith("ic_launcher")) ?? pictures.FirstOrDefault();
                    if (icon != null)
                    {
                        icon.ExtractToFile(target);
                        return target;
                    }
                }
            }
            catch (Exception)
            {
            }
            using (Bitmap blank = new Bitmap(48, 48))
            {
                blank.Save(target, ImageFormat.Png);
            }
            return target;
        }

        static XDocument Parse(ZipArchiveEntry entry)
        {
            if (entry == null) return null;
            try
            {
                using (Stream stream = entry.Open())
                {
                    return XDocument.Load(stream);
                }
            }
            catch (Exception)
            {
                // Binary manifests and binary property lists are not plain text.
                return null;
            }
        }

        static Dictionary<string, string> PlistStrings(XDocument document)
        {
            Dictionary<string, string> keys = new Dictionary<string, string>();
            XElement dict = document.Root?.Element("dict");
            foreach (XElement key in dict?.Elements("key") ?? Enumerable.Empty<XElement>())
            {
                XElement value = key.ElementsAfterSelf().FirstOrDefault();
                keys[key.Value] = value != null && value.Name == "string" ? value.Value : "";
            }
            return keys;
        }

        static string Value(Dictionary<string, string> keys, string key)
        {
            return keys.TryGetValue(key, out string value) && value != "" ? value : null;
        }
    }
}
