using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Utilities.Extensions;
using Form = System.Windows.Forms.Form;

namespace EltaTo.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Lists the framed hosts of a document with their frames, one row a frame: the host's id and
    /// mark, the framed layer's configuration and its kind.
    /// </summary>
    public class CheckWallFramingsForm : Form
    {
        private readonly Document _doc;
        private readonly ListView _framings = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true };

        public CheckWallFramingsForm(Document doc)
        {
            _doc = doc;
            Text = doc.Title;
            Width = 640;
            Height = 480;
            _framings.Columns.Add("Id", 90);
            _framings.Columns.Add("Mark", 140);
            _framings.Columns.Add("Configuration", 240);
            _framings.Columns.Add("Type", 120);
            Controls.Add(_framings);
            FillFramings();
        }

        /// <summary>
        /// Lists the framings again in each open form of the document, after framing changed them.
        /// </summary>
        public static void RefreshWallframingsForm(Document doc)
        {
            foreach (var form in System.Windows.Forms.Application.OpenForms.OfType<CheckWallFramingsForm>().Where(x => x._doc == doc).ToList())
            {
                form.FillFramings();
            }
        }

        private void FillFramings()
        {
            _framings.Items.Clear();
            foreach (WallAndFrames host in AllProjectFrames.GetAllProjectFramesGroupedByHost(_doc, out _, out _))
            {
                foreach (var frame in host.Frames)
                {
                    _framings.Items.Add(new ListViewItem(new[]
                    {
                        host.FrameHost.DirectFrameHost.Id.IntOrLong().ToString(),
                        host.FrameHost.DirectFrameHost.GetMark(),
                        frame.CommonWallFrameInfo?.InitialConfigurationName ?? "",
                        frame.GetConfigurationType().ToString()
                    }));
                }
            }
        }
    }
}
