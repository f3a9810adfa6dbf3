/*
 * Holds a configuration's name, GUID and update flag as stored with a frame. The parameterless
 * constructor leaves them null and false.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    public class FrameDetailsIdentity
    {
        public string ConfigurationName { get; set; }
        public string GUID { get; set; }
        
        public bool UpdateDetailsWithFrameUpdate { get; set; }
        
        public FrameDetailsIdentity()
        {
            
        }
        
        public FrameDetailsIdentity(FrameDetailsConfiguration configuration)
        {
            ConfigurationName = configuration.ConfigurationName;
            GUID = configuration.GUID;
            UpdateDetailsWithFrameUpdate = configuration.UpdateDetailsWithFrameUpdate;
        }
    }
}
