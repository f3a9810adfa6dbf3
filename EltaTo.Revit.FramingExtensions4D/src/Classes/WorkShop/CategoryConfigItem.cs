/*
 * Holds one selectable category for a configuration as a BuiltInCategory with a cached display
 * name, and lists the document's categories for a picker. SetAllTemplates supplies both the choice
 * list and the document used for name lookups, so it must run before setting CategoryId or
 * Category can resolve a name. Setting CategoryId raises PropertyChanged for binding, while
 * setting Category raises nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using System.Xml.Serialization;
using EltaTo.Utilities;
using EltaTo.Utilities.Extensions;
using System.ComponentModel;
using EltaTo.ElementUtils;
using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingExtensions4D.Forms;
using Ac.Mui;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Revit.FramingExtensions4D.Classes.Cache;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop
{
    public class CategoryConfigItem : INotifyPropertyChanged
    {
        /////////////////////////////////////////////////

        private List<ElementIdAndName> _allTeplates;

        /// <summary>
        /// Set only through SetAllTemplates; while it is null, every name lookup below throws and
        /// the empty catch leaves the stored name unchanged.
        /// </summary>
        [XmlIgnore]
        private Document _doc;
        private BuiltInCategory _category = BuiltInCategory.INVALID;
        /// <summary>
        /// A blank value means unresolved, because the Name getter looks the name up again whenever
        /// this is empty or whitespace.
        /// </summary>
        private string _name = "";

        /////////////////////////////////////////////////


        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        public CategoryConfigItem() { }

        /////////////////////////////////////////////////


        public string Name
        {
            get
            {
                // A name read from XML is returned as is, and only a blank one is resolved from
                // the document's category table, for example after deserializing an item that has
                // a valid category but no name.
                if (string.IsNullOrWhiteSpace(_name))
                {
                    try
                    {
                        if (_category != BuiltInCategory.INVALID)
                        {
                            _name = _doc.Settings.Categories[_category].Name;
                        }
                    }
                    catch { }
                }
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        [XmlIgnore]
        public ElementId CategoryId
        {
            get { return ElementIdWrapper.Create((long)_category); }
            set
            {
                // A null id is ignored entirely, so the category, the name and the notification
                // all stay as they were.
                if (value != null)
                {
                    // Built-in category ids carry the integer value of the BuiltInCategory, so the
                    // id casts straight to the enum.
                    _category = (BuiltInCategory)value.IntOrLong();
                    try
                    {
                        if (_category != BuiltInCategory.INVALID)
                        {
                            _name = _doc.Settings.Categories[_category].Name;
                        }
                        else _name = "";
                    }
                    catch { }
                    // Raised after the name is refreshed, so a handler that reads Name already
                    // sees the new value.
                    OnPropertyChanged(nameof(CategoryId));
                }
            }
        }

        /// <summary>
        /// This setter raises no change notification. Because CategoryId is excluded from XML, this
        /// is the property that serialization writes and reads.
        /// </summary>
        public BuiltInCategory Category { get => _category; set {
                _category = value;
                try
                {
                    if (_category != BuiltInCategory.INVALID)
                    {
                        _name = _doc.Settings.Categories[_category].Name;
                    }
                    else _name = "";
                }
                catch { }
            } }


        /////////////////////////////////////////////////


        [XmlIgnore]
        public List<ElementIdAndName> AllTemplates { get => _allTeplates; set => _allTeplates = value; }

        /////////////////////////////////////////////////

        public void SetAllTemplates(List<ElementIdAndName> allTemplates, Document doc)
        {
            _allTeplates = allTemplates;
            _doc = doc;
        }
        /// <summary>
        /// Returns every category in the document's settings plus a none entry with
        /// InvalidElementId, sorted by name. If enumeration throws, the entries gathered so far are
        /// returned unsorted.
        /// </summary>
        public static List<ElementIdAndName> GetAllTagtemplatesInDocument(Document doc)
        {
            List<ElementIdAndName> allSchedules = new List<ElementIdAndName>();
            try
            {
                foreach (Category schedule in doc.Settings.Categories)
                {
                    allSchedules.Add(new ElementIdAndName(schedule.Id, schedule.Name));
                }
                allSchedules.Add(new ElementIdAndName(ElementId.InvalidElementId, Localization.GetString("globalListItemNone", "-- None --")));

                allSchedules = allSchedules.OrderBy(x => x.Name).ToList();
            }
            catch { }
            return allSchedules;

        }

    }

}
