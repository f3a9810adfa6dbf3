/*
 * Implements the cut precollector without reading geometry: whatever is stored in Cuts is handed
 * back, empty by default.
 */
using System.Collections.Generic;
using EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using EltaTo.GeometryAnalyzer.Models;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;

public class CutsPrecollectorEmpty :ICutsPrecollector
{
    public List<CutInfo> Cuts { get; set; } = new();
    public List<CutInfo> CollectPossibleCuts(IParsedElement parsedElement, List<FaceInfo> allFacesCur)
    {
        // Returns the stored list itself, so caller changes alter Cuts.
        return Cuts;
    }
}
