/*
 * Constructing and discarding one instance of a type from each listed library makes the runtime
 * load those assemblies and run each constructor when Load is called.
 */
namespace EltaTo.Wpf.Preload;
public static class Preloader
{
    public static void Load()
    {
        // Each instance is assigned to the discard, so no reference is kept and only the loading
        // and constructor side effects remain.
        _ = new global::EltaTo.Wpf.Extensions.WpfStylesPreload();
        _ = new global::EltaTo.Wpf.Styles.WpfStylesPreload();
        _ = new global::EltaTo.Wpf.Controls.Preload();
        _ = new global::EltaTo.Wpf.Common.Preload();

        _ = new global::Ac.WpfControls.IntegerUpDown();

        _ = new global::EltaTo.TreeListViewControl.TreeListViewCustom.TextChangedBehavior();

        _ = new global::EltaTo.HelpWindow.ToolTipModlessWindow.HelpItem();

        _ = new global::Microsoft.Xaml.Behaviors.Media.PlaySoundAction();
    }
}
