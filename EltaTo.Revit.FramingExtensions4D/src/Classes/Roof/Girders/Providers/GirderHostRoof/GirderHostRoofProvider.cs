/*
 * Finds the roof that hosts a girder by asking the injected beam-to-roof provider for the roof of
 * the first beam on each side of the girder. When both sides resolve to roofs with different
 * UniqueIds, it shows a warning and returns null. Otherwise it returns whichever roof was found.
 * Any exception is caught, and null is returned.
 */
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.GirderHostRoof
{
    public class GirderHostRoofProvider : IValueProvider<GirderSideBeams, Element>
    {
        private DocumentContainer _docH;
        private IValueProvider<Element, Element> _beamRoofProvider;
        public GirderHostRoofProvider(DocumentContainer docH, IValueProvider<Element, Element> beamRoofProvider)
        {
            _docH = docH;
            _beamRoofProvider = beamRoofProvider;
        }
        public Element Provide(GirderSideBeams item)
        {
            try
            {
                var sideBeamRoof = _beamRoofProvider.Provide(item.FromBeam.Beams.FirstOrDefault());
                var elementBeamRoof = _beamRoofProvider.Provide(item.ToBeam.Beams.FirstOrDefault());
                // Both sides must agree: two found roofs with different UniqueIds mean there is no
                // single host. A side that yields null is tolerated and does not trigger the
                // warning.
                if (sideBeamRoof != null && elementBeamRoof != null && sideBeamRoof.UniqueId != elementBeamRoof.UniqueId)
                {
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("messageCannotComputeCommonPlane"),
                        System.Windows.Forms.MessageBoxIcon.Warning, true, false);
                    return null;
                }

                // The From side's roof wins when both are found (they are then the same roof);
                // when neither is found, control falls through to the final null.
                var roof = sideBeamRoof ?? elementBeamRoof;
                if (roof != null)
                {
                    return roof;
                }
            }
            catch
            {
                
            }
            return null;
        }
    }
}
