using System.ComponentModel;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The settings of a group of framing members of one kind (plates, pads, ...) that the settings
    /// dialog edits as rules of the group: what they share is the member type, chosen in the
    /// group's "ruleBeamType" rule by the type's unique id.
    /// </summary>
    public class StudGroupFrameInfoBase : CommonTypeInfoBase
    {
        [XmlIgnore]
        public StudType StudsType { get; set; } = StudType.INVALID;

        /// <summary>
        /// A rule of the group was edited.
        /// </summary>
        public virtual void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            PropertyChangedMy(sender as RuleParameterExtended, Doc, null);
        }

        /// <summary>
        /// Takes the type chosen in the group's type rule, with its names from the project.
        /// </summary>
        public void PropertyChangedMy(RuleParameterExtended rule, Document doc, ObservableCollectionEx<RuleParameterExtended> ruleParameters)
        {
            if (rule != null && rule.Name == GetTypeRuleName())
            {
                TakeType(rule, doc);
            }
        }

        /// <summary>
        /// Reads the group's type rule back into the settings. When the rules are written back,
        /// the type rule then shows the type that was found.
        /// </summary>
        public void UpdateFromRuleParametersBASE(ObservableCollectionEx<RuleParameterExtended> ruleParameters, Document doc, bool writeRulesToGU)
        {
            var rule = ruleParameters.FindParameter(GetTypeRuleName());
            if (rule == null)
            {
                return;
            }

            TakeType(rule, doc);
            if (writeRulesToGU)
            {
                rule.ValueString = TypeUID;
            }
        }

        private string GetTypeRuleName()
        {
            return GroupName + "ruleBeamType";
        }

        private void TakeType(RuleParameterExtended rule, Document doc)
        {
            var typeUid = rule.GetValueString();
            if (string.IsNullOrEmpty(typeUid))
            {
                return;
            }

            TypeUID = typeUid;
            if (doc != null)
            {
                UpdateTypeInfo(doc);
            }
        }
    }
}
