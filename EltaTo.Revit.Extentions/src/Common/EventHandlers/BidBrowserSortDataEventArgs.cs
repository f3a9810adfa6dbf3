/*
 * Event data holding two DataTables, a list of field names and a map from DataRow to DataRow. All
 * are public mutable fields holding the references passed to the constructor, so handlers that
 * change them change the caller's objects.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace EltaTo.Revit.Extentions.Common.EventHandlers
{

    public class BidBrowserSortDataEventArgs : EventArgs
    {
        public DataTable Main;

        public DataTable Temporary;

        public List<string> Fields;

        public Dictionary<DataRow, DataRow> NewOldRows;

        public BidBrowserSortDataEventArgs(DataTable main, DataTable temporary, List<string> fields, Dictionary<DataRow, DataRow> newOldRows)
        {
            this.Main = main;
            this.Temporary = temporary;
            this.Fields = fields;
            this.NewOldRows = newOldRows;
        }
    }
}
