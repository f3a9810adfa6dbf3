/*
 * Collects framed hosts and their frames from the user's selection in the active document and
 * passes them to a mirroring manager. Control passes straight through: the selection manager
 * resolves picked studs or hosts into hosts with their frames, and a manager built on the same
 * document then mirrors that selection.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using EltaTo.CompoundStructureExtensions.Classes;
using Autodesk.Revit.UI.Selection;
using EltaTo.CompoundStructureExtensions.Utilities;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mirror
{
    /// <summary>
    /// Entry point for mirroring the frames on selected walls.
    /// </summary>
    public class MirrorFrames
    {
        /// <summary>
        /// Always reports success, whatever happens during the selection or the mirroring.
        /// </summary>
        public static Result PromptToMirrorFrame(UIDocument uiDoc)
        {
            var document = uiDoc.Document;
            var mirrorSelection =FramedHostObjectSelectionManager
                .GetHostsAndFramesFromStudOrHost(document, uiDoc, 
                       "", 
                       true, 
                       false, 
                       false,
                       false, 
                       false,
                       true,
                       null);
            // The manager is created for each call and bound to the document the selection was
            // read from, so both work on the same model.
            var manager = new MirrorFramesManager(document);
            manager.MirrorFrames(mirrorSelection);
            return Result.Succeeded;
        }
    }
}
