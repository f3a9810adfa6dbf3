/*
 * Each of the three classes keeps a dictionary of FormData keyed by a form's type full name, read
 * once from its own XML file in the application data folder and written back whole on every save.
 * The static SaveFormData captures the form's current FormData and writes the file, while
 * LoadFormData applies a stored entry to a form that has one. Read and write errors are swallowed,
 * so a form with an unreadable file simply opens with its own defaults. The classes differ only in
 * the file they use, so forms saved through one manager never see the entries of another.
 */
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Utilities.SerializationUtils;

using System;
using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.Common.FormSettings
{
    /// <summary>
    /// Lazily created singleton holding saved FormData per form type full name, persisted in
    /// FormSettingsManager.xml.
    /// </summary>
    public class FormSettingsManager : IDisposable
    {

        /// <summary>
        /// This initial dictionary also gives the constructor the type to read; the constructor
        /// then replaces it.
        /// </summary>
        public SerializableDictionary<string, FormData> Items = new SerializableDictionary<string, FormData>();

        private static FormSettingsManager _instance;

        /// <summary>
        /// The constructor runs on the first SaveFormData or LoadFormData call only, so the file is
        /// read once per session and later changes to it on disk are not picked up.
        /// </summary>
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

        /// <summary>
        /// A missing or unreadable file yields an empty dictionary, never null.
        /// </summary>
        private FormSettingsManager()
        {
            try
            {
                // The as-cast yields null when the file's content is not this dictionary type,
                // which the null check below treats like a failed read.
                Items = ApplicationData.DeserializeXml(this.Items.GetType(), "FormSettingsManager.xml") as SerializableDictionary<string, FormData>;
            }
            catch { }
            if (Items == null)
            {
                Items = new SerializableDictionary<string, FormData>();
            }
        }

        /// <summary>
        /// The private instance is never handed out, so this only runs when called on an instance
        /// directly.
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Writes every entry held in memory, including those loaded from disk for forms
                // not opened in this session.
                ApplicationData.SerializeXml(Items, "FormSettingsManager.xml");
            }
            catch (Exception) { }
        }

        public static void SaveFormData(Form form)
        {
            try
            {
                // Keyed by the form's type full name, so all instances of one form class share one
                // entry; the last one saved wins.
                Instance.Items[form.GetType().FullName] = new FormData(form);
                // Written to disk on every save, as the two managers below also do.
                ApplicationData.SerializeXml(Instance.Items, "FormSettingsManager.xml");
            }
            catch (Exception) { }
        }

        public static void LoadFormData(Form form)
        {
            try
            {
                // The form's runtime type is used, so a derived form class gets its own entry,
                // apart from its base form.
                var key = form.GetType().FullName;
                // Forms with no saved entry keep their designer size and position.
                if (Instance.Items.ContainsKey(key))
                {
                    var items = Instance.Items[key];
                    // An entry stored as null is skipped and the form keeps its current size and
                    // position.
                    if (items != null)
                    {
                        items.SetData(form);
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Forwards to the public Dispose and drops anything it throws, so disposing never raises
        /// an error.
        /// </summary>
        void IDisposable.Dispose()
        {
            try
            {
                Dispose();
            }
            catch (Exception) { }
        }
    }


    /// <summary>
    /// Same pattern as FormSettingsManager but stored in FormSettingsManagerSortMark.xml.
    /// </summary>
    internal class FormSettingsManagerSortMarkBID : IDisposable
    {

        public SerializableDictionary<string, FormData> Items = new SerializableDictionary<string, FormData>();

        private static FormSettingsManagerSortMarkBID _instance;

        private static FormSettingsManagerSortMarkBID Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FormSettingsManagerSortMarkBID();
                }
                return _instance;
            }
        }

        /// <summary>
        /// As in FormSettingsManager, a missing, unreadable or mistyped file leaves an empty
        /// dictionary, never null.
        /// </summary>
        private FormSettingsManagerSortMarkBID()
        {
            try
            {
                Items = ApplicationData.DeserializeXml(this.Items.GetType(), "FormSettingsManagerSortMark.xml") as SerializableDictionary<string, FormData>;
            }
            catch { }
            if (Items == null)
            {
                Items = new SerializableDictionary<string, FormData>();
            }
        }

        public void Dispose()
        {
            try
            {
                // Writes the same file SaveFormData writes, so calling it after a save only
                // repeats that write.
                ApplicationData.SerializeXml(Items, "FormSettingsManagerSortMark.xml");
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Updates the in-memory dictionary and writes the file on every save.
        /// </summary>
        public static void SaveFormData(Form form)
        {
            try
            {
                // Keyed by type full name, so the same form class saved through this manager and
                // through FormSettingsManager gets two separate entries in two files.
                Instance.Items[form.GetType().FullName] = new FormData(form);
                ApplicationData.SerializeXml(Instance.Items, "FormSettingsManagerSortMark.xml");
            }
            catch (Exception) { }

        }

        public static void LoadFormData(Form form)
        {
            try
            {
                var key = form.GetType().FullName;
                // ContainsKey is checked first so a form without an entry never reaches the
                // dictionary indexer.
                if (Instance.Items.ContainsKey(key))
                {
                    var items = Instance.Items[key];
                    if (items != null)
                    {
                        items.SetData(form);
                    }
                }
            }
            catch (Exception) { }
        }

        void IDisposable.Dispose()
        {
            try
            {
                Dispose();
            }
            catch (Exception) { }
        }
    }



    /// <summary>
    /// Same pattern as FormSettingsManager but stored in FormSettingsManagerSetSwingDirection.xml.
    /// </summary>
    internal class FormSettingsManagerSetSwingDirection : IDisposable
    {

        public SerializableDictionary<string, FormData> Items = new SerializableDictionary<string, FormData>();

        private static FormSettingsManagerSetSwingDirection _instance;

        /// <summary>
        /// A separate instance with its own file, so entries here never mix with those of the other
        /// two managers.
        /// </summary>
        private static FormSettingsManagerSetSwingDirection Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FormSettingsManagerSetSwingDirection();
                }
                return _instance;
            }
        }

        private FormSettingsManagerSetSwingDirection()
        {
            try
            {
                // Reads FormSettingsManagerSetSwingDirection.xml; any failure leaves Items null
                // and the check below replaces it with an empty dictionary.
                Items = ApplicationData.DeserializeXml(this.Items.GetType(), "FormSettingsManagerSetSwingDirection.xml") as SerializableDictionary<string, FormData>;
            }
            catch { }
            if (Items == null)
            {
                Items = new SerializableDictionary<string, FormData>();
            }
        }

        public void Dispose()
        {
            try
            {
                ApplicationData.SerializeXml(Items, "FormSettingsManagerSetSwingDirection.xml");
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Like the sort mark manager, saving here writes to disk.
        /// </summary>
        public static void SaveFormData(Form form)
        {
            try
            {
                // A new FormData is built from the form at each save, so only the latest state of
                // the form is kept.
                Instance.Items[form.GetType().FullName] = new FormData(form);
                ApplicationData.SerializeXml(Instance.Items, "FormSettingsManagerSetSwingDirection.xml");
            }
            catch (Exception) { }

        }

        public static void LoadFormData(Form form)
        {
            try
            {
                // The key must match the one SaveFormData used, the type full name, for a stored
                // entry to be found.
                var key = form.GetType().FullName;
                if (Instance.Items.ContainsKey(key))
                {
                    var items = Instance.Items[key];
                    if (items != null)
                    {
                        items.SetData(form);
                    }
                }
            }
            catch (Exception) { }
        }

        void IDisposable.Dispose()
        {
            try
            {
                // Any exception is dropped here too, so disposing a manager never reports an
                // error.
                Dispose();
            }
            catch (Exception) { }
        }
    }


}
