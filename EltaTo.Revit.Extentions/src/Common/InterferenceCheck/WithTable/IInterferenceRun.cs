/*
 * Contract for interference checks on one element, with the hits returned through a by-reference
 * list. Both methods take element-to-space and space-to-element id maps, and the sprinkler variant
 * also takes a default radius.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace EltaTo.Revit.Extentions.Common.InterferenceCheck.WithTable
{
    public interface IInterferenceRun
    {
        void RunInterferenceCheckForSelectedSprinkler(Autodesk.Revit.DB.Element element, ref List<Autodesk.Revit.DB.Element> intersectingElements, double defaultRadius, Dictionary<long, long> elementSpaceDictionary, Dictionary<long, List<Autodesk.Revit.DB.ElementId>> spaceElementsDictionary);
        void RunInterferenceCheckForElement(Autodesk.Revit.DB.Element element, ref List<Autodesk.Revit.DB.Element> intersectingElements, Dictionary<long, long> elementSpaceDictionary, Dictionary<long, List<Autodesk.Revit.DB.ElementId>> spaceElementsDictionary);
    }
}
