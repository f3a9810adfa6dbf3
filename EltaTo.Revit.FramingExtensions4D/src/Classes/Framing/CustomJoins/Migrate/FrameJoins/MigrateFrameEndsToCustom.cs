/*
 * Turns an obsolete frame end type, together with its rotatable connection settings, into a
 * CustomConnectionBase whose definition is an ordered list of join items.
 * GetCustomFromObsoleteManual first caches two types through InitTypes. It then handles a set of
 * special end types with early returns. Otherwise it appends items in a fixed order:
 * first-Y-direction non-rotated items, external metal items, X-direction rotated items from
 * ConvertRotated, and finally last-Y-direction items. The cached fields are shared state between
 * methods, so InitTypes must run before the ConvertNonRotated overload that falls back to
 * _nonRotatableType.
 */
using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Revit.FramingExtensions4D.FramingJoins;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.FrameJoins;

public class MigrateFrameEndsToCustom
{
    /// <summary>
    /// Both fields are overwritten by InitTypes at the start of each conversion: _nonRotatableType
    /// holds the connection config itself and _rotatedType holds its NonRotatableType property.
    /// </summary>
    private CommonTypeInfoBase _nonRotatableType;
    private CommonTypeInfoBase _rotatedType;

    public MigrateFrameEndsToCustom()
    {
    }

    /// <summary>
    /// A null connectionConfig throws here, before any item is built.
    /// </summary>
    private void InitTypes(RotatableConnectionBase connectionConfig)
    {
        _nonRotatableType = connectionConfig;
        _rotatedType = connectionConfig.NonRotatableType;
    }

    public CustomConnectionBase GetCustomFromObsoleteManual(FrameEndType obsoleteEndType,
        RotatableConnectionBase connectionConfig)
    {
        // This must come first because the items built below read the cached types.
        InitTypes(connectionConfig);

        var custom = new CustomConnectionBase();
        // The custom definition is named after the obsolete type's description.
        custom.Definition.ConfigurationName = OpeningHeaderTypeUtils.GetDescription(obsoleteEndType);

        // _2YSD1XEA becomes three items in this order: a plain non-rotated item, one rotated item
        // outside near the connected wall joined with the previous item, and a non-rotated item
        // spaced by SideStudOffset, also joined with the previous item. The early return keeps the
        // generic steps below from adding more.
        if (obsoleteEndType == FrameEndType._2YSD1XEA)
        {
            custom.Definition.Items.Add(ConvertNonRotated(connectionConfig, 1));
            var rotatedPart1 = CreateRotated(_rotatedType);
            rotatedPart1.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.OutsideNearConnectedWall;
            rotatedPart1.JoinItemDefinition.Count = 1;
            rotatedPart1.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;
            custom.Definition.Items.Add(rotatedPart1);
            var addNonRotatedSide = ConvertNonRotated(connectionConfig, 1, _nonRotatableType);
            addNonRotatedSide.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;
            addNonRotatedSide.JoinItemDefinition.Spacing = connectionConfig.SideStudOffset;
            custom.Definition.Items.Add(addNonRotatedSide);
            return custom;
        }

        var countInYDirectionFirstSided = FrameSide.Undefined;
        // A sided first count of 2, 3 or 4, or a first virtual beam, selects the sided branch.
        // That branch either returns early or falls through to the generic steps below.
        var countInYDirectionFirst =
            FrameEndTypeUtils.GetCountInYDirectionFirstSided(obsoleteEndType, out countInYDirectionFirstSided);
        var isFirstVirtualBeam = FrameEndTypeUtils.IsFirstVirtualBeam(obsoleteEndType);
        if (countInYDirectionFirst == 2 ||
            countInYDirectionFirst == 3 ||
            countInYDirectionFirst == 4 ||
            isFirstVirtualBeam)
        {
            // Both offsets are read up front because connectionOffset may be zeroed further down.
            var connectionOffset = connectionConfig.SideStudOffset;
            var connectionOffset2 = connectionConfig.SideStudOffsetSecond;

            // _1YSD0X gives a single non-rotated item whose spacing is SideStudOffset.
            if (obsoleteEndType == FrameEndType._1YSD0X)
            {
                var oneWithOffset = ConvertNonRotated(connectionConfig, 1, _nonRotatableType);
                oneWithOffset.JoinItemDefinition.Spacing = connectionOffset;
                custom.Definition.Items.Add(oneWithOffset);
                return custom;
            }

            custom.Definition.Items.Add(ConvertNonRotated(connectionConfig, 1));
            // Metal types add a second item at InternalSide2, with both the item and its type
            // rotated 180. _2YS1YEMetal also adds a third item at ExternalSide2. All of these
            // return early.
            if (obsoleteEndType == FrameEndType._2YS1YEMetal || obsoleteEndType == FrameEndType._2YS0YMetal)
            {
                var side2Rotated = ConvertNonRotated(connectionConfig, 1, _nonRotatableType);
                side2Rotated.JoinItemDefinition.Position = JoinItemPossition.InternalSide2;
                side2Rotated.JoinItemDefinition.Rotate180 = true;
                side2Rotated.TypeDefinition.Rotate180 = true;
                custom.Definition.Items.Add(side2Rotated);

                if (obsoleteEndType == FrameEndType._2YS1YEMetal)
                {
                    var side2RotatedExternal = ConvertNonRotated(connectionConfig, 1, _nonRotatableType);
                    side2RotatedExternal.JoinItemDefinition.Position = JoinItemPossition.ExternalSide2;
                    custom.Definition.Items.Add(side2RotatedExternal);
                }

                return custom;
            }

            // Spacing is kept only for side-to-side offset types. For example, with SideStudOffset
            // 50 on any other type, the second item gets spacing 0.
            if (!FrameEndTypeUtils.IsSideToSideStudOffset(obsoleteEndType)) connectionOffset = 0;

            var typeToNextNonRotated = _nonRotatableType;
            // The second item uses the cached _rotatedType when IsSecondYOtherType holds, and the
            // non-rotatable type otherwise.
            if (FrameEndTypeUtils.IsSecondYOtherType(obsoleteEndType)) typeToNextNonRotated = _rotatedType;

            var count = 1;
            // With the leading item's count of 1, a count of 2 here makes these two items total 3.
            if (obsoleteEndType == FrameEndType._3YSD0X || obsoleteEndType == FrameEndType._4YSDD0X)
                count = 2;

            var nonRotated = ConvertNonRotated(connectionConfig, count, typeToNextNonRotated);
            nonRotated.JoinItemDefinition.Spacing = connectionOffset;
            custom.Definition.Items.Add(nonRotated);

            // A trailing item spaced by SideStudOffsetSecond follows, so the item counts run 1,
            // count, 1.
            if (countInYDirectionFirst == 4 || obsoleteEndType == FrameEndType._3YSDD0X)
            {
                var nonRotated3 = ConvertNonRotated(connectionConfig, 1);
                nonRotated3.JoinItemDefinition.Spacing = connectionOffset2;
                custom.Definition.Items.Add(nonRotated3);
            }
        }

        // A sided count below 1 means no sided split, so the plain first count is used instead.
        // When that count is 0, nothing is added.
        if (countInYDirectionFirst < 1)
        {
            var yNormal = FrameEndTypeUtils.GetCountInYDirectionFirst(obsoleteEndType);
            if (yNormal > 0) custom.Definition.Items.Add(ConvertNonRotated(connectionConfig, yNormal));
        }

        var countInYDirectionFirstExternalType = FrameSide.Undefined;
        var countInYDirectionFirstExternal =
            FrameEndTypeUtils.GetCountInYDirectionFirstExternal(obsoleteEndType,
                out countInYDirectionFirstExternalType);

        // Only the two metal types are handled here. Each places one non-rotatable item on side 2
        // and returns, skipping the X and last-Y steps.
        if (countInYDirectionFirstExternal > 0)
        {
            if (obsoleteEndType == FrameEndType._1Y1YEMetal)
            {
                var rotated = ConvertNonRotated(connectionConfig, 1, _nonRotatableType);
                rotated.JoinItemDefinition.Position = JoinItemPossition.ExternalSide2;
                custom.Definition.Items.Add(rotated);
                return custom;
            }

            if (obsoleteEndType == FrameEndType._1Y1YECMetal)
            {
                var rotated2 = ConvertNonRotated(connectionConfig, 1, _nonRotatableType);
                rotated2.JoinItemDefinition.Position = JoinItemPossition.CenterSide2;
                custom.Definition.Items.Add(rotated2);
                return custom;
            }
        }

        // The out parameter gives the side that ConvertRotated maps to rotated positions, and the
        // rotated items use the cached _rotatedType.
        var countInXDirectionFirst =
            FrameEndTypeUtils.GetCountAndSindeInXDirection(obsoleteEndType, out var countSide);
        if (countInXDirectionFirst > 0)
            custom.Definition.Items.AddRange(ConvertRotated(countInXDirectionFirst, countSide, _rotatedType));

        // Last-Y items are appended after any rotated items, keeping that order in the list.
        var countInYDirectionLast = FrameEndTypeUtils.GetCountInYDirectionLast(obsoleteEndType);
        if (countInYDirectionLast > 0) custom.Definition.Items.Add(ConvertNonRotated(connectionConfig, countInYDirectionLast));

        // The definition is never returned empty: a single non-rotated item with count 0 stands in
        // when no other step added anything.
        if (custom.Definition.Items.Count == 0) custom.Definition.Items.Add(ConvertNonRotated(connectionConfig, 0));

        return custom;
    }

    /// <summary>
    /// Uses the cached _nonRotatableType, so it is only valid after InitTypes has run.
    /// </summary>
    private CustomJoinItemWithType ConvertNonRotated(RotatableConnectionBase connectionConfig, int yNormal)
    {
        return ConvertNonRotated(connectionConfig, yNormal, _nonRotatableType);
    }

    /// <summary>
    /// Rotate180 and DepthByLayer (from UseCoreData) come from the given type, while the
    /// build-in-place flags come from connectionConfig. The type is wrapped in a
    /// SerializedTypeByDepth.
    /// </summary>
    private CustomJoinItemWithType ConvertNonRotated(RotatableConnectionBase connectionConfig, int yNormal,
        CommonTypeInfoBase type)
    {
        var nonRotatedItem = CreateStandart();
        nonRotatedItem.JoinItemDefinition.Count = yNormal;
        nonRotatedItem.JoinItemDefinition.Rotate180 = type.Rotate180;
        nonRotatedItem.JoinItemDefinition.BuildInPlaceSettings.BuildInPlace = connectionConfig.BuildInPlace;
        nonRotatedItem.JoinItemDefinition.BuildInPlaceSettings.LinkToConnectedWall = connectionConfig.LinkToWall;
        nonRotatedItem.JoinItemDefinition.DepthByLayer = type.UseCoreData;
        nonRotatedItem.TypeDefinition = new SerializedTypeByDepth(type);
        return nonRotatedItem;
    }

    /// <summary>
    /// The nested initializer sets properties on the JoinItemDefinition instance the item already
    /// holds rather than creating a new one. Count is left for callers to set.
    /// </summary>
    private static CustomJoinItemWithType CreateRotated(CommonTypeInfoBase type)
    {
        return new CustomJoinItemWithType
        {
            JoinItemDefinition =
            {
                Position = JoinItemPossition.Standart,
                Rotate90 = true,
                Rotate180 = type.Rotate180
            },
            TypeDefinition = new SerializedTypeByDepth(type)
        };
    }

    /// <summary>
    /// Maps a side to rotated items. Every side except Sided yields one item carrying the whole
    /// count, and a side not listed in the switch yields an empty list. Sided yields one item per
    /// count, each with count 1: the first is Internal and the rest are External, joined with the
    /// previous item. For example, a count of 3 gives Internal, External, External.
    /// </summary>
    private static List<CustomJoinItemWithType> ConvertRotated(int countInXDirectionFirst, FrameSide side,
        CommonTypeInfoBase type)
    {
        var outList = new List<CustomJoinItemWithType>();

        if (countInXDirectionFirst > 0)
            switch (side)
            {
                case FrameSide.Left:
                    var leftMigrate = CreateRotated(type);
                    leftMigrate.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Internal;
                    leftMigrate.JoinItemDefinition.Count = countInXDirectionFirst;
                    outList.Add(leftMigrate);
                    break;
                case FrameSide.Right:
                    var rightMigrate = CreateRotated(type);
                    rightMigrate.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.External;
                    // For external placement, Rotate180 follows IsSteelTool and overrides the
                    // type's own Rotate180.
                    rightMigrate.JoinItemDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();
                    rightMigrate.JoinItemDefinition.Count = countInXDirectionFirst;
                    outList.Add(rightMigrate);
                    break;
                case FrameSide.Center:
                    var centerMigrate = CreateRotated(type);
                    centerMigrate.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Center;
                    centerMigrate.JoinItemDefinition.Count = countInXDirectionFirst;
                    outList.Add(centerMigrate);
                    break;
                case FrameSide.Sided:
                    for (var i = 0; i < countInXDirectionFirst; i++)
                        if (i == 0)
                        {
                            var sidedPart1 = CreateRotated(type);
                            sidedPart1.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Internal;
                            sidedPart1.JoinItemDefinition.Count = 1;
                            outList.Add(sidedPart1);
                        }
                        else
                        {
                            var sidedPart2 = CreateRotated(type);
                            sidedPart2.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.External;
                            sidedPart2.JoinItemDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();
                            sidedPart2.JoinItemDefinition.Count = 1;
                            sidedPart2.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;
                            outList.Add(sidedPart2);
                        }

                    break;
                case FrameSide.Automatic:
                    var automaticMigrate = CreateRotated(type);
                    automaticMigrate.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;
                    automaticMigrate.JoinItemDefinition.Count = countInXDirectionFirst;
                    outList.Add(automaticMigrate);
                    break;
                case FrameSide.ExternalAutomatic:
                    var externalAutomaticMigrate = CreateRotated(type);
                    externalAutomaticMigrate.JoinItemDefinition.RotatedPosition =
                        JoinItemRotatedPositionType.OutsideNearConnectedWall;
                    externalAutomaticMigrate.JoinItemDefinition.Count = countInXDirectionFirst;
                    externalAutomaticMigrate.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;

                    outList.Add(externalAutomaticMigrate);
                    break;
                // Uses an automatic rotated position but places the item at CenterSide2.
                case FrameSide.AutomaticSideAndExternalHorizontalCenter:

                    var centerExtAutomaticMigrate = CreateRotated(type);
                    centerExtAutomaticMigrate.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;
                    centerExtAutomaticMigrate.JoinItemDefinition.Position = JoinItemPossition.CenterSide2;
                    centerExtAutomaticMigrate.JoinItemDefinition.Count = countInXDirectionFirst;
                    centerExtAutomaticMigrate.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;
                    outList.Add(centerExtAutomaticMigrate);
                    break;
            }

        return outList;
    }

    /// <summary>
    /// Gives a standard, unrotated item with no TypeDefinition. ConvertNonRotated fills that in.
    /// </summary>
    private static CustomJoinItemWithType CreateStandart()
    {
        return new CustomJoinItemWithType
        {
            JoinItemDefinition =
            {
                Position = JoinItemPossition.Standart,
                Rotate90 = false,
                RotatedPosition = JoinItemRotatedPositionType.Center
            }
        };
    }
}
