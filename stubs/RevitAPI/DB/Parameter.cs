// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Parameter, a value on an element that keeps what is set.
using System.Globalization;

namespace Autodesk.Revit.DB
{
    public class Parameter : APIObject
    {
        private readonly bool _isReadOnly;
        private object _value;

        /// <summary>
        /// The parameter is added to the element's parameters.
        /// </summary>
        public Parameter(Element element, Definition definition, StorageType storageType, bool isReadOnly = false)
        {
            Element = element;
            Definition = definition;
            StorageType = storageType;
            _isReadOnly = isReadOnly;
            element?.AddParameter(this);
        }

        public Element Element { get; }

        public Definition Definition { get; }

        public StorageType StorageType { get; }

        public override bool IsReadOnly => _isReadOnly;

        /// <summary>
        /// Shared parameters have an external definition.
        /// </summary>
        public bool IsShared => Definition is ExternalDefinition;

        public bool HasValue => _value != null;

        public double AsDouble() => StorageType == StorageType.Double && _value is double d ? d : 0.0;

        public int AsInteger() => StorageType == StorageType.Integer && _value is int i ? i : 0;

        public string AsString() => StorageType == StorageType.String ? _value as string : null;

        public ElementId AsElementId() => StorageType == StorageType.ElementId && _value is ElementId id ? id : ElementId.InvalidElementId;

        /// <summary>
        /// The value as text, without units.
        /// </summary>
        public string AsValueString()
        {
            switch (StorageType)
            {
                case StorageType.Double:
                    return AsDouble().ToString(CultureInfo.InvariantCulture);
                case StorageType.Integer:
                    return AsInteger().ToString(CultureInfo.InvariantCulture);
                case StorageType.String:
                    return AsString();
                case StorageType.ElementId:
                    return AsElementId().ToString();
                default:
                    return null;
            }
        }

        public bool Set(double value) => SetValue(StorageType.Double, value);

        public bool Set(int value) => SetValue(StorageType.Integer, value);

        public bool Set(string value) => SetValue(StorageType.String, value);

        public bool Set(ElementId value) => SetValue(StorageType.ElementId, value);

        /// <summary>
        /// A read-only parameter throws; a value of another storage type is refused.
        /// </summary>
        private bool SetValue(StorageType storageType, object value)
        {
            if (_isReadOnly)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The parameter is read-only.");
            }

            if (storageType != StorageType)
            {
                return false;
            }

            _value = value;
            return true;
        }
    }
}
