using Autodesk.Revit.DB;

using EltaTo.Common.ValueChecking;
using EltaTo.Common.ValueConverter;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.BimCore.Models.Parameters
{
    /// <summary>
    /// Basic parameter description used for filtering: name, uid, built in parameter,
    /// value provider, value checker and converters
    /// </summary>
    public interface IParamInfoFilter
    {
        string? Name { get; set; }

        BuiltInParameter BiP { get; set; }

        /// <summary>
        /// A combined display label of name and source.
        /// </summary>
        string NameSource { get; }

        /// <summary>
        /// The primary identifier used for equality and hashing.
        /// </summary>
        string Uid { get; set; }

        IValueGeterAndSetter<Element?, Parameter?, object?>? ParameterProvider { get; set; }

        StorageType ParamStorageType { get; set; }

        ForgeTypeId Type { get; set; }

        IValueCheckForObject ValueChecker { get; set; }

        IValueConverter<object, object> ValueConverterToApi { get; set; }

        IValueConverter<object, object> ValueConverterFromApi { get; set; }
    }
}
