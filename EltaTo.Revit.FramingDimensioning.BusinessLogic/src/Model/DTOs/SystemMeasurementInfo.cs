using System.Collections.Generic;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    /// <summary>
    /// All measurements of one dimensioning run.
    /// </summary>
    public class SystemMeasurementInfo
    {
        public List<MeasurementInfo> MeasureInfos { get; set; } = new List<MeasurementInfo>();
    }
}
