/*
 * A naming item that renders the project number of an element between a configurable prefix and
 * suffix. GUID, DisplayName, Prefix and Suffix are what XmlSerializer writes, while the selection
 * flags stay runtime-only. GetValue builds the text and IsValueEmpty reports whether the project
 * number itself is missing.
 */
using EltaTo.ElementExtentions.StorageClasses.CNC;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems
{
    [Serializable]
    public class ProjectNumberNI : INamingItem, INotifyPropertyChanged
    {
        /// <summary>
        /// Fixed identifier for this item type, stored as an XML attribute; a deserialized value
        /// replaces it.
        /// </summary>
        private String _guid = "2E83F5C7-2470-42BF-8C1A-CEF3392FEA33";
        private String _displayName = "Project Number";
        private String _prefix = "";
        private String _suffix = "";

        private Boolean _isSelected;
        [XmlIgnore]
        public Boolean IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }
        private Boolean _isSelectedInSelected;
        [XmlIgnore]
        public Boolean IsSelectedSelected
        {
            get { return _isSelectedInSelected; }
            set { _isSelectedInSelected = value; }
        }
        [XmlAttribute]
        public String GUID
        {
            get { return _guid; }
            set { _guid = value; }
        }
        [XmlAttribute]
        public String DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }
        /// <summary>
        /// Reads the same field as DisplayName but is XmlIgnore'd, so the name is not written
        /// twice.
        /// </summary>
        [XmlIgnore]
        public String ActualDisplayName
        {
            get { return _displayName; }
        }
        public String Prefix
        {
            get { return _prefix; }
            set { _prefix = value; }
        }
        public String Suffix
        {
            get { return _suffix; }
            set { _suffix = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public ProjectNumberNI()
        {
        }
        /// <summary>
        /// Example: prefix "P-", project number "2301", suffix "-A" gives "P-2301-A".
        /// </summary>
        public String GetValue(Autodesk.Revit.DB.Element element)
        {
            return String.Format("{0}{1}{2}", this.Prefix, element.GetProjectNumberOrId(), this.Suffix);
        }
        /// <summary>
        /// Checks GetProjectNumber alone, so prefix and suffix never make the value count as
        /// present.
        /// </summary>
        public Boolean IsValueEmpty(Autodesk.Revit.DB.Element element)
        {
            return String.IsNullOrWhiteSpace(element.GetProjectNumber());
        }
    }
}
