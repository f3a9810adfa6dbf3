// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FailureHandlingOptions, how a transaction treats its failures.
namespace Autodesk.Revit.DB
{
    public class FailureHandlingOptions : APIObject
    {
        private IFailuresPreprocessor _preprocessor;
        private bool _clearAfterRollback;
        private bool _forcedModalHandling = true;
        private bool _delayedMiniWarnings;

        /// <summary>
        /// Settings are stored but never read; Revit applies them to transaction failure handling.
        /// </summary>
        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor)
        {
            _preprocessor = preprocessor;
            return this;
        }

        public FailureHandlingOptions SetClearAfterRollback(bool clearAfterRollback)
        {
            _clearAfterRollback = clearAfterRollback;
            return this;
        }
    }
}
