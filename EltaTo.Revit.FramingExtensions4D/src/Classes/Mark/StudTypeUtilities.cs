/*
 * Maps StudType values to localized captions and sorts them into named groups used elsewhere in
 * framing. GetEnumName builds a caption from the stud type, the configuration type, an optional
 * tab tag and the global frame host type. Because it reads GLOBAL_STATE.FRAME_HOST_TYPE, its
 * result for the same arguments changes with that global value. GetStudType goes the other way,
 * turning a wall join type into the matching join stud type. Most remaining methods are fixed
 * set-membership predicates or one-to-one conversions between related stud kinds.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using System;
using Config = EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark
{
  public static class StudTypeUtilities
  {
    /// <summary>
    /// Для метки фрагмента
    /// </summary>
    public static string GetEnumName(this StudType studType,
      Config.ConfigurationType ct,
      StructuralMaterialType mt = StructuralMaterialType.Wood,
      string tabTag = "")
    {
      // Stud types without a case here fall through to the if-chain after the switch. BottomStud
      // and TopStud also reach that chain through their break when the configuration type has no
      // matching case. No check in that chain matches either of them, so they end at the
      // single-space result.
      switch (studType)
      {
        case StudType.TopCover:
          // The tag checks are exact, case-sensitive string comparisons, and they run before any
          // configuration check. With the default empty tag, neither check matches.
          if (tabTag == "NonSlopedPlate") return FramingLocalizationUtils.GetString("globalCaptionNonSlopedTopCover");
          if (tabTag == "SlopedPlate") return FramingLocalizationUtils.GetString("globalCaptionSlopedTopCover");
          return FramingLocalizationUtils.GetString("globalCaptionTopCover");
        case StudType.BottomPad:
          if (tabTag == "NonSlopedPlate") return FramingLocalizationUtils.GetString("globalCaptionNonSlopedBottomPad");
          if (tabTag == "SlopedPlate") return FramingLocalizationUtils.GetString("globalCaptionSlopedBottomPad");
          return FramingLocalizationUtils.GetString("globalCaptionBottomPad");
        case StudType.MainFramePart:
          return FramingLocalizationUtils.GetString("globalCaptionInsulation");
        case StudType.BottomStud:
          if (tabTag == "NonSlopedPlate") return FramingLocalizationUtils.GetString("globalCaptionNonSlopedBottomPlate");
          if (tabTag == "SlopedPlate") return FramingLocalizationUtils.GetString("globalCaptionSlopedBottomPlate");
          // Example: BottomStud with ct WoodLog and an empty tag returns the log bottom-plate
          // caption. With a configuration type not listed below, the switch breaks, and the method
          // returns " ".
          switch (ct)
          {
            case Config.ConfigurationType.Wood:
            case Config.ConfigurationType.Steel:
            case Config.ConfigurationType.WoodNailer:
            case Config.ConfigurationType.SecondaryFrame:
              return FramingLocalizationUtils.GetString("globalCaptionBottomPlate");

            case Config.ConfigurationType.WoodLog:
              return FramingLocalizationUtils.GetString("globalCaptionBottomPlateLog");

            case Config.ConfigurationType.Siding:
            case Config.ConfigurationType.VerticalSiding:
              return FramingLocalizationUtils.GetString("globalCaptionBottomPlate");

            case Config.ConfigurationType.Batting:
              // Under Batting, a floor frame host gives the rim-batten caption. Any other host
              // type gives the ordinary bottom-plate caption.
              if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.FloorFrame)
                return FramingLocalizationUtils.GetString("globalCaptionRimBatten");
              else
                return FramingLocalizationUtils.GetString("globalCaptionBottomPlate");
          }
          break;
        case StudType.TopStud:
          if (tabTag == "NonSlopedPlate") return FramingLocalizationUtils.GetString("globalCaptionNonSlopedTopPlate");
          if (tabTag == "SlopedPlate") return FramingLocalizationUtils.GetString("globalCaptionSlopedTopPlate");
          switch (ct)
          {
            case Config.ConfigurationType.Wood:
            case Config.ConfigurationType.Steel:
            case Config.ConfigurationType.WoodNailer:
            case Config.ConfigurationType.SecondaryFrame:
              return FramingLocalizationUtils.GetString("globalCaptionTopPlate");

            case Config.ConfigurationType.WoodLog:
              return FramingLocalizationUtils.GetString("globalCaptionTopPlateLog");

            case Config.ConfigurationType.Siding:
            case Config.ConfigurationType.VerticalSiding:
              return FramingLocalizationUtils.GetString("globalCaptionTopPlate");

            case Config.ConfigurationType.Batting:
              // This mirrors the bottom-plate Batting case but appends " II". On floor frames,
              // that keeps the top rim batten's caption distinct from the bottom one.
              if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.FloorFrame)
                return FramingLocalizationUtils.GetString("globalCaptionRimBatten") + " II";
              else
                return FramingLocalizationUtils.GetString("globalCaptionTopPlate");
          }
          break;
        case StudType.WallEndLEnd:
          // Only the exact tag "LInternal" selects the inner caption. Every other tag, including
          // the empty default, gives the outer one.
          if (tabTag == "LInternal")
            return FramingLocalizationUtils.GetString("globalCaptionLConnectionInner");
          return FramingLocalizationUtils.GetString("globalCaptionLConnectionOuter");

        case StudType.WallEndFEnd:
          try
          {
            // The tag is read as a WallJoinType name through Enum.TryParse, which is
            // case-sensitive and also accepts numeric strings. Example: the tag "F" parses to
            // WallJoinType.F and returns its free-join caption. A tag that does not parse, or an
            // exception from the caption lookup, which the empty catch absorbs, falls back to the
            // generic F-connection caption.
            if (!string.IsNullOrWhiteSpace(tabTag))
            {
              // This starting value is always overwritten by TryParse's out argument. It never
              // decides the result, because a failed parse skips the return.
              WallJoinType wjt = WallJoinType.F;
              if (Enum.TryParse(tabTag, out wjt))
                return wjt.GetFreeJoinCaption();
            }
          }
          catch { }
          return FramingLocalizationUtils.GetString("globalCaptionFConnection");

        case StudType.WallEndStud:
          return FramingLocalizationUtils.GetString("globalCaptionEndConnectionStud");

        case StudType.WallStartSegmentStud:
          return FramingLocalizationUtils.GetString("globalCaptionWallStartSegmentStud");

        case StudType.WallEndSegmentStud:
          return FramingLocalizationUtils.GetString("globalCaptionEndConnectionStud");

        case StudType.TJoinStud:
          return FramingLocalizationUtils.GetString("globalCaptionTConnection");

        case StudType.VJoinStud:
          try
          {
            // This follows the same parse-or-fallback path as the F-end case, but asks the parsed
            // join type for its V-join caption.
            if (!string.IsNullOrWhiteSpace(tabTag))
            {
              WallJoinType wjt = WallJoinType.F;
              if (Enum.TryParse(tabTag, out wjt))
                return wjt.GetVJoinCaption();
            }
          }
          catch { }
          return FramingLocalizationUtils.GetString("globalCaptionVConnectionTree");

        case StudType.VerticalStud:
          // Every host type other than WallFrame, not only floors, gets the floor variant of the
          // caption.
          if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame)
            return FramingLocalizationUtils.GetString("globalCaptionVerticalStudFloor");
          return FramingLocalizationUtils.GetString("globalCaptionVerticalStud");

        case StudType.KingStud:
          return FramingLocalizationUtils.GetString("globalCaptionKingStud");

        case StudType.TrimmerStud:
          return FramingLocalizationUtils.GetString("globalCaptionTrimmer");

        case StudType.TopTrimmerStud:
          return FramingLocalizationUtils.GetString("globalCaptionTopTrimmer");

        case StudType.BottomTrimmerStud:
          return FramingLocalizationUtils.GetString("globalCaptionBottomTrimmer");

        case StudType.TopCrippleStud:
          return FramingLocalizationUtils.GetString("globalCaptionTopCripple");

        case StudType.BottomCripleStud:
          return FramingLocalizationUtils.GetString("globalCaptionBottomCripple");

        case StudType.SillStud:
          return FramingLocalizationUtils.GetString("globalCaptionSillPlate");

        case StudType.HeaderStud:
          return FramingLocalizationUtils.GetString("globalCaptionHeader");

        case StudType.TopSupportHeaderStud:
          return FramingLocalizationUtils.GetString("globalCaptionTopSupportHeader");

        case StudType.RidgeStud:
          return FramingLocalizationUtils.GetString("globalCaptionRidgeStud");

        case StudType.NoggingStud:
        case StudType.NoggingStud2:
          // NoggingStud and NoggingStud2 share captions. Configuration types with no case here,
          // such as Wood or Steel, leave the inner switch and get the second nogging caption.
          switch (ct)
          {
            case Config.ConfigurationType.WoodLog:
              return FramingLocalizationUtils.GetString("globalCaptionLog");

            case Config.ConfigurationType.Siding:
            case Config.ConfigurationType.VerticalSiding:
              // On a non-wall host, siding is captioned as flooring. VerticalSiding becomes
              // longitudinal flooring and Siding becomes transverse flooring. On walls, both get
              // the plain siding caption.
              if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame)
              {
                if (ct == Config.ConfigurationType.VerticalSiding)
                  return FramingLocalizationUtils.GetString("glocalCaptionLongitudinalFlooring");
                else
                  return FramingLocalizationUtils.GetString("glocalCaptionTransverseFlooring");
              }
              return FramingLocalizationUtils.GetString("globalCaptionSiding");

            case Config.ConfigurationType.Batting:
              if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame)
                return FramingLocalizationUtils.GetString("globalCaptionBatten");
              return FramingLocalizationUtils.GetString("globalCaptionHorizontalNailer");
          }
          return FramingLocalizationUtils.GetString("globalCaptionNogging2");

        case StudType.VerticalNoggingStud:
          // Which configuration types count as siding is decided by
          // ConfigurationTypeUtils.IsSidingConfiguration. Siding on a non-wall host reads as
          // longitudinal flooring, matching the vertical-siding branch above.
          if (Config.ConfigurationTypeUtils.IsSidingConfiguration(ct))
          {
            if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame)
              return FramingLocalizationUtils.GetString("glocalCaptionLongitudinalFlooring");
            else
              return FramingLocalizationUtils.GetString("globalCaptionVerticalSiding");
          }
          else return FramingLocalizationUtils.GetString("globalCaptionVerticalNogging");

        case StudType.VerticalFreeNoggingStud:
          return FramingLocalizationUtils.GetString("globalCaptionVerticalFreeNoggingSecondaryFrame");

        case StudType.VerAdditionalElementSupportStud:
          return FramingLocalizationUtils.GetString("globalCaptionVerticalSupportStud");

        case StudType.PreassembledOpening:
          return FramingLocalizationUtils.GetString("globalCaptionPreassembledOpening");

        case StudType.BracingStud:
          if (tabTag == "CornerBrace")
            return FramingLocalizationUtils.GetString("globalCaptionCornerBrace");
          return FramingLocalizationUtils.GetString("globalCaptionBracing");

        case StudType.BracingGroupStud:
          return FramingLocalizationUtils.GetString("globalCaptionBracingGroup");

        case StudType.SheetingWallOrPart:
          return FramingLocalizationUtils.GetString("globalCaptionFramingSheeting");

        case StudType.Sheeting2:
          return FramingLocalizationUtils.GetString("globalCaptionFramingSheeting2");

        case StudType.Assembly:
          return FramingLocalizationUtils.GetString("globalCaptionAssembly");

        case StudType.BlockStud:
          return FramingLocalizationUtils.GetString("globalCaptionBlock");
      }

      // These types are checked one after another because the switch above has no case for them.
      // Any type matched nowhere gets a single space rather than a localized caption.
      if (studType == StudType.CutOpeningStud)
        return FramingLocalizationUtils.GetString("tabHorizontalServiceHoles");
      if (studType == StudType.HorAdditionalElementStud)
        return FramingLocalizationUtils.GetString("tabHorizontalAdditionalElements");
      if (studType == StudType.VerAdditionalElementStud)
        return FramingLocalizationUtils.GetString("globalCaptionAdditionalStud");
      if (studType == StudType.VerHoleElement)
        return FramingLocalizationUtils.GetString("tabVerticalServiceHoles");
      if (studType == StudType.DetailsOnHorizontal)
        return FramingLocalizationUtils.GetString("tabDetailsOnHorizontal");
      if (studType == StudType.DetailsOnStud)
        return FramingLocalizationUtils.GetString("tabDetailsOnStud");
      if (studType == StudType.DetailsOnVerticalFace)
        return FramingLocalizationUtils.GetString("tabDetailsOnVerticalFaces");
      if (studType == StudType.BottomSupportSillStud)
        return FramingLocalizationUtils.GetString("globalCaptionBottomSupportSill");

      return " ";
    }

    /// <summary>
    /// The checks run in order: F, then L, then exact T, then V. So a join type that passes more
    /// than one predicate takes the earliest match. An unmatched join type, or an exception from a
    /// predicate that the empty catch absorbs, gives WallEndStud.
    /// </summary>
    public static StudType GetStudType(WallJoinType joinType)
    {
      try
      {
        if (joinType.IsFJoin())
          return StudType.WallEndFEnd;
        if (joinType.IsLJoin())
          return StudType.WallEndLEnd;
        if (joinType == WallJoinType.T)
          return StudType.TJoinStud;
        if (joinType.IsVJoin())
          return StudType.VJoinStud;
      }
      catch { }
      return StudType.WallEndStud;
    }

    /// <summary>
    /// Only the two cripple kinds and the plain vertical stud pass. King studs themselves are not
    /// in this set.
    /// </summary>
    public static bool IsStudTypeValidForRotateElementsLikeKings(StudType studType)
      => studType == StudType.BottomCripleStud ||
         studType == StudType.TopCrippleStud ||
         studType == StudType.VerticalStud;

    /// <summary>
    /// Both sides must match. The horizontal member must be a top or bottom plate, or a top cover
    /// or bottom pad, and the vertical member must be a king, trimmer or bottom trimmer. Example:
    /// (TopStud, TopTrimmerStud) is false because the top trimmer is not in the vertical set.
    /// </summary>
    public static bool IsStudTypeValidForTopBottomPlateAndOpeningRecalculation(StudType horizontralStudType, StudType verticStudType)
    {
      return (horizontralStudType == StudType.TopStud || horizontralStudType == StudType.BottomStud || horizontralStudType.IsTopCoverOrBottomPad()) &&
        (verticStudType == StudType.KingStud || verticStudType == StudType.TrimmerStud || verticStudType == StudType.BottomTrimmerStud);
    }

    /// <summary>
    /// The horizontal side accepts the same plates, covers and pads as the opening check. The
    /// vertical side must be exactly RidgeStud.
    /// </summary>
    public static bool IsStudTypeValidForRidgeAndTopBottomPlateRecalculation(StudType horizontralStudType, StudType verticStudType)
    {
      return (IsTopBottomPlate(horizontralStudType) || horizontralStudType.IsTopCoverOrBottomPad()) && verticStudType == StudType.RidgeStud;
    }

    public static bool IsTopBottomPlate(StudType horizontralStudType)
      => horizontralStudType == StudType.TopStud || horizontralStudType == StudType.BottomStud;

    /// <summary>
    /// This covers both vertical nogging kinds. IsVerticalFreeNogging and IsVerticalNoggingSingle
    /// below each test just one of them.
    /// </summary>
    public static bool IsVerticalNogging(this StudType studType)
      => studType == StudType.VerticalNoggingStud || studType == StudType.VerticalFreeNoggingStud;

    public static bool IsVerticalFreeNogging(this StudType studType)
      => studType == StudType.VerticalFreeNoggingStud;

    public static bool IsVerticalNoggingSingle(this StudType studType)
      => studType == StudType.VerticalNoggingStud;

    /// <summary>
    /// The two horizontal nogging kinds here are the same pair that share captions in GetEnumName.
    /// </summary>
    internal static bool IsHorizontalNogging(this StudType studType)
      => studType == StudType.NoggingStud || studType == StudType.NoggingStud2;

    public static bool IsOnTopOfHeader(StudType studType)
      => studType == StudType.TopCrippleStud || studType == StudType.TopTrimmerStud;

    /// <summary>
    /// Only the two sheeting layers have stud equivalents. Any other layer type yields
    /// StudType.INVALID, so callers need to test for it before using the result.
    /// </summary>
    public static StudType FramingLayerTypeToStudType(Frame.Layers.FrameLayerType frameLayerType)
    {
      if (frameLayerType == Frame.Layers.FrameLayerType.Sheeting)
        return StudType.SheetingWallOrPart;
      if (frameLayerType == Frame.Layers.FrameLayerType.Sheeting2)
        return StudType.Sheeting2;
      return StudType.INVALID;
    }

    public static bool IsAdditionalStud(StudType studsType)
    {
      return studsType == StudType.VerAdditionalElementStud || studsType == StudType.HorAdditionalElementStud;
    }

    /// <summary>
    /// The set includes the frame-bottom header and sill kinds, but not HeaderFrameStud,
    /// SillFrameStud or TopSupportHeaderStud.
    /// </summary>
    public static bool IsOpeningElement(StudType studType)
    {
      return studType == StudType.BottomCripleStud || studType == StudType.HeaderStud || studType == StudType.KingStud ||
        studType == StudType.BottomTrimmerStud || studType == StudType.SillStud || studType == StudType.TopCrippleStud ||
        studType == StudType.TopTrimmerStud || studType == StudType.TrimmerStud || studType == StudType.HeaderFrameBottom || studType == StudType.SillFrameBottom;
    }

    /// <summary>
    /// This is true when the type is either cripple kind or either top/bottom trimmer kind, as
    /// decided by the two predicates below.
    /// </summary>
    public static bool IsTopBottomCripplesAntTrimmers(this StudType studType)
    {
      return ((IsTopBottomCripples(studType)) || (IsTopBottomTrimmers(studType)));
    }

    public static bool IsTopBottomCripples(this StudType studType)
    {
      return ((studType == StudType.BottomCripleStud) || (studType == StudType.TopCrippleStud));
    }

    public static bool IsTopBottomTrimmers(this StudType studType)
    {
      return ((studType == StudType.BottomTrimmerStud) || (studType == StudType.TopTrimmerStud));
    }

    public static bool IsKingTrimmer(this StudType studType)
    {
      return ((studType == StudType.KingStud) || (studType == StudType.TrimmerStud));
    }
    public static bool IsTopSupportHeader(this StudType studType)
    {
      return studType == StudType.TopSupportHeaderStud;
    }
    /// <summary>
    /// The header and sill predicates each accept the plain stud plus its frame-bottom and
    /// frame-stud variants, three types apiece.
    /// </summary>
    public static bool IsHeaderLikeStud(this StudType studType)
    {
      return ((studType == StudType.HeaderStud) || (studType == StudType.HeaderFrameBottom) || (studType == StudType.HeaderFrameStud));
    }

    public static bool IsSillLikeStud(this StudType studType)
    {
      return ((studType == StudType.SillStud) || (studType == StudType.SillFrameBottom) || (studType == StudType.SillFrameStud));
    }

    public static bool IsTopCoverOrBottomPad(this StudType studType)
    {
      return studType == StudType.TopCover || studType == StudType.BottomPad;
    }

    public static bool IsTopOrBottomPlate(this StudType studType)
    {
      return studType == StudType.TopStud || studType == StudType.BottomStud;
    }

    public static bool IsBottomPlateOrBottomPad(this StudType studType)
    {
      return studType == StudType.BottomStud || studType == StudType.BottomPad;
    }

    /// <summary>
    /// This is the reverse of the cover/pad grouping: TopCover maps to TopStud and BottomPad to
    /// BottomStud. Every other input, including the plates themselves, returns INVALID.
    /// </summary>
    public static StudType GetTopBottomPlateFromPadCover(this StudType plateType)
    {
      switch (plateType)
      {
        case StudType.TopCover:
          return StudType.TopStud;
        case StudType.BottomPad:
          return StudType.BottomStud;
        default:
          return StudType.INVALID;
      }
    }

    /// <summary>
    /// This matches only a single brace or a bracing group, not the corner-brace tag variant, which
    /// is still a BracingStud.
    /// </summary>
    public static bool IsAnyKindOfBracing(this StudType studType)
    {
      return studType == StudType.BracingGroupStud || studType == StudType.BracingStud;
    }

    /// <summary>
    /// Типы элементов, которые не фигурируют при создании/удалении элементов в бетоне
    /// </summary>
    public static bool IsDisabledInConcrete(this StudType studType)
    {
      // The list covers join, nogging, bracing, sheeting, block, additional, detail and hole
      // types, plus MainFramePart. Plates, kings, trimmers, cripples, headers and sills are
      // absent, so they return false.
      return studType == StudType.WallEndLEnd || studType == StudType.TJoinStud || studType == StudType.NoggingStud || studType == StudType.NoggingStud2 ||
        studType == StudType.BracingStud || studType == StudType.BracingGroupStud || studType == StudType.Sheeting2 || studType == StudType.SheetingWallOrPart ||
        studType == StudType.VJoinStud || studType == StudType.BlockStud || studType == StudType.AdditionalVerticalBlock || studType == StudType.VerAdditionalElementStud ||
        studType == StudType.HorAdditionalElementStud || studType == StudType.VerAdditionalElementSupportStud || studType == StudType.DetailsOnHorizontal || studType == StudType.DetailsOnStud ||
        studType == StudType.VerHoleElement || studType == StudType.VerticalFreeNoggingStud || studType == StudType.MainFramePart || studType == StudType.DetailsOnVerticalFace;
    }

    public static bool IsVerticalElement(this StudType studType)
    {
      // Besides the regular studs, the listed types include the L, F, T and V join studs, both
      // vertical noggings and the additional sill, header and formwork kinds. Horizontal members
      // such as plates, headers, sills, horizontal noggings and bracing are not listed, so they
      // return false.
      switch (studType)
      {
        case StudType.WallEndStud:
        case StudType.VerticalStud:
        case StudType.KingStud:
        case StudType.TrimmerStud:
        case StudType.TopTrimmerStud:
        case StudType.BottomTrimmerStud:
        case StudType.TopCrippleStud:
        case StudType.BottomCripleStud:
        case StudType.TJoinStud:
        case StudType.RidgeStud:
        case StudType.WallEndLEnd:
        case StudType.WallEndFEnd:
        case StudType.VJoinStud:
        case StudType.BlockStud:
        case StudType.VerAdditionalElementStud:
        case StudType.VerticalNoggingStud:
        case StudType.AdditionalSupportStudFromCurtainWall:
        case StudType.VerticalFreeNoggingStud:
        case StudType.TopCrippleRidgeStud:
        case (StudType.AdditionalSillHeader):
        case (StudType.AdditionalSillCripple):
        case (StudType.AdditionalHeaderCripple):
        case (StudType.AdditionalFormwork):
          return true;
      }
      return false;
    }
  }
}
