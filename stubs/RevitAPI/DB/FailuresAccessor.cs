// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FailuresAccessor, the failures of a transaction being committed.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FailuresAccessor : APIObject
    {
        private readonly Document _document;
        private readonly string _transactionName;
        private readonly List<FailureMessageAccessor> _messages;

        public FailuresAccessor(Document document, string transactionName, IEnumerable<FailureMessageAccessor> messages)
        {
            _document = document;
            _transactionName = transactionName;
            _messages = messages?.ToList() ?? new List<FailureMessageAccessor>();
        }

        public Document GetDocument() => _document;

        public string GetTransactionName() => _transactionName;

        public IList<FailureMessageAccessor> GetFailureMessages() => _messages.ToList();

        public IList<FailureMessageAccessor> GetFailureMessages(FailureSeverity severity) => _messages.Where(m => m.GetSeverity() == severity).ToList();

        public FailureSeverity GetSeverity() => _messages.Count == 0 ? FailureSeverity.None : _messages.Max(m => m.GetSeverity());

        public void DeleteWarning(FailureMessageAccessor failure)
        {
            if (failure.GetSeverity() == FailureSeverity.Warning)
                _messages.Remove(failure);
        }

        /// <summary>
        /// This stub only removes the message, unlike Revit, which applies the failure's chosen
        /// resolution to the document.
        /// </summary>
        public void ResolveFailure(FailureMessageAccessor failure) => _messages.Remove(failure);
    }
}
