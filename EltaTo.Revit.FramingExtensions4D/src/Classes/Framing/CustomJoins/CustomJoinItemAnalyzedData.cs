using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    /// <summary>
    /// An analyzed item of a custom join together with where it starts, its centre and where it
    /// ends along the join, measured from the analysis origin.
    /// </summary>
    public class CustomJoinItemAnalyzedData : CustomJoinItemAnalyzed
    {
        public XYZ StartPoint { get; set; }

        public XYZ MidPoint { get; set; }

        public XYZ EndPoint { get; set; }
    }
}
