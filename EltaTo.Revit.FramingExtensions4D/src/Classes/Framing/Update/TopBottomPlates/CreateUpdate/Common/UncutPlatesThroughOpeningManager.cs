/*
 * Declares a class with no members and no behaviour.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
public class UncutPlatesThroughOpeningManager
{
}
