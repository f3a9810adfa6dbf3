using EltaTo.GeometryAnalyzer.ValueObjects;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
    /// <summary>
    /// A part as its analysis reads it: its outline with the directions it lies in.
    /// </summary>
    public class PartAnalysisInfo
    {
        public ProfileByVectors ProfileModel { get; set; }
    }
}
