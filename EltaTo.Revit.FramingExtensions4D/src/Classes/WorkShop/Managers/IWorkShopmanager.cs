namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;

/// <summary>
/// A saved workshop drawing configuration (assembly views or smart views), known by its name.
/// </summary>
public interface IWorkShopmanager
{
    string ConfigurationName { get; }
}
