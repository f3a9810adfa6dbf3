/*
 * A rule parameter that holds a nested collection of child parameters. The constructor also
 * exposes that collection through ValueObject. SetPropertyChangedEventHandler passes a handler
 * down to the children through the collection extension, which recurses into deeper groups.
 */
using EltaTo.Wpf.Extensions.ObservableCollections;

using System.ComponentModel;

namespace EltaTo.Revit.FramingExtensions4D.Forms.RP
{
    /// <summary>
    /// ГРУППА
    /// </summary>
    public class RuleParameterGroup : RuleParameterExtended, ISetPropertyChangedEventHandler
    {
        #region Properties

        public ObservableCollectionEx<RuleParameterExtended> GroupParameters { get; set; }

        #endregion
        public RuleParameterGroup(string? name, string? caption)
        {
            this.Name = name;
            this.Caption = caption;
            this.GroupParameters = new ObservableCollectionEx<RuleParameterExtended>();
            // Fixed text "Black" stored in the tooltip slot.
            this.ToolTipDescription = "Black";
            this.ValueObject = GroupParameters;
        }
        public void Add(RuleParameterExtended? rule)
        {
            // Null rules are dropped silently.
            if (rule != null)
            {
                this.GroupParameters.Add(rule);
            }
        }

        public void SetPropertyChangedEventHandler(PropertyChangedEventHandler handler)
        {
            // Exceptions are swallowed, so a failure partway through can leave some children
            // without the handler.
            try
            {
                this.GroupParameters?.SetPropertyChangedEventHandler(handler);
            }
            catch
            { }
        }
    }
}
