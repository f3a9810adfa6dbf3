using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementExtentions;
using EltaTo.GeometryAnalyzer.Analyzers;
using EltaTo.SplitExtentions.Models;
using EltaTo.SplitExtentions.Selection.RoofsProviders;

namespace EltaTo.SplitExtentions.Utilities
{
    /// <summary>
    /// Roofs read for their beams (hips, valleys, ridges), from the roofs selected in the model or
    /// from the roof faces the user picks, in the model or in linked models.
    /// </summary>
    public static class HostSplitMUtils
    {
        /// <summary>
        /// One analyzer a roof, keeping what was selected or picked on it. Roofs selected in the
        /// model count whole; else the user picks top faces of roofs: with wholeRoofs a picked
        /// face stands for its whole roof, without it the faces stay the ones picked. Empty when
        /// nothing is selected and the pick is cancelled.
        /// </summary>
        public static List<RoofAnalyzer> GetRoofAnalyzerOrPromptToSelectIncludindLinked(UIApplication uiApp, bool wholeRoofs)
        {
            var docH = new DocumentContainer(uiApp, true);
            var hosts = docH.UiDoc.Selection.GetElementIds()
                .Select(x => docH.Doc.GetElement(x))
                .OfType<RoofBase>()
                .Select(x => HostSplitM.Create(x, null))
                .ToList();
            if (!hosts.Any())
            {
                hosts = RoofFacePicker.PickFaces(docH, Localization.GetString("messageSelectRoofFaces"), false)
                    .Select(x => wholeRoofs
                        ? HostSplitM.Create(x.Roof, x.TLinked)
                        : HostSplitM.Create(docH, x.Roof, x.Face, null, null, x.TLinked, ElementUtils.LayerType.Top, hostCanBeSplit: false))
                    .ToList();
            }

            return hosts.Where(x => x != null)
                .GroupBy(x => x.HostModel.Guid)
                .Select(x => new RoofAnalyzer(x.First().HostModel) { SelectedHostInUiWhichLeadedToFormingThisObject = x.Cast<object>().ToList() })
                .ToList();
        }
    }
}
