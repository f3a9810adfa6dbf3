using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.Utilities
{
    public static class TransactionUtilities
    {
        /// <summary>
        /// Commits the transaction when it is running and hands back its failure handling options,
        /// so the caller can start it again the same way. A null transaction gives null.
        /// </summary>
        public static FailureHandlingOptions Commit(Transaction transaction)
        {
            if (transaction == null)
                return null;
            var failureHandlingOptions = transaction.GetFailureHandlingOptions();
            if (transaction.GetStatus() == TransactionStatus.Started)
                transaction.Commit(failureHandlingOptions);
            return failureHandlingOptions;
        }

        /// <summary>
        /// Starts the transaction and gives it the failure handling options, those handed back by
        /// an earlier commit; null options keep the transaction's own.
        /// </summary>
        public static TransactionStatus Start(this Transaction transaction, FailureHandlingOptions failureHandlingOptions)
        {
            var status = transaction.Start();
            if (failureHandlingOptions != null)
                transaction.SetFailureHandlingOptions(failureHandlingOptions);
            return status;
        }

        public static bool IsCommitted(this Transaction transaction)
        {
            return transaction != null && transaction.GetStatus() == TransactionStatus.Committed;
        }
    }
}
