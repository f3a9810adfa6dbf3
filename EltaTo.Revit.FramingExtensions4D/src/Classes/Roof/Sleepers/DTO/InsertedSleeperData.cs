/*
 * Carries one placed sleeper with its host face model, layout curve and sequence number, for
 * parameter and persistence providers.
 */
using EltaTo.BimCore.Models.Parameters;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.SplitExtentions.Models;
using Autodesk.Revit.DB;
using EltaTo.Geometry;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Sleepers.DTO;

public class InsertedSleeperData
{
    public FamilyInstance Sleeper { get; set; }

    /// <summary>
    /// Falls back to CurveDrivenStructural when the instance, its symbol or its family is missing.
    /// </summary>
    public FamilyPlacementType PlacementType => Sleeper?.Symbol?.Family?.FamilyPlacementType ?? FamilyPlacementType.CurveDrivenStructural;

    public HostSplitM HostModel { get; set; }

    public int SleeperIndex { get; set; } = 1;

    public Curve LC { get; set; }
}
