/*
 * Adds a boolean operation to a persisted rule and appends its enum name to the key from GetUid.
 */
using EltaTo.Common.Filtering.Model;

namespace EltaTo.CommonControls.Filtering.Implementations.Persistance
{
    public class PersistedFilterWithBooleanOperation : PersistedFilter
    {
        #region Properties

        public FilterBooleanOperation BooleanOperation { get; set; }

        #endregion Properties
        #region Methods

        public override string GetUid()
        {
            return base.GetUid() + $"-{BooleanOperation}";
        }

        #endregion Methods
    }
}
