/*
 * Extends the merged oriented box of framing elements with the beam list it was built from, a stud
 * type and an opening UID. Beams become box members and the merged box is recomputed from them.
 * GetHeight then reads that merged box.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Utilities;
using UtilPoint = EltaTo.Geometry.PointUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Openings
{
    public class OrientedBoundingBoxFromElementsWithOpeningInfo: OrientedBoundingBoxFromElements
    {
        public StudType StudType;
        public string OpeningUid = "";
        public List<FamilyInstance> Beams= new List<FamilyInstance>();

        public OrientedBoundingBoxFromElementsWithOpeningInfo(XYZ boxFacingDirection, XYZ boxWidthDirection, XYZ boxTopDirection) : base(boxFacingDirection, boxWidthDirection, boxTopDirection, null)
        {
        }

        /// <summary>
        /// Adds the beams to the current members without clearing them, unlike Refresh. A null list
        /// stores null in Beams and leaves both the members and mergedBox as they were.
        /// </summary>
        public void AddBeamsWithType(List<FamilyInstance> beams, StudType studType, bool useEndAlso = false)
        {
            Beams = beams;
            StudType = studType;
            if (beams != null)
            {
                foreach (FamilyInstance b in beams)
                {
                    Add(b, useEndAlso);
                }
                mergedBox = CalculateMergedBox(useEndAlso);
            }
        }

        /// <summary>
        /// Clears the members and mergedBox before rebuilding. With a null list, mergedBox stays
        /// null, and GetHeight needs a non-null mergedBox.
        /// </summary>
        public void Refresh(List<FamilyInstance> beams,bool useEndAlso = false)
        {
            Beams = beams;
            members.Clear();
            mergedBox = null;
            if (beams != null)
            {
                foreach (FamilyInstance b in beams)
                {
                    Add(b,useEndAlso);
                }
                mergedBox = CalculateMergedBox(useEndAlso);
            }
        }

        /// <summary>
        /// Returns the largest of the six pairwise distances that UtilPoint.GetDistance reports
        /// among corners P1 to P4 with boxTopDirection.
        /// </summary>
        internal double GetHeight()
        {
            return DoubleUtilities.GetMax(new[]
            {
                UtilPoint.GetDistance(mergedBox.P1, mergedBox.P2, boxTopDirection, 0d) ,
                UtilPoint.GetDistance(mergedBox.P1, mergedBox.P3, boxTopDirection, 0d) ,
                UtilPoint.GetDistance(mergedBox.P1, mergedBox.P4, boxTopDirection, 0d) ,
                UtilPoint.GetDistance(mergedBox.P2, mergedBox.P3, boxTopDirection, 0d) ,
                UtilPoint.GetDistance(mergedBox.P2, mergedBox.P4, boxTopDirection, 0d) ,
                UtilPoint.GetDistance(mergedBox.P3, mergedBox.P4, boxTopDirection, 0d) ,
            });
        }
    }
}
