using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts.Split.Modify
{
    /// <summary>
    /// A part to modify beside one opening: besides its layer and wall joins, the kind of the
    /// opening and its width, to which the window narrows the opening offset settings.
    /// </summary>
    public class ModifyOpeningPartLayerMetadata : PartLayerMetadata
    {
        public ModifyOpeningPartLayerMetadata(bool isExterior, bool isFirstLayer, WallJoinType startJoin, WallJoinType endJoin,
            SheathingOpeningType openingType, double openingWidth)
            : base(isExterior, isFirstLayer, startJoin, endJoin)
        {
            OpeningType = openingType;
            OpeningWidth = openingWidth;
        }

        public SheathingOpeningType OpeningType { get; }

        public double OpeningWidth { get; }
    }
}
