using System;
using System.ComponentModel;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// A settings tab of a frame component whose members have a type: the rules of the tab, the
    /// document and types offered, and the configuration kind being edited. Each change of a rule
    /// is passed to PropertyChangedMy.
    /// </summary>
    public class ComponentWithTypeVM : RuleParameterProviderBase
    {
        protected readonly TypesFilter _typesFilter;

        protected Document _document;

        protected BeamTypesCahce beamCache;

        protected ConfigurationType ct;

        /// <summary>
        /// The member types of every family the tool knows, offered in the custom join editors.
        /// </summary>
        protected static BeamTypesCahce GlobalBeams => GLOBAL_SETTINGS.GlobalBeamsCache;

        public ComponentWithTypeVM(TypesFilter typesFilter, WeakFunc<string, bool> elementBelongsPredicate = null)
            : base(elementBelongsPredicate)
        {
            _typesFilter = typesFilter;
            RuleParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
        }

        protected readonly RuleParametersCollection _ruleParameters = new RuleParametersCollection();

        public RuleParametersCollection RuleParameters => _ruleParameters;

        public void Init(Document doc, BeamTypesCahce beamTypesCache, ConfigurationType configurationType)
        {
            _document = doc;
            beamCache = beamTypesCache;
            ct = configurationType;
        }

        /// <summary>
        /// Keeps the type rules of the tab in step after one of them changed: a new material
        /// offers the member types of that material in the type rule beside it.
        /// </summary>
        public virtual void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            if (sender is RuleParameterExtended rp && rp.Name != null && rp.Name.EndsWith(GROUP_CONST.RULE_MATERIAL)
                && beamCache != null && Enum.TryParse(rp.GetValueString(), out StructuralMaterialType material))
            {
                var group = rp.Name.Substring(0, rp.Name.Length - GROUP_CONST.RULE_MATERIAL.Length);
                var ruleType = RuleParameters.FindParameter(group + GROUP_CONST.RULE_BEAM_TYPE);
                if (ruleType != null)
                {
                    DefaultSettingsUtilities.FillBeamTypes(_document, _typesFilter, beamCache, material, ruleType,
                        GLOBAL_STATE.GetFamilyFilter(_document, ct, false, false), ct,
                        GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, false));
                }
            }
        }
    }
}
