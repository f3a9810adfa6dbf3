namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// What a nogging block's tab edits: the block of an additional horizontal element.
    /// </summary>
    public enum TypeOfNogging
    {
        AdditionalNogging
    }
}
