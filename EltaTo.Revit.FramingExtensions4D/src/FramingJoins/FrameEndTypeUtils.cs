/*
 * Interprets FrameEndType values by parsing their enum names: "Metal" is stripped first, then
 * regexes read single-digit counts before the Y, YS, YE and X tokens, along with the side letter
 * that follows some of those tokens. GetTotalBeamCount adds these partial counts together, with a
 * few hard-coded overrides, and passes custom joins on to their connection definition. Tag
 * generation combines opening-type and join-group lookups into a resource subpath and a label.
 * IsConfigurationAllowed filters end types by join kind, configuration type and material. The
 * parsing helpers catch every exception and return 0 or an empty string instead.
 */
#nullable disable
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using EltaTo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Config = EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace EltaTo.Revit.FramingExtensions4D.FramingJoins;

public static class FrameEndTypeUtils
{
    public static string GetFrameEndTypeNameForParsing(FrameEndType endType)
    {
        // Removing "Metal" lets metal variants parse like their wood counterparts, so
        // "_2YSD0XMetal" becomes "_2YSD0X". An undefined value has no name, which makes this call
        // throw, and the parsing callers below catch that and return 0.
        return System.Enum.GetName(typeof(FrameEndType), endType).Replace("Metal", "");
    }

    /// <summary>
    /// Returns true for a fixed set of eleven values, and _CustomJoin is one of them.
    /// </summary>
    public static bool IsSideToSideStudOffset(FrameEndType enu)
        => enu == FrameEndType._2YSD0X
            || enu == FrameEndType._3YSD0X
            || enu == FrameEndType._2YSD0XMetal
            || enu == FrameEndType._CustomJoin
            || enu == FrameEndType._3YSDD0X
            || enu == FrameEndType._4YSDD0X
            || enu == FrameEndType._1YSD0X
            || enu == FrameEndType._2YSD0XSpecial
            || enu == FrameEndType._2YSDD0XSpecial
            || enu == FrameEndType._2YSDDD0XSpecial
            || enu == FrameEndType._2YSD1XEA;

    /// <summary>
    /// Values with no EnumPriority attribute get 999 and so sort last. OrderBy is stable, so values
    /// with equal priority keep the order that GetValues returned.
    /// </summary>
    public static List<FrameEndType> GetSortedLJoinEnumValues()
    {
        List<FrameEndType> list = new List<FrameEndType>();
        foreach (object obj in System.Enum.GetValues(typeof(FrameEndType)))
            list.Add((FrameEndType) obj);
        return list.OrderBy<FrameEndType, int>(e => TJoinTypeUtils.GetPriority(e)).ToList<FrameEndType>();
    }

    /// <summary>
    /// Unlike the public FrameEndType overload, this overload has no try block, so exceptions from
    /// the description or group lookups reach the caller.
    /// </summary>
    internal static string GenereateFrameEndTag(
        TJoinType endType,
        WallJoinType jt)
    {
        string metalTag = FrameEndTypeUtils.IsMetal(endType);
        return FrameEndTypeUtils.GenerateFrameendTag(jt, metalTag);
    }

    public static string GenereateFrameEndTag(
        FrameEndType endType,
        WallJoinType jt)
    {
        // Any failure in the lookups produces an empty tag instead of an exception.
        try
        {
            string metalTag = FrameEndTypeUtils.IsMetal(endType);
            return FrameEndTypeUtils.GenerateFrameendTag(jt, metalTag);
        }
        catch
        {
        }
        return "";
    }

    /// <summary>
    /// With metalTag "Metal", group "A" and description "B", the result is
    /// "RES_IMG_SUBPATHConnections/Metal-Connections/A/B/;FRAMING_JOIN;Metal", with ";V" appended
    /// for a V join. There is no separator between the prefix and the folder.
    /// </summary>
    private static string GenerateFrameendTag(WallJoinType jt, string metalTag)
    {
        string openingTypeTag = OpeningHeaderTypeUtils.GetDescription(jt);
        string joinGroupPlacementTag = WallJoinTypeUtils.GetJoinGroupString(jt);
        string connectionsFolder = "Connections";
        if (!string.IsNullOrWhiteSpace(metalTag))
            connectionsFolder += "/Metal-Connections";
        string theFolderFullPath = string.Empty;
        // The folder part is added only when both the description and the group string are
        // non-blank. Otherwise only the label is returned.
        if (!string.IsNullOrWhiteSpace(openingTypeTag) && !string.IsNullOrWhiteSpace(joinGroupPlacementTag))
            theFolderFullPath = connectionsFolder + "/" + joinGroupPlacementTag + "/" + openingTypeTag + "/";
        // An empty metalTag still leaves the separator in place, giving "FRAMING_JOIN;".
        string specialLabel = "FRAMING_JOIN;" + metalTag;
        if (WallJoinTypeUtils.IsVJoin(jt))
            specialLabel += ";V";
        return !string.IsNullOrWhiteSpace(theFolderFullPath) ? "RES_IMG_SUBPATH" + theFolderFullPath + ";" + specialLabel : specialLabel;
    }

    /// <summary>
    /// Returns the text "Metal" or "" rather than a bool. The caller uses the result directly as
    /// the metal tag.
    /// </summary>
    public static string IsMetal(FrameEndType endType)
    {
        try
        {
            if (endType.ToString().Contains("Metal"))
                return "Metal";
        }
        catch
        {
        }
        return "";
    }

    public static string IsMetal(TJoinType endType)
    {
        try
        {
            if (endType.ToString().Contains("Metal"))
                return "Metal";
        }
        catch
        {
        }
        return "";
    }

    /// <summary>
    /// The checks run in this order: a custom join passes first, then the F, L and V branches run.
    /// An F join that matches nothing falls through to the L and V checks instead of returning
    /// false straight away. The configuration type is read only in the F and L branches.
    /// </summary>
    public static bool IsConfigurationAllowed(
        FrameEndType endType,
        WallJoinType joinType,
        Config.ConfigurationType ct,
        StructuralMaterialType woodOrMetal)
    {
        if (endType.IsCustomJoin())
            return true;
        if (joinType.IsFJoin())
        {
            // For siding and vertical siding, only the 0Y0X and 1Y0X end types (or their Metal
            // forms) are allowed.
            if (ct == Config.ConfigurationType.Siding || ct == Config.ConfigurationType.VerticalSiding)
            {
                if (woodOrMetal == StructuralMaterialType.Steel)
                {
                    if (endType == FrameEndType._0Y0XMetal || endType == FrameEndType._1Y0XMetal)
                        return true;
                }
                else if (endType == FrameEndType._0Y0X || endType == FrameEndType._1Y0X)
                    return true;
            }
            else if (woodOrMetal == StructuralMaterialType.Steel)
            {
                if (endType == FrameEndType._1Y0XMetal || endType == FrameEndType._0Y0XMetal || endType == FrameEndType._2YSD0XMetal || endType == FrameEndType._CustomJoin)
                    return true;
            }
            else
            {
                if (endType == FrameEndType._1Y0X || endType == FrameEndType._2Y0X || endType == FrameEndType._0Y0X || endType == FrameEndType._2YSD0X || endType == FrameEndType._3YSD0X)
                    return true;
                if (joinType.IsFJoin() && endType == FrameEndType._1YSD0X)
                    return true;
                // _1Y1XR, _3YSDD0X and _4YSDD0X are limited to FLI and FLE, although the next
                // check admits _3YSDD0X for any F join.
                if (endType == FrameEndType._1Y1XR && (joinType == WallJoinType.FLI || joinType == WallJoinType.FLE))
                    return true;
                if ((endType == FrameEndType._3YSDD0X || endType == FrameEndType._4YSDD0X) && (joinType == WallJoinType.FLI || joinType == WallJoinType.FLE))
                    return true;
                if (endType == FrameEndType._3YSDD0X && joinType.IsFJoin())
                    return true;
            }
        }
        if (joinType.IsLJoin())
        {
            if (ct == Config.ConfigurationType.Siding || ct == Config.ConfigurationType.VerticalSiding)
            {
                if (woodOrMetal == StructuralMaterialType.Steel)
                {
                    if (endType == FrameEndType._0Y0XMetal || endType == FrameEndType._1Y0XMetal)
                        return true;
                }
                else if (endType == FrameEndType._0Y0X || endType == FrameEndType._1Y0X)
                    return true;
            }
            else if (woodOrMetal == StructuralMaterialType.Steel)
            {
                if (endType == FrameEndType._0Y0XMetal || endType == FrameEndType._1Y0XMetal || endType == FrameEndType._1Y1YEMetal || endType == FrameEndType._1Y1XAMetal || endType == FrameEndType._1Y2XSMetal || endType == FrameEndType._2YS0YMetal || endType == FrameEndType._2YS1YEMetal || endType == FrameEndType._1Y1YECMetal || endType == FrameEndType._2YSD0XMetal || endType == FrameEndType._1Y1XAHECMetal)
                    return true;
            }
            else
            {
                // Because && binds tighter than ||, the IsLJoin condition applies only to the
                // final _3YSDD0X term.
                if (endType == FrameEndType._0Y0X || endType == FrameEndType._1Y0X || endType == FrameEndType._1Y2XS || endType == FrameEndType._1Y1XA || endType == FrameEndType._1Y1YB1Y0X || endType == FrameEndType._1Y1XEA || endType == FrameEndType._2YSD0X || endType == FrameEndType._2YSD1XEA || endType == FrameEndType._1Y1XA1Y || endType == FrameEndType._2Y1XA || endType == FrameEndType._3YSDD0X && joinType.IsLJoin())
                    return true;
            }
        }
        else if (joinType.IsVJoin())
        {
            if (woodOrMetal == StructuralMaterialType.Steel)
            {
                // Steel V joins allow only _1Y0XMetal. Wood V joins allow the seven cases in the
                // switch below.
                if (endType == FrameEndType._1Y0XMetal)
                    return true;
            }
            else
            {
                switch (endType)
                {
                    case FrameEndType._1Y0X:
                    case FrameEndType._1Y0XV:
                    case FrameEndType._0Y0X:
                    case FrameEndType._1YSD0X:
                    case FrameEndType._2YSD0X:
                    case FrameEndType._2YSDD0XSpecial:
                    case FrameEndType._2YSDDD0XSpecial:
                        return true;
                }
            }
        }
        // Join types that are neither F, L nor V always end up here.
        return false;
    }

    private static bool IsCustomJoinsAllowed() => true;

    public static bool IsCustomJoin(this FrameEndType endType) => endType == FrameEndType._CustomJoin;

    public static int GetCountInYDirectionFirst(FrameEndType endType)
    {
        try
        {
            // Only the digit directly after the underscore counts, and the first match is
            // returned. "_2YSD0X" gives 2, a two-digit prefix finds no match, and a name with no
            // match gives 0.
            foreach (Match match in new Regex("_(?<YCount>\\d)Y").Matches(FrameEndTypeUtils.GetFrameEndTypeNameForParsing(endType)))
                return int.Parse(match.Groups["YCount"].Value);
        }
        catch
        {
        }
        return 0;
    }

    public static int GetCountInYDirectionLast(FrameEndType endType)
    {
        try
        {
            // \b needs a non-word character or the end of the string after the Y. Enum names
            // contain only word characters, so only a Y that ends the name matches. "_1Y1XA1Y"
            // gives 1, and "_2YS0YMetal", once stripped, gives 0.
            foreach (Match match in new Regex("(?<YCount>\\d)Y\\b").Matches(FrameEndTypeUtils.GetFrameEndTypeNameForParsing(endType)))
                return int.Parse(match.Groups["YCount"].Value);
        }
        catch
        {
        }
        return 0;
    }

    public static int GetCountInYDirectionFirstSided(FrameEndType endType)
    {
        FrameSide side = FrameSide.Undefined;
        return FrameEndTypeUtils.GetCountInYDirectionFirstSided(endType, out side);
    }

    /// <summary>
    /// The count comes from "_nYS", and the side comes from the single character after "YS".
    /// "_2YSD0X" gives 2 with side GetSide("D"). A failing GetSide leaves side as it was but still
    /// returns the count.
    /// </summary>
    public static int GetCountInYDirectionFirstSided(FrameEndType endType, out FrameSide side)
    {
        side = FrameSide.Undefined;
        try
        {
            foreach (Match countMatch in new Regex("_(?<YCount>\\d)YS").Matches(FrameEndTypeUtils.GetFrameEndTypeNameForParsing(endType)))
            {
                int countInYdirection = int.Parse(countMatch.Groups["YCount"].Value);
                try
                {
                    foreach (Match sideMatch in new Regex("_\\dYS(?<YSide>.)").Matches(FrameEndTypeUtils.GetFrameEndTypeNameForParsing(endType)))
                    {
                        side = FrameSideUtilities.GetSide(sideMatch.Groups["YSide"].Value);
                    }
                }
                catch
                {
                }
                return countInYdirection;
            }
        }
        catch
        {
        }
        return 0;
    }

    public static int GetCountInYDirectionFirstExternal(FrameEndType endType)
    {
        FrameSide side = FrameSide.Undefined;
        return FrameEndTypeUtils.GetCountInYDirectionFirstExternal(endType, out side);
    }

    /// <summary>
    /// Unlike the first-count pattern, this one is not tied to the underscore, so it finds a later
    /// "nYE". "_1Y1YEC" gives 1 with side GetSide("C"). "_1Y1YEMetal" gives 1, but its side stays
    /// Undefined because nothing follows "YE" once "Metal" is stripped.
    /// </summary>
    public static int GetCountInYDirectionFirstExternal(FrameEndType endType, out FrameSide side)
    {
        side = FrameSide.Undefined;
        try
        {
            foreach (Match countMatch in new Regex("(?<YCount>\\d)YE").Matches(FrameEndTypeUtils.GetFrameEndTypeNameForParsing(endType)))
            {
                int countInYdirection = int.Parse(countMatch.Groups["YCount"].Value);
                try
                {
                    foreach (Match sideMatch in new Regex("\\dYE(?<YSide>.)").Matches(FrameEndTypeUtils.GetFrameEndTypeNameForParsing(endType)))
                    {
                        side = FrameSideUtilities.GetSide(sideMatch.Groups["YSide"].Value);
                    }
                }
                catch
                {
                }
                return countInYdirection;
            }
        }
        catch
        {
        }
        return 0;
    }

    /// <summary>
    /// The count comes from the first "nX". The side comes from all non-digit characters after
    /// "nX", and the last match wins. "_2YSD1XEA" gives 1 with side GetSide("EA"), and "_1Y1XA1Y"
    /// gives 1 with side GetSide("A"). A GetSide exception is caught by the outer handler, which
    /// still returns the count already parsed.
    /// </summary>
    public static int GetCountAndSindeInXDirection(FrameEndType endType, out FrameSide side)
    {
        int xCount = 0;
        side = FrameSide.Undefined;
        try
        {
            foreach (Match countMatch in new Regex("(?<XCount>\\d)X").Matches(FrameEndTypeUtils.GetFrameEndTypeNameForParsing(endType)))
            {
                xCount = int.Parse(countMatch.Groups["XCount"].Value);
                foreach (Match sideMatch in new Regex("\\dX(?<XSide>\\D*)").Matches(FrameEndTypeUtils.GetFrameEndTypeNameForParsing(endType)))
                {
                    side = FrameSideUtilities.GetSide(sideMatch.Groups["XSide"].Value);
                }
                return xCount;
            }
        }
        catch
        {
        }
        return xCount;
    }

    /// <summary>
    /// A custom join is counted by its connection definition. Any exception along the EndType,
    /// ConnectionConfig, CustomConnection, Definition chain yields 0.
    /// </summary>
    public static int GetTotalBeamCount(EndFrameSegment wallEndSegment)
    {
        try
        {
            return !wallEndSegment.EndType.IsCustomJoin() ? FrameEndTypeUtils.GetTotalBeamCount(wallEndSegment.EndType) : wallEndSegment.ConnectionConfig.CustomConnection.Definition.GetTotalBeamCount();
        }
        catch
        {
        }
        return 0;
    }

    private static int GetTotalBeamCount(FrameEndType endType)
    {
        int beamCount = 0;
        try
        {
            // These overrides replace the parsed totals: _1YSD0X would parse to 1 but returns 2,
            // and the two Special values would parse to 2 but return 3. These are the same three
            // values that IsFirstVirtualBeam reports.
            if (endType == FrameEndType._1YSD0X)
                return 2;
            if (endType == FrameEndType._2YSD0XSpecial || endType == FrameEndType._2YSDD0XSpecial)
                return 3;
            beamCount += FrameEndTypeUtils.GetCountInYDirectionFirstSided(endType);
            // The first-count pattern also matches "_nYS", so falling back only when the sided
            // count is 0 stops the leading digit from being counted twice.
            if (beamCount == 0)
                beamCount += FrameEndTypeUtils.GetCountInYDirectionFirst(endType);
            beamCount += FrameEndTypeUtils.GetCountInYDirectionFirstExternal(endType);
            FrameSide side = FrameSide.Undefined;
            beamCount += FrameEndTypeUtils.GetCountAndSindeInXDirection(endType, out side);
            // Example: "_1Y1XA1Y" gives 0 sided, then 1 first, 0 external, 1 X and 1 last, for a
            // total of 3. "_2YSD1XEA" gives 2 sided plus 1 X, for a total of 3.
            beamCount += FrameEndTypeUtils.GetCountInYDirectionLast(endType);
        }
        catch
        {
        }
        return beamCount;
    }

    internal static bool IsSecondYOtherType(FrameEndType frameEndType) => frameEndType == FrameEndType._2YSD0X || frameEndType == FrameEndType._2YSD0XMetal || frameEndType == FrameEndType._CustomJoin || frameEndType == FrameEndType._2YSDDD0XSpecial;

    internal static bool IsFirstVirtualBeam(FrameEndType endType) => endType == FrameEndType._1YSD0X || endType == FrameEndType._2YSD0XSpecial || endType == FrameEndType._2YSDD0XSpecial;
}
