/*
 * Holds a selected tag template as a GUID-and-name pair, plus the list of templates found in the
 * current document, which is left out of XML serialization. SetTaggingConfigurations must load
 * that list before SetAndCheckIfTagFamilyIdMismatchOnDocument can re-point a saved GUID to the
 * same-named template in this document.
 */
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Revit.FramingExtensions4D.Forms.AssemblyErrorReport;
using EltaTo.Revit.FramingExtensions4D.Resources.ML;
using EltaTo.Utilities;
using EltaTo.Utilities.Extensions;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    public class TaggingConfigItem
    {
        List<GuidAndName> _allTeplates;

        /// <summary>
        /// A GUID of "-1" marks the localized none entry, and the mismatch check skips it.
        /// </summary>
        private GuidAndName _taggingGuid = new GuidAndName("-1", Ac.Mui.Localization.GetString("globalListItemNone", "-- None --"));

        public TaggingConfigItem()
        {

        }

        public GuidAndName TaggingGUID
        {
            get { return _taggingGuid; }
            set { _taggingGuid = value; }
        }

        /// <summary>
        /// Check if the tag family id is the same on the document it's run on and if not replice it with the correct one based of name
        /// </summary>
        public void SetAndCheckIfTagFamilyIdMismatchOnDocument()
        {
            // For example, take a saved GUID "A" named "Wall Tag" while the list holds only "B"
            // named "Wall Tag": the GUID becomes "B", changed in place on the existing pair
            // object. With no same-named entry, the selection resets to none.
            if (_allTeplates != null && _allTeplates.Count > 0 && TaggingGUID.GUID != "-1" && !_allTeplates.Any(x => x.GUID == TaggingGUID.GUID))
            {
                var vt = _allTeplates.FirstOrDefault(x => x.Name == TaggingGUID.Name);
                if (vt != null) TaggingGUID.GUID = vt.GUID;
                else _taggingGuid = new GuidAndName("-1", Ac.Mui.Localization.GetString("globalListItemNone", "-- None --"));
            }
        }

        [XmlIgnore]
        public List<GuidAndName> AllTemplates
        {
            get => _allTeplates;
            private set => _allTeplates = value;
        }

        public void SetTaggingConfigurations(List<GuidAndName> allTemplates)
        {
            _allTeplates = allTemplates;
        }
    }
}
