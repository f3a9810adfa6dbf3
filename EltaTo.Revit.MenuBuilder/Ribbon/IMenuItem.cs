namespace EltaTo.Revit.MenuBuilder.Ribbon
{
    /// <summary>
    /// An item of a ribbon menu: its name (the key of its caption and image) and the caption shown;
    /// no caption set means the localized name.
    /// </summary>
    public interface IMenuItem
    {
        string Name { get; set; }

        string Title { get; set; }
    }
}
