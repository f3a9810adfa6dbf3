/*
 * Holds one siding nailing setup for CNC export: two sets of persisted filtering rules, a nail
 * layout, a device index, a blocked-area switch and the chosen nailing command. Each filter has a
 * command that opens a ThreeFilterWindow over a filtering view model. The command loads the stored
 * rules into that view model first and writes the edited rules back only when the dialog is
 * confirmed. Command objects, view models and the option list are XmlIgnore, so only the rules and
 * plain settings travel through XML.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Xml.Serialization;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View;
using UiGroupCaption = EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View.UiGroupCaption;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

public class SidingNailingConfig : UiGroupCaption
{
    private string _guid;
    /// <summary>
    /// The first read of an empty or whitespace value creates a new GUID and stores it, so later
    /// reads, including serialization, see the same id.
    /// </summary>
    public string Guid
    {
        get => string.IsNullOrWhiteSpace(_guid) ? _guid = System.Guid.NewGuid().ToString() : _guid;
        set => _guid = value;
    }
    public FilteringRules FilterRules { get; set; } = new();

    private ICommand _showNailersFilterCommand { get; set; }

    [XmlIgnore]
    public ICommand ShowFilteringCommand
    {
        get => _showNailersFilterCommand ??= new RelayCommandWithRS(ExecuteShowFilteringCommand);

        set => _showNailersFilterCommand = value;
    }

    private EltaTo.Common.Filtering.Model.FilteringBy3ViewModel<Element, Parameter, object> _filteringVm;

    /// <summary>
    /// Must be assigned before ShowFilteringCommand runs, because the stored rules are loaded into
    /// it and the dialog binds to it.
    /// </summary>
    [XmlIgnore]
    public EltaTo.Common.Filtering.Model.FilteringBy3ViewModel<Element, Parameter, object> FilteringVM
    {
        get => _filteringVm;
        set
        {
            _filteringVm = value;
            OnPropertyChanged(nameof(FilteringVM));
        }
    }

    public FilteringRules SidingFilterRules { get; set; } = new();

    private ICommand _showSidingFilteringCommand { get; set; }

    [XmlIgnore]
    public ICommand ShowSidingFilteringCommand
    {
        get => _showSidingFilteringCommand ??= new RelayCommandWithRS(ExecuteShowSidingFilteringCommand);

        set => _showSidingFilteringCommand = value;
    }

    private EltaTo.Common.Filtering.Model.FilteringBy3ViewModel<Element, Parameter, object> _sidingFilteringVm;

    [XmlIgnore]
    public EltaTo.Common.Filtering.Model.FilteringBy3ViewModel<Element, Parameter, object> SidingFilteringVM
    {
        get => _sidingFilteringVm;
        set
        {
            _sidingFilteringVm = value;
            OnPropertyChanged(nameof(SidingFilteringVM));
        }
    }

    /// <summary>
    /// The initializer calls CreateDefaultLayout for each instance, so no two configs share one
    /// XAxisSettings object.
    /// </summary>
    private XAxisSettings _layoutSetting = CreateDefaultLayout();

    public XAxisSettings LayoutSetting
    {
        get => _layoutSetting;
        set
        {
            _layoutSetting = value;
            OnPropertyChanged(nameof(LayoutSetting));
        }
    }

    private int _nailingDeviceIndex = 20;
    public int NailingDeviceIndex
    {
        get => _nailingDeviceIndex;
        set
        {
            _nailingDeviceIndex = value;
            OnPropertyChanged(nameof(NailingDeviceIndex));
        }
    }

    private bool _noNailsInBlockedAreas = true;

    public bool NoNailsInBlockedAreas
    {
        get => _noNailsInBlockedAreas;
        set
        {
            _noNailsInBlockedAreas = value;
            OnPropertyChanged(nameof(NoNailsInBlockedAreas));
        }
    }

    private SidingNailingCommand _nailingCommand;
    public SidingNailingCommand NailingCommand
    {
        get => _nailingCommand;
        set
        {
            _nailingCommand = value;
            OnPropertyChanged(nameof(NailingCommand));
        }
    }
    private List<SidingNailingCommand> _availableNailingCommands;

    [XmlIgnore]
    public List<SidingNailingCommand> AvailableNailingCommands
    {
        // Filled lazily with the three commands Both, FST and NPA when nothing was assigned.
        get => _availableNailingCommands ??= [SidingNailingCommand.Both, SidingNailingCommand.FST, SidingNailingCommand.NPA];
        set
        {
            _availableNailingCommands = value;
            OnPropertyChanged(nameof(AvailableNailingCommands));
        }
    }

    /// <summary>
    /// Steps run in order: copy FilterRules into FilteringVM, show the modal window, then on a true
    /// result convert the view model back into a new FilterRules. A false or null result leaves
    /// FilterRules unchanged, and any exception is caught and discarded without a message.
    /// </summary>
    private void ExecuteShowFilteringCommand(object param)
    {
        try
        {
            ThreeFilterWindow filterWindow = new ThreeFilterWindow();
            PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(FilteringVM, FilterRules);
            filterWindow.DataContext = FilteringVM;
            filterWindow.Title = Localization.GetString("labelNailersFilter");

            if (filterWindow.ShowDialog().GetValueOrDefault())
            {
                FilterRules = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(FilteringVM);
            }
        }
        catch { }
    }
    /// <summary>
    /// Same flow as ExecuteShowFilteringCommand, but over SidingFilteringVM and SidingFilterRules
    /// and with the siding filter title.
    /// </summary>
    private void ExecuteShowSidingFilteringCommand(object param)
    {
        try
        {
            ThreeFilterWindow filterWindow = new ThreeFilterWindow();
            PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(SidingFilteringVM, SidingFilterRules);
            filterWindow.DataContext = SidingFilteringVM;
            filterWindow.Title = Localization.GetString("labelSidingFilter");

            if (filterWindow.ShowDialog().GetValueOrDefault())
            {
                SidingFilterRules = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(SidingFilteringVM);
            }
        }
        catch { }
    }

    /// <summary>
    /// All settings come from the field and property initializers: empty rules, the default layout,
    /// device index 20, NoNailsInBlockedAreas on and NailingCommand at the enum's default value.
    /// </summary>
    public static SidingNailingConfig InitNew()
    {
        return new SidingNailingConfig();
    }

    /// <summary>
    /// Uses the fixed-number-and-fixed-distance rule laid out from the center, with an integer
    /// count of 1 and the same value for FixedNumber and FixedMaximalDistance.
    /// </summary>
    public static XAxisSettings CreateDefaultLayout()
    {
        return new XAxisSettings
        {
            FixedNumber = 0.03280839895013123,
            FixedMaximalDistance = 0.03280839895013123,
            FixedNumberInteger = 1,
            LayoutDirection = LayoutDirection.Center,
            LayoutRule = LayoutRule.fixednumberAndfixeddistance
        };
    }

}
