namespace EltaTo.Common.Model
{
    /// <summary>
    /// An item shown in a list: its id and its display name. A new one has empty texts.
    /// </summary>
    public class DisplayModel
    {
        public DisplayModel() : this(string.Empty, string.Empty)
        {
        }

        public DisplayModel(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The "None" item, with id "-1".
        /// </summary>
        public static DisplayModel GetNone()
        {
            return new DisplayModel("-1", "None");
        }
    }
}
