/*
 * Turns a framing-member configuration into the file path of a preview picture stored beside the
 * add-in. Three per-instance tables map lookup keys to file names, and the private _filePaths
 * property picks one of them from the global frame host type each time it is read. Either
 * constructor resolves a key once and stores only the file name it finds. The second constructor
 * builds that key from frame type, stud type, view tag, connection type and an optional trimmer
 * type. Factory reuses a preview whose path is still non-null or builds a new one, and PathToImage
 * checks global state again on every read before joining the file name onto the install folder.
 */
using Autodesk.Revit.DB.Structure;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Properties;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using System.IO;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.ImagePreview
{
    /// <summary>
    /// Resolves a preview picture for one framing-member configuration. A string key is looked up
    /// in the table for the current host type (wall, floor or roof), and the stored file name is
    /// turned into a path under the add-in's install folder. If the key has no entry, PathToImage
    /// returns null.
    /// </summary>
    public class PreviewImageVm
    {
        #region constructor

        #region key items

        /// <summary>
        /// The key parts below are combined into lookup keys and must stay identical to the table
        /// entries that use them.
        /// </summary>
        public const string keyBottomStudSloped = "Wood_BottomStud_Sloped_T_";
        /// <summary>
        /// Equals the key the second constructor builds for Wood, BottomStud, an empty view tag,
        /// connection type T and no trimmer suffix, so this constant and a generated key reach the
        /// same entry. All three tables hold it, each with a different file: "Rim Joist 1.png" for
        /// roof, "FloorFraming_ Rim Joist 1.png" for floor and "WallFraming_General 004.png" for
        /// wall. If this text is changed without changing the table entries, lookups made through
        /// it find no picture.
        /// </summary>
        public const string keyBottomStud = "Wood_BottomStud__T_";
        /// <summary>
        /// The "&gt;" variant has its own entry only in the wall table. Under floor or roof framing
        /// this key has no image.
        /// </summary>
        public const string keyBottomStudAndNumberOfElementsGreater = keyBottomStud + ">";
        /// <summary>
        /// Like keyBottomStud, this key is in all three tables. The sloped form
        /// "Wood_BottomPad_Sloped_T_" is also in all three, but the floor table maps the plain and
        /// sloped pads to the same picture, while roof gives the sloped pad its own file. The wall
        /// table also holds "Wood_BottomPad_Sloped_T_&gt;", which no constant in this class names.
        /// The second constructor cannot end a key with "&gt;", so that entry is reached only
        /// through the constructor that takes a ready key.
        /// </summary>
        public const string keyBottomPad = "Wood_BottomPad__T_";
        /// <summary>
        /// This works like the bottom stud variant: the "&gt;" keys for bottom pads exist only in
        /// the wall table.
        /// </summary>
        public const string keyBottomPadAndNumberOfElementsGreater = keyBottomPad + ">";
        /// <summary>
        /// This key has two underscores, while every key the second constructor builds has at least
        /// four. This entry is therefore reached only through the string constructor. All three
        /// tables hold it: "Offset.png" for roof, "FloorFraming_ Offests.png" for floor and
        /// "WallFraming_General 007.png" for wall.
        /// </summary>
        public const string keyFramingOffsets = "Wood_General_Offsets";

        /// <summary>
        /// Starts with an underscore so that a frame-type prefix can go directly in front of it:
        /// "Batting" followed by this gives "Batting_CommonSettings". The Batting, Siding and
        /// SecondaryFrame forms are in all three tables. The WoodNailer, VerticalSiding and WoodLog
        /// forms are only in the wall table, so those three frame types get no common-settings
        /// picture under floor or roof framing.
        /// </summary>
        public const string keyCommonSettings = "_CommonSettings";
        /// <summary>
        /// Has no leading separator, so it joins straight onto an opening-pair name:
        /// "WindowToWindow" followed by this gives "WindowToWindowCommon". That key is in the roof
        /// and wall tables, and "DoorToWindowCommon" is only in the wall table. The floor table has
        /// neither, so a common-settings preview for an opening pair resolves to no file under
        /// floor framing.
        /// </summary>
        public const string keyCommon = "Common";
        /// <summary>
        /// "SystemOpening" followed by this gives "SystemOpeningOffset", the only key ending in
        /// "Offset" that all three tables hold. "WindowOffset" is in the roof and wall tables, and
        /// "DoorOffset" is only in the wall table. These keys contain no underscores at all, so
        /// like the other short parts they come only through the constructor that takes a ready
        /// key.
        /// </summary>
        public const string keyOffset = "Offset";

        /// <summary>
        /// These suffixes end the BlockingNogging keys, for example "BlockingNogging_All" +
        /// "_Split" gives "BlockingNogging_All_Split".
        /// </summary>
        public const string keySplit = "_Split";
        /// <summary>
        /// Both split suffixes begin with an underscore, so they attach directly to a placement
        /// name: "BlockingNogging_SkipOpenings" followed by this gives
        /// "BlockingNogging_SkipOpenings_DoNotSplit". Each table has twelve BlockingNogging
        /// entries. These are six placement names (All, SkipOpenings, OnlyOpenings, OnlyWindowsCat,
        /// OnlyDoorsCat, OnlyOpeningsCat), each once with this suffix and once with keySplit. A
        /// placement name outside these six, or a suffix spelled differently, finds no file in any
        /// table.
        /// </summary>
        public const string keyDoNotSplit = "_DoNotSplit";

        /// <summary>
        /// "WindowToWindow" followed by this gives "WindowToWindowTopCripples", which is in the
        /// roof and wall tables. "DoorToWindowTopCripples" is only in the wall table. There is no
        /// separator in this part, so a prefix that already ends in "_" would produce a key that
        /// none of the tables holds.
        /// </summary>
        public const string keyTopCripples = "TopCripples";
        /// <summary>
        /// "WindowToWindow" followed by this gives "WindowToWindowBottomCripples", which is in the
        /// roof and wall tables, and "DoorToWindowBottomCripples" is only in the wall table. The
        /// matching bottom cripple trimmer picture uses a different key form,
        /// "Wood_BottomTrimmerStud_WindowToWindow_T_". That form follows the five-part pattern of
        /// the second constructor rather than this short concatenation.
        /// </summary>
        public const string keyBottomCripples = "BottomCripples";
        #endregion

        /// <summary>
        /// Holds the file name found at construction and nothing else. Only the constructors assign
        /// it, so a later change of host type does not pick a new file. It stays null when the key
        /// is missing or when no table was current. It is the only per-instance value PathToImage
        /// depends on; everything else that getter reads is global state.
        /// </summary>
        private string _fileName;


        /// <summary>
        /// The table is chosen from global state on every read, so the same key can give a
        /// different file name after the host type changes. Host types other than wall, floor or
        /// roof get null.
        /// </summary>
        private Dictionary<string, string> _filePaths
        {
            // Nothing is cached. Each read evaluates the host type again and returns one of this
            // instance's own dictionary fields, not a copy. Each constructor reads it twice, once
            // for ContainsKey and once for the indexer. The three tables are field initializers,
            // which C# runs before any constructor body, so they are already filled when a
            // constructor reaches this getter.
            get
            {
                // The three host types are tested one after another. A value can equal only one of
                // them, so the order does not change the result. This set of host types matches
                // the one PathToImage accepts. A host type given a table here but not accepted
                // there would store a file name and still get a null path.
                if(GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame)
                {
                    // Besides the entries named in its summary, only the wall table has the
                    // WoodNailer, VerticalSiding and WoodLog keys and the "Wood_INVALID__FS_" and
                    // "Wood_INVALID__FE_" connection keys. It does not hold the bare
                    // "Wood_VerticalNoggingStud" key that roof and floor have.
                    return _filePathsWall;
                }
                else if(GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.FloorFrame)
                {
                    // The floor table has no window, window-to-window or door keys, and all of its
                    // opening entries use the SystemOpening view tag. Under floor framing, a
                    // window or window-pair configuration therefore resolves to no file, even
                    // though the same key has a picture under roof or wall. Its only connection
                    // keys are "Wood_INVALID__FTS_" and "Wood_INVALID__F_".
                    return _filePathsFloor;
                }
                else if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.RoofFrame)
                {
                    // The roof table holds the window and window-to-window keys that floor lacks,
                    // including the four BottomFrameToSill trimmer variants, but it has no door or
                    // door-to-window keys. Like floor, it contains "Wood_VerticalNoggingStud" with
                    // no trailing parts. The second constructor always adds four underscores, so
                    // that entry is reached only through the string constructor.
                    return _filePathsRoof;
                }
                // Any other host type gives null. Both constructors guard the lookup with ?.
                // followed by == true. null?.ContainsKey(...) yields a null bool?, which does not
                // equal true, so the lookup is skipped and _fileName stays null instead of
                // throwing.
                return null;
            }
        }
        #region roof Dictonary
        /// <summary>
        /// Roof framing table. Keys are compared case-sensitively. A key repeated within one
        /// initializer makes the Add call throw, so construction fails. Several keys may share one
        /// image.
        /// </summary>
        private readonly Dictionary<string, string> _filePathsRoof = new Dictionary<string, string>()
        {
            {"Wood_NoggingStud__T_","Additional BNB.png" },
            {"Wood_VerAdditionalElementStud__T_","Additional Joist.png" },
            {"Wood_VerticalBlockStud__T_","Vertical Block.png" },
            {"Wood_VerAdditionalElementSupportStud__T_","Support Stud.png" },



            {"Wood_TopTrimmerStud_SystemOpening_F_","Top Cripple ttrimmer.png" },
            {"Wood_BottomTrimmerStud_SystemOpening_F_","WW Bottom Cripple Trimmer.png" },
            {"Wood_TopCrippleRidgeStud_SystemOpening_T_","Cripples.png" },
            {"Wood_BottomCripleStud_SystemOpening_T_","Cripples.png" },
            {"Wood_KingStud_SystemOpening_F_","Trimming Joist.png" },
            {"Wood_HeaderStud_SystemOpening_F_","Header 3.png" },
            {"Wood_SillStud_SystemOpening_F_","Header 4.png" },
            {"Wood_TopSupportHeaderStud_SystemOpening_F_","Top Support.png" },
            {"SystemOpeningOffset", "Opening Offset.png" },
            {"Wood_TrimmerStud_SystemOpening_F_BottomFrameToTopFrame", "Rim Joist 1 to Rim Joist 2.png" },
            {"Wood_TrimmerStud_SystemOpening_F_BottomFrameToHeader", "Rim Joist 1 to Header 2.png" },
            {"Wood_TrimmerStud_SystemOpening_F_BottomFrameToTopSupportHeader", "Rim Joist 1 to Top Support.png" },
            {"Wood_TrimmerStud_SystemOpening_F_HeaderToTopFrame", "Header 2 to Rim Joist 2.png" },
            {"Wood_TrimmerStud_SystemOpening_F_SillToHeader", "Header 1 to Header 2.png" },
            {"Wood_TrimmerStud_SystemOpening_F_SillToTopFrame", "Header 1 to Rim Joist 2.png" },


            {"Wood_TopTrimmerStud_Window_F_","Top Cripple ttrimmer.png" },
            {"Wood_BottomTrimmerStud_Window_F_","WW Bottom Cripple Trimmer.png" },
            {"Wood_TopCrippleRidgeStud_Window_T_","Cripples.png" },
            {"Wood_BottomCripleStud_Window_T_","Cripples.png" },
            {"Wood_KingStud_Window_F_","Trimming Joist.png" },
            {"Wood_HeaderStud_Window_F_","Header 3.png" },
            {"Wood_SillStud_Window_F_","Header 4.png" },
            {"Wood_TopSupportHeaderStud_Window_F_","Top Support.png" },
            {"WindowOffset", "Opening Offset.png" },
            {"Wood_TrimmerStud_Window_F_SillToHeader", "Header 1 to Header 2.png" },
            {"Wood_TrimmerStud_Window_F_SillToTopFrame", "Header 1 to Rim Joist 2.png" },
            {"Wood_TrimmerStud_Window_F_HeaderToTopFrame", "Header 2 to Rim Joist 2.png" },
            {"Wood_TrimmerStud_Window_F_BottomFrameToTopFrame", "Rim Joist 1 to Rim Joist 2.png" },
            {"Wood_TrimmerStud_Window_F_BottomFrameToHeader", "Rim Joist 1 to Header 2.png" },
            {"Wood_TrimmerStud_Window_F_BottomFrameToTopSupportHeader", "Rim Joist 1 to Top Support.png" },


            {"WindowToWindowCommon", "WW_Common.png" },
            {"Wood_TrimmerStud_leftWindowToWindow_F_SillToHeader", "Header 1 to Header 2 - Left.png" },
            {"Wood_TrimmerStud_rightWindowToWindow_F_SillToHeader", "Header 1 to Header 2 - RIGHT.png" },
            {"Wood_TrimmerStud_middleWindowToWindow_F_SillToHeader", "Header 1 to Header 2 - Middle.png" },
            {"Wood_TrimmerStud_centerWindowToWindow_F_SillToHeader", "Header 1 to Header 2 - Center.png" },
            {"Wood_TrimmerStud_leftWindowToWindow_F_SillToTopFrame", "Header 1 to Rim Joist 2 - Left.png" },
            {"Wood_TrimmerStud_rightWindowToWindow_F_SillToTopFrame", "Header 1 to Rim Joist 2 - RIGHT.png" },
            {"Wood_TrimmerStud_middleWindowToWindow_F_SillToTopFrame", "Header 1 to Rim Joist 2 - Middle.png" },
            {"Wood_TrimmerStud_centerWindowToWindow_F_SillToTopFrame", "Header 1 to Rim Joist 2 - Center.png" },
            {"Wood_TrimmerStud_leftWindowToWindow_F_HeaderToTopFrame", "Header 2 to Rim Joist 2 - Left.png" },
            {"Wood_TrimmerStud_rightWindowToWindow_F_HeaderToTopFrame", "Header 2 to Rim Joist 2 - RIGHT.png" },
            {"Wood_TrimmerStud_middleWindowToWindow_F_HeaderToTopFrame", "Header 2 to Rim Joist 2 - Middle.png" },
            {"Wood_TrimmerStud_centerWindowToWindow_F_HeaderToTopFrame", "Header 2 to Rim Joist 2 - Center.png" },
            {"Wood_TrimmerStud_leftWindowToWindow_F_SillToSplittedHeader", "Header 1 to Splitted Header 2  - Left.png" },
            {"Wood_TrimmerStud_rightWindowToWindow_F_SillToSplittedHeader", "Header 1 to Splitted Header 2  - RIGHT.png" },
            {"Wood_TrimmerStud_middleWindowToWindow_F_SillToSplittedHeader", "Header 1 to Splitted Header 2  - Middle.png" },
            {"Wood_TrimmerStud_centerWindowToWindow_F_SillToSplittedHeader", "Header 1 to Splitted Header 2  - Center.png" },
            {"Wood_TrimmerStud_leftWindowToWindow_F_BottomFrameToSill", "Rim Joist 1 to Header 1 - Left.png" },
            {"Wood_TrimmerStud_rightWindowToWindow_F_BottomFrameToSill", "Rim Joist 1 to Header 1 - RIGHT.png" },
            {"Wood_TrimmerStud_middleWindowToWindow_F_BottomFrameToSill", "Rim Joist 1 to Header 1 - Middle.png" },
            {"Wood_TrimmerStud_centerWindowToWindow_F_BottomFrameToSill", "Rim Joist 1 to Header 1 - Center.png" },
            {"Wood_TrimmerStud_leftWindowToWindow_F_BottomFrameToHeader", "Rim Joist 1 to Header 2 - Left.png" },
            {"Wood_TrimmerStud_rightWindowToWindow_F_BottomFrameToHeader", "Rim Joist 1 to Header 2 - RIGHT.png" },
            {"Wood_TrimmerStud_middleWindowToWindow_F_BottomFrameToHeader", "Rim Joist 1 to Header 2 - Middle.png" },
            {"Wood_TrimmerStud_centerWindowToWindow_F_BottomFrameToHeader", "Rim Joist 1 to Header 2 - Center.png" },
            {"Wood_TrimmerStud_leftWindowToWindow_F_BottomFrameToTopFrame", "Rim Joist 1 to Rim Joist 2 - Left.png" },
            {"Wood_TrimmerStud_rightWindowToWindow_F_BottomFrameToTopFrame", "Rim Joist 1 to Rim Joist 2 - RIGHT.png" },
            {"Wood_TrimmerStud_middleWindowToWindow_F_BottomFrameToTopFrame", "Rim Joist 1 to Rim Joist 2 - Middle.png" },
            {"Wood_TrimmerStud_centerWindowToWindow_F_BottomFrameToTopFrame", "Rim Joist 1 to Rim Joist 2 - Center.png" },
            {"Wood_TrimmerStud_leftWindowToWindow_F_BottomFrameToTopSupportHeader", "Rim Joist 1 to Top Support - Left.png" },
            {"Wood_TrimmerStud_rightWindowToWindow_F_BottomFrameToTopSupportHeader", "Rim Joist 1 to Top Support - RIGHT.png" },
            {"Wood_TrimmerStud_middleWindowToWindow_F_BottomFrameToTopSupportHeader", "Rim Joist 1 to Top Support - Middle.png" },
            {"Wood_TrimmerStud_centerWindowToWindow_F_BottomFrameToTopSupportHeader", "Rim Joist 1 to Top Support - Center.png" },
            {"Wood_TrimmerStud_leftWindowToWindow_F_SplittedSillToHeader", "Splitted Header1 to Header 2  - Left.png" },
            {"Wood_TrimmerStud_rightWindowToWindow_F_SplittedSillToHeader", "Splitted Header1 to Header 2  - RIGHT.png" },
            {"Wood_TrimmerStud_middleWindowToWindow_F_SplittedSillToHeader", "Splitted Header1 to Header 2  - Middle.png" },
            {"Wood_TrimmerStud_centerWindowToWindow_F_SplittedSillToHeader", "Splitted Header1 to Header 2  - Center.png" },
            {"Wood_TrimmerStud_leftWindowToWindow_F_SplittedSillToSplittedHeader", "Splitted Header 1 to Splitted Header 2 - Left.png" },
            {"Wood_TrimmerStud_rightWindowToWindow_F_SplittedSillToSplittedHeader", "Splitted Header 1 to Splitted Header 2 - RIGHT.png" },
            {"Wood_TrimmerStud_middleWindowToWindow_F_SplittedSillToSplittedHeader", "Splitted Header 1 to Splitted Header 2 - Middle.png" },
            {"Wood_TrimmerStud_centerWindowToWindow_F_SplittedSillToSplittedHeader", "Splitted Header 1 to Splitted Header 2 - Center.png" },
            {"WindowToWindowBottomCripples", "WW Bottom Cripples.png" },
            {"Wood_BottomTrimmerStud_WindowToWindow_T_", "WW Bottom Cripple Trimmer.png" },
            {"WindowToWindowTopCripples", "WW Top Cripples.png" },





            {"Wood_TopCrippleRidgeStud_SimpleTopPlateRidge_T_","End Rim 2 Ridge Joist - Edge Joist.png" },
            {"Wood_TopCrippleRidgeStud_CrippleTopPlateRidge_T_","End Rim 2 Ridge Joist - Top Cripple.png" },
            {"Wood_TopCrippleRidgeStud_SimpleBottomPlateRidge_T_","Start Rim 1 Ridge Joist - Edge Joist.png" },
            {"Wood_TopCrippleRidgeStud_CrippledBottomPlateRidge_T_","Start Rim 1 Ridge Joist - Bottom Cripple.png" },
            {"Wood_RidgeStud_SteppedTopPlateRidge_T_","Stepped End Rim 2 Ridge Joist.png" },
            {"Wood_RidgeStud_SteppedBottomPlateRidge_T_","Stepped Start Rim 1 Ridge Joist.png" },
            {"Wood_VerticalStud_MiddleStudRidge_T_","Middle Joist.png" },
            {"Wood_CutOpeningStud__T_","Joist holes.png" },



            {"Wood_VerticalNoggingStud_VerticalNogging_T_","RF_SecondaryJoist.png" },
            {"Wood_VerticalNoggingStud__T_","RF_SecondaryJoist.png" },
            {"Wood_VerticalNoggingStud","RF_SecondaryJoist.png" },



            {"Batting_NoggingStud_LongNogging_T_","Battens.png" },
            {"Batting_CommonSettings", "Battens.png" },



            {"Siding_NoggingStud_LongNogging_T_","RoofingLongitudinal.png" },
            {"Siding_CommonSettings","RoofingLongitudinal.png" },
            {"Siding_VerticalNoggingStud_VerticalNogging_T_","RoofingTransverse.png" },
            {"Siding_VerticalNoggingStud__T_","RoofingTransverse.png" },



            {"SecondaryFrame_CommonSettings","Secondary Frame.png" },



            {"Wood_VerticalStud__T_","Common Joist.png" },

            {"Wood_TopStud__T_","Rim Joist 2.png" },
            {"Wood_TopCover__T_","Top Cover.png" },
            {"Wood_TopCover_Sloped_T_","Sloped Top Cover.png" },

            {"Wood_BottomStud__T_","Rim Joist 1.png" },
            {"Wood_BottomPad__T_","Bottom Pad.png" },
            {"Wood_BottomPad_Sloped_T_","Sloped Bottom Pad.png" },

            {"Wood_General_Offsets","Offset.png" },

            {"Wood_TopStud_Sloped_T_","Slopped Rim Joist 2.png" },
            {"Wood_BottomStud_Sloped_T_","Slopped Rim Joist 1.png" },

            //bridging nogging
            {"BlockingNogging_All_DoNotSplit","PlacementLimits_Throughout.png" },
            {"BlockingNogging_All_Split","PlacementLimits_Throughout_Split.png" },
            {"BlockingNogging_SkipOpenings_DoNotSplit","PlacementLimits_Throughout except all Openings.png" },
            {"BlockingNogging_SkipOpenings_Split","PlacementLimits_Throughout except all Openings_Split.png" },
            {"BlockingNogging_OnlyOpenings_DoNotSplit","PlacementLimits_Only through All Openings.png" },
            {"BlockingNogging_OnlyOpenings_Split","PlacementLimits_Only through All Openings_Split.png" },
            {"BlockingNogging_OnlyWindowsCat_DoNotSplit","PlacementLimits_Only Windows.png" },
            {"BlockingNogging_OnlyWindowsCat_Split","PlacementLimits_Only Windows_Split.png" },
            {"BlockingNogging_OnlyDoorsCat_DoNotSplit","PlacementLimits_Only Doors.png" },
            {"BlockingNogging_OnlyDoorsCat_Split","PlacementLimits_Only Doors_Split.png" },
            {"BlockingNogging_OnlyOpeningsCat_DoNotSplit","PlacementLimits_Only through Openings.png" },
            {"BlockingNogging_OnlyOpeningsCat_Split","PlacementLimits_Only through Openings_Split.png" },




            {"Wood_INVALID__FTS_","Left End.png" },
            {"Wood_INVALID__F_","Right end.png" }
        };
        #endregion
        #region Floor Frame Dricyonary
        /// <summary>
        /// Floor framing table. It uses the same key scheme as the roof table, but every key maps
        /// to floor-specific file names.
        /// </summary>
        private readonly Dictionary<string, string> _filePathsFloor = new Dictionary<string, string>()
        {
            {"Wood_NoggingStud__T_","AdditionalElements_ Additional BNB.png" },
            {"Wood_VerAdditionalElementStud__T_","AdditionalElements_ Additional Joist.png" },
            {"Wood_VerticalBlockStud__T_","AdditionalElements_ Vertical Block.png" },
            {"Wood_VerAdditionalElementSupportStud__T_","AdditionalElements_ Support Joist.png" },

            {"Wood_TopTrimmerStud_SystemOpening_F_","OpeningFraming_ Top Cripple Trimmer.png" },
            {"Wood_BottomTrimmerStud_SystemOpening_F_","OpeningFraming_ Bottom Cripple trimmer.png" },
            {"Wood_TopCrippleRidgeStud_SystemOpening_T_","OpeningFraming_ Cripples.png" },
            {"Wood_BottomCripleStud_SystemOpening_T_","OpeningFraming_ Cripples.png" },
            {"Wood_KingStud_SystemOpening_F_","OpeningFraming Trimming Joist.png" },
            {"Wood_HeaderStud_SystemOpening_F_","OpeningFraming Header 2.png" },
            {"Wood_SillStud_SystemOpening_F_","OpeningFraming Header 1.png" },
            {"Wood_TopSupportHeaderStud_SystemOpening_F_","OpeningFraming Top Support.png" },
            {"SystemOpeningOffset", "OpeningFraming Offset.png" },
            {"Wood_TrimmerStud_SystemOpening_F_BottomFrameToTopFrame", "OpeningFraming_Trimmers Rim Joist 1 to Rim Joist 2.png" },
            {"Wood_TrimmerStud_SystemOpening_F_BottomFrameToHeader", "OpeningFraming_Trimmers Rim Joist 1 to Header 2.png" },
            {"Wood_TrimmerStud_SystemOpening_F_BottomFrameToTopSupportHeader", "OpeningFraming_Trimmers Rim Joist 1 to Top Support.png" },
            {"Wood_TrimmerStud_SystemOpening_F_HeaderToTopFrame", "OpeningFraming_Trimmers Header 2 to Rim Joist 2.png" },
            {"Wood_TrimmerStud_SystemOpening_F_SillToHeader", "OpeningFraming_Trimmers Header 1 to Header 2.png" },
            {"Wood_TrimmerStud_SystemOpening_F_SillToTopFrame", "OpeningFraming_Trimmers Header 1 to Rim Joist 2.png" },


            {"Wood_TopCrippleRidgeStud_SimpleTopPlateRidge_T_","EdgeJoist_ End Rim 2 Ridge Joist - Edge Joist.png" },
            {"Wood_TopCrippleRidgeStud_CrippleTopPlateRidge_T_","EdgeJoist_ End Rim 2 Ridge Joist - Top Cripple.png" },
            {"Wood_TopCrippleRidgeStud_SimpleBottomPlateRidge_T_","EdgeJoist_ Start Rim 1 Ridge Joist - Edge Joist.png" },
            {"Wood_TopCrippleRidgeStud_CrippledBottomPlateRidge_T_","EdgeJoist_ Start Rim 1 Ridge Joist - Bottom Cripples.png" },
            {"Wood_RidgeStud_SteppedTopPlateRidge_T_","EdgeJoist_ Stepped End Rim 2 Ridge Joist.png" },
            {"Wood_RidgeStud_SteppedBottomPlateRidge_T_","EdgeJoist_ Stepped Start Rim 1 Ridge Joist.png" },
            {"Wood_VerticalStud_MiddleStudRidge_T_","EdgeJoist_ Middle Joist.png" },


            {"Wood_CutOpeningStud__T_","FF_JoistHoles.png" },


            {"Wood_VerticalNoggingStud_VerticalNogging_T_","FF_SecondaryJoist.png" },
            {"Wood_VerticalNoggingStud__T_","FF_SecondaryJoist.png" },
            {"Wood_VerticalNoggingStud","FF_SecondaryJoist.png" },

            {"Batting_NoggingStud_LongNogging_T_","FF_ Battens.png" },
            {"Batting_CommonSettings", "FF_ Battens.png" },


            {"Siding_NoggingStud_LongNogging_T_","FF_TransverseFlooring.png" },
            {"Siding_CommonSettings","FF_TransverseFlooring.png" },
            {"Siding_VerticalNoggingStud_VerticalNogging_T_","FF_LongitudinalFlooring.png" },
            {"Siding_VerticalNoggingStud__T_","FF_LongitudinalFlooring.png" },



            {"SecondaryFrame_CommonSettings","FF_SecondaryFrame.png" },


            {"Wood_VerticalStud__T_","FloorFraming_ Common Joist.png" },
            {"Wood_TopStud__T_","FloorFraming_ Rim Joist 2.png" },
            {"Wood_TopCover__T_","FloorFraming_ Top Cover.png" },
            {"Wood_TopCover_Sloped_T_","FloorFraming_ Top Cover.png" },
            {"Wood_BottomStud__T_","FloorFraming_ Rim Joist 1.png" },

            {"Wood_BottomPad__T_","FloorFraming_ Bottom Pad.png" },
            {"Wood_BottomPad_Sloped_T_","FloorFraming_ Bottom Pad.png" },

            {"Wood_General_Offsets","FloorFraming_ Offests.png" },

            {"Wood_TopStud_Sloped_T_","FloorFraming_ Sloped Rim Joist 2.png" },
            {"Wood_BottomStud_Sloped_T_","FloorFraming_ Sloped Rim Joist 1.png" },

            //bridging nogging
            {"BlockingNogging_All_DoNotSplit","BridgingAdditional_ If Placement Limits = Throughout.png" },
            {"BlockingNogging_All_Split","BridgingAdditional_ If Placement Limits = Throughout_SPLIT.png" },
            {"BlockingNogging_SkipOpenings_DoNotSplit","BridgingAdditional_ If Placement Limits = Throughout Except all Openings.png" },
            {"BlockingNogging_SkipOpenings_Split","BridgingAdditional_ If Placement Limits = Throughout except all Openings_SPLIT.png" },
            {"BlockingNogging_OnlyOpenings_DoNotSplit","BridgingAdditional_ If Placement Limits = Only Openings.png" },
            {"BlockingNogging_OnlyOpenings_Split","BridgingAdditional_ If Placement Limits = Only Openings_SPLIT.png" },
            {"BlockingNogging_OnlyWindowsCat_DoNotSplit","BridgingAdditional_ If Placement Limits = Only Windows.png" },
            {"BlockingNogging_OnlyWindowsCat_Split","BridgingAdditional_ If Placement Limits = Only Windows_SPLIT.png" },
            {"BlockingNogging_OnlyDoorsCat_DoNotSplit","BridgingAdditional_ If Placement Limits = Only Doors.png" },
            {"BlockingNogging_OnlyDoorsCat_Split","BridgingAdditional_ If Placement Limits = Only Doors_SPLIT.png" },
            {"BlockingNogging_OnlyOpeningsCat_DoNotSplit","BridgingAdditional_ If Placement Limits = All Openings.png" },
            {"BlockingNogging_OnlyOpeningsCat_Split","BridgingAdditional_ If Placement Limits = All Openings_SPLIT.png" },





            {"Wood_INVALID__FTS_","EndConnection LEFT.png" },
            {"Wood_INVALID__F_","EndConnection Right.png" },



        };
        #endregion
        #region Wall
        /// <summary>
        /// Wall framing table. It alone holds the door, door-to-window, corner-connection and
        /// "&gt;"-suffixed keys, so looking those up under floor or roof framing finds nothing.
        /// </summary>
        private readonly Dictionary<string, string> _filePathsWall = new Dictionary<string, string>()
        {
            {"Wood_INVALID__L_","ConnectionsL 01.png" },
            {"Wood_INVALID__FLE_","ConnectionsL 02.png" },
            {"Wood_INVALID__LI_","ConnectionsL 03.png" },
            {"Wood_INVALID__FLI_","ConnectionsL 04.png" },
            {"Wood_INVALID__T_","ConnectionsT 01.png" },
            {"Wood_INVALID__FTI_","ConnectionsT 02.png" },
            {"Wood_INVALID__V_","ConnectionsV 01.png" },
            {"Wood_INVALID__VFE_","ConnectionsV 02.png" },
            {"Wood_INVALID__VI_","ConnectionsV 03.png" },
            {"Wood_INVALID__VFI_","ConnectionsV 04.png" },
            {"Wood_KingStud_Door_F_","Doors_General 001.png" },
            {"Wood_HeaderStud_Door_F_","Doors_General 002.png" },
            {"Wood_SillStud_Door_F_","Doors_General 003.png" },
            {"Wood_TopSupportHeaderStud_Door_F_","Doors_General 004.png" },
            {"DoorOffset", "Doors_General 005.png" },
            {"Wood_TrimmerStud_Door_F_BottomFrameToHeader", "Doors_Trimmers 001.png" },
            {"Wood_TrimmerStud_Door_F_BottomFrameToTopFrame", "Doors_Trimmers 002.png" },
            {"Wood_TrimmerStud_Door_F_BottomFrameToTopSupportHeader", "Doors_Trimmers 003.png" },
            {"Wood_TrimmerStud_Door_F_HeaderToTopFrame", "Doors_Trimmers 004.png" },
            {"Wood_TrimmerStud_Door_F_SillToHeader", "Doors_Trimmers 005.png" },
            {"Wood_TrimmerStud_Door_F_SillToTopFrame", "Doors_Trimmers 006.png" },
            {"Wood_TopTrimmerStud_Door_F_","Doors_CrippleTrimmers 001.png" },
            {"Wood_BottomTrimmerStud_Door_F_","Doors_CrippleTrimmers 002.png" },
            {"Wood_TopCrippleRidgeStud_Door_T_","Doors_CrippleTrimmers 003.png" },
            {"Wood_BottomCripleStud_Door_T_","Doors_BottomCripple.png" },
            {"Wood_NoggingStud__T_","modify_Additional 01.png" },
            {"Wood_VerAdditionalElementStud__T_","modify_Additional 02.png" },
            {"Wood_VerticalBlockStud__T_","modify_Additional 03.png" },
            {"Wood_VerAdditionalElementSupportStud__T_","modify_Additional 04.png" },

            {"Wood_TopCrippleRidgeStud_CrippledBottomPlateRidge_T_","Ridge Stud - bottom plate ridge stud Bottom Cripple.png" },


            {"Wood_TopTrimmerStud_Window_F_","Openings_CrippleTrimmers 001.png" },
            {"Wood_BottomTrimmerStud_Window_F_","Openings_CrippleTrimmers 002.png" },
            {"Wood_TopCrippleRidgeStud_Window_T_","Openings_CrippleTrimmers 003.png" },
            {"Wood_BottomCripleStud_Window_T_","windowsOprnings_BottomCripple.png" },
            {"Wood_BottomCripleStud_SystemOpening_T_","windowsOprnings_BottomCripple.png" },
            {"Wood_KingStud_Window_F_","Openings_General_KingStud 001.png" },
            {"Wood_HeaderStud_Window_F_","Openings_General_Header 002.png" },
            {"Wood_SillStud_Window_F_","Openings_General 003.png" },
            {"Wood_TopSupportHeaderStud_Window_F_","Openings_General 004.png" },
            {"WindowOffset", "Openings_General 005.png" },
            {"Wood_TrimmerStud_Window_F_BottomFrameToTopFrame", "Openings_Trimmers 002.png" },
            {"Wood_TrimmerStud_Window_F_BottomFrameToHeader", "Openings_Trimmers 001.png" },
            {"Wood_TrimmerStud_Window_F_BottomFrameToTopSupportHeader", "Openings_Trimmers 003.png" },
            {"Wood_TrimmerStud_Window_F_HeaderToTopFrame", "Openings_Trimmers 004.png" },
            {"Wood_TrimmerStud_Window_F_SillToHeader", "Openings_Trimmers 005.png" },
            {"Wood_TrimmerStud_Window_F_SillToTopFrame", "Openings_Trimmers 006.png" },
            {"Wood_TopTrimmerStud_SystemOpening_F_","Openings_CrippleTrimmers 001.png" },
            {"Wood_BottomTrimmerStud_SystemOpening_F_","Openings_CrippleTrimmers 002.png" },
            {"Wood_TopCrippleRidgeStud_SystemOpening_T_","Openings_CrippleTrimmers 003.png" },
            {"Wood_KingStud_SystemOpening_F_","Openings_General_KingStud 001.png" },
            {"Wood_HeaderStud_SystemOpening_F_","Openings_General_Header 002.png" },
            {"Wood_SillStud_SystemOpening_F_","Openings_General 003.png" },
            {"Wood_TopSupportHeaderStud_SystemOpening_F_","Openings_General 004.png" },
            {"SystemOpeningOffset", "Openings_General 005.png" },
            {"Wood_TrimmerStud_SystemOpening_F_BottomFrameToTopFrame", "Openings_Trimmers 002.png" },
            {"Wood_TrimmerStud_SystemOpening_F_BottomFrameToHeader", "Openings_Trimmers 001.png" },
            {"Wood_TrimmerStud_SystemOpening_F_BottomFrameToTopSupportHeader", "Openings_Trimmers 003.png" },
            {"Wood_TrimmerStud_SystemOpening_F_HeaderToTopFrame", "Openings_Trimmers 004.png" },
            {"Wood_TrimmerStud_SystemOpening_F_SillToHeader", "Openings_Trimmers 005.png" },
            {"Wood_TrimmerStud_SystemOpening_F_SillToTopFrame", "Openings_Trimmers 006.png" },


            {"Wood_TopCrippleRidgeStud_SimpleTopPlateRidge_T_","RidgeStud 001.png" },
            {"Wood_TopCrippleRidgeStud_CrippleTopPlateRidge_T_","RidgeStud 002.png" },
            {"Wood_TopCrippleRidgeStud_SimpleBottomPlateRidge_T_","RidgeStud 003.png" },
            {"Wood_RidgeStud_SteppedTopPlateRidge_T_","RidgeStud 004.png" },
            {"Wood_RidgeStud_SteppedBottomPlateRidge_T_","RidgeStud 005.png" },
            {"Wood_VerticalStud_MiddleStudRidge_T_","RidgeStud 006.png" },



            {"Wood_VerticalNoggingStud_VerticalNogging_T_","SecondaryStud 01.png" },
            {"Wood_VerticalNoggingStud__T_","SecondaryStud 01.png" },

            {"Wood_CutOpeningStud__T_","StudHoles 01.png" },


            {"Batting_NoggingStud_LongNogging_T_","WallFraming_Additional 001.png" },
            {"Batting_CommonSettings", "WallFraming_Additional 001.png" },

            {"WoodNailer_VerticalStud__T_","WallFraming_Additional 002.png" },
            {"WoodNailer_CommonSettings","WallFraming_Additional 002.png" },
            {"WoodNailer_NoggingStud_LongNogging_T_","WallFraming_Additional 002.png" },


            {"Siding_NoggingStud_LongNogging_T_","WallFraming_Additional 003.png" },
            {"Siding_CommonSettings","WallFraming_Additional 003.png" },
            {"VerticalSiding_NoggingStud_LongNogging_T_","WallFraming_Additional 003.png" },
            {"VerticalSiding_VerticalNoggingStud_VerticalNogging_T_","WallFraming_Additional 004.png" },
            {"VerticalSiding_VerticalNoggingStud__T_","WallFraming_Additional 004.png" },
            {"VerticalSiding_CommonSettings","WallFraming_Additional 004.png" },
            {"Siding_VerticalNoggingStud_VerticalNogging_T_","WallFraming_Additional 004.png" },
            {"Siding_VerticalNoggingStud__T_","WallFraming_Additional 004.png" },


            {"WoodLog_NoggingStud_LongNogging_T_","WallFraming_Additional 005.png" },
            {"WoodLog_CommonSettings","WallFraming_Additional 005.png" },


            {"SecondaryFrame_CommonSettings","WallFraming_Additional 006.png" },


            {"Wood_VerticalStud__T_","WallFraming_General 001.png" },
            {"Wood_TopStud__T_","WallFraming_General 002.png" },
            {"Wood_TopCover__T_","WallFraming_General 003.png" },
            {"Wood_TopCover_Sloped_T_","WallFraming_General 003.png" },
            {"Wood_BottomStud__T_","WallFraming_General 004.png" },
            {"Wood_BottomStud__T_>","WallFraming_General 005.png" },
            {"Wood_BottomPad__T_","WallFraming_General 006.png" },
            {"Wood_BottomPad_Sloped_T_","WallFraming_General 006.png" },

            {"Wood_General_Offsets","WallFraming_General 007.png" },

            {"Wood_TopStud_Sloped_T_","WallFraming_General 008.png" },
            {"Wood_BottomStud_Sloped_T_","WallFraming_General 009.png" },

            {"Wood_BottomPad__T_>","WallFraming_General 010.png" },
            {"Wood_BottomPad_Sloped_T_>","WallFraming_General 010.png" },




            {"WindowToWindowCommon", "WW_TrimmerCommon 01.png" },

            {"Wood_TrimmerStud_leftWindowToWindow_F_BottomFrameToHeader", "WW_TrimmersBottomPlatetoHeader 01.png" },
            {"Wood_TrimmerStud_rightWindowToWindow_F_BottomFrameToHeader", "WW_TrimmersBottomPlatetoHeader 02.png" },
            {"Wood_TrimmerStud_middleWindowToWindow_F_BottomFrameToHeader", "WW_TrimmersBottomPlatetoHeader 03.png" },
            {"Wood_TrimmerStud_centerWindowToWindow_F_BottomFrameToHeader", "WW_TrimmersBottomPlatetoHeader 04.png" },

            {"Wood_TrimmerStud_leftWindowToWindow_F_BottomFrameToSill", "WW_TrimmersBottomPlatetoSill 01.png" },
            {"Wood_TrimmerStud_rightWindowToWindow_F_BottomFrameToSill", "WW_TrimmersBottomPlatetoSill 02.png" },
            {"Wood_TrimmerStud_middleWindowToWindow_F_BottomFrameToSill", "WW_TrimmersBottomPlatetoSill 03.png" },
            {"Wood_TrimmerStud_centerWindowToWindow_F_BottomFrameToSill", "WW_TrimmersBottomPlatetoSill 04.png" },

            {"Wood_TrimmerStud_leftWindowToWindow_F_BottomFrameToTopFrame", "WW_TrimmersBottomPlatetoTOPPlate 01.png" },
            {"Wood_TrimmerStud_rightWindowToWindow_F_BottomFrameToTopFrame", "WW_TrimmersBottomPlatetoTOPPlate 02.png" },
            {"Wood_TrimmerStud_middleWindowToWindow_F_BottomFrameToTopFrame", "WW_TrimmersBottomPlatetoTOPPlate 03.png" },
            {"Wood_TrimmerStud_centerWindowToWindow_F_BottomFrameToTopFrame", "WW_TrimmersBottomPlatetoTOPPlate 04.png" },

            {"Wood_TrimmerStud_leftWindowToWindow_F_BottomFrameToTopSupportHeader", "WW_TrimmersBottomPlatetoTOPPlateSupport 01.png" },
            {"Wood_TrimmerStud_rightWindowToWindow_F_BottomFrameToTopSupportHeader", "WW_TrimmersBottomPlatetoTOPPlateSupport 02.png" },
            {"Wood_TrimmerStud_middleWindowToWindow_F_BottomFrameToTopSupportHeader", "WW_TrimmersBottomPlatetoTOPPlateSupport 03.png" },
            {"Wood_TrimmerStud_centerWindowToWindow_F_BottomFrameToTopSupportHeader", "WW_TrimmersBottomPlatetoTOPPlateSupport 04.png" },

            {"Wood_TrimmerStud_leftWindowToWindow_F_HeaderToTopFrame", "WW_TrimmersHeadertoTOPPlate 01.png" },
            {"Wood_TrimmerStud_rightWindowToWindow_F_HeaderToTopFrame", "WW_TrimmersHeadertoTOPPlate 02.png" },
            {"Wood_TrimmerStud_middleWindowToWindow_F_HeaderToTopFrame", "WW_TrimmersHeadertoTOPPlate 03.png" },
            {"Wood_TrimmerStud_centerWindowToWindow_F_HeaderToTopFrame", "WW_TrimmersHeadertoTOPPlate 04.png" },

            {"Wood_TrimmerStud_leftWindowToWindow_F_SillToHeader", "WW_TrimmersSilltoHeader 01.png" },
            {"Wood_TrimmerStud_rightWindowToWindow_F_SillToHeader", "WW_TrimmersSilltoHeader 02.png" },
            {"Wood_TrimmerStud_middleWindowToWindow_F_SillToHeader", "WW_TrimmersSilltoHeader 03.png" },
            {"Wood_TrimmerStud_centerWindowToWindow_F_SillToHeader", "WW_TrimmersSilltoHeader 04.png" },

            {"Wood_TrimmerStud_leftWindowToWindow_F_SillToSplittedHeader", "WW_SilltoSplittedHeader 01.png" },
            {"Wood_TrimmerStud_rightWindowToWindow_F_SillToSplittedHeader", "WW_SilltoSplittedHeader 02.png" },
            {"Wood_TrimmerStud_middleWindowToWindow_F_SillToSplittedHeader", "WW_SilltoSplittedHeader 03.png" },
            {"Wood_TrimmerStud_centerWindowToWindow_F_SillToSplittedHeader", "WW_SilltoSplittedHeader 04.png" },

            {"Wood_TrimmerStud_leftWindowToWindow_F_SillToTopFrame", "WW_TrimmersSilltoTOPPlate 01.png" },
            {"Wood_TrimmerStud_rightWindowToWindow_F_SillToTopFrame", "WW_TrimmersSilltoTOPPlate 02.png" },
            {"Wood_TrimmerStud_middleWindowToWindow_F_SillToTopFrame", "WW_TrimmersSilltoTOPPlate 03.png" },
            {"Wood_TrimmerStud_centerWindowToWindow_F_SillToTopFrame", "WW_TrimmersSilltoTOPPlate 04.png" },

            {"Wood_TrimmerStud_leftWindowToWindow_F_SplittedSillToHeader", "WW_TrimmersSplittedSilltoHeader 01.png" },
            {"Wood_TrimmerStud_rightWindowToWindow_F_SplittedSillToHeader", "WW_TrimmersSplittedSilltoHeader 02.png" },
            {"Wood_TrimmerStud_middleWindowToWindow_F_SplittedSillToHeader", "WW_TrimmersSplittedSilltoHeader 03.png" },
            {"Wood_TrimmerStud_centerWindowToWindow_F_SplittedSillToHeader", "WW_TrimmersSplittedSilltoHeader 04.png" },

            {"Wood_TrimmerStud_leftWindowToWindow_F_SplittedSillToSplittedHeader", "WW_TrimmersSplittedSilltoSplittedHeader 01.png" },
            {"Wood_TrimmerStud_rightWindowToWindow_F_SplittedSillToSplittedHeader", "WW_TrimmersSplittedSilltoSplittedHeader 02.png" },
            {"Wood_TrimmerStud_middleWindowToWindow_F_SplittedSillToSplittedHeader", "WW_TrimmersSplittedSilltoSplittedHeader 03.png" },
            {"Wood_TrimmerStud_centerWindowToWindow_F_SplittedSillToSplittedHeader", "WW_TrimmersSplittedSilltoSplittedHeader 04.png" },

            {"WindowToWindowBottomCripples", "WW_TrimmersCripples 01.png" },
            {"Wood_BottomTrimmerStud_WindowToWindow_T_", "WW_TrimmersCripples 02.png" },
            {"WindowToWindowTopCripples", "WW_TrimmersCripples 03.png" },




            {"DoorToWindowCommon", "WD_TrimmerCommon 01.png" },

            {"Wood_TrimmerStud_leftDoorToWindow_F_BottomFrameToHeader", "WD_TrimmersBottomPlatetoHeader 01.png" },
            {"Wood_TrimmerStud_rightDoorToWindow_F_BottomFrameToHeader", "WD_TrimmersBottomPlatetoHeader 02.png" },
            {"Wood_TrimmerStud_middleDoorToWindow_F_BottomFrameToHeader", "WD_TrimmersBottomPlatetoHeader 03.png" },
            {"Wood_TrimmerStud_centerDoorToWindow_F_BottomFrameToHeader", "WD_TrimmersBottomPlatetoHeader 04.png" },

            {"Wood_TrimmerStud_leftDoorToWindow_F_BottomFrameToSill", "WD_TrimmersBottomPlatetoSill 01.png" },
            {"Wood_TrimmerStud_rightDoorToWindow_F_BottomFrameToSill", "WD_TrimmersBottomPlatetoSill 02.png" },
            {"Wood_TrimmerStud_middleDoorToWindow_F_BottomFrameToSill", "WD_TrimmersBottomPlatetoSill 03.png" },
            {"Wood_TrimmerStud_centerDoorToWindow_F_BottomFrameToSill", "WD_TrimmersBottomPlatetoSill 04.png" },

            {"Wood_TrimmerStud_leftDoorToWindow_F_BottomFrameToTopFrame", "WD_TrimmersBottomPlatetoTOPPlate 01.png" },
            {"Wood_TrimmerStud_rightDoorToWindow_F_BottomFrameToTopFrame", "WD_TrimmersBottomPlatetoTOPPlate 02.png" },
            {"Wood_TrimmerStud_middleDoorToWindow_F_BottomFrameToTopFrame", "WD_TrimmersBottomPlatetoTOPPlate 03.png" },
            {"Wood_TrimmerStud_centerDoorToWindow_F_BottomFrameToTopFrame", "WD_TrimmersBottomPlatetoTOPPlate 04.png" },

            {"Wood_TrimmerStud_leftDoorToWindow_F_BottomFrameToTopSupportHeader", "WD_TrimmersBottomPlatetoTOPPlateSupport 01.png" },
            {"Wood_TrimmerStud_rightDoorToWindow_F_BottomFrameToTopSupportHeader", "WD_TrimmersBottomPlatetoTOPPlateSupport 02.png" },
            {"Wood_TrimmerStud_middleDoorToWindow_F_BottomFrameToTopSupportHeader", "WD_TrimmersBottomPlatetoTOPPlateSupport 03.png" },
            {"Wood_TrimmerStud_centerDoorToWindow_F_BottomFrameToTopSupportHeader", "WD_TrimmersBottomPlatetoTOPPlateSupport 04.png" },

            {"Wood_TrimmerStud_leftDoorToWindow_F_HeaderToTopFrame", "WD_TrimmersHeadertoTOPPlate 01.png" },
            {"Wood_TrimmerStud_rightDoorToWindow_F_HeaderToTopFrame", "WD_TrimmersHeadertoTOPPlate 02.png" },
            {"Wood_TrimmerStud_middleDoorToWindow_F_HeaderToTopFrame", "WD_TrimmersHeadertoTOPPlate 03.png" },
            {"Wood_TrimmerStud_centerDoorToWindow_F_HeaderToTopFrame", "WD_TrimmersHeadertoTOPPlate 04.png" },

            {"Wood_TrimmerStud_leftDoorToWindow_F_SillToHeader", "WD_TrimmersSilltoHeader 01.png" },
            {"Wood_TrimmerStud_rightDoorToWindow_F_SillToHeader", "WD_TrimmersSilltoHeader 02.png" },
            {"Wood_TrimmerStud_middleDoorToWindow_F_SillToHeader", "WD_TrimmersSilltoHeader 03.png" },
            {"Wood_TrimmerStud_centerDoorToWindow_F_SillToHeader", "WD_TrimmersSilltoHeader 04.png" },

            {"Wood_TrimmerStud_leftDoorToWindow_F_SillToSplittedHeader", "WD_SilltoSplittedHeader 01.png" },
            {"Wood_TrimmerStud_rightDoorToWindow_F_SillToSplittedHeader", "WD_SilltoSplittedHeader 02.png" },
            {"Wood_TrimmerStud_middleDoorToWindow_F_SillToSplittedHeader", "WD_SilltoSplittedHeader 03.png" },
            {"Wood_TrimmerStud_centerDoorToWindow_F_SillToSplittedHeader", "WD_SilltoSplittedHeader 04.png" },

            {"Wood_TrimmerStud_leftDoorToWindow_F_SillToTopFrame", "WD_TrimmersSilltoTOPPlate 01.png" },
            {"Wood_TrimmerStud_rightDoorToWindow_F_SillToTopFrame", "WD_TrimmersSilltoTOPPlate 02.png" },
            {"Wood_TrimmerStud_middleDoorToWindow_F_SillToTopFrame", "WD_TrimmersSilltoTOPPlate 03.png" },
            {"Wood_TrimmerStud_centerDoorToWindow_F_SillToTopFrame", "WD_TrimmersSilltoTOPPlate 04.png" },

            {"Wood_TrimmerStud_leftDoorToWindow_F_SplittedSillToHeader", "WD_TrimmersSplittedSilltoHeader 01.png" },
            {"Wood_TrimmerStud_rightDoorToWindow_F_SplittedSillToHeader", "WD_TrimmersSplittedSilltoHeader 02.png" },
            {"Wood_TrimmerStud_middleDoorToWindow_F_SplittedSillToHeader", "WD_TrimmersSplittedSilltoHeader 03.png" },
            {"Wood_TrimmerStud_centerDoorToWindow_F_SplittedSillToHeader", "WD_TrimmersSplittedSilltoHeader 04.png" },

            {"Wood_TrimmerStud_leftDoorToWindow_F_SplittedSillToSplittedHeader", "WD_TrimmersSplittedSilltoSplittedHeader 01.png" },
            {"Wood_TrimmerStud_rightDoorToWindow_F_SplittedSillToSplittedHeader", "WD_TrimmersSplittedSilltoSplittedHeader 02.png" },
            {"Wood_TrimmerStud_middleDoorToWindow_F_SplittedSillToSplittedHeader", "WD_TrimmersSplittedSilltoSplittedHeader 03.png" },
            {"Wood_TrimmerStud_centerDoorToWindow_F_SplittedSillToSplittedHeader", "WD_TrimmersSplittedSilltoSplittedHeader 04.png" },

            {"DoorToWindowBottomCripples", "WD_TrimmersCripples 01.png" },
            {"Wood_BottomTrimmerStud_DoorToWindow_T_", "WD_TrimmersCripples 02.png" },
            {"DoorToWindowTopCripples", "WD_TrimmersCripples 03.png" },

            //bridging nogging
            {"BlockingNogging_All_DoNotSplit","BridgingAdditional_If Placement Limits = Throughout.png" },
            {"BlockingNogging_All_Split","BridgingAdditional_If Placement Limits = Throughout_SPLIT.png" },
            {"BlockingNogging_SkipOpenings_DoNotSplit","BridgingAdditional_If Placement Limits = Throughout Except all Openings.png" },
            {"BlockingNogging_SkipOpenings_Split","BridgingAdditional_If Placement Limits = Throughout Except all Openings_SPLIT.png" },
            {"BlockingNogging_OnlyOpenings_DoNotSplit","BridgingAdditional_If Placement Limits = Only through all Openings.png" },
            {"BlockingNogging_OnlyOpenings_Split","BridgingAdditional_If Placement Limits = Only through all Openings_SPLIT.png" },
            {"BlockingNogging_OnlyWindowsCat_DoNotSplit","BridgingAdditional_If Placement Limits = Only through Windows.png" },
            {"BlockingNogging_OnlyWindowsCat_Split","BridgingAdditional_If Placement Limits = Only through Windows_SPLIT.png" },
            {"BlockingNogging_OnlyDoorsCat_DoNotSplit","BridgingAdditional_If Placement Limits = Only through Doors.png" },
            {"BlockingNogging_OnlyDoorsCat_Split","BridgingAdditional_If Placement Limits = Only through Doors_SPLIT.png" },
            {"BlockingNogging_OnlyOpeningsCat_DoNotSplit","BridgingAdditional_If Placement Limits = Only through Openings.png" },
            {"BlockingNogging_OnlyOpeningsCat_Split","BridgingAdditional_If Placement Limits = Only through Openings_SPLIT.png" },




            {"Wood_INVALID__FTS_","ConnectionsGeneral 01.png" },
            {"Wood_INVALID__F_","ConnectionsGeneral 02.png" },
            {"Wood_INVALID__FS_","ConnectionsGeneral 03.png" },
            {"Wood_INVALID__FE_","ConnectionsGeneral 04.png" },
            




        };
        #endregion

        #region Constructors

        /// <summary>
        /// Generates the instance
        /// </summary>
        public PreviewImageVm(string keyPath)
        {
            // -- get file name

            if (_filePaths?.ContainsKey(keyPath) == true)
            {
                // The file name is captured once, using whichever table was current at
                // construction. If the key is absent, _fileName stays null and PathToImage returns
                // null.
                _fileName = _filePaths[keyPath];
            }

        }

        /// <summary>
        /// Builds the lookup key from frame type, stud type, view tag, connection type and, for
        /// trimmer studs only, the trimmer type. The resulting text must match a table key
        /// character for character.
        /// </summary>
        public PreviewImageVm(ConfigurationType frameType, StudType studType, string viewTag, WallJoinType type, ObservableCollectionEx<CustomJoinItemWithType> items = null)
        {
            // An empty suffix still leaves the trailing "_" in the key. The table entries without
            // a trimmer type are written to expect that.
            string trimmerType="";

            // The trimmer suffix is added only for TrimmerStud with a non-null item list. Every
            // other stud type ends its key with a bare trailing underscore.
            if (items != null && studType == StudType.TrimmerStud)
            {
                // This prefers the item the UI marks as selected and otherwise falls back to the
                // first item. An empty collection gives null here, and trimmerType then stays empty.
                var selectedItem = items.FirstOrDefault(x => x.JoinItemDefinition.IsSelectedInUI) ?? items.FirstOrDefault();

                // When this is skipped, a trimmer stud key ends in a bare underscore. For example,
                // view tag "Window" and connection F give "Wood_TrimmerStud_Window_F_". None of
                // the three tables holds a trimmer key in that form, so such a preview has no
                // file.
                if (selectedItem != null)
                {
                    // The enum value is printed by its member name and becomes the fifth key part.
                    // With view tag "leftWindowToWindow", connection F and a trimmer type that
                    // prints as "SillToHeader", the key is
                    // "Wood_TrimmerStud_leftWindowToWindow_F_SillToHeader", which the roof and
                    // wall tables hold. Only this one item's trimmer type is used. The types of
                    // the other items in the collection do not affect the key.
                    trimmerType = selectedItem.JoinItemDefinition.TrimmerData.TrimmerType.ToString();
                }

            }
            // The empty branches deliberately keep their own frame type, so keys such as
            // "Batting_NoggingStud_LongNogging_T_" or "Siding_VerticalNoggingStud__T_" can match.
            // Any other stud of those frame types falls through to the next branch and is looked
            // up as Wood.
            if (frameType == ConfigurationType.Batting && studType == StudType.NoggingStud)
            {

            }
            else if (frameType == ConfigurationType.WoodNailer && studType == StudType.NoggingStud) 
            { 
            }
            else if (frameType == ConfigurationType.Siding && studType == StudType.NoggingStud)
            {

            }
            else if (frameType == ConfigurationType.Siding && studType == StudType.VerticalNoggingStud)
            {
                

            }
            else if (frameType == ConfigurationType.VerticalSiding && studType == StudType.NoggingStud)
            {
                
            }
            else if (frameType == ConfigurationType.VerticalSiding && studType == StudType.VerticalNoggingStud)
            {
                

            }
            else if (frameType == ConfigurationType.WoodLog && studType == StudType.NoggingStud)
            {
                
            }

            else if (frameType == ConfigurationType.WoodNailer || frameType == ConfigurationType.Siding || frameType == ConfigurationType.Batting||
                frameType == ConfigurationType.VerticalSiding|| frameType == ConfigurationType.SecondaryFrame || frameType == ConfigurationType.WoodLog)
            {
                // SecondaryFrame has no exempt branch, so its studs are always looked up under
                // "Wood_..." keys.
                frameType = ConfigurationType.Wood;

            }
            // Enum values print as their member names and empty parts still keep their separators.
            // For example, Wood, TrimmerStud, "Window", F and "BottomFrameToTopFrame" give
            // "Wood_TrimmerStud_Window_F_BottomFrameToTopFrame". Wood, BottomStud, "", T and ""
            // give "Wood_BottomStud__T_", with a double underscore where the view tag is empty.
            string key = frameType + "_" + studType + "_" + viewTag + "_" + type + "_"+trimmerType;

            // -- get file name
            if (_filePaths?.ContainsKey(key) == true)
            {
                // The same rule applies here: a missing key leaves no file name, and no fallback
                // picture is chosen.
                _fileName = _filePaths[key];
            }
        }
        /// <summary>
        /// Wires trimmer changes to the caller's callback, then returns the existing preview if it
        /// still yields a path, or a freshly built one otherwise.
        /// </summary>
        public static PreviewImageVm Factory(CustomConnectionBaseBase _definition, PreviewImageVm _previewImageVm, Action PreviewImageVmChanged)
        {
            // The items affect the key only through the trimmer type, and only for TrimmerStud, as
            // the second constructor shows. This is therefore the only case in which changes to
            // the items can alter the preview. For any other stud type, or when the definition or
            // its item list is null, no callback is attached.
            if (_definition?.Items != null && _definition.Identity.StudType == StudType.TrimmerStud)
            {
                // Every item in the list gets the same callback, not just the selected one, so a
                // change to any trimmer reaches the caller. The callback stays stored on the
                // trimmer data after this call returns, and nothing in this class detaches it
                // later.
                foreach (CustomJoinItemWithType i in _definition.Items)
                {
                    // This is a plain assignment, so it replaces whatever callback was set on this
                    // trimmer data before, rather than adding to it.
                    i.JoinItemDefinition.TrimmerData.TrimmerDataChanged = PreviewImageVmChanged;
                }



            }
            // An instance whose path is null is rebuilt rather than reused. This covers an unknown
            // key as well as a host type that was not wall, floor or roof when the path was read.
            if (_previewImageVm == null || _previewImageVm.PathToImage == null)
            {
                // The item list goes to the constructor unchanged, so the trimmer type in the new
                // key comes from the same items that were just wired, again preferring the one
                // selected in the UI. The new instance uses the host type current now, not the one
                // the previous instance was built under.
                _previewImageVm = new PreviewImageVm(_definition.Identity.FrameType,
                _definition.Identity.StudType, _definition.Identity.ViewTag, _definition.Identity.ConnectionType,_definition.Items);
                
            }
            // Returns either the argument itself or a new instance, so callers must keep the
            // returned reference. An existing preview whose path is still non-null is returned
            // without rebuilding its key, even if its trimmer type has changed since. A rebuilt
            // preview can still have a null path if its new key has no entry in the current table.
            return _previewImageVm;
        }
        #endregion


        #endregion

        #region Propertie

        /// <summary>
        /// Path to image
        /// </summary>
        public string PathToImage
        {
            // The path is computed on every read and never stored. The same instance can therefore
            // give a path at one moment and null at another as the tool or host type changes. The
            // checks run in order: wood tool, then host type, then stored file name. The first
            // check that fails ends the getter with null.
            get
            {
                GLOBAL_STATE.FRAME_HOST_TYPE.ToString(); //to refresh
                
                #region host type is wood
                // Starts null and is set only on the wood-tool branch below. The other branch
                // returns immediately, so after this block the variable always holds "Wood".
                string hostType = null;
                // Only the wood tool yields a path, so the image folder segment is always "Wood".
                if (GLOBAL_STATE.IsWoodTool())
                {
                    // This value becomes the last folder before the file name. Files from all
                    // three tables are therefore looked for under Resources/FramingJoins/Wood
                    // beside the assembly. Wall, floor and roof pictures share that one folder and
                    // differ only by their file names.
                    hostType = "Wood";
                }
                else
                {
                    // Outside the wood tool no picture is offered, whatever key was stored and
                    // whatever the current host type is.
                    return null;
                }
                #endregion

                // The path is given only for the three host types that have tables. For any other,
                // null is returned even when a file name was stored.
                if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame && GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.FloorFrame&& GLOBAL_STATE.FRAME_HOST_TYPE!=FrameHostType.RoofFrame)
                {
                    // The file name is not looked up again here. If the host type has changed
                    // since construction but is still one of these three, the name found in the
                    // earlier table is used. For example, a preview built under roof framing keeps
                    // its roof file name while floor framing is current.
                    return null;
                }

                // A null file name means the key was not found at construction.
                if (string.IsNullOrEmpty(hostType) || _fileName == null)
                {
                    // By this point hostType has already been set to "Wood", so the result depends
                    // on _fileName. That field is null when the constructor found no entry for its
                    // key or found no table.
                    return null;
                }

                // - path to dll
                var assemblyPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                // Location is the full path of the assembly that contains this class, and
                // GetDirectoryName strips the file name to leave its folder. The remaining parts
                // are joined with "/" separators, which Windows file APIs accept alongside the "\"
                // in the folder part, giving for example
                // <folder>/Resources/FramingJoins/Wood/Offset.png. The string is returned without
                // checking that the file exists. File names containing spaces or "=" are used as
                // they stand, with no escaping.
                return assemblyPath + @"/" + "Resources" + @"/" + "FramingJoins" + @"/" + hostType + @"/" + _fileName;
            }
        }
        #endregion

    }

}
