using System;
using EltaTo.CommonControls.UI.MessageBoxEx;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.ViewModel
{
    /// <summary>
    /// The "save as" content of the smart assemblies message box: it asks the box to close through
    /// CloseEvent and keeps the answer, which the box returns.
    /// </summary>
    public class SaveAsViewModel : IClosableViewModel
    {
        public event Action CloseEvent;

        /// <summary>
        /// The answer given; empty until one is given.
        /// </summary>
        public string Result { get; set; } = "";
    }
}
