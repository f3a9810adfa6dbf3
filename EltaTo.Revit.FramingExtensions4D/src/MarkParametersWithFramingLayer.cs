using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D
{
    /// <summary>
    /// Default texts for one member type with the framing layer and the framing it belongs to,
    /// written as shared parameters onto model elements.
    /// </summary>
    public class MarkParametersWithFramingLayer : MarkParameters
    {
        public string FramingLayer { get; set; }

        public string Framing { get; set; }

        /// <summary>
        /// Writes the member texts and then the framing layer and the framing.
        /// </summary>
        public new void Apply(Element element, bool applyFmWoodGrade = false)
        {
            base.Apply(element, applyFmWoodGrade);
            FramingParameterUtils.SetParameterValue(element, "Framing Layer", FramingLayer);
            FramingParameterUtils.SetParameterValue(element, "Framing", Framing);
        }
    }
}
