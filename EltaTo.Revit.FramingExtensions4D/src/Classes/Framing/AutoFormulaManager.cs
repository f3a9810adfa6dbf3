/*
 * Computes end-geometry values for a framing member from its parameters and writes them back to
 * the member. CalculatePlate and CalculateStud first call FillPlate, which copies the member's
 * instance or type parameters into the fields. The formula methods take their inputs from those
 * fields, so FillPlate must run before any of them, and the fields keep the last member's values
 * until the next fill. For each end that is enabled, four values are written: B, Sh, Lengthen and
 * LB. LB combines H_D with the other three and the user formula value. The plate path uses the A,
 * Add_Sh, Add_Sloped and Ee helpers, while the stud path uses the Stud_ methods and also writes an
 * even/odd flag.
 */
using Autodesk.Revit.DB;
using EltaTo.CompoundStructureExtensions;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using static EltaTo.Revit.FramingExtensions4D.Classes.Utils.FramingParameterUtils;

using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// Holds one member's inputs at a time, and FillPlate overwrites every field on each call. Each
    /// Start method has an End counterpart that reads the end fields and in some places flips a
    /// sign or swaps Left for Right.
    /// </summary>
    public class AutoFormulaManager : AutoFormulaManagerBase
    {
        /// <summary>
        /// Read from 'Top&amp;Bottom Plate'. It selects the plate branches in Add_Sh, Add_Sloped,
        /// Ee and Lengthen, while Left and Right gate the start and end formulas respectively.
        /// </summary>
        protected bool TopAndBottomPlate;
        protected bool Left;
        protected bool Right;
        protected bool Butt_Connection;
        protected bool End_Extension;
        protected double End__Extension;   // end_extension is a reserved expression
        protected double Start__Extension;
        protected double Analytical_Start;
        protected double Analytical_End;
        protected double Slope;
        protected double Start_Flange;
        protected double End_Flange;
        protected double Length_Extension_on_Slope;
        protected double End_Gap;
        protected double End_Gap_Start;
        protected double End_Gap_End;
        protected double Split_Gap_Start;
        protected double Split_Gap_End;
        protected double Slope_Angle_Start;
        protected double Slope_Angle_End;
        protected double Length_Extension;
        protected double Member_Width;
        protected double Side_Offset;
        protected double tf;
        protected double H_D;
        /// <summary>
        /// FM_End and FM_Start are combined into a single sign by FM().
        /// </summary>
        protected bool FM_End;
        protected bool FM_Start;
        protected double Start_Cut_Offset;
        protected double End_Cut_Offset;
        protected double LengthenStart;
        protected double LengthenEnd;
        protected bool Header;
        protected bool Sill;
        protected bool Top_Header;
        /// <summary>
        /// User_Start_Formula and User_End_Formula are added unchanged as the last term of both the
        /// plate and the stud LB values.
        /// </summary>
        private double User_End_Formula;
        private double User_Start_Formula;
        private double Start_Slope;
        private double End_Slope;
        private double Start_Offset;
        private double End_Offset;
        /// <summary>
        /// Start_tf and End_tf fall back to tf in FillPlate when Start_tf is zero. Only the stud B
        /// formulas read them.
        /// </summary>
        protected double Start_tf;
        protected double End_tf;
        /// <summary>
        /// Flips the sign of the Side_Offset term in Stud_Sh_Start and Stud_Sh_End.
        /// </summary>
        private bool Fliped;
        /// <summary>
        /// Source for Even_Number. If reading 'FM Number' throws, it keeps its previous value (0 on
        /// a fresh instance).
        /// </summary>
        private int FM_Number;

        public AutoFormulaManager()
        {
        }


        /// <summary>
        /// Angle used by Lengthen_Start. A zero Start_Slope gives 0 for a level member and _90 -
        /// |Slope| otherwise. When Is90 holds for Start_Slope, the result is 90 - |Slope|, and any
        /// other Start_Slope gives |Slope|.
        /// </summary>
        public double A_Start()
        {
            return Iif(IsZero(Start_Slope), Iif(IsZero(Slope), 0, (_90 - abs(Slope))), Iif(Is90(Start_Slope), 90 - abs(Slope), abs(Slope)));
        }

        public double A_End()
        {
            return Iif(IsZero(End_Slope), Iif(IsZero(Slope), 0, (_90 - abs(Slope))), Iif(Is90(End_Slope), _90 - abs(Slope), abs(Slope)));
        }


        /// <summary>
        /// Extra shift for a plate's start, negated on return. It is zero for butt connections, at
        /// the Left end, and for non-plates. Above _45 it is (Member_Width/2 - tf)·tan(|_90 +
        /// 2·angle|) + tf. Below that it applies only when FM() and the angle have opposite signs,
        /// giving tan|angle|·(Member_Width/2 - tf). Example: Member_Width 4, tf 0.5, FM() = 1 and a
        /// negative angle with tan 0.2 give -(0.2·1.5) = -0.3.
        /// </summary>
        public double CalculateAdd_Sh_Start()
        {
            var fm = FM();
            return -Iif(or(Butt_Connection, Left, not(TopAndBottomPlate)), 0, Iif((abs(Slope_Angle_Start) > _45), (Member_Width / 2 - tf) * tan(abs(_90 + 2 * Slope_Angle_Start)) + tf, Iif(or(and((fm > 0), (Slope_Angle_Start < 0)), and((fm < 0), (Slope_Angle_Start > 0))), Iif((fm > 0), 1, 1) * tan(abs(Slope_Angle_Start)) * ((Member_Width / 2) - tf), 0)));
        }
        /// <summary>
        /// End counterpart: the below-_45 term applies when FM() and Slope_Angle_End have the same
        /// sign, and Right suppresses it instead of Left.
        /// </summary>
        public double CalculateAdd_Sh_End()
        {
            double fm = FM();
            return - Iif(or(Butt_Connection, Right, not(TopAndBottomPlate)), 0, Iif(abs(Slope_Angle_End) > _45, (Member_Width / 2 - tf) * tan(abs(_90 + 2 * Slope_Angle_End)) + tf, Iif(or(and(fm > 0, Slope_Angle_End > 0), and(fm < 0, Slope_Angle_End < 0)), Iif(fm > 0, 1, 1) * tan(abs(Slope_Angle_End)) * (Member_Width / 2 - tf), 0)));
        }
        /// <summary>
        /// Negated correction for a sloped start cut. It is zero when Slope_Angle_Start is zero,
        /// when a plate is not at the Left end, or when End_Extension is set. Otherwise it takes
        /// the extension (Start__Extension, or -Start_Cut_Offset when butt-connected) scaled by
        /// 1/sin|angle| on level members or 1/cos(angle) on sloped ones. It then subtracts a
        /// half-width term and, for non-plates, adds gap g less g/sin|angle|. All Iif arguments are
        /// evaluated before the call, so divisions by a zero sine still run and yield infinity or
        /// NaN rather than an exception.
        /// </summary>
        public double Add_Sloped_Start()
        {
            return - Iif(or(IsZero(Slope_Angle_Start), and(TopAndBottomPlate, not(Left)), End_Extension), 0, (Iif(Butt_Connection, -Start_Cut_Offset, Start__Extension) * Iif(IsZero(Slope), 1 / sin(abs(Slope_Angle_Start)), 1 / cos(Slope_Angle_Start))) - Iif(and(IsZero(Slope), not(TopAndBottomPlate)), Member_Width / 2 / tan(abs(Slope_Angle_Start)), Iif(TopAndBottomPlate, Member_Width / 2 / tan(abs(_90 - abs(Slope_Angle_Start))), 0)) + Iif(not(TopAndBottomPlate), GetEndGap(isStart: true) - GetEndGap(isStart: true) / sin(abs(Slope_Angle_Start)), 0));
        }
        public double Add_Sloped_End()
        {
            return - Iif(or(IsZero(Slope_Angle_End), and(TopAndBottomPlate, not(Right)), End_Extension), 0, (Iif(Butt_Connection, -End_Cut_Offset, End__Extension) * Iif(IsZero(Slope), 1 / sin(abs(Slope_Angle_End)), 1 / cos(Slope_Angle_End))) - Iif(and(IsZero(Slope), not(TopAndBottomPlate)), Member_Width / 2 / tan(abs(Slope_Angle_End)), Iif(TopAndBottomPlate, Member_Width / 2 / tan(abs(_90 - abs(Slope_Angle_End))), 0)) + Iif(not(TopAndBottomPlate), GetEndGap(isStart: false) - GetEndGap(isStart: false) / sin(abs(Slope_Angle_End)), 0));
        }
        /// <summary>
        /// Total gap at one end: the end gap plus the split gap. For example, End_Gap_Start 5 and
        /// Split_Gap_Start 2 give 7. It feeds Add_Sloped, both Lengthen formulas and the stud B
        /// formulas.
        /// </summary>
        private double GetEndGap(bool isStart)
        {
            if (isStart)
            {
                return End_Gap_Start + Split_Gap_Start;
            }
            else return End_Gap_End + Split_Gap_End;
        }
        /// <summary>
        /// Start base value: Analytical_Start divided by sin(_90 - Slope) when Slope is nonzero and
        /// Is90 fails for |Slope|, and taken as is otherwise. Butt-connected headers, sills and top
        /// headers add (Start_Cut_Offset + Start_Offset)/cos(Slope). The method is virtual, and
        /// LB_Start picks up any override.
        /// </summary>
        public virtual double B_Start()
        {
            return Analytical_Start / Iif(and(not(IsZero(Slope)), not(Is90(abs(Slope)))), sin(_90 - Slope), 1) + Iif(and(Butt_Connection, or(Header, Sill, Top_Header)), (Start_Cut_Offset + Start_Offset) / cos(Slope), 0);
        }
        /// <summary>
        /// Same as B_Start, using Analytical_End, End_Cut_Offset and End_Offset.
        /// </summary>
        public virtual double B_End()
        {
            return Analytical_End / Iif(and(not(IsZero(Slope)), not(Is90(abs(Slope)))), sin(_90 - Slope), 1) + Iif(and(Butt_Connection, or(Header, Sill, Top_Header)), (End_Cut_Offset + End_Offset) / cos(Slope), 0);
        }

        /// <summary>
        /// Extra extension for a plate that is neither at the Left end nor butt-connected: Sh_Start
        /// plus Length_Extension_on_Slope when End_Extension is set, and zero in every other case.
        /// Because it calls Sh_Start, Lengthen_Start depends on the whole Sh chain.
        /// </summary>
        public double CalculateEe_Start()
        {
            var SH_Start = Sh_Start();
            return Iif(and(TopAndBottomPlate, not(Butt_Connection), not(Left)), Iif(End_Extension, 1, 0) * (SH_Start + Length_Extension_on_Slope), 0);
        }
        public double CalculateEe_End()
        {
            var SH_End = Sh_End();
            return Iif(and(TopAndBottomPlate, not(Butt_Connection), not(Right)), Iif(End_Extension, 1, 0) * (SH_End + Length_Extension_on_Slope), 0);
        }
        /// <summary>
        /// Turns the two flags into a sign. FM_End gives 1 and wins if both are set, FM_Start alone
        /// gives -1, and neither gives 0.
        /// </summary>
        public double FM()
        {
            return Iif(FM_End, 1, Iif(FM_Start, -1, 0));
        }
        /// <summary>
        /// H_D minus Sh_Start, plus Lengthen_Start, minus B_Start, plus the user value, with each
        /// term recomputed from the fields. For example, H_D 10, Sh 2, Lengthen 3, B 1 and user 0
        /// give 10.
        /// </summary>
        public double LB_Start()
        {
            return H_D - Sh_Start() + Lengthen_Start() - B_Start() + User_Start_Formula;
        }
        public double LB_End()
        {
            return H_D - Sh_End() + Lengthen_End() - B_End() + User_End_Formula;
        }
        /// <summary>
        /// ee_Start and a_Start are computed first, and ee_Start is added to whichever branch the
        /// expression chooses.
        /// </summary>
        public virtual double Lengthen_Start()
        {
            double ee_Start = CalculateEe_Start();
            double a_Start = A_Start();
            // Top/bottom plates at the Left end use half the Start_Flange instead of the start
            // offset when the flange is wider than ten times Member_Width. The result is
            // projected by cos(Slope), and LengthenStart is added. Other plates lengthen only when
            // their end angle equals Slope. Non-plates take the extension length when
            // End_Extension is set; otherwise they use the gap-corrected offset over sin(A_Start).
            // When A_Start is zero, the divisor falls back to 1 and the Member_Width/2 term drops out.
            return Iif(TopAndBottomPlate, Iif(Left, Iif(IsEqual(Slope_Angle_Start, Slope), Iif(Start_Flange > 10 * Member_Width, Start_Flange / 2, Start_Offset - Iif(or(Header, Sill), GetEndGap(isStart: true), 0)) / cos(Slope) + LengthenStart / cos(Slope), 0), Iif(IsEqual(Slope_Angle_Start, Slope), Iif(Butt_Connection, -Start_Cut_Offset, Start__Extension) / cos(Slope), 0)), Iif(End_Extension, Iif(or(not(IsZero(Slope)), not(IsZero(Slope_Angle_Start))), Length_Extension_on_Slope, Length_Extension), ((Iif(Butt_Connection, Iif(IsZero(Slope_Angle_Start), -Start_Cut_Offset, 0), Iif(IsZero(Slope_Angle_Start), Start__Extension, 0)) - GetEndGap(isStart: true)) / Iif(IsZero(a_Start), 1, sin(abs(a_Start))) - Iif(IsZero(a_Start), 0, Member_Width / 2 / tan(abs(a_Start)))))) + ee_Start;
        }
        /// <summary>
        /// End counterpart of Lengthen_Start, using Right, End_Flange, End_Offset, LengthenEnd and
        /// A_End.
        /// </summary>
        public virtual double Lengthen_End()
        {
            double ee_End = CalculateEe_End();
            double a_End = A_End();
            return Iif(TopAndBottomPlate, Iif(Right, Iif(IsEqual(Slope_Angle_End, Slope), Iif(End_Flange > 10 * Member_Width, End_Flange / 2, End_Offset - Iif(or(Header, Sill), GetEndGap(isStart: false), 0)) / cos(Slope) + LengthenEnd / cos(Slope), 0), Iif(IsEqual(Slope_Angle_End, Slope), Iif(Butt_Connection, -End_Cut_Offset, End__Extension) / cos(Slope), 0)), Iif(End_Extension, Iif(or(not(IsZero(Slope)), not(IsZero(Slope_Angle_End))), Length_Extension_on_Slope, Length_Extension), ((Iif(Butt_Connection, Iif(IsZero(Slope_Angle_End), -End_Cut_Offset, 0), Iif(IsZero(Slope_Angle_End), End__Extension, 0)) - GetEndGap(isStart: false)) / Iif(IsZero(a_End), 1, sin(abs(a_End))) - Iif(IsZero(a_End), 0, Member_Width / 2 / tan(abs(a_End)))))) + ee_End;
        }
        /// <summary>
        /// At the Left end, with Slope equal to Slope_Angle_Start, the result is (Member_Width/2 +
        /// Side_Offset)·tan|angle|. Otherwise it is Add_Sloped_Start plus Side_Offset·tan|angle|
        /// signed by FM(), with the sign kept for a positive angle and flipped otherwise.
        /// CalculateAdd_Sh_Start is added either way. Example on the Left branch: width 4, offset 1
        /// and tan 0.5 give 1.5.
        /// </summary>
        public virtual double Sh_Start()
        {
            var add_Sh_Start = CalculateAdd_Sh_Start();
            var fm = FM();
            var add_Sloped_Start = Add_Sloped_Start();
            return Iif(and(Left, IsEqual(Slope, Slope_Angle_Start)), (Member_Width / 2 + Iif(Slope > 0, 1, 1) * Side_Offset) * tan(abs(Slope_Angle_Start)), add_Sloped_Start + Iif(Slope_Angle_Start > 0, fm * 1, fm * -1) * Side_Offset * tan(abs(Slope_Angle_Start))) + 1 * add_Sh_Start;
        }
        /// <summary>
        /// End counterpart of Sh_Start: Right replaces Left, and the FM() sign is reversed relative
        /// to the angle.
        /// </summary>
        public virtual double Sh_End()
        {
            var add_Sh_End = CalculateAdd_Sh_End();
            var fm = FM();
            var add_Sloped_End = Add_Sloped_End();
            return Iif(and(Right, IsEqual(Slope, Slope_Angle_End)), (Member_Width / 2 + Iif(Slope > 0, 1, 1) * Side_Offset) * tan(abs(Slope_Angle_End)), add_Sloped_End + Iif(Slope_Angle_End > 0, fm * -1, fm * 1) * Side_Offset * tan(abs(Slope_Angle_End))) + 1 * add_Sh_End;
        }
        /// <summary>
        /// Fills the fields, then writes the start and/or end values according to calculateEnds.
        /// Each LB recomputes its own Sh, Lengthen and B from the fields, so it does not depend on
        /// the parameters written just before it.
        /// </summary>
        internal void CalculatePlate(Element beam, CalculateFormulasForEnds calculateEnds = CalculateFormulasForEnds.Both)
        {
            // Any exception from filling or writing is swallowed. Values already written stay on
            // the beam, and the remaining ones are skipped.
            try
            {
                FillPlate(beam);

                if (calculateEnds.IsStartCalculatable())
                {
                    SetParameterValue(beam, "B_Start", B_Start());
                    SetParameterValue(beam, "Sh_Start", Sh_Start());
                    SetParameterValue(beam, "Lengthen_Start", Lengthen_Start());
                    SetParameterValue(beam, "LB_Start", LB_Start());
                }
                if (calculateEnds.IsEndCalculatable())
                {
                    SetParameterValue(beam, "B_End", B_End());
                    SetParameterValue(beam, "Sh_End", Sh_End());
                    SetParameterValue(beam, "Lengthen_End", Lengthen_End());
                    SetParameterValue(beam, "LB_End", LB_End());
                }

                // With the parameter cache enabled, a beam that lacks a parameter named 'LB_Start'
                // or 'LB_End' gets the value under a built-in parameter id instead.
                if (GLOBAL_SETTINGS.ENABLE_PARAMETER_CACHE)
                {
                    if (calculateEnds.IsStartCalculatable() && !ParameterUtilsAc.HasParameter(beam, "LB_Start"))
                    {
                        SetParameterValue(beam, (BuiltInParameter)(-1152357), LB_Start());
                    }
                    if (calculateEnds.IsEndCalculatable() && !ParameterUtilsAc.HasParameter(beam, "LB_End"))
                    {
                        SetParameterValue(beam, (BuiltInParameter)(-1152358), LB_End());
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Returns true only when the steel tool is active and 'B_Start' is missing or read-only.
        /// In every other case it returns false.
        /// </summary>
        public static bool UseFlangeForSplitGap(Element beam)
        {
            if (GLOBAL_STATE.IsSteelTool())
            {
                //we are using projected parameters when steel tool is active
                //split gap overriden not used
                var para=beam.GetParameter("B_Start");
                if (para != null && !para.IsReadOnly)
                {
                    return false;
                }
                else return true;
            }
            else return false;
        }
        /// <summary>
        /// Stud counterpart of CalculatePlate. It uses the same FillPlate inputs and the Stud_
        /// formulas, then writes the even flag whatever calculateEnds is.
        /// </summary>
        internal void CalculateStud(Element beam, CalculateFormulasForEnds calculateEnds = CalculateFormulasForEnds.Both)
        {
            try
            {
                FillPlate(beam);

                if (calculateEnds.IsStartCalculatable())
                {
                    SetParameterValue(beam, "B_Start", Stud_B_Start());
                    SetParameterValue(beam, "Sh_Start", Stud_Sh_Start());
                    SetParameterValue(beam, "Lengthen_Start", Stud_Lengthen_Start());
                    SetParameterValue(beam, "LB_Start", Stud_LB_Start());
                }
                if (calculateEnds.IsEndCalculatable())
                {
                    SetParameterValue(beam, "B_End", Stud_B_End());
                    SetParameterValue(beam, "Sh_End", Stud_Sh_End());
                    SetParameterValue(beam, "Lengthen_End", Stud_Lengthen_End());
                    SetParameterValue(beam, "LB_End", Stud_LB_End());
                }

                SetEvenNumber(beam, Even_Number());

                if (GLOBAL_SETTINGS.ENABLE_PARAMETER_CACHE)
                {
                    if (calculateEnds.IsStartCalculatable() && !ParameterUtilsAc.HasParameter(beam, "LB_Start"))
                    {
                        SetParameterValue(beam, (BuiltInParameter)(-1152357), Stud_LB_Start());
                    }
                    if (calculateEnds.IsEndCalculatable() && !ParameterUtilsAc.HasParameter(beam, "LB_End"))
                    {
                        SetParameterValue(beam, (BuiltInParameter)(-1152358), Stud_LB_End());
                    }

                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// Writes to 'Even', and writes to 'Even Number' only when that first set reports failure.
        /// </summary>
        public static void SetEvenNumber(Element beam,bool isEvenNumber)
        {
            if(!SetParameterValue(beam, "Even", isEvenNumber))
                SetParameterValue(beam, "Even Number", isEvenNumber);
        }

        /// <summary>
        /// Copies every input from the beam's instance or type parameters. A throw leaves earlier
        /// fields updated and later ones holding values from the previous call. The cached provider
        /// is removed in finally.
        /// </summary>
        public virtual void FillPlate(Element beam)
        {
            try
            {
                User_End_Formula = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("User_End_Formula");
                User_Start_Formula = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("User_Start_Formula");
                // The two user formula values above are read before this provider is installed.
                SetCachedParametersProvider(new ElementPersistedParameterPlusMemoryCacheProvider(beam));
                TopAndBottomPlate = beam.GetParameterValueInstaceOrTypeBooleanNotNulable("Top&Bottom Plate");
                Left = beam.GetParameterValueInstaceOrTypeBooleanNotNulable("Left");
                Right = beam.GetParameterValueInstaceOrTypeBooleanNotNulable("Right");
                Butt_Connection = beam.GetParameterValueInstaceOrTypeBooleanNotNulable("Butt Connection");
                End_Extension = beam.GetParameterValueInstaceOrTypeBooleanNotNulable("End_Extension");
                Analytical_Start = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Analytical_Start");
                Analytical_End = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Analytical_End");
                Slope = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Slope");
                Start_Flange = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Start Flange");
                End_Flange = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("End Flange");
                Length_Extension_on_Slope = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Length Extension on Slope");
                End_Gap = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("End Gap");
                End_Gap_Start = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("End Gap Start");
                End_Gap_End = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("End Gap End");
                //old correction
                if (DoubleUtilities.IsDoublesEqual(End_Gap_Start, 0) && !ParameterUtilsAc.HasParameterInstanceOrType(beam, "End Gap Start"))
                {
                    // A zero End Gap Start with no such parameter falls back to the single End Gap
                    // value. A parameter that exists and is zero stays zero.
                    End_Gap_Start = End_Gap;
                }
                if (DoubleUtilities.IsDoublesEqual(End_Gap_End, 0) && !ParameterUtilsAc.HasParameterInstanceOrType(beam, "End Gap End"))
                {
                    End_Gap_End = End_Gap;
                }
                Split_Gap_Start = beam.GetParameterValueInstaceOrTypeDoubleNotNulable(GLOBAL_PARAMETERS.SPLIT_GAP_START);
                Split_Gap_End = beam.GetParameterValueInstaceOrTypeDoubleNotNulable(GLOBAL_PARAMETERS.SPLIT_GAP_END);
                Slope_Angle_Start = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Slope_Angle_Start");
                Slope_Angle_End = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Slope_Angle_End");
                Length_Extension = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Length Extension");

                // Member_Width is b_True, or the section B when that is zero. Rotated
                // members use h_True, or the section H, instead.
                Member_Width = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("b_True");
                if (Member_Width.IsZero())
                {
                    Member_Width = beam.GetB();
                }
                if (beam.GetParameterValueAsBooleanNotNullable("Rotated"))
                {
                    Member_Width = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("h_True");
                    if (Member_Width.IsZero())
                    {
                        Member_Width = beam.GetH();
                    }
                }

                Side_Offset = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Side Offset");
                tf = beam.GetTF();
                H_D = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("H_D");
                Start_Slope = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Start Slope");
                End_Slope = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("End Slope");
                Start_Offset = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Start Offset");
                End_Offset = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("End Offset");
                FM_End = beam.GetParameterValueInstaceOrTypeBooleanNotNulable(GLOBAL_PARAMETERS.FM_END);
                FM_Start = beam.GetParameterValueInstaceOrTypeBooleanNotNulable(GLOBAL_PARAMETERS.FM_START);

                Start_tf = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Start tf");
                End_tf = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("End tf");
                Fliped = beam.GetParameterValueInstaceOrTypeBooleanNotNulable("Fliped");
                // Wrapped on its own so a failed 'FM Number' read does not abort the remaining
                // reads.
                try
                {
                    FM_Number = beam.GetParameterValueInstaceOrTypeIntNotNulable("FM Number");

                }
                catch { }


                // A zero Start_tf replaces both Start_tf and End_tf with tf, so a nonzero End_tf
                // is overwritten as well.
                if (DoubleUtilities.IsDoublesEqual(Start_tf, 0))
                {
                    Start_tf = tf;
                    End_tf = tf;
                }

                // These numeric extensions come from 'End Extension' and 'Start Extension' and are
                // separate from the boolean End_Extension flag.
                End__Extension = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("End Extension");
                Start__Extension = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Start Extension");
                Start_Cut_Offset = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Start Cut Offset");
                End_Cut_Offset = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("End Cut Offset");
                LengthenStart = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("LengthenStart");
                LengthenEnd = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("LengthenEnd");
                Header = beam.GetParameterValueInstaceOrTypeBooleanNotNulable("Header");
                Sill = beam.GetParameterValueInstaceOrTypeBooleanNotNulable(GLOBAL_PARAMETERS.IsSill);
                Top_Header = beam.GetParameterValueInstaceOrTypeBooleanNotNulable(GLOBAL_PARAMETERS.IsTopSupportHeader);
            }
            finally
            {
                SetCachedParametersProvider(null);
            }
        }


        /// <summary>
        /// Zero with End_Extension. Otherwise it is the cut offset when butt-connected, or the
        /// negated Start__Extension, plus the end gap, divided by cos(Stud_A_Start). Example:
        /// butt-connected, Start_Cut_Offset 2, gap 1 and angle 0 give 3.
        /// </summary>
        public double Stud_B_Start()
        {
            double a_Start = Stud_A_Start();
            return Iif(End_Extension, 0, (Iif(Butt_Connection, Start_Cut_Offset, -Start__Extension) + GetEndGap(isStart: true)) / cos(a_Start)) - Iif(or(and(Left, Start_Slope < 0), and(Right, Start_Slope > 0)), Iif(Butt_Connection, Start_Flange, Start_tf) * tan(abs(Start_Slope)) * 0 * sin(abs(Start_Slope)), 0);
        }
        public double Stud_B_End()
        {
            double a_End = Stud_A_End();
            return Iif(End_Extension, 0, (Iif(Butt_Connection, End_Cut_Offset, -End__Extension) + GetEndGap(isStart: false)) / cos(a_End)) - Iif(or(and(Left, End_Slope > 0), and(Right, End_Slope < 0)), Iif(Butt_Connection, End_Flange, End_tf) * tan(abs(End_Slope)) * 0 * sin(abs(End_Slope)), 0);
        }
        /// <summary>
        /// Zero when End_Extension is set without a butt connection. Otherwise it is
        /// Member_Width/2·tan|a| plus Side_Offset·tan(a), negated when Fliped. The offset term
        /// keeps the angle's sign, while the half-width term does not.
        /// </summary>
        public double Stud_Sh_Start()
        {
            Stud_B_Start();
            var a_Start = Stud_A_Start();
            return Iif(or(not(End_Extension), Butt_Connection), Member_Width / 2 * tan(abs(a_Start)) + Iif(Fliped, -1, 1) * Side_Offset * tan(a_Start), 0);
        }
        /// <summary>
        /// The end version subtracts the offset term instead of adding it.
        /// </summary>
        public double Stud_Sh_End()
        {
            Stud_B_End();
            var a_End = Stud_A_End();
            return Iif(or(not(End_Extension), Butt_Connection), Member_Width / 2 * tan(abs(a_End)) - Iif(Fliped, -1, 1) * Side_Offset * tan(a_End), 0);
        }
        /// <summary>
        /// Non-zero only with End_Extension and no butt connection. It then gives
        /// Length_Extension_on_Slope when Slope is neither 0 nor _90, or when Start_Slope is
        /// nonzero, and Length_Extension otherwise.
        /// </summary>
        public double Stud_Lengthen_Start()
        {
            return Iif(or(not(End_Extension), Butt_Connection), 0, Iif(or(and(not(DoubleUtilities.IsDoublesEqual(Slope, 0)), not(DoubleUtilities.IsDoublesEqual(Slope, _90))), not(DoubleUtilities.IsDoublesEqual(Start_Slope, 0))), Length_Extension_on_Slope, Length_Extension));
        }
        public double Stud_Lengthen_End()
        {
            return Iif(or(not(End_Extension), Butt_Connection), 0, Iif(or(and(not(DoubleUtilities.IsDoublesEqual(Slope, 0)), not(DoubleUtilities.IsDoublesEqual(Slope, _90))), not(DoubleUtilities.IsDoublesEqual(End_Slope, 0))), Length_Extension_on_Slope, Length_Extension));
        }
        /// <summary>
        /// Same composition as LB_Start, built from the stud terms.
        /// </summary>
        public double Stud_LB_Start()
        {
            return H_D - Stud_Sh_Start() + Stud_Lengthen_Start() - Stud_B_Start() + User_Start_Formula;
        }
        public double Stud_LB_End()
        {
            return H_D - Stud_Sh_End() + Stud_Lengthen_End() - Stud_B_End() + User_End_Formula;
        }
        /// <summary>
        /// With k = 1 for a positive Slope and -1 otherwise, the result is normally (_90 if Slope
        /// is nonzero, else 0) - |Slope| + k·Start_Slope. When Start_Slope equals _90, the level
        /// case uses -_90 instead of 0, and the result is _180 minus the absolute value. Example:
        /// Slope 0 and Start_Slope s give -s.
        /// </summary>
        public double Stud_A_Start()
        {
            return Iif(DoubleUtilities.IsDoublesEqual(Start_Slope, _90), _180 - abs(Iif(not(DoubleUtilities.IsDoublesEqual(Slope, 0)), _90, -_90) - abs(Slope) + Iif(Slope > 0, 1, -1) * Start_Slope), Iif(not(DoubleUtilities.IsDoublesEqual(Slope, 0)), _90, 0) - abs(Slope) + Iif(Slope > 0, 1, -1) * Start_Slope);
        }
        public double Stud_A_End()
        {
            return Iif(DoubleUtilities.IsDoublesEqual(End_Slope, _90), _180 - abs(Iif(not(DoubleUtilities.IsDoublesEqual(Slope, 0)), _90, -_90) - abs(Slope) + Iif(Slope > 0, 1, -1) * End_Slope), Iif(not(DoubleUtilities.IsDoublesEqual(Slope, 0)), _90, 0) - abs(Slope) + Iif(Slope > 0, 1, -1) * End_Slope);
        }
        /// <summary>
        /// FM_Number / 2 is integer division before rounddown. For 4 it gives 2 - 1 = 1, which is
        /// true; for 5 it gives 2 - 2 = 0, which is false. Positive even numbers therefore give
        /// true.
        /// </summary>
        private bool Even_Number()
        {
            return rounddown((FM_Number) / 2) - rounddown((FM_Number - 1) / 2) > 0;
        }
    }
}
