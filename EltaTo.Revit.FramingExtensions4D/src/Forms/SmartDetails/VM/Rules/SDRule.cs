using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using System.Xml.Serialization;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// One smart details rule: which connections of a host it looks for, where along and across
    /// the host it lays its details and what it inserts. Its kind is <see cref="Identity"/>;
    /// rules saved by older versions are of the derived classes, one per kind.
    /// </summary>
    [XmlInclude(typeof(PointSideFaces))]
    [XmlInclude(typeof(PointEndFaces))]
    [XmlInclude(typeof(PointBased))]
    [XmlInclude(typeof(LineSideFaces))]
    [XmlInclude(typeof(LineEndFaces))]
    [XmlInclude(typeof(LineTopBottomBased))]
    [XmlInclude(typeof(LineTopBottomBasedCopy))]
    [XmlInclude(typeof(LineVerticalSideFaces))]
    public class SDRule : INotifyPropertyChanged
    {
        static SmartDetailsUiState _uiState;

        /// <summary>
        /// Which groups of the rule screens are expanded, shared by all rules and read once.
        /// </summary>
        [XmlIgnore]
        public static SmartDetailsUiState UiState
        {
            get { return _uiState ?? (_uiState = SmartDetailsUiState.GetPersisted()); }
        }

        string _displayName;

        public SDRuleIdentity Identity { get; set; } = new SDRuleIdentity();

        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
                OnPropertyChanged(nameof(DisplayName));
            }
        }

        [XmlIgnore]
        public string RuleName
        {
            get { return DisplayName; }
        }

        /// <summary>
        /// What the rule is meant for, in the user's words.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The rule's name; a rule never named is called by the number of its tab.
        /// </summary>
        public string GetRuleName()
        {
            return string.IsNullOrWhiteSpace(DisplayName) ? Ac.Mui.Localization.GetString("globalCaptionRule") + " " + (SelectedTabIndex + 1) : DisplayName;
        }

        public int SelectedTabIndex { get; set; }

        public bool IsSplitRule { get; set; }

        public ConnTypeSettings ConnTypeSettings { get; set; } = new ConnTypeSettings();

        public XAxisSettings XAxis { get; set; } = new XAxisSettings();

        public YAxisSettings YAxis { get; set; } = new YAxisSettings();

        public DetailSettings DetailSettings { get; set; } = new DetailSettings();

        public bool IsSidePointRule()
        {
            return Identity.RuleType == SmartDetailsTreeNodeType.PointSideRules;
        }

        public bool IsEndPointRule()
        {
            return Identity.RuleType == SmartDetailsTreeNodeType.PointEndRules;
        }

        public bool IsHeightPointRule()
        {
            return Identity.RuleType == SmartDetailsTreeNodeType.PointHeightRules;
        }

        public bool IsSidePointRuleUI()
        {
            return IsSidePointRule();
        }

        /// <summary>
        /// Split rules are shown in the tree node of the point height rules.
        /// </summary>
        public bool IsHeightPointRuleUI()
        {
            return IsHeightPointRule() || Identity.RuleType == SmartDetailsTreeNodeType.SplitRules;
        }

        public bool IsPointBased()
        {
            return IsSidePointRule() || IsEndPointRule() || IsHeightPointRuleUI();
        }

        public bool IsHorizontalSideLineRule()
        {
            return Identity.RuleType == SmartDetailsTreeNodeType.HorizontalLineSideRules;
        }

        public bool IsVerticalSideLineRule()
        {
            return Identity.RuleType == SmartDetailsTreeNodeType.VerticalLineSideRules;
        }

        public bool IsEndLineRule()
        {
            return Identity.RuleType == SmartDetailsTreeNodeType.LineEndRules;
        }

        public bool IsHeightLineRule()
        {
            return Identity.RuleType == SmartDetailsTreeNodeType.LineHeightRules ||
                   Identity.RuleType == SmartDetailsTreeNodeType.LineHeightRulesCopy;
        }

        public bool IsLineBasedRule()
        {
            return IsHorizontalSideLineRule() || IsVerticalSideLineRule() || IsEndLineRule() || IsHeightLineRule();
        }

        public bool IsSideRule()
        {
            return IsSidePointRule() || IsHorizontalSideLineRule() || IsVerticalSideLineRule();
        }

        public bool IsEndRule()
        {
            return IsEndPointRule() || IsEndLineRule();
        }

        public bool IsHeightRule()
        {
            return IsHeightPointRuleUI() || IsHeightLineRule();
        }

        public bool IsAnyByGravityPoint()
        {
            return XAxis.LayoutDirection == LayoutDirection.ByGravityPoint;
        }

        // Rules saved before the rule kinds were kept in Identity are told apart by their class.

        public bool IsSidePointRuleObsolete()
        {
            return GetType() == typeof(PointSideFaces);
        }

        public bool IsEndPointRuleObsolete()
        {
            return GetType() == typeof(PointEndFaces);
        }

        public bool IsHeightPointRuleObsolete()
        {
            return GetType() == typeof(PointBased);
        }

        public bool IsHorizontalSideLineRuleObsolete()
        {
            return GetType() == typeof(LineSideFaces);
        }

        public bool IsEndLineRuleObsolete()
        {
            return GetType() == typeof(LineEndFaces);
        }

        public bool IsHeightLineRuleObsolete()
        {
            return GetType() == typeof(LineTopBottomBased);
        }

        public bool IsHeightLineRuleCopyObsolete()
        {
            return GetType() == typeof(LineTopBottomBasedCopy);
        }

        public bool IsVerticalSideLineRuleObsolete()
        {
            return GetType() == typeof(LineVerticalSideFaces);
        }

        /// <summary>
        /// Finds the rule's detail type again in the current document, by unique id first and then
        /// by family and type name; a type that is no longer there leaves the rule without one.
        /// </summary>
        public void RefreshDetailFamilySymbol()
        {
            var doc = DetailSettings.doc;
            if (doc == null)
            {
                return;
            }
            var symbol = (string.IsNullOrEmpty(DetailSettings.FamilySymboUID) ? null : CollectorUtils.GetElement(doc, DetailSettings.FamilySymboUID) as FamilySymbol)
                ?? new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                    .FirstOrDefault(s => s.FamilyName == DetailSettings.FamilyName && s.Name == DetailSettings.FamilyTypeName);
            DetailSettings.FamilySymbolId = symbol?.Id ?? ElementId.InvalidElementId;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
