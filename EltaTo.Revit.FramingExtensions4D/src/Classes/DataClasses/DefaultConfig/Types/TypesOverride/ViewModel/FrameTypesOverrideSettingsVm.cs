/*
 * Edits the framing member-type override settings. Switching between one global override and
 * per-member-type overrides rebuilds the model's vertical and horizontal override lists. The
 * constructor creates a private event aggregator and passes it to the override-type combo and the
 * linked configuration view model. When the combo's value changes, it publishes an event that
 * lands in OverrideTypeChanged. That method asks the user to confirm. If they do, it refills
 * Model.Vertical and Model.Horizontal and recreates both group view models through Init. If they
 * decline, it tells the combo to revert.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using EltaTo.CollectionExtensions;
using EltaTo.Common.Persistance;
using EltaTo.Common.ValueProviders.Implementations;
using EltaTo.CommonControls.UI.MessageBoxEx;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Wpf.Extensions.Model;
using Autodesk.Revit.DB;
using Prism.Events;
using Window = System.Windows.Window;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel;

public class FrameTypesOverrideSettingsVm : SimpleModelWrapper<FrameTypesOverrideSettings>
{
    /// <summary>
    /// Factory that the group view models use to create a row view model for each
    /// type-and-precondition entry. It closes over the levels, beam types and document read once in
    /// the constructor, so every row shares those lookups.
    /// </summary>
    private readonly Func<TypeAndPrecondition<PersistableElement>, TypeAndPreconditionsVm> _vmProvider;
    private FrameElementTypeOverridesGroupVm _horizontalVm;
    private FrameElementTypeOverridesGroupVm _verticalVm;
    /// <summary>
    /// Owner window for the confirmation dialog shown in OverrideTypeChanged.
    /// </summary>
    private readonly Window _parentWindow;

    public bool Active
    {
        get => GetValue<bool>(nameof(Active));
        set => SetValue(value, nameof(Active));
    }

    public string Description
    {
        get => GetValue<string>(nameof(Description));
        set => SetValue(value, nameof(Description));
    }

    public FinkedFramingConfigurationVm LinkedConfigurationVm { get; set; }

    public OverrideTypeVm OverrideTypeVm { get; private set; }

    public FrameElementTypeOverridesGroupVm HorizontalVm
    {
        get => _horizontalVm;
        private set => SetProperty(ref _horizontalVm, value);
    }
    
    public FrameElementTypeOverridesGroupVm VerticalVm
    {
        get => _verticalVm;
        private set => SetProperty(ref _verticalVm, value);
    }

    public FrameTypesOverrideSettingsVm(FrameTypesOverrideSettings model, global::Autodesk.Revit.DB.Document doc, Window parentWindow) : base(model)
    {
        _parentWindow = parentWindow;

        // The aggregator is created here and handed only to OverrideTypeVm and
        // LinkedConfigurationVm, so FrameOverrideTypeChanged events reach this instance's handler
        // from those children alone.
        IEventAggregator eventAqregator = new EventAggregator();
        eventAqregator.GetEvent<FrameOverrideTypeChanged>().Subscribe(OverrideTypeChanged);
        
        // Levels and beam types are fetched once. Later document changes are not seen by rows
        // created afterwards through _vmProvider.
        var levels = new QuickProvider<IEnumerable<Level>>(doc.GetAllLevels());
        var constructionType = ConfigurationType.Wood;
        var structuralMaterialType = GLOBAL_STATE.GetCurrentStructuralMaterialType();
        var symbols=GLOBAL_SETTINGS.GlobalBeamsCache.GetBeamTypes(structuralMaterialType,constructionType, String.Empty);

        _vmProvider = (TypeAndPrecondition<PersistableElement> m) => new TypeAndPreconditionsVm(m, levels, symbols, doc);
        
        // _vmProvider must be assigned before Init runs, because Init passes it to both group view
        // models.
        OverrideTypeVm = new OverrideTypeVm(Model, eventAqregator);
        LinkedConfigurationVm = new FinkedFramingConfigurationVm(Model.LinkedConfiguration, eventAqregator);
        Init();
    }

    /// <summary>
    /// Recreates both group view models over the model's current lists. Rows are collapsed when the
    /// mode is Global and visible otherwise. Using the property setters raises change
    /// notifications, so bound views pick up the new instances.
    /// </summary>
    private void Init()
    {
        var visibility = Model.OverrideType == OverrideType.Global
            ? System.Windows.Visibility.Collapsed
            : System.Windows.Visibility.Visible;

        HorizontalVm = new FrameElementTypeOverridesGroupVm(Model.Horizontal, _vmProvider, visibility);
        VerticalVm = new FrameElementTypeOverridesGroupVm(Model.Vertical, _vmProvider, visibility);
    }

    /// <summary>
    /// Runs after OverrideTypeVm has already written the new mode into the model. CurrentItem
    /// therefore reads the target mode, and a refusal has to undo that write.
    /// </summary>
    public void OverrideTypeChanged()
    {
        var vertical = new ObservableCollection<FrameElementTypeOverrides<PersistableElement>>();
        var horizontal = new ObservableCollection<FrameElementTypeOverrides<PersistableElement>>();

        // Always false here, so in ByMemberType mode every member type other than the global one
        // is reduced to a single unlimited row.
        var copyFromGlobal = false;
        if (
            MessageBoxZaltezaUtils.ShowYesNoMessage(FramingLocalizationUtils.GetString("labelSwitchingOverrideType"),
                _parentWindow))
        {
            if (OverrideTypeVm.CurrentItem == OverrideType.Global)
            {
                vertical = GetVerticalMembersGlobal();
                horizontal = GetHorizontalMembersGlobal();
            }
            else if (OverrideTypeVm.CurrentItem == OverrideType.ByMemberType)
            {
                vertical = GetVerticalMembers(copyFromGlobal);
                horizontal = GetHorizontalMembers(copyFromGlobal);
            }

            // The model's existing collections are emptied and refilled in place rather than
            // replaced. Init then wraps the refilled lists.
            Model.Vertical.Overrides.Clear();
            vertical.ForEachExt(x =>
            {
                Model.Vertical.Overrides.Add(x);
            });

            Model.Horizontal.Overrides.Clear();
            horizontal.ForEachExt(x =>
            {
                Model.Horizontal.Overrides.Add(x);
            });

            Init();
        }
        else
        {
            // Flips the mode back without republishing the event, so the dialog does not reappear
            // for the revert.
            OverrideTypeVm.UndoCurrentItemChange();
        }
    }

    /// <summary>
    /// Builds one override entry per vertical stud type by cloning the current VerticalStud entry
    /// and stamping the new type on it. Example: VerticalStud keeps all its rows. KingStud, and
    /// each of the other nine types, gets a clone cut down to one row running from Unlimited Start
    /// to Unlimited End.
    /// </summary>
    private ObservableCollection<FrameElementTypeOverrides<PersistableElement>> GetVerticalMembers(bool copyFromGlobal)
    {
        var vertical = new ObservableCollection<FrameElementTypeOverrides<PersistableElement>>();
        var globalItem = GetSingleVerticalGlobal();

        foreach (StudType studType in GetVertical())
        {
            var copyItem = ObjectCopier.CloneXML(globalItem);
            copyItem.FrameElementType = studType;

            if (!copyFromGlobal && copyItem.FrameElementType != globalItem.FrameElementType)
            {
                ClearToSingleRowUnlimitedStartEnd(copyItem);
            }

            vertical.Add(copyItem);
        }

        return vertical;
    }

    /// <summary>
    /// Keeps only the first row, widens its level range to the two unlimited sentinels, and makes
    /// it the whole list. Example: rows L1–L2 and L2–Roof become one row from Unlimited Start to
    /// Unlimited End that keeps the first row's type. An entry with no rows is left unchanged.
    /// </summary>
    private static void ClearToSingleRowUnlimitedStartEnd(FrameElementTypeOverrides<PersistableElement> copyItem)
    {
        var item = copyItem.Overrides.FirstOrDefault();
        if (item != null)
        {
        item.Preconditions.From = LevelType.MostLowest.GetPersistableElementRepresentation();
        item.Preconditions.To = LevelType.MostTop.GetPersistableElementRepresentation();
        copyItem.Overrides = new ObservableCollection<TypeAndPrecondition<PersistableElement>>(item.OfOneExt());
        }
    }

    /// <summary>
    /// Horizontal counterpart of GetVerticalMembers, seeded from the TopStud entry.
    /// </summary>
    private ObservableCollection<FrameElementTypeOverrides<PersistableElement>> GetHorizontalMembers(bool copyFromGlobal)
    {
        var horizontal = new ObservableCollection<FrameElementTypeOverrides<PersistableElement>>();
        var globalItem = GetSingleHorizontalItemGlobal();

        foreach (StudType studType in GetHorizontal())
        {
            FrameElementTypeOverrides<PersistableElement> copyItem = ObjectCopier.CloneXML(globalItem);
            copyItem.FrameElementType = studType;

            if (!copyFromGlobal && copyItem.FrameElementType != globalItem.FrameElementType)
            {
                ClearToSingleRowUnlimitedStartEnd(copyItem);
            }

            horizontal.Add(copyItem);
        }

        return horizontal;
    }

    /// <summary>
    /// Global mode keeps just the VerticalStud entry, marked active, as the only vertical override.
    /// </summary>
    private ObservableCollection<FrameElementTypeOverrides<PersistableElement>> GetVerticalMembersGlobal()
    {
        var singleItem = GetSingleVerticalGlobal();
        singleItem.Active = true;
        return new ObservableCollection<FrameElementTypeOverrides<PersistableElement>>() { singleItem };
    }

    /// <summary>
    /// The VerticalStud entry serves as the global vertical item. It is the first type in
    /// GetVertical, so its clone keeps its rows.
    /// </summary>
    private FrameElementTypeOverrides<PersistableElement> GetSingleVerticalGlobal()
    {
        var activeVertical = Model.Vertical.Overrides
            .FirstOrDefault(x => x.FrameElementType == StudType.VerticalStud);

        return activeVertical;
    }

    private ObservableCollection<FrameElementTypeOverrides<PersistableElement>> GetHorizontalMembersGlobal()
    {
        var singleItem = GetSingleHorizontalItemGlobal();
        singleItem.Active = true;

        return new ObservableCollection<FrameElementTypeOverrides<PersistableElement>>() { singleItem };
    }

    /// <summary>
    /// The TopStud entry serves as the global horizontal item, matching the first type in
    /// GetHorizontal.
    /// </summary>
    private FrameElementTypeOverrides<PersistableElement> GetSingleHorizontalItemGlobal()
    {
        var activeHorizontal = Model.Horizontal.Overrides
            .FirstOrDefault(x => x.FrameElementType == StudType.TopStud);
        
        return activeHorizontal;
    }

    /// <summary>
    /// The ten stud types that get vertical entries in ByMemberType mode, in display order.
    /// </summary>
    public static IEnumerable<StudType> GetVertical()
    {
        return new List<StudType>()
        {
            StudType.VerticalStud,
            StudType.WallStartSegmentStud,
            StudType.WallEndSegmentStud,
            StudType.KingStud,
            StudType.TopCrippleStud,
            StudType.BottomCripleStud,
            StudType.TopTrimmerStud,
            StudType.BottomTrimmerStud,
            StudType.TrimmerStud,
            StudType.RidgeStud
        };
    }

    /// <summary>
    /// The eight stud types that get horizontal entries in ByMemberType mode, in display order.
    /// </summary>
    public static IEnumerable<StudType> GetHorizontal()
    {
        return new List<StudType>()
        {
            StudType.TopStud,
            StudType.BottomStud,
            StudType.TopCover,
            StudType.BottomPad,
            StudType.NoggingStud,
            StudType.HeaderStud,
            StudType.SillStud,
            StudType.TopSupportHeaderStud
        };
    }
}
