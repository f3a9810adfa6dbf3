/*
 * Captures a form's location, size, splitter position and form-specific settings, and restores
 * them later. The public fields and parameterless constructor suit serialization. The constructor
 * that takes a Form records these values. SetData writes them back, first pulling the position
 * onto the primary screen. Both use GetSplitter, so the same SplitContainer is read and restored.
 */
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Utilities.SerializationUtils;

using System;
using System.Windows.Forms;

using EltaTo.Revit.Extentions.Common.Controls;

namespace EltaTo.Revit.Extentions.Common.FormSettings
{

    public class FormData
    {

        public int X;
        public int Y;
        public int Height;
        public int Width;
        public int SplitterDistance;

        /// <summary>
        /// Filled only when the form implements ISettingsProvider; otherwise it stays null.
        /// </summary>
        public SerializableDictionary<string, object> FormSpecificSettings;

        // Constructors /////////////////////////////////////////////////////

        public FormData()
        { 
        }

        public FormData(Form form)
        {
            this.X = form.Location.X;
            this.Y = form.Location.Y;
            this.Height = form.Height;
            this.Width = form.Width;

            var splitContainer = this.GetSplitter(form);
            if (splitContainer != null)
            {
                this.SplitterDistance = splitContainer.SplitterDistance;
            }

            var isForm = form as ISettingsProvider;

            if (isForm != null)
            {
                this.FormSpecificSettings = isForm.Settings;
            }
        }

        /// <summary>
        /// Returns the first SplitContainer among the form's top-level controls. Inside an
        /// ElementBrowser it looks two levels down for a BidBrowser and returns that control's
        /// first direct SplitContainer child. The first match in Controls order wins. If nothing
        /// matches or an exception occurs, it returns null.
        /// </summary>
        private SplitContainer GetSplitter(Form form)
        {
            try
            {
                foreach (Control ctrl in form.Controls)
                {
                    var splitter = ctrl as SplitContainer;

                    if (splitter != null)
                    {
                        return splitter;
                    }

                    if (ctrl is ElementBrowser)
                    {
                        foreach (var node in ctrl.Controls)
                        {
                            foreach (Control innerControl in (node as Control).Controls)
                            {
                                if (innerControl is BidBrowser)
                                {
                                    foreach (Control innerInnerControl in innerControl.Controls)
                                    {
                                        if (innerInnerControl is SplitContainer)
                                        {
                                            return innerInnerControl as SplitContainer;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        public void SetData(Form form)
        {
            // Negative coordinates are raised to zero before the right and bottom edges are
            // checked.
            if (this.X < 0)
            {
                this.X = 0;
            }
            if (this.Y < 0)
            {
                this.Y = 0;
            }

            // Only the primary screen is considered, so a position saved on another monitor beyond
            // the primary's bounds is pulled back onto the primary screen.
            int screenWidth = Screen.PrimaryScreen.Bounds.Width;
            int screenHeight = Screen.PrimaryScreen.Bounds.Height;

            // Example: on a 1920-wide screen with Width 800 and X 1500, the right edge 2300
            // exceeds 1920, so X becomes 1120 and the form ends at the screen edge.
            if (this.X + this.Width > screenWidth)
            {
                this.X = screenWidth - this.Width;
            }
            if (this.Y + this.Height > screenHeight)
            {
                this.Y = screenHeight - this.Height;
            }

            // Layout is suspended so the size, location and splitter changes are applied together
            // when it resumes.
            form.SuspendLayout();

            form.Size = new System.Drawing.Size(this.Width, this.Height);
            form.Location = new System.Drawing.Point(this.X, this.Y);

            var splitContainer = this.GetSplitter(form);

            if (splitContainer != null)
            {
                // A distance of zero, the default when no splitter was captured, is not applied,
                // so the splitter keeps its current position.
                if (this.SplitterDistance > 0)
                {
                    splitContainer.SplitterDistance = this.SplitterDistance;
                }
            }

            var isForm = form as ISettingsProvider;

            if (isForm != null)
            {
                // The settings are assigned even when null, so a snapshot taken from a form that
                // is not an ISettingsProvider passes null to a form that is one.
                isForm.Settings = this.FormSpecificSettings;
            }

            form.ResumeLayout();
        }
    }
}
