/*
 * Passes localization lookups and control-text updates through to Ac.Mui, keying string lookups to
 * this assembly.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Forms;
using Ac.Mui;
using EltaTo.SmartBrowser;

namespace EltaTo.SmartBrowser.Mui;

public static class SmartBrowserMui
{
    /// <summary>
    /// NoInlining keeps GetExecutingAssembly resolving to this assembly even when called from
    /// another assembly.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetString(string mlCode, string defaultValue = "")
    {
        var assembly = Assembly.GetExecutingAssembly();
        return Localization.GetString(assembly, mlCode, defaultValue, null, false, false);
    }

    public static void SetControlsText(Control container) => Localization.SetControlsText(container);
}
