using EltaTo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance;

namespace EltaTo.Revit.Extentions.Common.Controls.Modify2.Controllers
{
    /// <summary>
    /// A form's own defaults for the element browser's columns (ElementInfoControlerModify2).
    /// </summary>
    public abstract class DefaultConfigurationControler : DefaultConfigurationController
    {
    }
}
