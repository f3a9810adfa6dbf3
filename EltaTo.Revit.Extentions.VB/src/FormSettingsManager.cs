/*
 * Keeps saved form settings in a lazily created single dictionary. It is read from
 * "FormSettingsManager.xml" in application data on first use and written back only when Dispose
 * runs. Entries are keyed by the form's full type name, so all instances of one form class share
 * one entry. SaveFormData captures a form into an entry, and LoadFormData applies a stored entry
 * to a form.
 */
using zaltezaFormData = EltaTo.Revit.Extentions.Common.FormSettings.FormData;
using EltaTo.Utilities.SerializationUtils;
using AppDomainUtils = EltaTo.Utilities.AppDomainUtils;
using EltaTo.Utilities;
using System;
using System.Windows.Forms;


namespace EltaTo.Revit.Extentions.VB
{
    internal class FormSettingsManager : IDisposable
    {
        private static FormSettingsManager _instance;

        public SerializableDictionary<string, zaltezaFormData> Items;
        
        private static FormSettingsManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FormSettingsManager();
                }

                return _instance;
            }
        }

        private FormSettingsManager()
        {
            Items = new SerializableDictionary<string, zaltezaFormData>();
            // If deserialization throws, the assignment below never completes, so Items keeps the
            // empty dictionary created above.
            try
            {
                Items = (SerializableDictionary<string, zaltezaFormData>)
                    AppDomainUtils.ApplicationData.DeserializeXml(Items.GetType(), "FormSettingsManager.xml");
            }
            catch (Exception)
            {
                // ignored
            }

            // Deserialization can also succeed yet return null, which this replaces with an empty
            // dictionary.
            if (Items == null)
            {
                Items = new SerializableDictionary<string, zaltezaFormData>();
            }
        }

        public void Dispose()
        {
            AppDomainUtils.ApplicationData.SerializeXml(Items, "FormSettingsManager.xml");
        }

        public static void SaveFormData(Form form)
        {
            // The indexer adds or overwrites, so saving again replaces the previous entry for that
            // form type.
            Instance.Items[form.GetType().FullName] = new zaltezaFormData(form);
        }

        public static void LoadFormData(Form form)
        {
            // A form with no saved entry, or a null entry, is left unchanged.
            if (Instance.Items.ContainsKey(form.GetType().FullName))
            {
                zaltezaFormData data = Instance.Items[form.GetType().FullName];
                if (data != null) data.SetData(form);
            }
        }
    }
}
