/*
 * Drives the plug-in as the host does, against the site stand-in started at the shipped address.
 */
using System.Linq;
using System.Threading;
using Obsalin.Shared;
using Xunit;

namespace Obsalin;

public class AppPluginTests
{
    static AppPluginTests()
    {
        Site.Start(AppSettings.Load().BaseUrl);
    }

    private static AppPlugin NewPlugin()
    {
        return new AppPlugin(new Account { Code = "ACC", Id = "42" }, null);
    }

    /// <summary>
    /// Fails the test if the worker has not cleared IsProcessing within 20 seconds.
    /// </summary>
    private static AppSession Run(AppPlugin plugin)
    {
        plugin.Start();
        var session = plugin.FrmPlugin.Session;
        Assert.True(SpinWait.SpinUntil(() => !session.IsProcessing, 20000));
        return session;
    }

    [Fact]
    public void NameJoinsCodeAndIdWithASeparator()
    {
        var name = NewPlugin().Name();
        Assert.StartsWith("ACC", name);
        Assert.EndsWith("42", name);
        // Being longer than the bare code and id joined means something separates them.
        Assert.True(name.Length > "ACC42".Length);
    }

    [Fact]
    public void StartReadsEveryPageThenIgnoresOrUpdatesKnownLeads()
    {
        var plugin = NewPlugin();
        var session = Run(plugin);
        Assert.Equal(new[] { "1", "2", "4", "6", "9", "11", "12" }, session.Results.Select(l => l.Id));
        Assert.Equal("Ioana Radu", session.Results[2].Seller);
        Assert.Equal(7, session.JmlInsert);

        // Counts are not reset between runs, so inserts stay 7. Changing this phone is expected to
        // carry into the next run's comparison, which makes that lead the one update and the other
        // six ignored.
        session.Results[0].Phone = "0";
        Run(plugin);
        Assert.Equal((7, 1, 6), (session.JmlInsert, session.JmlUpdate, session.JmlIgnored));
        Assert.Equal("0722000101", session.Results[0].Phone);
    }

    [Fact]
    public void ResetCountZeroesTheCountsAndStopDisposesTheForm()
    {
        var plugin = NewPlugin();
        var session = Run(plugin);
        plugin.ResetCount();
        Assert.Equal((0, 0, 0), (session.JmlInsert, session.JmlUpdate, session.JmlIgnored));
        plugin.PluginForm().Show();
        // Stop is expected to dispose the form, which also disposes its timer.
        plugin.Stop();
        Assert.True(plugin.FrmPlugin.IsDisposed);
    }

    [Fact]
    public void UnreachableSiteEndsTheRunWithALogLine()
    {
        var plugin = NewPlugin();
        // Nothing is expected to listen on port 1, so the first search page fails with a
        // WebException and the run ends with that single log line and no leads.
        plugin.FrmPlugin.Session.Cfg.BaseUrl = "http://127.0.0.1:1/";
        var session = Run(plugin);
        Assert.StartsWith("Site can't be read", session.Logs.Single().Message);
        Assert.Empty(session.Results);
    }
}
