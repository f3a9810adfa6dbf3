/*
 * Picks the cripple stud placement strategy that matches the stud manager's spacing type. Each
 * strategy reads the manager's spacing, stud count and DistributeBySpacing flag in its
 * constructor, so Create should run after those settings are final. For FromStart and FromEnd, a
 * non-zero StartOffset switches to the offset variant. A zero offset and a set offset therefore
 * give different layouts under the same spacing type.
 */
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple
{
    public class CriplePlacemendDataCalculationStrategyFactory
    {
        private readonly CrippleStudManager _crippleStudManager;

        public CriplePlacemendDataCalculationStrategyFactory(CrippleStudManager crippleStudManager)
        {
            _crippleStudManager = crippleStudManager;
        }

        /// <summary>
        /// Every strategy is built with the manager alone, so those that offer an isBottom option
        /// use TopCrippleStudSpacing.
        /// </summary>
        public PlacementDataCalculationStrategies.ICalculateCrippleData Create()
        {
            switch (_crippleStudManager.SpacingType)
            {
                case CrippleSpacingType.Centered:
                    return new PlacementDataCalculationStrategies.CenteredStrategy(_crippleStudManager);
                case CrippleSpacingType.FromStart:
                    // When DoubleUtilities.IsZero accepts StartOffset, the plain layout is used,
                    // which begins one spacing from the start.
                    if (!DoubleUtilities.IsZero(_crippleStudManager.StartOffset))
                    {
                        return new PlacementDataCalculationStrategies.OffsetFromStartStrategy(_crippleStudManager);
                    }
                    else
                    {
                        return new PlacementDataCalculationStrategies.FromStartStrategy(_crippleStudManager);
                    }

                case CrippleSpacingType.FromEnd:
                    if (!DoubleUtilities.IsZero(_crippleStudManager.StartOffset))
                    {
                        return new PlacementDataCalculationStrategies.OffsetFromEndStartegy(_crippleStudManager);
                    }
                    else
                    {
                        return new PlacementDataCalculationStrategies.FromEndStartegy(_crippleStudManager);
                    }

                case CrippleSpacingType.OffsetFromStart:
                    return new PlacementDataCalculationStrategies.OffsetFromStartStrategy(_crippleStudManager);
                case CrippleSpacingType.MaxSpacing:
                    return new PlacementDataCalculationStrategies.MaxSpacingStrategy(_crippleStudManager);
                case CrippleSpacingType.CenteredMaxSpacing:
                    return new PlacementDataCalculationStrategies.CenteredMaxSpacingStrategy(_crippleStudManager);
                case CrippleSpacingType.CenteredCripple:
                    return new PlacementDataCalculationStrategies.CenteredCrippleStrategy(_crippleStudManager);

                // Unlisted spacing types get the same centered layout as Centered.
                default:
                    return new PlacementDataCalculationStrategies.CenteredStrategy(_crippleStudManager);
            }
        }
    }
}
