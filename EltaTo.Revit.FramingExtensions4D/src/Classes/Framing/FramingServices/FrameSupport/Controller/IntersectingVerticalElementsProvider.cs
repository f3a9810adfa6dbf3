/*
 * Finds where a horizontal frame element meets the vertical members of its frame and turns each
 * meeting into support pairs. Provide gathers the vertical lines and beams of the frame, keeps
 * those whose segment line intersects the lengthened horizontal curve, and hands them to
 * GetEndAndCrossingPairs. That method builds, for each crossing, a pair of the horizontal instance
 * at one of its ends and the vertical instance at a point beside the crossing.
 */
using System.Collections.Generic;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.Controller
{
   public class IntersectingVerticalElementsProvider : IValueProvider<FrameAndOneFrameElement, AutoPlaceFrameSupportSettings,
      List<System.Tuple<FamilyInstanceAndPointOnInstance, FamilyInstanceAndPointOnInstance>>>
   {
      public List<System.Tuple<FamilyInstanceAndPointOnInstance, FamilyInstanceAndPointOnInstance>>
         Provide( FrameAndOneFrameElement tItem ,  AutoPlaceFrameSupportSettings yItem  )
      {
         var allVerticalCandidates = TotalFrameUtils.GetVerticalLinesAndBeams(tItem.Frame, tItem.FrameElement.Document,null,yItem.IntersectWith, true);

         var horizontal = GetHorizontalCurve(tItem.FrameElement);

         var intersected  = allVerticalCandidates.FindAll(x => Intersects( horizontal, x.SegmentLine ));
         return GetEndAndCrossingPairs(intersected, tItem.FrameElement, tItem.Frame.CommonWallFrameInfo.FrameV);
      }

      /// <summary>
      /// Takes the element's location curve and extends it at both ends. Both extensions read the
      /// same end-lengthening parameter, so the two ends grow by one value.
      /// </summary>
      public static Curve GetHorizontalCurve(Element element)
      {
            var locC       = LocationUtils.GetLocationCurveCurve(element);
         return locC.LenthenCurve(element.GetParameterValueAsDoubleNotNullable(GLOBAL_PARAMETERS.GetBeamLenghthenEndParameterName()), element.GetParameterValueAsDoubleNotNullable(GLOBAL_PARAMETERS.GetBeamLenghthenEndParameterName()));
      }


      bool Intersects( Curve horizontal, Line verticalLine )
      {
         return horizontal.IsCurvesIntersectingInAnyWay(verticalLine);
      }

      /// <summary>
      /// Each crossing is tested once per end of the horizontal curve, so one vertical yields zero,
      /// one or two pairs. Each tuple holds the horizontal side first and the vertical side second.
      /// </summary>
      public List<System.Tuple<FamilyInstanceAndPointOnInstance, FamilyInstanceAndPointOnInstance>> GetEndAndCrossingPairs(List<LineBeamAndSegmentUID> intersected, Element  horizontal, FrameVectorBase fv)
      {
         var res = new List<System.Tuple<FamilyInstanceAndPointOnInstance, FamilyInstanceAndPointOnInstance>>();

         try
         {
            // The curve is rebuilt here with the same lengthening as in Provide, so its end points
            // and intersections match the curve used for filtering.
            var hor = GetHorizontalCurve(horizontal);
            XYZ p1  = hor.GetEndPoint(0);
            XYZ p2 = hor.GetEndPoint(1);
            foreach (var vertical in intersected)
            {
               var       line          = vertical.SegmentLine;
               XYZ       intersectP = IntersectionUtils.GetCurvesIntersectionPoint(hor, line, null);
               // Verticals that passed the intersection filter but give no single intersection
               // point are skipped.
               if (intersectP == null)
                  continue;
               // The offset direction runs along the vertical line and is picked using the frame's
               // top-to-bottom vector. The vertical's point lies half a unit from the crossing
               // along it, so z 10 becomes z 9.5 if that direction is straight down.
               var direction = line.Direction.PickVector(fv.BottomToTop.Negate());

               var intersectionP1   = p1.GetVector(intersectP);
               // A pair is added only when the vector from this end to the crossing points along
               // the frame's left-right axis in either sense.
               if (intersectionP1.IsVectorPointingToSide(fv.LeftToRight) || intersectionP1.IsVectorPointingToSide(fv.LeftToRight.Negate()))
               {
                  var fiVer = new FamilyInstanceAndPointOnInstance( vertical.SegmentBeam ,intersectP + direction * 0.5);
                  // If the horizontal element is not a FamilyInstance, the cast leaves Instance
                  // null.
                  var fiHor = new FamilyInstanceAndPointOnInstance(horizontal as FamilyInstance, p1);
                  res.Add(new System.Tuple<FamilyInstanceAndPointOnInstance, FamilyInstanceAndPointOnInstance>( fiHor, fiVer));
               }
               if (p2.GetVector( intersectP).IsVectorPointingToSide(fv.LeftToRight) || p2.GetVector( intersectP).IsVectorPointingToSide(fv.LeftToRight.Negate()))
               {
                  var fiVer = new FamilyInstanceAndPointOnInstance(vertical.SegmentBeam , intersectP + direction * 0.5);
                  var fiHor = new FamilyInstanceAndPointOnInstance(horizontal as FamilyInstance, p2);
                  res.Add(new System.Tuple<FamilyInstanceAndPointOnInstance, FamilyInstanceAndPointOnInstance>( fiHor,fiVer));
               }
            }
         }
         catch
         {
         }

         // Any exception thrown inside the loop is swallowed, so the list holds whatever pairs
         // were built before it.
         return res;
      }
   }
}
