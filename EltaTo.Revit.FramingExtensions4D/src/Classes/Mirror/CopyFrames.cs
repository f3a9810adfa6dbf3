using System.Collections.Generic;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mirror
{
    /// <summary>
    /// Entry point for copying the selected framed hosts with their frames, the copy version of
    /// mirroring them.
    /// </summary>
    public static class CopyFrames
    {
        /// <summary>
        /// The selected framed hosts (or the hosts of the selected members) are copied with their
        /// frames along the level line the user picks, from its start to its end; Cancelled when
        /// no framed host or no line is picked.
        /// </summary>
        public static Result PromptToCopyFrame(UIDocument uiDoc)
        {
            List<WallAndFrames> hosts = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc);
            if (hosts.Count == 0)
            {
                return Result.Cancelled;
            }

            uiDoc.ClearSelection();
            Line line = uiDoc.PromptUserToSelectInModel(ObjectType.Element, new LineBasedOnPlaneSelectionFilter(XYZ.BasisZ),
                Localization.GetString("globalMessgeSelectCopyVector", "Select the line to copy along"), true)?.GetLocationCurveLine();
            if (line == null)
            {
                return Result.Cancelled;
            }

            new MirrorFramesManager(uiDoc.Document).CopyFrames(hosts, line.GetEndPoint(1) - line.GetEndPoint(0));
            return Result.Succeeded;
        }
    }
}
