/*
 * Holds three lists of parameter-to-attribute mappings, for panels, structural framing and
 * sheathing, and builds an editable TextBoxMappingViewModel for each. The lists are what gets
 * serialized. The view-model properties are XmlIgnore'd and built lazily from the lists the first
 * time they are read. ConvertViewModelsBack copies the rows back into the lists, so it must run
 * before the lists are saved or read, or edits are lost.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using EltaTo.CollectionExtensions;
using EltaTo.CommonControls.UI.ItemsMapping.TwoTextBoxMapping;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class UserAttributesByText
    {
        /// <summary>
        /// Null until the matching getter first runs, or until a view model is assigned through the
        /// setter.
        /// </summary>
        private TextBoxMappingViewModel _panelAttributesVm;
        private TextBoxMappingViewModel _structuralFramingAttributesVm;
        private TextBoxMappingViewModel _sheathingAttributesVm;
        public List<UserAttributeByText> PanelAttributes { get; set; } = new List<UserAttributeByText>();

        [System.Xml.Serialization.XmlIgnore]
        public TextBoxMappingViewModel PanelAttributesVm
        {
            get
            {
                if (_panelAttributesVm == null)
                {
                    // Built once, so later changes to PanelAttributes do not reach it unless a new
                    // view model is assigned.
                    _panelAttributesVm = ConvertToMappingViewModel(PanelAttributes);
                }
                return _panelAttributesVm;
            }
            set { _panelAttributesVm = value; }
        }

        public List<UserAttributeByText> StructuralFramingAttributes { get; set; } = new List<UserAttributeByText>();

        [System.Xml.Serialization.XmlIgnore]
        public TextBoxMappingViewModel  StructuralFramingAttributesVm
        {
            get
            {
                if (_structuralFramingAttributesVm == null)
                {
                    _structuralFramingAttributesVm = ConvertToMappingViewModel(StructuralFramingAttributes);
                }

                return _structuralFramingAttributesVm;
            }
            set { _structuralFramingAttributesVm = value; }
        }

        public List<UserAttributeByText> SheathingAttributes { get; set; } = new List<UserAttributeByText>();

        [System.Xml.Serialization.XmlIgnore]
        public TextBoxMappingViewModel SheathingAttributesVm
        {
            get
            {
                if (_sheathingAttributesVm == null)
                {
                    _sheathingAttributesVm = ConvertToMappingViewModel(SheathingAttributes);
                }
                return _sheathingAttributesVm;
            }
            set { _sheathingAttributesVm = value; }
        }

        /// <summary>
        /// Each view model gets its own EventAggregator, which is shared by its builder, its rows
        /// and the view model itself.
        /// </summary>
        private static TextBoxMappingViewModel ConvertToMappingViewModel(List<UserAttributeByText> userAttributes)
        {
            var eventAggregator = new Prism.Events.EventAggregator();
            var itemBuilder = new TextBoxMappingEntryViewModelBuilder(eventAggregator,
                 Ac.Mui.Localization.GetString("globalCaptionEnterParameterNameToCopyFrom", "Copy from Parameter"),
                 Ac.Mui.Localization.GetString("globalCaptionEnterAttributeNameToCopyTo", "Attribute name")
            );

            var items = new List<TextBoxMappingEntryViewModel>();

            try
            {
                if (userAttributes.IsNotEmpty())
                {
                    // Rows are created for every entry, blank ones included, in list order.
                    userAttributes.ForEach(x => items.Add(itemBuilder.Build(x.Uid, x.SourceParameterName, x.UserAttributeName)));
                    // After the rows exist, entries with a blank source or target are removed from
                    // the passed list itself. The serialized list loses them while the editor
                    // still shows them.
                    userAttributes.RemoveAll(x => string.IsNullOrWhiteSpace(x.SourceParameterName) || string.IsNullOrWhiteSpace(x.UserAttributeName));
                }
                else
                {
                    // An empty list still yields one blank row, so the editor has a line to type
                    // into.
                    items.Add(TextBoxMappingEntryViewModel.Empty(eventAggregator));
                }
            }
            catch
            {
                // ignored
            }

            var vm = TextBoxMappingViewModel.Create(eventAggregator, itemBuilder, items);
            vm.LabelSource = Ac.Mui.Localization.GetString("globalCaptionRevitParameter", "Revit Parameter");
            vm.LabelTarget = Ac.Mui.Localization.GetString("globalCaptionCncAttribute", "CNC Attribute");
            return vm;
        }

        /// <summary>
        /// Reading the Vm properties here builds any view model not built yet, so this also works
        /// when no editor was shown.
        /// </summary>
        public void ConvertViewModelsBack()
        {
            PanelAttributes = ConvertFromMappingViewModel(PanelAttributesVm);
            StructuralFramingAttributes = ConvertFromMappingViewModel(StructuralFramingAttributesVm);
            SheathingAttributes = ConvertFromMappingViewModel(SheathingAttributesVm);
        }

        public static List<UserAttributeByText> ConvertFromMappingViewModel(TextBoxMappingViewModel vm)
        {
            var userAttributes = new List<UserAttributeByText>();

            try
            {
                // A null vm throws here and the exception is swallowed, leaving the result empty.
                var items = vm.Items?.ToList();
                if (items.IsNotEmpty())
                {
                    // Adds one entry per row, in row order, carrying the row's Uid, Source and
                    // Target.
                    items.ForEach(x => userAttributes.Add(UserAttributeByText.Create(x.Uid, x.Source, x.Target)));

                    //remove empty
                    items.RemoveAll(x => string.IsNullOrWhiteSpace(x.Source) || string.IsNullOrWhiteSpace(x.Target));
                }
            }
            catch
            {
                // ignored
            }

            return userAttributes;
        }
    }
}
