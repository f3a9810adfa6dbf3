// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FailureMessageAccessor, one failure of a transaction.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FailureMessageAccessor : APIObject
    {
        private readonly FailureSeverity _severity;
        private readonly string _description;
        private readonly List<ElementId> _failingElementIds;

        public FailureMessageAccessor(FailureSeverity severity, string description, IEnumerable<ElementId> failingElementIds)
        {
            _severity = severity;
            _description = description;
            _failingElementIds = failingElementIds?.ToList() ?? new List<ElementId>();
        }

        /// <summary>The kind of the failure.</summary>
        public FailureDefinitionId FailureDefinitionId { get; set; } = new FailureDefinitionId(System.Guid.Empty);

        public FailureDefinitionId GetFailureDefinitionId() => FailureDefinitionId;

        public FailureSeverity GetSeverity() => _severity;

        public string GetDescriptionText() => _description;

        public ICollection<ElementId> GetFailingElementIds() => _failingElementIds.ToList();

        /// <summary>
        /// This stub decides from the severity alone, unlike Revit, which checks whether the
        /// failure's definition has resolutions.
        /// </summary>
        public bool HasResolutions() => _severity != FailureSeverity.Warning;
    }
}
