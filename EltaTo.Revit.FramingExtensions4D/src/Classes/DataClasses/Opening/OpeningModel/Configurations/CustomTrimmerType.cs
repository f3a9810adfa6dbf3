/*
 * Holds the left and right trimmer connections of an opening and converts the legacy layered
 * trimmer settings into them. The migration constructor builds one connection per side, with one
 * join item for each layered type and each of its rows. Queries over both sides go through
 * GetAllItems, while the side-specific getters pick the left connection or the right one. When
 * IsSymetrical is set, GetCustomConnection returns the left connection for either side.
 */
using System.Linq;
using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations
{
    public class CustomTrimmerType
    {
        /// <summary>
        /// Both connections stay null until they are assigned through the properties.
        /// </summary>
        public CustomTrimmerType()
        {
        }

        /// <summary>
        /// Both sides come from the same legacy data, and the right side differs only in stud
        /// counts when unsymmetric trimmers are enabled. IsSymetrical is the inverse of that flag.
        /// </summary>
        public CustomTrimmerType(TrimmerLayeredTypes<SerializedTrimmerItem> trimmerLayeredTypes, bool isCenterRotated = false)
        {
            CustomTypeLeft = MigrateFromOldSettings(trimmerLayeredTypes, false);
            CustomTypeRight = MigrateFromOldSettings(trimmerLayeredTypes, true);
            IsSymetrical = !trimmerLayeredTypes.EnableUnsymetricLeftRightTrimmers;

            try
            {
                // Only the left side's items are rotated. If Types is empty, First throws, the
                // catch swallows it and no rotation is applied.
                if (isCenterRotated && trimmerLayeredTypes.Types.First().Rotate90)
                {
                    CustomTypeLeft.Definition.Items.ForEachExt(x=>x.JoinItemDefinition.Rotate90=true);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A layered type with RowCount up to 1 becomes a single item at its own position. Larger
        /// counts produce an external first row and an internal second row joined to the previous
        /// one, plus an internal third row when RowCount is above 2.
        /// </summary>
        CustomTrimmerConnection MigrateFromOldSettings(TrimmerLayeredTypes<SerializedTrimmerItem> trimmerLayeredTypes, bool isRight)
        {
            CustomTrimmerConnection ret = new CustomTrimmerConnection()
            {
                Definition = {ConfigurationName = CustomConnectionBase.EmptyConfigurationName},
                ExtendSillAndHeaderIfAvailable = trimmerLayeredTypes.ExtendSillAndHeaderIfAvailable,
                InsertAdditionalStudIfExtended = trimmerLayeredTypes.InsertAdditionalStudIfExtended,
                InsertSupportStudIfExtended = trimmerLayeredTypes.InsertSupportStudIfExtended
            };

            if (trimmerLayeredTypes != null)
            {
                foreach (var trimmerLayeredType in trimmerLayeredTypes.Types)
                {
                    if (trimmerLayeredType.RowCount <= 1)
                    {
                        int count = GetCount(trimmerLayeredTypes, isRight, trimmerLayeredType);

                        ret.Definition.Items.Add(CreateCustomJoinItem(trimmerLayeredType, count, trimmerLayeredType.TrimmerPosition));
                    }
                    else
                    {
                        int count = GetCount(trimmerLayeredTypes, isRight, trimmerLayeredType);

                        // For example, with RowCount 2, a position that passes the validity check
                        // and a different internal second-row position, the second row uses the
                        // internal position instead of repeating the first.
                        bool hasSecondRowWithDifferentTrimmerPossition =
                            trimmerLayeredType.RowCount > 1
                            && TrimmerTypeUtils.IsTrimmerTypeValidToAllowSillToHeaderHeaderToTop(trimmerLayeredType.TrimmerPosition)
                            && !(trimmerLayeredType.InternalSecondRowTrimmerPossition == trimmerLayeredType.TrimmerPosition);

                        // there situation rowCount is 3 and third row is same as first, so we do not need to create 3rd item
                        // but the 2nd row is different and we need to create the Item
                        bool hasShiftingInternalRowCount = trimmerLayeredType.RowCount == 3 &&
                                                           trimmerLayeredType.TrimmerPosition ==
                                                           TrimmerType.BottomFrameToTopFrame && trimmerLayeredType.InternalSecondRowTrimmerPossition == TrimmerType.BottomFrameToSill;

                        // first external row
                        var firstRowItem = CreateCustomJoinItem(trimmerLayeredType, count, trimmerLayeredType.TrimmerPosition);
                        firstRowItem.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.External;
                        ret.Definition.Items.Add(firstRowItem);

                        // second internal row
                        CustomJoinItemWithType secondRowItem = GetSecondOrThirdRowInternalCustomJoinItem(hasSecondRowWithDifferentTrimmerPossition, false, trimmerLayeredType, count);
                        secondRowItem.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;
                        ret.Definition.Items.Add(secondRowItem);

                        // Worked case: RowCount 3, BottomFrameToTopFrame and an internal
                        // BottomFrameToSill give a shifted third row at HeaderToTopFrame. If the
                        // validity check also passes, the second row sits at BottomFrameToSill.
                        if (trimmerLayeredType.RowCount > 2)
                        {
                            // third internal row
                            CustomJoinItemWithType thirdRowItem = GetSecondOrThirdRowInternalCustomJoinItem(hasSecondRowWithDifferentTrimmerPossition, hasShiftingInternalRowCount, trimmerLayeredType, count);
                            thirdRowItem.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;
                            ret.Definition.Items.Add(thirdRowItem);
                        }
                    }

                }
            }

            return ret;
        }

        /// <summary>
        /// For example, with StudCount 2, StudCountRight 1 and unsymmetric trimmers enabled, the
        /// right side gets 1 and the left side gets 2. A RowCount of 0 forces 0 on both sides.
        /// </summary>
        private static int GetCount(TrimmerLayeredTypes<SerializedTrimmerItem> trimmerLayeredTypes, bool isRight, SerializedTrimmerItem trimmerLayeredType)
        {
            int count = trimmerLayeredType.StudCount;
            // if is not symetrical, get count from right
            if ((trimmerLayeredTypes.EnableUnsymetricLeftRightTrimmers && isRight))
            {
                count = trimmerLayeredType.StudCountRight;
            }

            if (trimmerLayeredType.RowCount == 0)
            {
                // do not generate when count = 0 - because it should not be trimmer at all. Rowcount shouln't be 0, only in legacy family some old data are still there.
                count = 0;
            }

            return count;
        }

        /// <summary>
        /// The shift flag is checked before the differing-row flag, so a third row with the shift
        /// set always uses HeaderToTopFrame. Every item returned is marked Internal.
        /// </summary>
        private static CustomJoinItemWithType GetSecondOrThirdRowInternalCustomJoinItem(bool hasSecondRowWithDifferentTrimmerPossition, bool secondIsBottomToSillThirdIsHeaderToFrame, SerializedTrimmerItem trimmerLayeredType, int count)
        {

            CustomJoinItemWithType item;
            if (hasSecondRowWithDifferentTrimmerPossition == false && secondIsBottomToSillThirdIsHeaderToFrame == false)
            {
                item = CreateCustomJoinItem(trimmerLayeredType, count, trimmerLayeredType.TrimmerPosition);
            }
            else if (secondIsBottomToSillThirdIsHeaderToFrame == true)
            {
                item = CreateCustomJoinItem(trimmerLayeredType, count, TrimmerType.HeaderToTopFrame);
            }
            else
            {
                item = CreateCustomJoinItem(trimmerLayeredType, count, trimmerLayeredType.InternalSecondRowTrimmerPossition);
            }

            item.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Internal;

            return item;
        }

        public bool IsSymetrical { get; set; }

        public CustomTrimmerConnection CustomTypeLeft { get; set; }
        public CustomTrimmerConnection CustomTypeRight { get; set; }

        /// <summary>
        /// The outer item and its join definition each get their own SerializedTypeByDepth built
        /// from the same legacy item. Position is always Standart.
        /// </summary>
        static CustomJoinItemWithType CreateCustomJoinItem(SerializedTrimmerItem trimmerLayeredType, int count, TrimmerType trimmerPosition)
        {
            return new CustomJoinItemWithType
            {
                TypeDefinition = new SerializedTypeByDepth(trimmerLayeredType),
                JoinItemDefinition = new ItemInJoinVm
                {
                    Count = count,
                    Position = JoinItemPossition.Standart,
                    DepthByLayer = trimmerLayeredType.IsDepthDefinedByExternalSources,
                    Rotate180 = trimmerLayeredType.Rotate180,

                    TypeDefinition = new SerializedTypeByDepth(trimmerLayeredType),
                    TrimmerData = new TrimmerData
                    {
                        TrimmerType = trimmerPosition,
                    }
                }
            };
        }

        /// <summary>
        /// Left reads the left connection and any other side reads the right one. IsSymetrical is
        /// not consulted here.
        /// </summary>
        public bool IsExtendSillAndHeaderRequired(FrameSide side, StudType studType)
        {
            if (side == FrameSide.Left)
            {
                return CustomTypeLeft.GetExtend(studType);
            }

            return CustomTypeRight.GetExtend(studType);
        }

        public bool IsInsertSupportStudIfExtended(FrameSide side)
        {
            if (side == FrameSide.Left)
            {
                return CustomTypeLeft.InsertSupportStudIfExtended;
            }

            return CustomTypeRight.InsertSupportStudIfExtended;
        }

        public bool IsInsertAdditionalStudIfExtended(FrameSide side)
        {
            if (side == FrameSide.Left)
            {
                return CustomTypeLeft.InsertAdditionalStudIfExtended;
            }

            return CustomTypeRight.InsertAdditionalStudIfExtended;
        }

        /// <summary>
        /// Items missing a definition or trimmer data are skipped, and any exception yields false.
        /// </summary>
        public bool ContainsTrimmerPosition(TrimmerType trimmerPosition)
        {
            try
            {
                return GetAllItems().Where(item => item?.JoinItemDefinition?.TrimmerData != null).Any(item => item.JoinItemDefinition.TrimmerData.TrimmerType == trimmerPosition);
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Only items with a positive count are checked. All over an empty set is true, so the
        /// result is true when no item has a count.
        /// </summary>
        public bool ContainsOnlyTrimmerPosition(TrimmerType trimmerPosition)
        {
            try
            {
                return GetAllItems().Where(item => item?.JoinItemDefinition?.TrimmerData != null && item.JoinItemDefinition.Count > 0).All(item => item.JoinItemDefinition.TrimmerData.TrimmerType == trimmerPosition);
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Concatenation is lazy: the left items, then the right ones, are enumerated only when the
        /// caller iterates.
        /// </summary>
        private System.Collections.Generic.IEnumerable<CustomJoinItemWithType> GetAllItems()
        {
            System.Collections.Generic.IEnumerable<CustomJoinItemWithType> ret = new System.Collections.Generic.List<CustomJoinItemWithType>();

            if (CustomTypeLeft?.Definition?.Items?.Any() == true)
            {
                ret = ret.Concat(CustomTypeLeft.Definition.Items);
            }

            if (CustomTypeRight?.Definition?.Items?.Any() == true)
            {
                ret = ret.Concat(CustomTypeRight.Definition.Items);
            }

            return ret;
        }

        /// <summary>
        /// A null side is skipped.
        /// </summary>
        public void NulifyBeamCount()
        {
            CustomTypeLeft?.NullifyBeamCount();
            CustomTypeRight?.NullifyBeamCount();
        }

        /// <summary>
        /// Only the left width from the analyzer is returned.
        /// </summary>
        public double GetWidth(Document doc, double currentLayerWidth, GeometryAnalyzer.ValueObjects.FrameVectorBase fv)
        {
            CustomTypeLeftRightSideAnalyzer csa = new(this, currentLayerWidth, doc, fv, null);

            return csa.GetWidthLeft();
        }

        /// <summary>
        /// A null connection or definition makes the lifted comparison false, so that side counts
        /// as having no trimmers.
        /// </summary>
        public bool HasTrimmers()
        {
            if (CustomTypeLeft?.Definition?.GetTotalBeamCount() > 0)
            {
                return true;
            }

            return CustomTypeRight?.Definition?.GetTotalBeamCount() > 0;
        }

        /// <summary>
        /// With IsSymetrical set, the left connection serves both sides.
        /// </summary>
        public CustomConnectionBase GetCustomConnection(bool left)
        {
            if (IsSymetrical || left)
            {
                return CustomTypeLeft;
            }

            return CustomTypeRight;
        }
    }
}
