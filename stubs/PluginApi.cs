// Stand-in for the host program's plug-in API: the base form of plug-in windows and the host context.
using System;
using System.Windows.Forms;

namespace MelreRo.FenneVex.PluginApi
{
    public class BaseForm : Form
    {
    }

    public interface IAppContext
    {
        IntPtr MainHandle { get; }
    }

    /// <summary>The host's context as the start program fills it.</summary>
    public class HostAppContext : IAppContext
    {
        public IntPtr MainHandle { get; set; }
    }
}
