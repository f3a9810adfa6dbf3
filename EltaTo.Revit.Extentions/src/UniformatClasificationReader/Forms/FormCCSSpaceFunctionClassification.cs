/*
 * Loads a space-function classification into a three-level tree of CCSSEntry objects (class,
 * subclass, synonym), flattens it into a DataTable and hands both to the embedded bidBrowser grid,
 * where the user picks one row. The data comes from a library XML file, or, when FromWeb is set,
 * from a web service that falls back to the library copy. Two deserialized schemas feed it through
 * parallel FillUniformatEntries, FillSubClasses and FillSynonimsAsChildOfSubClass overloads that
 * all build the same entry shape. Load adjusts menus and restores the size, Shown reads the data
 * and calls InitializeData, and OK stores the chosen row in selectedRow for the caller. The last
 * window size is kept in static fields and shared by every instance in the process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Autodesk.Revit.UI.Events;
using EltaTo.Revit.Extentions.Common.Controls;
using EltaTo.Revit.Extentions.UniformatClasificationReader.Controls;
using Ac.Mui;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.IO;
using EltaTo.Revit.Extentions.UniformatClasificationReader.CunecoCCSSpaceFunctionClassification;
using EltaTo.Revit.Extentions.UniformatClasificationReader.CCSSpaceFunctionClassification;
using EltaTo.Utilities;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Revit.Extentions.Common.Forms;
using System.Xml;

namespace EltaTo.Revit.Extentions.UniformatClasificationReader.Forms
{
    public partial class FormCCSSpaceFunctionClassification : Form
    {
        /// <summary>
        /// Chooses the source in the Shown handler: true reads the web service, false reads
        /// _fileName from the library folder.
        /// </summary>
        public bool FromWeb { get; set; }
        private Autodesk.Revit.UI.UIApplication _uiApp;
        /// <summary>
        /// Root list of class entries; each class may hold subclasses in Childs, and each subclass
        /// may hold synonyms. Both reading paths replace this list wholesale rather than appending
        /// to it.
        /// </summary>
        private List<CCSSEntry> _uniformatEntries = new List<CCSSEntry>();
        public List<CCSSEntry> UniformatEntries
        {
            get { return _uniformatEntries; }
            set { _uniformatEntries = value; }
        }
        private string _libraryLocationPath;
        private string _fileName;
        /// <summary>
        /// Flattened table built from UniformatEntries by InitializeData; it stays null until data
        /// is read, and is also null if building a row threw.
        /// </summary>
        private DataTable _dt = null;
        bool _isLoaded = false;
        /// <summary>
        /// Result of the dialog, set by the OK handler; it is null after Cancel or when no single
        /// row could be resolved.
        /// </summary>
        public DataGridViewRow selectedRow = null;
        /// <summary>
        /// When false, InitializeData still builds _dt but leaves the browser control
        /// uninitialized.
        /// </summary>
        public bool InitBidBrowser = true;

        #region Form Size/Location
        /// <summary>
        /// Static, so the size saved when one instance closes is applied by the next instance's
        /// SetPosition; zero means no size has been saved yet.
        /// </summary>
        static int height;
        static int width;
        #endregion

        public FormCCSSpaceFunctionClassification()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Used for the file and web paths; the parameterless constructor leaves _uiApp and the
        /// paths null, and then the file branch of Shown does nothing.
        /// </summary>
        public FormCCSSpaceFunctionClassification(Autodesk.Revit.UI.UIApplication uiApp, string libraryLocationPath, string fileName) : this()
        {
            _uiApp = uiApp;
            _libraryLocationPath = libraryLocationPath;
            _fileName = fileName;
        }

        /// <summary>
        /// Runs before Shown, so layout, localized texts and the restored size are in place before
        /// any data is loaded.
        /// </summary>
        private void FormCCSSpaceFunctionClassification_Load(object sender, EventArgs e)
        {
            // Hides the browser's change-value and delete-rows menu items and their separators,
            // leaving only read-only actions in this picker.
            this.bidBrowser.menuItemChangeValue.Visible = false;
            this.bidBrowser.menuItemDeleteRows.Visible = false;
            this.bidBrowser.toolStripSeparator1.Visible = false;
            this.bidBrowser.toolStripSeparator3.Visible = false;
            EltaTo.Revit.Extentions.Common.Controls.MyGUI.SetFormLocationByMouse(this);
            Localization.SetControlsText(this);

            // Must follow the location step so a saved size from an earlier instance overrides the
            // designer size.
            SetPosition();
        }

        /// <summary>
        /// Loading happens here rather than in Load so the window is already visible while files
        /// are read or the web request runs, and so Close can be called on a shown form.
        /// </summary>
        private void FormCCSSpaceFunctionClassification_Shown(object sender, EventArgs e)
        {
            if (!FromWeb)
            {
                // Both conditions must hold; with a path but no UI application nothing is read and
                // the form stays empty.
                if (_uiApp != null && !string.IsNullOrEmpty(_libraryLocationPath))
                {
                    // For example, a library path of C:\Lib and a file name of ccs.xml give
                    // C:\Lib\ccs.xml.
                    string filePath = Path.Combine(_libraryLocationPath, _fileName);
                    if (File.Exists(filePath))
                    {
                        ReadFile(filePath);

                        InitializeData();
                    }
                    else
                    {
                        // The warning includes the full combined path, and the form then closes
                        // without loading data.
                        MessageBox.Show(string.Format(Localization.GetString("messageFileNotFoud"), filePath), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        this.Close();
                    }
                }

                // A missing library folder is reported with only the file name, since no full path
                // can be formed.
                if (string.IsNullOrEmpty(_libraryLocationPath))
                {
                    MessageBox.Show(string.Format(Localization.GetString("messageFileNotFoud"), _fileName), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.Close();
                }
            }
            else
            {
                // Fills UniformatEntries when the web or library data can be read; otherwise the
                // list keeps its previous contents and the grid is only initialized if that list
                // is non-empty.
                RetrieveDataFromWeb();
                if (UniformatEntries != null && UniformatEntries.Count > 0)
                {
                    InitializeData();
                }
            }
        }

        /// <summary>
        /// Tries the web service first and saves its XML into the library folder, so that the copy
        /// on disk becomes the fallback next time. If the request, the save or the deserialization
        /// fails, it reads whatever file is at filePath instead, then fills the entries and deletes
        /// the temporary file.
        /// </summary>
        public void RetrieveDataFromWeb()
        {
            CunecoCCSSpaceFunctionClassification.CCSSpaceFunctionClassification classification = new CunecoCCSSpaceFunctionClassification.CCSSpaceFunctionClassification();
            string filePath = Path.Combine(_libraryLocationPath, GlobalParameters.File_CunecoClassificationFileName);
            // Alternative save target used only when the library file cannot be written; it is
            // deleted at the end of the method in every case.
            string filePathTMP = ApplicationData.GetFileName(GlobalParameters.File_CunecoClassificationFileNameTMP, ApplicationData.FileExistsAction.BackUpExistingFile);
            // Becomes true only when the response was saved and deserialized into a non-null
            // object; anything less triggers the file fallback below.
            bool dataRetrievedFromWebService = false;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://ccs.bips.dk/api/concepts/?language=da-DK&fallbacklanguage=en-GB&format=xml");
                request.Headers.Add("ApiKey", "YOUR_API_KEY");
                request.Method = "GET";
                request.ContentType = "text/html";
                HttpWebResponse res = (HttpWebResponse)request.GetResponse();

                // The response stream is parsed fully here, so any network or XML error goes to
                // the outer catch and leaves filePath pointing at the library file.
                XDocument xDoc = XDocument.Load(System.Xml.XmlReader.Create(res.GetResponseStream()));
                try
                {
                    // A save failure switches filePath to the temporary path, and that switch also
                    // holds for the fallback read further down.
                    xDoc.Save(filePath);
                }
                catch
                {
                    filePath = filePathTMP; // if file is opened from Excel
                    xDoc.Save(filePath);
                }

                classification = new CunecoCCSSpaceFunctionClassification.CCSSpaceFunctionClassification();

                try
                {
                    // Reads back the file just written rather than the in-memory document, so the
                    // same deserializer serves both the web and the library paths.
                    classification = (CunecoCCSSpaceFunctionClassification.CCSSpaceFunctionClassification)ApplicationData.DeserializeXmlFromPath(classification.GetType(), filePath, false);
                }
                catch
                {
                    classification = null;
                }

                // Only reached when no exception occurred above; the response is not closed on the
                // error path.
                res.Close();
                if (classification != null)
                {
                    dataRetrievedFromWebService = true;
                }
            }
            catch (Exception ex)
            {
                // The failure is only reported; execution continues to the library fallback, which
                // may open an older saved copy.
                MessageBox.Show(string.Format("Connection to Cuneco web service failed.\n{0}.\nFile from library will be opened.",
                    ex.Message), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            if (!dataRetrievedFromWebService)
            {
                // After a failed request this is the library file, but after a failed save it is
                // the temporary file written a moment earlier.
                if (File.Exists(filePath))
                {
                    classification = new CunecoCCSSpaceFunctionClassification.CCSSpaceFunctionClassification();
                    try
                    {
                        classification = (CunecoCCSSpaceFunctionClassification.CCSSpaceFunctionClassification)ApplicationData.DeserializeXmlFromPath(classification.GetType(), filePath, false);
                    }
                    catch
                    {
                        classification = null;
                    }
                }
                else
                {
                    // With no readable file, classification stays as the empty object created at
                    // the top, so InvokeDataReading still runs but FillUniformatEntries finds no
                    // ClassPrimary and changes nothing.
                    MessageBox.Show(string.Format("Cuneco classification file '{0}' was not found", filePath), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            if (classification != null)
            {
                InvokeDataReading(classification);
            }
            // Safe to delete here because the contents have already been deserialized into
            // classification.
            InputOutputUtilities.DeleteFile(filePathTMP);
        }

        private void InvokeDataReading(CunecoCCSSpaceFunctionClassification.CCSSpaceFunctionClassification cunecoCssClassification)
        {
            if (cunecoCssClassification != null)
            {
                FillUniformatEntries(cunecoCssClassification);
            }
        }

        /// <summary>
        /// Web-schema reader: builds one CLASS entry per non-null ClassPrimary with a fresh GUID,
        /// Danish description and optional IFDGUID, and recurses into ObjectClass for subclasses.
        /// </summary>
        private void FillUniformatEntries(EltaTo.Revit.Extentions.UniformatClasificationReader.CunecoCCSSpaceFunctionClassification.CCSSpaceFunctionClassification classification)
        {
            // The list is replaced only when the source has at least one class, so an empty or
            // null source keeps earlier entries.
            if (classification != null && classification.ClassPrimary != null && classification.ClassPrimary.Count() > 0)
            {
                UniformatEntries = new List<CCSSEntry>();

                foreach (CCSSpaceFunctionClassificationClassPrimary cl in classification.ClassPrimary)
                {
                    if (cl != null)
                    {
                        CCSSEntry classEntry = new CCSSEntry(Guid.NewGuid().ToString(), cl.ID, cl.Code, cl.DescriptionDK, Definition.CLASS, null);
                        if (cl.IFDGUID != null)
                        {
                            classEntry.IFDGUID = cl.IFDGUID;
                        }
                        // Childs is created only when there are subclasses, so leaf classes keep
                        // whatever Childs the CCSSEntry constructor gives them; the table builders
                        // check for null before using it.
                        if (cl.ObjectClass != null && cl.ObjectClass.Count() > 0)
                        {
                            classEntry.Childs = new List<CCSSEntry>();
                            FillSubClasses(ref classEntry, cl.ObjectClass);
                        }
                        UniformatEntries.Add(classEntry);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one SUBCLASS entry per non-null object class under classEntry, each linked back to
        /// it as parent, and attaches its synonyms one level deeper.
        /// </summary>
        private void FillSubClasses(ref CCSSEntry classEntry, CCSSpaceFunctionClassificationClassPrimaryObjectClass[] cCSSpaceFunctionClassificationClassSubclass)
        {
            foreach (CCSSpaceFunctionClassificationClassPrimaryObjectClass subClass in cCSSpaceFunctionClassificationClassSubclass)
            {
                if (subClass != null)
                {
                    CCSSEntry subEntry = new CCSSEntry(Guid.NewGuid().ToString(), subClass.ID, subClass.Code, subClass.DescriptionDK, Definition.SUBCLASS, classEntry);
                    if (subClass.IFDGUID != null)
                    {
                        subEntry.IFDGUID = subClass.IFDGUID;
                    }

                    if (subClass.Synonym != null && subClass.Synonym.Count() > 0)
                    {
                        subEntry.Childs = new List<CCSSEntry>();
                        FillSynonimsAsChildOfSubClass(ref subEntry, subClass.Code, subClass.Synonym);
                    }
                    classEntry.Childs.Add(subEntry);
                }
            }
        }

        /// <summary>
        /// Synonyms get an empty ID and Code and use the synonym description as their text; they
        /// take the parent subclass's IFDGUID when it has one. The code argument is not used.
        /// </summary>
        private void FillSynonimsAsChildOfSubClass(ref CCSSEntry subEntry, string code, CCSSpaceFunctionClassificationClassPrimaryObjectClassSynonymConcept[] cCSSpaceFunctionClassificationClassSubclassSynonym)
        {
            foreach (CCSSpaceFunctionClassificationClassPrimaryObjectClassSynonymConcept syn in cCSSpaceFunctionClassificationClassSubclassSynonym)
            {
                if (syn != null)
                {
                    CCSSEntry synonimEntry = new CCSSEntry(Guid.NewGuid().ToString(), "", "", syn.Description, Definition.SYNONIM, subEntry);
                    if (subEntry.IFDGUID != null)
                    {
                        synonimEntry.IFDGUID = subEntry.IFDGUID;
                    }
                    subEntry.Childs.Add(synonimEntry);
                }
            }
        }

        /// <summary>
        /// Resolves exactly one row: a single fully selected row wins, otherwise a single selected
        /// cell gives its owning row. Anything else asks the user, where OK keeps the dialog open
        /// and Cancel closes it with DialogResult.Cancel.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            selectedRow = null;
            if (bidBrowser.dataGridView.SelectedRows.Count == 1)
            {
                selectedRow = bidBrowser.dataGridView.SelectedRows[0];
            }
            else if (bidBrowser.dataGridView.SelectedCells.Count == 1)
            {
                // Selecting several cells of the same row still counts as more than one cell and
                // falls through to the message.
                selectedRow = bidBrowser.dataGridView.SelectedCells[0].OwningRow;
            }
            else
            {
                DialogResult dr = MessageBox.Show(Localization.GetString("messagePleaseSelectOnlyOneRow"), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                if (dr == DialogResult.OK)
                {
                    return;
                }
                // Setting DialogResult on a modal form closes it; selectedRow is null here, so the
                // OK branch below is skipped.
                this.DialogResult = DialogResult.Cancel;
            }
            if (selectedRow != null)
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Leaves selectedRow as it was, so a caller should check DialogResult before reading it.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Library-schema reader: any deserialization error yields null, and then UniformatEntries
        /// is left unchanged.
        /// </summary>
        private void ReadFile(string filePath)
        {
            EltaTo.Revit.Extentions.UniformatClasificationReader.CCSSpaceFunctionClassification.CCSSpaceFunctionClassification cssClassification = new CCSSpaceFunctionClassification.CCSSpaceFunctionClassification();
            try
            {
                cssClassification = (CCSSpaceFunctionClassification.CCSSpaceFunctionClassification)ApplicationData.DeserializeXmlFromPath(cssClassification.GetType(), filePath, false);
            }
            catch
            {
                cssClassification = null;
            }

            if (cssClassification != null)
            {
                FillUniformatEntries(cssClassification);
            }
        }

        /// <summary>
        /// Does nothing when there are no entries, so a failed read leaves the grid uninitialized.
        /// </summary>
        public void InitializeData()
        {
            if (UniformatEntries != null && UniformatEntries.Count > 0)
            {
                _dt = FormDataTableFromEntries(UniformatEntries);

                if (_dt != null && InitBidBrowser)
                {
                    bidBrowser.CCSSEntries = UniformatEntries;
                    bidBrowser.treeSearch = treeSearch;
                    this.bidBrowser.UniformatReader = true;
                    // The grid identifies rows by the GUID column; these GUIDs come from
                    // Guid.NewGuid during reading, so they differ on every load.
                    bidBrowser.Column_Code = GlobalParameters.column_GUID;
                    bidBrowser.Init(_uiApp, _dt, new BidBrowserControler());
                }
            }
        }

        /// <summary>
        /// Builds eight string columns and one row per class, subclass and synonym, depth first, so
        /// each class row is followed by its subclasses and each subclass by its synonyms. The rows
        /// are taken from UniformatEntries.
        /// </summary>
        public DataTable FormDataTableFromEntries(List<CCSSEntry> uniformatEntries)
        {
            DataTable dt = new DataTable();
            try
            {
                dt.Columns.Add(GlobalParameters.column_CCSMainClassCode, typeof(string));
                dt.Columns.Add(GlobalParameters.column_CCSSpaceClassCode, typeof(string));
                dt.Columns.Add(GlobalParameters.column_CCSSpaceMainClassDescription, typeof(string));
                dt.Columns.Add(GlobalParameters.column_CCSSpaceClassDescription, typeof(string));
                dt.Columns.Add(GlobalParameters.column_CCSClassCodeAndDescription, typeof(string));
                dt.Columns.Add(GlobalParameters.column_CCSSubClassCodeAndDescription, typeof(string));
                dt.Columns.Add(GlobalParameters.column_ID, typeof(string));
                dt.Columns.Add(GlobalParameters.column_GUID, typeof(string));

                foreach (CCSSEntry c in UniformatEntries)
                {
                    // ROWDATA(0) == MainCode
                    // ROWDATA(1) == ClassCode
                    // ROWDATA(2) == MainDescription
                    // ROWDATA(3) == ClassDescription
                    // ROWDATA(4) == MainCode ' - ' MainDescription
                    // ROWDATA(5) == ClassCode ' - ' ClassDescription
                    // ROWDATA(6) == ID
                    // ROWDATA(7) == GUID

                    if (c != null)
                    {
                        // Class rows repeat the class code and description in both the main and
                        // class columns. For example, class A "Rooms" gives A, A, Rooms, Rooms, "A
                        // - Rooms", "A - Rooms", its ID and GUID.
                        dt.Rows.Add(new object[] { c.Code, c.Code, c.Description, c.Description, c.Code + " - " + c.Description, c.Code + " - " + c.Description, c.ID, c.GUID });
                        if (c.Childs != null && c.Childs.Count > 0)
                        {
                            AddSubClasesData(ref dt, c.Childs, c);
                        }
                    }
                }
            }
            catch
            {
                // Any failure while adding columns or rows discards the whole table, so callers
                // get either a complete table or null.
                dt = null;
            }
            return dt;
        }

        /// <summary>
        /// Subclass rows keep the parent class in columns 0, 2 and 4 and their own values in 1, 3
        /// and 5. For example, subclass A1 "Office" under A gives A, A1, Rooms, Office, "A -
        /// Rooms", "A1 - Office", its ID and GUID.
        /// </summary>
        private void AddSubClasesData(ref DataTable dt, List<CCSSEntry> subclasses, CCSSEntry c)
        {
            foreach (CCSSEntry sub in subclasses)
            {
                if (sub != null)
                {
                    // ROWDATA(0) == MainCode
                    // ROWDATA(1) == ClassCode
                    // ROWDATA(2) == MainDescription
                    // ROWDATA(3) == ClassDescription
                    // ROWDATA(4) == MainCode ' - ' MainDescription
                    // ROWDATA(5) == ClassCode ' - ' ClassDescription
                    // ROWDATA(6) == ID
                    // ROWDATA(7) == GUID

                    dt.Rows.Add(new object[] { c.Code, sub.Code, c.Description, sub.Description, c.Code + " - " + c.Description, sub.Code + " - " + sub.Description, sub.ID, sub.GUID });
                    if (sub.Childs != null && sub.Childs.Count > 0)
                    {
                        AddSynonimData(ref dt, sub.Childs, sub, c);
                    }
                }
            }
        }

        /// <summary>
        /// Synonym rows reuse the subclass code and ID with the synonym description and GUID. For
        /// example, synonym "Study" under A1 gives A, A1, Rooms, Study, "A - Rooms", "A1 - Study",
        /// A1's ID and the synonym's GUID, so a picked synonym resolves to its subclass.
        /// </summary>
        private void AddSynonimData(ref DataTable dt, List<CCSSEntry> synonimes, CCSSEntry sub, CCSSEntry c)
        {
            foreach (CCSSEntry sym in synonimes)
            {
                if (sym != null)
                {
                    // ROWDATA(0) == MainCode
                    // ROWDATA(1) == ClassCode
                    // ROWDATA(2) == MainDescription
                    // ROWDATA(3) == ClassDescription
                    // ROWDATA(4) == MainCode ' - ' MainDescription
                    // ROWDATA(5) == ClassCode ' - ' ClassDescription
                    // ROWDATA(6) == ID
                    // ROWDATA(7) == GUID

                    dt.Rows.Add(new object[] { c.Code, sub.Code, c.Description, sym.Description, c.Code + " - " + c.Description, sub.Code + " - " + sym.Description, sub.ID, sym.GUID });
                }
            }
        }

        /// <summary>
        /// Library-schema counterpart of the web reader: same tree shape, but it reads Class and
        /// Subclass with the plain Description and copies no IFDGUID.
        /// </summary>
        private void FillUniformatEntries(EltaTo.Revit.Extentions.UniformatClasificationReader.CCSSpaceFunctionClassification.CCSSpaceFunctionClassification classification)
        {
            if (classification != null && classification.Class != null && classification.Class.Count() > 0)
            {
                UniformatEntries = new List<CCSSEntry>();

                foreach (EltaTo.Revit.Extentions.UniformatClasificationReader.CCSSpaceFunctionClassification.CCSSpaceFunctionClassificationClass cl in classification.Class)
                {
                    if (cl != null)
                    {
                        CCSSEntry classEntry = new CCSSEntry(Guid.NewGuid().ToString(), cl.ID, cl.Code, cl.Description, Definition.CLASS, null);
                        if (cl.Subclass != null && cl.Subclass.Count() > 0)
                        {
                            classEntry.Childs = new List<CCSSEntry>();
                            FillSubClasses(ref classEntry, cl.Subclass);
                        }
                        UniformatEntries.Add(classEntry);
                    }
                }
            }
        }

        /// <summary>
        /// Same as the web overload: one SUBCLASS entry per non-null subclass, with synonyms
        /// attached only when present.
        /// </summary>
        private void FillSubClasses(ref CCSSEntry classEntry, EltaTo.Revit.Extentions.UniformatClasificationReader.CCSSpaceFunctionClassification.CCSSpaceFunctionClassificationClassSubclass[] cCSSpaceFunctionClassificationClassSubclass)
        {
            foreach (EltaTo.Revit.Extentions.UniformatClasificationReader.CCSSpaceFunctionClassification.CCSSpaceFunctionClassificationClassSubclass subClass in cCSSpaceFunctionClassificationClassSubclass)
            {
                if (subClass != null)
                {
                    CCSSEntry subEntry = new CCSSEntry(Guid.NewGuid().ToString(), subClass.ID, subClass.Code, subClass.Description, Definition.SUBCLASS, classEntry);
                    if (subClass.Synonym != null && subClass.Synonym.Count() > 0)
                    {
                        subEntry.Childs = new List<CCSSEntry>();
                        FillSynonimsAsChildOfSubClass(ref subEntry, subClass.Code, subClass.Synonym);
                    }
                    classEntry.Childs.Add(subEntry);
                }
            }
        }

        private void FillSynonimsAsChildOfSubClass(ref CCSSEntry subEntry, string code, EltaTo.Revit.Extentions.UniformatClasificationReader.CCSSpaceFunctionClassification.CCSSpaceFunctionClassificationClassSubclassSynonym[] cCSSpaceFunctionClassificationClassSubclassSynonym)
        {
            foreach (EltaTo.Revit.Extentions.UniformatClasificationReader.CCSSpaceFunctionClassification.CCSSpaceFunctionClassificationClassSubclassSynonym syn in cCSSpaceFunctionClassificationClassSubclassSynonym)
            {
                if (syn != null)
                {
                    // Takes the synonym text from Concept, with an empty ID and Code, and copies
                    // no IFDGUID from the subclass.
                    CCSSEntry synonimEntry = new CCSSEntry(Guid.NewGuid().ToString(), "", "", syn.Concept, Definition.SYNONIM, subEntry);
                    subEntry.Childs.Add(synonimEntry);
                }
            }
        }

        #region Form Size/Location
        private void SetPosition()
        {
            // Both saved values are zero until some instance has closed, so the first dialog keeps
            // the designer size.
            if (width!=0 && height!=0)
            {
                this.Size = new Size(width, height);
            }
        }
        #endregion

        /// <summary>
        /// Saves the outer window size on every close, including Cancel, for the next instance in
        /// the same process.
        /// </summary>
        private void FormCCSSpaceFunctionClassification_FormClosing(object sender, FormClosingEventArgs e)
        {
            height = this.Height;
            width = this.Width;
        }
    }
}
