using System.ComponentModel;

namespace EltaTo.Common.Model
{
    /// <summary>
    /// An item shown in a list: its id and its display name, telling when either changes. A new
    /// one has empty texts.
    /// </summary>
    public class DisplayModel : INotifyPropertyChanged
    {
        private string _id;
        private string _name;

        public DisplayModel() : this(string.Empty, string.Empty)
        {
        }

        public DisplayModel(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Id
        {
            get => _id;
            set
            {
                _id = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Id)));
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name)));
            }
        }

        /// <summary>
        /// The "None" item, with id "-1".
        /// </summary>
        public static DisplayModel GetNone()
        {
            return new DisplayModel("-1", "None");
        }
    }
}
