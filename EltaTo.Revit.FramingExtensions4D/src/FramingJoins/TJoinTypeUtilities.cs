/*
 * Reads TJoinType names as they stand, without stripping "Metal", using regexes anchored mostly on
 * the leading "T" to get Y and X counts. From these it derives a beam total and a configuration
 * length. It also lists which T joins each material allows and which place all beams in the
 * center. Parsing failures return 0.
 */
#nullable disable
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using EltaTo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB.Structure;
using System;
using System.Text.RegularExpressions;

namespace EltaTo.Revit.FramingExtensions4D.FramingJoins;

public static class TJoinTypeUtilities
{
    /// <summary>
    /// Steel allows nine Metal-suffixed values plus _CustomJoin. Every other material is checked
    /// against the list of twelve wood values plus _CustomJoin.
    /// </summary>
    public static bool IsConfigurationAllowed(TJoinType joinType, StructuralMaterialType woodOrMetal)
    {
        if (woodOrMetal == StructuralMaterialType.Steel)
        {
            if (joinType == TJoinType.T0Y0X0ZMetal || joinType == TJoinType.T2YE0X0Y0ZMetal || joinType == TJoinType.T2YE1XSAMetal || joinType == TJoinType.T2YS0X0Z0Metal || joinType == TJoinType.T2YEC0X0Y0ZMetal || joinType == TJoinType.T2YSDB1XSAMetal || joinType == TJoinType.T2YSDB0XSAMetal || joinType == TJoinType.T1YELC1XSA0ZMetal || joinType == TJoinType.T1YERC1XSA0ZMetal || joinType == TJoinType._CustomJoin)
                return true;
        }
        else if (joinType == TJoinType.T2YE1XSA || joinType == TJoinType.T2YSD1XSA || joinType == TJoinType.T2YSD1XSAB || joinType == TJoinType.T2YP0X1ZB || joinType == TJoinType.T0Y0X0Z || joinType == TJoinType.T2YE0X0Y0Z || joinType == TJoinType.T1YC0X0Z || joinType == TJoinType.T1YEL1XSA || joinType == TJoinType.T1YER1XSA || joinType == TJoinType.T2YELR1XSA || joinType == TJoinType.T0Y1XSA || joinType == TJoinType.T2YAT1XSA || joinType == TJoinType._CustomJoin)
            return true;
        return false;
    }

    public static int GetCountInYDirectionFirst(TJoinType type)
    {
        try
        {
            // Reads the single digit right after a "T". "T2YE1XSA" gives 2, and a name without a
            // T-digit-Y pattern, such as _CustomJoin, gives 0.
            foreach (Match match in new Regex("T(?<YCount>\\d)Y").Matches(Enum.GetName(typeof (TJoinType), type)))
                return int.Parse(match.Groups["YCount"].Value);
        }
        catch
        {
        }
        return 0;
    }

    public static int GetCountInYDirectionExternalFirst(TJoinType type)
    {
        try
        {
            // Matches only when the leading Y group is followed directly by E. "T1YEL1XSA" gives
            // 1, while "T2YSD1XSA" gives 0.
            foreach (Match match in new Regex("T(?<YCount>\\d)YE").Matches(Enum.GetName(typeof (TJoinType), type)))
                return int.Parse(match.Groups["YCount"].Value);
        }
        catch
        {
        }
        return 0;
    }

    public static int GetCountInYDirectionInternalFirst(TJoinType type)
    {
        try
        {
            foreach (Match match in new Regex("T(?<YCount>\\d)YI").Matches(Enum.GetName(typeof (TJoinType), type)))
                return int.Parse(match.Groups["YCount"].Value);
        }
        catch
        {
        }
        return 0;
    }

    public static int GetCountInXDirectionSidedAutomatic(TJoinType type)
    {
        try
        {
            // "T2YAT1XSA" gives 1.
            foreach (Match match in new Regex("(?<XCount>\\d)XSA").Matches(Enum.GetName(typeof (TJoinType), type)))
                return int.Parse(match.Groups["XCount"].Value);
        }
        catch
        {
        }
        return 0;
    }

    /// <summary>
    /// Unlike the FrameEndType version, the side is only the single character after "nX".
    /// "T2YE1XSA" gives 1 with side GetSide("S"). A GetSide exception reaches the outer catch,
    /// which returns the count already parsed.
    /// </summary>
    public static int GetCountAndSindeInXDirection(TJoinType type, out FrameSide side)
    {
        int xCount = 0;
        side = FrameSide.Undefined;
        try
        {
            foreach (Match countMatch in new Regex("(?<XCount>\\d)X").Matches(Enum.GetName(typeof (TJoinType), type)))
            {
                xCount = int.Parse(countMatch.Groups["XCount"].Value);
                foreach (Match sideMatch in new Regex("\\dX(?<XSide>.)").Matches(Enum.GetName(typeof (TJoinType), type)))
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
    /// Only the leading Y count and the first X count are added, so "T2YSD1XSA" gives 3. In
    /// "T2YE0X0Y0Z", the later "0Y" and the Z parts are ignored.
    /// </summary>
    public static int GetTotalBeamCount(TJoinType type)
    {
        int beamCount = 0;
        try
        {
            beamCount += TJoinTypeUtilities.GetCountInYDirectionFirst(type);
            FrameSide side = FrameSide.Undefined;
            beamCount += TJoinTypeUtilities.GetCountAndSindeInXDirection(type, out side);
        }
        catch
        {
        }
        return beamCount;
    }

    public static double GetConfigLength(TJoinType type, double b, double h)
    {
        double configLength = 0.0;
        try
        {
            int countInYdirectionFirst = TJoinTypeUtilities.GetCountInYDirectionFirst(type);
            FrameSide side = FrameSide.Undefined;
            int inXdirectionSided = TJoinTypeUtilities.GetCountAndSindeInXDirection(type, out side);
            // The Y count is multiplied by b, and h is added once whenever any X beam exists,
            // whatever the X count is. With "T2YE1XSA", b = 1.5 and h = 3.5, the result is 2 × 1.5
            // + 3.5 = 6.5.
            configLength = (double) countInYdirectionFirst * b;
            if (inXdirectionSided > 0)
                configLength += h;
        }
        catch
        {
        }
        return configLength;
    }

    /// <summary>
    /// Compares exact names against the same four values that the enum overload below checks.
    /// </summary>
    internal static bool IsAllBeamInCenterConfigurationType(string configurationString) => configurationString == "T1YEL1XSA" || configurationString == "T1YER1XSA" || configurationString == "T2YELR1XSA" || configurationString == "T0Y1XSA";

    internal static bool IsAllBeamInCenterConfigurationType(TJoinType join) => join == TJoinType.T1YEL1XSA || join == TJoinType.T1YER1XSA || join == TJoinType.T2YELR1XSA || join == TJoinType.T0Y1XSA;

    /// <summary>
    /// T2YELR1XSA counts as both left and right, so it passes this check and the right-side one.
    /// </summary>
    internal static bool IsBeamInCenterConfigurationTypeAndLeft(TJoinType join) => join == TJoinType.T1YEL1XSA || join == TJoinType.T2YELR1XSA;

    internal static bool IsBeamInCenterConfigurationTypeAndRight(TJoinType join) => join == TJoinType.T1YER1XSA || join == TJoinType.T2YELR1XSA;
}
