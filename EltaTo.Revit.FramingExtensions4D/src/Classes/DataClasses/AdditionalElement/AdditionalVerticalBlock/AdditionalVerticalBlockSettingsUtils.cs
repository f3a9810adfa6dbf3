using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
    public static class AdditionalVerticalBlockSettingsUtils
    {
        /// <summary>
        /// The block settings of an additional vertical element saved before it had them: a block
        /// of one member of the element's own type, turned, cut and sized by core as the element
        /// was, standing where nothing locks it. A type's Rotate90 is the inverse of a block
        /// item's: set (its default), the member stands as a stud does.
        /// </summary>
        public static AdditionalVerticalBlockSettings Migrate(AdditionalVerticalInfo oldSettings)
        {
            var block = new CustomConnectionBase();
            block.Definition.Items.Add(new CustomJoinItemWithType
            {
                JoinItemDefinition =
                {
                    Count = 1, Position = JoinItemPossition.Standart, Rotate90 = !oldSettings.Rotate90,
                    Rotate180 = oldSettings.Rotate180, DepthByLayer = oldSettings.UseCoreData,
                    ExtendEnds = ExtendEndsData.GetDefault(), RotatedPosition = JoinItemRotatedPositionType.Center,
                    CutSettings = new CustomCutSettings(oldSettings.CutType, oldSettings.CutType)
                },
                TypeDefinition = new SerializedTypeByDepth(oldSettings)
            });

            return new AdditionalVerticalBlockSettings { Block = block };
        }
    }
}
