/*
 * Runs sort-marking over framing elements according to a supplied SMConfig. The constructor stores
 * the config along with the category, document and progress-caption prefix that the base marker
 * uses. The override passes the elements, the config and a container wrapping the document's
 * application to SMNumbering.SortMarkElements, then regenerates the document. SortMark exposes
 * that protected step publicly.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementExtentions;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using EltaTo.Revit.FramingExtensions4D.Classes.Settings;
using System.Collections.Generic;
using System.Linq;
using static Autodesk.Revit.DB.BuiltInCategory;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort
{
  public class FrameElementsSortMarkerBySmConfig : FrameElementsSortMarker
  {
    private readonly SMConfig _sortMarkConfig;

    public FrameElementsSortMarkerBySmConfig(SMConfig sortMarkConfig, BuiltInCategory bic, Document doc, string progressCaptionAndStatusPeffix)
    {
      _sortMarkConfig = sortMarkConfig;
      _validFrameHostTypes = ValidFrameHostTypes.GetValidFrameHostTypes();
      _bic = bic;
      _doc = doc;
      _progressCaptionAndStatusPeffix = progressCaptionAndStatusPeffix;
    }

    protected override void SortMarkFramingElements(List<Element> allFrameElementsInProject)
    {
      var elementsNotSorted = new List<Element>();
      // ToList hands the numbering routine a new list, so the caller's list object is not passed
      // in directly.
      SMNumbering.SortMarkElements(new DocumentContainer(new UIApplication(_doc.Application), false, true),
        allFrameElementsInProject.ToList(), _sortMarkConfig, out elementsNotSorted);
      EltaTo.ElementUtils.DocumentRefreshUtils.RegenerateDocument(_doc);
    }

    public void SortMark(List<Element> allFrameElementsInProject) => SortMarkFramingElements(allFrameElementsInProject);
  }
}
