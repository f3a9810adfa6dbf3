/*
 * Groups a Revit view, the elements or linked elements to tag in it, and the tagging configuration
 * used for them.
 */
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.ElementUtils;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace EltaTo.Revit.SmartTags
{
    internal class ElementsToTag
    {
        public View View { get; set; }
        public List<ElementOrLinkedElement> ElementsComb { get; set; }
        public TaggingConfiguration TagConfig { get; set; }
    }

}
