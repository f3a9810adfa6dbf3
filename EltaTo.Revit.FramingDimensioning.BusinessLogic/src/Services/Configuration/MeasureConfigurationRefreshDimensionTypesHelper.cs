/*
 * Re-binds the dimension and text note types saved in a MeasureConfiguration to the types present
 * in a Revit document. The repositories for both kinds are created lazily from the document given
 * to the constructor and reused across calls. Refresh loads every available type once, then walks
 * the total measure settings and every rule. It replaces each stored DisplayModel with a match
 * from the document, found by LoadDimensionDisplayModels.
 */
using EltaTo.Common.Model;
using EltaTo.Common.ValueProviders.Implementations;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.DataAccess.Repositories;
using EltaTo.WorkshopDrawings.TextNote;

using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Services.Configuration
{
    public class MeasureConfigurationRefreshDimensionTypesHelper
    {
        private readonly Document _doc;

        private IGetRepositoryWithMaybe<DisplayModel> _dimensionRepository;
        private IGetRepositoryWithMaybe<DisplayModel> _textNotesRepository;
        private IGetRepositoryWithMaybe<DisplayModel> _tagsRepository;

        public MeasureConfigurationRefreshDimensionTypesHelper(Document doc)
        {
            _doc = doc;
        }

        /// <summary>
        /// Built on first access as a CachedGetRepository keyed on DisplayModel.Id over the
        /// constructor's document, then reused for every later Refresh on this helper instance.
        /// </summary>
        private IGetRepositoryWithMaybe<DisplayModel> DimensionRepository
        {
            get
            {
                if (_dimensionRepository == null)
                {
                    _dimensionRepository = new CachedGetRepository<DisplayModel>(
                        new DimensionTypesRepository(new QuickProvider<Document>(_doc)),
                        m => m.Id);
                }

                return _dimensionRepository;
            }
        }

        /// <summary>
        /// Same lazy pattern as DimensionRepository, but over the document's text note types.
        /// </summary>
        private IGetRepositoryWithMaybe<DisplayModel> TextNotesRepository
        {
            get
            {
                if (_textNotesRepository == null)
                {
                    _textNotesRepository = new CachedGetRepository<DisplayModel>(
                        new TextNoteTypesRepository(_doc),
                        m => m.Id);
                }

                return _textNotesRepository;
            }

        }

        /// <summary>
        /// Any exception is swallowed. A failure partway leaves the settings and rules processed
        /// before it updated and the rest untouched, and the caller gets no signal either way. Both
        /// full type lists are fetched once up front and passed down as fallbacks for lookups that
        /// miss by Id.
        /// </summary>
        public void Refresh(MeasureConfiguration configuration, Document doc)
        {
            try
            {
                var dimensionTypesRepository = this.DimensionRepository;
                var textNoteTypesRepository = TextNotesRepository;

                var dimensionTypesModels = dimensionTypesRepository.Get();
                var textNotesTypesModels = textNoteTypesRepository.Get();


                // Total measure details are refreshed before the rules, and only their vertical
                // dimension type is touched.
                RefreshTotalMeasureDetails(configuration, dimensionTypesRepository, dimensionTypesModels);
                RefreshAllMeasureRules(configuration, dimensionTypesRepository, textNoteTypesRepository, textNotesTypesModels, dimensionTypesModels);
            }
            catch (Exception)
            {
                // fail silently
            }
        }

        private static void RefreshAllMeasureRules(MeasureConfiguration configuration, IGetRepositoryWithMaybe<DisplayModel> dimensionRepository, IGetRepositoryWithMaybe<DisplayModel> textNotesRepository, List<DisplayModel> textNoteTypesModels, List<DisplayModel> dimensionTypesModels)
        {
            // For each rule this refreshes the common dimension type, then the general text note
            // type (resolved through the text note repository and list rather than the dimension
            // ones), then every measure detail, and finally both nearest-element details.
            foreach (var measureRule in configuration.GetRules())
            {
                measureRule.CommonDetails.DimensionType = LoadDimensionDisplayModels(dimensionRepository,
                    dimensionTypesModels, measureRule.CommonDetails.DimensionType);

                measureRule.GeneralTextNoteSettings.TextNoteSettings.TextNoteType = LoadDimensionDisplayModels(textNotesRepository,
                    textNoteTypesModels, measureRule.GeneralTextNoteSettings.TextNoteSettings.TextNoteType);

                foreach (var measureDetail in measureRule.MeasureDetails)
                {
                    RefreshMeasureDetails(dimensionRepository, textNoteTypesModels, dimensionTypesModels, measureDetail);
                }

                measureRule.MeasureNearDetails.HorizontalDetails.DimensionType = LoadDimensionDisplayModels(dimensionRepository,
                    dimensionTypesModels, measureRule.MeasureNearDetails.HorizontalDetails.DimensionType);

                measureRule.MeasureNearDetails.VerticalDetails.DimensionType = LoadDimensionDisplayModels(dimensionRepository,
                    dimensionTypesModels, measureRule.MeasureNearDetails.VerticalDetails.DimensionType);
            }
        }

        /// <summary>
        /// Covers all five direction detail objects. Each must be non-null, or the resulting
        /// exception ends the whole Refresh.
        /// </summary>
        private static void RefreshMeasureDetails(IGetRepositoryWithMaybe<DisplayModel> dimensionRepository,
            List<DisplayModel> textNoteTypesModels, List<DisplayModel> dimensionTypesModels, MeasureDetails measureDetail)
        {
            measureDetail.HorizontalDetails.DimensionType = LoadDimensionDisplayModels(dimensionRepository,
                dimensionTypesModels, measureDetail.HorizontalDetails.DimensionType);

            measureDetail.LengthDetails.DimensionType = LoadDimensionDisplayModels(dimensionRepository,
                dimensionTypesModels, measureDetail.LengthDetails.DimensionType);

            measureDetail.VerticalDetails.DimensionType = LoadDimensionDisplayModels(dimensionRepository,
                dimensionTypesModels, measureDetail.VerticalDetails.DimensionType);

            measureDetail.DiagonalAcrossDetails.DimensionType = LoadDimensionDisplayModels(dimensionRepository,
                dimensionTypesModels, measureDetail.DiagonalAcrossDetails.DimensionType);

            measureDetail.TotalDiagonalDetails.DimensionType = LoadDimensionDisplayModels(dimensionRepository,
                dimensionTypesModels, measureDetail.TotalDiagonalDetails.DimensionType);
        }

        private static void RefreshTotalMeasureDetails(MeasureConfiguration configuration,
            IGetRepositoryWithMaybe<DisplayModel> dimensionRepository, List<DisplayModel> dimensionTypesModels)
        {
            configuration.Settings.TotalMeasureDetails.VerticalDimensionType = LoadDimensionDisplayModels(
                dimensionRepository,
                dimensionTypesModels,
                configuration.Settings.TotalMeasureDetails.VerticalDimensionType);
        }

        /// <summary>
        /// Resolves in three steps: the exact Id through the repository, then the first type with
        /// the same Name, then the first type of any name. For example, a saved model whose Id is
        /// absent from the document but whose name matches an existing type binds to that type;
        /// with no name match it binds to the first listed type. An empty list yields null, and a
        /// null model throws before any lookup. This method is also used for text note types.
        /// </summary>
        private static DisplayModel LoadDimensionDisplayModels(IGetRepositoryWithMaybe<DisplayModel> repository,
            IEnumerable<DisplayModel> backupCollection, DisplayModel model)
        {
            var element = repository.Get(model.Id);

            if (element.HasValue)
                return element.Value;

            return backupCollection.FirstOrDefault(d => d.Name == model.Name) ?? backupCollection.FirstOrDefault();
        }
    }
}
