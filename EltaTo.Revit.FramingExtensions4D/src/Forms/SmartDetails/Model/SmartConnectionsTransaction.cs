/*
 * Wraps a Revit transaction so that it starts with failure handling options carrying
 * SmartConnectionsFailureProcessor. After a commit, it deletes the duplicate instances that
 * processor collected, in a follow-up commit of the same transaction.
 */
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

using EltaTo.Common.Infrastructure.Common;
using EltaTo.ElementUtils;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;



namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public class SmartConnectionsTransaction : ITransaction
    {
        public FailureHandlingOptions FailOpt { get; set; }
        public Transaction Transaction { get; set; }

        public SmartConnectionsTransaction(Transaction transaction)
        {
            this.Transaction = transaction;
        }
        public void Start()
        {
            if (Transaction != null)
            {
                Transaction.Start(GetFailureHandlingOptions());
            }
        }
        public void Commit()
        {
            // Reset before committing so only ids found during this commit are deleted. The nested
            // Commit resets it again, so the cycle stops once a commit reports no duplicates.
            SmartConnectionsFailureProcessor.DuplicatedElementIdsToDelete = new List<ElementId>();
            TransactionUtilities.Commit(Transaction);
            if (Transaction.IsCommitted() && SmartConnectionsFailureProcessor.DuplicatedElementIdsToDelete.Any())
            {
                Start();
                // Deletion goes through the static DetailSettings.doc document, not through one
                // taken from the transaction.
                DetailSettings.doc.DeleteElement(SmartConnectionsFailureProcessor.DuplicatedElementIdsToDelete);

                Commit();
            }
            SetFailureHandling();
        }

        private void SetFailureHandling()
        {
            FailureHandlingOptions failureHandlingOptions = GetFailureHandlingOptions();
            if (failureHandlingOptions != null)
            {
                Transaction.SetFailureHandlingOptions(failureHandlingOptions);
            }
        }

        /// <summary>
        /// The first call builds the options from the transaction's current options, attaches the
        /// processor, sets clear-after-rollback and caches the result in FailOpt. A FailOpt
        /// assigned from outside is returned unchanged and carries the processor only if the caller
        /// added it.
        /// </summary>
        private FailureHandlingOptions GetFailureHandlingOptions()
        {
            if (FailOpt != null)
            {
                return this.FailOpt;
            }
            if (Transaction != null)
            {
                FailureHandlingOptions failureHandlingOptions = Transaction.GetFailureHandlingOptions();
                failureHandlingOptions.SetFailuresPreprocessor(new SmartConnectionsFailureProcessor());
                failureHandlingOptions.SetClearAfterRollback(true);
                FailOpt = failureHandlingOptions;
                return failureHandlingOptions;
            }
            return null;
        }
    }
}
