/*
 * Builds the choice lists (rule parameters) that the details-on-vertical-face settings bind to,
 * and stores them on a DetailOnVerticalConfig model. Init fills the beam-type list from the
 * document, moves stud sides saved as FromLeft or FromRight to their frame-based values outside
 * the steel tool, and creates the stud-side, plate-side and origin-point lists. Each list is
 * preselected from the model's matching default. Choices are stored as enum names in strings.
 * UpdateDefaultStudsSides works the other way, parsing the current selections back into the
 * model's default fields, so it reads only lists Init has already created.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using EltaTo.CommonControls.UI.ItemsSelection;
using Autodesk.Revit.DB;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using System;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    public class DetailOnVerticalConfigVm
    {
        /// <summary>
        /// The model is shared with the caller, and every write in this class goes into it.
        /// </summary>
        private readonly DetailOnVerticalConfig _model;


        public DetailOnVerticalConfigVm(DetailOnVerticalConfig model)
        {
            _model = model;
        }

        /// <summary>
        /// The material-class type cache from InitMaterialClassTypes is passed to InitBeamTypeRule;
        /// the side and origin lists depend only on model defaults.
        /// </summary>
        public void Init(UIDocument doc, TypesFilter typesFilter)
        {
            var faceBasedBeams = DefaultSettingsUtilities.InitMaterialClassTypes(doc.Document);
            InitBeamTypeRule(doc, faceBasedBeams, typesFilter); 
            InitSides();
            InitOriginPoint();
        }

        private void InitSides()
        {
            // Outside the steel tool, settings saved with FromLeft or FromRight are moved to the
            // frame-based values before the stud-side choice list is built.
            if (!GLOBAL_STATE.IsSteelTool() && _model.DefaultStudSide == OffsetFromType.FromLeft)
            {  // if the StudSide comes from older version
                _model.DefaultStudSide = OffsetFromType.FromFrameLeft;
            }

            if (!GLOBAL_STATE.IsSteelTool() && _model.DefaultStudSide == OffsetFromType.FromRight)
            {
                // if the StudSide comes from older version
                _model.DefaultStudSide = OffsetFromType.FromFrameRight;
            }

            // The lists are built after the conversion above so the preselected name matches a
            // frame-based key. For example, FromLeft in the wood tool becomes FromFrameLeft, which
            // the wood branch adds as a key.
            _model.RpStudSide = CreateStudSideRuleParameter(_model.DefaultStudSide);
            _model.RpPlateSide = CreatePlateSideRuleParameter(_model.DefaultPlateSide);
        }

        /// <summary>
        /// Keys are OffsetFromType names and captions are localized. ValueString is set to
        /// selectedValue's name without checking that it is one of the keys added here.
        /// </summary>
        public static RuleParameterExtended CreateStudSideRuleParameter(OffsetFromType selectedValue)
        {
            var baseStudRP = new RuleParameterExtended()
            { Name = "rpStudSide", Caption = FramingLocalizationUtils.GetString("globalCaptionLocationOnStud") };

            // In the steel tool, FromLeft and FromRight are offered under the open-face and
            // closed-face captions, because the inner check replaces the left and right captions.
            if (GLOBAL_STATE.IsSteelTool())
            {
                string openSide = Ac.Mui.Localization.GetString("globalCaptionLeftFace");
                string closedSide = Ac.Mui.Localization.GetString("globalCaptionRightFace");
                if (GLOBAL_STATE.IsSteelTool())
                {
                    openSide = Ac.Mui.Localization.GetString("globalCaptionOpenFace");
                    closedSide = Ac.Mui.Localization.GetString("globalCaptionClosedFace");
                }   
                baseStudRP.AddKeyValue(Enum.GetName(typeof(OffsetFromType), OffsetFromType.FromLeft),
                    openSide, "");
                baseStudRP.AddKeyValue(Enum.GetName(typeof(OffsetFromType), OffsetFromType.FromRight),
                    closedSide, "");
            }

            // Frame-left and frame-right entries are added only in the wood tool.
            if (GLOBAL_STATE.IsWoodTool())
            {
                baseStudRP.AddKeyValue(Enum.GetName(typeof(OffsetFromType), OffsetFromType.FromFrameLeft),
                    OffsetFromTypeUtils.GetCaption(OffsetFromType.FromFrameLeft), "");
                baseStudRP.AddKeyValue(Enum.GetName(typeof(OffsetFromType), OffsetFromType.FromFrameRight),
                    OffsetFromTypeUtils.GetCaption(OffsetFromType.FromFrameRight), "");
            }
            // The two flange entries are added whatever tool is active.
            baseStudRP.AddKeyValue(Enum.GetName(typeof(OffsetFromType), OffsetFromType.FromExternalFlange),
                OffsetFromTypeUtils.GetCaption(OffsetFromType.FromExternalFlange), "");
            baseStudRP.AddKeyValue(Enum.GetName(typeof(OffsetFromType), OffsetFromType.FromInternalFlange),
                OffsetFromTypeUtils.GetCaption(OffsetFromType.FromInternalFlange), "");
            baseStudRP.ValueString = Enum.GetName(typeof(OffsetFromType), selectedValue);
            baseStudRP.SetDataType(typeof(string));
            return baseStudRP;
        }
        
        
        /// <summary>
        /// Plate side always offers four entries in the order Top, Bottom, ExternalFlangeFace,
        /// InternalFlangeFace, with InsertLocation names as keys.
        /// </summary>
        public static RuleParameterExtended CreatePlateSideRuleParameter(InsertLocation selectedValue)
        {
            var placedRP = new RuleParameterExtended()
            {
                Name = "rpPlateSide",
                Caption = FramingLocalizationUtils.GetString("globalCaptionLocationOnPlate")
            };
            placedRP.AddKeyValue(Enum.GetName(typeof(InsertLocation), InsertLocation.Top),
                InsertLocationUtils.GetCaption(InsertLocation.Top), "");
            placedRP.AddKeyValue(Enum.GetName(typeof(InsertLocation), InsertLocation.Bottom),
                InsertLocationUtils.GetCaption(InsertLocation.Bottom), "");
            placedRP.AddKeyValue(Enum.GetName(typeof(InsertLocation), InsertLocation.ExternalFlangeFace),
                    InsertLocationUtils.GetCaption(InsertLocation.ExternalFlangeFace), "");
            placedRP.AddKeyValue(Enum.GetName(typeof(InsertLocation), InsertLocation.InternalFlangeFace),
                InsertLocationUtils.GetCaption(InsertLocation.InternalFlangeFace), "");

            placedRP.ValueString = Enum.GetName(typeof(InsertLocation), selectedValue);
            placedRP.SetDataType(typeof(string));
            return placedRP;
        }

        /// <summary>
        /// Fills the beam-type list with steel family symbols and then steel beam types. It selects
        /// the model's DefaultType if a combo item has that TypeUID, or else the first key. It then
        /// syncs the combo box selection. If the combo box has no items, ValueString stays empty.
        /// </summary>
        private void InitBeamTypeRule(UIDocument doc, BeamTypesCahce faceBasedBeams, TypesFilter typesFilter)

        {
            _model.RP = new RuleParameterExtended();
            _model.RP.Name = "ruleBeamType";
            _model.RP.ValueString = "";
            _model.RP.ComboBoxRevitVMDataContext = new ComboBoxRevitVM();
            _model.RP.ToolTipDescription = "RevitStyle";
            DefaultSettingsUtilities.FillBeamTypesWithFamilySymbols(doc.Document, typesFilter, faceBasedBeams, StructuralMaterialType.Steel,
                  _model.RP, new List<string>(), ConfigurationType.NONE);
            DefaultSettingsUtilities.FillBeamTypes(doc.Document, typesFilter, faceBasedBeams, StructuralMaterialType.Steel,
                _model.RP, new List<string>(), ConfigurationType.NONE );
            if (_model.RP.ComboBoxRevitVMDataContext.Items.Count > 0)
            {
                // A blank DefaultType, or one no longer present in the document, falls back to the
                // first key.
                if (!string.IsNullOrWhiteSpace(_model.DefaultType) && _model.RP.ComboBoxRevitVMDataContext.Items.Any(x => x.TypeUID == _model.DefaultType))
                {
                    _model.RP.ValueString = _model.DefaultType;
                }
                else if (_model.RP.KeyValues.Any())
                {
                    _model.RP.ValueString = _model.RP.KeyValues[0].Key;
                }

                // The combo box's selected item is set from ValueString so it shows the chosen
                // type.
                _model.RP.ComboBoxRevitVMDataContext.SetSelectedItem(_model.RP.ValueString);
            }

            _model.RP.SetDataType(typeof(string)); // string type is set, because the combobox contains types with different datatypes as values
        }

        private void InitOriginPoint()
        {
            _model.RpOriginPoint = CreateOriginRuleParameter(_model.DefaultOriginPointType);
        }

        /// <summary>
        /// Offers every OriginPointType except those IsOnPointOnFace accepts. StartAndEndPoint
        /// appears only when includeStartEnd is true, and StartEndPointCloserToPickedPoint only
        /// when it is false, so at most one of the two is ever listed.
        /// </summary>
        public static RuleParameterExtended CreateOriginRuleParameter(OriginPointType selectedValue, bool includeStartEnd = false)
        {
            var originPointRP = new RuleParameterExtended()
            { Name = "rpOriginPoint", Caption = FramingLocalizationUtils.GetString("globalCaptionOriginPoint") };
            foreach (OriginPointType originPointType in Enum.GetValues(typeof(OriginPointType)))
            {
                if (!OriginPointTypeUtils.IsOnPointOnFace(originPointType))
                {
                    if (originPointType == OriginPointType.StartAndEndPoint && !includeStartEnd)
                    {
                        continue;
                    }

                    if (includeStartEnd && originPointType == OriginPointType.StartEndPointCloserToPickedPoint)
                    {
                        continue;
                    }

                    originPointRP.AddKeyValue(Enum.GetName(typeof(OriginPointType), originPointType),
                        OriginPointTypeUtils.GetCaption(originPointType), "");
                }
            }

            // Sorting by Value means the displayed order does not follow the enum's declaration
            // order; ValueString is set afterwards by name, so sorting does not change the
            // selection.
            originPointRP.KeyValues = originPointRP.KeyValues.OrderBy(x => x.Value).ToList();
            originPointRP.ValueString = Enum.GetName(typeof(OriginPointType), selectedValue);
            originPointRP.SetDataType(typeof(string));
            return originPointRP;
        }

        /// <summary>
        /// Three separate try blocks, so an unset list or a value that is not an enum name leaves
        /// only that default unchanged. For example, "FromFrameRight" in the stud-side list sets
        /// DefaultStudSide to FromFrameRight even if parsing the plate side fails.
        /// </summary>
        public void UpdateDefaultStudsSides()
        {
            try
            {
                _model.DefaultStudSide = (OffsetFromType)Enum.Parse(typeof(OffsetFromType),
                    _model.RpStudSide.GetValueString());
            }
            catch
            {
            }

            try
            {
                _model.DefaultPlateSide = (InsertLocation)Enum.Parse(typeof(InsertLocation),
                    _model.RpPlateSide.GetValueString());
            }
            catch
            {
            }

            try
            {
                // Writes the chosen origin point back to DefaultOriginPointType, so a later
                // CreateOriginRuleParameter call preselects it.
                _model.DefaultOriginPointType = (OriginPointType) Enum.Parse(typeof(OriginPointType),
                    _model.RpOriginPoint.GetValueString());
            }
            catch
            {
            }
        }
    }
}
