/*
 * Plain option classes that hold flags, captions and WPF Visibility values for the marking
 * configuration UI. MarkingConfigUISettings is the root: its bool flags turn top-level nodes on or
 * off, and it holds one FrameTabSettings, one FilteringTabSettings, and two dictionaries keyed by
 * MarkingUiCategory, one of MemberMarkingTabSettings and one of MarkingTabUISettings. Its two
 * query methods scan the member tab entries to tell whether naming rules by parameter are needed.
 * The classes hold data only and carry no change notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
	public class MarkingConfigUISettings
	{
		/// <summary>
		/// Has no initializer, so unlike the node flags below it starts false and must be set
		/// explicitly.
		/// </summary>
		public bool AddFrameNamingNode { get; set; }
		public bool AddDetailsNode { get; set; } = true;
		public bool AddFiltersNode { get; set; } = true;
		public bool AddPlatesMarkingNode { get; set; } = true;
		public bool AddStudsMarkingNode { get; set; } = true;
		public bool AddCltPanelsMarkingNode { get; set; } = true;
		public bool AddNailersNode { get; set; } = true;
		public bool AddSheathingNode { get; set; } = true;
		/// <summary>
		/// Every settings object here starts as a fresh instance, so code that reads these
		/// properties finds them non-null unless a caller assigns null.
		/// </summary>
		public FrameTabSettings FrameMarkingTabs { get; set;} = new FrameTabSettings();
		/// <summary>
		/// Starts empty, and categories without an entry have no member tab settings at all, so
		/// code that reads a category must check for the key first.
		/// </summary>
		public Dictionary<MarkingUiCategory, MemberMarkingTabSettings> MemberMarkingTabs { get; set ; } = new Dictionary<MarkingUiCategory, MemberMarkingTabSettings>();
		public FilteringTabSettings FilteringTabs { get; set; } = new FilteringTabSettings();
		public Dictionary<MarkingUiCategory, MarkingTabUISettings> TabsUiSettings { get; set; } = new Dictionary<MarkingUiCategory, MarkingTabUISettings>();
        /// <summary>
        /// Has no default, so it stays null until assigned; invoking it while null throws, so
        /// callers must check it first.
        /// </summary>
        public Func<MarkingConfigVM, MarkingConfigVM> ManageConfigBySaw { get; set; }

        /// <summary>
        /// With an empty MemberMarkingTabs this returns false; one category with either
        /// by-parameter flag set is enough to return true.
        /// </summary>
        public bool UseNamingRuleByParameterForMark()
        {
            return MemberMarkingTabs.Any(x => x.Value.UseNamingRuleByParameterForMark || x.Value.UseNamingRuleByParameterForPositionMark);
        }

        /// <summary>
        /// Checks the same two flags as UseNamingRuleByParameterForMark plus
        /// AddTypeNameTypeIdForSpida, so it is true whenever that method is, and also in cases it
        /// is not. For example, a single entry with only AddTypeNameTypeIdForSpida true gives false
        /// there and true here.
        /// </summary>
        public bool CollectNamingRulesByParameter()
        {
            return MemberMarkingTabs.Any(x => x.Value.UseNamingRuleByParameterForMark || x.Value.UseNamingRuleByParameterForPositionMark || x.Value.AddTypeNameTypeIdForSpida);
        }
    }

	//Configuration for the Frame Tabs
    public class FrameTabSettings
	{
		/// <summary>
		/// Both tab flags start false, and the caption starts null until assigned.
		/// </summary>
		public bool AddBundleNamingTab { get; set; }
        public bool AddComponentPanelNamingTab { get; set; }
        public string ComponentPanelNamingTabCaption { get; set; }
    }

	//Configuration for the Member tabs
	public class MemberMarkingTabSettings
	{
        /// <summary>
        /// Common, member marking and module marking tabs are on by default; every other tab flag
        /// and both by-parameter flags start false.
        /// </summary>
        public bool AddCommonSettingsTab { get; set; } = true;
		public bool AddMemberMarkingTab { get; set; } = true;
		public bool UseNamingRuleByParameterForMark { get; set; } = false;

		public string MemberMarkTabCaption { get; set; }
        public bool AddMaterialTab { get; set; } = false;
        public bool AddMemberTypeNameTab { get; set; } = false;
        public bool AddMemberTypeIdNameTab { get; set; } = false;
        public bool AddMaterialSpeciesNameTab { get; set; } = false;
        /// <summary>
        /// The three captions have text defaults, while MemberMarkTabCaption above starts null.
        /// </summary>
        public string MaterialTabCaption { get; set; } = "Material";
        public string MemberTypeNameTabCaption { get; set; } = "Type Name";
        public string MemberTypeIdNameTabCaption { get; set; } = "Type ID";
        public bool AddModuleMarkingTab { get; set; } = true;
        public bool AddPrintElementPositionMakingTab { get; set; } = false;
		public bool UseNamingRuleByParameterForPositionMark { get; set; } = false;
		public bool AddTypeNameTypeIdForSpida { get; set; } = false;
        public bool AddAnnotationTab { get; set; } = false;
        public bool AddElementNumberTab { get; set; } = false;
        public bool AddGroupTab { get; set; } = false;
        public bool AddAssemblyNumberTab { get; set; } = false;

    }


	//Configuration for the filterning settings
    public class FilteringTabSettings
    {
        /// <summary>
        /// Only the structural framing filter tab is on by default.
        /// </summary>
        public bool AddStructuralFramingTab { get; set; } = true;
        public bool AddCltPanelsTab { get; set; } = false;
        public bool AddPartsTab { get; set; } = false;
    }

    //Configuration for the settings tabs UI
    public class MarkingTabUISettings
    {
        /// <summary>
        /// Visibility.Visible is the enum's zero value, so every property here without an
        /// initializer starts Visible.
        /// </summary>
        public System.Windows.Visibility PrintElementMarkMarkingVisible { get; set; }
        /// <summary>
        /// This one and the last four start Collapsed, so those controls stay hidden unless a
        /// caller sets them to Visible.
        /// </summary>
        public System.Windows.Visibility PrintPartMarkMarkingVisible { get; set; } = System.Windows.Visibility.Collapsed;
        public System.Windows.Visibility PrintElementPositionMarkingVisible { get; set; }
        public System.Windows.Visibility EnablePrintElementPositionMarkingVisible { get; set; }
        public System.Windows.Visibility MarkingTextSettingsVisible { get; set; }
        public System.Windows.Visibility MarkingTextSizeVisible { get; set; }
        public System.Windows.Visibility MarkingTextPositionVisible { get; set; }
        public System.Windows.Visibility PositionElementMarkingTextSettingsVisible { get; set; }
        public System.Windows.Visibility PositionElementMarkingTextSizeVisible { get; set; }
        public System.Windows.Visibility PrintElementPositionSideLayoutMarkingVisible { get; set; }
        public System.Windows.Visibility PrintElementPositionGroupVisible { get; set; }
        public System.Windows.Visibility PrintElementPositionVisible { get; set; }
        public System.Windows.Visibility IncludeRotatedPrintElementPositionVisible { get; set; }
        public System.Windows.Visibility IncludeWithCutEndsPrintElementPositionVisible { get; set; }
        public System.Windows.Visibility MarkingTextYesNoBtlVisible { get; set; }
        public System.Windows.Visibility MarkingTextVerticalBtlVisible { get; set; }
        public System.Windows.Visibility MarkingTextHorizontalBtlVisible { get; set; }
        public System.Windows.Visibility ElementMarkingHeightOfTextVisible { get; set; }
        public System.Windows.Visibility PositionElementMarkingHeightOfTextVisible { get; set; }
        public System.Windows.Visibility ElementMarkingTextCrossMeasOffsetVisible { get; set; }
        public System.Windows.Visibility PrintDetailPositionLinesVisible { get; set; } = System.Windows.Visibility.Collapsed;
        public System.Windows.Visibility MoveOverlappingPositionMarksVisible { get; set; } = System.Windows.Visibility.Collapsed;
        public System.Windows.Visibility ProjectLeftElementPositionSideLayoutMarkingVisible { get; set; } = System.Windows.Visibility.Collapsed;
        public System.Windows.Visibility ProjectRightElementPositionSideLayoutMarkingVisible { get; set; } = System.Windows.Visibility.Collapsed;
    }
}
