/*
 * Builds measurement configurations out of MeasureRule objects. Each rule is tied to a Revit
 * built-in category, a group id, a point-based flag and the view types it applies to. The
 * constructor fills four view-type arrays through Initialize, and Create and
 * CreateGridsAndLevelsConfiguration pass those arrays to the rules they build, so both depend on
 * construction having run first. Grid and level rules get every measurement side set to the
 * location line through InitializeLineMeasureRule. Static helpers expose the view-type sets, a
 * rebar rule builder, a fallback category lookup and fixed category lists for use outside the
 * factory.
 */
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using EltaTo.Revit.FramingDimensioning.Common.Factories;
using System.Collections.Generic;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories
{
  /// <summary>
  /// Implements IFactory with the configuration name as its input. Create is virtual, so a subclass
  /// can change the rule set while still using the view arrays filled at construction.
  /// </summary>
  public class DefaultMeasureConfigurationFactory : IFactory<MeasureConfiguration, string>
  {
    public DefaultMeasureConfigurationFactory()
    {
      // Must run before any Create call, because the rule builders read the view arrays it assigns
      // and those fields are null until then.
      Initialize();
    }

    /// <summary>
    /// View types for the point-and-face-based detail rules: Section, Horizontal, Vertical and
    /// Diagonal, taken from GetPointBasedDetailsAvailableViews.
    /// </summary>
    private ElementViewType[] _pointBasedDetailsAvailableViews;
    /// <summary>
    /// Holds the same four view types as the detail set, in the order Horizontal, Vertical,
    /// Section, Diagonal. It is used for framing, walls, floors, ducts, pipes, cable trays,
    /// conduits and the GroupId 6 rule.
    /// </summary>
    private ElementViewType[] _standardAvailableViews;
    /// <summary>
    /// Section only. It is used by the grid, level, window, door, fitting and foundation rules and
    /// by the point-based GroupId 2 and GroupId 4 rules.
    /// </summary>
    private ElementViewType[] _pointBasedElementsAvailableViews; 
    /// <summary>
    /// Horizontal and Section. It is used only by the two OST_Parts rules.
    /// </summary>
    private ElementViewType[] _partAvailableViews;

    /// <summary>
    /// Rebuilds the rule list on every call, so a caller can change one configuration without
    /// affecting later ones. The view arrays handed to the rules are the same instances on every
    /// call made to one factory.
    /// </summary>
    public virtual MeasureConfiguration Create(string name)
    {
      // Grids and levels share GroupId 5 and Section-only views. They are built before the list so
      // that the location-line setup can be applied to them.
      var gridRule = new MeasureRule(_pointBasedElementsAvailableViews)
                                           {
                                             Category = (long)BuiltInCategory.OST_Grids,
                                             GroupId = 5
                                           };

      var levelRule = new MeasureRule(_pointBasedElementsAvailableViews)
                                         {
                                            Category = (long)BuiltInCategory.OST_Levels,
                                            GroupId = 5
                                          };
      // Both rules are referenced only from the list below, so setting their sides here acts on
      // the same objects that end up in the list. Unlike CreateGridsAndLevelsConfiguration, no
      // Measure flag is switched on here.
      InitializeLineMeasureRule(gridRule);
      InitializeLineMeasureRule(levelRule);
      // Rules that set no Category here (GroupId 2, 4 and 6, and the detail rule from
      // GetPointAndFaceBasedDetailDim1) are described by GroupId and IsPointBased instead.
      // GetCategoryForParametersWhenCategoryInvalid maps GroupId 4 to structural columns and
      // GroupId 6 to structural framing.
      return new MeasureConfiguration()
             {
               Name = name,
               Rules = new List<MeasureRule>
                       {
                         new MeasureRule(_standardAvailableViews) 
                         {
                           Category = (long)BuiltInCategory.OST_StructuralFraming
                         },
                         new MeasureRule(_standardAvailableViews) 
                         {
                           Category = (long)BuiltInCategory.OST_StructuralFraming
                         },
                         new MeasureRule(_standardAvailableViews) 
                         {
                           Category = (long)BuiltInCategory.OST_StructuralFraming
                         },
                         GetPointAndFaceBasedDetailDim1(),
                         new MeasureRule(_pointBasedElementsAvailableViews)
                         {
                           GroupId = 2,
                           IsPointBased = true
                         },
                         new MeasureRule(_standardAvailableViews)
                         {
                           Category = (long)BuiltInCategory.OST_Walls
                         },
                         new MeasureRule(_partAvailableViews)
                         {
                          Category = (long)BuiltInCategory.OST_Parts,
                           IsPointBased = true
                         },
                         new MeasureRule(_partAvailableViews)
                         {
                           Category = (long)BuiltInCategory.OST_Parts,
                           IsPointBased = true,
                           GroupId = -99
                         },
                         new MeasureRule(_pointBasedElementsAvailableViews)
                         {
                           Category = (long)BuiltInCategory.OST_Windows,
                           IsPointBased = true
                         },
                         new MeasureRule(_pointBasedElementsAvailableViews)
                         {
                           Category = (long)BuiltInCategory.OST_Doors,
                           IsPointBased = true
                         },
                         new MeasureRule(_pointBasedElementsAvailableViews)
                         {
                           GroupId = 4,
                           IsPointBased = true
                         },
                         new MeasureRule(_standardAvailableViews)
                         {
                            Category = (long)BuiltInCategory.OST_DuctCurves
                         },
                         new MeasureRule(_standardAvailableViews) 
                         {
                            Category = (long)BuiltInCategory.OST_PipeCurves
                         },
                         new MeasureRule(_standardAvailableViews) 
                         {
                           Category = (long)BuiltInCategory.OST_CableTray
                         },
                         new MeasureRule(_standardAvailableViews) 
                         {
                           Category = (long)BuiltInCategory.OST_Conduit
                         },

                         new MeasureRule(_pointBasedElementsAvailableViews)
                         {
                           Category = (long)BuiltInCategory.OST_DuctFitting,
                           IsPointBased = true
                         },
                         new MeasureRule(_pointBasedElementsAvailableViews)
                         {
                           Category = (long)BuiltInCategory.OST_PipeFitting,
                           IsPointBased = true
                         },
                         new MeasureRule(_pointBasedElementsAvailableViews)
                         {
                           Category = (long)BuiltInCategory.OST_ConduitFitting,
                           IsPointBased = true
                         },
                         new MeasureRule(_pointBasedElementsAvailableViews)
                         {
                           Category = (long)BuiltInCategory.OST_CableTrayFitting,
                           IsPointBased = true
                         },
                         new MeasureRule(_pointBasedElementsAvailableViews)
                         {
                           Category = (long)BuiltInCategory.OST_StructuralFoundation,
                           IsPointBased = true
                         },
                         new MeasureRule(_standardAvailableViews) 
                         {
                           Category = (long)BuiltInCategory.OST_Floors
                         },
                         gridRule,
                         levelRule,
                             new MeasureRule(_standardAvailableViews)
                             {
                                 GroupId = 6
                             },

                             GetRebarRule()
                       }
             };
    }

    /// <summary>
    /// Builds a configuration holding at most a grid rule and a level rule, in that order. With
    /// both flags false it returns a named configuration with no rules added. It calls Rules.Add
    /// directly, so it relies on MeasureConfiguration creating its own Rules list.
    /// </summary>
    public MeasureConfiguration CreateGridsAndLevelsConfiguration(string name,bool includeGrids = true,bool includeLevels = true)
    {
        MeasureConfiguration configuration = new MeasureConfiguration() { Name = name };



        if (includeGrids)
        {
            var gridRule = new MeasureRule(_pointBasedElementsAvailableViews)
            {
                Category = (long)BuiltInCategory.OST_Grids,
                GroupId = 5
            };
            // Switches on vertical and horizontal measuring only for the first MeasureDetails
            // entry. This indexing expects the MeasureRule constructor to have created at least
            // one entry and throws otherwise.
            gridRule.MeasureDetails[0].VerticalDetails.Measure= true;
            gridRule.MeasureDetails[0].HorizontalDetails.Measure= true;
            // Runs after the Measure flags are set and changes only measurement sides, so those
            // flags are kept.
            InitializeLineMeasureRule(gridRule);
            configuration.Rules.Add(gridRule);
        }

        if (includeLevels)
        {
            var levelRule = new MeasureRule(_pointBasedElementsAvailableViews)
            {
                Category = (long)BuiltInCategory.OST_Levels,
                GroupId = 5
            };
            // Same setup as the grid rule: the first detail entry measures vertically and
            // horizontally, then every side is moved to the location line.
            levelRule.MeasureDetails[0].VerticalDetails.Measure= true;
            levelRule.MeasureDetails[0].HorizontalDetails.Measure= true;
            InitializeLineMeasureRule(levelRule);
            configuration.Rules.Add(levelRule);
        }
        return configuration;
    }


    /// <summary>
    /// Returns a fresh point-based GroupId 1 rule over the detail view types.
    /// GetPointAndFaceBasedDetailDim1 and GetPointAndFaceBasedDetailDim3 build the same settings,
    /// each call returning its own instance.
    /// </summary>
    protected MeasureRule GetPointAndFaceBasedDetailDim2()
    {
      return new MeasureRule(_pointBasedDetailsAvailableViews)
             {
               GroupId = 1,
               IsPointBased = true
             };
    }

    protected MeasureRule GetPointAndFaceBasedDetailDim3()
    {
      return new MeasureRule(_pointBasedDetailsAvailableViews)
             {
               GroupId = 1,
               IsPointBased = true
             };
    }

    /// <summary>
    /// Called by Create. A new instance comes back on each call, so no configuration shares this
    /// rule object with another.
    /// </summary>
    protected MeasureRule GetPointAndFaceBasedDetailDim1()
    {
      return new MeasureRule(_pointBasedDetailsAvailableViews)
             {
               GroupId = 1,
               IsPointBased = true
             };
    }

    

    /// <summary>
    /// Passes a freshly allocated rebar view array rather than a field, so each call gets its own
    /// array.
    /// </summary>
    protected MeasureRule GetRebarRule()
    {
      return GetRebarRule(GetRebarAvailableViews());
    }

    /// <summary>
    /// Public and static so callers can build a rebar rule with their own view set. It only sets
    /// Category to OST_Rebar and passes availableViews straight to the RebarMeasureRule
    /// constructor.
    /// </summary>
    public static RebarMeasureRule GetRebarRule(IEnumerable< ElementViewType> availableViews)
    {
      return new RebarMeasureRule(availableViews)
             {
               Category = (long)BuiltInCategory.OST_Rebar
             };
    }

    /// <summary>
    /// Picks the category to read parameters from, checking in a fixed order where the first match
    /// wins: GroupId 6, then face-or-host point-based details, then GroupId 4, then Category -1,
    /// else the rule's own Category. For example, a rule with GroupId 4 and Category OST_Walls
    /// returns OST_StructuralColumns. A GroupId 6 rule returns OST_StructuralFraming even when it
    /// is also a face-or-host detail.
    /// </summary>
    public static long GetCategoryForParametersWhenCategoryInvalid(IRuleTaggingMeasure rule)
    {
      if (rule.GroupId == 6)
        return (long)BuiltInCategory.OST_StructuralFraming;
      if (rule.IsFaceOrHostPointBasedDetails())
        return (long)(BuiltInCategory)(-2009030);
      if (rule.GroupId == 4)
        return (long)BuiltInCategory.OST_StructuralColumns;
      // A Category of -1 falls back to the same raw value as the face-or-host branch above.
      if (rule.Category == -1)
        return (long)(BuiltInCategory)(-2009030);
      return rule.Category;
    }

    /// <summary>
    /// Sets the measurement side to LocationLine for all five detail kinds in every MeasureDetails
    /// entry, and for the horizontal and vertical near details. If MeasureDetails is empty, only
    /// the near details change.
    /// </summary>
    private void InitializeLineMeasureRule(MeasureRule rule)
    {
        foreach (var measreRule in rule.MeasureDetails)
        {
            measreRule.HorizontalDetails.MeasurementsSide = MeasureSide.LocationLine;
            measreRule.VerticalDetails.MeasurementsSide = MeasureSide.LocationLine;
            measreRule.LengthDetails.MeasurementsSide = MeasureSide.LocationLine;
            measreRule.DiagonalAcrossDetails.MeasurementsSide = MeasureSide.LocationLine;
            measreRule.TotalDiagonalDetails.MeasurementsSide = MeasureSide.LocationLine;
        }

        rule.MeasureNearDetails.HorizontalDetails.MeasurementsSide = MeasureSide.LocationLine;
        rule.MeasureNearDetails.VerticalDetails.MeasurementsSide = MeasureSide.LocationLine;
    }

    /// <summary>
    /// The detail and standard arrays come from the static builders, so each factory instance owns
    /// fresh arrays. The Section-only and part arrays are built inline here.
    /// </summary>
    private void Initialize()
    {
      _pointBasedDetailsAvailableViews = GetPointBasedDetailsAvailableViews();
      _standardAvailableViews = GetStandardAvailableViews();
      _pointBasedElementsAvailableViews = new[]
                                          {
                                            ElementViewType.Section
                                          };
     _partAvailableViews = new[]
                            {
                              ElementViewType.Horizontal,
                              ElementViewType.Section
                            };
    }

    /// <summary>
    /// Each static view builder returns a new array per call, so a caller changing its array
    /// affects neither the factory fields nor other callers.
    /// </summary>
    public static ElementViewType[] GetPointBasedDetailsAvailableViews()
    {
      return new[]
             {
               ElementViewType.Section,
               ElementViewType.Horizontal,
               ElementViewType.Vertical,
               ElementViewType.Diagonal
             };
    }

    public static  ElementViewType[] GetStandardAvailableViews()
    {
      return new[]
             {
               ElementViewType.Horizontal,
               ElementViewType.Vertical,
               ElementViewType.Section,
               ElementViewType.Diagonal
             };
    }

    /// <summary>
    /// Differs from the standard set by having ParallelSection in place of Diagonal.
    /// </summary>
    public static ElementViewType[] GetRebarAvailableViews()
    {
        return new[]
               {
                   ElementViewType.Horizontal,
                   ElementViewType.Vertical,
                   ElementViewType.Section,
                   ElementViewType.ParallelSection
               };
    }

    /// <summary>
    /// These are public static mutable lists shared by every user of the class. The 20 values here
    /// include all 13 of SmartDimensionsExcludedCategoriesFromAllModelCategories, leaving the first
    /// seven unexcluded.
    /// </summary>
    public static List<BuiltInCategory> SmartDimensionsSupportedCategories = new List<BuiltInCategory>()
                                                        {
                                                    
                                                          (BuiltInCategory)(-2009030),
                                                          (BuiltInCategory)(-2000151),
                                                          (BuiltInCategory)(-2001320),
                                                          (BuiltInCategory)(-2000011),
                                                          (BuiltInCategory)(-2000269),
                                                          (BuiltInCategory)(-2000014),
                                                          (BuiltInCategory)(-2000023),
                                                          (BuiltInCategory)(-2008000),
                                                          (BuiltInCategory)(-2008044),
                                                          (BuiltInCategory)(-2008130),
                                                          (BuiltInCategory)(-2008132),
                                                          (BuiltInCategory)(-2008010),
                                                          (BuiltInCategory)(-2008049),
                                                          (BuiltInCategory)(-2008128),
                                                          (BuiltInCategory)(-2008126),
                                                          (BuiltInCategory)(-2001300),
                                                          (BuiltInCategory)(-2000032),
                                                          (BuiltInCategory)(-2009000),
                                                          (BuiltInCategory)(-2000220),
                                                          (BuiltInCategory)(-2000240)
                                                        };
    public static List<BuiltInCategory> SmartDimensionsExcludedCategoriesFromAllModelCategories = new List<BuiltInCategory>()
                                                                                                     {
                                                                                                       (BuiltInCategory)(-2008000),
                                                                                                       (BuiltInCategory)(-2008044),
                                                                                                       (BuiltInCategory)(-2008130),
                                                                                                       (BuiltInCategory)(-2008132),
                                                                                                       (BuiltInCategory)(-2008010),
                                                                                                       (BuiltInCategory)(-2008049),
                                                                                                       (BuiltInCategory)(-2008128),
                                                                                                       (BuiltInCategory)(-2008126),
                                                                                                       (BuiltInCategory)(-2001300),
                                                                                                       (BuiltInCategory)(-2000032),
                                                                                                       (BuiltInCategory)(-2009000),
                                                                                                       (BuiltInCategory)(-2000220),
                                                                                                       (BuiltInCategory)(-2000240)
                                                                                                     };
    /// <summary>
    /// Holds ten values, and all except -2001330 also appear in SmartDimensionsSupportedCategories.
    /// </summary>
    public static List<BuiltInCategory> SmartDimensionsFamilyInstaceCategories = new List<BuiltInCategory>()
                                                                                   {
                                                                                           (BuiltInCategory)(-2001320),
                                                                                           (BuiltInCategory)(-2000014),
                                                                                           (BuiltInCategory)(-2000023),
                                                                                           (BuiltInCategory)(-2001300),
                                                                                           (BuiltInCategory)(-2001330),
                                                                                           (BuiltInCategory)(-2009030),
                                                                                           
                                                                                           (BuiltInCategory)(-2008010),
                                                                                           (BuiltInCategory)(-2008049),
                                                                                           (BuiltInCategory)(-2008128),
                                                                                           (BuiltInCategory)(-2008126)
                                                                                         };
  }
}
