// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Transaction, a named change of a document; it keeps its
// status. Only one transaction is open on a document at a time, as in the host.
namespace Autodesk.Revit.DB
{
    public class Transaction : APIObject
    {
        private readonly Document _document;
        private string _name;
        private TransactionStatus _status = TransactionStatus.Uninitialized;
        private FailureHandlingOptions _failureHandlingOptions = new FailureHandlingOptions();

        public Transaction(Document document)
            : this(document, string.Empty)
        {
        }

        public Transaction(Document document, string name)
        {
            _document = document;
            _name = name;
        }

        public TransactionStatus Start()
        {
            if (string.IsNullOrEmpty(_name))
                throw new Exceptions.InvalidOperationException("A transaction must have a name to start.");
            if (_status == TransactionStatus.Started)
                throw new Exceptions.InvalidOperationException("The transaction has already started.");
            if (_document.OpenTransactions > 0)
                throw new Exceptions.InvalidOperationException("Another transaction is open on the document.");
            _document.OpenTransactions++;
            return _status = TransactionStatus.Started;
        }

        public TransactionStatus Start(string transactionName)
        {
            _name = transactionName;
            return Start();
        }

        public TransactionStatus Commit() => Commit(_failureHandlingOptions);

        /// <summary>
        /// The options are ignored and no failures are checked, so Commit always ends Committed;
        /// Revit can end with another status when failures arise.
        /// </summary>
        public TransactionStatus Commit(FailureHandlingOptions options)
        {
            End();
            _document.IsModified = true;
            return _status = TransactionStatus.Committed;
        }

        public TransactionStatus RollBack() => RollBack(_failureHandlingOptions);

        /// <summary>
        /// Nothing changed since Start is undone here, while Revit reverts the document.
        /// </summary>
        public TransactionStatus RollBack(FailureHandlingOptions options)
        {
            End();
            return _status = TransactionStatus.RolledBack;
        }

        public TransactionStatus GetStatus() => _status;

        public bool HasStarted() => _status != TransactionStatus.Uninitialized;

        public bool HasEnded() => _status == TransactionStatus.Committed || _status == TransactionStatus.RolledBack;

        public string GetName() => _name;

        public void SetName(string name) => _name = name;

        public FailureHandlingOptions GetFailureHandlingOptions() => _failureHandlingOptions;

        public void SetFailureHandlingOptions(FailureHandlingOptions options) => _failureHandlingOptions = options;

        public bool IsValidObject => true;

        public override void Dispose()
        {
            if (_status == TransactionStatus.Started)
                RollBack();
        }

        private void End()
        {
            if (_status != TransactionStatus.Started)
                throw new Exceptions.InvalidOperationException("The transaction has not started.");
            _document.OpenTransactions--;
        }
    }
}
