using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations
{
    /// <summary>
    /// A group that smart details configurations can be assigned to, known by its id; its name can
    /// change.
    /// </summary>
    public class ConfigurationGroupItem : BindableBase
    {
        /// <summary>Id of the choice that shows every configuration, whatever its groups.</summary>
        public const string NoneId = "None";

        /// <summary>Id of the choice that shows the configurations of no group.</summary>
        public const string NotAssignedId = "NotAssigned";

        private string _name;

        public ConfigurationGroupItem()
        {
        }

        public ConfigurationGroupItem(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; set; }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public static ConfigurationGroupItem GetNoneItem()
        {
            return new ConfigurationGroupItem(NoneId, Ac.Mui.Localization.GetString("globalCaptionAll"));
        }

        public static ConfigurationGroupItem GetNotAssignedItem()
        {
            return new ConfigurationGroupItem(NotAssignedId, Ac.Mui.Localization.GetString("globalCaptionNotAssigned"));
        }
    }
}
