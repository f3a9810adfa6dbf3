/*
 * Converts an obsolete T-join enum value into a CustomConnectionBase whose definition holds a list
 * of join items, each pairing placement settings with a serialized type built from a
 * RotatableConnectionBase configuration. GetCustomFromObsoleteManual first caches two types from
 * the configuration in instance fields. It then tests the enum value branch by branch, builds
 * upright items with ConvertNonRotated and ninety-degree items with CreateRotated, and adjusts
 * their position, rotation, alignment and spacing before adding them in a fixed order.
 * ConvertRotated expands a count and a FrameSide into a list of rotated items, and CreateStandard
 * supplies the shared upright defaults.
 */
using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.FrameJoins
{
    public class MigrateTJoinsToCustom
    {
        /// <summary>
        /// Set by InitTypes to the configuration object itself; the two-argument ConvertNonRotated
        /// reads it as the type for upright items.
        /// </summary>
        private CommonTypeInfoBase _nonRotatableType;
        /// <summary>
        /// Set by InitTypes to the configuration's NonRotatableType property and passed to
        /// CreateRotated for every rotated item in GetCustomFromObsoleteManual.
        /// </summary>
        private CommonTypeInfoBase _rotatedType;

        /// <summary>
        /// Overwrites both cached type fields on every call, so it must run before any helper that
        /// reads them; the public entry point calls it first.
        /// </summary>
        private void InitTypes(RotatableConnectionBase connectionConfig)
        {
            _nonRotatableType = connectionConfig;
            _rotatedType = connectionConfig.NonRotatableType;
        }


        /// <summary>
        /// Returns a new connection for every call; unmatched enum values fall through to a single
        /// upright item with a count of zero. Every ConvertNonRotated call inside a branch passes a
        /// count of 1, so each upright item stands for one member. Because the cached fields are
        /// reassigned on each call, later calls on the same instance use the latest configuration.
        /// </summary>
        public CustomConnectionBase GetCustomFromObsoleteManual(FramingJoins.JoinTypes.TJoinType obsoleteEndType, RotatableConnectionBase connectionConfig)
        {
            InitTypes(connectionConfig);
            var connection = new CustomConnectionBase();
            // Every occurrence of the substring "Metal" is removed from the enum description, so a
            // value and its Metal twin produce the same configuration name.
            connection.Definition.ConfigurationName = OpeningHeaderTypeUtils.GetDescription(obsoleteEndType).Replace("Metal", "");
            if (obsoleteEndType == FramingJoins.JoinTypes.TJoinType.T1YC0X0Z)
            {
                // A single upright item placed at the center, with no rotated member.
                var nonRotated = ConvertNonRotated(connectionConfig, 1);
                nonRotated.JoinItemDefinition.Position = JoinItemPossition.Center;
                connection.Definition.Items.Add(nonRotated);
                return connection;
            }
            if (obsoleteEndType == FramingJoins.JoinTypes.TJoinType.T0Y1XSA)
            {
                // A single rotated item at the center, with its rotated position left to
                // Automatic.
                var rotated = CreateRotated(_rotatedType);
                rotated.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;
                rotated.JoinItemDefinition.Position = JoinItemPossition.Center;
                connection.Definition.Items.Add(rotated);
                return connection;
            }
            if (obsoleteEndType == FramingJoins.JoinTypes.TJoinType.T2YAT1XSA)
            {
                // Three items: upright, rotated and upright. The list order matches the alignment
                // marks, with the first item set to AttachToNext and the last to AttachToPrevious
                // around the rotated center item.
                var beforeRotated = ConvertNonRotated(connectionConfig, 1);
                beforeRotated.JoinItemDefinition.AllignType = JoinItemAllignType.AttachToNext;
                beforeRotated.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;
                var rotated = CreateRotated(_rotatedType);
                rotated.JoinItemDefinition.Position = JoinItemPossition.Center;
                rotated.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;
                var afterRotated = ConvertNonRotated(connectionConfig, 1);
                afterRotated.JoinItemDefinition.AllignType = JoinItemAllignType.AttachToPrevious;
                afterRotated.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;
                connection.Definition.Items.Add(beforeRotated);
                connection.Definition.Items.Add(rotated);
                connection.Definition.Items.Add(afterRotated);
                return connection;
            }
            if (obsoleteEndType == FramingJoins.JoinTypes.TJoinType.T1YEL1XSA)
            {
                var external1 = ConvertNonRotated(connectionConfig, 1);
                external1.JoinItemDefinition.Position = JoinItemPossition.ExternalSide1;
                external1.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;
                // The chained assignment sets both the item's DepthByLayer and the type
                // definition's IsDepthDefinedByExternalSources to false, replacing the UseCoreData
                // value that ConvertNonRotated copied.
                external1.JoinItemDefinition.DepthByLayer = external1.TypeDefinition.IsDepthDefinedByExternalSources = false;
                var rotated = CreateRotated(_rotatedType);
                rotated.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;

                // The upright item is on external side 1 and is added before the rotated item.
                connection.Definition.Items.Add(external1);
                connection.Definition.Items.Add(rotated);
                return connection;
            }
            if (obsoleteEndType == FramingJoins.JoinTypes.TJoinType.T1YER1XSA)
            {
                var external1 = ConvertNonRotated(connectionConfig, 1);
                // Mirror of the previous branch: the upright item goes to external side 2, and the
                // rotated item is added first and marked AttachToNext, so it precedes the item it
                // attaches to.
                external1.JoinItemDefinition.Position = JoinItemPossition.ExternalSide2;
                external1.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;
                external1.JoinItemDefinition.DepthByLayer = external1.TypeDefinition.IsDepthDefinedByExternalSources = false;

                var rotated = CreateRotated(_rotatedType);
                rotated.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;
                rotated.JoinItemDefinition.AllignType = JoinItemAllignType.AttachToNext;
                connection.Definition.Items.Add(rotated);
                connection.Definition.Items.Add(external1);

                return connection;
            }
            if (obsoleteEndType == FramingJoins.JoinTypes.TJoinType.T2YELR1XSA)
            {
                // Upright items on both external sides with depth-by-layer turned off, then one
                // rotated item at the center, giving three items in all.
                var nonRotated = ConvertNonRotated(connectionConfig, 1);
                nonRotated.JoinItemDefinition.Position = JoinItemPossition.ExternalSide1;
                nonRotated.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;
                nonRotated.JoinItemDefinition.DepthByLayer = nonRotated.TypeDefinition.IsDepthDefinedByExternalSources = false;
                var nonRotated2 = ConvertNonRotated(connectionConfig, 1);
                nonRotated2.JoinItemDefinition.Position = JoinItemPossition.ExternalSide2;
                nonRotated2.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;
                nonRotated2.JoinItemDefinition.DepthByLayer = nonRotated2.TypeDefinition.IsDepthDefinedByExternalSources = false;

                var rotated = CreateRotated(_rotatedType);
                rotated.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;
                rotated.JoinItemDefinition.Position = JoinItemPossition.Center;
                connection.Definition.Items.Add(nonRotated);
                connection.Definition.Items.Add(nonRotated2);
                connection.Definition.Items.Add(rotated);

                return connection;
            }
            // The plain and Metal variants share one layout: two upright items on the external
            // sides and a rotated center item.
            if (obsoleteEndType == FramingJoins.JoinTypes.TJoinType.T2YE1XSA || obsoleteEndType == FramingJoins.JoinTypes.TJoinType.T2YE1XSAMetal)
            {
                var external1 = ConvertNonRotated(connectionConfig, 1);
                external1.JoinItemDefinition.Position = JoinItemPossition.ExternalSide1;
                // The chained assignment sets Rotate180 on both the item and its type definition
                // to the steel-tool flag, overriding the value ConvertNonRotated copied from the
                // type; only external side 1 gets this change.
                external1.JoinItemDefinition.Rotate180 = external1.TypeDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();
                var external2 = ConvertNonRotated(connectionConfig, 1);
                external2.JoinItemDefinition.Position = JoinItemPossition.ExternalSide2;
                var rotated = CreateRotated(_rotatedType);
                rotated.JoinItemDefinition.Position = JoinItemPossition.Center;
                rotated.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;

                connection.Definition.Items.Add(external1);
                connection.Definition.Items.Add(external2);
                connection.Definition.Items.Add(rotated);
                return connection;
            }
            if (obsoleteEndType == FramingJoins.JoinTypes.TJoinType.T2YSDB1XSAMetal)
            {
                var external1 = ConvertNonRotated(connectionConfig, 1);
                external1.JoinItemDefinition.Position = JoinItemPossition.ExternalSide1;
                external1.JoinItemDefinition.Rotate180 = external1.TypeDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();
                // Both side items take their spacing from the configuration's SideStudOffset;
                // otherwise this layout matches the T2YE1XSA branch.
                external1.JoinItemDefinition.Spacing = connectionConfig.SideStudOffset;
                var external2 = ConvertNonRotated(connectionConfig, 1);
                external2.JoinItemDefinition.Position = JoinItemPossition.ExternalSide2;
                external2.JoinItemDefinition.Spacing = connectionConfig.SideStudOffset;
                var rotated = CreateRotated(_rotatedType);
                rotated.JoinItemDefinition.Position = JoinItemPossition.Center;
                rotated.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;

                connection.Definition.Items.Add(external1);
                connection.Definition.Items.Add(external2);
                connection.Definition.Items.Add(rotated);
                return connection;
            }
            if (obsoleteEndType == FramingJoins.JoinTypes.TJoinType.T1YELC1XSA0ZMetal)
            {
                var external1 = ConvertNonRotated(connectionConfig, 1);
                // The upright item uses CenterSide1 rather than an external side, and it is
                // flipped by the steel-tool flag.
                external1.JoinItemDefinition.Position = JoinItemPossition.CenterSide1;
                external1.JoinItemDefinition.Rotate180 = external1.TypeDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();
                var rotated = CreateRotated(_rotatedType);
                rotated.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;

                connection.Definition.Items.Add(external1);
                connection.Definition.Items.Add(rotated);
                return connection;
            }
            if (obsoleteEndType == FramingJoins.JoinTypes.TJoinType.T1YERC1XSA0ZMetal)
            {
                var external1 = ConvertNonRotated(connectionConfig, 1);
                // Mirror of the previous branch on CenterSide2. Here the rotated item is added
                // first with AttachToNext, and the upright item is not flipped.
                external1.JoinItemDefinition.Position = JoinItemPossition.CenterSide2;
                var rotated = CreateRotated(_rotatedType);
                rotated.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;
                rotated.JoinItemDefinition.AllignType = JoinItemAllignType.AttachToNext;

                connection.Definition.Items.Add(rotated);
                connection.Definition.Items.Add(external1);
                return connection;
            }
            if (obsoleteEndType == FramingJoins.JoinTypes.TJoinType.T2YSDB0XSAMetal)
            {
                // Same two spaced side items as T2YSDB1XSAMetal but without a rotated item.
                var external1 = ConvertNonRotated(connectionConfig, 1);
                external1.JoinItemDefinition.Position = JoinItemPossition.ExternalSide1;
                external1.JoinItemDefinition.Rotate180 = external1.TypeDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();
                external1.JoinItemDefinition.Spacing = connectionConfig.SideStudOffset;
                var external2 = ConvertNonRotated(connectionConfig, 1);
                external2.JoinItemDefinition.Position = JoinItemPossition.ExternalSide2;
                external2.JoinItemDefinition.Spacing = connectionConfig.SideStudOffset;

                connection.Definition.Items.Add(external1);
                connection.Definition.Items.Add(external2);
                return connection;
            }
            if (obsoleteEndType == FramingJoins.JoinTypes.TJoinType.T2YS0X0Z0Metal)
            {
                // Two upright items on the internal sides; only the second one, on internal side
                // 2, takes the steel-tool flag for Rotate180.
                var internal1 = ConvertNonRotated(connectionConfig, 1);
                internal1.JoinItemDefinition.Position = JoinItemPossition.InternalSide1;
                var internal2 = ConvertNonRotated(connectionConfig, 1);
                internal2.JoinItemDefinition.Position = JoinItemPossition.InternalSide2;
                internal2.JoinItemDefinition.Rotate180 = internal2.TypeDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();
                connection.Definition.Items.Add(internal1);
                connection.Definition.Items.Add(internal2);
                return connection;
            }
            // Two upright items on the external sides with no rotated item, shared by the plain
            // and Metal variants.
            if (obsoleteEndType == FramingJoins.JoinTypes.TJoinType.T2YE0X0Y0Z || obsoleteEndType == FramingJoins.JoinTypes.TJoinType.T2YE0X0Y0ZMetal)
            {
                var external1 = ConvertNonRotated(connectionConfig, 1);
                external1.JoinItemDefinition.Position = JoinItemPossition.ExternalSide1;
                external1.JoinItemDefinition.Rotate180 = external1.TypeDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();
                var external2 = ConvertNonRotated(connectionConfig, 1);
                external2.JoinItemDefinition.Position = JoinItemPossition.ExternalSide2;

                connection.Definition.Items.Add(external1);
                connection.Definition.Items.Add(external2);
                return connection;
            }
            if (obsoleteEndType == FramingJoins.JoinTypes.TJoinType.T2YEC0X0Y0ZMetal)
            {
                // Like the previous branch, but the two upright items use the center sides.
                var external1 = ConvertNonRotated(connectionConfig, 1);
                external1.JoinItemDefinition.Position = JoinItemPossition.CenterSide1;
                external1.JoinItemDefinition.Rotate180 = external1.TypeDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();
                var external2 = ConvertNonRotated(connectionConfig, 1);
                external2.JoinItemDefinition.Position = JoinItemPossition.CenterSide2;

                connection.Definition.Items.Add(external1);
                connection.Definition.Items.Add(external2);
                return connection;
            }
            // Fallback for any other enum value: one standard upright item whose count is 0.
            connection.Definition.Items.Add(ConvertNonRotated(connectionConfig, 0));
            return connection;
        }

        /// <summary>
        /// Uses the type cached by InitTypes, so it is only valid after InitTypes has run.
        /// </summary>
        private CustomJoinItemWithType ConvertNonRotated(RotatableConnectionBase connectionConfig, int yNormal)
        {
            return ConvertNonRotated(connectionConfig, yNormal, _nonRotatableType);
        }

        /// <summary>
        /// Build-in-place and wall-link settings come from connectionConfig, while Rotate180,
        /// depth-by-layer and the serialized type come from the type argument. yNormal becomes the
        /// item's count.
        /// </summary>
        private CustomJoinItemWithType ConvertNonRotated(RotatableConnectionBase connectionConfig, int yNormal, CommonTypeInfoBase type)
        {
            var nonRotated = CreateStandard();
            nonRotated.JoinItemDefinition.Count = yNormal;
            // Copied from the type here; several callers overwrite it afterwards with the
            // steel-tool flag.
            nonRotated.JoinItemDefinition.Rotate180 = type.Rotate180;

            nonRotated.JoinItemDefinition.BuildInPlaceSettings.BuildInPlace = connectionConfig.BuildInPlace;
            nonRotated.JoinItemDefinition.BuildInPlaceSettings.LinkToConnectedWall = connectionConfig.LinkToWall;

            nonRotated.JoinItemDefinition.DepthByLayer = type.UseCoreData;

            nonRotated.TypeDefinition = new Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes.SerializedTypeByDepth(type);
            return nonRotated;
        }

        /// <summary>
        /// Starts every rotated item at the Standart position with Rotate90 set and Rotate180
        /// copied from the type. Callers then set Position, RotatedPosition or alignment as needed.
        /// Unlike ConvertNonRotated, it sets no count and no build-in-place settings.
        /// </summary>
        private static CustomJoinItemWithType CreateRotated(CommonTypeInfoBase type)
        {
            return new CustomJoinItemWithType
            {
                JoinItemDefinition = { Position = JoinItemPossition.Standart, Rotate90 = true, Rotate180 = type.Rotate180 },
                TypeDefinition = new Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes.SerializedTypeByDepth(type)
            };
        }

        /// <summary>
        /// Returns an empty list when the count is zero or negative, or when the side matches none
        /// of the cases. Left, Right, Center and Automatic each produce one item carrying the whole
        /// count, with the rotated position Internal, External, Center or Automatic.
        /// </summary>
        private static List<CustomJoinItemWithType> ConvertRotated(int countInXDirectionFirst, FrameSide side, CommonTypeInfoBase type)
        {
            var joins = new List<CustomJoinItemWithType>();
            if (countInXDirectionFirst > 0)
            {
                switch (side)
                {
                    case FrameSide.Left:
                        {
                            var rotated = CreateRotated(type);
                            rotated.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Internal;
                            rotated.JoinItemDefinition.Count = countInXDirectionFirst;
                            joins.Add(rotated);
                        }
                        break;
                    case FrameSide.Right:
                        {
                            var rotated = CreateRotated(type);
                            rotated.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.External;
                            // For the Right side, Rotate180 is replaced by the steel-tool flag
                            // instead of the type's value.
                            rotated.JoinItemDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();
                            rotated.JoinItemDefinition.Count = countInXDirectionFirst;
                            joins.Add(rotated);
                        }
                        break;
                    case FrameSide.Center:
                        {
                            var rotated = CreateRotated(type);
                            rotated.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Center;
                            rotated.JoinItemDefinition.Count = countInXDirectionFirst;
                            joins.Add(rotated);
                        }
                        break;
                    // Sided splits the count into separate items of count 1. For example, a count
                    // of 3 gives Internal, then External, then External, and each External item is
                    // marked JoinWithPrevious.
                    case FrameSide.Sided:
                        {
                            for (var i = 0; i < countInXDirectionFirst; i++)
                            {
                                if (i == 0)
                                {
                                    var rotated = CreateRotated(type);
                                    rotated.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Internal;
                                    rotated.JoinItemDefinition.Count = 1;
                                    joins.Add(rotated);
                                }
                                else
                                {
                                    var rotated = CreateRotated(type);
                                    rotated.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.External;
                                    rotated.JoinItemDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();
                                    rotated.JoinItemDefinition.Count = 1;
                                    rotated.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;
                                    joins.Add(rotated);
                                }
                            }
                        }
                        break;
                    case FrameSide.Automatic:
                        {
                            var rotated = CreateRotated(type);
                            rotated.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;
                            rotated.JoinItemDefinition.Count = countInXDirectionFirst;
                            joins.Add(rotated);
                        }
                        break;
                }
            }
            return joins;
        }

        /// <summary>
        /// Leaves TypeDefinition unset; ConvertNonRotated assigns it right after calling this.
        /// </summary>
        public static CustomJoinItemWithType CreateStandard()
        {
            return new CustomJoinItemWithType
            {
                JoinItemDefinition = { Position = JoinItemPossition.Standart, Rotate90 = false, RotatedPosition = JoinItemRotatedPositionType.Center }
            };
        }
    }
}
