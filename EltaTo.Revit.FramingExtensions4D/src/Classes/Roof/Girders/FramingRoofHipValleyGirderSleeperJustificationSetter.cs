/*
 * Centres an inserted girder or sleeper beam by passing Origin z-justification to the shared beam
 * helper, then calls BeamUtils.DisallowJoins on the same element.
 */
using System.ComponentModel.Design.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders
{
    public class FramingRoofHipValleyGirderSleeperJustificationSetter
    {
        public static void SetCenterParameters(FamilyInstance element)
        {
            // Γιατί η δοκός Εισαγωγής είναι τοποθετημένη κεντρικά.
            EltaTo.Revit.FramingExtensions4D.Classes.Utils.BeamCreator.SetCenterParameters(element, ZJustification.Origin);
            ElementUtils.BeamUtils.DisallowJoins(element);
        }
    }
}
