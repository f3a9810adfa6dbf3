/*
 * Groups the L connection settings: outer and inner configurations chosen by host type, plus two
 * free-end configurations, and resolves which one applies to a join type. On first read, each
 * free-end configuration is built from the PickConfig result of the matching host-type
 * configuration. LOuter and LInner must therefore be set before FLOuter or FLInner is read, unless
 * those were assigned directly.
 */
using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.L;

public class LConnectionConfigurations
{
    private RotatableConnectionBase _fLInner;
    private RotatableConnectionBase _fLOuter;

    public LConnectionConfiguration LOuter { get; set; }
    public LConnectionConfiguration LInner { get; set; }

    public RotatableConnectionBase FLInner
    {
        get
        {
            // The object is created once and cached, so later changes to LInner do not reach an
            // already created FLInner.
            _fLInner ??= new RotatableConnectionBase(LInner.PickConfig());
            return _fLInner;
        }
        set { _fLInner = value; }
    }

    public RotatableConnectionBase FLOuter
    {
        get
        {
            _fLOuter ??= new RotatableConnectionBase(LOuter.PickConfig());
            return _fLOuter;
        }
        set { _fLOuter = value; }
    }

    public LConnectionConfigurations()
    {
    }

    /// <summary>
    /// L and LI choose a configuration for the connected wall, which may be null; FLI and FLE
    /// return the cached free-end objects; any other join type returns null.
    /// </summary>
    public RotatableConnectionBase GetLConnectionConfig(WallJoinType freeJoinType, Wall? connectedWall)
    {
        switch (freeJoinType)
        {
            case WallJoinType.L:
                return LOuter.PickConfig(connectedWall);
            case WallJoinType.LI:
                return LInner.PickConfig(connectedWall);
            case WallJoinType.FLI:
                return FLInner;
            case WallJoinType.FLE:
                return FLOuter;
            default:
                return null;
        }
    }

    /// <summary>
    /// Reading FLOuter and FLInner here may create them, so the list ends with these two non-null
    /// entries, placed after the outer and inner lists.
    /// </summary>
    public List<RotatableConnectionBase> GetAllConfigurations()
    {
        var result = LOuter.GetAllConfigurations();
        result.AddRange(LInner.GetAllConfigurations());
        result.Add(FLOuter);
        result.Add(FLInner);

        return result;
    }
}
