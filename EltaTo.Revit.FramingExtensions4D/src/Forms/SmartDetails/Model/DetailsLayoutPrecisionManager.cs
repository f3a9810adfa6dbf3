/*
 * Snaps a distance to a multiple of a fixed precision step by taking the nearer of the rounded-up
 * and rounded-down multiples. A zero precision leaves distances unchanged.
 */
using System;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public class DetailsLayoutPrecisionManager
    {
        private readonly double _precision;

        public DetailsLayoutPrecisionManager(double precision)
        {
            _precision = precision;
        }
        /// <summary>
        /// Returns the distance unchanged when the precision is zero; otherwise returns one of the
        /// two neighbouring multiples of the precision.
        /// </summary>
        public double Apply(double distance)
        {
            if (!_precision.IsZero())
            {
                // With precision 0.5 and distance 1.3, more is 1.5 and less is 1.0; PickNearest
                // chooses the one nearer to the distance.
                var more = RoundUpToNearest(distance, _precision);
                var less = RoundDownToNearest(distance, _precision);
                distance = DoubleUtilities.PickNearest(more, less, distance);
            }
            return distance;
        }

        public static double RoundUpToNearest(double passednumber, double roundto)
        {
            if (roundto.IsZero())
            {
                return passednumber;
            }
            // Worked example: 1.3 / 0.5 = 2.6, Ceiling gives 3, and 3 * 0.5 = 1.5. A value already
            // on a multiple, such as 1.0, comes back as itself.
            return Math.Ceiling(passednumber / roundto) * roundto;
        }
        public static double RoundDownToNearest(double passednumber, double roundto)
        {
            // Only an exact zero skips the division here, whereas RoundUpToNearest tests with
            // IsZero.
            if (roundto == 0)
            {
                return passednumber;
            }
            // Worked example: 1.3 / 0.5 = 2.6, Floor gives 2, and 2 * 0.5 = 1.0.
            return Math.Floor(passednumber / roundto) * roundto;
        }

    }
}
