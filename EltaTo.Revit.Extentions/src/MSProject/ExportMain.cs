/*
 * Checks that the table has every required column, builds the project with MSProjectCreator
 * (Create must run before WriteToXML), and saves it as XML in the temp folder. It then tries to
 * open that file in WinProj.exe, or shows it in Explorer if that fails.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;

using Autodesk.Revit.DB;

using EltaTo.Revit.Extentions;

namespace EltaTo.Revit.Extentions.MSProject
{
    public class ExportMain
    {
        public void ExportToMSProject(DataTable dt)
        {
            string[] requiredColumns = { "Level", "Category", "Family", "Mark", "Type", "Duration", "Cost", "BID_Phase" };
            foreach (string col in requiredColumns)
            {
                // The first missing column stops the export, so nothing is written.
                if (!dt.Columns.Contains(col))
                {
                    MessageBox.Show("Please make sure that Level, Category, Family, Mark, Type, Duration, Cost, BID_Phase are selected in grouping");
                    return;
                }
                
            }
            
            string[] pQueryResult = new string[] { "Level", "Category", "Family", "Mark+Type" };
            MSProjectCreator pro = new MSProjectCreator(dt, pQueryResult);
            pro.Create();
            // The GUID name gives each export its own file.
            string sPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".xml");
            pro.WriteToXML(sPath);

            try
            {
                // The quotes keep a temp path with spaces as one argument.
                Process.Start("WinProj.exe", "\"" + sPath + "\"");
            }
            catch (Exception)
            {
                // Any launch failure lands here.
                Process.Start("explorer.exe", "/select, " + sPath);
            }
        }
    }
}
