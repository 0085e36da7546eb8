/*
 * Stands in for the host program: its menu loads the plug-in for two accounts, lists them by name,
 * opens the selected one's form and starts, stops and resets it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Obsalin.Shared;

namespace Obsalin;

public class FrmMenu : Form
{
    [STAThread]
    public static void Main()
    {
        Application.Run(new FrmMenu());
    }

    public FrmMenu()
    {
        Text = "Host";
        var plugins = new List<AppPlugin>();
        var list = new ListBox { Dock = DockStyle.Fill };
        foreach (var id in new[] { "1", "2" })
        {
            plugins.Add(new AppPlugin(new Account { Code = "ACC" + id, Id = id }, this));
            list.Items.Add(plugins[plugins.Count - 1].Name());
        }

        list.SelectedIndexChanged += (sender, e) => plugins[list.SelectedIndex].PluginForm().Show();
        var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36 };
        foreach (var (text, call) in new (string, Action<AppPlugin>)[]
                 { ("Start", p => p.Start()), ("Stop", p => p.Stop()), ("Reset", p => p.ResetCount()) })
        {
            var button = new Button { Text = text };
            button.Click += (sender, e) => { if (list.SelectedIndex >= 0) call(plugins[list.SelectedIndex]); };
            buttons.Controls.Add(button);
        }

        Controls.Add(list);
        Controls.Add(buttons);
    }
}
