/*
 * Gives a truss member type its caption by delegating to MultilangEnumerationConv. DisplayName on
 * the mark parameters uses it.
 */
using System.Xml.Serialization;
using EltaTo.Revit.FramingExtensions4D.Forms.MarkupExtensions;

namespace EltaTo.Revit.FramingExtensions4D.TrussRT.TrussMemberMark;

public static class TrussMemberTypeExtensions
{
    public static string GetCaption(this TrussMemberType enu)
    {
        return MultilangEnumerationConv.GetMultilanguageString(enu);
    }
}
