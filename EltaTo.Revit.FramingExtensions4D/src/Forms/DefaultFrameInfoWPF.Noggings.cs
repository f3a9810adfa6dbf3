using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.Revit.FramingExtensions4D.Forms
{
    public partial class DefaultFrameInfoWPF
    {
        /// <summary>
        /// The tabs of the horizontal nogging rows, of the vertical ones and of the free vertical
        /// noggings of the frame (none where a configuration is edited).
        /// </summary>
        public NoggingInfoVmsManager StandartNoggingsManager { get; private set; }

        public NoggingInfoVmsManager VerticalNoggingsManager { get; private set; }

        public NoggingInfoVmsManager VerticalFreeNoggingsManager { get; private set; }

        /// <summary>
        /// The categories of the horizontal noggings and of the vertical ones (the frame's free
        /// vertical noggings after them), each row a tab.
        /// </summary>
        private void AddNoggings(DefaultFrameInfo dfi, TypesFilter filter, bool extendEnds, bool isInstanceConfiguration,
            Document doc, BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt)
        {
            dfi.NoggingsConfiguration ??= new NoggingsConfiguration();
            dfi.VerticalNoggingsConfiguration ??= new NoggingsConfiguration();
            StandartNoggingsManager = new NoggingInfoVmsManager(dfi.NoggingsConfiguration.Noggings, Frame?.NoggingManagers,
                StudType.NoggingStud, "Nogging", filter, extendEnds, isInstanceConfiguration, doc, beamCache, ct, mt);
            VerticalNoggingsManager = new NoggingInfoVmsManager(dfi.VerticalNoggingsConfiguration.Noggings, Frame?.VerticalNoggingManagers,
                StudType.VerticalNoggingStud, "VerticalNogging", filter, extendEnds, isInstanceConfiguration, doc, beamCache, ct, mt);
            var freeRows = new List<NoggingSettings>();
            if (Frame?.VerticalFreeNoggingManager?.Settings != null)
            {
                freeRows.Add(Frame.VerticalFreeNoggingManager.Settings);
            }

            VerticalFreeNoggingsManager = new NoggingInfoVmsManager(freeRows, null, StudType.VerticalFreeNoggingStud, "VerticalNogging",
                filter, extendEnds, isInstanceConfiguration, doc, beamCache, ct, mt);

            TreeTabs.Add(new NameIRuleParameterProviderExtended(FramingLocalizationUtils.GetString("globalCaptionNogging", "Noggings"),
                StandartNoggingsManager.ViewModels, "Nogging"));
            var verticalTabs = new ObservableCollectionEx<IRuleParameterExtendedProvider>(
                VerticalNoggingsManager.ViewModels);
            verticalTabs.AddRange(VerticalFreeNoggingsManager.ViewModels);
            TreeTabs.Add(new NameIRuleParameterProviderExtended(FramingLocalizationUtils.GetString("globalCaptionVerticalNogging", "Vertical noggings"),
                verticalTabs, "VerticalNogging"));
            _modelUpdaters.Add(StandartNoggingsManager.UpdateFromRuleParameters);
            _modelUpdaters.Add(VerticalNoggingsManager.UpdateFromRuleParameters);
            _modelUpdaters.Add(VerticalFreeNoggingsManager.UpdateFromRuleParameters);
        }

        /// <summary>
        /// Makes the tabs of the horizontal nogging rows anew, after a row was added.
        /// </summary>
        public void RefreshStandardNoggingManagers()
        {
            StandartNoggingsManager?.Refresh();
        }

        /// <summary>
        /// Makes the tabs of the vertical nogging rows anew, after a row was added.
        /// </summary>
        public void RefreshVerticalNoggingManagers()
        {
            VerticalNoggingsManager?.Refresh();
        }
    }
}
