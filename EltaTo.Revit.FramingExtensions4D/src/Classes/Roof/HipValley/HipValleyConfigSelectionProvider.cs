/*
 * Lets the user pick one hip/valley configuration in a combobox dialog and packages it, together
 * with the mark configuration for the same frame layer, as a RafterInsertionConfig. The repository
 * supplies both the list and the preselected entry, and its FrameLayerFilter chooses which mark
 * configuration is loaded.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.Common.Model;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.ConfigsSelection;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley.Mark;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    using EltaTo.Revit.FramingExtensions4D.Forms.Common;

    public class HipValleyConfigSelectionProvider : IProvider<RafterInsertionConfig>
    {
        private HipValleyConfigRepository _hipValleyConfigRepository;
        private string _formCaption;
        public HipValleyConfigSelectionProvider(string formCaption, HipValleyConfigRepository hipValleyConfigRepository)
        {
            _formCaption = formCaption;
            _hipValleyConfigRepository = hipValleyConfigRepository;
        }

        public RafterInsertionConfig Provide()
        {
            // Items are keyed by GUID, so the chosen entry maps back to a configuration by GUID.
            // The preselected entry is the GUID of the GetDefaultConfiggg result.
            var vm = new SelectItemVm()
            {
                Items = new List<DisplayModel>(this._hipValleyConfigRepository.Configurations.Select(x =>
                    new DisplayModel(x.Item.GUID, x.Item.ConfigurationName))),
                SelectedId = this._hipValleyConfigRepository.GetDefaultConfiggg().GUID
            };
            var dlg = new SelectValueWithCombobox()
            {
                Title = _formCaption,
                DataContext = vm,
                Width= 300d
            };

            var result = dlg.ShowDialog();
            // ShowDialog returns a nullable bool and only an explicit true counts, so cancelling
            // or a null result makes the method return null.
            if (result.HasValue && result.Value)
            {
                // Config can still be null if no loaded configuration carries the selected GUID;
                // the result object is built regardless.
                var hipValleyConfigVm = this._hipValleyConfigRepository.Configurations.FirstOrDefault(x=>x.Item.GUID == vm.SelectedId )?.Item;
                var markConfig = HipValleyMarkRepository.GetRepository().GetConfiguration(this._hipValleyConfigRepository.FrameLayerFilter);
                var r = new RafterInsertionConfig()
                {
                    Config = hipValleyConfigVm,
                    MarkConfig = markConfig
                };
                return r;
            }
            return null;
        }
    }
}
