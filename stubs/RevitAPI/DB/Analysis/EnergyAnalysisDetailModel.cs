// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Analysis.EnergyAnalysisDetailModel.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Analysis
{
    public class EnergyAnalysisDetailModel : Element
    {
        public EnergyAnalysisDetailModel(Document document)
            : base(document)
        {
        }
    }
}
