using System.Collections.Generic;
using EltaTo.CommonControls.UI.ReportViews;

namespace EltaTo.CommonControls.UI.ReportService
{
    /// <summary>
    /// The dictionary carries string parameters for the export alongside the report items.
    /// </summary>
    public interface IReportService
    {
        /// <summary>
        /// Export Data with given the exportdataservice window.
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="exportMessages"></param>
        void ShowExportReportView(List<SimpleReportItemViewModel> exportMessages, Dictionary<string, string> parameters);
    }
}
