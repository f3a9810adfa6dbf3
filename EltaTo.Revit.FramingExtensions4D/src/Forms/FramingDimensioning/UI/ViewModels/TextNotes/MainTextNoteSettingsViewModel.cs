using EltaTo.Common.Model;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TextNotes
{
    /// <summary>
    /// The text note settings of a measure rule: the text note types and tag types to choose from.
    /// </summary>
    public class MainTextNoteSettingsViewModel : ViewModelBaseForDetails
    {
        public MainTextNoteSettingsViewModel(IGetRepositoryWithMaybe<DisplayModel> textNoteTypesRepository,
            IGetRepositoryWithMaybe<DisplayModel> tagTypesRepository)
        {
            TextNoteTypesRepository = textNoteTypesRepository;
            TagTypesRepository = tagTypesRepository;
        }

        public IGetRepositoryWithMaybe<DisplayModel> TextNoteTypesRepository { get; }

        public IGetRepositoryWithMaybe<DisplayModel> TagTypesRepository { get; }
    }
}
