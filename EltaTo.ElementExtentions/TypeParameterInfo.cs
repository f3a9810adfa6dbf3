using Autodesk.Revit.DB;

namespace EltaTo.ElementExtentions
{
    /// <summary>
    /// A parameter of an element's type, with its name, storage and whether it can be written.
    /// </summary>
    public class TypeParameterInfo
    {
        public TypeParameterInfo(Parameter parameter)
        {
            P = parameter;
        }

        public Parameter P { get; }

        public string Name => P.Definition?.Name;

        public StorageType StorageType => P.StorageType;

        public bool IsReadOnly => P.IsReadOnly;
    }
}
