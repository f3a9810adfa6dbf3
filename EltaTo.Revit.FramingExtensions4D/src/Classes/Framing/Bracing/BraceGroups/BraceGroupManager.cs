/*
 * Keeps the list of bracing groups together with the settings they share, and gathers the beams of
 * every group into one list.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    public class BraceGroupManager
    {
        private BraceGroupSettings _settings;
        private List<BraceGroup> _groups = new List<BraceGroup>();

        public BraceGroupManager()
        {
        }

        /// <summary>
        /// Only the settings are taken here; Groups starts as an empty list.
        /// </summary>
        public BraceGroupManager(BraceGroupSettings settings)
        {
            _settings = settings;
        }

        public List<BraceGroup> Groups
        {
            get => _groups;
            set => _groups = value;
        }

        public BraceGroupSettings Settings
        {
            get => _settings;
            set => _settings = value;
        }

        /// <summary>
        /// Joins each group's beams in list order. The try wraps the whole loop, so an exception
        /// here, such as one from a null entry, ends the collection and returns only what was
        /// gathered so far.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            var ret = new List<FamilyInstance>();
            try
            {
                if (Groups != null)
                {
                    foreach (var group in Groups)
                    {
                       ret.AddRange(group.GetAllBeams(doc));
                    }
                }
            }
            catch 
            {
            }
            return ret;
        }
    }
}
