using EltaTo.Common.Model;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    /// <summary>
    /// The tab of a measure rule for one view direction: its grouping section, the dimension
    /// types, the text note parameters of the rule's category, and the colour of its header.
    /// </summary>
    public class MeasureDetailsViewModel : ViewModelBaseForDetails
    {
        private CustomTabControlHeaderColor _customTabHeaderColor = CustomTabControlHeaderColor.Normal;

        public MeasureDetailsViewModel(GroupingViewModel groupingViewModel,
            IGetRepositoryWithMaybe<DisplayModel> dimensionTypesRepository,
            IRepositoryGetByIdGetForCategory<DisplayModel> textNoteParametersRepository)
        {
            GroupingViewModel = groupingViewModel;
            DimensionTypesRepository = dimensionTypesRepository;
            TextNoteParametersRepository = textNoteParametersRepository;
        }

        public GroupingViewModel GroupingViewModel { get; }

        public IGetRepositoryWithMaybe<DisplayModel> DimensionTypesRepository { get; }

        public IRepositoryGetByIdGetForCategory<DisplayModel> TextNoteParametersRepository { get; }

        public CustomTabControlHeaderColor CustomTabHeaderColor
        {
            get => _customTabHeaderColor;
            set => SetProperty(ref _customTabHeaderColor, value);
        }
    }
}
