/*
 * Thin view model that holds the truss member mark configuration as Model for the tree window view
 * model.
 */
namespace EltaTo.Revit.FramingExtensions4D.TrussRT.TrussMemberMark.View.ViewModel;

public class TrussMemberMarkConfigurationVm
{
    public TrussMemberMarkConfiguration Model { get; set; }

    public TrussMemberMarkConfigurationVm(TrussMemberMarkConfiguration model)
    {
        Model = model;
    }
}
