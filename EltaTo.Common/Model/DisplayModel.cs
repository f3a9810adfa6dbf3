using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Common.Model
{
    /// <summary>
    /// An item as a list shows it: its id, the name shown and the item itself. Derived items
    /// tell the list of their own changes.
    /// </summary>
    public class DisplayModel<T> : BindableBase
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public T Value { get; set; }

        public DisplayModel()
        {
        }

        public DisplayModel(string id, string name, T value)
        {
            Id = id;
            Name = name;
            Value = value;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
