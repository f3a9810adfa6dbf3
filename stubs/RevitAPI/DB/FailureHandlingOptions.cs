// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FailureHandlingOptions, how a transaction treats its failures.
namespace Autodesk.Revit.DB
{
    public class FailureHandlingOptions : APIObject
    {
        private IFailuresPreprocessor _preprocessor;
        private bool _clearAfterRollback;
        private bool _forcedModalHandling = true;
        private bool _delayedMiniWarnings;

        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor)
        {
            _preprocessor = preprocessor;
            return this;
        }

        public IFailuresPreprocessor GetFailuresPreprocessor() => _preprocessor;

        public FailureHandlingOptions SetClearAfterRollback(bool clearAfterRollback)
        {
            _clearAfterRollback = clearAfterRollback;
            return this;
        }

        public bool GetClearAfterRollback() => _clearAfterRollback;

        public FailureHandlingOptions SetForcedModalHandling(bool forcedModal)
        {
            _forcedModalHandling = forcedModal;
            return this;
        }

        public bool GetForcedModalHandling() => _forcedModalHandling;

        public FailureHandlingOptions SetDelayedMiniWarnings(bool delayedMiniWarnings)
        {
            _delayedMiniWarnings = delayedMiniWarnings;
            return this;
        }

        public bool GetDelayedMiniWarnings() => _delayedMiniWarnings;
    }
}
