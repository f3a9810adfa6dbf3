/*
 * Gets one horizontal frame element, taken from the current selection or by prompting, and pairs
 * it with its TotalFrame; null is returned when nothing is chosen or the filter finds no frame for
 * the element.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.Controller
{
    public class HorizontalFrameElementPicker : IValueProvider<Document, FrameAndOneFrameElement>
    {
        public FrameAndOneFrameElement Provide(Document doc)
        {
            var filter = new OnlyHorizontalFrameElementSelectionFilter();
            var selectedElement = SelectionUtils.GetElementFromSelectionOrPrompt(doc, filter,
                FramingLocalizationUtils.GetString("messageSelectelElementToSupport"));

            if (null != selectedElement)
            {
                // The same filter that accepted the element also resolves its frame, so no other
                // lookup is needed.
                var frame = filter.GetFrame(selectedElement);
                if (frame != null)
                {
                    return new FrameAndOneFrameElement(frame, selectedElement);
                }
            }

            return null;
        }
    }
}
