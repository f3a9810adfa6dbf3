using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Allign
{
    /// <summary>
    /// Gives the studs of a frame aligned with the main frame of its host the marks of the main
    /// frame's studs they stand against, so a stud and its aligned stud are told as one.
    /// </summary>
    public class CopyParametersFromAlignedFrame
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// A stud stands against a main stud when both stand at the same place along the frame.
        /// Nothing is copied for no main frame, or when the frame is the main frame itself.
        /// </summary>
        public void Copy(TotalFrame frame, TotalFrame mainFrame, Document doc)
        {
            if (frame == null || mainFrame == null || ReferenceEquals(frame, mainFrame))
            {
                return;
            }

            XYZ leftToRight = frame.CommonWallFrameInfo.FrameV.LeftToRight;
            var mainStuds = mainFrame.GetStudSegments()
                .Where(x => x?.ProfileCurve?.Curve != null)
                .Select(x => new { Position = x.ProfileCurve.GetStartPoint().DotProduct(leftToRight), Beam = x.GetAllBeams(doc).FirstOrDefault() })
                .Where(x => x.Beam != null)
                .ToList();
            foreach (VerticalFrameSegment stud in frame.GetStudSegments().Where(x => x?.ProfileCurve?.Curve != null))
            {
                double position = stud.ProfileCurve.GetStartPoint().DotProduct(leftToRight);
                FamilyInstance mainBeam = mainStuds.FirstOrDefault(x => System.Math.Abs(x.Position - position) < Tolerance)?.Beam;
                string mark = mainBeam?.get_Parameter(BuiltInParameter.ALL_MODEL_MARK)?.AsString();
                if (mark == null)
                {
                    continue;
                }

                foreach (FamilyInstance beam in stud.GetAllBeams(doc))
                {
                    beam.get_Parameter(BuiltInParameter.ALL_MODEL_MARK)?.Set(mark);
                }
            }
        }
    }
}
