using System.Collections.Generic;
using EltaTo.Revit.Extentions.Common.Controls.Modify2.Controllers;

namespace EltaTo.Revit.Extentions.Common.Controls.Modify3.Classes
{
    /// <summary>
    /// Grouping fields of the openings tree that group the rows but get no column in the grid.
    /// </summary>
    public class OpeningsTreeViewInvisbleGroupingFields : ITreeViewInvisbleGroupingFields
    {
        public List<string> InvisibleGroupingFields { get; set; } = new List<string>();
    }
}
