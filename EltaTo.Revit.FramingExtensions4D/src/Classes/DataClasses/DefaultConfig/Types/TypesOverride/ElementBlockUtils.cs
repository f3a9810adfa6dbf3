/*
 * Collects the CustomConnectionBase blocks configured on wall frames and opening frames, either
 * for one StudType or all at once. The TotalFrame overloads unwrap DefaultFrameInfo and hand off
 * to the DefaultFrameInfo overloads. Those read the vertical stud info, the plate blocks from
 * PlateSegmentSeparateBlock.GetDefaultPlateBlock, the end-join connection configs, the ridge
 * settings and the nogging blocks. The per-type lookups on DefaultFrameInfo and on opening
 * configurations are lazy iterators that can yield null entries. The GetAllBlocks methods instead
 * build eager lists and strip the nulls. Opening frames have their own pair of methods over the
 * king, cripple, trimmer, header, sill and top support header slots.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride {
    using EltaTo.CollectionExtensions;
    using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
    using System.Collections.Generic;
    using System.Linq;
    using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
    using DefaultConfig;
    using Plate;
    /// <summary>
    /// Extension methods only; they read the configuration objects and never change them.
    /// </summary>
    public static class ElementBlockUtils {

        /// <summary>
        /// Returns the vertical stud block of the frame.
        /// </summary>
        /// <param name="frame">The element's framing information.</param>
        /// <returns>The block.</returns>
        public static CustomConnectionBase GetStudBlock(this TotalFrame frame) {
            // A null frame is passed on as a null configuration, so the result is null rather than
            // an exception.
            return GetStudBlock(frame?.DefaultFrameInfo);
        }

        /// <summary>
        /// Returns the vertical stud block of the frame configuration.
        /// </summary>
        /// <param name="frameConfiguration">The frame configuration.</param>
        /// <returns>The block.</returns>
        public static CustomConnectionBase GetStudBlock(this DefaultFrameInfo frameConfiguration) {
            // The null-conditional chain returns null when the configuration, its vertical stud
            // info or the block is missing.
            return frameConfiguration?.DefaultVerticalStudsInfo?.Block;
        }


        /// <summary>
        /// Returns the non-null blocks of the frame for the given stud type.
        /// </summary>
        /// <param name="frame">The element's framing information.</param>
        /// <param name="studType">The stud type.</param>
        /// <returns>The blocks.</returns>
        public static IEnumerable<CustomConnectionBase> GetBlocks(
            this TotalFrame frame,
            StudType studType
        ) {
            // Only these wall-frame stud types are handed to the DefaultFrameInfo iterator.
            // Opening types such as KingStud fall to the default branch and get an empty list.
            switch (studType) {
                case StudType.BottomStud:
                case StudType.TopStud:
                case StudType.WallEndStud:
                case StudType.VerticalStud:
                case StudType.RidgeStud:
                case StudType.NoggingStud:
                case StudType.TopCover:
                case StudType.BottomPad:
                case StudType.WallStartSegmentStud:
                case StudType.WallEndSegmentStud:
                    // The whole chain short-circuits, so a null frame or a null DefaultFrameInfo
                    // returns null, not an empty sequence. For example, (frame without
                    // DefaultFrameInfo, BottomStud) gives null, while (same frame, KingStud) gives
                    // an empty list. The iterator's null entries go through WhereNotNullExt before
                    // returning.
                    return frame?.DefaultFrameInfo?.GetBlocks(studType)?.WhereNotNullExt();
                default:
                    return new List<CustomConnectionBase>();
            }
        }


        /// <summary>
        /// Returns the blocks of the frame configuration for the given stud type.
        /// </summary>
        /// <param name="frameConfiguration">The frame configuration.</param>
        /// <param name="studType">The stud type.</param>
        /// <returns>The blocks.</returns>
        public static IEnumerable<CustomConnectionBase> GetBlocks(
            this DefaultFrameInfo frameConfiguration,
            StudType studType
        ) {
            // Iterator body: nothing runs until the result is enumerated, and it runs again on
            // each enumeration. Stud types without a case yield nothing.
            switch (studType) {
                case StudType.VerticalStud:
                    // A null configuration yields a single null entry here, not an empty sequence.
                    yield return frameConfiguration?.GetStudBlock();
                    break;
                case StudType.BottomStud:
                    // The function returns the left, full or right block. So in the case that the block is not full or not left, we should return it again wether: left?.block : right?.block
                    yield return PlateSegmentSeparateBlock.GetDefaultPlateBlock(frameConfiguration, StudType.BottomStud)?.Block;


                    // Each plate case yields exactly two entries, from the call without and with
                    // the trailing true flag, and either one can be null.
                    yield return PlateSegmentSeparateBlock.GetDefaultPlateBlock(frameConfiguration, StudType.BottomStud, true)?.Block;

                    break;
                case StudType.TopStud:
                    yield return PlateSegmentSeparateBlock.GetDefaultPlateBlock(frameConfiguration, StudType.TopStud)?.Block;

                    yield return PlateSegmentSeparateBlock.GetDefaultPlateBlock(frameConfiguration, StudType.TopStud, true)?.Block;

                    break;
                case StudType.TopCover:

                    yield return PlateSegmentSeparateBlock.GetDefaultPlateBlock(frameConfiguration, StudType.TopCover)?.Block;
                    yield return PlateSegmentSeparateBlock.GetDefaultPlateBlock(frameConfiguration, StudType.TopCover, true)?.Block;
                    break;
                case StudType.BottomPad:

                    yield return PlateSegmentSeparateBlock.GetDefaultPlateBlock(frameConfiguration, StudType.BottomPad)?.Block;
                    yield return PlateSegmentSeparateBlock.GetDefaultPlateBlock(frameConfiguration, StudType.BottomPad, true)?.Block;


                    break;
                case StudType.WallEndStud:
                    // The default-argument overload of GetAllFrameEndJoinsConnectionConfigs is
                    // used, and only each config's CustomConnection is yielded.
                    foreach (var item in frameConfiguration.DefaultWallFrame.GetAllFrameEndJoinsConnectionConfigs().Select(x => x.CustomConnection)) {
                        yield return item;
                    }
                    break;
                case StudType.WallStartSegmentStud:
                    // This reads the same source as WallEndStud but with explicit flags. It
                    // differs from the WallEndSegmentStud case only in which of the last two flags
                    // is true.
                    foreach (var item in frameConfiguration.DefaultWallFrame.GetAllFrameEndJoinsConnectionConfigs(
                        false
                        , true
                        , false
                    ).Select(x => x.CustomConnection)) {
                        yield return item;
                    }
                    break;
                case StudType.WallEndSegmentStud:
                    foreach (var item in frameConfiguration.DefaultWallFrame.GetAllFrameEndJoinsConnectionConfigs(
                        false,
                        false,
                         true
                        ).Select(x => x.CustomConnection)) {
                        yield return item;
                    }

                    break;
                case StudType.RidgeStud:
                    // Without ridge settings the iterator ends here and yields nothing.
                    if (frameConfiguration.RidgeSettings == null) { break; }
                    foreach (var item in frameConfiguration.RidgeSettings.GetAllRidgeBlocks()) {
                        yield return item;
                    }
                    break;
                case StudType.NoggingStud:
                    foreach (var item in frameConfiguration.GetStandardNoggingsBlocks()) {
                        yield return item;
                    }
                    break;
            }
        }
        /// <summary>
        /// Eagerly gathers every wall-frame block in a fixed order: the stud block, then the
        /// bottom, top, cover and pad plate pairs, the end-join connections, the ridge blocks and
        /// finally the nogging blocks. The segment-specific end-join subsets are not added
        /// separately; the default-argument end-join call supplies that group. Duplicates are kept.
        /// </summary>
        public static List<CustomConnectionBase> GetAllBlocks(this DefaultFrameInfo frameInfo) {
            // The stud block may be null here; the null is removed at the end.
            var result = new List<CustomConnectionBase> {
                frameInfo.GetStudBlock()
            };
            result.Add(PlateSegmentSeparateBlock.GetDefaultPlateBlock(frameInfo, StudType.BottomStud)?.Block);
            result.Add(PlateSegmentSeparateBlock.GetDefaultPlateBlock(frameInfo, StudType.BottomStud, true)?.Block);

            result.Add(PlateSegmentSeparateBlock.GetDefaultPlateBlock(frameInfo, StudType.TopStud)?.Block);
            result.Add(PlateSegmentSeparateBlock.GetDefaultPlateBlock(frameInfo, StudType.TopStud, true)?.Block);


            result.Add(PlateSegmentSeparateBlock.GetDefaultPlateBlock(frameInfo, StudType.TopCover)?.Block);
            result.Add(PlateSegmentSeparateBlock.GetDefaultPlateBlock(frameInfo, StudType.TopCover, true)?.Block);


            result.Add(PlateSegmentSeparateBlock.GetDefaultPlateBlock(frameInfo, StudType.BottomPad)?.Block);
            result.Add(PlateSegmentSeparateBlock.GetDefaultPlateBlock(frameInfo, StudType.BottomPad, true)?.Block);

            result.AddRange(frameInfo.DefaultWallFrame.GetAllFrameEndJoinsConnectionConfigs().Select(x => x.CustomConnection));
            // Missing ridge settings become an empty list, so AddRange always receives a non-null
            // sequence.
            result.AddRange(frameInfo.RidgeSettings?.GetAllRidgeBlocks() ?? new System.Collections.Generic.List<CustomConnectionBase>());
            result.AddRange(frameInfo.GetStandardNoggingsBlocks());
            // Strips every null slot, for example a missing plate block, so callers get only real
            // blocks.
            result.RemoveAll(x => x == null);
            return result;
        }

        /// <summary>
        /// Iterator over opening slots. Stud types without a case yield nothing, and the entries
        /// are not null-filtered, unlike GetAllBlocks. A null configuration yields one null for
        /// each slot of the chosen case.
        /// </summary>
        public static IEnumerable<CustomConnectionBase> GetBlocks(this DefaultOpeningFrameInfoBase openingConfiguration, StudType studType) {

            switch (studType) {
                case StudType.KingStud:
                    // King studs yield a left and a right entry; the same pattern holds for the
                    // top, bottom and plain trimmers below.
                    yield return openingConfiguration?.CustomKingType.CustomKingTypeLeft;
                    yield return openingConfiguration?.CustomKingType.CustomKingTypeRight;

                    break;
                case StudType.TopCrippleStud:
                    yield return openingConfiguration?.TopCrippleBlock?.CustomConnection;
                    break;
                case StudType.BottomCripleStud:
                    yield return openingConfiguration?.BottomCrippleBlock?.CustomConnection;
                    break;
                case StudType.TopTrimmerStud:
                    yield return openingConfiguration?.CustomTopTrimmerType?.Left;

                    yield return openingConfiguration?.CustomTopTrimmerType?.Right;

                    break;
                case StudType.BottomTrimmerStud:
                    yield return openingConfiguration?.CustomBottomTrimmerType?.Left;

                    yield return openingConfiguration?.CustomBottomTrimmerType?.Right;

                    break;
                case StudType.TrimmerStud:
                    yield return openingConfiguration?.CustomTrimmerType?.CustomTypeLeft;

                    yield return openingConfiguration?.CustomTrimmerType?.CustomTypeRight;

                    break;
                case StudType.HeaderStud:
                    yield return openingConfiguration?.CustommHeaderType;

                    break;
                case StudType.SillStud:
                    yield return openingConfiguration?.CustomSillType;

                    break;
                case StudType.TopSupportHeaderStud:
                    yield return openingConfiguration?.CustommTopSupportHeaderType;

                    break;
            }


        }

        /// <summary>
        /// Eagerly lists the 13 opening slots in a fixed order: king left and right, top and bottom
        /// cripple, top trimmer pair, bottom trimmer pair, trimmer pair, header, sill and top
        /// support header.
        /// </summary>
        public static List<CustomConnectionBase> GetAllBlocks(this DefaultOpeningFrameInfoBase openingConfig) {
            var result = new List<CustomConnectionBase> {
                openingConfig.CustomKingType.CustomKingTypeLeft,
                openingConfig.CustomKingType.CustomKingTypeRight,
                openingConfig.TopCrippleBlock?.CustomConnection,
                openingConfig.BottomCrippleBlock?.CustomConnection,
                openingConfig.CustomTopTrimmerType?.Left,
                openingConfig.CustomTopTrimmerType?.Right,
                openingConfig.CustomBottomTrimmerType?.Left,
                openingConfig.CustomBottomTrimmerType?.Right,
                openingConfig.CustomTrimmerType?.CustomTypeLeft,
                openingConfig.CustomTrimmerType?.CustomTypeRight,
                openingConfig.CustommHeaderType,
                openingConfig.CustomSillType,
                openingConfig.CustommTopSupportHeaderType,
            };
            // After null removal the list holds between 0 and 13 entries, in the order above.
            result.RemoveAll(x => x == null);
            return result;
        }
    }
}
