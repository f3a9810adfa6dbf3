/*
 * Data model for type overrides per stud type. A group holds one entry per StudType; each entry
 * holds framing types, and each type is paired with a From–To range. The group and each stud-type
 * entry carry an Active flag. RangeItem<T> implements IPredicate<Element>, but its Passes answers
 * false for every element.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model
{
    using System.Collections.ObjectModel;

    using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
    using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Tables.Common;
    using EltaTo.Revit.FramingExtensions4D.Classes.Mark;

    using Autodesk.Revit.DB;
    public class FrameElementTypeOverridesGroup<T> 
    {
        /// <summary>
        /// Starts as an empty collection, so a new group can be enumerated at once.
        /// FrameElementTypeOverrides.Overrides has no initializer and starts null.
        /// </summary>
        public ObservableCollection<FrameElementTypeOverrides<T>> Overrides { get; set; } = new ObservableCollection<FrameElementTypeOverrides<T>>();

        public bool Active { get; set; }
    }

    public class FrameElementTypeOverrides<T>
    {
        public StudType FrameElementType;

        public ObservableCollection<TypeAndPrecondition<T>> Overrides;

        public bool Active { get; set; }
    }


    public class TypeAndPrecondition<T>
    {
        public SerializedTypeByDepth Type { get; set; }

        public RangeItem<T> Preconditions { get; set; }
    }




    public class RangeItem<T> : IPredicate<Element>
    {
        public T From;
        public T To;

        public bool Passes(Element element)
        {
            return false;
        }
    }

    public class TypeAndPreconditionsCollection<T>
    {
        public bool Active;
        public ObservableCollection<TypeAndPrecondition<T>> Types;

    }
}
