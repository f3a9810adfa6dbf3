using System.Collections.Generic;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    /// <summary>
    /// The types of the layers of an element made of several members (a header, a sill), first
    /// layer first, as the former opening configurations saved them.
    /// </summary>
    public class LayeredTypes<T> where T : SerializedTypeByDepth
    {
        public List<T> Types { get; set; } = new List<T>();

        /// <summary>
        /// Whether the member of a layer (counted from 1) is rotated by 180 degrees; false for a
        /// layer that has no type.
        /// </summary>
        public bool GetRotate(int layer)
        {
            if (Types == null || layer < 1 || layer > Types.Count)
            {
                return false;
            }

            return Types[layer - 1]?.Rotate180 ?? false;
        }
    }
}
