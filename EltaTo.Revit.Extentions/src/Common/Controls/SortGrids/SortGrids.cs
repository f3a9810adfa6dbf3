/*
 * Sorts and renumbers grids through a dialog. Sort collects the grids and records each one's
 * extents and curve type in a DataTable, then classifies it as vertical, horizontal, diagonal or
 * arc. It shows FormSortGrids with that data. If the dialog asks for marking, Sort switches the
 * GridUpdater auto-sort trigger on or off to match the dialog, unless hideTriger is set. It then
 * applies the new names with UpdateDocument, in two passes so that names can be swapped between
 * grids.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Autodesk.Revit.DB.Architecture;
using static EltaTo.Geometry.CurveUtils;
using EltaTo.ElementUtils;
using EltaTo.Utilities;
using EltaTo.Utilities.Extensions;
using Autodesk.Revit.UI;
using EltaTo.Revit.Extentions.Utilities;

namespace EltaTo.Revit.Extentions.Common.Controls.SortGrids
{
    public class SortGrids
    {
        /// <summary>
        /// Returns true on the first grid found. It returns false as soon as an element belongs to
        /// a document other than the active one or has no category, even if a later element is a
        /// grid. An empty list gives false.
        /// </summary>
        public static bool SetSetSortGridsMenu(List<Autodesk.Revit.DB.Element> elements, UIApplication uiApp)
        {
            foreach (Autodesk.Revit.DB.Element elem in elements)
            {
                if (!DocumentUtils.IsActiveUIDocument(uiApp, elem.Document)) return false;

                if (elem.Category == null) return false;


                if (elem.Category.Id.IntOrLong() == (int)Autodesk.Revit.DB.BuiltInCategory.OST_Grids)
                {
                    return true;
                }
            }
            return false;
        }

        public static void Sort(Autodesk.Revit.DB.Document doc, bool hideTriger, string caption = null, List<Autodesk.Revit.DB.Element> grids = null)
        {
            // With no list supplied, every grid in the document is processed.
            if (grids == null) grids = CollectorUtils.GetElementsOfCategoryClass(doc, typeof(Autodesk.Revit.DB.Grid));
            if (grids != null && grids.Count > 0)
            {
                // X0/X1 and Y0/Y1 hold the smaller and larger coordinate on each axis, not the
                // curve's start and end points.
                DataTable dtGridData = new DataTable("dtGridData");
                dtGridData.Columns.Add("Id", typeof(int));
                dtGridData.Columns.Add("NewName", typeof(string));
                dtGridData.Columns.Add("Name", typeof(string));
                dtGridData.Columns.Add("X0", typeof(double));
                dtGridData.Columns.Add("Y0", typeof(double));
                dtGridData.Columns.Add("X1", typeof(double));
                dtGridData.Columns.Add("Y1", typeof(double));
                dtGridData.Columns.Add("CurveType", typeof(string));
                dtGridData.Columns.Add("Orientation", typeof(string));

                DataSet dtCollection = new DataSet("dsData");
                dtCollection.Tables.Add(dtGridData);

                foreach (Autodesk.Revit.DB.Grid grid in grids)
                {
                    Autodesk.Revit.DB.Curve curve = grid.Curve;
                    DataRow dRow = dtGridData.NewRow();
                    // Curves that are neither Line nor Arc leave CurveType unset, so they get no
                    // Orientation below.
                    if (curve is Autodesk.Revit.DB.Line) { dRow["CurveType"] = "Line"; }
                    else if (curve is Autodesk.Revit.DB.Arc) { dRow["CurveType"] = "Arc"; }

                    dRow["Id"] = grid.Id.IntOrLong();
                    dRow["Name"] = grid.Name;
                    // Endpoints are ordered per axis; for example, endpoints (10,5) and (2,5) give
                    // X0=2, X1=10, Y0=Y1=5. Cyclic curves instead store the arc centre as both
                    // points.
                    if (!curve.IsCyclic)
                    {
                            double a = EltaTo.Geometry.CurveUtils.GetEndPoint(curve, 0).X;
                            double b = EltaTo.Geometry.CurveUtils.GetEndPoint(curve, 1).X;
                            if (a<b)
                            {
                                dRow["X0"] =a;
                                dRow["X1"] = b;
                            }
                            else
                            {
                                dRow["X0"] =b;
                                dRow["X1"] =a;
                            }
                            a = EltaTo.Geometry.CurveUtils.GetEndPoint(curve, 0).Y;
                            b = EltaTo.Geometry.CurveUtils.GetEndPoint(curve, 1).Y;
                            if (a < b)
                            {
                                dRow["Y0"] = a;
                                dRow["Y1"] = b;
                            }
                            else
                            {
                                dRow["Y0"] = b;
                                dRow["Y1"] = a;
                            }
                    }
                    else
                    {
                        Autodesk.Revit.DB.Arc arc = curve as Autodesk.Revit.DB.Arc;
                        dRow["X0"] = arc.Center.X;
                        dRow["X1"] = arc.Center.X;
                        dRow["Y0"] = arc.Center.Y;
                        dRow["Y1"] = arc.Center.Y;
                    }
                    dtGridData.Rows.Add(dRow);
                }
                if (dtGridData.Rows.Count == 0) return;
                foreach (DataRow row in dtGridData.Rows)
                {
                    if (row["CurveType"].ToString() == "Line")
                    {

                        // Tolerance is 0.001 in Revit's internal length units. Vertical is tested
                        // first, so a row with X0=2 and X1=2.0005 is Vertical whatever its Y span.
                        if (Math.Abs((double)row["X0"] - (double)row["X1"]) < 0.001)
                        { row["Orientation"] = "Vertical"; }
                        else if (Math.Abs((double)row["Y0"] - (double)row["Y1"]) < 0.001)
                        { row["Orientation"] = "Horizontal"; }
                        else
                        { row["Orientation"] = "Diagonal"; }
                    }
                    else if (row["CurveType"].ToString() == "Arc")
                    { row["Orientation"] = "Arc"; }
                }
                // The progress window is closed before the modal dialog opens.
                FormProgressThread.Finish();
                FormSortGrids fSortGrids = new FormSortGrids(dtCollection);
                if (!string.IsNullOrEmpty(caption)) fSortGrids.Caption = caption;
                // When hideTriger is set, the auto-sort checkbox is cleared and hidden, and the
                // updater registration below is skipped.
                if (hideTriger)
                {
                    fSortGrids.checkBoxAutoSortGrids.Checked = false;
                    fSortGrids.checkBoxAutoSortGrids.Visible = false;
                    fSortGrids.HideTriger = hideTriger;
                }
                fSortGrids.ShowDialog();
                if (fSortGrids.MarkNeed)
                {
                    if (!hideTriger)
                    {
                        // The dialog's choice decides whether grid changes re-run sorting
                        // automatically through GridUpdater.
                        if (fSortGrids.triggerEnabled)
                        {
                            GridUpdater.RegisterUpdater(doc.Application.ActiveAddInId);
                        }
                        else
                        {
                            GridUpdater.UnregisterUpdater(doc.Application.ActiveAddInId);
                        }
                    }
                    ProgressUtilities.Show(Ac.Mui.Localization.GetString("messageSortingGrids"));
                    // Names are taken from the form's table, which holds the user's edits, not
                    // from the local dtGridData.
                    UpdateDocument(doc, fSortGrids.dtGridData);
                    ProgressBar.Progress.Hide();
                }
            }
        }
        /// <summary>
        /// Renames happen in two passes. Pass one gives each grid with a NewName that name plus one
        /// or more quote marks, which frees every old name. Pass two then sets the final names.
        /// Example: swapping "1" and "2" first gives "2'" and "1'", then "2" and "1", so neither
        /// rename meets a name still in use.
        /// </summary>
        private static void UpdateDocument(Autodesk.Revit.DB.Document doc, DataTable dtGridData)
        {
            // Commits pending edits; any rows marked deleted are removed, so the loops below do
            // not read them.
            dtGridData.AcceptChanges();
            foreach (DataRow row in dtGridData.Rows)
            {
                // Rows without a NewName keep their current grid name in both passes.
                if ((row["NewName"] != DBNull.Value))
                {

                    Autodesk.Revit.DB.ElementId elementId = ElementIdWrapper.Create(Convert.ToInt32(row["id"]));
                    Autodesk.Revit.DB.Grid grid = CollectorUtils.GetElement(doc, elementId) as Autodesk.Revit.DB.Grid;

                    bool marking = true;
                    string markStampCodeAdd = "'";
                    // Appends one more quote mark after each failed attempt until the temporary
                    // name is free, for example "A'" and then "A''". The loop has no upper limit,
                    // but it stops when a failure is not caused by another grid using that name.
                    while (marking)
                    {
                        try
                        {
                            grid.Name = row["NewName"].ToString() + markStampCodeAdd;
                            marking = false;
                        }
                        catch (Exception ex)
                        {
                            string triedName = row["NewName"].ToString() + markStampCodeAdd;
                            bool nameTaken = false;
                            foreach (Autodesk.Revit.DB.Element other in CollectorUtils.GetElementsOfCategoryClass(doc, typeof(Autodesk.Revit.DB.Grid)))
                            {
                                // Names are compared without regard to case, and the grid being
                                // renamed is excluded.
                                if (!other.Id.Equals(grid.Id) && string.Equals(other.Name, triedName, StringComparison.OrdinalIgnoreCase)) nameTaken = true;
                            }
                            if (nameTaken) markStampCodeAdd = markStampCodeAdd + "'";
                            else marking = false;
                        }
                    }
                }
            }

            // In pass two, a failed rename leaves that grid with its temporary quoted name. Only
            // the first failure shows a warning, and later failures are silent.
            bool warningShown = false;
            foreach (DataRow row in dtGridData.Rows)
            {
                if ((row["NewName"] != DBNull.Value))
                {
                    Autodesk.Revit.DB.ElementId elementId = ElementIdWrapper.Create(Convert.ToInt32(row["id"]));
                    Autodesk.Revit.DB.Grid grid = CollectorUtils.GetElement(doc, elementId) as Autodesk.Revit.DB.Grid;
                    try
                    {
                        grid.Name = row["NewName"].ToString();
                    }
                    catch (Exception ex)
                    {
                        if (!warningShown)
                        {
                            string errors = Ac.Mui.Localization.GetString("messageUnableChangeGridNames");
                            string reason = Ac.Mui.Localization.GetString("messageNamesUseOtherGrids");
                            string solution = Ac.Mui.Localization.GetString("messagePseudoMarks");
                            string caption = Ac.Mui.Localization.GetString("messageBoxCaptionMessage");

                            MessageBoxUtilities.ShowMessage1(errors + "\r\n" + reason + "\r\n" + solution, MessageBoxIcon.Warning, true, false);

                            warningShown = true;
                        }
                    }
                }
            }
        }
    }
}
