/*
 * WPF window bound to the vertical-face detail config loaded for the active document. Select hides
 * the window and raises the external event given through SetEventParams, so that call must come
 * before Select is clicked. Closing saves the config and ignores any error.
 */
using System.ComponentModel;
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    public partial class DetailsOnVerticalFace : Window
    {
        public UIDocument uiDoc;
        public DetailOnVerticalConfig C;
        private ExternalEvent _exEvent = null;
        [field: System.Xml.Serialization.XmlIgnore]
        public Document ProjectDocument { get; set; }

        public DetailsOnVerticalFace(UIDocument uiDoc)
        {
            this.uiDoc = uiDoc;
            C = DetailOnVerticalConfig.Load(uiDoc);
            ProjectDocument = uiDoc.Document;
            // DataContext is set before InitializeComponent, so bindings resolve against the
            // loaded config as the controls are built.
            DataContext = C;
            InitializeComponent();
        }

        public void SetEventParams(ExternalEvent exEvent)
        {
            _exEvent = exEvent;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void buttonSelect_Click(object sender, RoutedEventArgs e)
        {
            // Hiding instead of closing keeps the window and its config alive for the handler that
            // receives this form.
            Visibility = Visibility.Hidden;
            _exEvent.Raise();
        }

        private void DetailsOnVerticalFaceForm_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                C.Persist();
            }
            catch
            {
            }
        }

    }
}
