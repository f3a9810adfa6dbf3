/*
 * Holds common settings for a fixed group named "Common" with the tag "CommonSettings" and exposes
 * them as a rule-parameter provider. CreateRuleParameters replaces the rule list with a single
 * hidden material-type rule whose only choice is "Wood". Ridge-stud settings are created lazily
 * from the InsertRidgeStuds flag the first time they are read. GroupName and TAG ignore assigned
 * values, and most view-state properties are excluded from XML serialization.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.Extentions;
using EltaTo.Revit.FramingExtensions4D.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Document = Autodesk.Revit.DB.Document;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class CommonSettingsBase : IRuleParameterExtendedProvider,INotifyPropertyChanged
    {
        private InsertRidgeStudsSettings _ridgeSettings;
        private bool _insertRidgeStuds;
        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters;
        private bool _isVisible = true;
        /// <summary>
        /// Starts as StudType.INVALID until a caller assigns a stud type.
        /// </summary>
        private StudType _studsType = StudType.INVALID;

        public CommonSettingsBase()
        { }


        public bool InsertRidgeStuds
        {
            get { return _insertRidgeStuds; }
            set { _insertRidgeStuds = value; }
        }

        /// <summary>
        /// Always "Common"; the empty setter lets callers assign a value with no effect.
        /// </summary>
        [XmlIgnore]
        public string GroupName
        {
            get { return "Common"; }
            set { }
        }

        [XmlIgnore]
        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; }
        }

        [XmlIgnore]
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters
        {
            get { return _ruleParameters; }
            set { _ruleParameters = value; }
        }

        /// <summary>
        /// Always builds a new collection, discarding any earlier list. The material rule is added
        /// first and then marked hidden, and an exception leaves whatever collection had been
        /// created so far.
        /// </summary>
        public void CreateRuleParameters(Document doc, string lengthFormat, string groupIdent)
        {
            try
            {
                _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
                RuleParameterExtended rp = new RuleParameterExtended();
                rp.Name = "ruleMaterialType";
                // groupIdent is placed in front of the localized caption text.
                rp.Caption = groupIdent + Localization.GetString("globalCaptionMaterialType");
                rp.AddKeyValue("Wood", "Wood", "");
                rp.ValueString = "Wood";
                rp.SetDataType(typeof(string));
                _ruleParameters.Add(rp);
                rp.IsVisible = false;
            }
            catch { }
        }

        public void UpdateFromRuleParameters(Document doc)
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;


        [XmlIgnore]
        public string TAG
        {
            get { return "CommonSettings"; }
            set { }
        }

        [XmlIgnore]
        public string DisplayName { get; set; }

        [XmlIgnore]
        public StudType StudsType
        {
            get { return _studsType; }
            set { _studsType = value; }
        }

        /// <summary>
        /// Created on first read from the current InsertRidgeStuds value. For example, a flag of
        /// true at that moment gives settings built with true, and later changes to the flag do not
        /// affect that existing instance.
        /// </summary>
        public InsertRidgeStudsSettings RidgeSettings
        {
            get
            {
                if (_ridgeSettings == null)
                {
                    _ridgeSettings = new InsertRidgeStudsSettings(_insertRidgeStuds);
                }
                return _ridgeSettings;
            }
            set { _ridgeSettings = value; }
        }
    }
}
