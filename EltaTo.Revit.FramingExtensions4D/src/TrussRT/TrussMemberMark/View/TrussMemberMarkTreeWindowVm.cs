/*
 * View model for the truss member mark window. It wraps the configuration in SAS and builds a
 * single tree node with two tabs, roof trusses and floor trusses, each editing one mark group.
 */
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using EltaTo.Revit.FramingExtensions4D.TrussRT.TrussMemberMark.View.ViewModel;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.TrussRT.TrussMemberMark.View;

public class TrussMemberMarkTreeWindowVm : TreeWindowVM
{
    public TrussMemberMarkConfigurationVm SAS { get; set; }
    /// <summary>
    /// SAS must be assigned before InitTabs, because InitTabs reads the model through it.
    /// </summary>
    public TrussMemberMarkTreeWindowVm(TrussMemberMarkConfiguration sas) : base(sas)
    {
        SAS = new TrussMemberMarkConfigurationVm(sas);
        InitTabs();
    }
     
    private void InitTabs()
    {
        // Each tab's Data is set to the model's MemberMarkParameters list for its group; no copy
        // is made here.
        var roof = new TrussMemberMarkConfigurationTab(Localization.GetString("globalCaptionRoofTrusses"))
        {
            Data = SAS.Model.RoofMemberMarks.MemberMarkParameters
        };
        var floor = new TrussMemberMarkConfigurationTab(Localization.GetString("globalCaptionFloorTrusses"))
        {
            Data = SAS.Model.FloorMemberMarks.MemberMarkParameters
        };
           
        var text = "Truss Member Mark";

        var tabs = new ObservableCollectionEx<ITreeViewTabProvider>()
        {
            roof, floor
        };
        var treeViewNodeProvider = new TreeViewNodeProvider(text, tabs, "TrussMemberMark") { Data = SAS };
        this.TreeNodes.Add(treeViewNodeProvider);
    }
}
