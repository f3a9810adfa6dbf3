/*
 * A view model for a plate block's split and shorten settings, exposing one row per item in the
 * block definition. CreateSplitParameters takes the block's UI data, fills gaps in it from the
 * caller's data, builds the column visibility, synchronises the split settings with the block and
 * then rebuilds the rows. RefreshItems pairs definition items with split data by position.
 */
using System.Collections.ObjectModel;
using System.Linq;
using EltaTo.CommonControls;
using EltaTo.CommonControls.HelperClasses;
using EltaTo.ElementExtentions.StorageClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Split;

public class PlateBlockSplitShortenVm: BindableBase
{
    private readonly PlateSettings _plateSettings;
    private readonly   PlateSplitShortenSettings     _plateSplitSettings;
    public PlateBlockSplitShortenVm(PlateSplitShortenSettings plateSplitSettings, PlateSettings plateSettings,string groupBoxName)
    {
     
        _plateSplitSettings = plateSplitSettings;
        _plateSettings = plateSettings;
        GroupBoxName = groupBoxName;
    }

    private ObservableCollection<PlateItemAndSplitShortenSettings>
        _plateItems;

    public ObservableCollection<PlateItemAndSplitShortenSettings> PlateItems
    {
        get => _plateItems;
        set => SetProperty(ref _plateItems, value);
    }

    private FrameJoinSplitDataVmColumnVisibility _columnsVisibility;

    public FrameJoinSplitDataVmColumnVisibility ColumnsVisibility
    {
        get => _columnsVisibility;
        set => SetProperty(ref _columnsVisibility, value);
    }

    public void  CreateSplitParameters(bool isVJoin,bool isTJoin, CustomConnectionBaseUiData uiData, FramingJoins.JoinTypes.WallJoinType connectionType)
    {
       
        // UiData now refers to the block's own object, so the next two steps change that object.
        // If it is null, both steps are skipped and the visibility gets a null identity.
        UiData = _plateSettings.Block.UiData;
        
        // The caller's available types are used only when the block's list is null or empty. A
        // non-empty list is kept.
        if(UiData != null && UiData.AllAvailableTypes?.Any() != true)
            UiData.AllAvailableTypes = uiData?.AllAvailableTypes;

        if (UiData != null && uiData != null)
            UiData.Identity.FrameType = uiData.Identity.FrameType;
        ColumnsVisibility =
            new FrameJoinSplitDataVmColumnVisibility(isTJoin,isVJoin, UiData?.Identity, connectionType);

        _plateSplitSettings.Synch(_plateSettings.Block);
        RefreshItems(isTJoin);

    }

    /// <summary>
    /// The nth definition item is paired with PlateSplitData[n], so PlateSplitData needs at least
    /// as many entries as there are items, or the index goes out of range.
    /// </summary>
    public void RefreshItems(bool isTJoin)
    {
        // The new collection is assigned before it is filled, so bound views switch to it once and
        // then see each Add.
        PlateItems = new ObservableCollection<PlateItemAndSplitShortenSettings>();
        int index = 0;
        foreach (var customJoinItemWithType in _plateSettings.Block.Definition.Items)
        {
            PlateItems.Add(
                new PlateItemAndSplitShortenSettings(customJoinItemWithType,
                    new FrameJoinSplitDataVm(_plateSplitSettings.PlateSplitData[index] , isTJoin)));
            index++;
        }
    }
    private bool _splitLengthenColumnIsEnabled = true;

    public bool SplitLengthenColumnIsEnabled
    {
        get => _splitLengthenColumnIsEnabled;
        set => SetProperty(ref _splitLengthenColumnIsEnabled, value);
    }

 

    /// <summary>
    /// Starts as a non-null instance until CreateSplitParameters replaces it.
    /// </summary>
    private CustomConnectionBaseUiData _uiData = new CustomConnectionBaseUiData();

    public CustomConnectionBaseUiData UiData
    {
        get => _uiData;
        set => SetProperty(ref _uiData, value);
    }

    public string GroupBoxName
    {
        get => _groupBoxName;
        set => SetProperty(ref _groupBoxName, value);
    }

    private string _groupBoxName;
}

/// <summary>
/// One row: a definition item together with its split settings view model.
/// </summary>
public class PlateItemAndSplitShortenSettings
{
    public CustomJoinItemWithType Item
    {
        get;
        set;
    }
    public FrameJoinSplitDataVm SplitSettings { get; set; }

    public PlateItemAndSplitShortenSettings(CustomJoinItemWithType item,FrameJoinSplitDataVm splitSettings)
    {
        Item = item;
        SplitSettings = splitSettings;
    }
}
