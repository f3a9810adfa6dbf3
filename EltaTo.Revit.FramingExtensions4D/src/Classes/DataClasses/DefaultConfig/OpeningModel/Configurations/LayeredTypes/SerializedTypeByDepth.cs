using System.Xml.Serialization;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    /// <summary>
    /// A saved type whose depth may come from the layer it is placed in: with
    /// IsDepthDefinedByExternalSources the symbol used is the family's type of the layer's
    /// thickness (found or created), otherwise the saved type itself.
    /// </summary>
    public class SerializedTypeByDepth : SerializedType
    {
        public bool IsDepthDefinedByExternalSources { get; set; }

        public bool Rotate180 { get; set; }

        /// <summary>
        /// The document the type is chosen in, set by the settings form; not saved.
        /// </summary>
        [XmlIgnore]
        public Document _doc;

        public SerializedTypeByDepth()
        {
        }

        public SerializedTypeByDepth(SerializedTypeByDepth from)
        {
            if (from == null)
            {
                return;
            }

            CopyTypeFields(from);
            Rotate180 = from.Rotate180;
            FoundInCurrentProject = from.FoundInCurrentProject;
            OriginallyNotFoundInProject = from.OriginallyNotFoundInProject;
            FixedByUserSelection = from.FixedByUserSelection;
        }

        public SerializedTypeByDepth(FamilySymbol fs)
            : base(fs)
        {
        }

        /// <summary>
        /// From the settings of the former configurations: the core data flag becomes the depth
        /// taken from the layer.
        /// </summary>
        public SerializedTypeByDepth(CommonTypeInfoBase type)
            : base(type.TypeFamilyName, type.TypeName, type.TypeUID, type.Width, type.Depth, type.IsTypeFoundInCurrentProject)
        {
            IsDepthDefinedByExternalSources = type.UseCoreData;
            Rotate180 = type.Rotate180;
            OriginallyNotFoundInProject = type.OriginallyNotFoundInProject;
        }

        /// <summary>
        /// Takes over the type (identity, size and where its depth comes from), not the rotation.
        /// </summary>
        public void CopyTypeFields(SerializedTypeByDepth from)
        {
            TypeFamilyName = from.TypeFamilyName;
            TypeName = from.TypeName;
            TypeUID = from.TypeUID;
            Width = from.Width;
            Depth = from.Depth;
            IsDepthDefinedByExternalSources = from.IsDepthDefinedByExternalSources;
        }

        public CommonTypeInfoBase ToCommonTypeInfoBase()
        {
            return new CommonTypeInfoBase
            {
                TypeFamilyName = TypeFamilyName,
                TypeName = TypeName,
                TypeUID = TypeUID,
                Width = Width,
                Depth = Depth,
                UseCoreData = IsDepthDefinedByExternalSources,
                Rotate180 = Rotate180,
                IsTypeFoundInCurrentProject = FoundInCurrentProject,
                OriginallyNotFoundInProject = OriginallyNotFoundInProject
            };
        }

        /// <summary>
        /// The symbol to place in a layer of the given thickness: the saved type, or, when the depth
        /// comes from the layer and the layer has a thickness, the family's type of that depth.
        /// </summary>
        public FamilySymbol GetSymbol(Document doc, double currentLayerWidth)
        {
            var fs = doc?.GetElement(TypeUID) as FamilySymbol;
            if (fs == null || !IsDepthDefinedByExternalSources || currentLayerWidth.IsDoublesEqual(0))
            {
                return fs;
            }

            return FramingSymbolUtils.GetOrCreateFamilyType(doc, fs, Width, currentLayerWidth, false, true);
        }
    }
}
