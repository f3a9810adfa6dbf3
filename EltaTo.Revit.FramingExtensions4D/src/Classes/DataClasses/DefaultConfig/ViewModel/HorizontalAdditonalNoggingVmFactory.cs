/*
 * Builds the view model for a standard additional horizontal nogging block. It first makes a
 * HorAdditionalElementVM from the creation settings and the frame, then passes it to a
 * NoggingBlockVm built from the block settings, as the frame-ownership info.
 */
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using Autodesk.Revit.DB;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;

public static class HorizontalAdditonalNoggingVmFactory
{
    /// <summary>
    /// The formulas flag and configuration type come from the frame's settings. The result is a
    /// non-cut NoggingBlockVm using the AdditonalHorizontal stud type and AdditionalNogging kind,
    /// whose first two constructor arguments are null.
    /// </summary>
    public static NoggingBlockVm CreateStandard(AdditionalElementCreateData settings, TotalFrame frame,
        TypesFilter typesFilter, bool extendEndsEnabled, Document doc, FormShowReason formShowReason,
        IEventAggregator eventAggregator)
    {

        bool isCutElement = false;
        var horAdditionalElementVm = new HorAdditionalElementVM(settings, typesFilter,
            frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements,
            frame.GetConfigurationType(), frame);

        // The show reason is set on the element view model before it is handed to the block.
        horAdditionalElementVm.showReason = formShowReason;

        AdditonalElementSettings noggingSettings = settings.NoggingSettings;

        var viewmodel = new NoggingBlockVm(null, null, noggingSettings.Block, extendEndsEnabled,
            StudType.AdditonalHorizontal,
            frame.GetConfigurationType(), isCutElement, typesFilter, doc, TypeOfNogging.AdditionalNogging, eventAggregator,
            KingSimpleAndCustomVm.GetNonExistingElementBelongs(), elementBelongsToThisFrameInfo: horAdditionalElementVm);
        
        return  viewmodel;
    }
}
