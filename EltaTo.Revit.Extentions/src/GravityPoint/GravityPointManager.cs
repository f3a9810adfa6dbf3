using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.Extensions;
using EltaTo.ElementUtils.StorageClasses;

namespace EltaTo.Revit.Extentions.GravityPoint
{
    /// <summary>
    /// Finds the gravity point of an element: the centroid of its solids weighted by their volume.
    /// </summary>
    public partial class GravityPointManager
    {
        private UIApplication _uiApp;
        private Element _element;

        public GravityPointManager SetRevitUIApplication(UIApplication uiApp)
        {
            _uiApp = uiApp;
            return this;
        }

        public GravityPointManager SetElement(Element element)
        {
            _element = element;
            return this;
        }

        /// <summary>
        /// One gravity point for the element set; with includeSubComponents the solids of the
        /// family instances nested in it count too. Empty when there are no solids.
        /// </summary>
        public List<ElementsPointDouble> GetGravityPoints(bool includeSubComponents)
        {
            var result = new List<ElementsPointDouble>();
            if (_element == null)
            {
                return result;
            }
            var solids = _element.GetElementSolids();
            if (includeSubComponents && _element is FamilyInstance familyInstance)
            {
                solids.AddRange(familyInstance.GetSubComponents().SelectMany(e => e.GetElementSolids()));
            }
            double volume = solids.Sum(s => s.Volume);
            if (volume <= 0)
            {
                return result;
            }
            XYZ point = XYZ.Zero;
            foreach (var solid in solids)
            {
                point += solid.ComputeCentroid() * (solid.Volume / volume);
            }
            result.Add(new ElementsPointDouble(point));
            return result;
        }
    }
}
