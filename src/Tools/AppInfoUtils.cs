/*
 * The package details that the companion's info and icon replies carry and the panels show.
 */
using System.Collections.Generic;

namespace Tools
{
    public static class AppInfoUtils
    {
        public class ApkOrIpaInfo
        {
            public string ApkOrIpaPath { get; set; }
            public string AppName { get; set; }
            public string AppVersion { get; set; }
            public string AppSystemRequirements { get; set; }
            public List<string> AppPermissions { get; set; } = new List<string>();
            public string AppIcon { get; set; }
        }
    }
}
