namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    /// <summary>
    /// The settings tab of a free wall end joined as an L join (inner or outer).
    /// </summary>
    public partial class FJoinInfoWPF
    {
    }
}
