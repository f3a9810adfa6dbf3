/*
 * Holds the V connection settings and returns the one that applies to a join type, with the same
 * layout as the L variant but exposing LOuter and LInner as public fields. V and VI choose from
 * LOuter and LInner for the connected wall. VFI and VFE return free-end objects created lazily,
 * and every other join type returns null.
 */
using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.V;

public class VConnectionConfigurations
{
    public VConnectionConfiguration LOuter;
    public VConnectionConfiguration LInner;
    private RotatableConnectionBase _vConnectionConfigFreeInner;
    private RotatableConnectionBase _vConnectionConfigFreeOuter;

    /// <summary>
    /// Both free-end properties, the inner one included, are seeded from LOuter's PickConfig result
    /// on first read; LInner is not used.
    /// </summary>
    public RotatableConnectionBase VConnectionConfigFreeInner
    {
        get
        {
            _vConnectionConfigFreeInner ??= new RotatableConnectionBase(LOuter.PickConfig());
            return _vConnectionConfigFreeInner;
        }
        set => _vConnectionConfigFreeInner = value;
    }

    public RotatableConnectionBase VConnectionConfigFreeOuter
    {
        get
        {
            _vConnectionConfigFreeOuter ??= new RotatableConnectionBase(LOuter.PickConfig());
            return _vConnectionConfigFreeOuter;
        }
        set => _vConnectionConfigFreeOuter = value;
    }

    public VConnectionConfigurations()
    {
    }

    public RotatableConnectionBase GetVConnectionConfig(WallJoinType freeJoinType, Wall? connectedWall)
    {
        switch (freeJoinType)
        {
            case WallJoinType.V:
                return LOuter.PickConfig(connectedWall);
            case WallJoinType.VI:
                return LInner.PickConfig(connectedWall);
            case WallJoinType.VFI:
                return VConnectionConfigFreeInner;
            case WallJoinType.VFE:
                return VConnectionConfigFreeOuter;
            case WallJoinType.None:
            case WallJoinType.L:
            case WallJoinType.LI:
            case WallJoinType.FLI:
            case WallJoinType.FLE:
            case WallJoinType.T_EL:
            case WallJoinType.T_IL:
            case WallJoinType.T_EF:
            case WallJoinType.T_IF:
            case WallJoinType.VNone:
            case WallJoinType.XNone:
            case WallJoinType.XL:
            case WallJoinType.XLI:
            case WallJoinType.FX:
            case WallJoinType.Standard:
            default:
                return null;
        }
    }

    /// <summary>
    /// Unlike the property getters, this reads the backing fields, so a free-end entry that was
    /// never read or assigned is added as null.
    /// </summary>
    public List<RotatableConnectionBase> GetAllConfigurations()
    {
        var result = LOuter.GetAllConfigurations();
        result.AddRange(LInner.GetAllConfigurations());
        result.Add(_vConnectionConfigFreeInner);
        result.Add(_vConnectionConfigFreeOuter);

        return result;
    }
}
