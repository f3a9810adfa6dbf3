using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.InsertExtensions.Model.Base;

namespace EltaTo.Revit.InsertExtensions.Model.DTOs;

/// <summary>
/// The places found on one side of a host for a rule: every point found looking toward one face
/// direction, validated together.
/// </summary>
public class HostInsertInfo
{
    public HostInsertInfo(ElementHostBase host, SDRule rule, XYZ faceSearchingDirection)
    {
        Host = host;
        Rule = rule;
        FaceSearchingDirection = faceSearchingDirection;
    }

    public ElementHostBase Host { get; }
    public SDRule Rule { get; }
    public XYZ FaceSearchingDirection { get; }
    public List<InsertInfo> InsertInfos { get; } = new List<InsertInfo>();
}
