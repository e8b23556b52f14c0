/*
 * Opens the installer window only when exactly one command-line argument is given, and passes it
 * to Installer. With none or several, Main returns before any form is created.
 */
using System;
using System.Windows.Forms;

namespace ApkIpaUi
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            string apkOrIpaPath = string.Empty;
            if (args != null && args.Length == 1)
            {
                apkOrIpaPath = args[0];
            }
            else
            {
                Application.Exit();
                return;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Installer(apkOrIpaPath));
        }
    }
}
