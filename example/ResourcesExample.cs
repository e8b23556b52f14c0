/*
 * README example: a caller reading ResourcesConfig. Built into the installer's folder, so that
 * Resource.dll is looked up in ../../MobileAssistant/ from there.
 */
using System;
using ApkIpaUi;

static class ResourcesExample
{
    static void Main()
    {
        Console.WriteLine("UiIndexFile: " + ResourcesConfig.UiIndexFile);
        Console.WriteLine("StartMenuDirectoryName: " + ResourcesConfig.StartMenuDirectoryName);
        Console.WriteLine("WebConfigFileName: " + ResourcesConfig.WebConfigFileName);
        Console.WriteLine("HistoryTaskInfoConfigFileName: " + ResourcesConfig.HistoryTaskInfoConfigFileName);
        Console.WriteLine("TrayName: " + ResourcesConfig.TrayName);
        Console.WriteLine("TaskbarName: " + ResourcesConfig.TaskbarName);
        Console.WriteLine("TrayIco: " + (ResourcesConfig.TrayIco?.Size.ToString() ?? "null"));
        Console.WriteLine("TaskbarIco: " + (ResourcesConfig.TaskbarIco?.Size.ToString() ?? "null"));
        Console.WriteLine("LeadingLogo: " + (ResourcesConfig.LeadingLogo?.Size.ToString() ?? "null"));
    }
}
