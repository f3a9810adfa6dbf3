/*
 * Computes the start and end extensions of a wood stud framing element and writes them back to the
 * element. Calculate first runs FillParameters, which copies instance, type and global parameters
 * into fields. The B_* helpers and the extension methods then work only from those fields, so
 * FillParameters must run before any public Caclulated_* method. The roof-only extra terms depend
 * on GLOBAL_STATE and on the tool settings of the optional frame.
 */
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Utilities;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FormulaManager
{
   
    public class WoodStudAutoFormulaManager : AutoFormulaManagerBase, IBeamFormulaCalculator
    {
        protected double Start_Flange;
        protected double End_Flange;
        protected double Length;
        protected double Lengthen_End;
        protected double Lengthen_Start;
        bool Rotated;
        protected double End_Gap;
        protected double Roof_Slope, Floor_Slope, d, d_True, _d;
        bool Extended_Ends;
        bool Butt_Connection_Start;
        bool Butt_Connection_End;
        int FM_Start_Number;
        int FM_End_Number;
        int FM_Number;
        bool Staggered_Stud;
        double Start_Slope;
        double End_Slope;
        double LengthenStartType;
        double LengthenEndType;
        double User_End_Formula;
        double User_Start_Formula;
        double Cutback_S;
        double Cutback_E;
        bool Extend_End_Configuration;
        bool Extend_Start_Configuration;
        double ExtendStartDistance;
        double ExtendEndDistance;
        double Slope_Angle_Start;
        double Slope_Angle_End;
        double Start_Slope_SF;
        double End_Slope_SF;
        double Slope_Angle;
        /// <summary>
        /// When this is not null it replaces the "#d" parameter as the layer width _d.
        /// </summary>
        private readonly double? _currentLayerWidth;
        private readonly TotalFrame _frame;

        /// <summary>
        /// The frame may be null; the roof checks read it through null-conditionals and then skip
        /// the extra terms.
        /// </summary>
        public WoodStudAutoFormulaManager(TotalFrame frame, double? currentLayerWidth)
        {
            _frame = frame;
            _currentLayerWidth=currentLayerWidth;
        }

        /// <summary>
        /// For each enabled end, the built-in extension gets the roof-adjusted value and the
        /// "Calculated_*" parameter gets the unadjusted base. The even flag is written whatever
        /// calculateEnds selects. Any exception is swallowed, and writes already made stay in
        /// place.
        /// </summary>
        public void Calculate(Element beam, CalculateFormulasForEnds calculateEnds = CalculateFormulasForEnds.Both)
        {
            try
            {
                FillParameters(beam);

                if (calculateEnds.IsStartCalculatable())
                {
                    beam.SetParameterValue(BuiltInParameter.START_EXTENSION, Caclulated_Start_Extension());
                    beam.SetParameterValue("Calculated_Start_Extension", Calculated_Start_Extension_Base());
                }

                if (calculateEnds.IsEndCalculatable())
                {
                    beam.SetParameterValue(BuiltInParameter.END_EXTENSION, Caclulated_End_Extension());
                    beam.SetParameterValue("Calculated_End_Extension", Calculated_End_Extension_Base());
                }
                AutoFormulaManager.SetEvenNumber(beam, Even_Number());
            }
            catch
            {
            }
        }

        public void FillParameters(Element beam)
        {
            try
            {
                // Parameter reads go through a cached provider for this element. The finally block
                // clears it even when a read throws, so the provider does not outlive this call.
                FramingParameterUtils.SetCachedParametersProvider(new ElementPersistedParameterPlusMemoryCacheProvider(beam));

                Start_Flange = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Start Flange");
                End_Flange = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("End Flange");
                Length = beam.GetParameterValueAsDoubleNotNullable(BuiltInParameter.STRUCTURAL_FRAME_CUT_LENGTH);
                Lengthen_End = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Lengthen_End");
                Lengthen_Start = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Lengthen_Start");
                Rotated = beam.GetParameterValueInstaceOrTypeBooleanNotNulable("Rotated");
                End_Gap = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("End Gap");

                Roof_Slope = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Roof Slope");
                Floor_Slope = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Floor Slope");

                if(_currentLayerWidth!=null)
                {
                    _d= _currentLayerWidth.Value;
                }
                else
                {
                     _d = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("#d");
                }
                
                
                // d_True depends on both _d and d, so it must be computed after both are set.
                d = beam.GetH();
                d_True = Get_d_True();
                Extended_Ends = beam.GetParameterValueInstaceOrTypeBooleanNotNulable("Extended Ends");
                Butt_Connection_Start = beam.GetParameterValueInstaceOrTypeBooleanNotNulable("Butt Connection Start");
                Butt_Connection_End = beam.GetParameterValueInstaceOrTypeBooleanNotNulable("Butt Connection End");
                // If any read in this block throws, that read and the ones after it in the block
                // keep the values from an earlier call, or zero on a new instance.
                try
                {
                    FM_Start_Number = beam.GetParameterValueInstaceOrTypeIntNotNulable("FM Start Number");
                    FM_End_Number = beam.GetParameterValueInstaceOrTypeIntNotNulable("FM End Number");
                    FM_Number = beam.GetParameterValueInstaceOrTypeIntNotNulable("FM Number");
                    ExtendStartDistance = beam.GetParameterValueInstaceOrTypeDoubleNotNulable(GLOBAL_PARAMETERS.ExtendStartDistance);
                    ExtendEndDistance = beam.GetParameterValueInstaceOrTypeDoubleNotNulable(GLOBAL_PARAMETERS.ExtendEndDistance);
                }
                catch
                {
                }

                Staggered_Stud = beam.GetParameterValueInstaceOrTypeBooleanNotNulable("Staggered Stud");
                Start_Slope = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Start Slope");
                End_Slope = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("End Slope");
                // These are read from the type element directly. They are separate from the
                // instance values "Lengthen_Start" and "Lengthen_End" read above.
                LengthenStartType = beam.GetObjectTypeAsElement().GetParameterValueInstaceOrTypeDoubleNotNulable("Lengthen Start");
                LengthenEndType = beam.GetObjectTypeAsElement().GetParameterValueInstaceOrTypeDoubleNotNulable("Lengthen End");
                User_End_Formula = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("User_End_Formula");
                User_Start_Formula = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("User_Start_Formula");
                Cutback_S = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Cutback_S");
                Cutback_E = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Cutback_E");
                Extend_End_Configuration = beam.GetParameterValueInstaceOrTypeBooleanNotNulable(GLOBAL_PARAMETERS.ExtendEnd);
                Extend_Start_Configuration = beam.GetParameterValueInstaceOrTypeBooleanNotNulable(GLOBAL_PARAMETERS.ExtendStart);
                Slope_Angle_Start = beam.GetParameterValueInstaceOrTypeDoubleNotNulable(GLOBAL_PARAMETERS.SLOPE_ANGLE_START);
                Slope_Angle_End = beam.GetParameterValueInstaceOrTypeDoubleNotNulable(GLOBAL_PARAMETERS.SLOPE_ANGLE_END);
                Start_Slope_SF = beam.GetParameterValueInstaceOrTypeDoubleNotNulable(GLOBAL_PARAMETERS.SLOPE_START_ON_Z_PLANE);
                End_Slope_SF = beam.GetParameterValueInstaceOrTypeDoubleNotNulable(GLOBAL_PARAMETERS.SLOPE_END_ON_Z_PLANE);
                Slope_Angle = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Slope_Angle");
            }
            finally
            {
                FramingParameterUtils.SetCachedParametersProvider(null);
            }

        }


        /// <summary>
        /// Gives the length cut back at the start, or 0 when Length does not exceed Start_Flange.
        /// When extending, the base is minus ExtendStartDistance, or minus half the flange when
        /// that distance is zero. Otherwise the base is Cutback_S if positive, else half the
        /// flange. End_Gap is then added. For example, Start_Flange 0.2, End_Gap 0.01 and no
        /// cutback give 0.11 before division. That sum is divided by the cosine of the resolved
        /// start angle and, unless Rotated, by the cosine of Floor_Slope.
        /// </summary>
        protected double B_Start()
        {
            return Length > Start_Flange
                ? (Extend_Start_Configuration
                  ? (ExtendStartDistance.IsZero() ? -Start_Flange / 2 : -ExtendStartDistance) + End_Gap
                  : (Cutback_S > 0 ? Cutback_S : Start_Flange / 2) + End_Gap) / cos(Slope_Angle_Start_T()) / (Rotated ? 1 : cos(Floor_Slope))
                  : 0;
        }

        /// <summary>
        /// Mirrors B_Start for the end, using the end flange, cutback and distance, and Roof_Slope
        /// instead of Floor_Slope.
        /// </summary>
        protected double B_End()
        {
            return Length > End_Flange
                ? (Extend_End_Configuration
                  ? (ExtendEndDistance.IsZero() ? -End_Flange / 2 : -ExtendEndDistance) + End_Gap
                  : (Cutback_E > 0 ? Cutback_E : End_Flange / 2) + End_Gap) / cos(Slope_Angle_End_T()) / (Rotated ? 1 : cos(Roof_Slope))
                  : 0;
        }

        /// <summary>
        /// Zero when Slope_Angle_Start is zero. Otherwise it is the same
        /// flange-minus-lengthen-plus-gap amount divided by cos(Slope_Angle)·cos(Start_Slope_SF),
        /// minus that amount divided by the cosine of the resolved start angle.
        /// </summary>
        protected double B_Start_Slope()
        {
            return IsZero(Slope_Angle_Start) ? 0 : (Start_Flange / 2 - LengthenStartType + End_Gap) / (cos(Slope_Angle) * cos(Start_Slope_SF)) -
                (Start_Flange / 2 - LengthenStartType + End_Gap) / cos(Slope_Angle_Start_T());
        }

        protected double B_End_Slope()
        {
            return IsZero(Slope_Angle_End) ? 0 : (End_Flange / 2 - LengthenEndType + End_Gap) / (cos(Slope_Angle) * cos(End_Slope_SF)) -
                (End_Flange / 2 - LengthenEndType + End_Gap) / cos(Slope_Angle_End_T());
        }

        /// <summary>
        /// Applies only when Slope_Angle is zero. With a zero end angle the divisor is 1 and the
        /// terms cancel: LengthenEndType 0.05 and End_Gap 0.01 give 0.04 − 0.05 + 0.01 = 0.
        /// </summary>
        protected double B_H_End()
        {
            return IsZero(Slope_Angle) ? (LengthenEndType - End_Gap) / (IsZero(Slope_Angle_End) ? 1 : cos(_90 - abs(Slope_Angle_End))) - LengthenEndType + End_Gap : 0;
        }

        protected double B_H_Start()
        {
            return IsZero(Slope_Angle) ? (LengthenStartType - End_Gap) / (IsZero(Slope_Angle_Start) ? 1 : cos(_90 - abs(Slope_Angle_Start))) - LengthenStartType + End_Gap : 0;
        }

        /// <summary>
        /// FM_Number is an int, so both divisions truncate before rounddown. For example, 4 gives 2
        /// − 1 &gt; 0, which is true, while 5 gives 2 − 2 and 0 gives 0 − 0, both false.
        /// </summary>
        private bool Even_Number()
        {
            return rounddown(FM_Number / 2) - rounddown((FM_Number - 1) / 2) > 0;
        }

        /// <summary>
        /// Non-zero only for staggered studs with a positive FM_Number. It is half the difference
        /// between the layer width (or d when _d is not positive) and d: +0.1 for even and −0.1 for
        /// odd with _d 0.5 and d 0.3.
        /// </summary>
        private double Profile_Offset()
        {
            return Staggered_Stud ? (FM_Number > 0 ? (Even_Number() ? ((_d > 0 ? _d : d) - d) / 2 : -((_d > 0 ? _d : d) - d) / 2) : 0) : 0;
        }

        private double Profile_Offset_True() => d_True / 2 + d / 2 + Profile_Offset();


        /// <summary>
        /// Returns 0 when the start slope is a right angle. When Rotated, it uses Floor_Slope, or
        /// −Start_Slope when Floor_Slope is zero. Otherwise it uses Start_Slope unchanged.
        /// </summary>
        private double Slope_Angle_Start_T() => Is90(abs(Start_Slope)) ? 0 : Rotated ? (IsZero(Floor_Slope) ? (Rotated ? -1 : 1) * Start_Slope : Floor_Slope) : (Rotated ? -1 : 1) * Start_Slope;

        /// <summary>
        /// Unlike the start version, the end slope is never negated. When Rotated it uses
        /// Roof_Slope, or End_Slope when Roof_Slope is zero.
        /// </summary>
        private double Slope_Angle_End_T() => Is90(abs(End_Slope)) ? 0 : Rotated ? (IsZero(Roof_Slope) ? End_Slope : Roof_Slope) : End_Slope;

        public double Caclulated_End_Extension()
        {
            var calcBase = Calculated_End_Extension_Base();

            // The extra terms are added only in roof mode with UseAdditionalFormulasRoof set. A
            // missing frame, frame info or settings object counts as not set.
            if (GLOBAL_STATE.IsRoof())
            {
                if(_frame?.CommonWallFrameInfo?.ToolsSettings?.UseAdditionalFormulasRoof ?? false)
                {
                    calcBase = calcBase + B_H_End() - B_End_Slope();                    
                }
            }
            return calcBase;
        }


        /// <summary>
        /// Each of the instance and type lengthen values is divided by the cosine of the resolved
        /// end angle. User_End_Formula is added and the end cutback is subtracted.
        /// </summary>
        private double Calculated_End_Extension_Base()
        {
            return Lengthen_End / cos(Slope_Angle_End_T()) + LengthenEndType / cos(Slope_Angle_End_T()) + User_End_Formula - B_End();
        }

        public double Caclulated_Start_Extension()
        {

            var calcBase = Calculated_Start_Extension_Base();

            if (GLOBAL_STATE.IsRoof())
            {
                if(_frame?.CommonWallFrameInfo?.ToolsSettings?.UseAdditionalFormulasRoof ?? false)
                {
                    calcBase = calcBase + B_H_Start() - B_Start_Slope();                    
                }
            }
            return calcBase;
        }

        private double Calculated_Start_Extension_Base()
        {
            return Lengthen_Start / cos(Slope_Angle_Start_T()) + LengthenStartType / cos(Slope_Angle_Start_T()) + User_Start_Formula - B_Start();
        }

        /// <summary>
        /// A non-positive layer width falls back to the profile height d.
        /// </summary>
        protected double Get_d_True() => _d > 0 ? _d : d;
    }
}
