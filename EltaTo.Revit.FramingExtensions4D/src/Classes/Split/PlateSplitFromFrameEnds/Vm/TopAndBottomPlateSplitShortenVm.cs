/*
 * Builds the split and shorten editors for the four plate blocks of one frame end. Each editor
 * pairs the connection's stored split settings with the matching plate settings from the default
 * frame configuration. CreateSplitParameters must run first, because it stores the join kind, UI
 * data and connection type in fields that CreateBlocks reads. It then builds the blocks,
 * subscribes to the join database event so the blocks are rebuilt from the same fields, and
 * returns itself wrapped in a rule parameter.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model.Database;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Wpf.Extensions.Base;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds.Vm
{
    /// <summary>
    /// The split and shorten settings of a frame end for each plate block that runs past it: top
    /// and bottom plates, top cover and bottom pad, each item of a block with its own settings.
    /// </summary>
    public class TopAndBottomPlateSplitShortenVm : BindableBase
    {
        private readonly RotatableConnectionBase _connection;
        private readonly DefaultFrameInfo _defaultFrameInfo;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// These four fields are set only by CreateSplitParameters and are kept so that a rebuild
        /// passes each block the same join flags, UI data and connection type.
        /// </summary>
        private bool _isVJoin;
        private bool _isTJoin;
        private CustomConnectionBaseUiData _uiData;
        private WallJoinType _connectionType;
        private PlateBlockSplitShortenVm _topPlate;
        private PlateBlockSplitShortenVm _bottomPlate;
        private PlateBlockSplitShortenVm _topCover;
        private PlateBlockSplitShortenVm _bottomPad;

        public TopAndBottomPlateSplitShortenVm(RotatableConnectionBase connection, DefaultFrameInfo defaultFrameInfo, IEventAggregator eventAggregator)
        {
            _connection = connection;
            _defaultFrameInfo = defaultFrameInfo;
            _eventAggregator = eventAggregator;
        }

        public PlateBlockSplitShortenVm TopPlate
        {
            get => _topPlate;
            // SetProperty from Prism's BindableBase raises PropertyChanged only when the reference
            // changes, so a rebuilt block notifies the bound view.
            set => SetProperty(ref _topPlate, value);
        }

        public PlateBlockSplitShortenVm BottomPlate
        {
            get => _bottomPlate;
            set => SetProperty(ref _bottomPlate, value);
        }

        public PlateBlockSplitShortenVm TopCover
        {
            get => _topCover;
            set => SetProperty(ref _topCover, value);
        }

        public PlateBlockSplitShortenVm BottomPad
        {
            get => _bottomPad;
            set => SetProperty(ref _bottomPad, value);
        }

        /// <summary>
        /// Builds the editors of the four plate blocks from the end's split settings and the
        /// blocks of the frame configuration, and gives them as one rule parameter. The editors
        /// are built again when a join configuration is saved, as a block's items may change.
        /// </summary>
        public RuleParameterExtended CreateSplitParameters(bool isVJoin, bool isTJoin, CustomConnectionBaseUiData uiData, WallJoinType connectionType)
        {
            // The fields are stored before CreateBlocks because it, and every later rebuild from
            // the subscription, reads them rather than taking parameters.
            _isVJoin = isVJoin;
            _isTJoin = isTJoin;
            _uiData = uiData;
            _connectionType = connectionType;
            CreateBlocks();

            // With no event aggregator there is no subscription, and the blocks stay as first
            // built. The event's payload is ignored; any configuration change rebuilds all four
            // blocks.
            _eventAggregator?.GetEvent<JoinDatabaseConfigurationChanged>().Subscribe(_ => CreateBlocks());

            return new RuleParameterExtended()
            {
                ToolTipDescription = "Black",
                Name = "topAndBottomPlateSplitShortenGroup",
                Caption = FramingLocalizationUtils.GetString("globalCaptionPlateSplitParameters", ""),
                ValueObject = this
            };
        }

        private void CreateBlocks()
        {
            // PlatesSplitInfo is read afresh on every call, so a rebuild shows the connection's
            // current settings rather than a copy taken at construction.
            TopAndBottomPlateSplitShortenSettings settings = _connection.PlatesSplitInfo;
            TopPlate = CreateBlock(settings.TopPlate, _defaultFrameInfo.TopPlateSettings, "globalCaptionTopPlate");
            BottomPlate = CreateBlock(settings.BottomPlate, _defaultFrameInfo.BottomPlateSettings, "globalCaptionBottomPlate");
            TopCover = CreateBlock(settings.TopCover, _defaultFrameInfo.TopCoverSettings, "globalCaptionTopCover");
            BottomPad = CreateBlock(settings.BottomPad, _defaultFrameInfo.BottomPadSettings, "globalCaptionBottomPad");
        }

        private PlateBlockSplitShortenVm CreateBlock(PlateSplitShortenSettings splitSettings, PlateSettings plateSettings, string captionKey)
        {
            // A plate kind with no split settings, or whose configuration has no block, gets a
            // null editor, and its property is set to null.
            if (splitSettings == null || plateSettings?.Block == null)
            {
                return null;
            }

            var block = new PlateBlockSplitShortenVm(splitSettings, plateSettings, FramingLocalizationUtils.GetString(captionKey));
            // Each block builds its own item editors with the join flags stored above.
            block.CreateSplitParameters(_isVJoin, _isTJoin, _uiData, _connectionType);
            return block;
        }
    }
}
