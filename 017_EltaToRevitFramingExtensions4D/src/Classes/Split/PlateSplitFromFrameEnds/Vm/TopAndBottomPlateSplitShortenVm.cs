using System.Collections.Generic;
using Ac.Mui;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds.Vm;

/// <summary>
/// The split and shorten settings of a frame join for the top plate, bottom plate, top cover and
/// bottom pad blocks of the frame, each beside the items of its block. A block that gains or loses
/// items is shown again with its split settings brought in line.
/// </summary>
public class TopAndBottomPlateSplitShortenVm
{
    private readonly RotatableConnectionBase _connection;
    private readonly DefaultFrameInfo _defaultFrameInfo;
    private readonly IEventAggregator _eventAggregator;

    public TopAndBottomPlateSplitShortenVm(RotatableConnectionBase connection, DefaultFrameInfo defaultFrameInfo,
        IEventAggregator eventAggregator)
    {
        _connection = connection;
        _defaultFrameInfo = defaultFrameInfo;
        _eventAggregator = eventAggregator;
    }

    /// <summary>
    /// One rule whose value is the four block editors, in the order top plate, bottom plate, top
    /// cover, bottom pad.
    /// </summary>
    public RuleParameterExtended CreateSplitParameters(bool isVJoin, bool isTJoin, CustomConnectionBaseUiData uiData,
        WallJoinType connectionType)
    {
        var settings = _connection.PlatesSplitInfo;
        var topPlate = Create(settings.TopPlate, _defaultFrameInfo.TopPlateSettings, "globalCaptionTopPlate", "Top Plate",
            isVJoin, isTJoin, uiData, connectionType);
        var bottomPlate = Create(settings.BottomPlate, _defaultFrameInfo.BottomPlateSettings, "globalCaptionBottomPlate",
            "Bottom Plate", isVJoin, isTJoin, uiData, connectionType);
        var topCover = Create(settings.TopCover, _defaultFrameInfo.TopCoverSettings, "globalCaptionTopCover", "Top Cover",
            isVJoin, isTJoin, uiData, connectionType);
        var bottomPad = Create(settings.BottomPad, _defaultFrameInfo.BottomPadSettings, "globalCaptionBottomPad",
            "Bottom Pad", isVJoin, isTJoin, uiData, connectionType);

        // The window's aggregator keeps these subscriptions for as long as the window lives.
        if (_eventAggregator != null)
        {
            _eventAggregator.GetEvent<TopPlateBlockItemsAddedOrRemovedEvent>()
                .Subscribe(_ => topPlate.CreateSplitParameters(isVJoin, isTJoin, uiData, connectionType), true);
            _eventAggregator.GetEvent<BottomPlateBlockItemsAddedOrRemovedEvent>()
                .Subscribe(_ => bottomPlate.CreateSplitParameters(isVJoin, isTJoin, uiData, connectionType), true);
            _eventAggregator.GetEvent<TopCoverBlockItemsAddedOrRemovedEvent>()
                .Subscribe(_ => topCover.CreateSplitParameters(isVJoin, isTJoin, uiData, connectionType), true);
            _eventAggregator.GetEvent<BottomPadBlockItemsAddedOrRemovedEvent>()
                .Subscribe(_ => bottomPad.CreateSplitParameters(isVJoin, isTJoin, uiData, connectionType), true);
        }

        return new RuleParameterExtended
        {
            Name = "rpTopAndBottomPlateSplitShorten",
            Caption = Localization.GetString("globalCaptionPlateSplitParameters", "Plate Split Parameters"),
            ValueObject = new List<PlateBlockSplitShortenVm> { topPlate, bottomPlate, topCover, bottomPad }
        };
    }

    private static PlateBlockSplitShortenVm Create(PlateSplitShortenSettings splitSettings, PlateSettings plateSettings,
        string captionKey, string caption, bool isVJoin, bool isTJoin, CustomConnectionBaseUiData uiData,
        WallJoinType connectionType)
    {
        var vm = new PlateBlockSplitShortenVm(splitSettings, plateSettings, Localization.GetString(captionKey, caption));
        vm.CreateSplitParameters(isVJoin, isTJoin, uiData, connectionType);
        return vm;
    }
}
