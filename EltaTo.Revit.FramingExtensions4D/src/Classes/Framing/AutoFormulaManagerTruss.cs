/*
 * Computes the truss end adjustments Sh_Start and Sh_End, Lengthen_Start and Lengthen_End, and
 * B_Start and B_End, with each end mirroring the other. FillPlate must run first. It fills the
 * base values, reads the truss parameters from the element, falls back to geometry for a zero
 * b_True or d_True, and derives the extension and cut offsets from the flanges and tf. The
 * formulas combine these fields with inherited ones such as Slope, Left, Right and
 * Butt_Connection.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing
{
    public class AutoFormulaManagerTruss : AutoFormulaManager
    {
        public AutoFormulaManagerTruss() : base() {}

        #region Parameters

        protected bool Cut_Start;
        protected bool Cut_End;
        protected bool End_Connection;

        protected double d_True;
        protected double b_True;
        protected double Cut_Angle_ST;
        protected double Cut_Angle_ET;

        #endregion Parameters

        #region Funciones Sh_Start i Sh_End

        /// <summary>
        /// Returns 0 for a zero Start_Flange, but CalculateAdd_Sh_Start still runs first. Otherwise
        /// a width term times tan(|Slope_Angle_Start|) is added to EleButo_Start. For example,
        /// b_True 0.4, Side_Offset 0, no Butt_Connection and Slope_Angle_Start _45 give about -0.2
        /// + EleButo_Start.
        /// </summary>
        public override double Sh_Start()
        {
            //EleButo_Start
            var EleButo_Start = CalculateAdd_Sh_Start();
            return Iif(DoubleUtilities.IsDoublesEqual(Start_Flange, 0), 0,
                (Iif(and(Left, DoubleUtilities.IsDoublesEqual(Slope, Slope_Angle_Start)), 1 * (b_True / 2 + Iif(Slope > 0, 1, 1) * Side_Offset),
                     Iif(not(Butt_Connection), -1, 1) * b_True / 2 +
                     Iif(Slope_Angle_Start > 0, FM() * 1, FM() * -1) * Side_Offset) * tan(abs(Slope_Angle_Start)) + 1 * EleButo_Start));
        }

        /// <summary>
        /// Mirrors Sh_Start, except that FM() takes the opposite sign, so a positive angle shifts
        /// Side_Offset the other way at this end.
        /// </summary>
        public override double Sh_End()
        {
            //EleButo_End
            var EleButo_End = CalculateAdd_Sh_End();
            return Iif(DoubleUtilities.IsDoublesEqual(End_Flange, 0), 0,
                (Iif(and(Right, DoubleUtilities.IsDoublesEqual(Slope, Slope_Angle_End)), 1 * (b_True / 2 + Iif(Slope > 0, 1, 1) * Side_Offset),
                     Iif(not(Butt_Connection), -1, 1) * b_True / 2 +
                     Iif(Slope_Angle_End > 0, FM() * -1, FM() * 1) * Side_Offset) * tan(abs(Slope_Angle_End)) + 1 * EleButo_End));
        }

        #endregion Funciones Sh_Start i Sh_End

        #region Funciones Ee_Start i Ee_End

        /// <summary>
        /// Zero for a cut Left start without End_Connection. The eleButoStart value is added in
        /// every other case. For example, with no TopAndBottomPlate and a flat Slope (compared
        /// exactly with 0), a butted start with Start_Flange 0.3 and End_Gap 0.01 gives -0.16 +
        /// eleButoStart.
        /// </summary>
        public override double Lengthen_Start()
        {
            //EleButo_Start
            double eleButoStart = CalculateEe_Start();

            return Iif(and(Cut_Start, Left, not(End_Connection)), 0,
                (Iif(TopAndBottomPlate, (Iif(Left, Start_Flange / 2 / cos(Slope), 0)),
                     (Iif(not(Slope == 0), Length_Extension_on_Slope, Iif(Butt_Connection, -1, 1) * Start_Flange / 2) -
                     Iif(Butt_Connection, End_Gap, 0))) + 1 * eleButoStart));
        }

        /// <summary>
        /// Same as Lengthen_Start, with Cut_End, Right and End_Flange.
        /// </summary>
        public override double Lengthen_End()
        {
            //EleButo_End
            double eleButoEnd = CalculateEe_End();

            return Iif(and(Cut_End, Right, not(End_Connection)), 0,
                (Iif(TopAndBottomPlate, (Iif(Right, End_Flange / 2 / cos(Slope), 0)),
                     (Iif(not(Slope == 0), Length_Extension_on_Slope, Iif(Butt_Connection, -1, 1) * End_Flange / 2) -
                     Iif(Butt_Connection, End_Gap, 0))) + 1 * eleButoEnd));
        }

        #endregion Funciones Ee_Start i Ee_End

        #region Funciones B_Start i B_End

        /// <summary>
        /// Non-zero only for a cut Left start. For example, d_True 0.3, Slope 0 and Cut_Angle_ST
        /// _45 give 0.15/0.707 + 0.15, about 0.36.
        /// </summary>
        public override double B_Start()
        {
            return Iif(and(Cut_Start, Left),
                d_True / 2 / abs(cos(Slope)) / abs(cos(Cut_Angle_ST))
                + d_True / 2 * tan(Cut_Angle_ST) / abs(cos(Slope))
                + (b_True / 2 + Iif(Slope > 0, -1, 1) * Side_Offset) * abs(tan(Slope)), 0);
        }

        /// <summary>
        /// Same formula for a cut Right end, using Cut_Angle_ET.
        /// </summary>
        public override double B_End()
        {
            return Iif(and(Cut_End, Right),
                d_True / 2 / abs(cos(Slope)) / abs(cos(Cut_Angle_ET))
                + d_True / 2 * tan(Cut_Angle_ET) / abs(cos(Slope))
                + (b_True / 2 + Iif(Slope > 0, -1, 1) * Side_Offset) * abs(tan(Slope)), 0);
        }
        #endregion Funciones B_Start i B_End

        /// <summary>
        /// Retrieve and store all the key params of a beam, to use them as base of the formulas calculations.
        /// </summary>
        public override void FillPlate(Autodesk.Revit.DB.Element beam)
        {
            // Runs first because the lines below read Start_Flange, End_Flange and tf, which this
            // class never assigns.
            base.FillPlate(beam);

            Cut_Start = beam.GetParameterValueInstaceOrTypeBooleanNotNulable("Cut Start");
            Cut_End = beam.GetParameterValueInstaceOrTypeBooleanNotNulable("Cut End");
            End_Connection = beam.GetParameterValueInstaceOrTypeBooleanNotNulable("End Connection");
            // A zero d_True or b_True counts as unset and is replaced from the element's geometry.
            d_True = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("d_True");
            b_True = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("b_True");

            //If not assigned variable, we use the parameter b or the beam geometry

            if (DoubleUtilities.IsZero(b_True))
                b_True = beam.GetB();

            if (DoubleUtilities.IsZero(d_True))
                d_True = beam.GetH();

            // These angles are passed straight to Math.Tan and Math.Cos in B_Start and B_End, so
            // they are read as radians.
            Cut_Angle_ST = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Cut Angle_ST");
            Cut_Angle_ET = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Cut Angle_ET");


            // For example, Start_Flange 0.5 and tf 0.05 give Start__Extension 0.2 and
            // Start_Cut_Offset 0.25.
            Start__Extension = Start_Flange / 2 - tf;
            Start_Cut_Offset = Start_Flange / 2;

            End__Extension = End_Flange / 2 - tf;
            End_Cut_Offset = End_Flange / 2;

            Start_tf = tf;
            End_tf = tf;
            
        }
    }
}
