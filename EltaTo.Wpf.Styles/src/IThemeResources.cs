using System.Collections.Generic;

namespace EltaTo.Wpf.Styles
{
    /// <summary>
    /// The resources one theme defines, in their XAML text form.
    /// </summary>
    public interface IThemeResources
    {
        /// <summary>
        /// Colours as "#AARRGGBB"; handed out as solid colour brushes.
        /// </summary>
        IReadOnlyDictionary<ThemeResourceKey, string> Brushes { get; }

        /// <summary>
        /// Thicknesses as "left,top,right,bottom" (or one uniform value).
        /// </summary>
        IReadOnlyDictionary<ThemeResourceKey, string> Thicknesses { get; }
    }
}
