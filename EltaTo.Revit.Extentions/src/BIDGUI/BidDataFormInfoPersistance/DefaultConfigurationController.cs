using System.Data;

namespace EltaTo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance
{
  /// <summary>
  /// A form's own defaults: when an ElementInfoBidDataController has one, it decides the parameters
  /// and the field choice written the first time in place of the built-in defaults.
  /// </summary>
  public abstract class DefaultConfigurationController
  {
    public abstract void SetDefaultSelectedParameters(Group groupingSelectedParameters, ref ElementFilter elementFilter);

    public abstract void SetDefaultFilterSelected(ElementFilter filter, ref ElementFilterSelected filterSelected);

    /// <summary>
    /// Adds the form's built-in configurations as rows (FullPath, Files, Value, IsDefault) of the table of
    /// configurations to choose from; these defaults add none.
    /// </summary>
    public virtual void AddDefaultConfigurations(ref DataTable dataTable)
    {
    }
  }
}
