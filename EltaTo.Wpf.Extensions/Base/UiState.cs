namespace EltaTo.Wpf.Extensions.Base
{
    /// <summary>
    /// What a view is doing: ready for input, or busy with work.
    /// </summary>
    public enum UiState
    {
        Normall,
        Busy,
    }
}
