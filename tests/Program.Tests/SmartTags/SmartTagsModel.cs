using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Revit.SmartTags;
using EltaTo.Utilities.AppDomainUtils;
using Program.Tests.Utilities;

namespace Program.Tests.SmartTags
{
    /// <summary>
    /// A saved model with a plan view, two beam tag types and a beam configuration, its settings in a folder of its own,
    /// prepared for smart tags as the program's start prepares it.
    /// </summary>
    public sealed class SmartTagsModel : UserFolders
    {
        private const string UserFolderKey = "PelreLiaRevitBidExtentionsG51.SpecialFolderForUserSpecificFiles";

        public Document Doc { get; } = new Document();
        public View View { get; }
        public UIApplication UiApp { get; }

        /// <summary>Tag types of beams, for beams seen along and across; their labels 2 wide and 0.5 high.</summary>
        public FamilySymbol AlongTag { get; }
        public FamilySymbol AcrossTag { get; }

        public SmartTagsModel()
        {
            ConfigAppDomain.SetValue(UserFolderKey, Path.Combine(appData, "User"));
            Doc.PathName = Path.Combine(appData, "Model.rvt");
            View = new View(Doc);
            Doc.ActiveView = View;
            var family = new Family(Doc) { Name = "Beam Tag" };
            AlongTag = TagType(family, "Along");
            AcrossTag = TagType(family, "Across");
            UiApp = new UIApplication(Doc.Application) { ActiveUIDocument = new UIDocument(Doc) };
            SmartTagsInitializer.PrepareSmartTags(UiApp);
        }

        private FamilySymbol TagType(Family family, string name) =>
            new FamilySymbol(Doc)
            {
                Name = name,
                Category = Category.GetCategory(Doc, BuiltInCategory.OST_StructuralFramingTags),
                Family = family,
                BoundingBox = new BoundingBoxXYZ { Min = new XYZ(-1, -0.25, 0), Max = new XYZ(1, 0.25, 0) },
            };

        public FamilyInstance Beam(XYZ start, XYZ end) =>
            new FamilyInstance(Doc)
            {
                Category = Category.GetCategory(Doc, BuiltInCategory.OST_StructuralFraming),
                Location = new LocationCurve(Line.CreateBound(start, end)),
            };

        /// <summary>
        /// Beams seen along their length (running with the view's right) get the along tag above them; beams seen
        /// across (running with the view's up) get the across tag to their right.
        /// </summary>
        public TaggingConfiguration Beams()
        {
            var rule = new TaggingRule(new[] { ElementViewType.FrontBack, ElementViewType.LeftRight }, (long)BuiltInCategory.OST_StructuralFraming);
            Detail(rule.TaggingDetails[0], AlongTag, TagginRulePositionHorizontal.Center, TagginRulePositionVertical.Up);
            Detail(rule.TaggingDetails[1], AcrossTag, TagginRulePositionHorizontal.Right, TagginRulePositionVertical.Center);
            return new TaggingConfiguration { Name = "Beams", TaggingRules = new List<TaggingRule> { rule } };
        }

        private static void Detail(TaggingDetails detail, FamilySymbol tagType, TagginRulePositionHorizontal horizontal, TagginRulePositionVertical vertical)
        {
            detail.TaggingTemplate.TaggingGUID = new GuidAndName(tagType.UniqueId, tagType.FamilyName + " : " + tagType.Name);
            detail.PreferredPosition.TagginRulePositionHorizontal = horizontal;
            detail.PreferredPosition.TagginRulePositionVertical = vertical;
        }

        public List<IndependentTag> Tags() => new FilteredElementCollector(Doc).OfClass(typeof(IndependentTag)).Cast<IndependentTag>().ToList();

        public IndependentTag TagOfType(FamilySymbol type) => Tags().Single(t => t.GetTypeId() == type.Id);

        public override void Dispose()
        {
            foreach (string key in new[] { "ApplicationData_ProductG51", "ApplicationData_SubProductG51", UserFolderKey, "ApplicationData_ConfigsRootPath" })
            {
                ConfigAppDomain.SetValue(key, null);
            }
            base.Dispose();
        }
    }
}
