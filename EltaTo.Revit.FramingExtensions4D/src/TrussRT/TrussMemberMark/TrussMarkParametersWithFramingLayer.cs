/*
 * Mark parameters tied to a truss member type. DisplayName gives that type's caption and is left
 * out of XML serialization.
 */
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.TrussRT.TrussMemberMark;

public class TrussMarkParametersWithFramingLayer : MarkParametersWithFramingLayer
{
    public TrussMemberType TrussMember { get; set; }

    [XmlIgnore]
    public string DisplayName
    {
        get { return TrussMember.GetCaption(); }
    }
}
