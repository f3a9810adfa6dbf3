/*
 * Pairs a serialized type with the Rotate180 flag to apply to it, so sill conversion passes type
 * and rotation together into its item builders.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.Opening
{
    public class SerializedTypeAndRotate
    {
        public SerializedTypeByDepth Type;
        public bool Rotate180;
        public SerializedTypeAndRotate(SerializedTypeByDepth type, bool rotate180)
        {
            Type = type;
            Rotate180 = rotate180;
        }
    }

}
