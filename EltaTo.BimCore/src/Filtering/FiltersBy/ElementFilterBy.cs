using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.BimCore.Services.Parameters.ValueConverter;
using EltaTo.Common.Filtering.Implementations.CriteriaComparers;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.ValueConverter;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.BimCore.Filtering.FiltersBy
{
    /// <summary>
    /// Filtering by one built-in parameter of the elements, read by a value provider that may be
    /// replaced (e.g. by one that gives a type's name in place of its id).
    /// </summary>
    public class ElementFilterBy : IFilterBy<Element, Parameter, object>
    {
        public ElementFilterBy(string guid, string name, StorageType storageType, IValueGeterAndSetter<Element, Parameter, object> valueProvider)
        {
            Guid = guid;
            Name = name;
            StorageType = storageType;
            ValueProvider = valueProvider;
        }

        public string Guid { get; }

        public string Name { get; }

        /// <summary>
        /// The form the parameter keeps its value in.
        /// </summary>
        public StorageType StorageType { get; }

        /// <summary>
        /// Whether the value may be given in another form than the parameter keeps it (its
        /// text in place of an id or a number).
        /// </summary>
        public bool IsValueSubstitutable { get; set; }

        public IValueGeterAndSetter<Element, Parameter, object> ValueProvider { get; set; }

        public List<ICriteriaComparer<Element, Parameter, object>> Criterias { get; } = new List<ICriteriaComparer<Element, Parameter, object>> { new EmptyCriteriaComparer<Element, Parameter>() };

        public IValueConverter<object, object> CriteriaValueConverterToApi { get; } = new EmptyValueConverter();

        public IValueConverter<object, object> CriteriaValueConverterFromApi { get; } = new EmptyValueConverter();

        public override string ToString()
        {
            return Name;
        }
    }
}
