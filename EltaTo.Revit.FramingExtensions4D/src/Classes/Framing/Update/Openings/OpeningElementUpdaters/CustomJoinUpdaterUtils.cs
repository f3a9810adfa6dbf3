/*
 * Copies per-item settings of a custom connection onto placed beams. The four public overloads
 * take different segment kinds. Each gets the segment's beams, or null for a null segment, and
 * passes them to one private method. That method matches beams to join items and writes their
 * build-in-place, link-to-connected-wall and other item settings. SetRowParameter writes row and
 * one-based group numbers.
 */
using System.Collections.Generic; 
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{

    public static  class CustomJoinUpdaterUtils
    {
        public static void SetBuildInPlaceParameter(FrameOpeningSegment segment, Document doc, CustomConnectionBase customConnection)
        {
            SetBuildInPlaceParameter(segment?.GetAllBeams(doc), customConnection);
        }

        public static void SetBuildInPlaceParameter(VerticalFrameSegment segment, Document doc, CustomConnectionBase customConnection)
        {
            SetBuildInPlaceParameter(segment?.GetAllBeams(doc), customConnection);
        }

        public static void SetBuildInPlaceParameter(HorizontalFrameSegment segment,Document doc, CustomConnectionBase customConnection)
        {
            SetBuildInPlaceParameter(segment?.GetAllBeams(doc), customConnection);
        }

        public static void SetBuildInPlaceParameter(FrameSegment segment,Document doc, CustomConnectionBase customConnection)
        {
            SetBuildInPlaceParameter(segment?.GetAllBeams(doc), customConnection);
        }

        /// <summary>
        /// Dictionary keys are positions in the beams list, and each matched beam gets its item's
        /// settings. An exception ends the loop silently, so beams processed before it keep their
        /// new values.
        /// </summary>
        private static void SetBuildInPlaceParameter(List<FamilyInstance> beams, CustomConnectionBase customConnection)
        {
            try
            {
                Dictionary<int, ItemInJoinVm> dic =
                    CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(beams, customConnection);
                foreach (KeyValuePair<int, ItemInJoinVm> binedCase in dic)
                {
                    BeamCreator.SetBuildInPlace(beams[binedCase.Key], binedCase.Value.BuildInPlaceSettings.BuildInPlace);
                    BeamCreator.SetLinkToConnectedWall(beams[binedCase.Key], binedCase.Value.BuildInPlaceSettings.LinkToConnectedWall);
                    binedCase.Value.BuildInPlaceSettings.SetTo(beams[binedCase.Key]);
                }
            }
            catch 
            {
            }
        }



        /// <summary>
        /// Does nothing unless both the beam and the item are given. The group number is stored as
        /// GroupIndex + 1, so group 0 is written as 1.
        /// </summary>
        public static void SetRowParameter(Element beam, CustomJoinItemAnalyzed item)
        {
            if (beam != null && item != null)
            {
                BeamCreator.SetRowNumber(beam, item.IndexInGroup);
                BeamCreator.SetGroupNumber(beam, item.GroupIndex + 1);
            }
        }
    }
}
