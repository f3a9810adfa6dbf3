/*
 * Stores groups of smart tag ids for a view through a DimensionGroupEntityRepository. Its mapping
 * is keyed by group ID and holds XML-serialized DimensionGroup objects. SaveTagInstancesGroup
 * records one configuration's tags. Delete and DeleteAll drop entries, delete the tag elements
 * those entries list from the document and write the mapping back. DeleteAll first clears tags
 * kept in the older ViewTags format on the view's SmartViewTags parameter.
 */
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Providers;
using EltaTo.Revit.FramingDimensioning.Common.Factories;
using EltaTo.Revit.FramingDimensioning.DataAccess.DimensionRepositories;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Common.ValueProviders.Implementations;
using EltaTo.Utilities.SerializationUtils;


namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    public class ViewTagGroupsPersister : DimensionGroupEntityRepository
    {
        private readonly View _view;

        /// <summary>
        /// Without customView the active view of uiApp is used, so one of the two must be given;
        /// the same view feeds both the base repository and _view.
        /// </summary>
        public ViewTagGroupsPersister(View customView = null, UIApplication uiApp = null) :
            base(
                new QuickProvider<Element>(customView ?? uiApp.ActiveUIDocument.ActiveView),
                    new SmartTagsSchemaProvider(new SchemaFactory($"SmartTagsRepository")),
                    dg => dg.ID)
        {
            _view = customView ?? uiApp.ActiveUIDocument.ActiveView;
        }

        /// <summary>
        /// Returns false and saves nothing for an empty tag list; otherwise each tag's TagID is
        /// added to the group's Dimensions list before the single Save.
        /// </summary>
        public bool SaveTagInstancesGroup(TaggingConfiguration taggingConfiguration, List<ElementInDocument> taggedElements, List<ViewTagInstance> tagInstances)
        {
            if (tagInstances.Count == 0) return false;

            var dimensionGroup = new DimensionGroup
            {
                ConfigID = taggingConfiguration.ID,
                ConfigName = taggingConfiguration.Name,
                ElementsInDocument = taggedElements.ToList()
            };

            foreach (var tagInstance in tagInstances)
            {
                dimensionGroup.Dimensions.Add(tagInstance.TagID);
            }

            Save(dimensionGroup);
            return true;
        }

        /// <summary>
        /// id must be a boxed Guid, since the cast throws otherwise. Unknown ids return without any
        /// change, tags already gone from the document are skipped, and the shortened mapping is
        /// written back only after the deletions.
        /// </summary>
        public override void Delete(object id)
        {
            var entityID = (Guid)id;

            var mappings = GetMapping();
            if (mappings.Count == 0) return;

            if (!mappings.ContainsKey(entityID)) return;

            var dimensionGroup =
                mappings[entityID].DeserializeXml(typeof(DimensionGroup), true) as DimensionGroup;

            mappings.Remove(dimensionGroup.ID);

            foreach (int dimensionTagID in dimensionGroup.Dimensions)
            {
                var dimGroupTag = _doc.GetElement(dimensionTagID);
                if (dimGroupTag != null)
                    DocumentUtils.DeleteElement(dimGroupTag);
            }

            SetMapping(mappings);
        }

        /// <summary>
        /// Deletes the elements listed in the older ViewTags storage on the SmartViewTags
        /// parameter, then writes the cleared list back to that parameter.
        /// </summary>
        void DleteAllOldStyle()
        {
            var tagInstances = ViewTags.GetViewTags(_view, "SmartViewTags");
            if (tagInstances.TagInstances.Count > 0)
            {
                tagInstances.DeleteTags(_doc);
                tagInstances.TagInstances = null;
                tagInstances.Persist(_view, "SmartViewTags");
            }
        }

        /// <summary>
        /// Each group from Get is looked up in the mapping by its ID; its tag elements that still
        /// exist are deleted in one batch, and the mapping is written back after every group.
        /// </summary>
        public void DeleteAll()
        {
            DleteAllOldStyle();

            var mappings = GetMapping();
            if (mappings.Count == 0) return;

            var dimensionGroups = Get();

            foreach (var dimensionGroup in dimensionGroups)
            {
                var entityID = dimensionGroup.ID;

                var existingDimension =
                    mappings[entityID].DeserializeXml(typeof(DimensionGroup), true) as DimensionGroup;

                mappings.Remove(entityID);

                if (existingDimension != null)
                {
                    var elIdsToDel = new List<ElementId>();
                    foreach (int dimensionTagID in existingDimension.Dimensions)
                    {
                        var dimGroupTag = _doc.GetElement(dimensionTagID);
                        if (dimGroupTag != null)
                            elIdsToDel.Add(dimGroupTag.Id);
                    }

                    DocumentUtils.DeleteElements(elIdsToDel, _doc);
                }

                SetMapping(mappings);
            }
        }
    }
}
