namespace EltaTo.Wpf.Extensions.Base
{
    /// <summary>
    /// A list item's view model that the user can select.
    /// </summary>
    public interface ISelectedItemVM
    {
    }
}
