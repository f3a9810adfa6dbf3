namespace EltaTo.Common.Model
{
    /// <summary>
    /// An item as a list shows it: its id, the name shown and the item itself.
    /// </summary>
    public class DisplayModel<T>
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public T Item { get; set; }

        public DisplayModel(string id, string name, T item)
        {
            Id = id;
            Name = name;
            Item = item;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
