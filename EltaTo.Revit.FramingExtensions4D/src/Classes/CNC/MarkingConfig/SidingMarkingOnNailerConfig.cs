/*
 * Holds which edges (top, bottom, left, right) to mark where sidings meet nailers, plus two filter
 * rule sets that select the siding and nailer elements. Each command opens a ThreeFilterWindow on
 * the matching filtering view model. It loads the saved rules into that view model first, and
 * converts the view model back into rules only when the dialog returns true. The view models are
 * excluded from XML and nothing here creates them, so they must be assigned before either command
 * runs.
 */
using System.Windows.Input;
using System.Xml.Serialization;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Common.Filtering.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View;
using EltaTo.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;

public class SidingMarkingOnNailerConfig : BindableBase
{
    private bool _markHorizontalTop;
    private bool _markHorizontalBottom;
    private bool _markVerticalLeft;
    private bool _markVerticalRight;

    /// <summary>
    /// Stored selection rules, replaced as a whole when a filter dialog is confirmed; their setters
    /// raise no change notification.
    /// </summary>
    public FilteringRules SidingFilterRules { get; set; } = new FilteringRules();
    public FilteringRules NailerFilterRules { get; set; } = new FilteringRules();

    /// <summary>
    /// Each edge flag raises a change notification under its own name on every set, even when the
    /// value is unchanged.
    /// </summary>
    public bool MarkHorizontalTop
    {
        get => _markHorizontalTop;
        set
        {
            _markHorizontalTop = value;
            OnPropertyChanged(nameof(MarkHorizontalTop));
        }
    }

    public bool MarkHorizontalBottom
    {
        get => _markHorizontalBottom;
        set
        {
            _markHorizontalBottom = value;
            OnPropertyChanged(nameof(MarkHorizontalBottom));
        }
    }

    public bool MarkVerticalLeft
    {
        get => _markVerticalLeft;
        set
        {
            _markVerticalLeft = value;
            OnPropertyChanged(nameof(MarkVerticalLeft));
        }
    }

    public bool MarkVerticalRight
    {
        get => _markVerticalRight;
        set
        {
            _markVerticalRight = value;
            OnPropertyChanged(nameof(MarkVerticalRight));
        }
    }

    /// <summary>
    /// Дали нешо от това тука е активно
    /// </summary>
    [XmlIgnore]
    public bool DoMarking
    {
        // True when at least one edge flag is set: only MarkVerticalLeft on gives true, all four
        // off gives false and means no marking. [XmlIgnore] keeps this derived value out of the
        // XML.
        get => MarkHorizontalTop || MarkHorizontalBottom || MarkVerticalLeft || _markVerticalRight;
    }

    /// <summary>
    /// Returns a new config with every edge off and fresh filter rule objects, so nothing is marked
    /// until the user enables an edge.
    /// </summary>
    public static SidingMarkingOnNailerConfig InitDefault()
    {
        return new SidingMarkingOnNailerConfig()
        {
            MarkHorizontalTop = false,
            MarkHorizontalBottom = false,
            MarkVerticalLeft = false,
            MarkVerticalRight = false,
        };
    }

    #region SidingFilter
    /// <summary>
    /// Supplied from outside; the dialog binds to this same instance and the rule conversion reads
    /// it back.
    /// </summary>
    private FilteringBy3ViewModel<Element, Parameter, object> _sidingFilteringVm;

    [XmlIgnore]
    public FilteringBy3ViewModel<Element, Parameter, object> SidingFilteringVM
    {
        get => _sidingFilteringVm;
        set
        {
            _sidingFilteringVm = value;
            OnPropertyChanged("SidingFilteringVM");
        }
    }

    [XmlIgnore]
    public ICommand ShowSidingsFilteringCommand
    {
        get
        {
            // Created on first read and cached, so bindings get the same command each time; the
            // setter can swap in another.
            if (_showSidingFilteringCommand == null)
            {
                _showSidingFilteringCommand = new RelayCommandWithRS(ExecuteShowSidingsFilteringCommand);
            }
            return _showSidingFilteringCommand;
        }
        set => _showSidingFilteringCommand = value;
    }

    private ICommand _showSidingFilteringCommand { get; set; }

    private void ExecuteShowSidingsFilteringCommand(object param)
    {
        // Any exception from building the window, loading the rules or converting them is
        // swallowed, so a failure keeps the previous rules and shows no message.
        try
        {
            ThreeFilterWindow window = new ThreeFilterWindow();
            // Pushes the saved rules into the view model before the window opens, so the dialog
            // starts from the last confirmed state.
            PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(SidingFilteringVM,
                SidingFilterRules);

            window.DataContext = SidingFilteringVM;
            window.Title = Localization.GetString("labelSidingFilter");
            // Only an explicit true result replaces SidingFilterRules; cancelling or closing keeps
            // the previous rules.
            if (window.ShowDialog() == true)
            {
                SidingFilterRules =
                    PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(SidingFilteringVM);
            }
        }
        catch (System.Exception)
        {
            //ignored
        }
    }
    #endregion

    #region NailersFilter
    private FilteringBy3ViewModel<Element, Parameter, object> _nailerFilteringVm;

    [XmlIgnore]
    public FilteringBy3ViewModel<Element, Parameter, object> NailerFilteringVM
    {
        get => _nailerFilteringVm;
        set
        {
            _nailerFilteringVm = value;
            OnPropertyChanged("NailerFilteringVM");
        }
    }

    [XmlIgnore]
    public ICommand ShowNailersFilteringCommand
    {
        get
        {
            if (_showNailersFilteringCommand == null)
            {
                _showNailersFilteringCommand = new RelayCommandWithRS(ExecuteShowNailersFilteringCommand);
            }
            return _showNailersFilteringCommand;
        }
        set => _showNailersFilteringCommand = value;
    }

    private ICommand _showNailersFilteringCommand { get; set; }

    /// <summary>
    /// Same flow as the siding dialog, but it uses NailerFilteringVM, NailerFilterRules and its own
    /// localized title.
    /// </summary>
    private void ExecuteShowNailersFilteringCommand(object param)
    {
        try
        {
            ThreeFilterWindow window = new ThreeFilterWindow();
            PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(NailerFilteringVM,
                NailerFilterRules);

            window.DataContext = NailerFilteringVM;
            window.Title = Localization.GetString("labelNailersFilter");
            if (window.ShowDialog() == true)
            {
                NailerFilterRules =
                    PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(NailerFilteringVM);
            }
        }
        catch (System.Exception)
        {
            //ignored
        }
    }
    #endregion
}
