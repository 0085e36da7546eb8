/*
 * Wraps one account as a plugin: it builds the account's working form and a host template holding
 * it, and forwards the tool's start, stop and reset calls to the working form.
 */
using System.Threading.Tasks;
using Account = Obsalin.Shared.Account;

namespace Obsalin;

public class AppPlugin : IPlugin2
{
    public readonly Account Account;
    public readonly FrmLajumateRo FrmPlugin;
    public readonly FrmTemplate FrmTemplate;

    public AppPlugin(Account account, dynamic frmMenu)
    {
        Account = account;
        FrmPlugin = new FrmLajumateRo(account, frmMenu);
        // The template takes the working form as an argument, so FrmPlugin must be created first.
        FrmTemplate = new FrmTemplate(account, frmMenu, FrmPlugin);
    }

    public string Name()
    {
        // The account code and id are joined by the separator string that Module1.SERT produces.
        return Account.Code + Module1.SERT("奫", 1017993542) + Account.Id;
    }

    public FrmTemplate PluginForm()
    {
        return FrmTemplate;
    }

    public void Stop()
    {
        FrmPlugin.Close();
    }

    public void ResetCount()
    {
        FrmPlugin.ResetCount();
    }

    public async Task Start()
    {
        // Nothing is awaited, so the task completes once FrmPlugin.Start returns.
        FrmPlugin.Start();
    }
}
