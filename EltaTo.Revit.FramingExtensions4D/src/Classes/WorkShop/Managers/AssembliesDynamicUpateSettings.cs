/*
 * Stores one flag, whether assembly dynamic update is on, as an XML file in application data. Get
 * reads the file and returns a new instance with the flag off if reading throws or yields nothing.
 * Pesisit writes the file, then hands the same instance to the global dynamic-settings object, but
 * only if that object is set.
 */
using EltaTo.Utilities;
using ApplicationData = EltaTo.Utilities.AppDomainUtils.ApplicationData;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers
{
    public class AssembliesDynamicUpateSettings
    {
        /// <summary>
        /// The bare file name; ApplicationData decides the folder.
        /// </summary>
        static readonly string _fileName = "AssembliesDynamicUpateSettings.xml";
        bool _enableDynamicUpdate; 

       

        public bool EnableDynamicUpdate
        {
            set { _enableDynamicUpdate = value;  }
            get { return _enableDynamicUpdate; }
        }
 
        public static AssembliesDynamicUpateSettings Get()
        {
            try
            {
                var res = ApplicationData.DeserializeXml(typeof(AssembliesDynamicUpateSettings), _fileName) as AssembliesDynamicUpateSettings;
                if (res != null)
                {
                    return res;
                }
            }
            catch { }

            // Any read failure ends here, so callers never get null.
            return new AssembliesDynamicUpateSettings();
        }

        public void Pesisit()
        {
            try
            {
                ApplicationData.SerializeXml(this, _fileName);
                if (GLOBAL_STATE.SMART_ASSEMBLIES_DYNAMIC_SETTINGS != null)
                {
                    GLOBAL_STATE.SMART_ASSEMBLIES_DYNAMIC_SETTINGS.ApplyDynamicSettings(this);
                }
            }
            catch { }
        }

        

    }
}
