/*
 * Plain view model holding the rule parameters of a vertical spacing setup together with the
 * chosen stud spacing and first-stud spacing types. Setting StudSpacingType copies the value as
 * text into RuleStudSpacingVm and raises a change notification. The other properties are plain
 * storage.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public class VerticalSpacingVM : BindableBase
    {
        private SpacingType _studSpacingType;
        private FirstStudSpacingType _firstStudSpacingType;

        /// <summary>
        /// Plain auto-property; changing it raises no notification.
        /// </summary>
        public bool FreeBothEndsVisible { get; set; }

        public RuleParameterExtended RuleCalculatedDGL1
        {
            get; set;
        }

        public RuleParameterExtended RuleCalculatedDGR1
        {
            get; set;
        }

        public RuleParameterExtended RuleSPACING
        {
            get; set;
        }

        public bool FormDefaultConfig
        {
            get; set;
        }

        /// <summary>
        /// The setter dereferences RuleStudSpacingVm, which the constructor leaves null, so that
        /// rule must be assigned before this property is set. Setting it first throws a
        /// NullReferenceException.
        /// </summary>
        public SpacingType StudSpacingType
        {
            get
            { return _studSpacingType;
            }

            set
            { _studSpacingType = value;
                // Stores the enum name, such as "Start", as the rule's text value.
                RuleStudSpacingVm.ValueString = _studSpacingType.ToString();
                OnPropertyChanged("StudSpacingType"); }
        }

        public FirstStudSpacingType FirstStudSpacingType
        {
            get
            { return _firstStudSpacingType;
            }

            // Only stores the value; unlike StudSpacingType, it raises no change notification and
            // updates no rule.
            set
            { _firstStudSpacingType = value;
            }
        }

        public RuleParameterExtended RuleSPLM
        {
            get; set;
        }

        public RuleParameterExtended RuleDGL1
        {
            get; set;
        }

        public RuleParameterExtended RuleDGR1
        {
            get; set;
        }

        public RuleParameterExtended RuleStudSpacingVm
        {
            get; set;
        }

        public VerticalSpacingVM()
        {
        }
    }
}
