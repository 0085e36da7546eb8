/*
 * Stands in for the host's shared library: the host's window that holds a plug-in's working form.
 */
using System.Windows.Forms;
using Obsalin.Shared;

namespace Obsalin;

public class FrmTemplate : Form
{
    public FrmTemplate(Account account, dynamic frmMenu, Form plugin)
    {
        Text = account.Code;
        Width = 800;
        Height = 500;
        plugin.TopLevel = false;
        plugin.FormBorderStyle = FormBorderStyle.None;
        plugin.Dock = DockStyle.Fill;
        Controls.Add(plugin);
        plugin.Show();
    }
}
