/*
 * Provides the static helpers that the truss formula manager's formulas call without
 * qualification: not, and, or and Iif for logic, sin, cos and tan that turn invalid results into
 * numbers, abs, rounddown, and tolerance tests built on DoubleUtilities. Apart from the angle
 * fields, nothing here holds state, so the helpers can be called in any order. Each helper is a
 * method, so every argument is evaluated before the call, and an Iif or and call never skips
 * computing an operand.
 */
using System;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing
{
    public class AutoFormulaManagerBase
    {
        #region Funciones

        /// <summary>
        /// Angles in radians, named by their degree value; _90 is π/2 and is the value Is90
        /// compares against.
        /// </summary>
        protected static double _90 = 1.5707963267948966;
        protected static double _45 = 0.7853981633974483;
        protected static double _65 = 1.13446401;
        protected static double _180 = 3.141592653589793;

        public static bool not(bool expression)
        {
            return !expression;
        }

        /// <summary>
        /// Unlike the ?: operator, both left and right are already computed when this runs, so any
        /// work in the branch that is not chosen still happens.
        /// </summary>
        public static double Iif(bool cond, double left, double right)
        {
            return cond ? left : right;
        }

        public static double sin(double argument)
        {
            // Math.Sin returns NaN for NaN or infinite input, and any result that
            // DoubleUtilities.IsValid rejects becomes 0, so formulas keep producing numbers.
            var result = Math.Sin(argument);
            return DoubleUtilities.IsValid(result) ? result : 0;
        }

        public static double cos(double argument)
        {
            var result = Math.Cos(argument);
            // A near-zero cosine is returned as 1. For example, cos(_90) gives 1 instead of about
            // 6e-17, which keeps divisions such as Start_Flange / 2 / cos(Slope) in the truss
            // formulas finite.
            if (!DoubleUtilities.IsValid(result))
                return 0;
            return DoubleUtilities.IsZero(result) ? 1 : result;
        }

        public static double tan(double argument)
        {
            // Math.Tan(_90) returns about 1.6e16 rather than infinity, because π/2 is not exactly
            // representable.
            var result = Math.Tan(argument);
            return DoubleUtilities.IsValid(result) ? result : 0;
        }

        public static double abs(double argument)
        {
            return Math.Abs(argument);
        }

        public static double rounddown(double argument)
        {
            // Floors toward negative infinity, so 2.7 gives 2 and -2.5 gives -3.
            return Math.Floor(argument);
        }

        /// <summary>
        /// There are fixed-arity overloads, two to five operands for or and two to nine for and, so
        /// longer conditions must nest calls.
        /// </summary>
        public static bool or(bool expression1, bool expression2)
        {
            return expression1 || expression2;
        }

        public static bool or(bool expression1, bool expression2, bool expression3)
        {
            return expression1 || expression2 || expression3;
        }

        public static bool or(bool expression1, bool expression2, bool expression3, bool expression4)
        {
            return expression1 || expression2 || expression3 || expression4;
        }

        public static bool or(bool expression1, bool expression2, bool expression3, bool expression4, bool expression5)
        {
            return expression1 || expression2 || expression3 || expression4 || expression5;
        }


        public static bool and(bool expression1, bool expression2)
        {
            return expression1 && expression2;
        }

        public static bool and(bool expression1, bool expression2, bool expression3)
        {
            return expression1 && expression2 && expression3;
        }

        public static bool and(bool expression1, bool expression2, bool expression3, bool expression4)
        {
            return expression1 && expression2 && expression3 && expression4;
        }

        public static bool and(bool expression1, bool expression2, bool expression3, bool expression4, bool expression5)
        {
            return expression1 && expression2 && expression3 && expression4 && expression5;
        }

        public static bool and(bool expression1, bool expression2, bool expression3, bool expression4, bool expression5,
            bool expression6)
        {
            return expression1 && expression2 && expression3 && expression4 && expression5 && expression6;
        }

        public static bool and(bool expression1, bool expression2, bool expression3, bool expression4, bool expression5,
            bool expression6, bool expression7)
        {
            return expression1 && expression2 && expression3 && expression4 && expression5 && expression6 && expression7;
        }

        public static bool and(bool expression1, bool expression2, bool expression3, bool expression4, bool expression5,
            bool expression6, bool expression7, bool expression8)
        {
            return expression1 && expression2 && expression3 && expression4 && expression5 && expression6 &&
                   expression7 && expression8;
        }

        public static bool and(bool expression1, bool expression2, bool expression3, bool expression4, bool expression5,
            bool expression6, bool expression7, bool expression8, bool expression9)
        {
            return expression1 && expression2 && expression3 && expression4 && expression5 && expression6 &&
                   expression7 && expression8 && expression9;
        }

        /// <summary>
        /// Comparisons go through DoubleUtilities, so values that differ only by rounding count as
        /// zero or equal.
        /// </summary>
        public static bool IsZero(double value)
        {
            return DoubleUtilities.IsZero(value);
        }

        public static bool Is90(double value)
        {
            return DoubleUtilities.IsDoublesEqual(value, _90);
        }

        public static bool IsEqual(double value, double otherValue)
        {
            return DoubleUtilities.IsDoublesEqual(value, otherValue);
        }

        #endregion Funciones
    }
}
