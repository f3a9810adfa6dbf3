namespace EltaTo.Wpf.Extensions.Base
{
    /// <summary>
    /// How a dialog's view model was left.
    /// </summary>
    public enum ViewModelResult
    {
        Cancel,
        Ok
    }
}
