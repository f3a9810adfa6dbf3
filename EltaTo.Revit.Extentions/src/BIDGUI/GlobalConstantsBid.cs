using System.Collections.Generic;
using System.Linq;
using EltaTo.Revit.Extentions.BIDGUI.BidDataTableBuilder;

namespace EltaTo.Revit.Extentions.BIDGUI
{
    public static class GlobalConstantsBid
    {
        /// <summary>
        /// Names of the bid grouping columns: their values come from the element's info, not from
        /// a parameter of that name.
        /// </summary>
        public static readonly List<string> BidGroupingParameters =
            BidDataBidGroupingConstants.GetBidGroupingParameterInfos(true).Select(x => x.Name).ToList();
    }
}
