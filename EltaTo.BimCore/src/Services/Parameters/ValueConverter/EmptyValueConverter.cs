using EltaTo.Common.ValueConverter;

namespace EltaTo.BimCore.Services.Parameters.ValueConverter
{
    /// <summary>
    /// Leaves the value as it is, in both directions.
    /// </summary>
    public class EmptyValueConverter : IValueConverter<object, object>
    {
        public object Convert(object value, bool appendUnitSymbol)
        {
            return value;
        }
    }
}
