/*
 * Keeps the static state that smart tagging uses to offer parameter filters: a provider of
 * per-category filters built from the active document and its selected linked files, and a fixed
 * list of built-in parameter filters. PrepareSmartTags is the entry point. It writes configuration
 * paths on every call, but rebuilds both filter sources only when the active document's path
 * changes or a reload is forced. The two lookup methods join the built-in list with the provider's
 * filters for one category, so PrepareSmartTags must run before either of them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.BimCore.Filtering.FiltersBy;
using EltaTo.Common.Filtering;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.Extentions;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Providers;
using EltaTo.Revit.FramingDimensioning.DataAccess.Repositories;
using EltaTo.Revit.FramingExtensions4D;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.TagOverlap;
using EltaTo.Revit.FramingExtensions4D.ViewModels;
using EltaTo.Revit.SmartTags.Commands.LinkedFiles;
using EltaTo.Utilities;
using Ac.Mui.Extensions;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.SmartTags
{
    /// <summary>
    /// All members are static, so the filters and the cached path are shared by every caller in the
    /// process until the next rebuild.
    /// </summary>
    public class SmartTagsInitializer : TaggingRepository
    {
        #region PRIVATE MEMBERS

        /// <summary>
        /// Null until SetupSmartTagsFilters assigns it; both lookup methods dereference it with no
        /// null check.
        /// </summary>
        private static ISmartDimensionsAvailableParameterFilters? TaggingAvailableFilterParametersProvider = null;

        /// <summary>
        /// Starts empty, so lookups made before setup get no built-in filters. Each rebuild
        /// replaces the whole list rather than editing it in place.
        /// </summary>
        private static List<IFilterBy<Element, Parameter, object>> _builtInFilters = new List<IFilterBy<Element, Parameter, object>>();

        /// <summary>
        /// Path of the document the filters were last built for; null means no build has happened
        /// yet.
        /// </summary>
        private static string _docPathName = null;

        #endregion

        #region PUBLIC METHODS

        //// <summary>
        /// Combined filters: for given category returns builtin parameter filters + for given category filters from repository.
        /// </summary>
        /// <param name="category">Category</param>
        /// <returns>List of available filters</returns>
        public static List<IFilterBy<Element, Parameter, object>> TaggingAvailableFilterParametersProviderByCategory(long category)
        {
            // Built-in filters always come first, followed by the provider's filters for the
            // category, and each call returns a new list.
            return _builtInFilters.Concat(TaggingAvailableFilterParametersProvider.GetForCatagory(category)).ToList();
        }

        /// <summary>
        /// Combined filters: for given category returns builtin parameter filters + for given category filters from repository.
        /// </summary>
        /// <param name="rule">Smart tag rule</param>
        /// <param name="elCategoryId">Element category</param>
        /// <returns>List of available filters</returns>
        public static List<IFilterBy<Element, Parameter, object>> TaggingAvailableFilterParametersProviderByRule(EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.TaggingRule rule, out long elCategoryId)
        {
            // The category falls back in steps: the rule's filter category, else the rule's own
            // category, else a fixed id chosen by group. For example, FilterParameterCategory -1,
            // Category -1 and GroupId 4 give -2001330. A group outside 1, 2, 4 and 6 keeps -1.
            elCategoryId = (long)rule.FilterParameterCategory == -1 ? rule.Category : (long)rule.FilterParameterCategory;
            elCategoryId = elCategoryId == -1 && (rule.GroupId == 1 || rule.GroupId == 2) ? -2009030 : elCategoryId;
            elCategoryId = elCategoryId == -1 && rule.GroupId == 4 ? -2001330 : elCategoryId;
            elCategoryId = elCategoryId == -1 && rule.GroupId == 6 ? -2001320 : elCategoryId;
            // A copy of the built-ins, returned on its own when the chosen category has no filters
            // in the provider.
            var res = new List<IFilterBy<Element, Parameter, object>>(_builtInFilters);

            if (!TaggingAvailableFilterParametersProvider.GetForCatagory(elCategoryId).Any())
            {
                if (rule.GroupId == 1)
                {
                    // Only group 1 gets a second lookup. The out value keeps this fallback id even
                    // when that lookup also finds nothing.
                    elCategoryId = -2000151; // floor rebar
                    if (!TaggingAvailableFilterParametersProvider.GetForCatagory(elCategoryId).Any()) return res;
                }
                else
                {
                    return res;
                }
            }

            // The provider is queried again here, so a category that passed the check above is
            // looked up twice.
            return res.Concat(TaggingAvailableFilterParametersProvider.GetForCatagory(elCategoryId)).ToList();
        }

        public static void PrepareSmartTags(UIApplication uiApp, bool forceFullReload = false)
        {
            SetSmartTagsConfigPath();

            SetTaggingConfigPath(uiApp.ActiveUIDocument.Document);

            // Filters are rebuilt on the first call, after a switch to a document with a different
            // path, or when a reload is forced. Otherwise the filters from the previous build stay
            // in use.
            if ((_docPathName == null || (_docPathName != uiApp.ActiveUIDocument.Document.PathName)) || forceFullReload)
            {
                SetupSmartTagsFilters(uiApp);
                // The path is recorded only after setup finishes, so if setup throws, the next
                // call tries the rebuild again.
                _docPathName = uiApp.ActiveUIDocument.Document.PathName;
            }
        }

        private static void SetSmartTagsConfigPath()
        {
            string configPath = FramingConfigurationPathConfigUtils.GetPathSettings();
            // This component name replaces the default path read from the framing settings.
            if (AppDomainUtils.ConfigAppDomain.GetComponentDisplayName() == "Smart Assemblies")
            {
                configPath = GLOBAL_PARAMETERS.GetRootFolderOfWorkshopAndDimensioning();
            }

            // When this check is true, nothing is written and the computed path is discarded.
            if (!AppDomainUtils.ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
            {
                AppDomainUtils.ConfigAppDomain.SetValue("ApplicationData_ConfigsRootPath", configPath);
            }
        }

        /// <summary>
        /// Rebuilds both filter sources for the active document. The built-in list keeps a fixed
        /// order: an empty filter first, then the ELEM_TYPE_PARAM and family-name filters, then
        /// parameter filters marked substitutable, and last one filter whose value is stored as an
        /// element id.
        /// </summary>
        private static void SetupSmartTagsFilters(UIApplication uiApp)
        {
            SetDocument(uiApp.ActiveUIDocument.Document);

            // The linked files the user selected, and whether the active document itself is
            // selected, decide which documents the provider reads parameters from.
            var linkedFilesRepository = new SelectedDocLinkedFilesRepository(uiApp.ActiveUIDocument.Document);
            var linkedFiles = linkedFilesRepository.GetSelectedDocumentLinkedFilesWithFullPath();
            TaggingAvailableFilterParametersProvider = SmartDimensionsAvailableParametersProvider
                                                       .CreateForCustomDocuments(uiApp.ActiveUIDocument.Document,
                                                                        linkedFiles.SelectedLinkedFiles.ToArray(),
                                                                        linkedFiles.ActiveDocumentSelected);

            Document doc = uiApp.ActiveUIDocument.Document;
            var typeNameFilter = ElementFilterByFactory
                                 .GetBuiltinParameterFilter(BuiltInParameter.ELEM_TYPE_PARAM, doc);
            // Values for these two filters come from the name providers instead of being read
            // straight from the parameter.
            typeNameFilter.ValueProvider = new FamilyNameProvider();

            var typeTypeFilter = ElementFilterByFactory
                                 .GetBuiltinParameterFilter(BuiltInParameter.ELEM_TYPE_SYMBOL_FAMILY_NAME_PARAM, doc);
            typeTypeFilter.ValueProvider = new TypeNameProvider();
            ///ELEM_TYPE_PARAM -1002051;
            ///ELEM_TYPE_SYMBOL_FAMILY_NAME_PARAM ; -1002050

            
            // BuiltInParameter.ELEM_TYPE_SYMBOL_FAMILY_NAME_PARAM corresponds to type Name; family corresponds to BuiltInParameter.ELEM_TYPE_PARAM
            _builtInFilters = new List<IFilterBy<Element, Parameter, object>>()
            {
                new EmptyFilterBy<Element, Parameter>(), 
                typeNameFilter,
                typeTypeFilter,
                ElementFilterByFactory.GetBuiltinParameterFilter(EltaTo.ElementUtils.ParameterUtilsAc.GetAssemblyCode(), doc, isValueSubstitutable: true),
                ElementFilterByFactory.GetBuiltinParameterFilter(EltaTo.ElementUtils.ParameterUtilsAc.GetAssemblyDescription(), doc, isValueSubstitutable: true),
                ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter)(-1010103), doc, isValueSubstitutable: true),
                ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter)(-1140422), doc, isValueSubstitutable: true),
                ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter)(-1010109), doc, isValueSubstitutable: true),
                ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter)(-1010105), doc, isValueSubstitutable: true),
                ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter)(-1001405), doc, isValueSubstitutable: true),
                ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter)(-1001205), doc, isValueSubstitutable: true),
                ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter)(-1010108), doc, isValueSubstitutable: true),
                ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter)(-1010104), doc, isValueSubstitutable: true),
                ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter)(-1001127), doc, StorageType.ElementId)
            };
        }
        #endregion

    }
}
