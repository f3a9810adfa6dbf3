using System.IO;
using System.Xml.Serialization;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.ElementData
{
    /// <summary>
    /// The keys and numbers an element got in the last sort mark run of one category and sort
    /// mark parameter, kept so that the next run can give it the same number.
    /// </summary>
    public class SMLastSortData
    {
        public SMLastSortData()
        {
        }

        public SMLastSortData(string categoryName, string sortMarkParameterName)
        {
            CategoryName = categoryName;
            SortMarkParameterName = sortMarkParameterName;
        }

        public string CategoryName { get; set; }

        public string SortMarkParameterName { get; set; }

        public SMLastSortDataItems DataItems { get; set; } = new SMLastSortDataItems();

        /// <summary>The name the data is kept under on the element.</summary>
        public static string GetName(string categoryName, string sortMarkParameterName)
        {
            return $"LastSort-{categoryName}-{sortMarkParameterName}";
        }

        public string GetName()
        {
            return GetName(CategoryName, SortMarkParameterName);
        }

        public string Serialize()
        {
            var writer = new StringWriter();
            new XmlSerializer(typeof(SMLastSortData)).Serialize(writer, this);
            return writer.ToString();
        }

        /// <summary>Null when the text is not such data.</summary>
        public static SMLastSortData DeSerialize(string text)
        {
            try
            {
                return new XmlSerializer(typeof(SMLastSortData)).Deserialize(new StringReader(text)) as SMLastSortData;
            }
            catch
            {
                return null;
            }
        }
    }
}
