using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using EltaTo.ElementExtentions;

namespace EltaTo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// The parameters behind a grid's columns.
    /// </summary>
    public class ParameterDataManager
    {
        public List<ParameterInfo> Parameters = new List<ParameterInfo>();

        /// <summary>
        /// Gives each column named after a parameter the parameter's caption as tooltip.
        /// </summary>
        public void SetToolTips(ref DataGridView dataGridView)
        {
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                ParameterInfo parameter = Parameters.FirstOrDefault(p => p.Name == column.Name);
                if (parameter == null)
                {
                    continue;
                }
                string caption = string.IsNullOrEmpty(parameter.CaptionKey) ? parameter.Name : Localization.GetString(parameter.CaptionKey);
                column.ToolTipText = caption;
            }
        }
    }
}
