/*
 * Finds four extreme corner points of an element as seen in a view and turns a preferred
 * horizontal and vertical tag position into one anchor point built from them. The constructor
 * reduces an assembly to its single usable member. Otherwise it gathers points from the assembly's
 * frame hosts or its remaining members. It then fills the four public corners through one boundary
 * utility call. GetPoint reads those corners, so it must follow construction, and when any corner
 * stayed null it uses the center of the element's model bounding box instead. TagOverlapFixer also
 * reads bottomLeft and topRight directly for structural framing.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.GeometryUtils;
using EltaTo.GeometryAnalyzer;
using EltaTo.Revit.Extentions.GravityPoint;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums;
using EltaTo.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.TagOverlap
{
    /// <summary>
    /// This class tries to take in consideration the position of the element that we are going to tag and is trying<br/>
    /// to find the edges of the element to place there the tag
    /// </summary>
    public class PlacePointInPrefferedElementEdgePosition
    {
        /// <summary>
        /// The corners are filled by reference in the constructor from the view's right, view and
        /// up directions; any of them may remain null, which GetPoint checks before using them.
        /// </summary>
        public XYZ bottomLeft;
        public XYZ bottomRight;
        public XYZ topLeft;
        public XYZ topRight;

        private Element _elForGeometryMeasure;
        /// <summary>
        /// Read from the element passed in, before an assembly is swapped for its single member, so
        /// in that case it keeps the assembly's category while the geometry comes from the member.
        /// </summary>
        private BuiltInCategory ElementCategory;

        public PlacePointInPrefferedElementEdgePosition(Element elToTag, View view, Transform linkedElTransform = null)
        {
            List<XYZ> assemblyPoints = null;

            ElementCategory = (BuiltInCategory)elToTag.Category.Id.IntOrLong();

            if (elToTag is AssemblyInstance assemblyInstance)
            {
                List<ElementId> memberIdsAssemblyTransformed = assemblyInstance.GetMemberIds().ToList();

                List<Element> membersAssemblyTransformed = new List<Element>();

                foreach (var memberId in memberIdsAssemblyTransformed)
                {
                    // A member that throws while loading or comes back null is skipped, so this
                    // list can hold fewer elements than the assembly reports.
                    try
                    {
                        var elAssemblyForTransform = assemblyInstance.Document.GetElement(memberId);

                        if (elAssemblyForTransform != null)
                            membersAssemblyTransformed.Add(elAssemblyForTransform);
                    }
                    catch
                    {
                        // ignored
                    }
                }

                // With exactly one usable member the geometry is measured on that member alone;
                // with zero or several, points are collected for the whole assembly and passed to
                // the corner search.
                if (membersAssemblyTransformed.Count == 1)
                {
                    elToTag = membersAssemblyTransformed[0];
                }
                else
                {
                    assemblyPoints = GetPointsOfAssemblyInstance(assemblyInstance, membersAssemblyTransformed);
                }
            }

            _elForGeometryMeasure = elToTag;
            // The four ref arguments receive the corners; assemblyPoints stays null for plain
            // elements and single-member assemblies, and linkedElTransform is forwarded unchanged.
            ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(elToTag, view.RightDirection,
                view.ViewDirection, view.UpDirection, ref bottomLeft, ref bottomRight, ref topLeft, ref topRight,
                true, assemblyPoints, true, linkedElTransform);
        }

        public Element GetElementForGeometryMeasure() => _elForGeometryMeasure;

        public XYZ GetPoint(TaggingDetails td)
        {
            return GetPoint(td.PreferredPosition.TagginRulePositionHorizontal, td.PreferredPosition.TagginRulePositionVertical);
        }

        public XYZ GetPoint(TagginRulePositionHorizontal tHor, TagginRulePositionVertical tVer)
        {
            // get_BoundingBox(null) gives the model-space box, and its midpoint is returned
            // whatever position was requested.
            if (topLeft == null || topRight == null || bottomLeft == null || bottomRight == null)
            {
                var bBox = _elForGeometryMeasure.get_BoundingBox(null);
                return (bBox.Min + bBox.Max) / 2;
            }

            // Edge midpoints average two corners, for example topLeft (0,1,0) and topRight (4,1,0)
            // give a center-top point of (2,1,0); the four corner cases below return a corner
            // unchanged.
            if (tHor == TagginRulePositionHorizontal.Center && tVer == TagginRulePositionVertical.Top)
            {
                // Take centar-top point
                return (topLeft + topRight) / 2;
            }
            if (tHor == TagginRulePositionHorizontal.Center && tVer == TagginRulePositionVertical.Bottom)
            {
                //take bottom center
                return (bottomLeft + bottomRight) / 2;
            }
            if (tHor == TagginRulePositionHorizontal.Left && tVer == TagginRulePositionVertical.Center)
            {
                //take middle left
                return (bottomLeft + topLeft) / 2;
            }
            if (tHor == TagginRulePositionHorizontal.Right && tVer == TagginRulePositionVertical.Center)
            {
                //take middle right
                return (bottomRight + topRight) / 2;
            }
            if (tHor == TagginRulePositionHorizontal.Left && tVer == TagginRulePositionVertical.Bottom)
            {
                //take bottom left
                return bottomLeft;
            }
            if (tHor == TagginRulePositionHorizontal.Left && tVer == TagginRulePositionVertical.Top)
            {
                //take top left
                return topLeft;
            }
            if (tHor == TagginRulePositionHorizontal.Right && tVer == TagginRulePositionVertical.Top)
            {
                //take top right
                return topRight;
            }
            if (tHor == TagginRulePositionHorizontal.Right && tVer == TagginRulePositionVertical.Bottom)
            {
                //take bottom right
                return bottomRight;
            }
            // Reached for every remaining combination, such as center-center. Because
            // ElementCategory keeps the original category, an assembly measured through its single
            // member still takes the box center here; if that box is null the corner average is
            // used.
            if (ElementCategory == BuiltInCategory.OST_StructConnections
                || ElementCategory == BuiltInCategory.OST_Assemblies)
            {
                var bBox = _elForGeometryMeasure.get_BoundingBox(null);
                if (bBox != null)
                    return (bBox.Min + bBox.Max) / 2;
            }

            // take average - center point of element
            return (bottomLeft + topLeft + bottomRight + topRight) / 4;
        }

        /// <summary>
        /// Changes the members list it receives. Elements for which IsElementPelreLiaGravityPoint
        /// holds are dropped, and when frame hosts exist the points come only from them; otherwise
        /// they come from the members left after both removals.
        /// </summary>
        private List<XYZ> GetPointsOfAssemblyInstance(AssemblyInstance assemblyInstance, List<Element> members)
        {
            var frameHosts = FrameAssemblyUtils.GetFrameHostFromMembers(members).Cast<Element>().ToList();

            members.RemoveAll(x => x.IsElementPelreLiaGravityPoint());

            if (frameHosts.Any())
                members.RemoveAll(x => frameHosts.Any(y => y.Id == x.Id));

            return ElementGeometryBoundaryUtils.GetAllPointsInGeometry((frameHosts.Count > 0)
                ? frameHosts
                : members);
        }
    }
}
