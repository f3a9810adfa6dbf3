using System;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    /// <summary>
    /// A choice saved by its id and shown by its name (a configuration, a tag family, ...). A change
    /// of the id is passed to DoOnChangedGUID, which the settings tab shown last sets.
    /// </summary>
    public class GuidAndName
    {
        private string _guid;

        public static Action DoOnChangedGUID;

        public GuidAndName()
        {
        }

        public GuidAndName(string guid, string name)
        {
            _guid = guid;
            Name = name;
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
                DoOnChangedGUID?.Invoke();
            }
        }

        public string Name { get; set; }

        /// <summary>
        /// The settings item the choice belongs to; not saved.
        /// </summary>
        [XmlIgnore]
        public object MyHost { get; set; }
    }
}
