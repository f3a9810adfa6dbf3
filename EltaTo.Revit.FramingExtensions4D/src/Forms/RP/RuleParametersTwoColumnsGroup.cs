using EltaTo.Wpf.Extensions.ObservableCollections;

using System.ComponentModel;

namespace EltaTo.Revit.FramingExtensions4D.Forms.RP
{
    /// <summary>
    /// A parameter that splits its children across two RuleParameterGroup columns, each created
    /// with the container's own name and caption. Neither column is placed in ValueObject.
    /// </summary>
    public class RuleParametersTwoColumnsGroup : RuleParameterExtended, ISetPropertyChangedEventHandler
    {
        public RuleParameterGroup ColumnOne { get; set; }
        public RuleParameterGroup ColumnTwo { get; set; }

        public RuleParametersTwoColumnsGroup(string name, string caption)
        {
            this.Name = name;
            this.Caption = caption;
            this.ColumnOne = new RuleParameterGroup(name, caption);
            this.ColumnTwo = new RuleParameterGroup(name, caption);
            this.ToolTipDescription = "TwoColumnsRuleParameters";
        }

        public void SetPropertyChangedEventHandler(PropertyChangedEventHandler handler)
        {
            // Unlike RuleParameterGroup, exceptions are not caught here; the collection extension
            // catches them when it calls this method.
            this.ColumnOne?.GroupParameters?.SetPropertyChangedEventHandler(handler);
            this.ColumnTwo?.GroupParameters?.SetPropertyChangedEventHandler(handler);
        }
    }
}
