/*
 * Wraps one or more TaggingRule models for a tree node and keeps the node's header color in step
 * with their tag family settings. The public constructor wraps the list's first rule as the node's
 * own model and builds one child wrapper per rule, all sharing the parent's event aggregator. It
 * also hands that aggregator to the rules' TaggingDetails through SetEventAggregator. Each wrapper
 * subscribes to TaggingNodeSettingChanged on it to refresh its color. AddRule and RemoveRule edit
 * the child list in place.
 */
using EltaTo.CollectionExtensions;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Events;

namespace EltaTo.Revit.SmartTags.BusinessLogic.Model.Rule;

public class TaggingRuleWrapper : ModelWrapper<TaggingRule>
{
    /// <summary>
    /// Each instance starts with its own aggregator; the private constructor replaces it when one
    /// is passed in, so children share the parent's.
    /// </summary>
    private readonly IEventAggregator _eventAggregator = new EventAggregator();
    private CustomTabControlHeaderColor _customListHeaderColor;

    private TaggingRuleWrapper(TaggingRule model, IEventAggregator eventAggregator = null)
        : base(model)
    {
        if (eventAggregator is not null) _eventAggregator = eventAggregator;
        InitializeColors();
    }

    /// <summary>
    /// An empty list gives a null model. Any exception in the block is swallowed, which can leave
    /// InnerTaggingRules null and the colors unset.
    /// </summary>
    public TaggingRuleWrapper(List<TaggingRule> models) : base(models.FirstOrDefault())
    {
        try
        {
            models.ForEachExt(x => x.TaggingDetails.ForEachExt(y => y.SetEventAggregator(_eventAggregator)));
            InnerTaggingRules = models.Select(x => new TaggingRuleWrapper(x, _eventAggregator)).ToList();
            InitializeColors();
        }
        catch
        {
        }
    }

    public CustomTabControlHeaderColor CustomListHeaderColor
    {
        get => _customListHeaderColor;
        set
        {
            _customListHeaderColor = value;
            OnPropertyChanged();
        }
    }

    private void InitializeColors()
    {
        _eventAggregator.GetEvent<TaggingNodeSettingChanged>().Subscribe(TaggingSettingChanged);
        SetTreeViewNodeColor();
    }

    /// <summary>
    /// When children exist, their result overrides the own-model result. For example, with three
    /// child rules where only the second has a tag family set, the node becomes TagFamilySetOnly.
    /// </summary>
    public void SetTreeViewNodeColor()
    {
        CustomListHeaderColor = Model.HasAnyTagFamilySetInclMissingFamilyCheck()
            ? CustomTabControlHeaderColor.TagFamilySetOnly
            : CustomTabControlHeaderColor.Neutral;
        if (InnerTaggingRules != null)
            CustomListHeaderColor = InnerTaggingRules.Any(r => r.Model.HasAnyTagFamilySetInclMissingFamilyCheck())
                ? CustomTabControlHeaderColor.TagFamilySetOnly
                : CustomTabControlHeaderColor.Neutral;
    }

    private void TaggingSettingChanged()
    {
        SetTreeViewNodeColor();
    }

    /// <summary>
    /// A grouping node yields its children's models; a single-rule node yields just its own model.
    /// </summary>
    public IEnumerable<TaggingRule> GetRules()
    {
        if (InnerTaggingRules != null) return InnerTaggingRules.Select(x => x.Model);
        return Model.OfOneExt();
    }

    public List<TaggingRuleWrapper> InnerTaggingRules { get; set; }

    public void AddRule(TaggingRule clonedRule)
    {
        try
        {
            clonedRule.TaggingDetails.ForEachExt(y => y.SetEventAggregator(_eventAggregator));
            InnerTaggingRules.Add(new TaggingRuleWrapper(clonedRule, _eventAggregator));
        }
        catch
        {
        }
    }

    public void RemoveRule(TaggingRule rule)
    {
        try
        {
            // Removes every child whose model Equals the rule. A null child list throws here, and
            // the exception is swallowed.
            InnerTaggingRules.RemoveAll(x => x.Model.Equals(rule));
        }
        catch
        {
        }
    }
}
