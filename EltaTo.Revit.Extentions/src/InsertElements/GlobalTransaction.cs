using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.InsertElements
{
    /// <summary>
    /// The transaction a command keeps open while it works. The command sets it at its start; the
    /// code it calls commits the changes made so far and goes on in the same transaction, which is
    /// started again with the command's failure handling options.
    /// </summary>
    public static class GlobalTransaction
    {
        public static Transaction Transaction { get; set; }

        public static FailureHandlingOptions FailOpt { get; set; }

        /// <summary>
        /// When set, the intermediate commits of the framing tools are skipped and the changes
        /// stay in the open transaction until the command commits it.
        /// </summary>
        public static bool OPTIMIZATION_DISABLE_COMMIT;

        /// <summary>
        /// Starts the shared transaction unless it is already running or there is none.
        /// </summary>
        public static void StartTransaction()
        {
            if (Transaction == null || Transaction.GetStatus() == TransactionStatus.Started)
                return;
            if (FailOpt != null)
                Transaction.SetFailureHandlingOptions(FailOpt);
            Transaction.Start();
        }

        /// <summary>
        /// Commits the running shared transaction and leaves it closed, so a transaction group
        /// can be started next.
        /// </summary>
        public static void CommitOnlyTransaction()
        {
            if (Transaction != null && Transaction.GetStatus() == TransactionStatus.Started)
                Transaction.Commit();
        }

        /// <summary>
        /// Commits what was done so far and starts the shared transaction again.
        /// </summary>
        public static void CommitTransaction()
        {
            CommitOnlyTransaction();
            StartTransaction();
        }

        /// <summary>
        /// The intermediate commit of the framing tools: none while OPTIMIZATION_DISABLE_COMMIT is set.
        /// </summary>
        public static void CommitTransactionWallPlus()
        {
            if (!OPTIMIZATION_DISABLE_COMMIT)
                CommitTransaction();
        }
    }
}
