/*
 * Holds six settable strings for one item (a current and a new mark, plus sort and calculated IDs,
 * each with a last value) and adds no logic beyond a text summary.
 */
using System;
using System.Runtime.CompilerServices;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers
{
    public class SortMarkViewItem
    {
        public string CurrentMark 
        { get; set; }
        public string NewMark
        { get; set; }
        public string SortMarkId
        { get; set; }
        public string LastSortMarkId
        { get; set; }
        public string CalculatedSortMarkId
        { get; set; }
        public string LastCalculatedSortMarkId
        { get; set; }
        /// <summary>
        /// The two calculated IDs are labelled "Calculated Index" rather than by property name, and
        /// a null property prints as empty text.
        /// </summary>
        public override string ToString() => $"CurrentMark : {CurrentMark}, New Mark : {NewMark}, Sort Mark Id : {SortMarkId}, Last Sort Mark Id : {LastSortMarkId}, Calculated Index : {CalculatedSortMarkId}, Last Calculated Index : {LastCalculatedSortMarkId}";
        
    }
}
