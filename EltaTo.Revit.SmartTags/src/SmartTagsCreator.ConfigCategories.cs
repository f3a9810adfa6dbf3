using System.Collections.Generic;
using System.Linq;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using Autodesk.Revit.DB;

public partial class SmartTagsCreator
{
    /// <summary>
    /// The categories of the elements the configuration tags: a rule's own category, or for a
    /// group rule (category -1) the category its filters read, of each rule that has at least one
    /// detail whose tag type (or, for multi-rebar details, annotation type) the document holds.
    /// The types found are kept in the caches for the tagging that follows.
    /// </summary>
    private static List<BuiltInCategory> CollectTagConfigElementCategories(TaggingConfiguration tagConfig,
        Dictionary<string, FamilySymbol> cashedTagFamilySymbols, Document doc, Dictionary<string, ElementType> cashedAnnotationSymbols)
    {
        bool HasTagType(TaggingDetails td) =>
            IndependentTagUtils.FindTagFamilySymbol(cashedTagFamilySymbols, doc, td.TaggingTemplate.TaggingGUID.GUID, td.TaggingTemplate.TaggingGUID.Name) != null
            || (td.TagMultiRebarAnnotation
                && IndependentTagUtils.FindTagFamilySymbol(cashedAnnotationSymbols, doc, td.TaggingTemplate.TaggingGUID.GUID, td.TaggingTemplate.TaggingGUID.Name) != null);

        return tagConfig.TaggingRules
            .Where(rule => rule.TaggingDetails != null && rule.TaggingDetails.Any(HasTagType))
            .Select(rule => rule.Category == -1 ? rule.FilterParameterCategory : (BuiltInCategory)rule.Category)
            .Distinct()
            .ToList();
    }
}
