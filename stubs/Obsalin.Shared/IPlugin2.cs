/*
 * Stands in for the host's shared library: the calls the host makes on each plug-in.
 */
using System.Threading.Tasks;

namespace Obsalin;

public interface IPlugin2
{
    string Name();
    FrmTemplate PluginForm();
    void Stop();
    void ResetCount();
    Task Start();
}
