// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.SubTransaction, a part of an open transaction; it keeps its status.
namespace Autodesk.Revit.DB
{
    public class SubTransaction : APIObject
    {
        private readonly Document _document;
        private TransactionStatus _status = TransactionStatus.Uninitialized;

        public SubTransaction(Document document)
        {
            _document = document;
        }

        /// <summary>
        /// A repeated Start is accepted here, and the enclosing transaction is not told, so it can
        /// commit while this one stays open; Revit rejects both.
        /// </summary>
        public TransactionStatus Start()
        {
            if (!_document.IsModifiable)
                throw new Exceptions.InvalidOperationException("A sub-transaction needs an open transaction.");
            return _status = TransactionStatus.Started;
        }

        public TransactionStatus Commit() => End(TransactionStatus.Committed);

        public TransactionStatus RollBack() => End(TransactionStatus.RolledBack);

        public TransactionStatus GetStatus() => _status;

        public bool HasStarted() => _status != TransactionStatus.Uninitialized;

        public bool HasEnded() => _status == TransactionStatus.Committed || _status == TransactionStatus.RolledBack;

        public override void Dispose()
        {
            if (_status == TransactionStatus.Started)
                RollBack();
        }

        private TransactionStatus End(TransactionStatus status)
        {
            if (_status != TransactionStatus.Started)
                throw new Exceptions.InvalidOperationException("The sub-transaction has not started.");
            return _status = status;
        }
    }
}
