using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem;
using EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems;
using EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// How the CNC elements of one kind (plates, studs, CLT panels, wooden details, sidings,
    /// sheathing) are marked: the mark written on a member (the common rule, which also says
    /// whether members and their positions are marked), and the texts of its module mark,
    /// annotation, element number, group and assembly number, each put together from naming items.
    /// </summary>
    public class CNCMarkingRule
    {
        public NamingRuleCommon CommonNamingRule { get; set; }

        public NamingRule ModuleMarkNamingRule { get; set; }

        public NamingRule AnnotationNamingRule { get; set; }

        public NamingRule ElementNumberNamingRule { get; set; }

        public NamingRule GroupNamingRule { get; set; }

        public NamingRule AssemblyNumberNamingRule { get; set; }

        public static CNCMarkingRule CreateDefaultPlatesNamigConfiguration()
        {
            return CreateDefault<CNCMarkingRule>(new CNCPartNumberNI(), new CNCPartNameNI());
        }

        public static CNCMarkingRule CreateDefaultStudsNamigConfiguration()
        {
            return CreateDefault<CNCMarkingRule>(new CNCPartNumberNI(), new CNCPartNameNI());
        }

        public static CNCMarkingRule CreateDefaultCltPanelsNamigConfiguration()
        {
            return CreateDefault<CNCMarkingRule>(new CNCPartNumberNI(), new CNCPartNameNI());
        }

        public static CNCMarkingRule CreateDefaultWoodenDetailsNamigConfiguration()
        {
            return CreateDefault<CNCMarkingRule>(new CNCPartNumberNI(), new CNCPartNameNI());
        }

        public static CNCMarkingRule CreateDefaultSidingsNamingConfiguration()
        {
            return CreateDefault<CNCMarkingRule>(new CNCPartNumberNI(), new CNCPartNameNI());
        }

        public static CNCMarkingRule CreateDefaultSheathingNamigConfiguration()
        {
            return CreateDefault<CNCMarkingRule>(new CNCPartNumberNI(), new CNCPartNameNI());
        }

        /// <summary>
        /// The module mark of the member's frame.
        /// </summary>
        public static NamingRule CreateDefaultModuleMarkingRules()
        {
            return CreateRule(new NamingRule(), new FmModuleMarkNI());
        }

        /// <summary>
        /// The comments of the member.
        /// </summary>
        public static NamingRule CreateDefaultAnnotationRules()
        {
            return CreateRule(new NamingRule(), new CommentsNI());
        }

        /// <summary>
        /// The sort mark (number) of the member in its frame.
        /// </summary>
        public static NamingRule CreateDefaultElementNumberRules()
        {
            return CreateRule(new NamingRule(), new FmSortMarkNI());
        }

        /// <summary>
        /// The framing member type of the member.
        /// </summary>
        public static NamingRule CreateDefaultGroupRules()
        {
            return CreateRule(new NamingRule(), new FmFramingMemberTypeNI());
        }

        /// <summary>
        /// The sort mark of the member's host.
        /// </summary>
        public static NamingRule CreateDefaultAssemblyNumberNumberRules()
        {
            return CreateRule(new NamingRule(), new FmHostSortMarkNI());
        }

        /// <summary>
        /// A marking rule whose member mark is put together from the given items, with the default
        /// texts of the other rules.
        /// </summary>
        protected static T CreateDefault<T>(params INamingItem[] commonItems) where T : CNCMarkingRule, new()
        {
            return new T
            {
                CommonNamingRule = CreateRule(new NamingRuleCommon(), commonItems),
                ModuleMarkNamingRule = CreateDefaultModuleMarkingRules(),
                AnnotationNamingRule = CreateDefaultAnnotationRules(),
                ElementNumberNamingRule = CreateDefaultElementNumberRules(),
                GroupNamingRule = CreateDefaultGroupRules(),
                AssemblyNumberNamingRule = CreateDefaultAssemblyNumberNumberRules()
            };
        }

        private static TRule CreateRule<TRule>(TRule rule, params INamingItem[] items) where TRule : NamingRule
        {
            rule.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>(items));
            return rule;
        }
    }
}
