/*
 * Turns a DataTable into the object model of a project XML file and writes it out. Create must run
 * before WriteToXML. Create clears the task list, lets AddTasks recurse through the grouping
 * levels to build tasks depth-first, and stores the tasks with the phase field declaration in
 * _project. WriteToXML then serializes that object to the given path, replacing any file already
 * there. GetKey and GetNumber read cell values independently of the current culture.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace EltaTo.Revit.Extentions.MSProject
{
    /// <summary>
    /// Builds an MS Project task outline from a bid data table: one summary task for each value of
    /// every grouping column but the last, one work task for each value of the last. A grouping
    /// entry "A+B" joins the values of columns A and B. Work tasks carry the summed Duration (in
    /// working days) and Cost of their rows, and their BID_Phase values in the Text1 column.
    /// </summary>
    public class MSProjectCreator
    {
        /// <summary>
        /// The task attributes written in AddTasks use this same ID, which ties them to the
        /// declaration made in Create.
        /// </summary>
        private const string PhaseFieldID = "188743731";
        private const string PhaseFieldName = "Text1";
        private const string PhaseColumn = "BID_Phase";
        private const string DurationColumn = "Duration";
        private const string CostColumn = "Cost";
        /// <summary>
        /// The table counts durations in days, and the XML duration is written in hours at this
        /// rate.
        /// </summary>
        private const double HoursPerDay = 8;

        private readonly DataTable _table;
        private readonly string[] _grouping;
        private readonly List<ProjectTaskNode> _tasks = new List<ProjectTaskNode>();
        private Project _project;

        public MSProjectCreator(DataTable table, string[] grouping)
        {
            _table = table;
            _grouping = grouping;
        }

        public void Create()
        {
            _tasks.Clear();
            // Needs at least one grouping entry. Every column it names, plus Duration, Cost and
            // BID_Phase, must exist in the table.
            AddTasks(_table.Rows.Cast<DataRow>().ToList(), 0, "");

            _project = new Project();
            _project.StartDate = DateTime.Today;
            _project.StartDateSpecified = true;
            _project.ExtendedAttributes = new[]
            {
                new ProjectExtendedAttribute { FieldID = PhaseFieldID, FieldName = PhaseFieldName, Alias = PhaseColumn }
            };
            _project.Tasks = _tasks.ToArray();
        }

        public void WriteToXML(string path)
        {
            using (StreamWriter writer = new StreamWriter(path))
            {
                new XmlSerializer(typeof(Project)).Serialize(writer, _project);
            }
        }

        private void AddTasks(List<DataRow> rows, int level, string parentOutline)
        {
            int number = 0;
            // GroupBy keeps groups in the order they first appear, so tasks follow the table's row
            // order.
            foreach (var group in rows.GroupBy(row => GetKey(row, _grouping[level])))
            {
                number++;
                ProjectTaskNode task = new ProjectTaskNode();
                // UIDs run in creation order, depth-first. With two parents of two children each,
                // the first parent gets 1, its children get 2 and 3, and the second parent gets 4.
                task.UID = (_tasks.Count + 1).ToString(CultureInfo.InvariantCulture);
                task.ID = task.UID;
                task.Name = group.Key;
                // For example, the second child of outline 1 gets outline number 1.2 and outline
                // level 2.
                task.OutlineNumber = parentOutline + number.ToString(CultureInfo.InvariantCulture);
                task.OutlineLevel = (level + 1).ToString(CultureInfo.InvariantCulture);
                _tasks.Add(task);

                // Every level but the last becomes a summary task, with no duration or cost of its
                // own.
                if (level < _grouping.Length - 1)
                {
                    task.Summary = true;
                    AddTasks(group.ToList(), level + 1, task.OutlineNumber + ".");
                }
                else
                {
                    double days = group.Sum(row => GetNumber(row[DurationColumn]));
                    // For example, rows with Duration 1.5 and 2 give 3.5 days, which is written as
                    // PT28H0M0S.
                    task.Duration = "PT" + (days * HoursPerDay).ToString(CultureInfo.InvariantCulture) + "H0M0S";
                    task.FixedCost = (float)group.Sum(row => GetNumber(row[CostColumn]));
                    // Collects the distinct non-blank phases in the order first seen, so the
                    // result reads like "A, B".
                    string phase = string.Join(", ", group.Select(row => Convert.ToString(row[PhaseColumn], CultureInfo.InvariantCulture))
                        .Where(value => !string.IsNullOrWhiteSpace(value)).Distinct());
                    task.ExtendedAttribute = new[] { new ProjectTaskNodeExtendedAttribute { FieldID = PhaseFieldID, Value = phase } };
                }
            }
        }

        private static string GetKey(DataRow row, string grouping)
        {
            // For "Level+Mark" with the value L1 and an empty Mark, the key is just L1. Rows where
            // every named value is empty group together under an empty name.
            return string.Join(" ", grouping.Split('+').Select(column => Convert.ToString(row[column], CultureInfo.InvariantCulture))
                .Where(value => !string.IsNullOrEmpty(value)));
        }

        private static double GetNumber(object value)
        {
            if (value is null || value is DBNull) { return 0; }
            double result;
            // Null, DBNull and text that does not parse in invariant culture all count as 0. Float
            // style allows no thousands separator, so "1,5" also gives 0.
            return double.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0;
        }
    }
}
