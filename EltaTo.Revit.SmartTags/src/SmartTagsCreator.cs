/*
 * Places annotation tags on the elements of a set of Revit views, following stored tagging
 * configurations, in two passes. PrepareElementsToTagConfigCashedTagFamilies chooses a
 * configuration for each view and gathers that view's elements into _tagGroups. The elements come
 * from the host document, from the selected linked files, or from a list the caller passes in.
 * TagPreparedTags then walks those groups, switching the active view between transaction commits
 * when a UI document is given, and calls CreateSmartTags. For each element, CreateSmartTags
 * matches tagging details by category, geometry kind and view direction, creates a tag, moves it
 * out of the element, offsets it and keeps it clear of tags already placed. The view fields set by
 * InitalizeByView hold state shared by the per-element helpers, so they must be set for the
 * current view before any element is classified.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Common.ValueProviders.Implementations;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Providers;
using EltaTo.Revit.FramingDimensioning.Common.Selectors;
using EltaTo.Revit.FramingDimensioning.DataAccess.EntityRepository;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.TagOverlap;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using EltaTo.Revit.SmartTags;
using EltaTo.Revit.SmartTags.Commands.LinkedFiles;
using EltaTo.Utilities.Extensions;
using EltaTo.Revit.InsertExtensions.Common.EqualityComparers;
using EltaTo.ProgressBar;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.Assembly;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI.Events;
using EltaTo.Revit.Extentions.InsertElements;
using Autodesk.Revit.DB.Structure;
using EltaTo.Geometry;
using EltaTo.Geometry.Extensions;
using EltaTo.CollectionExtensions;

public partial class SmartTagsCreator : ISmartTags
{
    /// <summary>
    /// Static, so it is shared by every instance; it receives the ID of the configuration the user
    /// last chose in the selection window.
    /// </summary>
    private static Guid _lastSelectedTaggingConfigGuid = Guid.Empty;
    /// <summary>
    /// When not empty, this ID chooses the configuration in place of the selection window, but only
    /// when no view config is given and more than one configuration exists; an ID that matches
    /// nothing stops the preparation.
    /// </summary>
    private Guid _predefinedTagConfigGuid = Guid.Empty;

    /// <summary>
    /// Lookup caches of tag types keyed by string, handed to CollectTagConfigElementCategories and
    /// IndependentTagUtils.FindTagFamilySymbol; they last as long as this instance.
    /// </summary>
    private readonly Dictionary<string, FamilySymbol> _cashedTagFamilySymbols = new Dictionary<string, FamilySymbol>();
    /// <summary>
    /// Consulted only for multi-rebar annotation details whose tag type was not found in the
    /// family-symbol cache.
    /// </summary>
    private readonly Dictionary<string, ElementType> _cashedAnnotationSymbols = new Dictionary<string, ElementType>();
    /// <summary>
    /// Built in InitalizeByView from the view's out direction; supplies the element direction that
    /// GetElementDirectionOnPlane projects onto the view plane.
    /// </summary>
    private ElementDirectionProvider _directionProvider;

    /// <summary>
    /// Created with precision 3 in InitalizeByView; used to detect a projected direction that has
    /// collapsed to zero and, wrapped in ParallelVectorEqualityComparer, to match keys in
    /// _elementViewTypeDirection.
    /// </summary>
    private PointEqualityComparer _pointEqualityComparer;
    /// <summary>
    /// Plane through the model origin spanned by the view's right and up directions, reset for
    /// every view in InitalizeByView.
    /// </summary>
    private Plane _viewPlane;
    /// <summary>
    /// Maps each of the three view axes to the ElementViewType it implies; keys are matched through
    /// ParallelVectorEqualityComparer, not by exact vector equality.
    /// </summary>
    private Dictionary<XYZ, ElementViewType> _elementViewTypeDirection;
    /// <summary>
    /// Set by SetUiAppForTagConfigSelector or copied in AddSmartTagsFromViewConfig; preparation
    /// uses it when more than one configuration exists, there is no view config and no preset ID.
    /// </summary>
    private TagsConfigWindowSelector _tagsConfigWindowSelector;

    /// <summary>
    /// One entry per prepared view holding the view, its configuration and the elements to tag;
    /// preparation appends to it and TagPreparedTags reads it.
    /// </summary>
    private List<ElementsToTag> _tagGroups
        = new();

    /// <summary>
    /// Working configuration, reassigned for every view in both passes, so after a call it holds
    /// the last one used.
    /// </summary>
    private TaggingConfiguration _tagConfig;

    public static Guid LastSelectedTaggingConfigGuid { get => _lastSelectedTaggingConfigGuid; set => _lastSelectedTaggingConfigGuid = value; }

    /// <summary>
    /// Must be called before a preparation that may need the user to pick a configuration, since
    /// that path calls the selector without a null check.
    /// </summary>
    public void SetUiAppForTagConfigSelector(UIApplication uiApplication)
    {
        _tagsConfigWindowSelector = new TagsConfigWindowSelector(uiApplication);
    }

    /// <summary>
    /// Presets the configuration used when more than one exists and no view config or custom
    /// configuration is supplied.
    /// </summary>
    public void SetTaggingConfiguration(Guid configGuid)
    {
        _predefinedTagConfigGuid = configGuid;
    }

    /// <summary>
    /// This method is used to get a list of elements that are tagged
    /// </summary>
    /// <returns>
    /// A list of elements that are tagged.
    /// </returns>
    public List<Element> GetTaggedElements()
    {
        // Flattens the instances of every group, linked-document instances included; an element
        // prepared for several views appears once per view, since nothing removes duplicates.
        List<Element> result = _tagGroups.SelectMany(x => x.ElementsComb.Select(y => y.Instance))
                                         .ToList();
        return result;
    }

    public void AddSmartTagsFromViewConfig(List<View> allViewsOfHost, IViewConfig viewConfig,
                                                                   Transaction tr, UIApplication uiApp = null,
                                           List<Element> elsToTag = null, List<Element> elsForParts = null)
    {
        // Builds a fresh creator per call, so tag groups, cached tag types and the selected
        // configuration never carry over between calls on this instance; the selector window and
        // the preset configuration set on this instance are handed on. Without a UI application
        // the views are tagged in their own document, without switching the active view.
        new SmartTagsCreator { _tagsConfigWindowSelector = _tagsConfigWindowSelector, _predefinedTagConfigGuid = _predefinedTagConfigGuid }
            .FindElementsToTagAndTag(allViewsOfHost, viewConfig, tr, uiApp?.ActiveUIDocument,  elsToTag, elsForParts);
    }

    public void FindElementsToTagAndTag(List<View> views, IViewConfig viewConfig,
                                                                   Transaction tr, UIDocument uiDoc, List<Element> elsToTag = null,
                                           List<Element> elsForParts = null,
                                        TaggingConfiguration customTaggingConfiguration = null)
    {
        // Two phases: all views are scanned and grouped first, then every group is tagged.
        // Groups from earlier calls on the same instance are dropped first, so each call tags
        // only its own.
        _tagGroups.Clear();
        // Both phases share uiDoc; when it is null, each phase takes the document from the first
        // view or the first group instead.
        PrepareElementsToTagConfigCashedTagFamilies(views, viewConfig, uiDoc, elsToTag, elsForParts, customTaggingConfiguration);
        TagPreparedTags(viewConfig, tr, uiDoc);
    }

    /// <summary>
    /// Appends to _tagGroups without clearing it, so calling it twice before TagPreparedTags tags
    /// the views of both calls.
    /// </summary>
    public void PrepareElementsToTagConfigCashedTagFamilies(List<View> views, IViewConfig viewConfig, UIDocument uiDoc, List<Element> elsToTag = null,
                                        List<Element> elsForParts = null, TaggingConfiguration customTaggingConfiguration = null)
    {
        // With no UI document and an empty view list there is no document, and nothing is
        // prepared.
        var doc = uiDoc?.Document ?? views.FirstOrDefault()?.Document;

        if (doc == null)
            return;

        // Points the repository at this document's configuration location before the
        // configurations are read.
        TaggingRepository.SetTaggingConfigPath(doc);

        List<TaggingConfiguration> taggingConfigs = TaggingRepository.GetTaggingConfigs();

        View activeView = null;
        IList<UIView> uiViews = null;

        if (uiDoc != null)
        {
            activeView = uiDoc.ActiveView;
            uiViews = uiDoc.GetOpenUIViews();
        }

        // Default when neither a custom configuration nor a view config applies and only one
        // configuration exists; it stays null if the repository returns no configurations, and
        // the views then get no tag group.
        _tagConfig = taggingConfigs.FirstOrDefault();

        foreach (View view in views)
        {
            // Checked before each view, so views after a cancellation get no tag group.
            if (Progress.IsShown && Progress.WasTerminatedByUser)
            {
                break;
            }

            IEnumerable<RevitLinkInstance> rvtLinks = view.Document.GetLinkedDocumentsInstances().WhereNotNullCastExt<RevitLinkInstance>();
               
            // Rebuilt for every view from the host document; the result says whether the host
            // document itself and which linked files are selected for tagging.
            SelectedDocLinkedFilesRepository repo = new SelectedDocLinkedFilesRepository(doc);
            SelectedDocumentLinkedFiles selectedLinkedFiles = repo.GetSelectedDocumentLinkedFilesWithFullPath();

            // The dialog appears only when the host is not selected and the linked-file list is
            // empty; a null list gives null == 0, which is false, so no dialog. Cancelling the
            // dialog skips this view.
            if (!selectedLinkedFiles.ActiveDocumentSelected && selectedLinkedFiles.SelectedLinkedFiles?.Count() == 0)
            {
                LinkedFilesConfig dialog = new LinkedFilesConfig();

                if (dialog.ShowDialog(doc) == false)
                    continue;
            }

            // A custom configuration overrides every other way of choosing and applies to all
            // views alike.
            if (customTaggingConfiguration != null)
            {
                _tagConfig = customTaggingConfiguration;
            }
            else
            {

                #region tag rules based on ivewparmaters

                // With a view config, a view is skipped when it has no view item, when
                // IsViewTypeForTagging rejects its view type, or when no stored configuration
                // matches the item's template GUID.
                if (viewConfig != null)
                {
                    IViewConfigItem sviewItem = viewConfig.GetIViewParameters(view);

                    if (sviewItem == null ||  sviewItem == null || (!IsViewTypeForTagging(sviewItem)))
                        continue;

                    var viewType = sviewItem.AssemblieViewType;

                    // The match compares strings, so the stored GUID text must equal
                    // Guid.ToString(), which is lowercase with hyphens, for example
                    // "0f8fad5b-d9cb-469f-a165-70867728950e".
                    _tagConfig = taggingConfigs.FirstOrDefault(x => x.ID.ToString() ==
                                                                    sviewItem.TaggingTemplateUnitDependent.TaggingGUID.GUID);

                    if (_tagConfig == null)
                        continue;
                }

                #endregion

                #region ask user which tagging rules to apply

                else
                {
                    // With exactly one configuration the FirstOrDefault default is kept and the
                    // user is not asked.
                    if (taggingConfigs.Count > 1)
                    {
                        if (_predefinedTagConfigGuid != Guid.Empty)
                        {
                          var predefinedConfig = taggingConfigs.FirstOrDefault(x => x.ID == _predefinedTagConfigGuid);
                          
                          if(predefinedConfig != null)
                          {
                            _tagConfig = predefinedConfig; 
                          }
                          else
                          {
                            // Returns from the whole preparation, not just this view; groups
                            // already added for earlier views stay in _tagGroups.
                            return;
                          }

                        }
                        else
                        {
                          // Runs inside the per-view loop, so the window appears again for every
                          // view handled here; cancelling ends the preparation.
                          if (_tagsConfigWindowSelector.ShowConfigSelectionWindow(taggingConfigs,
                                                                                out TaggingConfiguration selectedTaggingRuleSet) == Result.Succeeded)
                          {
                            _tagConfig = selectedTaggingRuleSet;
                            // Stored in the static property so the choice is visible to other
                            // instances.
                            LastSelectedTaggingConfigGuid = _tagConfig.ID;
                          }
                          else
                            return;
                        }

                    }
                }

                #endregion
            }

            // With no configuration in the repository there is nothing to tag this view with.
            if (_tagConfig == null)
                continue;

            #region cash tag Family Symbols

            #region prepare family symbols

            // Runs for every view even when the configuration is the same as for the previous
            // view.
            _tagConfig.TaggingRules.ForEachExt(y => y.SetTagTypes());

            #endregion

            #endregion


            #region gather elements

            // Part elements are taken with the given elements in each view; the caller's list is
            // left as it is.
            List<Element> elsToTagWithParts = elsToTag != null && elsForParts != null ? elsToTag.Concat(elsForParts).ToList() : elsToTag;

            // Besides returning the configured categories, the call receives both tag-type caches;
            // the order of this list also sets the order in which elements are tagged.
            List<BuiltInCategory> configCategories = CollectTagConfigElementCategories(_tagConfig, _cashedTagFamilySymbols, doc, _cashedAnnotationSymbols);

            List<Element> categoryElements = new();

            List<ElementOrLinkedElement> elementsComb = new();

            // Without an explicit list, elements are collected from the view: from the selected
            // linked files when links exist, and from the host document when it is selected or
            // when there are no links.
            if (elsToTag == null)
            {
                bool processMainDoc = true;

                if (rvtLinks != null && rvtLinks.Count() > 0)
                {
                    ElementsSelectorFromView collector = new ElementsSelectorFromView(new QuickProvider<View>(view));

                    collector = collector.SetDocumentsToFilter(false, selectedLinkedFiles.SelectedLinkedFiles);

                    // Once links exist, the host document is scanned only if it is selected; with
                    // no links, processMainDoc stays true.
                    processMainDoc = selectedLinkedFiles.ActiveDocumentSelected;

                    if (selectedLinkedFiles.SelectedLinkedFiles.Count > 0)
                    {
                        // Linked elements are collected only when at least one linked file is
                        // selected, restricted to the configured categories.
                        elementsComb = collector.SetFilterCategories(configCategories).Provide(true).ToList();
                    }
                }

                if (processMainDoc)
                {
                    ElementMulticategoryFilter filter = new ElementMulticategoryFilter(configCategories);
                    // Host elements visible in the view are filtered to the configured categories
                    // and sorted by their category's position in configCategories; OrderBy keeps
                    // the collector order within a category.
                    categoryElements = new FilteredElementCollector(doc, view.Id)
                                                               .WherePasses(filter)
                                                               .OrderBy(x => configCategories.IndexOf((BuiltInCategory)x.Category.Id.IntOrLong())).ToList();
                }
            }
            else
            {
                // Explicit elements are not filtered by view or category here; an element whose
                // category is not configured gets IndexOf -1 and sorts ahead of all others, for
                // example a category at index 2 follows it.
                categoryElements = elsToTagWithParts.OrderBy(x => configCategories.IndexOf((BuiltInCategory)x.Category.Id.IntOrLong())).ToList();
            }

            // Host elements are appended after any linked ones, each paired with the host
            // document.
            elementsComb.AddRange(categoryElements.Select(x => new ElementOrLinkedElement(x, doc)));

            #endregion

            TaggingConfiguration taggingConfigurationWithFilters = _tagConfig;

            // A group is added even when it holds no elements; TagPreparedTags skips such groups.
            _tagGroups.Add(new ElementsToTag() { View = view, TagConfig = taggingConfigurationWithFilters, ElementsComb = elementsComb });
        }


    }

    /// <summary>
    /// Reads _tagGroups without clearing it, so running it again tags the same groups again.
    /// </summary>
    public void TagPreparedTags(IViewConfig viewConfig, Transaction tr, UIDocument uiDoc)
    {
        var doc = uiDoc?.Document ?? _tagGroups.FirstOrDefault()?.View.Document;

        if (doc == null)
            return;

        TaggingRepository.SetTaggingConfigPath(doc);

        int tagsCount = _tagGroups.Count;

        List<TaggingConfiguration> taggingConfigs = TaggingRepository.GetTaggingConfigs();

        View activeView = null;
        IList<UIView> uiViews = null;

        // The active view and the set of open UI views are recorded so they can be restored after
        // tagging and any views opened on the way can be closed.
        if (uiDoc != null)
        {
            activeView = uiDoc.ActiveView;
            uiViews = uiDoc.GetOpenUIViews();
        }


        #region TAG ALL VIEWS

        foreach (ElementsToTag tg in _tagGroups)
        {
            if (Progress.IsShown && Progress.WasTerminatedByUser)
            {
                break;
            }

            List<ElementOrLinkedElement> elementsComb = tg.ElementsComb;
            // The configuration is taken from the group, replacing whatever preparation left in
            // the field.
            _tagConfig = tg.TagConfig;

            View view = tg.View;

            // Groups with no elements or no configuration produce no tags and nothing is persisted
            // for them.
            if (elementsComb == null || elementsComb.Count == 0 || _tagConfig == null)
                continue;


            #region refersh view

            // With a UI document, the transaction in use (tr first, then the global one) is
            // committed before the view is activated and refreshed; the finally block restarts it
            // whether or not the switch succeeded, so tag creation runs in an open transaction.
            if (uiDoc != null && (tr != null || GlobalTransaction.Transaction != null))
            {
                try
                {

                    Transaction usedTr = tr ?? GlobalTransaction.Transaction;

                    usedTr.Commit();
                    uiDoc.ActiveView = view;
                    uiDoc.RefreshActiveView();
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    Transaction usedTr = tr ?? GlobalTransaction.Transaction;

                    usedTr.Start();
                }
            }

            #endregion

            #region turn off the visibility of current view to tag the element

            // The view parameter is read by its numeric built-in ID; its prior state is kept (an
            // integer 1 reads as true), it is set to true while tagging and written back after the
            // tags are saved.
            Parameter showHiddenElementParam = view.get_Parameter((BuiltInParameter)(-1005094));
            bool wasVisibleValueOfHiddenElements = false;

            if (showHiddenElementParam != null)
            {
                wasVisibleValueOfHiddenElements = showHiddenElementParam.AsInteger() == 1;
                showHiddenElementParam.SetParameterValue(true);
            }


            #endregion

            var viewTagGroupsPersister = new ViewTagGroupsPersister(view);
            // The tags are created in the view's own document, which can differ from the document
            // resolved above.
            var tagInstances = CreateSmartTags(view.Document, view: view, taggingConfiguration: _tagConfig, elementsComb: tg.ElementsComb, tr: tr ?? GlobalTransaction.Transaction);

            // When any element comes from a link, each element is recorded with its document path
            // if that path differs from the host's.
            bool linkedDocFound = elementsComb.Any(x => x.LinkedInstance != null);

            // Builds the persisted references: host elements get a null path; with host path A and
            // a linked element in B, that element becomes (its id, B); if nothing is linked every
            // path is null.
            List<ElementInDocument> dimInstances = elementsComb.Select(x =>
                                                                  {
                                                                      bool otherDoc = linkedDocFound && x.Instance.Document.PathName != doc.PathName;
                                                                      return new ElementInDocument(x.Instance.Id.IntOrLong(), otherDoc ? x.Instance.Document.PathName : null);
                                                                  })
                                                               .ToList();

            // Stores, on the view, which source elements produced which tags under this
            // configuration.
            viewTagGroupsPersister.SaveTagInstancesGroup(_tagConfig, dimInstances, tagInstances);

            if (showHiddenElementParam != null)
            {
                showHiddenElementParam.SetParameterValue(wasVisibleValueOfHiddenElements);
            }

        }

        #endregion  

        // After all views are done, the transaction is committed, the originally active view is
        // restored and refreshed, and the transaction is restarted so the caller gets it back
        // open.
        if (uiDoc != null)
        {
            try
            {
                Transaction usedTr = tr ?? GlobalTransaction.Transaction;

                usedTr?.Commit();

                uiDoc.ActiveView = activeView;
                uiDoc.RefreshActiveView();

                foreach (UIView ov in uiDoc.GetOpenUIViews())
                {
                    // Any open view whose ID was not open at the start was opened by the tagging
                    // and is closed.
                    if (!uiViews.Any(x => x.ViewId == ov.ViewId))
                    {
                        ov.Close();
                    }
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                Transaction usedTr = tr ?? GlobalTransaction.Transaction;
                usedTr?.Start();
            }
        }
    }

    #region private static methods

    
    /// <summary>
    /// Returns true as soon as one tagging detail of the rule resolves to a tag type, stopping the
    /// search there. Details whose GUID is "-1" with an empty name are passed over, and multi-rebar
    /// annotation details also try the element-type cache.
    /// </summary>
    private bool SearchForTaggingRuleTagFamilySymbols(Dictionary<string, FamilySymbol> cashedTagFamilySymbols, Document doc,
                                                      TaggingRule tgr,
                                                      Dictionary<string, ElementType> cashedElementTypes = null)
    {
        bool familyFound = false;

        foreach (TaggingDetails tgd in tgr.TaggingDetails)
        {
            if (tgd.TaggingTemplate.TaggingGUID.GUID == "-1" && string.IsNullOrEmpty(tgd.TaggingTemplate.TaggingGUID.Name))
            {
                continue;
            }

            string familyID = tgd.TaggingTemplate.TaggingGUID.GUID;

            if (IndependentTagUtils.FindTagFamilySymbol(cashedTagFamilySymbols, doc,
                                                        familyID,
                                                        tgd.TaggingTemplate.TaggingGUID.Name
                                                       ) != null)
            {
                familyFound = true;
                break;
            }


            if (tgd.TagMultiRebarAnnotation)
            {
                if (IndependentTagUtils.FindTagFamilySymbol(cashedElementTypes, doc,
                                                            tgd.TaggingTemplate.TaggingGUID.GUID,
                                                            tgd.TaggingTemplate.TaggingGUID.Name
                                                           ) != null)
                {
                    familyFound = true;
                    break;
                }
            }

        }

        return familyFound;
    }

    /// <summary>
    /// Must run before GetElementViewType for the view. The out direction is right × up: with right
    /// (1,0,0) and up (0,1,0), out is (0,0,1), so an element running along (0,0,1) counts as Plan,
    /// along right as FrontBack and along up as LeftRight.
    /// </summary>
    private void InitalizeByView(View view)
    {
        XYZ viewRightDirection = view.RightDirection;
        XYZ viewUpDirection = view.UpDirection;
        XYZ viewOutDirection = viewRightDirection.CrossProduct(viewUpDirection);

        _viewPlane = PlaneUtils.NewPlane(viewRightDirection, viewUpDirection, XYZ.Zero);

        _directionProvider = new ElementDirectionProvider(viewOutDirection);

        _pointEqualityComparer = new PointEqualityComparer(3);

        _elementViewTypeDirection = new Dictionary<XYZ, ElementViewType>(new ParallelVectorEqualityComparer(_pointEqualityComparer))
                                    {
                                        [viewOutDirection] = ElementViewType.Plan,
                                        [viewRightDirection] = ElementViewType.FrontBack,
                                        [viewUpDirection] = ElementViewType.LeftRight
                                    };
    }

    /// <summary>
    /// Axonometric, parts-list, rebar-plan, list and nesting assembly views are excluded from
    /// tagging; all other types are tagged.
    /// </summary>
    private bool IsViewTypeForTagging(IViewConfigItem sviewItem)
    {
        switch (sviewItem.AssemblieViewType)
        {
            case RevitAssemblyViewType.Axonometric:
            case RevitAssemblyViewType.PartsList:
            case RevitAssemblyViewType.RebarPlan:
            case RevitAssemblyViewType.ListView:
            case RevitAssemblyViewType.Nesting:
                return false;
            default:
                return true;
        }
    }

    /// <summary>
    /// Horizontal OutOfElement is tried first and returned at once if it yields a move; vertical
    /// OutOfElement comes next. Otherwise the pushes for the Up/Down and Left/Right settings are
    /// computed separately and summed, for example Up and Right give the vertical push plus the
    /// horizontal push.
    /// </summary>
    private XYZ PrefferedPositionPushOutOfElement(Element tag, View view, TaggingDetails td, Element elementToTag, XYZ tagOutlineDelta = null)
    {
        XYZ prefferedPostionPushMove;

        if (td.PreferredPosition.TagginRulePositionHorizontal == TagginRulePositionHorizontal.OutOfElement)
        {

            #region point out of element by looking where host is at horizontal position - horizontal offset

            var horizontalPush = TagOffsetFromElementToTagHost(view.RightDirection,
                                                                      tag, view, td, elementToTag, tagOutlineDelta);

            if (!horizontalPush.IsAlmostEqualTo(XYZ.Zero))
            {
                return horizontalPush;
            }

            #endregion
        }

        if (td.PreferredPosition.TagginRulePositionVertical == TagginRulePositionVertical.OutOfElement)
        {

            #region point out of element by looking where host is at vertical position - vertical offset

            var verticalPush = TagOffsetFromElementToTagHost(view.UpDirection,
                                                                      tag, view, td, elementToTag, tagOutlineDelta);

            if (!verticalPush.IsAlmostEqualTo(XYZ.Zero))
            {
                return verticalPush;
            }

            #endregion
        }

        #region point out of element by looking where nothing is (defined at the td element definition)

        XYZ vToPushVertical = XYZ.Zero;
        XYZ vToPushHorizontal = XYZ.Zero;
        XYZ prefferedPostionPushVertical = XYZ.Zero;
        XYZ prefferedPostionPushHorizonatal = XYZ.Zero;

        SetPushDirections(view, td, ref vToPushVertical, ref vToPushHorizontal);

        if (!vToPushVertical.IsAlmostEqualTo(XYZ.Zero))
        {
            // For elements of category -2000151 the tag is moved by its own box size in the push
            // direction instead of searching for an empty spot.
            if (elementToTag.Category.Id.IntOrLong() == -2000151)
            {
                prefferedPostionPushVertical =
                    TagOverlapFixer.
                        MoveToDesiredDirectioByTagBoxSize
                        (tag,
                         view,
                         vToPushVertical);
            }
            else
            {
                prefferedPostionPushVertical =
                    TagOverlapFixer.
                        SearchForEmptyNoElmentPst
                        (tag,
                         view,
                         vToPushVertical,
                         elementToTag,
                         true
                           ,
                         null,
                         tagOutlineDelta);
            }
        }

        if (!vToPushHorizontal.IsAlmostEqualTo(XYZ.Zero))
        {
            if (elementToTag.Category.Id.IntOrLong() == -2000151)
            {
                prefferedPostionPushHorizonatal =
                    TagOverlapFixer.
                        MoveToDesiredDirectioByTagBoxSize
                        (tag,
                         view,
                         vToPushHorizontal);
            }
            else
            {
                prefferedPostionPushHorizonatal =
                    TagOverlapFixer.
                        SearchForEmptyNoElmentPst
                        (tag,
                         view,
                         vToPushHorizontal,
                         elementToTag
                           ,
                         true,
                         null,
                         tagOutlineDelta);
            }
        }

        prefferedPostionPushMove = prefferedPostionPushVertical + prefferedPostionPushHorizonatal;

        #endregion

        return prefferedPostionPushMove;
    }

    /// <summary>
    /// Up sets the view's up direction, Down its negation, Left the negated right direction, and
    /// Right the right direction; any other value leaves the passed vector as it was, which the
    /// caller has set to zero.
    /// </summary>
    private static void SetPushDirections(View view, TaggingDetails td, ref XYZ vToPushVertical, ref XYZ vToPushHorizontal)
    {
        if (td.PreferredPosition.TagginRulePositionVertical == TagginRulePositionVertical.Up)
        {
            vToPushVertical = view.UpDirection;
        }

        if (td.PreferredPosition.TagginRulePositionVertical == TagginRulePositionVertical.Down)
        {
            vToPushVertical = -view.UpDirection;
        }

        if (td.PreferredPosition.TagginRulePositionHorizontal == TagginRulePositionHorizontal.Left)
        {
            vToPushHorizontal = -view.RightDirection;
        }

        if (td.PreferredPosition.TagginRulePositionHorizontal == TagginRulePositionHorizontal.Right)
        {
            vToPushHorizontal = view.RightDirection;
        }
    }
   
    /// <summary>
    /// Only hosted elements give a move; without a host the result is zero and the caller falls
    /// back to the next positioning rule. The host replaces the element for the search.
    /// </summary>
    private static XYZ TagOffsetFromElementToTagHost(XYZ offsetDirection, Element tag, View view, TaggingDetails td, Element elementToTag, XYZ tagOutlineDelta)
    {
        if (HostUtils.GetHost(elementToTag) != null)
        {
            elementToTag = HostUtils.GetHost(elementToTag);

            // For a host of category -2000151 both directions are tried by tag box size and the
            // shorter move wins, with ties going to the backward one.
            if (elementToTag.Category.Id.IntOrLong() == -2000151)
            {

                XYZ backwardPush =
                    TagOverlapFixer.
                        MoveToDesiredDirectioByTagBoxSize
                        (tag,
                         view,
                         -offsetDirection);

                XYZ forwardPush =
                    TagOverlapFixer.
                        MoveToDesiredDirectioByTagBoxSize
                        (tag,
                         view,
                         offsetDirection);

                return backwardPush.GetLength() <=
                       forwardPush.GetLength()
                           ? backwardPush
                           : forwardPush;
            }

            // Other hosts search along the given direction for a position clear of elements, with
            // the search loop forced on.
            return TagOverlapFixer.
                    SearchForEmptyNoElmentPst
                        (tag,
                         view,
                         offsetDirection,
                         elementToTag,
                         true
                           ,
                         null, tagOutlineDelta, forceSearchLoop: true);
        }

        return XYZ.Zero;
    }

    /// <summary>
    /// A null direction passes through unchanged. Otherwise the direction is projected onto the
    /// view plane and normalised, unless the projection is zero within the comparer's precision, in
    /// which case the unprojected direction is returned.
    /// </summary>
    private XYZ GetElementDirectionOnPlane(ElementOrLinkedElement element, Plane viewPlane)
    {
        var direction = _directionProvider.Provide(element);

        if (direction == null)
        {
            return direction;
        }

        var directionOnPlane = viewPlane.Project(direction);

        return !_pointEqualityComparer.Equals(directionOnPlane, XYZ.Zero)
                   ? directionOnPlane.Normalize()
                   : direction;
    }

    /// <summary>
    /// Elements with no direction count as Plan; a direction matching none of the three axes, such
    /// as a diagonal (0.707,0.707,0) in a view with right (1,0,0), yields All.
    /// </summary>
    private ElementViewType GetElementViewType(ElementOrLinkedElement e, Plane viewPlane, IDictionary<XYZ, ElementViewType> elementViewTypeDirection)
    {
        var vector = GetElementDirectionOnPlane(e, viewPlane);

        if (vector == null)
        {
            return ElementViewType.Plan;
        }

        // The direction becomes a bound line from the plane origin so the plane's line projection
        // can be used; the projected line's Direction is the lookup key.
        var directionLine = Line.CreateBound(viewPlane.Origin, viewPlane.Origin + vector);
        var projectedLine = viewPlane.Project(directionLine, true);

        var vtype = ElementViewType.All;

        if (elementViewTypeDirection.ContainsKey(projectedLine.Direction))
        {
            vtype = elementViewTypeDirection[projectedLine.Direction];
        }

        return vtype;
    }

    /// <summary>
    /// Rules are picked by the first test that applies: rules for the exact category; rules in
    /// group 6 for curve- and line-based elements; group 4 for columns; group 1 for
    /// point/face-based details or hosted point-based elements; group 2 for other point-based
    /// elements. If none applies, the list is empty.
    /// </summary>
    private List<TaggingDetails> GetTaggingDetails(long elCategoryId, ElementViewType vtype, Element element, TaggingConfiguration tggConfig)
    {
        IEnumerable<TaggingRule> taggingRules = null;

        bool isCurveBased = ElementGroupingByMeasureConfig.IsFamilyCurveBased(element);
        bool isLineBased = ElementGroupingByMeasureConfig.IsLineBasedElement(element);

        bool isPointFaceBasedDetail = ElementGroupingByMeasureConfig.IsPointFaceBasedDetail(element);
        bool isHosted = ElementGroupingByMeasureConfig.IsHosted(element);
        bool isPointBasedElement = ElementGroupingByMeasureConfig.IsPointBasedElement(element);

        if (tggConfig.TaggingRules.Any(x => x.Category == elCategoryId))
        {
            taggingRules = tggConfig.TaggingRules.Where(x => x.Category == elCategoryId); //vyberieme len tie, kt splnaju kategoriu n
        }
        else if ((elCategoryId != -2001320 || elCategoryId == -2000151 || elCategoryId == -2009030) & isCurveBased && isLineBased
                                                                                            && !isPointFaceBasedDetail
                                                                                            && !(isHosted && isPointBasedElement))
        {
            // The parenthesised test is true for every category except -2001320, so this branch
            // takes curve- and line-based elements of other categories, provided they are neither
            // point/face-based details nor hosted point-based; the rule's FilterParameterCategory
            // must equal the element's category.
            taggingRules = tggConfig.TaggingRules.Where(x => x.GroupId == 6
                                                             && (long)x.FilterParameterCategory == element.Category.Id.IntOrLong());
        }
        else if (ElementGroupingByMeasureConfig.IsColumn(element))
        {
            taggingRules = tggConfig.TaggingRules.Where(x => x.GroupId == 4);
        }
        else if (isPointFaceBasedDetail || (isHosted && isPointBasedElement))
        {
            taggingRules = tggConfig.TaggingRules.Where(x => x.GroupId == 1
                                                             && (long)x.FilterParameterCategory == element.Category.Id.IntOrLong());
        }
        else if (isPointBasedElement)
        {
            taggingRules = tggConfig.TaggingRules.Where(x => x.GroupId == 2
                                                             && (long)x.FilterParameterCategory == element.Category.Id.IntOrLong());
        }

        if (taggingRules == null)
        {
            return new List<TaggingDetails>();
        }

        // A point/face-based detail reporting category -1 is treated as -2009030 when the filter
        // providers are chosen; every other element keeps its own category ID.
        elCategoryId = elCategoryId == -1 & isPointFaceBasedDetail ? -2009030 : elCategoryId;

        var symbolFilterProviders = SmartTagsInitializer.TaggingAvailableFilterParametersProviderByCategory(elCategoryId);

        // A rule is kept only if its common filter settings, evaluated with the category's
        // providers, allow this element.
        taggingRules = taggingRules.Where(r =>
        {
            var tagConfigFilter = new TypesFilterInstance(r.CommonSettings.Filters,
                                                          symbolFilterProviders);

            return tagConfigFilter.AllowElement(element);
        });

      // Details whose GUID is "-1" are dropped. A detail is kept if its view type matches the
      // element's, if the element is a column, if the element is of category -2000269 and a
      // FrontBack detail meets a LeftRight element, or if the element is point-based, unhosted and
      // not a point/face detail.
      return taggingRules.SelectMany(x => x.TaggingDetails)
       .Where(x => x.TaggingTemplate.TaggingGUID.GUID != "-1")
       .Where(x => x.ViewType == vtype
                   || (ElementGroupingByMeasureConfig.IsColumn(element))
                   || (element.Category.Id.IntOrLong() == -2000269 && x.ViewType == ElementViewType.FrontBack && vtype == ElementViewType.LeftRight)
                   || isPointBasedElement && !isHosted && !isPointFaceBasedDetail).ToList(); ;
    }

    /// <summary>
    /// Fills the list only while it is empty, with the in-view bounding boxes of the tags already
    /// persisted for this view; IDs of deleted elements or elements without a box in the view are
    /// skipped.
    /// </summary>
    private static void InitTagsOutlines(Document doc, View view, List<Outline> tagsOutlines)
    {
        if (tagsOutlines.Count == 0)
        {
            List<DimensionGroup> dimGroups = new ViewTagGroupsPersister(view)
                .Get();

            List<Element> elements = new List<Element>();

            foreach (long elId in dimGroups.SelectMany(x => x.Dimensions))
            {
                Element element = doc.GetElement(elId);

                if (element != null)
                {
                    elements.Add(element);
                }
            }

            foreach (Element el in elements)
            {
                BoundingBoxXYZ bbX = el.get_BoundingBox(view);

                if (bbX != null)
                {
                    Outline outline = bbX.GetOutline();

                    if (outline != null)
                    {
                        tagsOutlines.Add(outline);
                    }
                }

                
            }
        }
        
    }

    private List<ViewTagInstance> CreateSmartTags(Document doc, View view, TaggingConfiguration taggingConfiguration, List<ElementOrLinkedElement> elementsComb,
                                                          Transaction tr)
    {
        var leaderConfigIsTagWithLeader = true;
        TagOrientation tagOrientation = TagOrientation.Horizontal;

        // Collects the IDs of non-type elements visible in the view, taken from the view's own
        // document.
        ICollection<ElementId> visibleIds = new FilteredElementCollector(doc: view.Document, ownerViewId: view.Id)
                                            .WhereElementIsNotElementType().ToElementIds();

        List<ElementOrLinkedElement> elementsCombVis = elementsComb.Where(x => visibleIds.Contains(x.Instance.Id)).ToList();


        // Host elements must be visible in the view; linked elements are kept regardless, since
        // their IDs belong to another document.
        elementsCombVis = elementsComb.Where(x => visibleIds.Contains(x.Instance.Id) || x.LinkedInstance != null)
                                      .ToList();

        #region tag multirebar annotations

        // For each rule with multi-rebar annotation set, the visible rebar instances that pass the
        // rule's filters (providers for category -2009000) are handed to the rule's rebar measure
        // settings; the Where is evaluated lazily inside Apply.
        if (taggingConfiguration.TaggingRules.Any(x => x.CommonSettings.TagMultiRebarAnnotation))
        {
            var elCombsTaggMultiRebarAnnotation = elementsCombVis.Where(x => x.Instance is Rebar);

            foreach (var tgr in taggingConfiguration.TaggingRules)
            {
                if (tgr.CommonSettings.TagMultiRebarAnnotation)
                {
                    var symbolFilterProviders = SmartTagsInitializer.TaggingAvailableFilterParametersProviderByCategory(-2009000);
                    var tagConfigFilter = new TypesFilterInstance(tgr.CommonSettings.Filters,
                                                                  symbolFilterProviders);

                    IEnumerable<ElementOrLinkedElement> elCombsTaggMultiRebarAnnotationFOltered = elCombsTaggMultiRebarAnnotation.Where(x =>
                    {
                        return tagConfigFilter.AllowElement(x.Instance);
                    }); //vyberieme len tie, kt splnaju kategoriu

                    tgr.CommonSettings.RebarCommonMeasureSettings.Apply(view, elCombsTaggMultiRebarAnnotationFOltered);
                }
            }

        }

        #endregion

        var generatedIndependentTags = new List<ViewTagInstance>();
        try
        {
            // Sets the view plane, direction provider and axis map that GetElementViewType reads
            // for every element below.
            InitalizeByView(view);

            // Outlines of tags already in the view plus those placed in this call; each new tag is
            // moved clear of them.
            var tagsOutlines = new List<Outline>();
               
            foreach (ElementOrLinkedElement e in elementsCombVis)
            {
                XYZ tagOutlineDelta = XYZ.Zero;

                // The category ID drives rule selection, so elements without a category cannot be
                // matched.
                if (e.Instance.Category == null)
                {
                    continue;
                }

                try
                {
                    // An element whose "Visibility" parameter has the value 0 gets no tags.
                    Parameter hiddenInView = e.Instance.GetParameter("Visibility");

                    if (hiddenInView != null && hiddenInView.HasValue && hiddenInView.AsInteger() == 0)
                    {
                        continue;
                    }

                    ElementViewType vtype = GetElementViewType(e, _viewPlane, _elementViewTypeDirection);

                    List<TaggingDetails> taggingDetails = GetTaggingDetails(e.Instance.Category.Id.IntOrLong(), vtype, e.Instance, taggingConfiguration);

                    // Created on the first usable detail of an element and reused for that
                    // element's remaining details.
                    PlacePointInPrefferedElementEdgePosition tagElementWithOffset = null;

                    Outline innerTagOutline;

                    foreach (TaggingDetails td in taggingDetails)
                    {
                        // A detail without a tag type is skipped unless it is a multi-rebar
                        // annotation, which then falls back to the annotation cache.
                        ElementType tagType = IndependentTagUtils.FindTagFamilySymbol(_cashedTagFamilySymbols, doc,
                                                                                      td.TaggingTemplate.TaggingGUID.GUID,
                                                                                      td.TaggingTemplate.TaggingGUID.Name);

                        if (tagType == null)
                        {
                            if (td.TagMultiRebarAnnotation)
                            {
                                tagType = IndependentTagUtils.FindTagFamilySymbol(_cashedAnnotationSymbols, doc,
                                                                                  td.TaggingTemplate.TaggingGUID.GUID,
                                                                                  td.TaggingTemplate.TaggingGUID.Name);
                            }
                            else
                            {
                                continue;
                            }
                        }


                        ElementId tagTypeId = ElementIdWrapper.Create(tagType.Id.IntOrLong());

                        Transform linkTransform = null;

                        // Linked elements pass their link transform to the point placer.
                        if (e.LinkedInstance?.RevitLinkInstance != null)
                            linkTransform = e.LinkedInstance.Transform;

                        Element elToTag = e.Instance;

                        tagElementWithOffset =
                            tagElementWithOffset
                            ??
                                new PlacePointInPrefferedElementEdgePosition(elToTag, view, linkTransform);

                        leaderConfigIsTagWithLeader = td.LeaderConfig.TagWithLeader;

                        var tagOrientConfig = td.TagOrientation;


                        // Starting point of the tag as the detail's preferred edge position on the
                        // element.
                        XYZ point = tagElementWithOffset.GetPoint(td);

                        // Family instances can be shifted along their facing orientation: facing
                        // (0,1,0) with an offset of 0.5 moves the point by +0.5 in Y.
                        if (e.Instance is FamilyInstance fi && td.PreferredPosition.VerticalOffsetByElementFace != 0)
                        {
                            point = point + fi.FacingOrientation * td.PreferredPosition.VerticalOffsetByElementFace;
                        }

                        ITagElement newTagu = null;

                        if (e.Instance is Room r) //different code needed to create Room independent tags
                        {
                            // The room tag is placed at the point's X and Y; Z is dropped.
                            var point2d = new UV(point.X, point.Y);

                            newTagu = new TagRoom(doc.Create.NewRoomTag(new LinkElementId(r.Id), point2d, view.Id));
                        }
                        else
                        {
                            newTagu = new TagIndependent(IndependentTagUtils.CreateTag(doc, tagTypeId, view,
                                                                                       elToTag, false, tagOrientConfig, point,
                                                                                       e.LinkedInstance?.RevitLinkInstance));
                        }

                        // A tag with no bounding box in the view is deleted at once and is not
                        // recorded.
                        if (newTagu != null && newTagu.GetElement() != null)
                        {
                            if (newTagu.get_BoundingBox(view) == null)
                            {
                                doc.Delete(newTagu.GetElement().Id);
                            }
                            else
                            {

                                if(newTagu != null)
                                  generatedIndependentTags.Add(new ViewTagInstance(newTagu.GetElement(), taggingConfiguration.ID));

                                if (leaderConfigIsTagWithLeader)
                                {
                                    if(newTagu != null)
                                      newTagu.HasLeader = false; //for better bounding box will minimize tag a little bit - we are tagging too close to the elements usually - leader will be renabled at the end
                                }

                                // Centres the tag box on the placement point: a head at (10,5,0)
                                // with box centre (11,5,0) gives delta (-1,0,0) and moves the head
                                // to (9,5,0), so the box centre lands at (10,5,0).
                                BoundingBoxXYZ innerTagBbx = newTagu.get_BoundingBox(view);
                                XYZ bboxDelta = newTagu.TagHeadPosition - (innerTagBbx.Min + innerTagBbx.Max) / 2;
                                newTagu.TagHeadPosition = newTagu.TagHeadPosition + bboxDelta;


                                Element tag = newTagu.GetElement();

                                #region point out of element by looking Where nothing is (defined at the td element definition)

                                // The move out of the element is halved: a push of (2,0,0) becomes
                                // (1,0,0).
                                XYZ prefferedPostionPushMove = PrefferedPositionPushOutOfElement(tag, view, td, e.Instance);

                                prefferedPostionPushMove *= 0.5;

                                // Room tags are moved through their location; other tags through
                                // their head position.
                                if (e.Instance is Room)
                                {
                                    ((RoomTag)newTagu.GetElement()).Location.Move(prefferedPostionPushMove);
                                }
                                else
                                {
                                    newTagu.TagHeadPosition = newTagu.TagHeadPosition + prefferedPostionPushMove;
                                }

                                innerTagOutline = newTagu.get_BoundingBox(view).GetOutline();

                                innerTagOutline.MinimumPoint += prefferedPostionPushMove;
                                innerTagOutline.MaximumPoint += prefferedPostionPushMove;
                                innerTagOutline.MinimumPoint += bboxDelta;
                                innerTagOutline.MaximumPoint += bboxDelta;

                                #endregion


                                #region point by right. up direction off by tag offset

                                // Loads the tags already persisted on the view only before the
                                // first tag of this call is added to the list.
                                InitTagsOutlines(doc, view, tagsOutlines);

                                #endregion

                                #region calculate global tag ofset

                                // The halved push serves as the direction for OutOfElement
                                // offsets.
                                XYZ tagOffset = TagOffset(view, td, prefferedPostionPushMove);

                                innerTagOutline = newTagu.get_BoundingBox(view).GetOutline();

                                innerTagOutline.MinimumPoint += prefferedPostionPushMove;
                                innerTagOutline.MaximumPoint += prefferedPostionPushMove;
                                innerTagOutline.MinimumPoint += bboxDelta;
                                innerTagOutline.MaximumPoint += bboxDelta;

                                // The head and the outline move together, so the outline keeps
                                // matching the tag for the overlap check.
                                if (!tagOffset.IsAlmostEqualTo(XYZ.Zero))
                                {
                                    innerTagOutline.MinimumPoint += tagOffset;
                                    innerTagOutline.MaximumPoint += tagOffset;
                                    newTagu.TagHeadPosition = newTagu.TagHeadPosition + tagOffset;
                                }

                                #endregion

                                #region overlap fixer - search for new tag overlap free position

                                // Computes the move that takes the tag clear of every collected
                                // outline, then applies it to the tag together with the outline.
                                XYZ pointMoveAfterOverlap = TagOverlapFixer.AvoidOverlapForTags
                                    (doc, view, tagsOutlines, e.Instance, td, newTagu, innerTagOutline);

                                TagOverlapFixer.ApplyMoveAfterOverlap(e.Instance, newTagu.GetElement(), pointMoveAfterOverlap,
                                                                      innerTagOutline);

                                #endregion

                                // Recorded so that later tags in this view are kept clear of this
                                // one.
                                tagsOutlines.Add(innerTagOutline);

                                // The leader switched off while the tag was being placed is
                                // switched back on.
                                if (leaderConfigIsTagWithLeader)
                                {
                                    newTagu.HasLeader = true;
                                }

                                newTagu.LeaderEndCondition = td.LeaderConfig.LeaderEndCondition;
                            }

                        }
                    }

                    tagElementWithOffset = null;
                }
                catch (Exception ex)
                {
                }

                // Checked after every element, so a cancellation keeps the tags already created.
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                   break;
                }

                
            }


        }
        catch (Exception ex)
        {
        }

        // Holds the tags created up to any failure; an error for one element does not stop the
        // others.
        return generatedIndependentTags;
    }

    /// <summary>
    /// The TagOffset method calculates the default taging offset for tagging taggingDetail
    /// applied from a given taggingConfiguration for an element_Instance in a given view.
    /// </summary>
    /// <param name="view">the view in which the tag is being placed.</param>
    /// <param name="tagD">TaggingDetails object that contains the tagging settings.</param>
    /// <param name="offsetOutOfElement">the default offset of tagging.</param>
    /// <param name="preferredPosition">tagging position configuration</param>
    /// <returns>A XYZ New Translation vector</returns>
    public static XYZ TagOffset(View view, TaggingDetails tagD, XYZ offsetOutOfElement, PreferredPosition preferredPosition = null)
    {
        //Get tag offset
        var newTranslation = XYZ.Zero;

        #region get horizontal tag offset
            
        // The optional preferredPosition replaces tagD.PreferredPosition in every test. A zero
        // horizontal offset adds nothing horizontally.
        if ((preferredPosition ?? tagD.PreferredPosition).HorizontalOffset != 0)
        {
            // For OutOfElement with a non-zero push, the offset follows the push direction:
            // HorizontalOffset 2 with push (0,-3,0) gives (0,-2,0).
            if ((preferredPosition ?? tagD.PreferredPosition).TagginRulePositionHorizontal == TagginRulePositionHorizontal.OutOfElement && !offsetOutOfElement.IsAlmostEqualTo(XYZ.Zero))
            {
                newTranslation =
                        offsetOutOfElement.Normalize() * (preferredPosition ?? tagD.PreferredPosition).HorizontalOffset;
            }
            else
            {
                var xAxisTranslationDirection = view.RightDirection;

                // The flip to the left applies only when tagD has a second preferred position;
                // otherwise the offset runs along the view's right direction even for Left.
                if (tagD.PreferredPosition2nd != null)
                {
                    if ((preferredPosition ?? tagD.PreferredPosition).TagginRulePositionHorizontal == TagginRulePositionHorizontal.Left)
                    {
                        xAxisTranslationDirection *= -1;
                    }
                }
                newTranslation = xAxisTranslationDirection * (preferredPosition ?? tagD.PreferredPosition).HorizontalOffset;
            }


        }

        #endregion
        #region get vertical tag vertical offset
        XYZ tagVertOffset = XYZ.Zero;
        // Mirrors the horizontal case: OutOfElement follows the push; otherwise the offset runs
        // along the view's up direction, flipped for Down only when a second preferred position
        // exists.
        if ((preferredPosition ?? tagD.PreferredPosition).VerticalOffset != 0)
        {
            if ((preferredPosition ?? tagD.PreferredPosition).TagginRulePositionVertical == TagginRulePositionVertical.OutOfElement && !offsetOutOfElement.IsAlmostEqualTo(XYZ.Zero))
            {
                tagVertOffset =
                        offsetOutOfElement.Normalize() * (preferredPosition ?? tagD.PreferredPosition).VerticalOffset;
            }
            else
            {
                var yAxisTranslationDirection = view.UpDirection;

                if (tagD.PreferredPosition2nd != null)
                {
                    if ((preferredPosition ?? tagD.PreferredPosition).TagginRulePositionVertical == TagginRulePositionVertical.Down)
                    {
                        yAxisTranslationDirection *= -1;
                    }
                }
                tagVertOffset = yAxisTranslationDirection * (preferredPosition ?? tagD.PreferredPosition).VerticalOffset;
            }
        }
        #endregion

        // With right (1,0,0), up (0,1,0), HorizontalOffset 1 and VerticalOffset 0.5, neither
        // OutOfElement, the result is (1,0.5,0).
        newTranslation += tagVertOffset;

        return newTranslation;
    }
    #endregion

}
