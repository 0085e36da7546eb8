/*
 * The plug-in's settings: the site's address and the search, read from AppSettings.xml beside the
 * plug-in's DLL.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace Obsalin;

public class AppSettings
{
    public string BaseUrl { get; set; }
    public string SearchKeyword { get; set; }
    public string Category { get; set; }
    public int TargetLimit { get; set; }

    public static AppSettings Load()
    {
        // CodeBase is where the DLL was loaded from, also when the host runs a shadow copy of it.
        var folder = Path.GetDirectoryName(new Uri(typeof(AppSettings).Assembly.CodeBase).LocalPath);
        using var file = File.OpenRead(Path.Combine(folder, "AppSettings.xml"));
        return (AppSettings)new XmlSerializer(typeof(AppSettings)).Deserialize(file);
    }
}
