/*
 * Assembles the RoofPlus ribbon controls as IMenuItem trees. Each public method gathers push
 * items, separators and nested pulldowns into a split, stack or pulldown item and returns it for
 * the caller to place. Every method draws its parts from one Menu instance that the constructor
 * builds from the supplied MenuBuilder, and that instance is the only state the methods share. The
 * static CreateMenu.IsSteel flag, read at build time, adds a screw count command to the assembly
 * split and drops the sleeper commands from the rafter pulldown. The smart dimensions split is
 * created hidden, and null is returned if building it throws.
 */
using System.Collections.Generic;
using EltaTo.Revit.MenuBuilder.Ribbon;
using EltaTo.Revit.RoofPlus.Commands;
using EltaTo.Revit.RoofPlus.Commands.Assembly;
using EltaTo.Revit.RoofPlus.Commands.Frame;
using EltaTo.Revit.RoofPlus.Commands.HipValley;
using EltaTo.Revit.RoofPlus.Commands.Sheathing;
using EltaTo.Revit.RoofPlus.Commands.TemplateProject;
using EltaTo.Revit.RoofPlus.Commands.Workshop;
using EltaTo.Revit.FramingDimensioning.Plugin.Providers;
using EltaTo.Revit.RoofPlus.Commands.SmartDimensions;


namespace EltaTo.Revit.RoofPlus.Menu;

/// <summary>
/// Class for creating a custom Revit Ribbon panel
/// </summary>
public class CreateRibbon
{
    /// <summary>
    /// Kept from the constructor argument. The methods below reach it only through the Menu wrapped
    /// around it.
    /// </summary>
    private readonly MenuBuilder.Ribbon.MenuBuilder _menuBuilder;
    
    /// <summary>
    /// The single factory that every Create method calls for push items, separators and split,
    /// stack and pulldown containers. It is built once in the constructor and shared by all of
    /// them.
    /// </summary>
    private MenuBuilder.Ribbon.Menu menu;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="menuBuilder">MenuBuilder</param>
    public CreateRibbon(MenuBuilder.Ribbon.MenuBuilder menuBuilder)
    {
        _menuBuilder = menuBuilder;
        // Every Create method dereferences menu, so this assignment has to stay in the constructor
        // for any of them to work.
        menu = new MenuBuilder.Ribbon.Menu(_menuBuilder);
    }

    /// <summary>
    /// Frame Wall menu item
    /// </summary>
    /// <returns></returns>
    public IMenuItem CreateFrameWallMenuItem()
    {
        // Separators are list entries just like push items, so the 14 entries here place the three
        // dividers exactly where they are added.
        var items = new List<IMenuItem>();

        items.Add(menu.CreatePushItem<cFrameWallEnds>());
        items.Add(menu.CreatePushItem<cFrameHostNumbering>());
        items.Add(menu.CreateSeparator());
        items.Add(menu.CreatePushItem<cFramingConfiguration>());
        // A second cFrameWallEnds entry after the one at the head of the list. It passes the
        // literal uniqueName "uniqueName", giving it a name distinct from the first entry's.
        items.Add(menu.CreatePushItem<cFrameWallEnds>(uniqueName: "uniqueName"));
        items.Add(menu.CreateSeparator());
        items.Add(menu.CreatePushItem<cAddSecondaryFrame>());
        items.Add(menu.CreatePushItem<cFrameNailerLayers>());
        items.Add(menu.CreatePushItem<cFrameSidingLayers>());
        items.Add(menu.CreatePushItem<cFrameAllAditionalLayers>());
        items.Add(menu.CreatePushItem<cFrameAllLayers>());
        items.Add(menu.CreateSeparator());
        items.Add(menu.CreatePushItem<cShowAssemblies>());
        items.Add(menu.CreatePushItem<cShowMirrorGroupMenu>());

        // IsSynchronizedWithCurrentItem is false here, as in every split built in this class
        // except the hidden smart dimensions one, which leaves the flag unset.
        return menu.CreateSplitMenuItem(new SplitMenuItem
        {
            Name = "FrameRoof",
            Title = "Frame Roof",
            IsSynchronizedWithCurrentItem = false,
            Items = items,
        });
    }
    
    /// <summary>
    /// Smart Dimensions menu item
    /// </summary>
    /// <returns></returns>
    public IMenuItem CreateInvisibleDimensionsMenuItem()
    {
        // Any exception raised while creating the items or looking up their titles is swallowed,
        // and the method falls through to return null, so a caller has to accept a null item.
        try
        {
            var items = new List<IMenuItem>();

            // Each push item has its Title overwritten after creation with the string
            // LocalizationManager returns for a key such as openConfigurations. All ten entries
            // follow the same create, retitle, add pattern, with no separators between them.
            var cSDimOpenConfigurationsItem = menu.CreatePushItem<cSDimOpenConfigurations>();
            cSDimOpenConfigurationsItem.Title = LocalizationManager.GetLocalizedString("openConfigurations");
            items.Add(cSDimOpenConfigurationsItem);

            var cSDimDimensionElementsInViewItem = menu.CreatePushItem<cSDimDimensionElementsInView>();
            cSDimDimensionElementsInViewItem.Title = LocalizationManager.GetLocalizedString("dimensionElementsInView");
            items.Add(cSDimDimensionElementsInViewItem);

            var cSDimUpdateDimensionsInViewItem = menu.CreatePushItem<cSDimUpdateDimensionsInView>();
            cSDimUpdateDimensionsInViewItem.Title = LocalizationManager.GetLocalizedString("updateDimensionsInView");
            items.Add(cSDimUpdateDimensionsInViewItem);

            var cSDimDeleteDimensionsInViewItem = menu.CreatePushItem<cSDimDeleteDimensionsInView>();
            cSDimDeleteDimensionsInViewItem.Title = LocalizationManager.GetLocalizedString("deleteDimensionsInView");
            items.Add(cSDimDeleteDimensionsInViewItem);

            var cSDimModifyDimensionsItem = menu.CreatePushItem<cSDimModifyDimensions>();
            cSDimModifyDimensionsItem.Title = LocalizationManager.GetLocalizedString("modifyDimensions");
            items.Add(cSDimModifyDimensionsItem);

            var cSDimDimensionSelectedElementsItem = menu.CreatePushItem<cSDimDimensionSelectedElements>();
            cSDimDimensionSelectedElementsItem.Title = LocalizationManager.GetLocalizedString("dimensionSelectedElements");
            items.Add(cSDimDimensionSelectedElementsItem);

            var cSDimUpdateDimensionsItem = menu.CreatePushItem<cSDimUpdateDimensions>();
            cSDimUpdateDimensionsItem.Title = LocalizationManager.GetLocalizedString("updateDimensions");
            items.Add(cSDimUpdateDimensionsItem);

            var cSDimDeleteDimensionsItem = menu.CreatePushItem<cSDimDeleteDimensions>();
            cSDimDeleteDimensionsItem.Title = LocalizationManager.GetLocalizedString("deleteDimensions");
            items.Add(cSDimDeleteDimensionsItem);

            var cSDimDimensionElementItem = menu.CreatePushItem<cSDimDimensionElement>();
            cSDimDimensionElementItem.Title = LocalizationManager.GetLocalizedString("dimensionElement");
            items.Add(cSDimDimensionElementItem);

            var cSDimOpenElementConfigurationItem = menu.CreatePushItem<cSDimOpenElementConfiguration>();
            cSDimOpenElementConfigurationItem.Title = LocalizationManager.GetLocalizedString("openElementConfiguration");
            items.Add(cSDimOpenElementConfigurationItem);

            // Built with IsVisible set to false, so the split is set up hidden while still
            // carrying all ten commands.
            return menu.CreateSplitMenuItem(new SplitMenuItem
            {
                Name = "SmartDimensionsButton",
                Title = "Smart Dimensions",
                IsVisible = false,
                Items = items
            });
        }
        catch
        {
        }

        // Reached only when the try block threw, because a successful build returns from inside
        // it.
        return null;
    }

    /// <summary>
    /// AddModify menu item
    /// </summary>
    /// <returns></returns>
    public IMenuItem CreateAddModifyElementsMenuItem()
    {
        // A stack holding a single push item, drawn with its large image and no title. Its Name
        // and Title are both the plain string cAdd.
        return menu.CreateStackMenuItem(new StackMenuItem
        {
            Name = "cAdd",
            Title = "cAdd",
            Items = new List<IMenuItem>
            {
                menu.CreatePushItem<cShowAdditionalElementsFloatingMenuRibbon>()
            },
            UseMenuItemLargeImage = true,
            ShowMenuItemTitle = false
        });
    }

    /// <summary>
    /// Modify Frame and Edit Elements menu items
    /// </summary>
    /// <returns></returns>
    public IMenuItem CreateModifyFrameEditElementsMenuItem()
    {
        // Two push items stacked, each drawn with its large image and no title. No Title is set on
        // the stack itself.
        return menu.CreateStackMenuItem(new StackMenuItem
        {
            Name = "CreateModifyFrame",
            Items = new List<IMenuItem>
            {
                menu.CreatePushItem<cModifyFrame>(),
                menu.CreatePushItem<cEditElements>()
            },
            UseMenuItemLargeImage = true,
            ShowMenuItemTitle = false
        });
    }

    /// <summary>
    /// Select Elements menu item
    /// </summary>
    /// <returns></returns>
    public IMenuItem CreateSelectElementsMenuItem()
    {
        // Uses the same single-item stack layout as CreateAddModifyElementsMenuItem, wrapping the
        // select elements floating menu command.
        return menu.CreateStackMenuItem(new StackMenuItem
        {
            Name = "alignTrimExtendAndSelectElements",
            Items = new List<IMenuItem>
            {
                menu.CreatePushItem<cShowSelectElementsFloatingMenu>()
            },
            UseMenuItemLargeImage = true,
            ShowMenuItemTitle = false
        });
    }

    /// <summary>
    /// Modify Other menu item
    /// </summary>
    /// <returns></returns>
    public IMenuItem CreateModifyOtherStackMenuItem()
    {
        // Unlike the other stacks here, this one sets neither UseMenuItemLargeImage nor
        // ShowMenuItemTitle, leaving both at the StackMenuItem defaults. Its third member is a
        // PulldownMenuItem constructed directly rather than through menu.
        return menu.CreateStackMenuItem(new StackMenuItem
        {
            Name = "modifyOther",
            Items = new List<IMenuItem>
            {
                menu.CreatePushItem<cUpdateFrame>(),
                menu.CreatePushItem<cDeleteFrame>(),
                new PulldownMenuItem
                {
                    Name = "cModify",
                    Items = new List<IMenuItem>
                    {
                        menu.CreatePushItem<cModifyMultiOpening>(),
                        menu.CreateSeparator(),
                        menu.CreatePushItem<cModifyOneOpeningOfJoinedOpening>(),
                        menu.CreateSeparator(),
                        menu.CreatePushItem<cModifyJoinedOpening>(),
                        menu.CreatePushItem<cModifySingleJoinedOpeningJoin>(),
                        menu.CreateSeparator(),
                        menu.CreatePushItem<cChangeToDefaultWallFraming>(),
                        menu.CreateSeparator(),
                        menu.CreatePushItem<cSaveFramingAsConfiguration>(),
                        menu.CreatePushItem<cSaveOpeningConfiguration>()
                    }
                }
            }
        });
    }

    /// <summary>
    /// Numbering menu item
    /// </summary>
    /// <returns></returns>
    public IMenuItem CreateNumberingMenuItem()
    {
        // Six entries: the numbering setup command twice, then element numbering setup, a
        // separator and two numbering commands.
        var items = new List<IMenuItem>();

        items.Add(menu.CreatePushItem<cMarkAllFramesByNumberingSetup>());
        // The repeat of cMarkAllFramesByNumberingSetup gets the uniqueName
        // uniqueNamecMarkAllFramesByNumberingSetup, built from the prefix plus nameof. This names
        // it apart from the first entry.
        items.Add(menu.CreatePushItem<cMarkAllFramesByNumberingSetup>(uniqueName: $"uniqueName{nameof(cMarkAllFramesByNumberingSetup)}"));
        items.Add(menu.CreatePushItem<cElementNumberingSetup>());
        items.Add(menu.CreateSeparator());
        items.Add(menu.CreatePushItem<cFrameHostNumbering>());
        items.Add(menu.CreatePushItem<cPartNumbering>());

        return menu.CreateSplitMenuItem(new SplitMenuItem
        {
            Name = "NumberElements",
            Title = "Number Elements",
            IsSynchronizedWithCurrentItem = false,
            Items = items
        });
    }

    /// <summary>
    /// Split Parts menu item
    /// </summary>
    /// <returns></returns>
    public IMenuItem CreateSplitPartsMenuItem()
    {
        // Twenty entries, divided by six separators into seven groups.
        var items = new List<IMenuItem>();

        items.Add(menu.CreatePushItem<cSplitParts>());
        // Uses the same naming scheme as the numbering split, so the repeat of cSplitParts is
        // named uniqueNamecSplitParts.
        items.Add(menu.CreatePushItem<cSplitParts>(uniqueName: $"uniqueName{nameof(cSplitParts)}"));
        items.Add(menu.CreateSeparator());
        items.Add(menu.CreatePushItem<cUpdatePartsParameters>());
        items.Add(menu.CreatePushItem<cPartNumbering>());
        items.Add(menu.CreateSeparator());
        items.Add(menu.CreatePushItem<cSheathingConfigurationForm>());
        items.Add(menu.CreatePushItem<cNonSheathingPartConfigurationForm>());

        items.Add(menu.CreateSeparator());
        items.Add(menu.CreatePushItem<cModifyPartSplit>());
        items.Add(menu.CreatePushItem<cModifySheathingPanelingOpenings>());
        items.Add(menu.CreatePushItem<cSplitOnePartOnTheFly>());

        items.Add(menu.CreateSeparator());
        items.Add(menu.CreatePushItem<cShowPartAssemblyFloatingMenu>());

        items.Add(menu.CreateSeparator());
        items.Add(menu.CreatePushItem<cResetParts>());
        items.Add(menu.CreatePushItem<cResetPartsNotPredefinedToBeFramed>());
        items.Add(menu.CreatePushItem<cResetAllParts>());

        items.Add(menu.CreateSeparator());
        items.Add(menu.CreatePushItem<cApplySheathing>());

        return menu.CreateSplitMenuItem(new SplitMenuItem
        {
            Name = "SplitParts",
            Title = "Split Parts",
            IsSynchronizedWithCurrentItem = false,
            Items = items
        });
    }

    /// <summary>
    /// Assembly menu item
    /// </summary>
    /// <returns></returns>
    public IMenuItem CreateAssemblyMenuItem()
    {
        // Holds 18 entries, or 19 when CreateMenu.IsSteel adds the screw count command.
        var items = new List<IMenuItem>();
        
        items.Add(menu.CreatePushItem<cCreateAssembly>());
        // The repeat entry is named uniqueNamecCreateAssembly by the same prefix plus nameof rule.
        items.Add(menu.CreatePushItem<cCreateAssembly>(uniqueName: $"uniqueName{nameof(cCreateAssembly)}"));
        items.Add(menu.CreatePushItem<cWorkshopDrawingConfig>());
        
        items.Add(menu.CreateSeparator());
        items.Add(menu.CreatePushItem<cCreateMultiHostAssembly>());
        items.Add(menu.CreatePushItem<cUpdateAssemblies>());
        items.Add(menu.CreatePushItem<cUpdateAssembliesPartially>());
        items.Add(menu.CreatePushItem<cDisassembleAssembly>());

        items.Add(menu.CreateSeparator());
        items.Add(menu.CreatePushItem<cCalculateAssemblyDimensions>());
        items.Add(menu.CreatePushItem<cCalculateFrameElementsMass>());
        // The steel flag is read each time this method runs, so the list reflects its value at the
        // moment the ribbon is built.
        if (CreateMenu.IsSteel)
        {
            items.Add(menu.CreatePushItem<cCalculateNumberOfScrews>());
        }
        
        items.Add(menu.CreateSeparator());
        items.Add(menu.CreatePushItem<cPurgeFreeDetailViews>());
        items.Add(menu.CreatePushItem<cShowPartAssemblyFloatingMenu>());

        items.Add(menu.CreateSeparator());
        items.Add(menu.CreatePushItem<cOpenDimensioningPlane>());
        
        items.Add(menu.CreateSeparator());
        items.Add(menu.CreatePushItem<cSmartTaggingConfiguration>());

        return menu.CreateSplitMenuItem(new SplitMenuItem
        {
            Name = "CreateAssembly",
            Title = "Create Assembly",
            IsSynchronizedWithCurrentItem = false,
            Items = items
        });
    }

    /// <summary>
    /// SipAssembly menu item
    /// </summary>
    /// <returns></returns>
    public IMenuItem CreateSipAssemblyMenuItem()
    {
        // The SIP variant of the assembly split. It swaps in cCreateSipPartAssembly and
        // cUpdateSipAssembly, has no steel-dependent entry, lists cCreateAssembly where the other
        // variant lists the part assembly floating menu, and holds 18 entries.
        var items = new List<IMenuItem>{
            menu.CreatePushItem<cCreateSipPartAssembly>(),
            menu.CreatePushItem<cCreateSipPartAssembly>(uniqueName: $"uniqueName{nameof(cCreateAssembly)}"),
            menu.CreatePushItem<cWorkshopDrawingConfig>(),

            menu.CreateSeparator(),
            menu.CreatePushItem<cCreateMultiHostAssembly>(),
            menu.CreatePushItem<cUpdateSipAssembly>(),
            menu.CreatePushItem<cUpdateAssembliesPartially>(),
            menu.CreatePushItem<cDisassembleAssembly>(),

            menu.CreateSeparator(),
            menu.CreatePushItem<cCalculateAssemblyDimensions>(),
            menu.CreatePushItem<cCalculateFrameElementsMass>(),

            menu.CreateSeparator(),

            menu.CreatePushItem<cPurgeFreeDetailViews>(),
            menu.CreatePushItem<cCreateAssembly>(),

            menu.CreateSeparator(),
            menu.CreatePushItem<cOpenDimensioningPlane>(),

            menu.CreateSeparator(),
            menu.CreatePushItem<cSmartTaggingConfiguration>()
        };


        // Uses the same Name and Title as CreateAssemblyMenuItem, so the two methods return items
        // that differ only in their entries.
        return menu.CreateSplitMenuItem(new SplitMenuItem
        {
            Name = "CreateAssembly",
            Title = "Create Assembly",
            IsSynchronizedWithCurrentItem = false,
            Items = items
        });
    }

    /// <summary>
    /// Configurations menu item
    /// </summary>
    /// <returns></returns>
    public IMenuItem CreateConfigurationsStackMenuItem()
    {
        // Unlike the other menus, most push items here get a positional string argument ending in
        // 1, such as cFramingConfiguration1. cCheckCustomConnections is created without one.
        var items = new List<IMenuItem>();

        items.Add(menu.CreatePushItem<cFramingConfiguration>("cFramingConfiguration1"));
        items.Add(menu.CreateSeparator());
        items.Add(menu.CreatePushItem<cSheathingConfigurationForm>("cPartConfigurationForm1"));
        items.Add(menu.CreatePushItem<cNonSheathingPartConfigurationForm>("cNonSheathingPartConfigurationForm1"));
        items.Add(menu.CreateSeparator());
        items.Add(menu.CreatePushItem<cDetailConfiguration>("cDetailConfiguration1"));
        items.Add(menu.CreateSeparator());
        items.Add(menu.CreatePushItem<cElementNumberingSetup>("cElementNumberingSetup1"));
        items.Add(menu.CreatePushItem<cWorkshopDrawingConfig>("cWorkshopDrawingConfig1"));
        items.Add(menu.CreateSeparator());
        items.Add(menu.CreatePushItem<cCheckCustomConnections>());
        items.Add(menu.CreateSeparator());
        // The thirteen entries end with the hip valley configuration command, which also heads the
        // rafter pulldown.
        items.Add(menu.CreatePushItem<cConfigureHipValley>("cConfigureHipValley1"));
        

        // The settings list for the "cSettings" pulldown; it largely repeats
        // CreateSettingsMenuItem, but puts cUpdateFrameByMaxSpacing in place of cWallLink.
        var settingsItems = new List<IMenuItem>();

        settingsItems.Add(menu.CreatePushItem<cLoadFamiliesAndSchedules>());
        settingsItems.Add(menu.CreateSeparator());
        settingsItems.Add(menu.CreatePushItem<cUpdateFrameByMaxSpacing>());
        settingsItems.Add(menu.CreateSeparator());
        settingsItems.Add(menu.CreatePushItem<cCheckWallFramings>());
        settingsItems.Add(menu.CreatePushItem<cModifyStructuralFramings>());
        settingsItems.Add(menu.CreatePushItem<cModifyStructuralConnections>());
        settingsItems.Add(menu.CreateSeparator());
        settingsItems.Add(menu.CreatePushItem<cConfigurePaths>());
        settingsItems.Add(menu.CreateSeparator());
        settingsItems.Add(menu.CreatePushItem<cRevitTemplateFilePathConfiguration>());
        settingsItems.Add(menu.CreatePushItem<cTransferProjectStandarts>());
        settingsItems.Add(menu.CreatePushItem<cLoadAnnotationSymbols>());
        settingsItems.Add(menu.CreateSeparator());
        settingsItems.Add(menu.CreatePushItem<cEHelp>());

        // cWallLink sits at the top of the stack here, which is why it is left out of settingsItems.
        return menu.CreateStackMenuItem(new StackMenuItem
        {
            Name = "configurationStack",
            Items = new List<IMenuItem>
            {
                menu.CreatePushItem<cWallLink>(),
                new PulldownMenuItem
                { Name = "cConfigs", Title = string.Empty, Items = items },
                new PulldownMenuItem
                { Name = "cSettings", Title = string.Empty, Items = settingsItems,UseSmallImagesForChildItems = true }
            }
        });
    }

    /// <summary>
    /// Settings menu item
    /// </summary>
    /// <returns></returns>
    public IMenuItem CreateSettingsMenuItem()
    {
        // Builds its fifteen entries inline and shares no instances with the cSettings list in
        // CreateConfigurationsStackMenuItem, so an edit to one list is not carried to the other.
        // The pulldown is named settings and has an empty title.
        return menu.CreatePullDownItem("settings", string.Empty, new List<IMenuItem>
        {
            menu.CreatePushItem<cLoadFamiliesAndSchedules>(),
            menu.CreateSeparator(),
            menu.CreatePushItem<cWallLink>(),
            menu.CreateSeparator(),
            menu.CreatePushItem<cCheckWallFramings>(),
            menu.CreatePushItem<cModifyStructuralFramings>(),
            menu.CreatePushItem<cModifyStructuralConnections>(),
            menu.CreateSeparator(),
            menu.CreatePushItem<cConfigurePaths>(),
            menu.CreateSeparator(),
            menu.CreatePushItem<cRevitTemplateFilePathConfiguration>(),
            menu.CreatePushItem<cTransferProjectStandarts>(),
            menu.CreatePushItem<cLoadAnnotationSymbols>(),
            menu.CreateSeparator(),
            menu.CreatePushItem<cEHelp>(),
        });
    }

    /// <summary>
    /// Rafter configuration menu item
    /// </summary>
     public IMenuItem CreateRafterConfigurationMenuItem()
    {
        // The base list runs from hip valley configuration through the girder commands: 18
        // entries, three of them separators.
        var items = new List<IMenuItem>
        {
            menu.CreatePushItem<cConfigureHipValley>(),
            menu.CreateSeparator(),
            
            menu.CreatePushItem<cInsertHipValley>(),
            menu.CreatePushItem<cInsertHipValleyBetweenTwoRoofs>(),
            menu.CreatePushItem<cInsertHipValleyRoofing>(),
            menu.CreatePushItem<cInsertHipValleyCapsBetweenTwoFaces>(),
            menu.CreatePushItem<cDeleteHipValley>(),
            
            menu.CreateSeparator(),
            
            menu.CreatePushItem<cInsertRidge>(),
            menu.CreatePushItem<cInsertAllRidges>(),
            menu.CreatePushItem<cInsertRidgeRoofing>(),
            menu.CreatePushItem<cInsertAllRidgesRoofing>(),
            menu.CreatePushItem<cDeleteRidge>(),
            menu.CreatePushItem<cDeleteAllRidges>(),

            menu.CreateSeparator(),
            menu.CreatePushItem<cInsertGirder>(),
            menu.CreatePushItem<cModifyGirder>(),
            menu.CreatePushItem<cDeleteAllGirders>()
        };
        
        // Without the steel flag, a separator and the two sleeper commands go after the girders.
        // With it, the girders are followed directly by the tail below, which starts with its own
        // separator, so no two separators end up adjacent.
        if (!CreateMenu.IsSteel)
        {
            items.AddRange(new List<IMenuItem>
            {
                menu.CreateSeparator(),
                menu.CreatePushItem<cInsertSleeper>(),
                menu.CreatePushItem<cDeleteSleepers>()
            });
        }
        
        // The tail is always appended last, giving 26 entries in all when sleepers are included
        // and 23 when the steel flag drops them.
        items.AddRange(new List<IMenuItem>
        {
            menu.CreateSeparator(),
            menu.CreatePushItem<cSetLowestFramingPoint>(),
            menu.CreateSeparator(),
            menu.CreatePushItem<cSplitRoofToPanels>(),
            menu.CreatePushItem<cDeleteRoofToPanels>()
        });

        // Passes cutItemsInTwoRows as true, which no other pulldown in this class does. The
        // pulldown gets the name InsertRafters and an empty title.
        return menu.CreatePullDownItem("InsertRafters", string.Empty, items, cutItemsInTwoRows: true);
    }
}
