using Autodesk.Revit.DB.Structure;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// Which bars of a rebar set are measured. A field, so a combo box can set it by reference.
    /// </summary>
    public class RebarCommonMeasureSettings
    {
        public RebarPresentationMode PresentationMode = RebarPresentationMode.All;
    }
}
