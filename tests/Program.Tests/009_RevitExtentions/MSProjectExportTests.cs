using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using EltaTo.Revit.Extentions.MSProject;
using Xunit;

namespace Program.Tests._009_RevitExtentions
{
    public class MSProjectExportTests
    {
        [Fact]
        public void BidRowsAreWrittenAsAnOutlineOfSummaryAndWorkTasks()
        {
            var table = new DataTable();
            foreach (var column in new[] { "Level", "Category", "Family", "Mark", "Type", "BID_Phase" })
                table.Columns.Add(column, typeof(string));
            table.Columns.Add("Duration", typeof(object));
            table.Columns.Add("Cost", typeof(object));
            table.Rows.Add("L1", "Walls", "Basic Wall", "W1", "Ext 300", "P1", 2.0, 100.0);
            table.Rows.Add("L1", "Walls", "Basic Wall", "W1", "Ext 300", "P2", "1", 50.0);
            table.Rows.Add("L1", "Doors", "Single", "D1", "900", "P1", 0.5, 20.0);
            table.Rows.Add("L2", "Walls", "Basic Wall", "", "Ext 300", "", DBNull.Value, "n/a");

            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                var creator = new MSProjectCreator(table, new[] { "Level", "Category", "Family", "Mark+Type" });
                creator.Create();
                creator.WriteToXML(path);

                XNamespace ns = "http://schemas.microsoft.com/project/2007";
                var project = XDocument.Load(path).Root;
                Assert.Equal(ns + "Project", project.Name);
                Assert.Equal("Text1", (string)project.Element(ns + "ExtendedAttributes").Element(ns + "ExtendedAttribute").Element(ns + "FieldName"));
                var tasks = project.Element(ns + "Tasks").Elements(ns + "Task").ToList();
                Assert.Equal(
                    new[] { "1 L1", "1.1 Walls", "1.1.1 Basic Wall", "1.1.1.1 W1 Ext 300", "1.2 Doors", "1.2.1 Single", "1.2.1.1 D1 900",
                            "2 L2", "2.1 Walls", "2.1.1 Basic Wall", "2.1.1.1 Ext 300" },
                    tasks.Select(t => (string)t.Element(ns + "OutlineNumber") + " " + (string)t.Element(ns + "Name")));
                Assert.Equal(Enumerable.Range(1, 11).Select(i => i.ToString()), tasks.Select(t => (string)t.Element(ns + "UID")));

                var wall = tasks[3];
                Assert.Equal(("PT24H0M0S", "150", "false", "P1, P2"),
                    ((string)wall.Element(ns + "Duration"), (string)wall.Element(ns + "FixedCost"), (string)wall.Element(ns + "Summary"),
                     (string)wall.Element(ns + "ExtendedAttribute").Element(ns + "Value")));
                Assert.Equal("true", (string)tasks[0].Element(ns + "Summary"));
                Assert.Null(tasks[0].Element(ns + "Duration"));
                var blank = tasks[10];
                Assert.Equal(("PT0H0M0S", "0", ""),
                    ((string)blank.Element(ns + "Duration"), (string)blank.Element(ns + "FixedCost"),
                     (string)blank.Element(ns + "ExtendedAttribute").Element(ns + "Value")));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
