/*
 * Holds an ordered list of from–to ranges for opening framing, each linked to a configuration
 * template. It exposes WPF commands to add, delete and edit them. Adding appends a range that
 * starts at the previous range's end, while deleting removes the selected ranges and re-chains the
 * rest. Changing any range's To also re-chains the list. Re-chaining walks the list from the
 * second item, pulls each From onto the previous To, drops ranges the previous one already covers,
 * and then replaces the whole Ranges collection so the view gets a PropertyChanged. ConfData and
 * the opening fields must be set before the commands or link handling run, because those paths
 * rebuild FrameConfigurationData from them.
 */
using EltaTo.Common;
using EltaTo.Repository;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using EltaTo.CommonControls.UI.MessageBoxEx;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Language = Ac.Mui.Localization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

public class ConfigurationRanges : INotifyPropertyChanged
{
    /// <summary>
    /// Read only when an item's link flag changes; the edit and add commands parse their bearing
    /// from the command parameters instead.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public BearingType BearingType = BearingType.NonBearing;

    /// <summary>
    /// Must be set before editing, adding or a link change, since each builds new data from its
    /// GUID and name. A null here throws there; the command paths swallow it and do nothing.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public FrameConfigurationData ConfData;

    /// <summary>
    /// Handed on to the apply manager opened by EditConfigurations; this class never invokes it
    /// itself.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public Wpf.Extensions.EventsHandlers.WeakAction.WeakAction<EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType> RefreshhOpeningRangeConfigurations;

    /// <summary>
    /// Handed on to the missing-types validator created in EditConfigurations; not invoked here.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public Wpf.Extensions.EventsHandlers.WeakAction.WeakAction CloseParentFormAction;

    [System.Xml.Serialization.XmlIgnore]
    private ICommand _editConfiguration;

    /// <summary>
    /// Created lazily on first read and runs EditConfigurations with the command parameter, which
    /// must be the object array described there.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public ICommand EditConfiguration
    {
        get
        {
            if (_editConfiguration == null)
            {
                _editConfiguration = new Wpf.Extensions.Base.RelayCommandWithRS(param =>
                    {
                        EditConfigurations(param);
                    }
                );
            }
            return _editConfiguration;
        }
        set { _editConfiguration = value; }
    }


    [System.Xml.Serialization.XmlIgnore]
    private ICommand _delete;

    /// <summary>
    /// Enabled only when some range is selected and the light-version join restriction does not
    /// apply.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public ICommand Delete
    {
        get
        {
            if (_delete == null)
            {
                _delete = new Wpf.Extensions.Base.RelayCommandWithRS(
                    param => { RemoveItem(); },
                    param => { return IsAnySelected(null) && !IsLightVersionAndOpeningJoin(param); }
                );
            }
            return _delete;
        }
        set { _delete = value; }
    }

    /// <summary>
    /// The argument is ignored, and any exception while reading Ranges is swallowed and reported as
    /// no selection.
    /// </summary>
    public bool IsAnySelected(object command)
    {
        try
        {
            if (Ranges.Any(x => x.IsSelected))
            {
                return true;
            }
        }
        catch { }

        return false;
    }

    /// <summary>
    /// True only for a joined-opening configuration (join type other than Invalid) in the light
    /// version; both New and Delete are disabled then.
    /// </summary>
    public bool IsLightVersionAndOpeningJoin(object param)
    {
        return OpeningToOpeningJoinType != EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.OpeningOpeningJoinType.Invalid && GLOBAL_STATE.IsLTVersion();
    }

    /// <summary>
    /// At least one range is always kept. When only one item exists, or every item is selected,
    /// deleting does nothing. The remaining items are re-chained so that removing a middle range
    /// leaves no gap.
    /// </summary>
    public void RemoveItem()
    {
        try
        {
            if (Ranges != null && Ranges.Count > 1 && !Ranges.All(x => x.IsSelected))
            {
                // Works on a copy, so the bound collection changes only once, through the setter
                // at the end.
                var list = Ranges.ToList();
                list.RemoveAll(x => x.IsSelected);

                // Always true after the guard above. The first surviving range keeps its own From:
                // deleting [0-2] from [0-2],[2-5] leaves [2-5], not [0-5].
                if (list.Count > 0)
                {
                    ProcessOffsetsCollection(ref list);
                }

                // Assigning a new collection subscribes the item handler and raises
                // PropertyChanged for Ranges.
                Ranges = new Wpf.Extensions.ObservableCollections.ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem>(list);
            }
        }
        catch { }
    }


    [System.Xml.Serialization.XmlIgnore]
    private ICommand _new;

    /// <summary>
    /// Lazily created; the parameter must be an object array with the Document first and a
    /// BearingType name second, as AddNewItem reads it.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public ICommand New
    {
        get
        {
            if (_new == null)
            {
                _new = new Wpf.Extensions.Base.RelayCommandWithRS(param => { AddNewItem(param); }
                    , param => { return !IsLightVersionAndOpeningJoin(param); }
                );
            }
            return _new;
        }
        set { _new = value; }
    }

    [System.Xml.Serialization.XmlIgnore]
    public EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.OpeningOpeningJoinType OpeningToOpeningJoinType
    {
        get
        {
            return _openingToOpeningJoinType;
        }
        set
        {
            _openingToOpeningJoinType = value;
        }
    }

    /// <summary>
    /// Filters which single-opening configurations AddNewItem offers, and is passed into every
    /// FrameConfigurationData built here.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public WallOpeningType OpeningType;

    /// <summary>
    /// Overwritten by each EditConfigurations call from its sixth parameter and read by AddNewItem
    /// when it rebuilds ConfData.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType CT;

    /// <summary>
    /// Expects an object array: [0] Document, [1] StructuralMaterialType, [2] and [3] title parts,
    /// [4] BearingType name, [5] ConfigurationType name, [6] configuration name, and optionally [7]
    /// a FrameConfigurationInfo. Any failure, including a malformed array, is swallowed by the
    /// outer catch and no window opens.
    /// </summary>
    public void EditConfigurations(object parameters)
    {
        try
        {
            var parameterArray = (parameters as object[]);
            var doc = parameterArray[0] as Document;
            var mtype = (StructuralMaterialType)parameterArray[1];
            string selectedConfigName = "";
            try
            {
                // The first selected range's template name is passed to the window; with no
                // selection or no matching GUID the name stays empty.
                CobnfigurationFromToItem selected = Ranges.FirstOrDefault(x => x.IsSelected);
                if (selected != null)
                {
                    selectedConfigName = selected.AllTemplates.ToList().Find(x => x.GUID == selected.ConfigurationGUID.GUID).Name;
                }
            }
            catch { }

            var confWindow = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE);
            var missingTypesValidator = new EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Validation.FrameCongihurationMissingTypesValidator(confWindow, doc, CloseParentFormAction);


            BearingType bearing = (BearingType)Enum.Parse(typeof(BearingType), parameterArray[4].ToString());
            var configType = EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.Wood;
            // An unparsable type name falls back to Wood instead of aborting.
            try
            {
                configType = (EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType)Enum.Parse(typeof(EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType), parameterArray[5].ToString());
            }
            catch { }
            CT = configType;
            string selectedConfName = parameterArray[6].ToString();
            FrameConfigurationInfo frameInfo = null;

            if (parameterArray.Length > 7 && parameterArray[7] is FrameConfigurationInfo)
            {
                frameInfo = parameterArray[7] as FrameConfigurationInfo;
            }


            // Keeps the existing GUID but takes the name from the parameters. The join type then
            // decides whether the window is initialised for a single opening or for joined
            // openings.
            ConfData = new FrameConfigurationData(ConfData.ConfigurationGUID, selectedConfName, this.CT, bearing, OpeningType, OpeningToOpeningJoinType);
            if (OpeningToOpeningJoinType == EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.OpeningOpeningJoinType.Invalid)
            {
                confWindow.Init(ConfData, frameInfo, doc, GLOBAL_SETTINGS.GlobalBeamsCache, selectedConfigName, mtype);
            }
            else
            {
                // The filter and formula flag come from the optional frame info and are null when
                // it is absent.
                confWindow.InitWindowWindowJoin(ConfData, doc, GLOBAL_SETTINGS.GlobalBeamsCache, selectedConfigName, mtype, new EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.BindOpeningConfigToViewHellper(confWindow, frameInfo?.DefaultWallFrame?.Filter, frameInfo?.DefaultWallFrame?.ToolsSettings?.EnableFormulasForWoodElements));
            }


            // With [2] = "Window" and [3] = "Default" the title reads "Window. Default"; a null
            // [3] leaves "Window. ".
            string title = (parameterArray[2] as string) + ". " + parameterArray[3]?.ToString();
            confWindow.SetTitle(title, null, null, null);
            confWindow.Width = 810;
            confWindow.Height = 750;
            confWindow.HideTreeView();

            confWindow.buttonOk.Content = Language.GetString("globalCaptionSave");             //"Save";
            confWindow.buttonCancel.Content = Language.GetString("globalCaptionClose");         //"Close";


            confWindow.HideMaterialClass();
            confWindow.labelConfiguration1.Content = Language.GetString("globalCaptionConfigurationName");    //"Configuration name";

            EltaTo.Common.UI.ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(confWindow, "OpeningWindowSettings.xml", true, true);

            var exContext = EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig.ApplyConfigurationManager.StaticInstance;
            // The window is shown through the apply manager, which also receives the refresh
            // callback, the opening type, the join type and the current configuration type.
            var applyManager = new EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig.OpeningConfigurationApplyManager(confWindow, new UIApplication(doc?.Application), exContext, OpeningType, OpeningToOpeningJoinType, RefreshhOpeningRangeConfigurations, CT);
            applyManager.Show();
        }
        catch { }
    }

    [System.Xml.Serialization.XmlIgnore]
    public Visibility IsLinkWithConfigurationVisibility
    {
        // The setter discards any value, so only the global setting controls visibility.
        get => GLOBAL_SETTINGS.EnableLinkToConfiguration ? Visibility.Visible : Visibility.Collapsed;
        set { }
    }

    /// <summary>
    /// Expects an object array with the Document at [0] and a BearingType name at [1]; failures are
    /// swallowed and nothing is added.
    /// </summary>
    public void AddNewItem(object parameters)
    {
        try
        {
            var parameterArray = (parameters as object[]);
            var doc = parameterArray[0] as Document;
            BearingType bearing = (BearingType)Enum.Parse(typeof(BearingType), parameterArray[1].ToString());

            var displayUnitSystem = doc?.DisplayUnitSystem;

            if (Ranges == null)
            {
                Ranges = new Wpf.Extensions.ObservableCollections.ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem>();

            }
            var rangesObsColl = Ranges.ToList();

            CobnfigurationFromToItem cobnfigurationFromToItem = new CobnfigurationFromToItem();

            // Chains onto the last range: with a last To of 5 and a step of 2 the new range runs
            // from 5 to 7, and an empty list starts at 0.
            cobnfigurationFromToItem.From = rangesObsColl.Count == 0 ? 0 : rangesObsColl.Last().To;
            cobnfigurationFromToItem.To = cobnfigurationFromToItem.From + GLOBAL_SETTINGS.NewRangeStep;


            // Reuses the first range's template list, so the config lookup below runs only when no
            // list exists yet.
            if (rangesObsColl.Count > 0 && rangesObsColl[0].AllTemplates != null)
            {
                cobnfigurationFromToItem.SetAllTemplates(rangesObsColl[0].AllTemplates);
            }

            if (cobnfigurationFromToItem.AllTemplates == null)
            {
                List<EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM.GuidAndName> validConfigs = new List<EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM.GuidAndName>();
                // ConfData is rebuilt with the parsed bearing before the lookup; a null ConfData
                // ends the method here with nothing added.
                ConfData = new FrameConfigurationData(ConfData.ConfigurationGUID, ConfData.ConfigurationName, this.CT, bearing, OpeningType, OpeningToOpeningJoinType);
                // Single-opening configs are filtered to this OpeningType; joined-opening configs
                // are taken unfiltered.
                if (OpeningToOpeningJoinType == EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.OpeningOpeningJoinType.Invalid)
                {
                    CobnfigurationFromToItem.GetAllDimensioningConfigsFull(ConfData, StructuralMaterialType.Wood, new BeamTypesCahce(), null)
                    .Where(x => x.OpeningType == this.OpeningType).ToList().ForEach(x => validConfigs.Add(new EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM.GuidAndName(x.GUID, x.ConfigurationName)));
                }
                else
                {
                    var t = EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpeningConfigRepository<EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.JoinedOpeningConfig>.GetAllJoinConfigsFull(ConfData, StructuralMaterialType.Wood, new BeamTypesCahce());
                    validConfigs = t.Select(x => new EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM.GuidAndName(x.GUID, x.ConfigurationName)).ToList();
                }


                // A "none" choice is always offered, and it is sorted by name together with the
                // others.
                validConfigs.Add(CobnfigurationFromToItem.GetNoneConfig());
                validConfigs = validConfigs.OrderBy(x => x.Name).ToList();
                cobnfigurationFromToItem.SetAllTemplates(validConfigs);
            }


            rangesObsColl.Add(cobnfigurationFromToItem);

            // Replacing the whole collection raises PropertyChanged for Ranges.
            Ranges = new Wpf.Extensions.ObservableCollections.ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem>(rangesObsColl);
        }
        catch { }
    }


    public event PropertyChangedEventHandler PropertyChanged;
    protected void OnPropertyChanged(string name)
    {
        if (PropertyChanged != null)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }


    private EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.OpeningOpeningJoinType _openingToOpeningJoinType = EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.OpeningOpeningJoinType.Invalid;
    private ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem> _ranges = new ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem>();
    /// <summary>
    /// Subscribes the item handler to the initial collection; with weak events on, the handler is
    /// given a callback through which it can detach itself.
    /// </summary>
    public ConfigurationRanges()
    {
        try
        {
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
            {
                _ranges.ItemPropertyChanged += Wpf.Extensions.EventsHandlers.EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(Ranges_ItemPropertyChanged,
                    onDetach => this._ranges.ItemPropertyChanged -= onDetach);
            }
            else
            {
                _ranges.ItemPropertyChanged += Ranges_ItemPropertyChanged;
            }
        }
        catch { }
    }


    /// <summary>
    /// Does not chain to the parameterless constructor, so the initial collection gets no item
    /// handler until Ranges is next assigned. It seeds a single range from 0 to 2 when the list is
    /// empty.
    /// </summary>
    public ConfigurationRanges(bool x)
    {
        try
        {
            if (Ranges.Count == 0)
            {

                Ranges.Add(new CobnfigurationFromToItem(0, 2));
            }
        }
        catch { }
    }

    /// <summary>
    /// The only public read-write member not marked XmlIgnore. The getter replaces a null backing
    /// field with an empty collection, so readers never get null.
    /// </summary>
    public ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem> Ranges
    {
        get
        {
            if (_ranges == null)
            {
                _ranges = new ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem>();
            }
            return _ranges;
        }
        set
        {
            // The value must not be null, because subscribing to it below would throw.
            _ranges = null;


            _ranges = value;
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
            {
                _ranges.ItemPropertyChanged += Wpf.Extensions.EventsHandlers.EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(Ranges_ItemPropertyChanged,
                    onDetach => this._ranges.ItemPropertyChanged -= onDetach);
            }
            else
            {
                _ranges.ItemPropertyChanged += Ranges_ItemPropertyChanged;
            }
            OnPropertyChanged("Ranges");
        }
    }

    /// <summary>
    /// Reacts to two item properties only. A changed To re-chains every range, and a changed link
    /// flag is handed to a link handler built from the current ConfData and the BearingType field.
    /// </summary>
    private void Ranges_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e != null && !string.IsNullOrWhiteSpace(e.PropertyName))
        {
            if (e.PropertyName == nameof(CobnfigurationFromToItem.To))
            {
                // Refresh replaces the collection, so the items then sit in a new collection with
                // its own subscription.
                Refresh();
            }
        }

        if (e != null && !string.IsNullOrWhiteSpace(e.PropertyName))
        {
            if (e.PropertyName == nameof(CobnfigurationFromToItem.IsLinkWithConfiguration))
            {
                var item = sender as CobnfigurationFromToItem;

                if (item != null)
                {
                    FrameConfigurationData confData = new FrameConfigurationData(ConfData.ConfigurationGUID, ConfData.ConfigurationName, ConfData.CT, this.BearingType, OpeningType, OpeningToOpeningJoinType);
                    EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.LinkWithCusomJoinConfiguration.CommonLinkWithConfigurationForOpening handle = new EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.LinkWithCusomJoinConfiguration.CommonLinkWithConfigurationForOpening(confData);
                    handle.LinkWithConfigurationChanged(item.IsLinkWithConfiguration, item);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the collection even when re-chaining changes nothing, which still raises
    /// PropertyChanged; an empty list is left alone.
    /// </summary>
    public void Refresh()
    {
        if (Ranges == null)
        {
            Ranges = new Wpf.Extensions.ObservableCollections.ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem>();
        }
        var list = Ranges.ToList();

        if (list.Count > 0)
        {
            ProcessOffsetsCollection(ref list);
            Ranges = new Wpf.Extensions.ObservableCollections.ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem>(list);
        }
    }

    /// <summary>
    /// The first range is the fixed anchor: its From and To are never changed, and chaining starts
    /// at index 1 against its To.
    /// </summary>
    private void ProcessOffsetsCollection(ref List<CobnfigurationFromToItem> interferencesTmp)
    {
        if (interferencesTmp.Count > 1)
        {
            ProcessOffsetsToFromRanges(ref interferencesTmp, interferencesTmp[0].To, 1);
        }
    }

    /// <summary>
    /// Recursive walk in which nextFrom is where the range at index should start. Each call adjusts
    /// or removes that range, or accepts it and moves on, then recurses while index is in range.
    /// Only From values change and ranges may be dropped; no To is altered. Example:
    /// [0-2],[3-5],[4-6] becomes [0-2],[2-5],[5-6], and [0-4],[1-3] becomes [0-4].
    /// </summary>
    private void ProcessOffsetsToFromRanges(ref List<CobnfigurationFromToItem> interferencesTmp, double nextFrom, int index)
    {
        // Last index of the list as it stands on this call.
        int capacity = interferencesTmp.Count - 1;

        {
            if (!Utilities.DoubleUtilities.IsDoublesEqual(interferencesTmp[index].From, nextFrom))
            {
                // A gap: the range is pulled back to start at nextFrom. For the last range the
                // index does not advance, so the next call sees it as matching and checks it
                // again.
                if (interferencesTmp[index].From > nextFrom)
                {
                    interferencesTmp[index].From = nextFrom;
                    if (capacity > index)
                    {
                        nextFrom = interferencesTmp[index].To;
                        index++;
                    }
                }
                else if (interferencesTmp[index].To < nextFrom || Utilities.DoubleUtilities.IsDoublesEqual(interferencesTmp[index].To, nextFrom))
                {
                    // The previous range already covers this one, so it is dropped; index stays
                    // put and now points at the following range.
                    interferencesTmp.RemoveAt(index);
                }
                else if (interferencesTmp[index].From < nextFrom && interferencesTmp[index].To > nextFrom)
                {
                    // Overlap: the start is pushed forward, and the next call at the same index
                    // then finds it matching.
                    interferencesTmp[index].From = nextFrom;
                }
                else
                {
                    index++;
                }
            }
            else
            {
                // From matches nextFrom. A range ending at or before that start is empty and
                // removed; otherwise its To becomes the next expected start.
                if (Utilities.DoubleUtilities.IsDoublesEqual(interferencesTmp[index].From, nextFrom))
                {
                    if (interferencesTmp[index].To < nextFrom || Utilities.DoubleUtilities.IsDoublesEqual(interferencesTmp[index].To, nextFrom))
                    {
                        interferencesTmp.RemoveAt(index);
                    }
                    else
                    {
                        nextFrom = interferencesTmp[index].To;
                        index++;
                    }
                }
                else
                {
                    nextFrom = interferencesTmp[index].To;
                    index++;
                }
            }
        }

        // Recursion depth grows with the number of ranges and adjustments.
        if (index < interferencesTmp.Count)
        {
            ProcessOffsetsToFromRanges(ref interferencesTmp, nextFrom, index);
        }
    }
}
