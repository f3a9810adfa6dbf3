using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils.ExtensionMethods
{
    public static class GeometryExtensionMethods
    {
        /// <summary>
        /// The element's geometry read with the given view, references, visibility and detail
        /// level.
        /// </summary>
        public static GeometryElement GetGeometryElement(this Element e, View view, bool computeReferences, bool includeNonVisibleObjects, ViewDetailLevel detailLevel)
        {
            var options = new Options()
            {
                ComputeReferences = computeReferences,
                IncludeNonVisibleObjects = includeNonVisibleObjects
            };

            if (view != null)
                options.View = view;
            else
                options.DetailLevel = detailLevel;

            return e.get_Geometry(options);
        }

        /// <summary>
        /// The instance geometry of a geometry instance; null for other objects.
        /// </summary>
        public static GeometryElement GetInstanceGeometryElementFromGeometryInstance(this GeometryObject geomObj)
        {
            return (geomObj as GeometryInstance)?.GetInstanceGeometry();
        }

        /// <summary>
        /// The symbol geometry of a geometry instance, with the instance's transform in
        /// symbolTransform; null (transform untouched) for other objects.
        /// </summary>
        public static GeometryElement GetSymbolGeometryElementFromGeometryInstance(this GeometryObject geomObj, ref Transform symbolTransform)
        {
            if (geomObj is GeometryInstance gi)
            {
                symbolTransform = gi.Transform;
                return gi.GetSymbolGeometry();
            }

            return null;
        }

        /// <summary>
        /// The face the reference points to on the element; null when it is not a face.
        /// </summary>
        public static Face GetFaceFromReference(this Reference r, Element e)
        {
            return e.GetGeometryObjectFromReference(r) as Face;
        }

        /// <summary>
        /// The materials the element is made of (paint not included).
        /// </summary>
        public static List<Material> GetMaterials(this Element e)
        {
            return e.GetMaterialIds(false).Select(id => e.Document.GetElement(id)).OfType<Material>().ToList();
        }
    }
}
