/*
 * Handles selection changes in a grid filled by LoggerByDataTable. It gathers the Revit Elements
 * stored in the element-object column of the selected rows and passes them to
 * ViewUtils.ShowAndSelectElements. A failure on one row is swallowed and only skips that row. Any
 * other failure is swallowed too, so nothing is thrown back into the grid's event.
 */
using EltaTo.ElementExtentions.Common.Selections;
using EltaTo.ElementUtils;


using Autodesk.Revit.DB;

using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DataGridViewUtils = EltaTo.Utilities.DgvUtils;

namespace EltaTo.Revit.Extentions.Common.EventHandlers
{

    public class DataGridViewSelectionChangedEvents
    {
        public static void LoggerDataGrid_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                var dataGrid = sender as DataGridView;
                // Grids without the element-object column are ignored, so the handler can be
                // attached to any DataGridView without effect on unrelated grids.
                if (dataGrid != null && dataGrid.Columns.Contains(LoggerByDataTable.ColumnName_ElementObject))
                {
                    var selectedRows = DataGridViewUtils.GetSelectedRows(dataGrid);

                    if (selectedRows != null && selectedRows.Count > 0)
                    {
                        var elements = new List<Element>();

                        foreach (var row in selectedRows)
                        {
                            try
                            {

                                // A cell holding null or a non-Element value becomes null through
                                // the as cast and is skipped.
                                var element = row.Cells[LoggerByDataTable.ColumnName_ElementObject].Value as Element;

                                if (element != null)
                                {
                                    var ID = element.Id;

                                    elements.Add(element);
                                }
                            }
                            catch 
                            { 
                            }
                        }
                        // The view is changed only when at least one element was found; selecting
                        // rows without elements leaves it as it was.
                        if (elements != null && elements.Count > 0)
                        {
                            ViewUtils.ShowAndSelectElements(elements);
                        }
                    }
                }
            }
            catch 
            { 
            }


        }
    }
}
