using Autodesk.Revit.DB;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;

/// <summary>
/// The view model of the dimensioning settings window: the settings chosen in the window (its
/// model) and the project they are shown for.
/// </summary>
public class SmartAssembliesTreeWindowVM : TreeWindowVM
{
    public SmartAssembliesTreeWindowVM(SmartAssembliesSettingsVM settings, IEventAggregator eventAggregator)
        : base(settings)
    {
    }

    public Document ProjectDocument { get; set; }
}
