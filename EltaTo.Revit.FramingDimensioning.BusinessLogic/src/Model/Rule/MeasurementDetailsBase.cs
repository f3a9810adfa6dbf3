using System.Collections.Generic;
using System.Linq;
using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using EltaTo.Common.Model;
using EltaTo.WorkshopDrawings.TextNote;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// Settings shared by every measurement direction.
    /// </summary>
    public class MeasurementDetailsBase
    {
        private AddTotalMeasurementMode _addTotalMeasurementsMode = AddTotalMeasurementMode.Unspecified;

        public MeasurementDetailsBase()
        {
            Initialize();
        }

        /// <summary>
        /// Show/hide dimensions in UI.
        /// </summary>
        public bool IsExpandedUI { get; set; } = true;

        /// <summary>
        /// Check if the measurement should be performed at all.
        /// </summary>
        public bool Measure { get; set; }

        /// <summary>
        /// Decides if text notes should be created along dimensions.
        /// </summary>
        public bool CreateTextNotes { get; set; }

        /// <summary>
        /// Defines if the dimension line should be placed at left or right side.
        /// </summary>
        public MeasureSide MeasurementsSide { get; set; }

        /// <summary>
        /// Defines where to place horizontal dimension line relative to baseline.
        /// </summary>
        public VerticalDirection HorizontalDimensionSide { get; set; }

        /// <summary>
        /// Defines where to place vertical dimension line relative to baseline.
        /// </summary>
        public HorizontalDirection VerticalDimensionSide { get; set; }

        /// <summary>
        /// Defines type of the dimension.
        /// </summary>
        public DisplayModel DimensionType { get; set; }

        /// <summary>
        /// The text node will be added next to the dimension string with value retrived from the dimensions
        /// </summary>
        public TextNoteText TextNoteText { get; set; }

        /// <summary>
        /// Unlike DimensionType, no default is set, so this can be null.
        /// </summary>
        public DisplayModel TagType { get; set; }

        /// <summary>
        /// Only valid and used when AddTotalMeasurementsMode != None
        /// </summary>
        public bool OnlyMeasureTwoReferencesClosestToStartEnd { get; set; }

        /// <summary>
        /// used when total measurements are on
        /// </summary>
        public bool DontAddReferencesFromTotalMeasurements { get; set; }

        /// <summary>
        /// Unspecified is worked out on first read from the older
        /// DontAddReferencesFromTotalMeasurements flag: true gives None, false gives FirstAndLast.
        /// The result is then cached, so changing the flag later has no effect.
        /// </summary>
        public AddTotalMeasurementMode AddTotalMeasurementsMode
        {
            get
            {
                if (_addTotalMeasurementsMode == AddTotalMeasurementMode.Unspecified)
                {
                    if (DontAddReferencesFromTotalMeasurements)
                    {
                        _addTotalMeasurementsMode = AddTotalMeasurementMode.None;
                    }
                    else
                    {
                        _addTotalMeasurementsMode = AddTotalMeasurementMode.FirstAndLast;
                    }
                }

                return _addTotalMeasurementsMode;
            }
            set
            {
                _addTotalMeasurementsMode = value;
            }
        }

        public TotalDiagonalDimensionMode TotalDiagonalDimensionMode { get; set; }
        /// <summary>
        /// Comma- or semicolon-separated list of allowed reference plane names; see
        /// GetReferencePlaneAllowedNames.
        /// </summary>
        public string ReferencePlaneNameFilter { get; set; } = "sdim";

        private void Initialize()
        {
            DimensionType = new DisplayModel();
            MeasurementsSide = MeasureSide.Left;
            HorizontalDimensionSide = VerticalDirection.Bottom;
            VerticalDimensionSide = HorizontalDirection.Left;
            TextNoteText = new TextNoteText();
        }

        /// <summary>
        /// Splits the filter on ',' and ';', trims each entry and drops blank ones. For example
        /// "sdim; a,,b" gives [sdim, a, b]. Null or blank input gives an empty list, never null.
        /// </summary>
        public List<string> GetReferencePlaneAllowedNames()
        {
            var result = new List<string>();

            try
            {
                if (!string.IsNullOrWhiteSpace(ReferencePlaneNameFilter))
                {

                    result = ReferencePlaneNameFilter.Split(new[] { ',', ';' }).Select(x => x.Trim()).ToList();
                    result.RemoveAll(string.IsNullOrWhiteSpace);
                }
            }
            catch { }

            return result;
        }
    }
}
