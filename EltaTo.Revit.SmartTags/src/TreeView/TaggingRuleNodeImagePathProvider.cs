/*
 * Builds a pack URI to a PNG icon for a rule node. Category -1 marks a group: the image is "Group"
 * plus GroupId, or Group1 for point/face based rules. For example, group 3 gives Group3.png.
 * Otherwise the BuiltInCategory enum name is used.
 */
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.SmartTags.TreeView;

internal class TaggingRuleNodeImagePathProvider : IValueProvider<IRuleTaggingMeasure, string>
{
    public string Provide(IRuleTaggingMeasure rule)
    {
        var imageName = rule.Category == -1
            ? "Group" + rule.GroupId.ToString()
            : ((BuiltInCategory) rule.Category).ToString();
        if (rule.Category == -1 && rule.IsPointFaceBasedRule()) imageName = "Group1";
        return
            $@"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\FramingDimensioning\UI\Resources\Content\Images\{imageName}.png";
    }
}
