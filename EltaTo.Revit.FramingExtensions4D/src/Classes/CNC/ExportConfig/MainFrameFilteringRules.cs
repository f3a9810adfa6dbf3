/*
 * Stores two filter rule sets for rotated plate nailing, one for plates and one for studs, plus
 * commands that let the user edit them in a ThreeFilterWindow. Each command loads the stored
 * FilteringRules into its filter view model and shows the dialog modally. Only when the user
 * confirms does it convert the view model back into rules. Only the two FilteringRules properties
 * are saved; commands, view models and IFilter objects are XmlIgnore. The view models start null,
 * and the commands use them as they are.
 */
using System.Windows.Input;
using System.Xml.Serialization;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Common.Filtering.Implementations;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.Filtering.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View;
using EltaTo.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

public class MainFrameFilteringRules: BindableBase
{
    /// <summary>
    /// Created on first read of the public command, so later reads return the same RelayCommand.
    /// </summary>
    private ICommand _showRotatedPlatesNailingFiltersCommand { get; set; }
    [XmlIgnore]
    public ICommand ShowRotatedPlatesNailingFiltersCommand
    {
        get
        {
            _showRotatedPlatesNailingFiltersCommand ??= new RelayCommand(ExecuteShowRotatedPlatesNailingFiltersCommand);
            return _showRotatedPlatesNailingFiltersCommand;
        }
        set => _showRotatedPlatesNailingFiltersCommand = value;
    }

    /// <summary>
    /// Filter view model edited by the plates dialog; starts null.
    /// </summary>
    FilteringBy3ViewModel<Element, Parameter, object> _rotatedPlatesNailingFiltersVm;

    [XmlIgnore]
    public FilteringBy3ViewModel<Element, Parameter, object> RotatedPlatesNailingFiltersVm
    {
        get => _rotatedPlatesNailingFiltersVm;
        set
        {
            _rotatedPlatesNailingFiltersVm = value;
            OnPropertyChanged(nameof(RotatedPlatesNailingFiltersVm));
        }
    }

    void ExecuteShowRotatedPlatesNailingFiltersCommand(object param)
    {
        try
        {
            var window = new ThreeFilterWindow();
            // Reloading from the stored rules on each open discards edits left in the view model
            // by a cancelled dialog.
            PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(RotatedPlatesNailingFiltersVm, RotatedPlatesNailingFilterRules);
            window.DataContext = RotatedPlatesNailingFiltersVm;
            window.Title = Localization.GetString("labelPlateFilters");
            // A null or false result counts as cancel and leaves the stored rules as they were.
            if (window.ShowDialog() ?? false)
            {
                RotatedPlatesNailingFilterRules = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(RotatedPlatesNailingFiltersVm);
            }
        }
        catch
        {
            //ignored
        }
    }

    /// <summary>
    /// Saved form of the plate filters; starts as an empty rule set.
    /// </summary>
    public FilteringRules RotatedPlatesNailingFilterRules { get; set; } = new();

    ICommand _showRotatedPlatesStudsNailingFiltersCommand { get; set; }
    [XmlIgnore]
    public ICommand ShowRotatedPlatesStudsNailingFiltersCommand
    {
        get
        {
            _showRotatedPlatesStudsNailingFiltersCommand ??= new RelayCommand(ExecuteShowRotatedPlatesStudsNailingFiltersCommand);
            return _showRotatedPlatesStudsNailingFiltersCommand;
        }
        set => _showRotatedPlatesStudsNailingFiltersCommand = value;
    }

    FilteringBy3ViewModel<Element, Parameter, object> _rotatedPlatesStudsNailingFiltersVm;

    [XmlIgnore]
    public FilteringBy3ViewModel<Element, Parameter, object> RotatedPlatesStudsNailingFiltersVm
    {
        get => _rotatedPlatesStudsNailingFiltersVm;
        set
        {
            _rotatedPlatesStudsNailingFiltersVm = value;
            OnPropertyChanged(nameof(RotatedPlatesStudsNailingFiltersVm));
        }
    }

    /// <summary>
    /// Same flow as the plates command, using the stud view model, the stud rules and the
    /// 'labelStudFilters' title.
    /// </summary>
    void ExecuteShowRotatedPlatesStudsNailingFiltersCommand(object param)
    {
        try
        {
            var window = new ThreeFilterWindow();
            PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(RotatedPlatesStudsNailingFiltersVm, RotatedPlatesStudsNailingFilterRules);
            window.DataContext = RotatedPlatesStudsNailingFiltersVm;
            window.Title = Localization.GetString("labelStudFilters");
            if (window.ShowDialog() ?? false)
            {
                RotatedPlatesStudsNailingFilterRules = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(RotatedPlatesStudsNailingFiltersVm);
            }
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Saved form of the stud filters; starts as an empty rule set.
    /// </summary>
    public FilteringRules RotatedPlatesStudsNailingFilterRules { get; set; } = new();
    [XmlIgnore]
    public IFilter<Element> RotatedPlatesNailingFilter { get; set; } = new EmptyFilter<Element>();
    [XmlIgnore]
    public IFilter<Element> RotatedPlatesStudsNailingFilter { get; set; } = new EmptyFilter<Element>();
}
