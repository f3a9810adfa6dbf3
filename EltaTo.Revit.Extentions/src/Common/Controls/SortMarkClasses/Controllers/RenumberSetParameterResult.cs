/*
 * Outcome of setting a parameter: success, parameter missing, or not set.
 */
namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers
{
    public enum RenumberSetParameterResult
    {
        Ok,
        NoParameter,
        WasNotSet
    }
}
