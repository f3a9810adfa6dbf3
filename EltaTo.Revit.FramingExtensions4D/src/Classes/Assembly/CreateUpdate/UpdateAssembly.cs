using System.Collections.Generic;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate
{
    /// <summary>
    /// Building and updating the assemblies of framed hosts.
    /// </summary>
    public static partial class UpdateAssembly
    {
        /// <summary>
        /// The frames of the host by the kind of layer each frames, taken from the frame's
        /// configuration kind; frames of no valid kind are left out when skipInvalidLayers is set.
        /// Null when the host has no frame to bind.
        /// </summary>
        public static Dictionary<FrameLayerType, List<TotalFrame>> GetLayerTypeToFramesBinding(WallAndFrames hostWithFrames, bool skipInvalidLayers)
        {
            var binding = (hostWithFrames?.Frames ?? new List<TotalFrame>())
                .Where(x => x != null)
                .GroupBy(x => x.GetConfigurationType().MapTo())
                .Where(x => !skipInvalidLayers || x.Key != FrameLayerType.INVALID)
                .ToDictionary(x => x.Key, x => x.ToList());
            return binding.Count == 0 ? null : binding;
        }
    }
}
