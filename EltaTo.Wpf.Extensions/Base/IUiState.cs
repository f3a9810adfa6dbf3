namespace EltaTo.Wpf.Extensions.Base
{
    /// <summary>
    /// Something that shows whether its view is ready for input or busy.
    /// </summary>
    public interface IUiState
    {
        UiState UiStatus { get; set; }
    }
}
