/*
 * Converts opening headers and top support headers that use an obsolete fixed header type into
 * custom join definitions, and then marks them as custom. Migrate walks one frame opening: its
 * header, its top support header and, when the opening is joined, each of its single openings and
 * every shared header and top support segment. Before each conversion, the step points
 * _headerLayeredTypes at the layered types of the element being converted, and
 * GetCustomFromObsoleteManual reads that field to build the items. Each step sits in its own try
 * block, so a failure leaves that element on its old type and the later steps still run.
 */
using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.Opening
{
    using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
    using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
    using EltaTo.Revit.FramingExtensions4D.Frame;
    using Utilities;

    public class MigrateHeaderToCustom
    {
        /// <summary>
        /// Source of the frame types and rotate flags that GetCustomFromObsoleteManual uses; Init
        /// replaces it before every conversion.
        /// </summary>
        private LayeredTypes<SerializedTypeByDepth> _headerLayeredTypes;

        /// <summary>
        /// Leaves _headerLayeredTypes null, so GetCustomFromObsoleteManual throws when called
        /// directly on such an instance; MigrateHeader, MigrateTopSupportHeader and MigrateJoined
        /// call Init first.
        /// </summary>
        public MigrateHeaderToCustom()
        {
        }

        /// <summary>
        /// Used when GetCustomFromObsoleteManual is called directly, without one of the Migrate
        /// methods that load the types themselves.
        /// </summary>
        public MigrateHeaderToCustom(LayeredTypes<SerializedTypeByDepth> headerLayeredTypes)
        {
            Init(headerLayeredTypes);
        }

        private void Init(LayeredTypes<SerializedTypeByDepth> headerLayeredTypes)
        {
            this._headerLayeredTypes = headerLayeredTypes;
        }

        public void Migrate(FrameOpening fOpening)
        {
            try
            {
                // A fresh instance is enough here because MigrateHeader loads the layered types it
                // needs through Init.
                new MigrateHeaderToCustom().MigrateHeader(fOpening.OpeningHeader, fOpening);
            }
            catch
            {
            }

            try
            {
                new MigrateHeaderToCustom().MigrateTopSupportHeader(fOpening.TopSupportHeader, fOpening);
            }
            catch
            {
            }

            try
            {
                // Single openings go through the full Migrate recursively, and then the segments
                // shared between them are converted.
                if (fOpening.IsJoinedOpening())
                {
                    foreach (var singleFrameOpening in fOpening.GetSingleFrameOpenings(false))
                    {
                        this.Migrate(singleFrameOpening);
                    }

                    // An exception while walking the header pool ends this block, so the top
                    // support pool is then not walked.
                    try
                    {
                        foreach (var sharedSegmentHeader in fOpening.JoinedOpening.HeaderPool.SharedSegments)
                        {
                            this.MigrateJoined(sharedSegmentHeader);
                        }

                        // When JoinedOpening or TopSupportPool is null, the left side is null and
                        // null == true is false, so the loop is skipped; otherwise it runs when
                        // IsNullOrEmptyIList returns false.
                        if (!fOpening.JoinedOpening?.TopSupportPool?.SharedSegments.IsNullOrEmptyIList() == true)
                        {
                            foreach (var sharedSegmentHeader in fOpening.JoinedOpening.TopSupportPool.SharedSegments)
                            {
                                this.MigrateJoined(sharedSegmentHeader);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        private void MigrateJoined(SharedSegmentAndHeaderSimple joinedHeader)
        {
            try
            {
                // Segments that are already custom are left alone, so running the migration again
                // changes nothing.
                if (joinedHeader.IsCustom() == false)
                {
                    this.Init(joinedHeader.HeaderSettings.HeaderLayeredTypes);
                    // The conversion reads the old Header.HeaderType, so it must run before the
                    // two lines below overwrite that value with CustomHeaderType.
                    joinedHeader.HeaderSettings.CustomConnection = this.GetCustomFromObsoleteManual(joinedHeader.Header.HeaderType);
                    joinedHeader.Header.HeaderType = OpeningHeaderType.CustomHeaderType;
                    joinedHeader.HeaderSettings.HeaderType = OpeningHeaderType.CustomHeaderType;
                }
            }
            catch
            {
            }
        }

        public void MigrateHeader(OpeningHeader header, FrameOpening fOpening)
        {
            try
            {
                // The type check makes the step a no-op on later runs, because the lines below set
                // the type to CustomHeaderType.
                if (header.HeaderType.IsCustomHeader() == false)
                {
                    this.Init(fOpening.OpeningSettings.HeaderTypes);
                    // If GetCustomFromObsoleteManual throws, this assignment and the type changes
                    // below are skipped and the header stays on its obsolete type.
                    fOpening.OpeningSettings.CustommHeaderType = this.GetCustomFromObsoleteManual(header.HeaderType);
                    header.HeaderType = OpeningHeaderType.CustomHeaderType;
                    // Both the header and the opening settings carry the type, and both are
                    // switched so they stay in agreement.
                    fOpening.OpeningSettings.HeaderType = OpeningHeaderType.CustomHeaderType;
                }
            }
            catch
            {
            }
        }

        public void MigrateTopSupportHeader(OpeningHeader header, FrameOpening fOpening)
        {
            try
            {
                if (header.HeaderType.IsCustomHeader() == false)
                {
                    // Same steps as MigrateHeader, but using the top support layered types and the
                    // top support fields of the settings.
                    this.Init(fOpening.OpeningSettings.TopSupportHeaderTypes);
                    fOpening.OpeningSettings.CustommTopSupportHeaderType = this.GetCustomFromObsoleteManual(header.HeaderType);
                    header.HeaderType = OpeningHeaderType.CustomHeaderType;
                    fOpening.OpeningSettings.TopSupportHeaderType = OpeningHeaderType.CustomHeaderType;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds items in a fixed order: first X run, first Y run, second X run, second Y run. The
        /// layered types need at least three entries; with fewer, the error is passed on to the
        /// caller.
        /// </summary>
        public CustomConnectionBase GetCustomFromObsoleteManual(OpeningHeaderType obsoleteHeaderType)
        {
            var custom = new CustomConnectionBase();
            // The new configuration is named after the description of the obsolete type it
            // replaces.
            custom.Definition.ConfigurationName = obsoleteHeaderType.GetDescription();
            try
            {           
                var fsToUse0 = this._headerLayeredTypes.Types[0];
                var fsToUse1 = this._headerLayeredTypes.Types[1];
                var fsToUse2 = this._headerLayeredTypes.Types[2];

                FrameSide frameSide;
                // frameSide is an out value that tells ConvertRotated how to place the first X
                // run; a count of zero adds no items.
                var countInXDirectionFirst = obsoleteHeaderType.GetCountAndSindeInXDirectionFirst(out frameSide);
                if (countInXDirectionFirst > 0)
                {
                    var itemsXFirst =
                        ConvertRotated(countInXDirectionFirst, frameSide, new SerializedTypeAndRotate(fsToUse0, this._headerLayeredTypes.GetRotate(2)), new SerializedTypeAndRotate(fsToUse1, this._headerLayeredTypes.GetRotate(2)));
                    // After a first X run, the first Y item uses Types[1] instead of Types[0]; for
                    // example, X count 2 and Y count 3 give Y types 1, 1, 2, while X count 0 gives
                    // 0, 1, 2.
                    fsToUse0 = fsToUse1;
                    custom.Definition.Items.AddRange(itemsXFirst);
                }

                // For this type only, the first Y item takes Types[2], whether or not an X run
                // came before.
                if (obsoleteHeaderType == EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningHeaderType.L1Y3XS1Y3ZSpecial)
                {
                    fsToUse0 = fsToUse2;
                }

                var itemsYFirst =
                    ConvertNonRotated(obsoleteHeaderType.GetCountInYDirectionFirst(),
                        new SerializedTypeAndRotate(fsToUse0, this._headerLayeredTypes.GetRotate(1)),
                        new SerializedTypeAndRotate(fsToUse1, this._headerLayeredTypes.GetRotate(2)),
                        new SerializedTypeAndRotate(fsToUse2, this._headerLayeredTypes.GetRotate(3)),
                        obsoleteHeaderType == OpeningHeaderType.L0Y0X0Y1Z);

                // Restores Types[0] for the second X run after the special case above changed it.
                if (obsoleteHeaderType == EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningHeaderType.L1Y3XS1Y3ZSpecial)
                {
                    fsToUse0 = this._headerLayeredTypes.Types[0];
                }

                custom.Definition.Items.AddRange(itemsYFirst);

                var itemsXSecond = ConvertRotated(obsoleteHeaderType.GetCountAndSindeInXDirectionSecond(out frameSide), frameSide,
                    new SerializedTypeAndRotate(fsToUse1, this._headerLayeredTypes.GetRotate(2)),
                    new SerializedTypeAndRotate(fsToUse0, this._headerLayeredTypes.GetRotate(2)));

                custom.Definition.Items.AddRange(itemsXSecond);

                // Every item in the second Y run uses Types[2] with the rotate flag from
                // GetRotate(3).
                var itemsYSecond = ConvertNonRotated(obsoleteHeaderType.GetCountInYDirectionSecond(),
                    new SerializedTypeAndRotate(fsToUse2, this._headerLayeredTypes.GetRotate(3)),
                    new SerializedTypeAndRotate(fsToUse2, this._headerLayeredTypes.GetRotate(3)),
                    new SerializedTypeAndRotate(fsToUse2, this._headerLayeredTypes.GetRotate(3)), false);

                custom.Definition.Items.AddRange(itemsYSecond);
            }
            catch
            {
                throw;
            }

            return custom;
        }

        private static List<CustomJoinItemWithType> ConvertRotated(int countInXDirectionFirst, FrameSide side,
            SerializedTypeAndRotate type, SerializedTypeAndRotate specialType)
        {
            var result = new List<CustomJoinItemWithType>();
            // A count of zero or less, or a side not listed below, returns an empty list.
            if (countInXDirectionFirst > 0)
            {
                switch (side)
                {
                    // Left and Right each produce one item that carries the whole count.
                    case FrameSide.Left:
                        var l = CreateRotated(type);
                        l.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Internal;
                        l.JoinItemDefinition.Count = countInXDirectionFirst;
                        result.Add(l);
                        break;
                    case FrameSide.Right:
                        var r = CreateRotated(type);
                        r.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.External;
                        // This sets Rotate180 from the steel tool check and replaces the value
                        // CreateRotated copied from the type.
                        r.JoinItemDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();
                        r.JoinItemDefinition.Count = countInXDirectionFirst;
                        result.Add(r);
                        break;
                    case FrameSide.Center:
                        // Center produces one item per unit: the first is CenterInternal and each
                        // later one is CenterExternal, joined with the previous item.
                        for (var i = 0; i < countInXDirectionFirst; i++)
                        {
                            if (i == 0)
                            {
                                var it = CreateRotated(type);
                                it.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.CenterInternal;
                                it.JoinItemDefinition.Count = 1;
                                // The first Center item is turned 180 degrees under the steel tool
                                // only when more items follow it.
                                if (countInXDirectionFirst > 1)
                                {
                                    it.JoinItemDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();
                                }

                                result.Add(it);
                            }
                            else
                            {
                                var item = CreateRotated(type);
                                item.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.CenterExternal;
                                item.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;
                                item.JoinItemDefinition.Count = 1;
                                result.Add(item);
                            }
                        }

                        break;
                    case FrameSide.Sided:
                        // Sided gives the first item Internal, the second External with the steel
                        // tool rotation, and every later one Center, each joined with the previous
                        // one; for example, a count of 3 yields Internal, External, Center.
                        for (var i = 0; i < countInXDirectionFirst; i++)
                        {
                            if (i == 0)
                            {
                                var it = CreateRotated(type);
                                it.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Internal;
                                it.JoinItemDefinition.Count = 1;
                                result.Add(it);
                            }
                            else if (i == 1)
                            {
                                var er = CreateRotated(type);
                                er.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.External;
                                er.JoinItemDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();
                                er.JoinItemDefinition.Count = 1;
                                er.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;
                                result.Add(er);
                            }
                            else
                            {
                                var it = CreateRotated(type);
                                it.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Center;
                                it.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;
                                it.JoinItemDefinition.Count = 1;
                                result.Add(it);
                            }
                        }

                        break;
                }
            }

            return result;
        }

        private static List<CustomJoinItemWithType> ConvertNonRotated(int countInYDirection, SerializedTypeAndRotate fs1,
            SerializedTypeAndRotate fs2, SerializedTypeAndRotate fs3, bool isEmpty)
        {
            var result = new List<CustomJoinItemWithType>();
            if (countInYDirection > 0)
            {
                // Each unit becomes its own item with a count of 1; indexes 0 and 1 use fs1 and
                // fs2, and every later index uses fs3, so a count of 4 yields fs1, fs2, fs3, fs3.
                for (var i = 0; i < countInYDirection; i++)
                {
                    var it = CreateStandart();
                    it.JoinItemDefinition.Count = 1;
                    if (i == 0)
                    {
                        it.TypeDefinition = fs1.Type;
                        it.JoinItemDefinition.Rotate180 = fs1.Rotate180;
                    }
                    else if (i == 1)
                    {
                        it.TypeDefinition = fs2.Type;
                        it.JoinItemDefinition.Rotate180 = fs2.Rotate180;
                    }
                    else
                    {
                        it.TypeDefinition = fs3.Type;
                        it.JoinItemDefinition.Rotate180 = fs3.Rotate180;
                    }

                    result.Add(it);
                }
            }

            // Runs even when countInYDirection is zero, so the result then holds only this
            // zero-count item.
            if (isEmpty)
            {
                var item = CreateStandart();
                item.JoinItemDefinition.Count = 0;
                item.TypeDefinition = fs1.Type;
                item.JoinItemDefinition.Rotate180 = fs1.Rotate180;
                result.Add(item);
            }

            return result;
        }

        private static CustomJoinItemWithType CreateRotated(SerializedTypeAndRotate type)
        {
            // The nested initializer sets properties on the JoinItemDefinition object that the
            // constructor creates, rather than creating a new one; RotatedPosition is left for the
            // caller to set.
            return new CustomJoinItemWithType
            {
                JoinItemDefinition =
                {
                    Position = JoinItemPossition.Standart,
                    Rotate90 = true,
                    Rotate180 = type.Rotate180,
                },
                TypeDefinition = type.Type,
            };
        }

        private static CustomJoinItemWithType CreateStandart()
        {
            // TypeDefinition is not set here; ConvertNonRotated assigns it from the fs argument
            // that matches the index.
            return new CustomJoinItemWithType
            {
                JoinItemDefinition =
                {
                    Position = JoinItemPossition.Standart,
                    Rotate90 = false,
                    RotatedPosition = JoinItemRotatedPositionType.Center,
                },
            };
        }
    }
}
