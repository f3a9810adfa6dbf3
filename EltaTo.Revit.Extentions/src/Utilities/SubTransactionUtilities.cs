using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.Utilities
{
    /// <summary>
    /// Ends a sub-transaction from a finally block: only a running one is committed or rolled back,
    /// so one that failed to start or has ended already is left alone.
    /// </summary>
    public static class SubTransactionUtilities
    {
        public static void Commit(SubTransaction subTransaction)
        {
            if (subTransaction != null && subTransaction.GetStatus() == TransactionStatus.Started)
                subTransaction.Commit();
        }

        public static void RollBack(SubTransaction subTransaction)
        {
            if (subTransaction != null && subTransaction.GetStatus() == TransactionStatus.Started)
                subTransaction.RollBack();
        }
    }
}
