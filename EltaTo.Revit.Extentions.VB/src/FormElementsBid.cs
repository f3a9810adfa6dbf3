/*
 * Declares FormElementsBid as a holder of three nested enums with no other members. In each enum
 * the first member has value zero, so a default or uninitialized value reads as ExitCodes.None,
 * ModificationModes.None or WorkMode.Normal. Values then count up by one in declaration order, so
 * inserting a member shifts every later number.
 */
using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.VB;

internal class FormElementsBid
{
    internal enum ExitCodes
    {
        None,
        AdjustView,
        PickElement,
        Configuration,
        AnalyseAreas,
        ChooseCategory,
        Changed,
        AnalyseQuantities,
        ConfigureGrouping,
        InsertComponents,
        RoomNumbering,
        SpaceNumbering,
        SetAreaName,
        SetAreaNumber,
        BackToEnergy,
        CalculateThermalLossParameters,
        Loading,
        ReplaceWindowWithWindow,
        ReplaceCurtWallWithWindow,
        ReplaceDoorWithDoor,
        ModifyWindowAssembly,
        ModifyDoorAssembly,
        AddWindowToCurtainWall,
        ResizeAssemblyByWindow,
        ResizeWindowByAssembly,
        DataInit,
        ExplodeWall
    }

    private enum ModificationModes
    {
        None,
        ChangeValues,
        ChangeMaterial,
        ChangeFamilyType,
        ChangeEnergyGroup
    }

    public enum WorkMode
    {
        Normal,
        FromAnalyseEnergy,
        ModifyEnergy
    }
}
