/*
 * Sorts WallJoinType values into families (L, butt-L, free, V, T and split free ends) through
 * extension predicates, and builds labels for them: localized captions, group names,
 * internal/external symbols and module codes. GetCaption hands the types it does not handle to
 * GetFreeJoinCaption, and both caption methods return a fixed "--No Translation--" text when no
 * key is mapped. MirrorEquality and IsMirroredEqual treat a free start and the matching free end
 * as mirror images of each other. All members are static, and the public dictionary is the only
 * shared state.
 */
using Ac.Mui;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using System.Collections.Generic;

namespace EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes
{
    public static class WallJoinTypeUtils
    {
        /// <summary>
        /// True only for the plain L joins L and LI; the butt forms FLI and FLE are excluded.
        /// </summary>
        public static bool IsLJoin(this WallJoinType joinType)
        {
            if (joinType == WallJoinType.L || joinType == WallJoinType.LI)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The butt-L forms: FLI internal and FLE external.
        /// </summary>
        public static bool IsButtLJoin(this WallJoinType joinType)
        {
            if (joinType == WallJoinType.FLI || joinType == WallJoinType.FLE)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Covers L, LI, FLI and FLE.
        /// </summary>
        public static bool IsLOrLButt(this WallJoinType joinType)
        {
            return IsLJoin(joinType) || IsButtLJoin(joinType);
        }


        /// <summary>
        /// The internal forms of both L families, LI and FLI.
        /// </summary>
        public static bool IsInternalLJoins(this WallJoinType joinType)
        {
            if (joinType == WallJoinType.LI || joinType == WallJoinType.FLI)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The free family includes the butt-L forms FLI and FLE and the T butt FTI, but not the
        /// free V forms VFE and VFI.
        /// </summary>
        public static bool IsFJoin(this WallJoinType joinType)
        {
            switch (joinType)
            {
                case WallJoinType.F:
                case WallJoinType.FTS:
                case WallJoinType.FE:
                case WallJoinType.FS:
                case WallJoinType.FLI:
                case WallJoinType.FLE:
                case WallJoinType.FTI:
                case WallJoinType.FWS:
                case WallJoinType.FWE:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// All four V types; IsLVJoin and IsFVJoin split them into L-based (V, VI) and butt-based
        /// (VFE, VFI).
        /// </summary>
        public static bool IsVJoin(this WallJoinType joinType)
        {
            switch (joinType)
            {
                case WallJoinType.V:
                case WallJoinType.VFE:
                case WallJoinType.VFI:
                case WallJoinType.VI:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The internal V forms, VI and VFI.
        /// </summary>
        public static bool IsInternalVJoins(this WallJoinType joinType)
        {
            if (joinType == WallJoinType.VFI || joinType == WallJoinType.VI)
            {
                return true;
            }
            return false;
        }

        public static bool IsLVJoin(this WallJoinType joinType)
        {
            if (joinType == WallJoinType.V || joinType == WallJoinType.VI)
            {
                return true;
            }
            return false;
        }

        public static bool IsFVJoin(this WallJoinType joinType)
        {
            if (joinType == WallJoinType.VFE || joinType == WallJoinType.VFI)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only T; the T butt FTI is reported by IsTButt instead.
        /// </summary>
        public static bool IsTJoin(this WallJoinType joinType)
        {
            if (joinType == WallJoinType.T)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// F and FTS read their captions through FramingLocalizationUtils with an empty second
        /// argument, and the other types through Localization. FWS, FWE and non-free types get the
        /// fixed fallback text.
        /// </summary>
        internal static string GetFreeJoinCaption(this WallJoinType freeJoinType)
        {

            if (freeJoinType == WallJoinType.F)
            {
                return FramingLocalizationUtils.GetString("globalCaptionFJoinTotalyFree", "");
            }
            else if (freeJoinType == WallJoinType.FTS)
            {
                return FramingLocalizationUtils.GetString("globalCaptionFJoinTotalyFreeStart", "");
            }
            else if (freeJoinType == WallJoinType.FLI)
            {
                return Localization.GetString("globalCaptionFJoinLInner");
            }
            else if (freeJoinType == WallJoinType.FLE)
            {
                return Localization.GetString("globalCaptionFJoinLOuter");
            }
            else if (freeJoinType == WallJoinType.FS)
            {
                return Localization.GetString("globalCaptionFSplittedStart");
            }
            else if (freeJoinType == WallJoinType.FE)
            {
                return Localization.GetString("globalCaptionFSplittedEnd");
            }
            else if (freeJoinType == WallJoinType.FTI)
            {
                return Localization.GetString("globalCaptionFJoinTInner"   );
            }

            return "--No Translation--";
        }



        /// <summary>
        /// Only the four V types have a caption; any other value gets the fixed fallback.
        /// </summary>
        internal static string GetVJoinCaption(this WallJoinType joinType)
        {

            if (joinType == WallJoinType.V)
            {
                return FramingLocalizationUtils.GetString("globalCaptionVJoinExternalL", "");
            }
            else if (joinType == WallJoinType.VFE)
            {
                return FramingLocalizationUtils.GetString("globalCaptionVJoinExternalF", "");
            }
            else if (joinType == WallJoinType.VI)
            {
                return FramingLocalizationUtils.GetString("globalCaptionVJoinInternalL", "");
            }
            else if (joinType == WallJoinType.VFI)
            {
                return FramingLocalizationUtils.GetString("globalCaptionVJoinInternalF", "");
            }

            return "--No Translation--";
        }

        /// <summary>
        /// The checks run in the order L, free, V, T, so FLI and FLE count as "Free" and VFE and
        /// VFI as "V-Connections". ALL and other unmatched values give an empty string.
        /// </summary>
        public static string GetJoinGroupString(WallJoinType joinType)
        {
            if (IsLJoin(joinType))
            {
                return "L-Connections";
            }
            else if (IsFJoin(joinType))
            {
                return "Free";
            }
            else if (IsVJoin(joinType))
            {
                return "V-Connections";
            }
            else if (IsTJoin(joinType))
            {
                return "T-Connections";
            }
            return string.Empty;
        }

        /// <summary>
        /// True for the split free ends FS and FE, which GetOppositeFSplittedJoin swaps.
        /// </summary>
        public static bool IsFSplittedJoin(this WallJoinType wallJoinType)
        {
            return (wallJoinType == WallJoinType.FS || wallJoinType == WallJoinType.FE);
        }
        /// <summary>
        /// FS and FE swap; any other type comes back unchanged.
        /// </summary>
        internal static WallJoinType GetOppositeFSplittedJoin(WallJoinType wallJoinType)
        {
            if (IsFSplittedJoin(wallJoinType))
            {
                if (wallJoinType == WallJoinType.FS)
                {
                    return WallJoinType.FE;
                }
                return WallJoinType.FS;
            }
            return wallJoinType;

        }

        /// <summary>
        /// Accepts ALL plus the four L-shaped types L, LI, FLI and FLE.
        /// </summary>
        internal static bool IsValidNoggingsFilter(WallJoinType enu)
        {
            return enu == WallJoinType.ALL || enu == WallJoinType.L || enu == WallJoinType.LI || enu == WallJoinType.FLI || enu == WallJoinType.FLE;
        }

        /// <summary>
        /// Handles ALL, L and LI itself and passes the rest to GetFreeJoinCaption, so T or V yields
        /// the fallback text.
        /// </summary>
        public static string GetCaption(WallJoinType enu)
        {
            if (enu == WallJoinType.ALL)
            {
                return FramingLocalizationUtils.GetString("globalCaptionAlways", "");
            }
            else if (enu == WallJoinType.L)
            {
                return FramingLocalizationUtils.GetString("globalCaptionLConnectionOuter", "");
            }
            else if (enu == WallJoinType.LI)
            {
                return FramingLocalizationUtils.GetString("globalCaptionLConnectionInner", "");
            }
            return GetFreeJoinCaption(enu);
        }

        internal static bool IsVLJoin(WallJoinType joinType)
        {
            return joinType == WallJoinType.V || joinType == WallJoinType.VI;
        }

        public static bool IsTButt(this WallJoinType jointType)
        {
            if (jointType == WallJoinType.FTI)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// F and FTS are the totally free ends; the split ends FS and FE are not.
        /// </summary>
        public static bool IsTotalyFreeEnd(this WallJoinType joinType)
        {
            return joinType == WallJoinType.F || joinType == WallJoinType.FTS;
        }

        /// <summary>
        /// L, V, FLE and VFE return "I", and their counterparts LI, FLI, VI and VFI return "E";
        /// every other value gives an empty string.
        /// </summary>
        public static string GetInternalExternalSymbol(this WallJoinType joinType)
        {
            switch (joinType)
            {
                case WallJoinType.L:
                case WallJoinType.V:
                case WallJoinType.FLE:
                case WallJoinType.VFE:
                    return "I";
                case WallJoinType.LI:
                case WallJoinType.FLI:
                case WallJoinType.VI:
                case WallJoinType.VFI:
                    return "E";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The V joins take the module code of their L or butt-L form with a "V" in front: V gives
        /// "VLO" and VI "VLI", as VFE gives "VBO" and VFI "VBI".
        /// </summary>
        public static string GetFmModule(this WallJoinType joinType)
        {
            switch (joinType)
            {
                case WallJoinType.L:
                    return "LO";
                case WallJoinType.T:
                    return "TC";
                case WallJoinType.F:
                    return "FE";
                case WallJoinType.V:
                    return "VLO";
                case WallJoinType.LI:
                    return "LI";


                case WallJoinType.FE:
                    return "EC";
                case WallJoinType.FS:
                    return "SC";
                case WallJoinType.FLI:
                    return "BI";
                case WallJoinType.FLE:
                    return "BO";
                case WallJoinType.FTI:
                    return "TBC";
                case WallJoinType.FTS:
                    return "FS";
                case WallJoinType.VI:
                    return "VLI";
                case WallJoinType.VFE:
                    return "VBO";
                case WallJoinType.VFI:
                    return "VBI";

                // ALL, FWS and FWE have no module code and get an empty string.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The union of butt-L, free and free-V types; FLI and FLE pass both of the first two
        /// checks.
        /// </summary>
        public static bool IsAnyKindOfFreeJoin(this WallJoinType joinType)
        {
            return IsButtLJoin(joinType) || IsFJoin(joinType) || IsFVJoin(joinType);
        }

        /// <summary>
        /// Maps each free start to its end and back. The map is public and static, so any change to
        /// it alters IsMirroredEqual for every caller.
        /// </summary>
        public static Dictionary<WallJoinType, WallJoinType> MirrorEquality = new Dictionary<WallJoinType, WallJoinType>
        {
            { WallJoinType.F, WallJoinType.FTS },
            { WallJoinType.FTS, WallJoinType.F },
            { WallJoinType.FS, WallJoinType.FE },
            { WallJoinType.FE, WallJoinType.FS },
        };

        /// <summary>
        /// For a type in the map only its partner matches, so F compared with F gives false while F
        /// with FTS gives true. Other types match only themselves.
        /// </summary>
        public static bool IsMirroredEqual(this WallJoinType t1, WallJoinType t2)
        {
            if (MirrorEquality.ContainsKey(t1))
            {
                return MirrorEquality[t1] == t2;
            }
            else
            {
                return t1 == t2;
            }
        }
    }
}
