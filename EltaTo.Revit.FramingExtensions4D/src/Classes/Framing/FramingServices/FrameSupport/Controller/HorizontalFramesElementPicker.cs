/*
 * Collects the horizontal frame elements to be supported. It takes the current selection, or
 * prompts for one, through a filter that admits only horizontal frame elements, and pairs each
 * accepted element with the frame the filter resolves for it. The small holder class below couples
 * a family instance with a point on it, and the intersection provider uses two of these as one
 * support pair.
 */
using System.Collections.Generic;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Document = Autodesk.Revit.DB.Document;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.Controller
{
    public class HorizontalFramesElementPicker : IValueProvider<Document, List<FrameAndOneFrameElement>>
    {
        public List<FrameAndOneFrameElement> Provide(Document doc)
        {
            var availableSegments = new List<FrameAndOneFrameElement>();
            var filter            = new OnlyHorizontalFrameElementSelectionFilter();
            foreach (var element in SelectionUtils.GetSelectedElementsOrPrompt( new UIDocument( doc ), filter, FramingLocalizationUtils.GetString( "messageSelectelElementToSupport" ) ))
            {
                if (element != null)
                {
                   var f =  filter.GetFrame(element);
                   // Elements for which the filter yields no frame are skipped, so the result may
                   // be empty but never holds an entry without a frame.
                   if (f!=null)
                   {
                      availableSegments.Add(new FrameAndOneFrameElement(
                         f,element));
                   }
                }
            }
            return availableSegments;
        }
    }
    /// <summary>
    /// Couples an instance with a location on it. Both properties are settable and are not checked
    /// for null.
    /// </summary>
    public class FamilyInstanceAndPointOnInstance
    {
        public FamilyInstance Instance { get; set; }
        public XYZ            Point    { get; set; }

        public FamilyInstanceAndPointOnInstance( FamilyInstance instance , XYZ point )
        {
            Instance = instance;
            Point    = point;
        }
    }
}
