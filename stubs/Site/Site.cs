/*
 * Stands in for the classifieds site that the plug-in reads: serves a search page (title holds the
 * keyword, optional category, five ads a page) and an ad page for each ad of ads.tsv.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace Obsalin;

/// <summary>
/// Serves the ads of ads.tsv over HttpListener on a background thread: /search matches the keyword
/// and an optional category, five links a page, /ad/{id} shows that ad's title, seller and phone,
/// and other paths get 404.
/// </summary>
public class Site
{
    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "http://127.0.0.1:8765/");
        Console.WriteLine("Site stand-in serving");
        Thread.Sleep(Timeout.Infinite);
    }

    public static void Start(string prefix)
    {
        var ads = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ads.tsv"))
            .Select(line => line.Split('\t')).ToList();
        var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        new Thread(() =>
        {
            while (true) Serve(listener.GetContext(), ads);
        }) { IsBackground = true }.Start();
    }

    private static void Serve(HttpListenerContext context, List<string[]> ads)
    {
        var query = context.Request.QueryString;
        var path = context.Request.Url.AbsolutePath;
        string body = null;
        if (path == "/search")
        {
            int.TryParse(query["page"], out var page);
            var keyword = query["q"] ?? "";
            var category = query["cat"];
            body = string.Concat(ads
                .Where(ad => ad[2].IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0)
                .Where(ad => string.IsNullOrEmpty(category) || ad[1] == category)
                .Skip((page - 1) * 5).Take(5)
                .Select(ad => $"<a href=\"/ad/{ad[0]}\">{ad[2]}</a><br>\n"));
        }
        else if (ads.Find(ad => path == "/ad/" + ad[0]) is { } ad)
            body = $"<h1>{ad[2]}</h1>\n<p class=\"seller\">{ad[3]}</p>\n<p class=\"phone\">{ad[4]}</p>";

        if (body == null) context.Response.StatusCode = 404;
        var bytes = Encoding.UTF8.GetBytes($"<html><body>\n{body}</body></html>");
        context.Response.ContentType = "text/html; charset=utf-8";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }
}
