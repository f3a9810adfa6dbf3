/*
 * Holds the bottom-plate framing settings and keeps them in step with an editable list of rule
 * parameters. The setup order is UpdateFromRuleParameters, which stores the document and copies
 * rule values into the properties, then UpdateFrameEndOffsetRuleParameters for the end-offset
 * values. CreateFrameEndOffsetRuleParameters builds the nested end-offset rules. Edits arrive
 * through PropertyChangedMy, which re-applies read-only states and upper limits between dependent
 * rules before forwarding the event. Every rule name is GroupName plus a suffix, so the default
 * group gives names such as "Bottom PlateBottom_Plate_N_Rule". DefaultBottomPlatePad is the same
 * configuration with no bottom plates.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Ac.Mui;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Document = Autodesk.Revit.DB.Document;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class BottomPlateFrameInfoSingle : StudGroupFrameInfoBase
    {
        public bool CutBottomPlate { get; set; } = true;
        public int Bottom_Plate_N { get; set; } = 1;
        public int RowCount { get; set; } = 1;

        private SideOffsetBase _additionalOffset = new SideOffsetBase();

        /// <summary>
        /// Null until a collection is assigned through RuleParameters; AddEmptyRule and
        /// PropertyChangedMy need it to be set.
        /// </summary>
        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters;

        /// <summary>
        /// Handler that PropertyChangedMy calls at its end for every sender, including senders that
        /// are not rule parameters.
        /// </summary>
        [XmlIgnore]
        public PropertyChangedEventHandler PropertyChangedHandler;

        /// <summary>
        /// Child list of the hidden group rule that CreateFrameEndOffsetRuleParameters adds;
        /// UpdateFrameEndOffsetRuleParameters reads values back from it by name.
        /// </summary>
        private ObservableCollectionEx<RuleParameterExtended> _frameEndOffsetParameters =
            new ObservableCollectionEx<RuleParameterExtended>();

        /// <summary>
        /// Assigned only in UpdateFromRuleParameters, so the length rules and change handling use a
        /// null document before that call.
        /// </summary>
        private Document _doc;

        public BottomPlateFrameInfoSingle()
        {
            // The group name becomes the prefix of every rule name this class looks up.
            GroupName = "Bottom Plate";
            StudsType = Classes.Mark.StudType.BottomStud;
        }

        public bool DoNotRotateBySlope { get; set; }

        public BridgingCutType CutType { get; set; }
        public int CountOfUncutPlatesThroughOpening { get; set; }
        public int BuildInPlaceRowCount { get; set; }

        /// <summary>
        /// Builds a new BottomPlateFrameInfo, not an instance of this class.
        /// </summary>
        public static BottomPlateFrameInfo GetConfig()
        {
            return new BottomPlateFrameInfo();
        }

        [XmlIgnore]
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters
        {
            get { return _ruleParameters; }
            set { _ruleParameters = value; }
        }

        public SideOffsetBase AdditionalOffset
        {
            get { return _additionalOffset; }
            set { _additionalOffset = value; }
        }

        /// <summary>
        /// Each dependent pair sits in its own try block, so a missing parameter in one pair does
        /// not stop the other. If the plate count becomes 0, the cut-bottom rule turns read-only
        /// and the unsplit-plates rule is capped at 0. If the row count becomes 0, the
        /// build-in-place row rule turns read-only and is capped in the same way.
        /// </summary>
        public override void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            var rule = sender as RuleParameterExtended;
            if (rule != null)
            {
                try
                {
                    if (rule.Name == GroupName + "Bottom_Plate_N_Rule")
                    {
                        int bottom_Plate_N = GetBottomPlateN();

                        _ruleParameters.SetReadOnlyForParameter(GroupName + "ruleCutBottom", bottom_Plate_N == 0);

                        SynchronizeWithRowCount(GetCountOfUnsplitPlatesRp(), bottom_Plate_N);
                    }
                }
                catch
                {
                }
                try
                {
                    if (rule.Name == GroupName + "bottomPlateRowCountRule")
                    {
                        int value = rule.GetValueInteger(1);

                        _ruleParameters.SetReadOnlyForParameter(GroupName + "BuildInPlaceRowNumber", value == 0);

                        SynchronizeWithRowCount(_ruleParameters.FindParameter(GroupName + "BuildInPlaceRowNumber"),
                            value);
                    }
                }
                catch
                {
                }
                // Passes the rule on to the three-argument overload together with the stored
                // document and the full rule list.
                PropertyChangedMy(rule, _doc, RuleParameters);
            }
            if (PropertyChangedHandler != null)
            {
                PropertyChangedHandler(sender, e);
            }
        }

        /// <summary>
        /// Lowers the value to count when it is larger, and always rewrites the tooltip limits. For
        /// example, with count 2 and a stored value of 3, the value becomes "2" and the tooltip
        /// becomes "maximum2;minimum0". A value below the limit is left unchanged, and a null
        /// parameter is ignored.
        /// </summary>
        private void SynchronizeWithRowCount(RuleParameterExtended rp,int count)
        {
            if (rp != null)
            {
                if (rp.GetValueInteger(CountOfUncutPlatesThroughOpening) > count)
                {
                    rp.ValueString = count.ToString();
                }
                rp.ToolTipDescription = String.Format("maximum{0};minimum0", count);
            }
        }

        protected void AddEmptyRule()
        {
            RuleParameterExtended rp = GetEmptyRule(GroupName);

            _ruleParameters.Add(rp);
        }

        /// <summary>
        /// Static so that any group can create a blank spacer row: a label-typed rule with an empty
        /// caption and a value of two spaces.
        /// </summary>
        public static RuleParameterExtended GetEmptyRule(string groupName)
        {
            RuleParameterExtended rp = new RuleParameterExtended()
            {
                Name = groupName + "ruleEmpty",
                Caption = ""

            };
            rp.SetDataType(typeof(System.Windows.Controls.Label));
            rp.ValueString = "  ";
            return rp;
        }

        /// <summary>
        /// Adds a hidden group row whose value object is the child list, then appends four children
        /// in order: the first offset, the connection-angle flag, the second offset and the
        /// bisection-angle flag. The last three are shown only when the argument is true or
        /// GLOBAL_SETTINGS.OPEN_ALL_TREE is set. An exception stops the sequence, but the rows
        /// already added stay in place.
        /// </summary>
        public void CreateFrameEndOffsetRuleParameters(bool recalculateByConnectionAngleIsVisible = false)
        {
            try
            {
                var rp = new RuleParameterExtended();
                rp.IsVisible = false;
                rp.ToolTipDescription = "Black";
                rp.Name = "frameEndOffsetParametersGroup";
                rp.Caption = Localization.GetString("globalCaptionFrameExtensionParametersTopBottom");
                rp.ValueObject = _frameEndOffsetParameters;
                RuleParameters.Add(rp);


                var offsetP = RuleParameterExtended.CreateLength(_doc, GroupName + "rpFrameHostEndOffset",
                    Localization.GetString("globalCaptionOffset"), AdditionalOffset.OffsetFirst, "", true, false,
                    GroupName);

                // Both offset rows are validated as doubles through a weak delegate.
                offsetP.ValidationCallback =
                    new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble, false);
                _frameEndOffsetParameters.Add(offsetP);

                var ruleRe = new RuleParameterExtended()
                {
                    IsVisible = recalculateByConnectionAngleIsVisible || GLOBAL_SETTINGS.OPEN_ALL_TREE,
                    Group = GroupName,
                    Name = GroupName + "ruleRecalculateFrameHostEndOffsetByConnectionAngle",
                    Caption = Localization.GetString("globalCaptionRecalculateFrameHostEndOffsetByConnectionSlope"),
                    ValueString = Convert.ToString(AdditionalOffset.RecalculateOffsetByConnectionAngle)
                };
                ruleRe.SetDataType(typeof(Boolean));
                _frameEndOffsetParameters.Add(ruleRe);

                var offsetPsecond = RuleParameterExtended.CreateLength(_doc, GroupName + "rpFrameHostEndOffsetSecond",
                    Localization.GetString("globalCaptionOffset"), AdditionalOffset.OffsetSecond, "", true, false,
                    GroupName);
                offsetPsecond.IsVisible = recalculateByConnectionAngleIsVisible || GLOBAL_SETTINGS.OPEN_ALL_TREE;
                offsetPsecond.ValidationCallback =
                    new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble, false);
                _frameEndOffsetParameters.Add(offsetPsecond);

                var ruleReByBisectingAngle = new RuleParameterExtended()
                {
                    IsVisible = recalculateByConnectionAngleIsVisible || GLOBAL_SETTINGS.OPEN_ALL_TREE,
                    Group = GroupName,
                    Name = GroupName + "ruleRecalculateFrameHostEndOffsetByBisectingAngle",
                    Caption = Localization.GetString("globalCaptionRecalculateFrameHostEndOffsetByBisectionSlope"),
                    ValueString = Convert.ToString(AdditionalOffset.RecalculateOffsetByBisectionAngle)
                };
                ruleReByBisectingAngle.SetDataType(typeof(Boolean));
                _frameEndOffsetParameters.Add(ruleReByBisectingAngle);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each value is read from its rule, with the current property value as the fallback. The
        /// two lookups in try blocks keep their old values if the rule is missing. The end-offset
        /// values are refreshed last, once the document has been stored.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            _doc = doc;
            // The base update runs first and writes nothing back to the group rules.
            base.UpdateFromRuleParametersBASE(_ruleParameters, doc, writeRulesToGU: false);

            try
            {
                Bottom_Plate_N = GetBottomPlateN();
            }
            catch
            {
            }
            try
            {
                CountOfUncutPlatesThroughOpening = GetCountOfUnsplitPlatesRp().GetValueInteger(CountOfUncutPlatesThroughOpening);
            }
            catch
            {
            }

            BuildInPlaceRowCount = _ruleParameters.UpdateInt(GroupName + "BuildInPlaceRowNumber", BuildInPlaceRowCount);

            RowCount = _ruleParameters.UpdateInt(GroupName + "bottomPlateRowCountRule", RowCount);

            CutBottomPlate = _ruleParameters.UpdateBoolean(GroupName + "ruleCutBottom", CutBottomPlate);

            // The stored flag is the negation of the Boolean the rule returns.
            DoNotRotateBySlope = !_ruleParameters.UpdateBoolean(GroupName + "ruleDoNotRotateBySlope", DoNotRotateBySlope);

            Rotate90 = _ruleParameters.UpdateBoolean(GroupName + "ruleRotate90", Rotate90);

            ExtendEnds = _ruleParameters.UpdateBoolean(GroupName + "rpExtendEnds", ExtendEnds);

            CutType = _ruleParameters.UpdateEnum("ruleCutType", CutType);


            UpdateFrameEndOffsetRuleParameters();
        }

        /// <summary>
        /// Returns whatever FindParameter gives for the unsplit-plates rule; the callers wrap it in
        /// try blocks or null checks.
        /// </summary>
        private RuleParameterExtended GetCountOfUnsplitPlatesRp()
        {
            return _ruleParameters.FindParameter(GroupName + "CountOfUncutPlatesThroughOpeningRule");
        }

        private int GetBottomPlateN()
        {
            return _ruleParameters.FindParameter(GroupName + "Bottom_Plate_N_Rule").GetValueInteger(this.Bottom_Plate_N);
        }

        /// <summary>
        /// Finds each child rule by name with First. A missing rule throws, the exception is
        /// caught, and that field keeps its previous value. Lengths are converted through the
        /// stored document.
        /// </summary>
        public void UpdateFrameEndOffsetRuleParameters()
        {
            try
            {
                _additionalOffset.OffsetFirst =
                    _frameEndOffsetParameters.First(x => x.Name == GroupName + "rpFrameHostEndOffset")
                        .GetLenghtValueDoubleFromDoubleOfFractional(_doc, _additionalOffset.OffsetFirst);
            }
            catch
            {
            }

            try
            {
                _additionalOffset.OffsetSecond =
                    _frameEndOffsetParameters.First(x => x.Name == GroupName + "rpFrameHostEndOffsetSecond")
                        .GetLenghtValueDoubleFromDoubleOfFractional(_doc, -_additionalOffset.OffsetSecond);
            }
            catch
            {
            }

            try
            {
                _additionalOffset.RecalculateOffsetByConnectionAngle =
                    _frameEndOffsetParameters
                        .First(x => x.Name == GroupName + "ruleRecalculateFrameHostEndOffsetByConnectionAngle")
                        .GetValueBoolean();
            }
            catch
            {
            }

            try
            {
                _additionalOffset.RecalculateOffsetByBisectionAngle =
                    _frameEndOffsetParameters
                        .First(x => x.Name == GroupName + "ruleRecalculateFrameHostEndOffsetByBisectingAngle")
                        .GetValueBoolean();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs only when CutBottomPlate is false, and then always sets it to true. If no uncut
        /// plates were set and plates exist, one plate is kept uncut instead. For example,
        /// CutBottomPlate false, 0 uncut plates and Bottom_Plate_N 2 become true, 1 and 2.
        /// </summary>
        public void MigrateCutBottomPlateSettings()
        {
            if (!CutBottomPlate)
            {
                CutBottomPlate = true;
                if (CountOfUncutPlatesThroughOpening == 0)
                {
                    if (Bottom_Plate_N>0)
                    { 
                        CountOfUncutPlatesThroughOpening = 1;
                        return;
                    }
                    CountOfUncutPlatesThroughOpening = 0;
                }
            }
        }
    }

    /// <summary>
    /// Bottom-plate settings with both the plate count and the uncut-through-opening count set to
    /// zero.
    /// </summary>
    public class DefaultBottomPlatePad : BottomPlateFrameInfoSingle
    {
        public DefaultBottomPlatePad()
        {
            Bottom_Plate_N = 0;
            CountOfUncutPlatesThroughOpening = 0;
        }
    }
}
