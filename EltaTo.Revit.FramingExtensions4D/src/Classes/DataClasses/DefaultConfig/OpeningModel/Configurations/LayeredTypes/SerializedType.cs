using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    /// <summary>
    /// A family type as a configuration saves it: family and type name, unique id and size. After
    /// loading it is matched to the types of the open project again (UpdateTypeInfo); a type that
    /// was not found keeps what it was first (OriginallyNotFoundInProject).
    /// </summary>
    public class SerializedType
    {
        public string TypeFamilyName { get; set; } = "";
        public string TypeName { get; set; } = "";
        public string TypeUID { get; set; } = "";
        public double Width { get; set; }
        public double Depth { get; set; }

        [XmlIgnore]
        public bool FoundInCurrentProject { get; set; }

        [XmlIgnore]
        public OriginalTypeInfoNotFoundInCurrentProject OriginallyNotFoundInProject { get; set; }

        [XmlIgnore]
        public OriginalTypeInfoNotFoundInCurrentProject FixedByUserSelection { get; set; }

        /// <summary>
        /// The first type found for a type that was not in the project; a later, other type is the
        /// one the user chose (FixedByUserSelection).
        /// </summary>
        private OriginalTypeInfoNotFoundInCurrentProject _firstAutoSet;

        public SerializedType()
        {
        }

        public SerializedType(string typeFamilyName, string typeName, string typeUid, double width = 0, double depth = 0,
            bool foundInCurrentProject = false)
        {
            TypeFamilyName = typeFamilyName;
            TypeName = typeName;
            TypeUID = typeUid;
            Width = width;
            Depth = depth;
            FoundInCurrentProject = foundInCurrentProject;
        }

        /// <summary>
        /// A type of the open project, so it counts as found.
        /// </summary>
        public SerializedType(FamilySymbol fs)
            : this(fs.FamilyName, fs.Name, fs.UniqueId, 0, 0, true)
        {
        }

        /// <summary>
        /// Finds the saved type in the document: by unique id, else (when allowed) by family and type
        /// name, else (when allowed) the first type of the family of that name. A found type's id
        /// and names are taken over; null when nothing fits, and the type counts as not found.
        /// </summary>
        public FamilySymbol UpdateTypeInfo(Document doc, bool allowSymbolFromOldFamily = true, bool allowFamilyWithSameName = true)
        {
            FamilySymbol fs = null;
            if (doc != null)
            {
                if (!string.IsNullOrEmpty(TypeUID))
                {
                    fs = doc.GetElement(TypeUID) as FamilySymbol;
                }

                if (fs == null && (allowFamilyWithSameName || allowSymbolFromOldFamily))
                {
                    var symbols = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                        .Where(x => x.FamilyName == TypeFamilyName).ToList();
                    if (allowFamilyWithSameName)
                    {
                        fs = symbols.FirstOrDefault(x => x.Name == TypeName);
                    }

                    if (fs == null && allowSymbolFromOldFamily)
                    {
                        fs = symbols.FirstOrDefault();
                    }
                }
            }

            FoundInCurrentProject = fs != null;
            if (fs == null)
            {
                return null;
            }

            TypeUID = fs.UniqueId;
            TypeFamilyName = fs.FamilyName;
            TypeName = fs.Name;
            if (OriginallyNotFoundInProject != null)
            {
                if (_firstAutoSet == null)
                {
                    _firstAutoSet = new OriginalTypeInfoNotFoundInCurrentProject(this);
                }
                else if (!_firstAutoSet.IsEqaulTo(this))
                {
                    FixedByUserSelection = new OriginalTypeInfoNotFoundInCurrentProject(this);
                }
            }

            return fs;
        }
    }
}
