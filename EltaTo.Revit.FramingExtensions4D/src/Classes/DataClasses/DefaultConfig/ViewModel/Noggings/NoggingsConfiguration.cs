using System.Collections.Generic;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// The nogging rows of a framing configuration (horizontal or vertical), one a settings tab.
    /// </summary>
    public class NoggingsConfiguration
    {
        public List<NoggingSettings> Noggings { get; set; } = new List<NoggingSettings>();
    }
}
