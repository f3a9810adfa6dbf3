/*
 * Revit failure preprocessor that deletes every warning whose failure definition GUID matches one
 * fixed GUID, then lets the transaction continue. Other warnings and errors are left in place for
 * Revit's normal handling.
 */
using Autodesk.Revit.DB;

using System;
using System.Collections.Generic;

namespace EltaTo.Revit.Extentions.Common.FailuresPreprocessors
{

    public class PipeFailuresPreprocessor : IFailuresPreprocessor
    {

        public FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor)
        {
            var types = new List<FailureResolutionType>();
            var messages = new List<FailureMessageAccessor>();

            var failureMessages = failuresAccessor.GetFailureMessages();
            string transName = failuresAccessor.GetTransactionName();

            Guid guid = new Guid("8dcf6863-6c69-44f5-bfdb-120e8d7b3833");

            foreach (var item in failureMessages)
            {
                // Only the GUID of the failure definition is compared; severity and message text
                // play no part.
                if (item.GetFailureDefinitionId().Guid == guid)
                {
                    failuresAccessor.DeleteWarning(item);
                }
            }

            return FailureProcessingResult.Continue;
        }
    }
}
