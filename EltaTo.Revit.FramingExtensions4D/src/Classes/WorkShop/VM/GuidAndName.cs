using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    /// <summary>
    /// A choice saved by its id and shown by its name (a configuration, a tag family, ...). A change
    /// is told to the lists that show it, and a change of the id also to DoOnChangedGUID, which the
    /// settings tab shown last sets.
    /// </summary>
    public class GuidAndName : INotifyPropertyChanged
    {
        private string _guid;
        private string _name;

        public static Action DoOnChangedGUID;

        public event PropertyChangedEventHandler PropertyChanged;

        public GuidAndName()
        {
        }

        public GuidAndName(string guid, string name)
        {
            _guid = guid;
            _name = name;
        }

        public string GUID
        {
            get => _guid;
            set
            {
                if (_guid == value)
                {
                    return;
                }

                _guid = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(GUID)));
                DoOnChangedGUID?.Invoke();
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                if (_name == value)
                {
                    return;
                }

                _name = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name)));
            }
        }

        /// <summary>
        /// The settings item the choice belongs to; not saved.
        /// </summary>
        [XmlIgnore]
        public object MyHost { get; set; }
    }
}
