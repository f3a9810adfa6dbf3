/*
 * Holds an XML-serializable workshop configuration: its name, GUID, predefined flag, save time and
 * template settings for sheets, tags, take-offs, schedules and assembly views. Persist writes the
 * object to an XML file, choosing the folder by runtime type, and returns false instead of
 * throwing. Get reads a DefaultWorkShopmanager back from the general folder, returning null on
 * failure. ConfigManager's save-as depends on Get finding what Persist just wrote.
 */
using EltaTo.Utilities.AppDomainUtils;
using System.Xml.Serialization;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using System;
using System.IO;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers
{
    /// <summary>
    /// XmlInclude lets the serializer handle DefaultWorkShopmanager where the base type is
    /// declared.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(DefaultWorkShopmanager))]
    [XmlInclude(typeof(DefaultWorkShopmanager))]
    public class WorkShopmanagerBase
    {
        private bool _isPedefinedConfig;

        /// <summary>
        /// Set to the current time by each Persist call before writing.
        /// </summary>
        public DateTime Date = DateTime.Now;

        public WorkShopmanagerBase()
        {

        }

        public bool IsPedefinedConfig
        {
            get { return _isPedefinedConfig; }
            set { _isPedefinedConfig = value; }
        }

        string _configurationName;
        public string ConfigurationName
        {
            get { return _configurationName; }
            set { _configurationName = value; }
        }

        /// <summary>
        /// Each new instance gets a fresh GUID; the public setter lets a deserialized file restore
        /// the stored one.
        /// </summary>
        string _GUID = Guid.NewGuid().ToString();
        public string GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }



        public virtual SheetTemplateConfigItem SheetConfig { get; set; }

        public virtual TagTemplateConfigItem TagConfig { get; set; }

        public virtual MaterialTakeOffTemplateConfigItem TakeOffConfig { get; set; }

        public virtual ScheduleTemplateConfigItem ScheduleConfig { get; set; }

        public virtual AssemblyViewConfig AssemblyViewsConfig { get; set; }

        

        /// <summary>
        /// Writes to name.xml when a name is given, otherwise to ConfigurationName.xml, in the
        /// SmartViews folder for SmartViewsWorkShopmanager. Returns false when the
        /// write fails.
        /// </summary>
        public bool Persist(string name = "")
        {
            try
            {
                Date = DateTime.Now;

                var path = GLOBAL_PARAMETERS.GetWorkshopDrawingConfigurationPath();
                if (this is SmartViewsWorkShopmanager)
                {
                     path = GLOBAL_PARAMETERS.GetWorkshopDrawingConfigurationPathForSmartViews();


                }

                // The folder is created on first save.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                // With a blank name the file takes ConfigurationName, so "" with ConfigurationName
                // "Beams" writes Beams.xml.
                if (string.IsNullOrWhiteSpace(name))
                {
                    ApplicationData.SerializeXmlWithPath(this,Path.Combine(path,ConfigurationName + ".xml"));
                }
                else
                {
                    ApplicationData.SerializeXmlWithPath(this,Path.Combine(path,name + ".xml"));
                }
            }
            catch (Exception ex)
            {
                // Any failure, including creating the folder, becomes a false result.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads only from the general folder, so files written for SmartViewsWorkShopmanager are
        /// not found here; a missing file, an exception or a file holding another type gives null.
        /// </summary>
        public static DefaultWorkShopmanager Get(string name)
        {
            try
            {
                // The Combine over a one-element array yields that folder path unchanged.
                var path = Path.Combine(Path.Combine(new[]
                {
                    GLOBAL_PARAMETERS.GetWorkshopDrawingConfigurationPath(),
                }), name + ".xml");

                return ApplicationData.DeserializeXmlFromPath(typeof(DefaultWorkShopmanager), path) as DefaultWorkShopmanager;
            }
            catch { }

            return null;
        }
    }

}
