using Autodesk.Revit.DB.Structure;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace Tallenex.Revit.Framing4D.UI.ViewModels
{
    /// <summary>
    /// A framing, sheathing or part configuration as the host type links list it: its name, GUID,
    /// kind and material class, and the text shown for it.
    /// </summary>
    public class FrameConfigurationBase
    {
        /// <summary>
        /// The GUID of the "none" entry, which links a layer to no configuration.
        /// </summary>
        public const string NoneGuid = "-1";

        private string _displayName;

        public FrameConfigurationBase(string name, string guid, ConfigurationType configType, int materialClass, string displayName = null)
        {
            Name = name;
            Guid = guid;
            Ct = configType;
            StrMaterialType = (StructuralMaterialType)materialClass;
            _displayName = displayName;
        }

        public string Name { get; set; }

        public string Guid { get; set; }

        public ConfigurationType Ct { get; set; }

        /// <summary>
        /// The structural material of the members the configuration makes (from its material class).
        /// </summary>
        public StructuralMaterialType StrMaterialType { get; set; }

        /// <summary>
        /// The name, unless another text was given (as for a configuration that is not found).
        /// </summary>
        public string DisplayName
        {
            get { return _displayName ?? Name; }
            set { _displayName = value; }
        }

        public static string GetNoneString()
        {
            return Ac.Mui.Localization.GetString("cNone", "None");
        }

        public static FrameConfigurationBase GetNone()
        {
            return new FrameConfigurationBase(GetNoneString(), NoneGuid, ConfigurationType.NONE, 0);
        }
    }
}
