using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Settings;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    /// <summary>
    /// Lets the user pick a door, window or generic opening hosted in a wall, floor or roof; with
    /// onlyInFramedHosts only in a host that has a frame, and unless DontAllowJoinedOpenings is
    /// switched off not one that is framed as part of a joined opening.
    /// </summary>
    public class OpeningSelectionFilter : ISelectionFilter
    {
        private readonly bool _onlyInFramedHosts;

        public OpeningSelectionFilter(bool onlyInFramedHosts)
        {
            _onlyInFramedHosts = onlyInFramedHosts;
        }

        public bool DontAllowJoinedOpenings { get; set; } = true;

        public bool AllowElement(Element element)
        {
            if (!(element is FamilyInstance opening) || !GlobalOpeningSettings.IsValidOpeningCategory(opening) || opening.Host == null)
            {
                return false;
            }
            if (!_onlyInFramedHosts && !DontAllowJoinedOpenings)
            {
                return true;
            }
            var frames = opening.Host.GetTotalFramesFromElement();
            if (_onlyInFramedHosts && !frames.Any())
            {
                return false;
            }
            return !DontAllowJoinedOpenings || !frames.Any(frame => (frame.FrameOpenings ?? new System.Collections.Generic.List<FrameOpening>())
                .Any(x => x.IsJoinedOpening() && x.OpeningInfo?.GetOpening(opening.Document)?.Id == opening.Id));
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
