// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.TransactionGroup, transactions gathered under one name; it keeps its status.
namespace Autodesk.Revit.DB
{
    public class TransactionGroup : APIObject
    {
        private readonly Document _document;
        private string _name;
        private TransactionStatus _status = TransactionStatus.Uninitialized;

        public TransactionGroup(Document document)
            : this(document, string.Empty)
        {
        }

        public TransactionGroup(Document document, string name)
        {
            _document = document;
            _name = name;
        }

        public TransactionStatus Start()
        {
            if (_status == TransactionStatus.Started)
                throw new Exceptions.InvalidOperationException("The group has already started.");
            if (_document.OpenTransactions > 0)
                throw new Exceptions.InvalidOperationException("A group cannot start inside an open transaction.");
            _document.OpenTransactionGroups++;
            return _status = TransactionStatus.Started;
        }

        public TransactionStatus Start(string transactionName)
        {
            _name = transactionName;
            return Start();
        }

        /// <summary>
        /// Assimilate and Commit end the same way here; Revit's Assimilate merges the group's
        /// transactions into one undo entry, and this stub keeps no undo history.
        /// </summary>
        public TransactionStatus Assimilate() => End(TransactionStatus.Committed);

        public TransactionStatus Commit() => End(TransactionStatus.Committed);

        public TransactionStatus RollBack() => End(TransactionStatus.RolledBack);

        public TransactionStatus GetStatus() => _status;

        public bool HasStarted() => _status != TransactionStatus.Uninitialized;

        public bool HasEnded() => _status == TransactionStatus.Committed || _status == TransactionStatus.RolledBack;

        public string GetName() => _name;

        public void SetName(string name) => _name = name;

        public override void Dispose()
        {
            if (_status == TransactionStatus.Started)
                RollBack();
        }

        private TransactionStatus End(TransactionStatus status)
        {
            if (_status != TransactionStatus.Started)
                throw new Exceptions.InvalidOperationException("The group has not started.");
            if (_document.OpenTransactions > 0)
                throw new Exceptions.InvalidOperationException("A transaction inside the group is still open.");
            _document.OpenTransactionGroups--;
            return _status = status;
        }
    }
}
