using System;

namespace EltaTo.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// What the assembly view configuration window shows for the tool that opens it: the tool's
    /// name picks tab captions and templates, the flags show the configuration list and the detail
    /// views tab, and the dimensioning window is opened through the delegate the tool hands in.
    /// </summary>
    public class AssemblyViewConfigVisibility
    {
        /// <summary>
        /// "SmartAssemblies", "TrussSmartAssemblies", "truss", or empty for the framing tool.
        /// </summary>
        public string ToolName { get; set; } = "";

        public bool MultiConfigurationVisible { get; set; }

        public bool DetailsViewTabVisible { get; set; }

        /// <summary>
        /// Opens the dimensioning configuration window; the arguments are whether the window keeps
        /// its placement and the configuration to open on, the result the dialog result.
        /// </summary>
        public Func<bool, object, bool?> ShowDimensionigWindow;

        /// <summary>
        /// The smart assemblies tool shows the configuration list and every assembly tab.
        /// </summary>
        public static AssemblyViewConfigVisibility GetSmartAssembliesSettings()
        {
            return new AssemblyViewConfigVisibility
            {
                ToolName = "SmartAssemblies",
                MultiConfigurationVisible = true,
                DetailsViewTabVisible = true
            };
        }
    }
}
