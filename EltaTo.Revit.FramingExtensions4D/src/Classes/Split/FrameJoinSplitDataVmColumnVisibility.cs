/*
 * Computes WPF visibility values for the columns of a split-settings grid from the T/V join flags,
 * the custom join identity and the wall join type, all fixed at construction. Each property is
 * recomputed on every read. LengthenByConnectedLayerVisibility and ConnectToLinkedWallVisibility
 * also read global tool state from GLOBAL_STATE, so their results can change between reads without
 * any change in this object.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using System.Windows;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Split
{
    public class FrameJoinSplitDataVmColumnVisibility
    {
        private readonly bool _isTJoin;
        private readonly bool _isVJoin;
        private readonly CustomJoinTypeIdentity _identity;
        private readonly WallJoinType _connectionType;

        public FrameJoinSplitDataVmColumnVisibility(bool isTJoin, bool isVJoin, CustomJoinTypeIdentity identity, WallJoinType connectionType)
        {
            this._connectionType = connectionType;
            this._identity = identity;
            this._isVJoin = isVJoin;
            this._isTJoin = isTJoin;
        }
        public Visibility SplitTypeVisibility { get { if (this._isTJoin) { return Visibility.Hidden; } else { return Visibility.Visible; } } }
        public Visibility LengthenByConnectedLayerVisibility
        {
            get
            {
                if (this._identity != null)
                {
                    // When an identity is present, free ends and F split joins hide the column
                    // before any later rule is checked.
                    if (WallJoinTypeUtils.IsTotalyFreeEnd(this._connectionType) || WallJoinTypeUtils.IsFSplittedJoin(this._connectionType))
                    {
                        return Visibility.Hidden;
                    }
                }
                // An FTI join shows the column only when the identity exists, uses top and bottom
                // plates only, and its frame type allows a T-join without splits. Otherwise it is
                // hidden, whatever the T and V flags say.
                if (this._connectionType == WallJoinType.FTI)
                {
                    if (this._identity != null && this._identity.IsTopBottomPlatesOnly() && LayerJoinUtilities.IsTJoinAllowedWithoutSplits(this._identity.FrameType))
                    {
                        return Visibility.Visible;
                    }
                    return Visibility.Hidden;
                }
                // Every remaining case shows the column only for a join that is neither T nor V
                // while the wood tool is active.
                if (this._isTJoin || this._isVJoin || !GLOBAL_STATE.IsWoodTool())
                {
                    return Visibility.Hidden;
                }
                return Visibility.Visible;
            }
        }
        /// <summary>
        /// Shown only for a non-T join in wall context.
        /// </summary>
        public Visibility ConnectToLinkedWallVisibility { get { if (this._isTJoin || !GLOBAL_STATE.IsWall()) { return Visibility.Hidden; } else { return Visibility.Visible; } } }
        /// <summary>
        /// This property and VisibleForVJoin give the same result: visible only for V-joins.
        /// </summary>
        public Visibility CutEndByConnectionAngleVisibility { get { if (!this._isVJoin) { return Visibility.Hidden; } else { return Visibility.Visible; } } }
        public Visibility VisibleForVJoin { get { if (!this._isVJoin) { return Visibility.Hidden; } else { return Visibility.Visible; } } }
        
    }
}
