namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations
{
    /// <summary>
    /// A group that smart details configurations can be assigned to, known by its id; its name can
    /// change.
    /// </summary>
    public class ConfigurationGroupItem
    {
        public ConfigurationGroupItem()
        {
        }

        public ConfigurationGroupItem(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; set; }

        public string Name { get; set; }
    }
}
