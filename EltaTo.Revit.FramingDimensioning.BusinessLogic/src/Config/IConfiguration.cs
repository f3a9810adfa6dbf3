namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Config
{
    /// <summary>
    /// A saved configuration; repositories find it by its name.
    /// </summary>
    public interface IConfiguration
    {
        string Name { get; set; }
    }
}
