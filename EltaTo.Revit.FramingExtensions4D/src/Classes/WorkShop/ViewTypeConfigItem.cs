using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Ac.Mui;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Utilities.Extensions;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The view type (view family type) a configured view is given, kept by unique id, id and name
    /// so it can be found again in another project. The invalid id keeps the type the view was
    /// made with.
    /// </summary>
    public class ViewTypeConfigItem : INotifyPropertyChanged
    {
        private string _uid = "";
        private long _id = -1;
        private string _name = "";
        private Document _doc;
        private List<ElementAndIdAndName> _allTemplates;

        public event PropertyChangedEventHandler PropertyChanged;

        public ViewTypeConfigItem()
        {
        }

        public ViewTypeConfigItem(ElementId viewTypeId)
        {
            RevitElementId = viewTypeId;
        }

        public string UID
        {
            get => _uid;
            set => _uid = value;
        }

        public long Id
        {
            get => _id;
            set => _id = value;
        }

        public string Name
        {
            get => _name;
            set => _name = value;
        }

        /// <summary>
        /// Setting the id takes the unique id and name of the type from the bound document.
        /// </summary>
        [XmlIgnore]
        public ElementId RevitElementId
        {
            get => ElementIdWrapper.Create(Id);
            set
            {
                if (value != null)
                {
                    Id = value.IntOrLong();
                    UpdateTypeInfo(_doc);
                    OnPropertyChanged(nameof(RevitElementId));
                }
            }
        }

        [XmlIgnore]
        public List<ElementAndIdAndName> AllTemplates
        {
            get => _allTemplates;
            set
            {
                _allTemplates = value;
                OnPropertyChanged(nameof(AllTemplates));
            }
        }

        public void InitDocument(Document doc)
        {
            _doc = doc;
        }

        public Document GetDocument()
        {
            return _doc;
        }

        /// <summary>
        /// Binds the document and the view types to choose from, and finds the saved type in them:
        /// by id, then by unique id, then by name. A type not found leaves the invalid id.
        /// </summary>
        public void SetTemplates(List<ElementAndIdAndName> allTemplates, Document doc)
        {
            _doc = doc;
            AllTemplates = allTemplates;
            try
            {
                var type = GetViewType(doc);
                _id = type != null ? type.Id.IntOrLong() : ElementId.InvalidElementId.IntOrLong();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gives the view the saved view type, when the type is found and differs from its own.
        /// </summary>
        public void ApplyTo(View view)
        {
            try
            {
                var type = view != null ? GetViewType(view.Document) : null;
                if (type != null && view.GetTypeId() != type.Id)
                {
                    view.ChangeTypeId(type.Id);
                }
            }
            catch
            {
            }
        }

        private void UpdateTypeInfo(Document doc)
        {
            try
            {
                if (RevitElementId == ElementId.InvalidElementId)
                {
                    UID = "";
                    Name = "";
                    return;
                }

                if (CollectorUtils.GetElement(doc, RevitElementId) is ViewFamilyType type)
                {
                    UID = type.UniqueId;
                    Name = type.Name;
                }
            }
            catch
            {
            }
        }

        private ViewFamilyType GetViewType(Document doc)
        {
            if (CollectorUtils.GetElement(doc, RevitElementId) is ViewFamilyType byId)
            {
                return byId;
            }

            if (!string.IsNullOrWhiteSpace(UID) && CollectorUtils.GetElement(doc, UID) is ViewFamilyType byUid)
            {
                return byUid;
            }

            var byName = AllTemplates?.Find(x => x.ElementID != ElementId.InvalidElementId && x.Name == Name);
            return byName != null ? CollectorUtils.GetElement(doc, byName.ElementID) as ViewFamilyType : null;
        }

        /// <summary>
        /// The view family types of the project sorted by name, with a first "none" entry (the
        /// invalid id: the view keeps its type) when asked for.
        /// </summary>
        public static List<ElementAndIdAndName> GetAllTemplatesInProject(Document doc, bool addNone = true)
        {
            var templates = new List<ElementAndIdAndName>();
            try
            {
                templates.AddRange(new FilteredElementCollector(doc)
                    .OfClass(typeof(ViewFamilyType))
                    .Select(x => new ElementAndIdAndName(x, x.Id, x.Name))
                    .OrderBy(x => x.Name));
            }
            catch
            {
            }

            if (addNone)
            {
                templates.Insert(0, new ElementAndIdAndName(null, ElementId.InvalidElementId,
                    Localization.GetString("globalListItemNone", "-- None --")));
            }

            return templates;
        }

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
