using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Assembly
{
    /// <summary>
    /// The framing assembly information stored on an element.
    /// </summary>
    public class FrameAssemblyInfo
    {
        public FrameAssemblyType FrameAssemblyType { get; set; }

        /// <summary>
        /// The unique ids of the framed hosts whose frames the assembly is made of.
        /// </summary>
        public List<string> HostUniqueIds { get; set; } = new List<string>();

        /// <summary>
        /// The kinds of layer whose frames on those hosts the assembly is made of.
        /// </summary>
        public List<FrameLayerType> LayerTypes { get; set; } = new List<FrameLayerType>();
    }
}
