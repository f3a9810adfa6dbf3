/*
 * Switches shared framing globals into roof mode: SetSetStaticFields sets the host type and two
 * rotation flags, then passes the component's FramingType parameter to the shared framing setup.
 * UnSetStaticFields undoes the shared setup and flips both flags back.
 */
using EltaTo.Revit.FramingExtensions4D;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.RoofPlus;

internal class RoofToolIdentity
{
    public static void SetSetStaticFields(Document doc)
    {
        GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.Roof;
        BeamCreator.SetRotate180ParameterFromCustomJoins = true;
        GLOBAL_SETTINGS.ROTATE180_BY_WALL_DRAW_DIRECTION = false;

        // Any exception, including one from a null Component, is swallowed, leaving the three
        // assignments above in effect without the shared setup.
        try
        {
            string framingType = CurrentComponent.Component!.Parameters.GetValue(("FramingType"));
            FramingExtensions4D.Classes.StartUp.FramingToolIdentity.SetStaticFields(doc, framingType);
        }
        catch
        {
        }
    }

    public static void UnSetStaticFields()
    {
        FramingExtensions4D.Classes.StartUp.FramingToolIdentity.UnSetStaticFields();
        BeamCreator.SetRotate180ParameterFromCustomJoins = false;
        GLOBAL_SETTINGS.ROTATE180_BY_WALL_DRAW_DIRECTION = true;
    }
}
