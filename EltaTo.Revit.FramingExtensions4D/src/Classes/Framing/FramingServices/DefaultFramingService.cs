using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Actions;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// Frames the layers of the selected frames again, without asking, by the configurations
    /// linked to the layers: whatever a frame was given since it was framed (another
    /// configuration, changed settings, moved or deleted members) gives way to its layer's
    /// default framing.
    /// </summary>
    public class DefaultFramingService : MultiHostFramingService
    {
        private List<WallAndFrames> _selectedFrames = new List<WallAndFrames>();

        public DefaultFramingService(UIDocument uiDoc)
            : base(uiDoc)
        {
            FrameActionForAllConflicts = FrameAction.DeleteAndReframe;
        }

        /// <summary>
        /// The frames of the selected hosts (of the selected members' hosts) are deleted and
        /// their layers framed again.
        /// </summary>
        public Result ChangeToDefaultFraming()
        {
            _selectedFrames = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(_doc, _uiDoc);
            SelectionUtils.ClearSelection(_uiDoc);
            return FrameHostObjects(_selectedFrames.ConvertAll(x => x.FrameHost), FrameLayerTypeUtils.GetAllLayersToFrame());
        }

        /// <summary>
        /// Only the layers that the selected frames frame are framed again.
        /// </summary>
        protected override List<FrameLayerData> ApplyAdditionalFilters(List<FrameLayerData> layersToFrame,
            WallPlusConfigRepository configurationsRepository)
        {
            return layersToFrame.FindAll(x => _selectedFrames.Any(host => host.FrameHost.UniqueId == x.FrameHost.UniqueId
                && host.Frames.Any(frame => frame.LayerInfo?.MainLayer?.EqualsTo(x.Layer) == true)));
        }
    }
}
