/*
 * List of mark parameter entries for one framing kind. It starts as an empty list rather than
 * null.
 */
using System.Collections.Generic;

namespace EltaTo.Revit.FramingExtensions4D.TrussRT.TrussMemberMark;

public class TrussMemberMarkGroup
{
    public List<TrussMarkParametersWithFramingLayer> MemberMarkParameters { get; set; } = new List<TrussMarkParametersWithFramingLayer>();
}
