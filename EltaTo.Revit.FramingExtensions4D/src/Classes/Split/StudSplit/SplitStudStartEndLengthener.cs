/*
 * Computes how far a stud's start and end should be lengthened from framing parameters read off
 * the Revit element and its type. The constructor can first run the auto-formula filler on both
 * ends, then caches every parameter once in Init; the two Get methods only combine those cached
 * values. Their formula depends on global mode: wood roof mode uses geometry terms (H, slope, line
 * start, HD), and other modes sum the lengthen values, subtract the B and Sh offsets and, outside
 * the steel tool, subtract the end gap for that end.
 */
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Utilities;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Split.StudSplit
{
    /// <summary>
    /// Values are snapshots taken at construction, so parameter changes made later on the element
    /// are not seen until a new instance is built.
    /// </summary>
    public class SplitStudStartEndLengthener : AutoFormulaManagerBase
    {
        protected readonly Element _element;
        protected double         Lengthen_Start = 0;
        protected double         Lengthen_End = 0;
        protected bool           Butt_Connection = false;
        protected bool           Butt_Connection_End = false;
        protected bool           Butt_Connection_Start = false;
        protected double         Length = 0;
        protected double         Start_Flange = 0;
        protected double         End_Flange = 0;
        protected bool           End_Extension = false;
        protected bool           End_Extension_Start = false;
        protected bool           End_Extension_End = false;
        /// <summary>
        /// Has no initializer, so it stays 0 if Init fails before it is read; it is also the
        /// fallback for End_Gap_Start and End_Gap_End.
        /// </summary>
        protected double         End_Gap;
        public    double         End_Gap_Start;
        public    double         End_Gap_End;
        protected double         Slope_Angle_Start_T;
        protected double         Slope_Angle_End_T;
        protected double         Minimal_HEB_Width = 0;
        protected double         Cutback_S = 0;
        protected double         Cutback_E = 0;
        protected double         B_End = 0;
        protected double         B_Start = 0;
        protected double         Sh_Start = 0;
        protected double         Sh_End = 0;
        protected double         LengthenStartType = 0;
        protected double         LengthenEndType   = 0;
        protected double         HD;
        protected double         LineStart;
        protected double         SlopeAngleEnd;
        protected double         H;

        /// <summary>
        /// When calculateFormula is true the formulas are recalculated before Init reads the
        /// parameters, so the cached values reflect the refreshed results; frame may stay null in
        /// that call.
        /// </summary>
        public SplitStudStartEndLengthener(Element stud,
                                           DataClasses.TotalFrame frame = null,
                                           bool calculateFormula = false)
        {
            _element = stud;
            if (calculateFormula)
                BeamAutoParameterFiller.AutoCalculateFormulas(stud, frame, CalculateFormulasForEnds.Both, true);
            Init(stud);
        }

        /// <summary>
        /// Every read shares one try block, so if any read throws, that field and all later ones
        /// keep their initial values (0 or false) and no error reaches the caller.
        /// </summary>
        private void Init(Element stud)
        {
            try
            {
                // The "Lengthen Start" and "Lengthen End" values are read from the element's type,
                // separately from the instance values "Lengthen_Start" and "Lengthen_End"; the
                // formulas below add both.
                LengthenStartType = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(stud.GetObjectTypeAsElement(), "Lengthen Start");
                LengthenEndType   = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(stud.GetObjectTypeAsElement(), "Lengthen End");
                HD = FramingParameterUtils.GetParameterValueAsDoubleNotNullable(stud, "HD");
                LineStart = FramingParameterUtils.GetParameterValueAsDoubleNotNullable(stud, "Line_Start");
                H = FramingBeamUtils.GetH(stud);
                SlopeAngleEnd = FramingParameterUtils.GetParameterValueAsDoubleNotNullable(stud, "Slope Angle End");
                Lengthen_Start = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(stud, "Lengthen_Start");
                Lengthen_End = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(stud, "Lengthen_End");
                Butt_Connection = FramingParameterUtils.GetParameterValueInstaceOrTypeBooleanNotNulable(stud, "Butt Connection");
                Butt_Connection_End = FramingParameterUtils.GetParameterValueInstaceOrTypeBooleanNotNulable(stud, "Butt Connection End");
                Butt_Connection_Start = FramingParameterUtils.GetParameterValueInstaceOrTypeBooleanNotNulable(stud, "Butt Connection Start");
                Length = stud.GetLocationCurveCurve().Length;
                Start_Flange = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(stud, "Start Flange");
                End_Flange = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(stud, "End Flange");
                End_Extension = FramingParameterUtils.GetParameterValueInstaceOrTypeBooleanNotNulable(stud, "End_Extension");
                End_Extension_Start = FramingParameterUtils.GetParameterValueInstaceOrTypeBooleanNotNulable(stud, "End_Extension Start");
                End_Extension_End = FramingParameterUtils.GetParameterValueInstaceOrTypeBooleanNotNulable(stud, "End_Extension End");
                End_Gap = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(stud, "End Gap");
                Slope_Angle_Start_T = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(stud, "Slope_Angle_Start_T");
                Slope_Angle_End_T = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(stud, "Slope_Angle_End_T");
                Minimal_HEB_Width = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(stud, "Minimal HEB Width");
                Cutback_S = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(stud, "Cutback_S");
                Cutback_E = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(stud, "Cutback_E");
                B_Start = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(stud, "B_Start");
                B_End = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(stud, "B_End");
                Sh_Start = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(stud, "Sh_Start");
                Sh_End = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(stud, "Sh_End");
                End_Gap_Start = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(stud, "End Gap Start");
                End_Gap_End = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(stud, "End Gap End");

                // A zero gap counts as unset only if the element and its type lack the parameter,
                // so an explicit zero stays zero; otherwise the general "End Gap" value applies,
                // e.g. End Gap 0.03 with no "End Gap Start" gives End_Gap_Start 0.03.
                if (DoubleUtilities.IsDoublesEqual(End_Gap_Start, default) && !ParameterUtilsAc.HasParameterInstanceOrType(stud, "End Gap Start"))
                    End_Gap_Start = End_Gap;
                if (DoubleUtilities.IsDoublesEqual(End_Gap_End, default) && !ParameterUtilsAc.HasParameterInstanceOrType(stud, "End Gap End"))
                    End_Gap_End = End_Gap;

            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// In other modes, e.g. Lengthen_End 0.1, LengthenEndType 0.05, B_End 0.02, Sh_End 0.01 and
        /// End_Gap_End 0.03 outside the steel tool give 0.1 + 0.05 - 0.02 - 0.01 - 0.03 = 0.09.
        /// </summary>
        public virtual double GetEndLengthen()
        {
            // Wood roof mode ignores every lengthen, flange and gap value and uses only half the
            // height H times the value of SafeTan on SlopeAngleEnd.
            if (GLOBAL_STATE.IsWoodRoof())
                return H / 2 * SlopeAngleEnd.SafeTan();

            var result = Lengthen_End +
                         LengthenEndType               - B_End - Sh_End + GetEndGap(false);
            return result;
        }
        /// <summary>
        /// Same as the end formula with the start-side values; in wood roof mode a zero LineStart
        /// gives 0, otherwise LineStart minus HD, e.g. 2.0 - 0.5 = 1.5.
        /// </summary>
        public virtual double GetStartLengthen()
        {
            if (GLOBAL_STATE.IsWoodRoof())
            {
                if (LineStart.IsZero())
                    return 0;
                return LineStart - HD;
            }
            var result = Lengthen_Start +
                         LengthenStartType     - B_Start - Sh_Start + GetEndGap(true);
            return result;
        }

        /// <summary>
        /// Returns the gap negated so callers add it and shorten the stud; in the steel tool it
        /// contributes 0 whatever the gap parameters hold.
        /// </summary>
        private double GetEndGap(bool isStart)
        {
            if (!GLOBAL_STATE.IsSteelTool())
            {
                return isStart ? -End_Gap_Start : -End_Gap_End;
            }
            return 0;
        }
    }
}
