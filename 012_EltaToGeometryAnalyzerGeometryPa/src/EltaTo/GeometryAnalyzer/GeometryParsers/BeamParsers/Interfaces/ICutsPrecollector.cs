using System.Collections.Generic;
using EltaTo.GeometryAnalyzer.Models;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    /// <summary>
    /// Gathers the cuts an element may have before they are parsed.
    /// </summary>
    public interface ICutsPrecollector
    {
        List<CutInfo> CollectPossibleCuts(IParsedElement parsedElement, List<FaceInfo> allFacesCur);
    }
}
