namespace EltaTo.Common.Model
{
    /// <summary>
    /// An item as a list shows it: its id, the name shown and the item itself.
    /// </summary>
    public class DisplayModel<T>
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public T Value { get; set; }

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
