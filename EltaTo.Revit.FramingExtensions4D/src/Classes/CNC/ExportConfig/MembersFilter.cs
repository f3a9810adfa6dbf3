/*
 * Holds a saved set of filtering rules for Revit elements and lets the user edit them in a dialog.
 * FilterRules is the serialized form; the view model, the command and Filter are XmlIgnore, so
 * only the rules survive an XML round trip. Running ShowFiltersCommand loads FilterRules into
 * FilterRulesVm, shows a ThreeFilterWindow bound to it, and on confirmation converts the view
 * model back into FilterRules. This class never creates FilterRulesVm; it uses whatever has been
 * assigned.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Input;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.Extentions;
using EltaTo.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View;
using EltaTo.Common.Filtering.Implementations;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.Filtering.Model;
using System.Xml.Serialization;
using Autodesk.Revit.UI;


namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class MembersFilter:BindableBase
    {
        private FilteringBy3ViewModel<Element, Parameter, object> _filterRulesVm;
         
        private ICommand _showRotatedPlatesNailingFiltersCommand { get; set; }

        [XmlIgnore]
        public ICommand ShowFiltersCommand
        {
            get
            {
                // Created on first read and cached, so every binding gets the same command
                // instance; the setter can replace it.
                return _showRotatedPlatesNailingFiltersCommand ?? (_showRotatedPlatesNailingFiltersCommand = new RelayCommand(ExecuteShowFiltersCommand));
            }
            set
            {
                _showRotatedPlatesNailingFiltersCommand = value;
            }
        }

        public FilteringRules FilterRules { get; set; } = new FilteringRules();

        [XmlIgnore]
        public FilteringBy3ViewModel<Element, Parameter, object> FilterRulesVm
        {
            get { return _filterRulesVm; }
            set
            {
                _filterRulesVm = value;
                OnPropertyChanged(nameof(FilterRulesVm));
            }
        }
 
        private void ExecuteShowFiltersCommand(object param)
        {
            // The empty catch discards exceptions from any step, so a failure shows nothing and
            // FilterRules keeps its previous value.
            try
            {
                var window = new ThreeFilterWindow();
                // Loading the stored rules before binding makes the dialog open on the saved
                // state, not on whatever the view model last held.
                PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(FilterRulesVm, FilterRules);
                window.DataContext = FilterRulesVm;
                // The command parameter, if any, becomes the window title; a null parameter leaves
                // the title null.
                window.Title = param != null ? param.ToString() : null;

                if (window.ShowDialog() == true)
                {
                    // Only a true dialog result writes back; cancel or close leaves FilterRules
                    // unchanged even though the view model may still hold the edits.
                    FilterRules = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(FilterRulesVm);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Starts as an EmptyFilter and is not serialized; nothing in this class rebuilds it from
        /// FilterRules.
        /// </summary>
        [XmlIgnore]
        public IFilter<Element> Filter { get; set; } = new EmptyFilter<Element>();

    }
}
