using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// A nogging row of a frame or a framing configuration: its settings and the block of members
    /// each nogging is made of.
    /// </summary>
    public class NoggingSettings : AdditonalElementSettings
    {
        public NoggingSettings()
        {
        }

        /// <summary>
        /// The row with a block of one member of the settings' type; with no type in the
        /// settings, a frame given lends the type of its studs.
        /// </summary>
        public NoggingSettings(NoggingInfo settings, TotalFrame frame = null)
        {
            Settings = settings;
            Block = new NoggingBlock { Block = CreateBlock(settings, frame) };
        }

        public NoggingSettings(NoggingInfo settings, NoggingBlock block)
        {
            Settings = settings;
            Block = block ?? new NoggingBlock { Block = CreateBlock(settings, null) };
        }

        /// <summary>
        /// The settings of an additional horizontal element, with the given block or one of the
        /// element's own type.
        /// </summary>
        public NoggingSettings(AdditionalElementCreateData createData, NoggingBlock block)
            : this((NoggingInfo)createData, block)
        {
        }

        public NoggingInfo Settings { get; set; }

        private static CustomConnectionBase CreateBlock(NoggingInfo settings, TotalFrame frame)
        {
            var block = new CustomConnectionBase { Definition = { ConfigurationName = settings?.GroupName ?? "Noggings" } };
            if (settings == null)
            {
                return block;
            }

            var type = new SerializedTypeByDepth(settings);
            if (string.IsNullOrEmpty(type.TypeUID) && frame?.DefaultFrameInfo?.DefaultVerticalStudsInfo != null)
            {
                type = new SerializedTypeByDepth(frame.DefaultFrameInfo.DefaultVerticalStudsInfo);
            }

            block.Definition.Items.Add(new CustomJoinItemWithType
            {
                JoinItemDefinition =
                {
                    Count = 1,
                    Position = JoinItemPossition.Standart,
                    Rotate90 = settings.Rotate90,
                    Rotate180 = settings.Rotate180,
                    DepthByLayer = settings.UseCoreData,
                    ExtendEnds = ExtendEndsData.GetDefault(),
                    RotatedPosition = JoinItemRotatedPositionType.Center,
                    CutSettings = new CustomCutSettings(settings.CutType, settings.CutEndsType)
                },
                TypeDefinition = type
            });
            return block;
        }
    }
}
