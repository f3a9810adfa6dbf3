using System.Windows.Controls;

namespace EltaTo.CommonControls.UI.View;

/// <summary>
///     A plain filtering view; screens create one so that this library is loaded before their
///     XAML refers to it.
/// </summary>
public class SimpleFilteringView : UserControl
{
}
