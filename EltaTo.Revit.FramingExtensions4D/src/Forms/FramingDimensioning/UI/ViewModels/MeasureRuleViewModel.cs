using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.Model;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TextNotes;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    /// <summary>
    /// The settings tabs of a measure rule: the common settings, the text notes, one details tab a
    /// view direction and the nearest element tab. The outer one (not inner) holds the pool of
    /// inner ones that the rules of a node are bound to.
    /// </summary>
    public class MeasureRuleViewModel : ViewModelBaseForDetails
    {
        public MeasureRuleViewModel(CommonMeasureDetailsViewModel commonDetailsViewModel,
            MainTextNoteSettingsViewModel textNoteSettingsViewModel,
            MeasureDetailsViewModel horizontalViewModel,
            MeasureDetailsViewModel verticalViewModel,
            MeasureDetailsViewModel sectionViewModel,
            MeasureDetailsViewModel diagonalViewModel,
            MeasureDetailsViewModel parallelSectionViewModel,
            NearestMeasureDetailsViewModel nearestViewModel,
            IGetRepositoryWithCategoryAndId<DisplayModel<HashSet<long>>> dimensionGroupRepository,
            IRepositoryGetForCategory<IFilterBy<Element, Parameter, object>> availableParameterFiltersRepository,
            IEventAggregator eventAggregator,
            bool isInner)
        {
            CommonDetailsViewModel = commonDetailsViewModel;
            TextNoteSettingsViewModel = textNoteSettingsViewModel;
            HorizontalViewModel = horizontalViewModel;
            VerticalViewModel = verticalViewModel;
            SectionViewModel = sectionViewModel;
            DiagonalViewModel = diagonalViewModel;
            ParallelSectionViewModel = parallelSectionViewModel;
            NearestViewModel = nearestViewModel;
            DimensionGroupRepository = dimensionGroupRepository;
            AvailableParameterFiltersRepository = availableParameterFiltersRepository;
            EventAggregator = eventAggregator;
            IsInner = isInner;
        }

        public CommonMeasureDetailsViewModel CommonDetailsViewModel { get; }

        public MainTextNoteSettingsViewModel TextNoteSettingsViewModel { get; }

        public MeasureDetailsViewModel HorizontalViewModel { get; }

        public MeasureDetailsViewModel VerticalViewModel { get; }

        public MeasureDetailsViewModel SectionViewModel { get; }

        public MeasureDetailsViewModel DiagonalViewModel { get; }

        public MeasureDetailsViewModel ParallelSectionViewModel { get; }

        public NearestMeasureDetailsViewModel NearestViewModel { get; }

        public IGetRepositoryWithCategoryAndId<DisplayModel<HashSet<long>>> DimensionGroupRepository { get; }

        public IRepositoryGetForCategory<IFilterBy<Element, Parameter, object>> AvailableParameterFiltersRepository { get; }

        public IEventAggregator EventAggregator { get; }

        public bool IsInner { get; }

        /// <summary>
        /// The pool of inner view models, one a rule of the node shown (outer view model only).
        /// </summary>
        public List<MeasureRuleViewModel> InnerMeasureRules { get; set; }
    }
}
