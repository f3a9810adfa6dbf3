using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using EltaTo.ElementUtils;
using EltaTo.Utilities.Extensions;

namespace EltaTo.Revit.Extentions.VB
{
    /// <summary>
    /// The quantity analysis: the model's elements of the chosen categories ("Elements" table: a
    /// row per element with its "Name" and its grouping-field values) and their counts
    /// ("ElementCounts" table: a row per combination of grouping values, the grouping fields as
    /// first columns, then one Int32 column per element name).
    /// </summary>
    public class AnalyzeQuantities
    {
        public DataSet _dsData = new DataSet();
        public UIApplication _uiApp;
        public string _transactionGroupName;
        public zaltezaChoosedCategories categoriesAndGroups;

        /// <summary>
        /// Counts the elements by grouping values and name into the "ElementCounts" table. A name
        /// with no element in a group leaves its cell empty (DBNull).
        /// </summary>
        public void CountElements()
        {
            DataTable elements = _dsData.Tables["Elements"];
            string[] groupingFields = categoriesAndGroups.GetGroupingFieldsFieldNames();

            var counts = new DataTable("ElementCounts");
            foreach (string field in groupingFields)
                counts.Columns.Add(field, elements.Columns[field].DataType);

            var names = elements.Rows.Cast<DataRow>().Select(row => Convert.ToString(row["Name"])).Distinct().OrderBy(name => name, StringComparer.CurrentCulture);
            foreach (string name in names)
                counts.Columns.Add(name, typeof(int));

            var groups = elements.Rows.Cast<DataRow>().GroupBy(
                row => string.Join("\u0001", groupingFields.Select(field => row[field] is DBNull ? "\u0000" : Convert.ToString(row[field]))));
            foreach (var group in groups)
            {
                DataRow countRow = counts.NewRow();
                foreach (string field in groupingFields)
                    countRow[field] = group.First()[field];
                foreach (var byName in group.GroupBy(row => Convert.ToString(row["Name"])))
                    countRow[byName.Key] = byName.Count();
                counts.Rows.Add(countRow);
            }

            if (_dsData.Tables.Contains("ElementCounts"))
                _dsData.Tables.Remove("ElementCounts");
            _dsData.Tables.Add(counts);
        }

        /// <summary>
        /// Reads the elements of the chosen categories from the active document into the
        /// "Elements" table: "Id" (Int32), "Name" (the family and type, "Family: Type", or the
        /// type's or element's own name), "Category", "Element" (the element itself) and one text
        /// column per grouping field. Level, Category, RoomNumber, RoomName and Department are read
        /// from the element, its level and the room it stands in; any other field from the
        /// element's parameter of that name, or its type's.
        /// </summary>
        public void LoadElementsFromModel()
        {
            Document document = _uiApp.ActiveUIDocument.Document;
            var elements = new DataTable("Elements");
            elements.Columns.Add("Id", typeof(int));
            elements.Columns.Add("Name", typeof(string));
            elements.Columns.Add("Category", typeof(string));
            elements.Columns.Add("Element", typeof(Element));
            string[] groupingFields = categoriesAndGroups.GetGroupingFieldsFieldNames();
            foreach (string field in groupingFields)
            {
                if (!elements.Columns.Contains(field))
                    elements.Columns.Add(field, typeof(string));
            }

            foreach (ElementId categoryId in categoriesAndGroups.CategoryIds)
            {
                foreach (Element element in new FilteredElementCollector(document).OfCategoryId(categoryId).WhereElementIsNotElementType())
                {
                    DataRow row = elements.NewRow();
                    row["Id"] = checked((int)element.Id.IntOrLong());
                    row["Name"] = GetName(element);
                    row["Category"] = element.Category?.Name;
                    row["Element"] = element;
                    foreach (string field in groupingFields.Where(field => field != "Id" && field != "Name" && field != "Category"))
                        row[field] = (object)GetFieldValue(element, field) ?? DBNull.Value;
                    elements.Rows.Add(row);
                }
            }

            if (_dsData.Tables.Contains("Elements"))
                _dsData.Tables.Remove("Elements");
            _dsData.Tables.Add(elements);
        }

        /// <summary>
        /// Commits the tables just filled, so that the form's views over current rows take their
        /// rows as they stand.
        /// </summary>
        public void FillGlobalDataSet()
        {
            _dsData.AcceptChanges();
        }

        /// <summary>
        /// Sorts a legend's annotation elements by kind and numbers each kind from 1 in reading
        /// order: line by line from the top (greatest Y first), and from left to right within a
        /// line. Areas go to areaElements, text notes to textElements, room tags to
        /// roomLinkedElements; other elements are left out.
        /// </summary>
        public static void GetLegendElements(UIApplication uiApp, List<Element> elements, ref Dictionary<int, Element> areaElements, ref Dictionary<int, Element> textElements, ref Dictionary<int, Element> roomLinkedElements)
        {
            var ordered = elements
                .Where(element => element != null)
                .Select(element => new { Element = element, Point = (element.Location as LocationPoint)?.Point ?? XYZ.Zero })
                .OrderByDescending(item => Math.Round(item.Point.Y, 6))
                .ThenBy(item => item.Point.X)
                .Select(item => item.Element);
            foreach (Element element in ordered)
            {
                if (element is Area)
                    areaElements.Add(areaElements.Count + 1, element);
                else if (element is TextNote)
                    textElements.Add(textElements.Count + 1, element);
                else if (element is RoomTag)
                    roomLinkedElements.Add(roomLinkedElements.Count + 1, element);
            }
        }

        /// <summary>
        /// Writes the value into the text note numbered intNo; a number with no text note is
        /// skipped. Runs in its own transaction unless one is open on the document.
        /// </summary>
        public static void SetLegendAnnotationParameters(ref Dictionary<int, Element> textElements, ref int intNo, string value)
        {
            if (!textElements.TryGetValue(intNo, out Element element) || !(element is TextNote textNote))
                return;

            Transaction transaction = null;
            if (!textNote.Document.IsModifiable)
            {
                transaction = new Transaction(textNote.Document, "Legend");
                transaction.Start();
            }

            textNote.Text = value ?? string.Empty;
            transaction?.Commit();
        }

        private static string GetName(Element element)
        {
            Element type = ElementInfoUtils.GetObjectTypeAsElement(element, null);
            if (type is FamilySymbol symbol)
                return symbol.FamilyName + ": " + symbol.Name;
            return type != null ? type.Name : element.Name;
        }

        private static string GetFieldValue(Element element, string field)
        {
            switch (field)
            {
                case "Level":
                    return element.GetLevelName(false);
                case "RoomNumber":
                    return GetRoom(element)?.get_Parameter(BuiltInParameter.ROOM_NUMBER)?.AsString();
                case "RoomName":
                    return GetRoom(element)?.get_Parameter(BuiltInParameter.ROOM_NAME)?.AsString();
                case "Department":
                    return GetRoom(element)?.get_Parameter(BuiltInParameter.ROOM_DEPARTMENT)?.AsString();
            }

            Parameter parameter = element.LookupParameter(field) ?? ElementInfoUtils.GetObjectTypeAsElement(element, null)?.LookupParameter(field);
            if (parameter == null || !parameter.HasValue)
                return null;
            return parameter.StorageType == StorageType.String ? parameter.AsString() : parameter.AsValueString();
        }

        private static Room GetRoom(Element element)
        {
            if (element is Room room)
                return room;
            if (element is FamilyInstance instance && instance.Room != null)
                return instance.Room;
            XYZ point = (element.Location as LocationPoint)?.Point;
            return point == null ? null : element.Document.GetRoomAtPoint(point);
        }
    }
}
