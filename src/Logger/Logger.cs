/*
 * Hands log calls on to log4net. On first use it appends to log/ApkIpaUi.log in the program's
 * folder, which can be read after a run.
 */
using System;
using System.IO;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;

namespace Logger
{
    public static class Logger
    {
        static Logger()
        {
            var layout = new PatternLayout("%date [%thread] %-5level %logger - %message%newline");
            layout.ActivateOptions();
            var appender = new FileAppender
            {
                File = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log", "ApkIpaUi.log"),
                AppendToFile = true,
                Layout = layout,
                LockingModel = new FileAppender.MinimalLock()
            };
            appender.ActivateOptions();
            BasicConfigurator.Configure(LogManager.GetRepository(typeof(Logger).Assembly), appender);
        }

        /// <summary>
        /// The logger named after the owner's type; a Type is taken as that type itself.
        /// </summary>
        public static ILog GetLogger(object owner)
        {
            return LogManager.GetLogger(owner as Type ?? owner.GetType());
        }
    }
}
