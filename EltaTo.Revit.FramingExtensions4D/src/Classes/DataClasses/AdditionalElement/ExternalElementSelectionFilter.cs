/*
 * Builds the pick filter for choosing an existing framing element as a reference, accepting an
 * element only when its location-line direction matches the frame's bottom-to-top or normal
 * direction. GetFilter uses a projecting filter for floor and roof hosts and
 * LocationLineParallelToVectorsFilter otherwise. The projecting filter compares directions after
 * projection, so a member that is sloped in 3D can still match.
 */
using System.Collections.Generic;
using EltaTo.Geometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement
{
    public class ExternalElementSelectionFilter
    {
        public static ISelectionFilter GetFilter(XYZ bottomToTop, XYZ normal)
        {
            // For floor and roof hosts both vectors go to the projecting filter. Otherwise they
            // are passed together as one array.
            if (GLOBAL_STATE.IsFloorRoof())
            {
                return new LocationLineParallelToVectorsOnZPlaneFilter(bottomToTop, normal);
            }

            return new LocationLineParallelToVectorsFilter(new[] { bottomToTop, normal });
        }
    }

    public class LocationLineParallelToVectorsOnZPlaneFilter : ISelectionFilter
    {
        /// <summary>
        /// Each list holds exactly one vector, set in the constructor. The loops below accept a
        /// match with any entry.
        /// </summary>
        private readonly List<XYZ> _vectorsOnZPlane;
        private readonly List<XYZ> _vectorsOnNormalPlane;
        private XYZ _bottomToTop;

        public LocationLineParallelToVectorsOnZPlaneFilter(XYZ vectorToProjectOnZPlane, XYZ normalVector)
        {
            _bottomToTop = vectorToProjectOnZPlane;

            _vectorsOnZPlane = new List<XYZ>
            {
                ProjectionUtils.VectorProjectionOnPlane(vectorToProjectOnZPlane, XYZ.BasisZ)
            };
            _vectorsOnNormalPlane = new List<XYZ>
            {
                normalVector
            };
        }

        /// <summary>
        /// Anything that is not a FamilyInstance, or that has no location-line vector, is rejected.
        /// </summary>
        public bool AllowElement(Element element)
        {
            if (element is FamilyInstance familyInstance)
            {
                var lcVec = LocationUtils.GetVectorOfElementLocationLine(element);
                if (lcVec != null)
                    return IsParallelInZPlane(lcVec) || IsParallelInNormalPlane(lcVec);
            }

            return false;

        }

        /// <summary>
        /// The element's direction and the stored vector are both projected with BasisZ as the
        /// plane argument. A rafter running up a sloped roof therefore matches the projected
        /// bottom-to-top vector even though their Z parts differ.
        /// </summary>
        private bool IsParallelInZPlane(XYZ lcVec)
        {
            var lcVecProj = ProjectionUtils.VectorProjectionOnPlane(lcVec, XYZ.BasisZ);
            foreach (var vec in _vectorsOnZPlane)
            {
                if (VectorUtils.AreParallel(lcVecProj, vec))
                    return true;
            }

            return false;
        }

        private bool IsParallelInNormalPlane(XYZ lcVec)
        {
            // Here the plane argument is the bottom-to-top vector itself, and the projected
            // direction is compared with the normal vector as given.
            var lcVecProj = ProjectionUtils.VectorProjectionOnPlane(lcVec, _bottomToTop);
            foreach (var vec in _vectorsOnNormalPlane)
            {
                if (VectorUtils.AreParallel(lcVecProj, vec))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Always false, so faces, edges and points cannot be picked, only whole elements through
        /// AllowElement.
        /// </summary>
        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
}
