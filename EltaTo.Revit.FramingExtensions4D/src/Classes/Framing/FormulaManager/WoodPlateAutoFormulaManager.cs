/*
 * Computes the start and end extension values of a framing beam and writes them back to the Revit
 * element. Calculate first runs FillParameters, which copies instance, type and built-in
 * parameters into fields through a temporary cached provider. Every formula method then reads only
 * those fields, so the fields are shared state that must be filled before any formula runs. Each
 * extension starts from a base of scaled lengthen values, split lengthening and a user formula,
 * minus a B_Start/B_End deduction summed from role-specific terms; in roof mode an optional
 * correction is added. Helpers ending in _T turn raw slope angles into cut angles, with separate
 * rules for corner braces, braces and brace groups found through the TotalFrame.
 */
using System;

using Autodesk.Revit.DB;

using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Wpf.Extensions;

using EltaTo.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FormulaManager
{
    /// <summary>
    /// Fields keep the last beam's values between calls, so one instance can serve several beams in
    /// turn as long as FillParameters runs for each. The formulas are built from Iif, and, or and
    /// not calls; because these are method calls, every branch argument is evaluated before one is
    /// chosen.
    /// </summary>
    public class WoodPlateAutoFormulaManager : AutoFormulaManagerBase, IBeamFormulaCalculator
    {
        protected double Roof_Slope;

        /// <summary>
        /// Member depth from beam.GetH(); the offset and Add terms compare it with _d and d_True.
        /// </summary>
        protected double d;
        /// <summary>
        /// Member width from beam.GetB(), used by Sh_Start and Sh_End.
        /// </summary>
        protected double b;
        /// <summary>
        /// Set once in FillParameters from Get_d_True, after both _d and d are assigned; reordering
        /// those reads would leave it stale.
        /// </summary>
        protected double d_True;
        /// <summary>
        /// Layer width: the constructor's currentLayerWidth when given, else the #d parameter. Zero
        /// or negative makes Get_d_True fall back to d.
        /// </summary>
        protected double _d;
        protected double HP;
        protected bool Insert_Right;
        protected bool Insert_Left;
        protected bool Rotated;
        protected bool Header;
        protected bool Butt_End_Join;
        protected double Length;
        protected double Split_Lengthen_Start;
        protected double Split_Lengthen_End;
        protected double Lengthen_End;
        protected double Lengthen_Start;
        private double SAFE_TAN_COS_sin;
        protected double Slope_Angle_Start;
        protected double Slope_Angle_End;
        protected double Slope;
        protected bool TopAndBottomPlate;
        protected double Join_Angle_Start;
        protected double Join_Angle_End;
        protected bool Left;
        protected bool Right;
        protected double Start_Flange;
        protected double End_Flange;
        protected double End_Gap;

        /// <summary>
        /// Read from the beam's type element rather than the instance, unlike Lengthen_Start and
        /// Lengthen_End.
        /// </summary>
        private double LengthenStartType;
        private double LengthenEndType;

        private bool FM_Start;
        private bool FM_End;

        /// <summary>
        /// Read inside their own try block. If the read throws, they keep the previous beam's
        /// value, or 0 on first use.
        /// </summary>
        private int FM_Start_Number;
        private int FM_End_Number;

        /// <summary>
        /// When non-null, replaces the #d parameter as _d for every beam this instance fills.
        /// </summary>
        protected System.Nullable<double> _currentLayerWidth;
        /// <summary>
        /// Chooses whether Calculate writes recalculated Slope_Angle_*_T and Rotated values, or
        /// zeros for the two angles.
        /// </summary>
        private bool _recalculateV;


        private double User_End_Formula;
        private double User_Start_Formula;

        private double Cutback_S;
        private double Cutback_E;

        private bool Sill;
        private bool Top_Header;

        private bool Extend_Start_Configuration;
        private bool Extend_End_Configuration;

        private bool Rotated_180;
        private bool TopDirection;

        private bool _isCornerBrace;
        private bool _isBrace;
        private bool _isBraceGroup;

        private bool Start_TB;
        private bool End_TB;

        private double HH;
        private double Slope_Angle;

        private double Slope_Angle_Start_SF;
        private double Slope_Angle_End_SF;

        private double Slope_Angle_Start_Spaces;
        private double Slope_Angle_End_Spaces;

        private bool RotatedBySlope;

        /// <summary>
        /// Source of tool settings and bracing lookups. It may be null, which the brace checks
        /// tolerate, but B_Start_90 and B_End_90 dereference it directly.
        /// </summary>
        private readonly TotalFrame _frame;

        public WoodPlateAutoFormulaManager(double? currentLayerWidth, bool recalculateV, TotalFrame frame)
        {
            _frame = frame;
            _currentLayerWidth = currentLayerWidth;
            _recalculateV = recalculateV;
        }

        /// <summary>
        /// HP plus half the width difference, applied only when exactly one insert side is set and
        /// the member is not rotated. Example: HP 0, _d 140, d 90 and Insert_Right only gives 25;
        /// Insert_Left only gives −25. Both sides, neither side, or Rotated gives just HP.
        /// </summary>
        protected double ProfileHorizontalOffset()
        {
            return HP + Iif(and(Insert_Right, not(Insert_Left), not(Rotated)), _d / 2 - d / 2,
                   Iif(and(Insert_Left, not(Insert_Right), not(Rotated)), -(_d / 2 - d / 2),
                   0
                   ));
        }


        /// <summary>
        /// Uses _d only when it is positive, so a missing or zero layer width falls back to the
        /// member depth d.
        /// </summary>
        protected double Get_d_True()
        {
            return Iif(_d > 0, _d, d);
        }

        /// <summary>
        /// Unlike the horizontal offset, this ignores Rotated and always yields half the absolute
        /// difference, signed by side. Insert_Right only with _d 140, d 90 gives HP + 25. With _d
        /// 70, d 90 it gives −1 × (35 − 45) = HP + 10. Insert_Left only negates these.
        /// </summary>
        protected double ProfileVerticalOffset()
        {
            return HP + Iif(and(Insert_Right, not(Insert_Left)), Iif(_d > d, 1, -1) * (_d / 2 - d / 2),
                   Iif(and(Insert_Left, not(Insert_Right)), Iif(_d > d, -1, 1) * (_d / 2 - d / 2), 0));
        }

        /// <summary>
        /// Turns the raw start slope angle into the cut angle the other terms use. Corner brace,
        /// plain brace and brace group are checked in that order, so the first match wins.
        /// </summary>
        protected double Slope_Angle_Start_T()
        {
            if (_isCornerBrace)
            {
                // A zero angle stays zero. Otherwise TopDirection and Rotated_180 choose among
                // ±Slope_Angle_Start and ±(_90 − Slope_Angle_Start).
                return Iif(IsZero(abs(Slope_Angle_Start)), 0,
                       Iif(TopDirection,
                       Iif(Rotated_180, Slope_Angle_Start, -(_90 - Slope_Angle_Start)),
                       Iif(Rotated_180, -Slope_Angle_Start, _90 - Slope_Angle_Start)));
            }

            if (_isBrace)
            {
                // FM_Start flips the sign of the complement; a zero angle stays zero.
                return
                Iif(IsZero(abs(Slope_Angle_Start)), 0,
                            Iif(FM_Start, -(_90 - Slope_Angle_Start), _90 - Slope_Angle_Start));
            }

            if (_isBraceGroup)
            {
                // Brace groups ignore the stored start angle and use the member slope, negated
                // unless Rotated.
                return Iif(Rotated, Slope, -Slope);
            }

            // A right angle maps to 0. An angle equal to Slope, or any top and bottom plate,
            // passes through unchanged. An angle that sums with Slope to a right angle gives
            // Slope. Otherwise the complement keeps the angle's sign. Example: Slope 0 and
            // Slope_Angle_Start 30 gives _90 − 30; −30 gives −(_90 − 30).
            return
            Iif(Is90(abs(Slope_Angle_Start)), 0,
                   Iif(or(IsEqual(Slope, Slope_Angle_Start), TopAndBottomPlate), Slope_Angle_Start,
                   Iif(Is90(abs(Slope) + abs(Slope_Angle_Start)), Slope,
                   Iif(Slope_Angle_Start > 0, _90 - Slope_Angle_Start,
                   Iif(Slope_Angle_Start < 0, -(_90 - abs(Slope_Angle_Start)), 0)))));
        }

        /// <summary>
        /// Same rules as Slope_Angle_Start_T applied to the end angle. The corner brace branch
        /// swaps which Rotated_180 case carries the minus sign, and the brace branch keys on
        /// FM_End.
        /// </summary>
        protected double Slope_Angle_End_T()
        {
            if (_isCornerBrace)
            {
                return Iif(IsZero(abs(Slope_Angle_End)), 0,
                       Iif(TopDirection,
                       Iif(Rotated_180, -Slope_Angle_End, _90 - Slope_Angle_End),
                       Iif(Rotated_180, Slope_Angle_End, -(_90 - Slope_Angle_End))));
            }

            if (_isBrace)
            {
                return Iif(IsZero(abs(Slope_Angle_End)), 0,
                       Iif(FM_End, -(_90 - Slope_Angle_End), _90 - Slope_Angle_End));
            }

            if (_isBraceGroup)
            {
                return Iif(Rotated, Slope, -Slope);
            }

            return
            Iif(Is90(abs(Slope_Angle_End)), 0, Iif(or(IsEqual(Slope, Slope_Angle_End), TopAndBottomPlate), Slope_Angle_End,
                   Iif(Is90(abs(Slope) + abs(Slope_Angle_End)), Slope,
                   Iif(Slope_Angle_End > 0, _90 - Slope_Angle_End,
                   Iif(Slope_Angle_End < 0, -(_90 - abs(Slope_Angle_End)), 0)))));
        }

        /// <summary>
        /// Zero when Rotated. Otherwise it is minus half the width times tan of the start cut
        /// angle, less a join correction d/2 / tan(_180 − Join_Angle_Start) / cos(cut). That
        /// correction applies only when the join angle is neither zero nor a right angle.
        /// </summary>
        protected double Sh_Start()
        {
            return Iif(Rotated, 0, -b / 2 * tan(Slope_Angle_Start_T()) -
                   Iif(and(not(Is90(abs(Join_Angle_Start))), not(IsZero(abs(Join_Angle_Start)))),
                       d / 2 / tan(_180 - Join_Angle_Start) / cos(Slope_Angle_Start_T()), 0)
                       );
        }

        /// <summary>
        /// Mirrors Sh_Start with a positive width term, so equal cut angles at both ends shift the
        /// ends in opposite directions.
        /// </summary>
        protected double Sh_End()
        {
            return Iif(Rotated, 0, b / 2 * tan(Slope_Angle_End_T()) -
                   Iif(and(not(Is90(abs(Join_Angle_End))), not(IsZero(abs(Join_Angle_End)))),
                   d / 2 / tan(_180 - Join_Angle_End) / cos(Slope_Angle_End_T()), 0)
                   );
        }

        /// <summary>
        /// Start deduction, subtracted in Calculated_Start_Extension_Base. Each term returns 0
        /// unless its own conditions hold, so several can add up when more than one role flag
        /// (Sill, Header, Top_Header) is set. The leading term covers a Left top and bottom plate
        /// with a square join and either FM flag: half the flange over cos of the raw
        /// Slope_Angle_Start, added for a butt end join and subtracted otherwise.
        /// </summary>
        protected double B_Start()
        {
            return
           (Iif(and(TopAndBottomPlate, IsZero(Join_Angle_Start), Left, not(Header), not(Top_Header), not(Sill), or(FM_Start, FM_End)), Iif(Butt_End_Join, 1, -1) * Start_Flange / 2 / cos(Slope_Angle_Start), 0) +
           B_Start_Add() +
           B_Start_Sill() +
           B_Start_Top_Header() +
           B_Start_Header() +
           B_Start_Other() +
           B_Start_TB() +
           B_Start_90() + B_Start_Top_Plate())
           ;
        }

        /// <summary>
        /// End counterpart of B_Start, keyed on Right instead of Left and on the end flange and
        /// angles.
        /// </summary>
        protected double B_End()
        {
            return
            (Iif(and(TopAndBottomPlate, IsZero(Join_Angle_End), Right, not(Header), not(Top_Header), not(Sill), or(FM_Start, FM_End)), Iif(Butt_End_Join, 1, -1) * End_Flange / 2 / cos(Slope_Angle_End), 0) +
            B_End_Add() +
            B_End_Sill() +
            B_End_Top_Header() +
            B_End_Header() +
            B_End_Other() +
            B_End_TB() +
            B_End_90() + B_End_Top_Plate())
            ;
        }

        /// <summary>
        /// Correction at an angled join when layer width differs from depth. The first sign depends
        /// on which side of _90 the join angle lies. The side factor is +1 for Insert_Right only,
        /// −1 for Insert_Left only, 0 otherwise. This multiplies half the width difference times
        /// tan of the join's departure from _90. Example: d_True 140, d 90, Insert_Right, join
        /// below _90 gives 25 × tan(_90 − Join_Angle_Start).
        /// </summary>
        private double B_Start_Add()
        {
            return Iif(and(not(IsZero(Join_Angle_Start)), not(IsEqual(d_True, d))),
                          Iif(Join_Angle_Start < _90, 1, -1) * Iif(and(Insert_Right, not(Insert_Left)), 1,
                          Iif(and(not(Insert_Right), Insert_Left), -1, 0)) * (d_True - d) / 2 * tan(abs(_90 - Join_Angle_Start)), 0);
        }

        /// <summary>
        /// Both signs are reversed relative to B_Start_Add, so the same insert side and join
        /// geometry move the two ends oppositely.
        /// </summary>
        protected double B_End_Add()
        {
            return Iif(and(not(IsZero(Join_Angle_End)), not(IsEqual(d_True, d))),
                          Iif(Join_Angle_End > _90, 1, -1) * Iif(and(Insert_Right, not(Insert_Left)), -1,
                          Iif(and(not(Insert_Right), Insert_Left), 1, 0)) * (d_True - d) / 2 * tan(abs(_90 - Join_Angle_End)), 0);
        }

        /// <summary>
        /// T-connection term for a non-Left top and bottom plate with a square join, no split
        /// lengthening and a start angle equal to Slope. It uses Cutback_S when positive, else half
        /// the flange, divided by cos of the raw angle. Example: Start_Flange 90, Cutback_S 0,
        /// angle 0 gives 45.
        /// </summary>
        private double B_Start_TB()
        {
            return Iif(and(TopAndBottomPlate, IsZero(Join_Angle_Start), not(Left), not(Header), not(Top_Header), not(Sill), IsZero(Split_Lengthen_Start), IsEqual(Slope, Slope_Angle_Start), Start_TB),
                           Iif(Cutback_S > 0, Cutback_S, Start_Flange / 2) / cos(Slope_Angle_Start), 0);
        }

        /// <summary>
        /// End counterpart, keyed on not Right, Split_Lengthen_End, End_TB and Cutback_E.
        /// </summary>
        private double B_End_TB()
        {
            return Iif(and(TopAndBottomPlate, IsZero(Join_Angle_End), not(Right), not(Header), not(Top_Header), not(Sill), IsZero(Split_Lengthen_End), IsEqual(Slope, Slope_Angle_End), End_TB),
                          Iif(Cutback_E > 0, Cutback_E, End_Flange / 2) / cos(Slope_Angle_End), 0);
        }

        /// <summary>
        /// Skipped for top and bottom plates in roof mode. Otherwise, for Left members with FM_End
        /// set, it adds FM_Start_Number whole start flanges over cos of a negative start cut angle
        /// that differs from Slope. Example: FM_Start_Number 2, Start_Flange 45 gives 90 /
        /// cos(cut).
        /// </summary>
        private double B_Start_Top_Plate()
        {
            if (GLOBAL_STATE.IsRoof() && TopAndBottomPlate)
            {
                return 0;
            }

            return Iif(and(FM_End, Slope_Angle_Start_T() < 0, not(IsEqual(Slope_Angle_Start_T(), Slope)), Left), FM_Start_Number * Start_Flange / cos(Slope_Angle_Start_T()), 0);
        }

        /// <summary>
        /// End counterpart, needing a positive end cut angle, Right and FM_End_Number.
        /// </summary>
        private double B_End_Top_Plate()
        {
            if (GLOBAL_STATE.IsRoof() && TopAndBottomPlate)
            {
                return 0;
            }

            return Iif(and(FM_End, Slope_Angle_End_T() > 0, not(IsEqual(Slope_Angle_End_T(), Slope)), Right), FM_End_Number * End_Flange / cos(Slope_Angle_End_T()), 0);
        }

        /// <summary>
        /// Active only when the ApplyMitterOffToWallToolMitterTopBottomPlates tool setting is on;
        /// needs _frame to be set.
        /// </summary>
        private double B_Start_90()
        {
            if (!_frame.CommonWallFrameInfo.ToolsSettings.ApplyMitterOffToWallToolMitterTopBottomPlates)
            {
                return 0;
            }

            // For a member with |Slope| a right angle and a zero start angle, adds or removes half
            // the flange. FM_Start and a negative Slope each flip the sign, so Slope = −_90
            // without FM_Start gives +Start_Flange/2.
            return Iif(and(Is90(abs(Slope)), IsZero(Slope_Angle_Start)), Iif(FM_Start, -1, 1) * Iif(Slope < 0, 1, -1) * Start_Flange / 2, 0);
        }

        private double B_End_90()
        {
            if (!_frame.CommonWallFrameInfo.ToolsSettings.ApplyMitterOffToWallToolMitterTopBottomPlates)
            {
                return 0;
            }

            // The Slope sign factor is reversed from B_Start_90, so for the same slope the two
            // ends move oppositely.
            return Iif(and(Is90(abs(Slope)), IsZero(Slope_Angle_End)), Iif(FM_Start, -1, 1) * Iif(Slope < 0, -1, 1) * End_Flange / 2, 0);
        }

        /// <summary>
        /// Sill term. It applies only when the member is longer than the flange, the start join is
        /// square, and the slope is zero or equals the cut angle. It is half the flange, negated
        /// when Extend_Start_Configuration is set, plus End_Gap, over cos of the cut angle.
        /// Example: flange 90, gap 5, cut 0 gives 50, or −40 when extended.
        /// </summary>
        private double B_Start_Sill()
        {
            return Iif(and(Sill, (Length > Start_Flange), IsZero(Join_Angle_Start), or(IsZero(Slope), IsEqual(Slope, Slope_Angle_Start_T()))), (Iif(Extend_Start_Configuration, -1, 1) * Start_Flange / 2 + End_Gap) / cos(Slope_Angle_Start_T()), 0);
        }

        /// <summary>
        /// End counterpart, using End_Flange, Extend_End_Configuration and the end cut angle.
        /// </summary>
        private double B_End_Sill()
        {
            return Iif(and(Sill, (Length > End_Flange), IsZero(Join_Angle_End), or(IsZero(Slope), IsEqual(Slope, Slope_Angle_End_T()))), (Iif(Extend_End_Configuration, -1, 1) * End_Flange / 2 + End_Gap) / cos(Slope_Angle_End_T()), 0);
        }

        /// <summary>
        /// Same formula and conditions as B_Start_Sill, gated on Header instead.
        /// </summary>
        private double B_Start_Header()
        {
            return Iif(and(Header, (Length > Start_Flange), IsZero(Join_Angle_Start), or(IsZero(Slope), IsEqual(Slope, Slope_Angle_Start_T()))), (Iif(Extend_Start_Configuration, -1, 1) * Start_Flange / 2 + End_Gap) / cos(Slope_Angle_Start_T()), 0);
        }

        private double B_End_Header()
        {
            return Iif(and(Header, (Length > End_Flange), IsZero(Join_Angle_End), or(IsZero(Slope), IsEqual(Slope, Slope_Angle_End_T()))), (Iif(Extend_End_Configuration, -1, 1) * End_Flange / 2 + End_Gap) / cos(Slope_Angle_End_T()), 0);
        }

        /// <summary>
        /// Like the header term but without the slope condition, so a Top_Header member gets it at
        /// any slope.
        /// </summary>
        private double B_Start_Top_Header()
        {
            return Iif(and(Top_Header, (Length > Start_Flange), IsZero(Join_Angle_Start)), (Iif(Extend_Start_Configuration, -1, 1) * Start_Flange / 2 + End_Gap) / cos(Slope_Angle_Start_T()), 0);
        }

        private double B_End_Top_Header()
        {
            return Iif(and(Top_Header, (Length > End_Flange), IsZero(Join_Angle_End)), (Iif(Extend_End_Configuration, -1, 1) * End_Flange / 2 + End_Gap) / cos(Slope_Angle_End_T()), 0);
        }

        /// <summary>
        /// Fallback for members with none of the plate, header or sill roles. A positive Cutback_S
        /// replaces half the flange before the extend sign and End_Gap apply. Example: Cutback_S
        /// 30, gap 5, not extended, cut 0 gives 35.
        /// </summary>
        private double B_Start_Other()
        {
            return Iif(and(not(TopAndBottomPlate), not(Top_Header), not(Header), not(Sill), (Length > Start_Flange), IsZero(Join_Angle_Start)), (Iif(Extend_Start_Configuration, -1, 1) * Iif(Cutback_S > 0, Cutback_S, Start_Flange / 2) + End_Gap) / cos(Slope_Angle_Start_T()), 0);
        }

        /// <summary>
        /// End counterpart, using Cutback_E and End_Flange.
        /// </summary>
        private double B_End_Other()
        {
            return Iif(and(not(TopAndBottomPlate), not(Top_Header), not(Header), not(Sill), (Length > End_Flange), IsZero(Join_Angle_End)), (Iif(Extend_End_Configuration, -1, 1) * Iif(Cutback_E > 0, Cutback_E, End_Flange / 2) + End_Gap) / cos(Slope_Angle_End_T()), 0);
        }

        /// <summary>
        /// Scales the type-level Lengthen End along the member. It divides by cos(Slope) when the
        /// end cut angle is zero or matches Slope in magnitude, else by cos of the cut angle.
        /// Example: 100 at cut 0 and Slope s gives 100 / cos(s).
        /// </summary>
        private double LengthenEnd_T()
        {
            return LengthenEndType * Iif(or(IsEqual(abs(Slope), abs(Slope_Angle_End_T())), IsZero(Slope_Angle_End_T())), 1 / cos(Slope), 1 / cos(Slope_Angle_End_T()));
        }

        /// <summary>
        /// Start counterpart for the type-level Lengthen Start.
        /// </summary>
        private double LengthenStart_T()
        {
            return LengthenStartType * Iif(or(IsEqual(abs(Slope), abs(Slope_Angle_Start_T())), IsZero(Slope_Angle_Start_T())), 1 / cos(Slope), 1 / cos(Slope_Angle_Start_T()));
        }

        /// <summary>
        /// Same scaling as LengthenEnd_T, applied to the instance Lengthen_End value.
        /// </summary>
        private double Lengthen_End_T()
        {
            return Lengthen_End * Iif(or(IsEqual(abs(Slope), abs(Slope_Angle_End_T())), IsZero(Slope_Angle_End_T())), 1 / cos(Slope), 1 / cos(Slope_Angle_End_T()));
        }

        private double Lengthen_Start_T()
        {
            return Lengthen_Start * Iif(or(IsEqual(abs(Slope), abs(Slope_Angle_Start_T())), IsZero(Slope_Angle_Start_T())), 1 / cos(Slope), 1 / cos(Slope_Angle_Start_T()));
        }

        /// <summary>
        /// Zero when the SLOPE_ANGLE_START value is zero or the member is a top and bottom plate.
        /// Otherwise it takes (half flange + type lengthen − End_Gap), measures it over cos of the
        /// Z-plane angle and over cos of the cut angle, subtracts, and divides by cos(Slope_Angle).
        /// Being 0 for plates, it affects only the non-plate branch of Caclulated_Start_Extension.
        /// </summary>
        private double B_Start_Slope()
        {
            return (Iif(IsZero(Slope_Angle_Start_Spaces), 0, Iif(TopAndBottomPlate, 0,
                   (Start_Flange / 2 + LengthenStartType - End_Gap) / cos(Slope_Angle_Start_SF) -
                   (Start_Flange / 2 + LengthenStartType - End_Gap) / cos(Slope_Angle_Start_T()))
                   )) / cos(Slope_Angle);
        }

        /// <summary>
        /// End counterpart of B_Start_Slope.
        /// </summary>
        private double B_End_Slope()
        {
            return (Iif(IsZero(Slope_Angle_End_Spaces), 0, Iif(TopAndBottomPlate, 0,
                   (End_Flange / 2 + LengthenEndType - End_Gap) / cos(Slope_Angle_End_SF) -
                   (End_Flange / 2 + LengthenEndType - End_Gap) / cos(Slope_Angle_End_T()))
                   )) / cos(Slope_Angle);
        }

        /// <summary>
        /// Zero for non-plates and for plates whose base extension is zero, so it affects only the
        /// plate branch of Caclulated_Start_Extension. Here the type lengthen is subtracted from
        /// half the flange, not added as in B_Start_Slope. Evaluating the base runs B_Start again.
        /// </summary>
        private double B_Start_Extension()
        {
            return Iif(or(not(TopAndBottomPlate), and(TopAndBottomPlate, IsZero(Calculated_Start_Extension_Base()))), 0, (Start_Flange / 2 - LengthenStartType) / cos(Slope_Angle_Start_SF) / cos(Slope_Angle) -
                          (Start_Flange / 2 - LengthenStartType) / cos(Slope_Angle_Start_T()));
        }

        /// <summary>
        /// End counterpart of B_Start_Extension.
        /// </summary>
        private double B_End_Extension()
        {
            return Iif(or(not(TopAndBottomPlate), and(TopAndBottomPlate, IsZero(Calculated_End_Extension_Base()))), 0, (End_Flange / 2 - LengthenEndType) / cos(Slope_Angle_End_SF) / cos(Slope_Angle) -
                          (End_Flange / 2 - LengthenEndType) / cos(Slope_Angle_End_T()));
        }

        /// <summary>
        /// Returns the base value, plus roof corrections only in roof mode with
        /// UseAdditionalFormulasRoof set. A null frame, info or tools settings counts as off.
        /// </summary>
        public virtual double Caclulated_End_Extension()
        {
            var ret = Calculated_End_Extension_Base();

            if (GLOBAL_STATE.IsRoof())
            {
                if (_frame?.CommonWallFrameInfo?.ToolsSettings?.UseAdditionalFormulasRoof ?? false)
                {
                    if (TopAndBottomPlate)
                    {
                        // Plates get a correction only when the SLOPE_ANGLE_END value is non-zero
                        // and the member is not RotatedBySlope.
                        if (!Slope_Angle_End_Spaces.IsZero() && !RotatedBySlope)
                        {
                            // A strictly positive base adds B_End_Extension; a zero or negative
                            // base subtracts it. B_End_Slope is 0 for plates.
                            if(ret.IsMoreAndNotEqual(0))
                            {
                                ret = ret + B_End_Slope() + B_End_Extension();
                            }
                            else
                            {
                                ret = ret + B_End_Slope() - B_End_Extension();
                            }
                        }
                    }
                    else
                    {
                        // For non-plates B_End_Extension is 0, so only B_End_Slope changes the
                        // value.
                        ret = ret + B_End_Slope() - B_End_Extension();
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Both scaled lengthen values, minus the B_End deduction, plus Split_Lengthen_End over
        /// cos(Slope) and User_End_Formula. Example: lengthens 100 and 0 at Slope 0, B_End 45, no
        /// split or user value gives 55.
        /// </summary>
        private double Calculated_End_Extension_Base()
        {
            return Lengthen_End_T() + LengthenEnd_T() - B_End() + Split_Lengthen_End / cos(Slope) + User_End_Formula;
        }

        /// <summary>
        /// Start counterpart of Caclulated_End_Extension, with the same roof gating and sign rule.
        /// </summary>
        public virtual double Caclulated_Start_Extension()
        {
            var ret = Calculated_Start_Extension_Base();

            if (GLOBAL_STATE.IsRoof())
            {
                if (_frame?.CommonWallFrameInfo?.ToolsSettings?.UseAdditionalFormulasRoof ?? false)
                {
                    if (TopAndBottomPlate)
                    {
                        if (!Slope_Angle_Start_Spaces.IsZero() && !RotatedBySlope)
                        {
                            if(ret.IsMoreAndNotEqual(0))
                            {
                                ret = ret + B_Start_Slope() + B_Start_Extension();
                            }
                            else
                            {
                                ret = ret + B_Start_Slope() - B_Start_Extension();
                            }
                            
                        }
                    }
                    else
                    {
                        ret = ret + B_Start_Slope() - B_Start_Extension();
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Start counterpart of Calculated_End_Extension_Base.
        /// </summary>
        private double Calculated_Start_Extension_Base()
        {
            return Lengthen_Start_T() + LengthenStart_T() - B_Start() + Split_Lengthen_Start / cos(Slope) + User_Start_Formula;
        }

        /// <summary>
        /// Fills the fields for this beam, then writes results. Any exception is swallowed: a
        /// failure while filling writes nothing, and a failure while writing keeps earlier writes
        /// and skips the rest.
        /// </summary>
        public void Calculate(Element beam, CalculateFormulasForEnds calculateEnds = CalculateFormulasForEnds.Both)
        {
            try
            {
                FillParameters(beam);

                // All writes depend on GLOBAL_SETTINGS.ENABLE_PARAMETER_CACHE; with it off, the
                // parameters are read but nothing is written.
                if (GLOBAL_SETTINGS.ENABLE_PARAMETER_CACHE)
                {
                    // calculateEnds limits which ends are written. The final value goes to the
                    // built-in extension parameter, and the uncorrected base to a named parameter.
                    if (CalculateFormulasForEndsExtensions.IsStartCalculatable(calculateEnds))
                    {
                        FramingParameterUtils.SetParameterValue(beam, BuiltInParameter.STRUCTURAL_BEAM_END0_EXTENSION, Caclulated_Start_Extension());
                        FramingParameterUtils.SetParameterValue(beam, "Calculated_Start_Extension", Calculated_Start_Extension_Base());
                    }

                    if (CalculateFormulasForEndsExtensions.IsEndCalculatable(calculateEnds))
                    {
                        FramingParameterUtils.SetParameterValue(beam, BuiltInParameter.STRUCTURAL_BEAM_END1_EXTENSION, Caclulated_End_Extension());
                        FramingParameterUtils.SetParameterValue(beam, "Calculated_End_Extension", Calculated_End_Extension_Base());
                    }

                    // The slope angle T parameters are written whatever calculateEnds says.
                    // Rotated is written only on this path; the else path leaves it unchanged.
                    if (_recalculateV)
                    {
                        FramingParameterUtils.SetParameterValue(beam, "Slope_Angle_Start_T", Slope_Angle_Start_T_RecalculatedV(beam));
                        FramingParameterUtils.SetParameterValue(beam, "Slope_Angle_End_T", Slope_Angle_End_T_RecalculatedV(beam));
                        FramingParameterUtils.SetParameterValue(beam, "Rotated", Rotated_Recalculated());
                    }
                    else
                    {
                        FramingParameterUtils.SetParameterValue(beam, "Slope_Angle_Start_T", 0);
                        FramingParameterUtils.SetParameterValue(beam, "Slope_Angle_End_T", 0);
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// With a non-zero end join angle, returns _90 − Join_Angle_End whichever side of _90 it
        /// lies; otherwise the ordinary end cut angle. Example: join _90 + 20 gives −20.
        /// </summary>
        private double Slope_Angle_End_T_RecalculatedV(Element beam)
        {
            return Iif(not(IsZero(Join_Angle_End)), Iif(Join_Angle_End > _90, _90 - Join_Angle_End,
                    _90 - Join_Angle_End), Slope_Angle_End_T());
        }

        /// <summary>
        /// Start counterpart with the opposite sign: join angle _90 + 20 gives 20.
        /// </summary>
        private double Slope_Angle_Start_T_RecalculatedV(Element beam)
        {
            return Iif(not(IsZero(Join_Angle_Start)), Iif(Join_Angle_Start > _90, Join_Angle_Start - _90,
                    Join_Angle_Start - _90), Slope_Angle_Start_T());
        }

        /// <summary>
        /// Reports the member as rotated once either join angle is non-zero, even when the Rotated
        /// parameter is false.
        /// </summary>
        private bool Rotated_Recalculated()
        {
            return or(Rotated, not(IsZero(Join_Angle_End)), not(IsZero(Join_Angle_Start)));
        }


        /// <summary>
        /// Must run before any formula method. A read that throws leaves later fields holding the
        /// previous beam's values, and the exception reaches Calculate.
        /// </summary>
        public void FillParameters(Element beam)
        {
            try
            {
                // Installs a cache provider bound to this beam for the reads below; the finally
                // block clears it so later reads do not hit this beam's cache.
                FramingParameterUtils.SetCachedParametersProvider(new ElementPersistedParameterPlusMemoryCacheProvider(beam));

                TopAndBottomPlate = FramingParameterUtils.GetParameterValueInstaceOrTypeBooleanNotNulable(beam, "Top&Bottom Plate");
                Left = FramingParameterUtils.GetParameterValueInstaceOrTypeBooleanNotNulable(beam, "Left");
                Right = FramingParameterUtils.GetParameterValueInstaceOrTypeBooleanNotNulable(beam, "Right");
                Slope = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "Slope");
                Start_Flange = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "Start Flange");
                End_Flange = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "End Flange");
                End_Gap = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "End Gap");
                Slope_Angle_Start = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "Slope_Angle_Start");
                Slope_Angle_End = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "Slope_Angle_End");
                Join_Angle_Start = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "Join_Angle_Start");
                Join_Angle_End = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "Join_Angle_End");
                Roof_Slope = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "Roof Slope");

                // _d must be set before d_True is derived below.
                if (_currentLayerWidth != null)
                {
                    _d = _currentLayerWidth.Value;
                }
                else
                {
                    _d = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "#d");
                }

                // d and b come from the element's section, not from named parameters.
                d = beam.GetH();
                b = beam.GetB();
                Length = beam.GetParameterValueAsDoubleNotNullable(BuiltInParameter.STRUCTURAL_FRAME_CUT_LENGTH);
                // Depends on _d and d already being assigned above.
                d_True = Get_d_True();

                HP = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "HP");
                Insert_Right = FramingParameterUtils.GetParameterValueInstaceOrTypeBooleanNotNulable(beam, "Insert_Right");
                Insert_Left = FramingParameterUtils.GetParameterValueInstaceOrTypeBooleanNotNulable(beam, "Insert_Left");
                Rotated = FramingParameterUtils.GetParameterValueInstaceOrTypeBooleanNotNulable(beam, "Rotated");
                Header = FramingParameterUtils.GetParameterValueInstaceOrTypeBooleanNotNulable(beam, "Header");
                Butt_End_Join = FramingParameterUtils.GetParameterValueInstaceOrTypeBooleanNotNulable(beam, "Butt End Join");

                Split_Lengthen_Start = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "Split_Lengthen_Start");
                Split_Lengthen_End = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "Split_Lengthen_End");
                Lengthen_End = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "Lengthen_End");
                Lengthen_Start = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "Lengthen_Start");

                FM_Start = FramingParameterUtils.GetParameterValueInstaceOrTypeBooleanNotNulable(beam, GLOBAL_PARAMETERS.FM_START);
                FM_End = FramingParameterUtils.GetParameterValueInstaceOrTypeBooleanNotNulable(beam, GLOBAL_PARAMETERS.FM_END);

                // These two integer reads may fail without stopping the fill.
                try
                {
                    FM_Start_Number = FramingParameterUtils.GetParameterValueInstaceOrTypeIntNotNulable(beam, "FM Start Number");
                    FM_End_Number = FramingParameterUtils.GetParameterValueInstaceOrTypeIntNotNulable(beam, "FM End Number");
                }
                catch
                {

                }


                // Type-level lengthen values come from the beam's type element.
                LengthenStartType = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam.GetObjectTypeAsElement(), "Lengthen Start");
                LengthenEndType = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam.GetObjectTypeAsElement(), "Lengthen End");

                User_End_Formula = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "User_End_Formula");
                User_Start_Formula = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "User_Start_Formula");
                Cutback_S = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "Cutback_S");
                Cutback_E = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "Cutback_E");
                Sill = FramingParameterUtils.GetParameterValueInstaceOrTypeBooleanNotNulable(beam, GLOBAL_PARAMETERS.IsSill);
                Top_Header = FramingParameterUtils.GetParameterValueInstaceOrTypeBooleanNotNulable(beam, GLOBAL_PARAMETERS.IsTopSupportHeader);
                Extend_Start_Configuration = FramingParameterUtils.GetParameterValueInstaceOrTypeBooleanNotNulable(beam, GLOBAL_PARAMETERS.ExtendStart);
                Extend_End_Configuration = FramingParameterUtils.GetParameterValueInstaceOrTypeBooleanNotNulable(beam, GLOBAL_PARAMETERS.ExtendEnd);
                Rotated_180 = FramingParameterUtils.GetParameterValueAsBooleanNotNullable(beam, GLOBAL_PARAMETERS.ROTATED180);
                TopDirection = FramingParameterUtils.GetParameterValueAsBooleanNotNullable(beam, "Top Direction");

                Start_TB = FramingParameterUtils.GetParameterValueAsBooleanNotNullable(beam, GLOBAL_PARAMETERS.IS_T_CONNECTION_START);
                End_TB = FramingParameterUtils.GetParameterValueAsBooleanNotNullable(beam, GLOBAL_PARAMETERS.IS_T_CONNECTION_END);

                // Bracing and Corner Bracing
                _isCornerBrace = IsCornerBrace(beam);
                // IsBrace is true only for segments that are not corner braces, so these two flags
                // never both hold; the group flag is independent.
                _isBrace = IsBrace(beam);
                _isBraceGroup = IsBraceGroup(beam);

                HH = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "HH");
                Slope_Angle = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "Slope_Angle");

                // Z-plane slope angles used by the roof corrections B_*_Slope and B_*_Extension.
                Slope_Angle_Start_SF = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam, GLOBAL_PARAMETERS.SLOPE_ANGLE_START_ON_Z_Plane);
                Slope_Angle_End_SF = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam, GLOBAL_PARAMETERS.SLOPE_ANGLE_END_ON_Z_PLANE);

                // Zero values here switch off the roof corrections.
                Slope_Angle_Start_Spaces = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam, GLOBAL_PARAMETERS.SLOPE_ANGLE_START);
                Slope_Angle_End_Spaces = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(beam, GLOBAL_PARAMETERS.SLOPE_ANGLE_END);
                RotatedBySlope = FramingParameterUtils.GetParameterValueAsBooleanNotNullable(beam, GLOBAL_PARAMETERS.ROTATED_BY_SLOPE);
            }
            finally
            {
                FramingParameterUtils.SetCachedParametersProvider(null);
            }
        }

        /// <summary>
        /// False when there is no frame, no bracing segment for the beam's UniqueId, or no
        /// settings.
        /// </summary>
        private bool IsCornerBrace(Element beam)
        {
            if (_frame is null)
            {
                return false;
            }
            return _frame.FindBracingSegmentByBeamUid(beam?.UniqueId)?.BracingSettings?.IsCornerBrace ?? false;
        }

        /// <summary>
        /// True only when a bracing segment exists and its settings say IsCornerBrace is false. A
        /// segment with null settings counts as neither kind of brace.
        /// </summary>
        private bool IsBrace(Element beam)
        {
            if (_frame is not null)
            {
                var bracingSegment = _frame.FindBracingSegmentByBeamUid(beam?.UniqueId);

                if (bracingSegment is not null)
                {
                    if (bracingSegment.BracingSettings?.IsCornerBrace == false)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// True when the frame holds a bracing group segment for the beam's UniqueId; false when
        /// there is no frame.
        /// </summary>
        private bool IsBraceGroup(Element beam)
        {
            return _frame?.FindBracingGroupSegmentByBeamUid(beam?.UniqueId) is not null;
        }
    }
}
