/*
 * The account's working form: it reads the site's search pages for the session's keyword, then each
 * ad found, into leads, on a worker thread, and shows the session's leads, log and counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Account = Obsalin.Shared.Account;

namespace Obsalin;

/// <summary>
/// Holds one account's session and runs at most one scrape at a time on a background thread. The
/// controls never read the worker's lists directly; a timer polls the session instead.
/// </summary>
public class FrmLajumateRo : Form
{
    public AppSession Session { get; }

    /// <summary>
    /// Loading AppSettings reads AppSettings.xml from the DLL's folder, so a missing or malformed
    /// file makes construction throw. The search terms are copied onto the session, where each run
    /// reads them.
    /// </summary>
    public FrmLajumateRo(Account account, dynamic frmMenu)
    {
        var cfg = AppSettings.Load();
        Session = new AppSession(account.Code, account.Id, cfg)
        {
            SearchKeyword = cfg.SearchKeyword,
            Category = cfg.Category,
            TargetLimit = cfg.TargetLimit
        };
        var grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true };
        var logList = new ListBox { Dock = DockStyle.Bottom, Height = 120 };
        var counts = new Label { Dock = DockStyle.Top };
        Controls.AddRange(new Control[] { grid, logList, counts });
        // shown keeps the LastUpdate value last drawn. Starting at MinValue makes the first tick
        // draw, unless the session's stamp is also MinValue.
        var shown = DateTime.MinValue;
        // This timer runs on the UI thread, which the worker never touches. Every 300 ms it
        // rebinds the grid, log and counts, but only when LastUpdate has moved, so a run's changes
        // show up at most about 300 ms late.
        var timer = new System.Windows.Forms.Timer { Interval = 300, Enabled = true };
        timer.Tick += (sender, e) =>
        {
            if (Session.LastUpdate == shown) return;
            shown = Session.LastUpdate;
            grid.DataSource = Session.Results;
            logList.DataSource = Session.Logs;
            counts.Text = $"Insert {Session.JmlInsert}   Update {Session.JmlUpdate}   Ignored {Session.JmlIgnored}";
        };
        Disposed += (sender, e) => timer.Dispose();
    }

    /// <summary>
    /// IsProcessing is set on the calling thread before the worker starts and is cleared only in
    /// Scrape's finally, so a second Start during a run does nothing. The thread is a background
    /// thread, so it does not keep the process alive.
    /// </summary>
    public void Start()
    {
        if (Session.IsProcessing) return;
        Session.IsProcessing = true;
        new Thread(Scrape) { IsBackground = true }.Start();
    }

    /// <summary>
    /// Only the counters are zeroed; results, ListIds and logs stay, so ads already known still
    /// count as updates or ignored. Stamping LastUpdate makes the timer redraw the zeroed counts.
    /// </summary>
    public void ResetCount()
    {
        Session.JmlInsert = 0;
        Session.JmlUpdate = 0;
        Session.JmlIgnored = 0;
        Session.LastUpdate = DateTime.UtcNow;
    }

    private void Scrape()
    {
        var s = Session;
        // Works on copies of the session's lists and hands fresh copies to SetData after each
        // step, so lists already bound to the controls are not changed in place by this thread.
        var results = new List<Lead>(s.Results);
        var logs = new List<Log>(s.Logs);
        // Every log line also publishes the current results, so results reach the screen only when
        // a log line is written.
        void Say(string message)
        {
            logs.Add(new Log { Time = DateTime.Now, Message = message });
            s.SetData(new List<Lead>(results), new List<Log>(logs));
        }

        try
        {
            using var web = new WebClient { Encoding = Encoding.UTF8 };
            // Each run starts its targets and paging afresh, while leads from earlier runs stay in
            // results and ListIds.
            s.Targets = new List<LeadTarget>();
            s.Page = 1;
            s.IsStopScroll = false;
            // Reading stops when a page gives no unseen ids, the limit is reached, or the form is
            // disposed. For example, with limit 10 and five ads a page, pages 1 and 2 fill the
            // list and page 3 is never requested. With a limit of 0 no page is read at all.
            while (!IsDisposed && !s.IsStopScroll && s.Targets.Count < s.TargetLimit)
            {
                var html = web.DownloadString(s.Cfg.BaseUrl + "search?q=" + Uri.EscapeDataString(s.SearchKeyword)
                    + "&cat=" + Uri.EscapeDataString(s.Category) + "&page=" + s.Page);
                // Ids already targeted are dropped, so a site that repeats its last page ends the
                // loop.
                var ids = Regex.Matches(html, "href=\"/ad/(\\d+)\"").Cast<Match>().Select(m => m.Groups[1].Value)
                    .Where(id => !s.Targets.Exists(t => t.Id == id)).ToList();
                s.IsStopScroll = ids.Count == 0;
                // Take trims the last page to the limit: with 8 targets and limit 10, only the
                // first 2 of 5 new ids are added, though the log still reports 5.
                foreach (var id in ids.Take(s.TargetLimit - s.Targets.Count))
                    s.Targets.Add(new LeadTarget { Id = id, Url = s.Cfg.BaseUrl + "ad/" + id });
                Say($"Page {s.Page}: {ids.Count} new ads");
                s.Page++;
            }

            if (s.Targets.Count == 0) Say($"No ads found for '{s.SearchKeyword}'");
            // Disposal is checked only between ads; a download already under way still completes.
            foreach (var target in s.Targets.TakeWhile(t => !IsDisposed))
            {
                var html = web.DownloadString(target.Url);
                // When a pattern is absent, Groups[1].Value is an empty string, so a missing field
                // is stored as empty rather than null. .*? does not cross line breaks.
                var lead = new Lead
                {
                    Id = target.Id,
                    Url = target.Url,
                    Title = Regex.Match(html, "<h1>(.*?)</h1>").Groups[1].Value,
                    Seller = Regex.Match(html, "class=\"seller\">(.*?)<").Groups[1].Value,
                    Phone = Regex.Match(html, "class=\"phone\">(.*?)<").Groups[1].Value
                };
                var i = results.FindIndex(r => r.Id == lead.Id);
                // ListIds decides between new and known. For a known id, a matching title, seller
                // and phone counts as ignored; any difference replaces the stored lead and counts
                // as an update.
                if (!s.ListIds.Contains(lead.Id))
                {
                    s.ListIds.Add(lead.Id);
                    results.Add(lead);
                    s.JmlInsert++;
                }
                else if (results[i].Title == lead.Title && results[i].Seller == lead.Seller && results[i].Phone == lead.Phone)
                    s.JmlIgnored++;
                else
                {
                    results[i] = lead;
                    s.JmlUpdate++;
                }

                Say($"Ad {lead.Id}: {lead.Title}");
            }
        }
        catch (WebException e)
        {
            // Only a WebException is caught: a failed page ends the whole run with one log line
            // and keeps the leads read before it.
            Say("Site can't be read: " + e.Message);
        }
        finally
        {
            // This is the only place the flag is cleared, whether the run ends, fails or stops on
            // disposal; the tests poll it to detect the end.
            s.IsProcessing = false;
        }
    }
}
