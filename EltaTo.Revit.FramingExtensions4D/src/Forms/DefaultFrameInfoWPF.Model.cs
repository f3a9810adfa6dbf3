using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Forms
{
    public partial class DefaultFrameInfoWPF
    {
        /// <summary>
        /// How the rows of each tab of the window are read back into the settings the tab edits,
        /// in the order the tabs were made.
        /// </summary>
        private readonly List<Action<Document>> _modelUpdaters = new List<Action<Document>>();

        /// <summary>
        /// Reads the rows of every tab back into the settings the window edits (the frame, the
        /// configuration or the element); lengths are read in the document's units.
        /// </summary>
        public void UpdateModel(Document doc)
        {
            foreach (var updater in _modelUpdaters)
            {
                updater(doc);
            }
        }

        /// <summary>
        /// Reads the rows of the details tabs back into the details configuration the window
        /// edits; a window of another configuration is left as it is.
        /// </summary>
        public void UpdateDetails(Document doc)
        {
            if (DetailsConfiguration != null)
            {
                UpdateModel(doc);
            }
        }

        /// <summary>
        /// Brings the edits of the opening (or joined opening) configuration into it before it
        /// is saved or applied; with updateFromRuleParameters off the configuration keeps what it
        /// holds.
        /// </summary>
        public void PersistDefaultSettingsOpening(Document doc, bool updateFromRuleParameters)
        {
            if (updateFromRuleParameters)
            {
                UpdateModel(doc);
            }
        }

        /// <summary>
        /// Brings the edits of the opening configuration chosen for an opening of a frame into
        /// it, before it is applied to the opening.
        /// </summary>
        public void PersistOpeningFromModifyOpeningConfigs(Document doc)
        {
            UpdateModel(doc);
        }

        /// <summary>
        /// Takes the frame as it stands after an update, so the next edits are made on it.
        /// </summary>
        public void SetDefaultFrameInfo(TotalFrame frame)
        {
            Frame = frame;
        }
    }
}
