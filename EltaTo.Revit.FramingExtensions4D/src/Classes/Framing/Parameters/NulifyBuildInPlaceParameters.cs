/*
 * Keeps a wall frame and document so it can list that frame's beams of nine stud types, covering
 * vertical, ridge, cripple and trimmer studs plus top cover and bottom pad, through
 * TotalFrame.GetBeams.
 */
using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using Autodesk.Revit.DB;
namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Parameters
{
    public class NulifyBuildInPlaceParameters
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;
        public NulifyBuildInPlaceParameters(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }
        public void SetBuildInPlaceToFalse()
        {
        }
        /// <summary>
        /// The returned family instances are whatever TotalFrame.GetBeams finds in the document for
        /// the listed stud types at call time.
        /// </summary>
        private List<FamilyInstance> GetBeamsToNulify()
        {
            return _frame.GetBeams(_doc, new List<StudType>
            {
                StudType.VerticalStud,
                StudType.RidgeStud,
                StudType.TopCover,
                StudType.BottomPad,
                StudType.TopCrippleStud,
                StudType.TopCrippleRidgeStud,
                StudType.BottomCripleStud,
                StudType.BottomTrimmerStud,
                StudType.TopTrimmerStud

            });
        }
    }
}
