/*
 * Supplies configuration strings, icons and images from a resource DLL in a folder two levels
 * above the application's base directory. ResourcesFromAssembly loads that DLL from disk and opens
 * embedded resources in it by name. ResourcesConfig builds on it, parsing an embedded JSON text
 * into a string dictionary on first use. Each of its string properties falls back to a hard-coded
 * default when its key is absent. The icon and logo properties read the DLL on every call and
 * return null when the DLL or the resource is missing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Logger;
using Newtonsoft.Json;

namespace ApkIpaUi
{
    /// <summary>
    /// 版本配置
    /// </summary>
    public static class ResourcesConfig
    {
        /// <summary>
        /// Cache of the parsed configuration. An empty dictionary means nothing has been loaded
        /// yet.
        /// </summary>
        static Dictionary<String, String> mConfigInfoDic = new Dictionary<string, string>();

        /// <summary>
        /// 主页面网页路径
        /// </summary>
        public static String UiIndexFile
        {
            get
            {
                // Each string property loads the configuration first, so its first use triggers
                // the read.
                LoadConfigInfo();
                String uiIndexFilePath = "file:///html/PC/DRATENIX/app.html";
                if (mConfigInfoDic.ContainsKey("UiIndexFile"))
                {
                    uiIndexFilePath = mConfigInfoDic["UiIndexFile"];
                }
                return uiIndexFilePath;
            }
        }

        /// <summary>
        /// 本机安装目录名称
        /// </summary>
        public static String StartMenuDirectoryName
        {
            get
            {
                LoadConfigInfo();
                String startMenuDirectoryName = "telvemex";
                if (mConfigInfoDic.ContainsKey("StartMenuDirectoryName"))
                {
                    startMenuDirectoryName = mConfigInfoDic["StartMenuDirectoryName"];
                }
                return startMenuDirectoryName;
            }
        }

        /// <summary>
        /// 导出的 web 连接文件名称 
        /// </summary>
        public static String WebConfigFileName
        {
            get
            {
                LoadConfigInfo();
                String fileName = "FbsPersonalWebClientInfo.db";
                // The configuration key differs from the property name.
                if (mConfigInfoDic.ContainsKey("WebClientInfo"))
                {
                    fileName = mConfigInfoDic["WebClientInfo"];
                }
                return fileName;
            }
        }

        /// <summary>
        /// 导出的 历史任务信息 文件名称 
        /// </summary>
        public static String HistoryTaskInfoConfigFileName
        {
            get
            {
                LoadConfigInfo();
                String fileName = "FbsPersonalHistoryTaskConfig.fbs";
                // Also looked up under a key that differs from the property name.
                if (mConfigInfoDic.ContainsKey("HistoryTaskConfig"))
                {
                    fileName = mConfigInfoDic["HistoryTaskConfig"];
                }
                return fileName;
            }
        }

        public static Image LeadingLogo
        {
            get
            {
                // Null when the DLL or image is missing.
                return ResourcesFromAssembly.GetResourceBitmap("LoadingLogo.png");
            }
        }

        /// <summary>
        /// 托盘图标
        /// </summary>
        public static Icon TrayIco
        {
            get
            {
                Icon trayIco = null;
                using (Stream streamIcon = ResourcesFromAssembly.GetResourceStream("16x16.ico"))
                {
                    if (streamIcon != null)
                    {
                        // The Icon constructor picks the image closest to the requested size from
                        // the icon file, and reads the whole stream, which is closed here.
                        trayIco = new Icon(streamIcon, new Size(16, 16));
                    }
                }
                return trayIco;
            }
        }

        /// <summary>
        /// 托盘名称
        /// </summary>
        public static String TrayName
        {
            get
            {
                LoadConfigInfo();
                String trayName = "telvemex";
                if (mConfigInfoDic.ContainsKey("TrayName"))
                {
                    trayName = mConfigInfoDic["TrayName"];
                }
                return trayName;
            }
        }

        /// <summary>
        /// 任务栏图标
        /// </summary>
        public static Icon TaskbarIco
        {
            get
            {
                Icon taskbarIco = null;
                using (Stream streamIcon = ResourcesFromAssembly.GetResourceStream("32x32.ico"))
                {
                    if (streamIcon != null)
                    {
                        taskbarIco = new Icon(streamIcon, new Size(32, 32));
                    }
                }
                return taskbarIco;
            }
        }

        /// <summary>
        /// 任务栏名称
        /// </summary>
        public static String TaskbarName
        {
            get
            {
                LoadConfigInfo();
                String taskbarName = "telvemex";
                if (mConfigInfoDic.ContainsKey("TaskbarName"))
                {
                    taskbarName = mConfigInfoDic["TaskbarName"];
                }
                return taskbarName;
            }
        }

        /// <summary>
        /// 加载配置文件
        /// </summary>
        static void LoadConfigInfo()
        {
            try
            {
                // Loads only while the dictionary is null or empty. A missing or empty resource
                // leaves it empty, so every later property access tries again.
                if (mConfigInfoDic == null || mConfigInfoDic.Count == 0)
                {
                    string versionConfig = ResourcesFromAssembly.GetResourceText("VersionConfig.txt");
                    if (!string.IsNullOrEmpty(versionConfig))
                    {
                        // Valid JSON replaces the whole dictionary. A parse error goes to the
                        // catch below and keeps the previous contents.
                        mConfigInfoDic = JsonConvert.DeserializeObject<Dictionary<String, String>>(versionConfig);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(typeof(ResourcesFromAssembly)).Error(ex);
            }
        }
    }

    /// <summary>
    /// 从资源程序集中获取资源
    /// </summary>
    public static class ResourcesFromAssembly
    {
        static string mResourcesName = "Resource";
        /// <summary>
        /// For example, a base directory of C:\A\B\C\ gives C:\A\ followed by the folder named in
        /// this string.
        /// </summary>
        static string mResourcesPath = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.Parent.FullName + "\\MobileAssistant\\";//DLL资源文件夹
        /// <summary>
        /// The DLL file name is built from mResourcesName, which is also the prefix of every
        /// manifest resource name.
        /// </summary>
        static String mResourcesFileName = String.Format("{0}.dll", mResourcesName);//DLL文件名称
        /// <summary>
        /// 获取指定路径的内嵌资源
        /// </summary>
        /// <param name="resFilePath">根命名空间后相对路径，如\Images\temp.png</param>
        public static Stream GetResourceStream(string resFilePath)
        {
            Stream myStream = null;
            //根据程序集路径，获取程序集Assembly
            string resFileFullName = mResourcesPath + mResourcesFileName;
            // Logs the full DLL path on every call.
            Logger.Logger.GetLogger(typeof(ApkIpaUi.ResourcesFromAssembly)).Info("mResourcesFileName:" + resFileFullName);
            if (System.IO.File.Exists(resFileFullName))
            {
                Assembly assembly = Assembly.LoadFile(resFileFullName);
                // For example, "16x16.ico" is looked up as "Resource.16x16.ico".
                // GetManifestResourceStream needs an exact, case-sensitive match and returns null
                // otherwise.
                string resName = String.Concat(mResourcesName, ".", resFilePath);
                myStream = assembly.GetManifestResourceStream(resName);
            }
            return myStream;
        }

        public static string GetResourceText(string resFilePath)
        {
            string myText = String.Empty;
            // A using block accepts a null stream, so a missing resource yields the empty string.
            using (Stream stream = GetResourceStream(resFilePath))
            {
                if (stream != null)
                {
                    StreamReader streamReader = new StreamReader(stream);
                    myText = streamReader.ReadToEnd();
                }
            }
            return myText;
        }

        public static Bitmap GetResourceBitmap(string resFilePath)
        {
            Bitmap myBitmap = null;
            using (Stream stream = GetResourceStream(resFilePath))
            {
                if (stream != null)
                {
                    // Null is returned when the stream is null. The copy needs no stream once
                    // the stream is disposed.
                    using (Bitmap source = new Bitmap(stream))
                    {
                        myBitmap = new Bitmap(source);
                    }
                }
            }
            return myBitmap;
        }
    }
}
