/*
 * Failure preprocessor that clears every failure message of a transaction so it can commit. It
 * collects surplus duplicate instances into a static list that SmartConnectionsTransaction reads
 * after the commit in order to delete them.
 */
using Autodesk.Revit.DB;

using System;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public class SmartConnectionsFailureProcessor : IFailuresPreprocessor
    {
        /// <summary>
        /// Shared by all instances and only appended to here; SmartConnectionsTransaction.Commit
        /// resets it before each commit.
        /// </summary>
        public static List<ElementId> DuplicatedElementIdsToDelete = new List<ElementId>();

        public FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor)
        {
            String transactionName = failuresAccessor.GetTransactionName();

            IList<FailureMessageAccessor> failureMessages = failuresAccessor.GetFailureMessages();
            if (failureMessages.Count == 0)
            {
                return FailureProcessingResult.Continue;
            }
            foreach (FailureMessageAccessor fma in failureMessages)
            {
                fma.GetFailureDefinitionId();

                if (fma.GetFailureDefinitionId() == BuiltInFailures.OverlapFailures.DuplicateInstances)
                {
                    ICollection<ElementId> duplicatedElementIds = fma.GetFailingElementIds();
                    // Keeps the first failing element and queues the rest in the collection's
                    // order; for example, failing ids A, B and C queue B and C.
                    DuplicatedElementIdsToDelete.AddRange(duplicatedElementIds.Skip(1));
                }
                try
                {
                    // Each message is deleted as a warning, or resolved when deleting throws, so
                    // the commit can proceed.
                    failuresAccessor.DeleteWarning(fma);
                }
                catch
                {
                    // Else try to resolve it
                    failuresAccessor.ResolveFailure(fma);
                }



            }
            return FailureProcessingResult.ProceedWithCommit;
        }
    }
}
