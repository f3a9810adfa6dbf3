/*
 * Holds the room-data table's column, grouping and property options as lists of named on/off
 * entries, read from and written to XML files in application data through
 * AppDomainUtils.ApplicationData. GetRoomDataConfigurationCompact loads the compact file and, when
 * that load yields null, builds a default set with the Add methods and saves it. A loaded
 * RoomsData then pushes its state onto a DataGridView's columns and a form's checkboxes, and turns
 * the checked grouping entries into a sort string, a name array or a DataView row filter.
 * SetShowRoomDataMenu decides from a Revit selection whether the room-data menu applies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Architecture;
using EltaTo.ElementUtils;
using EltaTo.Utilities;
using EltaTo.Utilities.Extensions;
using EltaTo.Revit.Extentions.Utilities;
using Autodesk.Revit.DB.Mechanical;
using MessageBox = System.Windows.Forms.MessageBox;
using Localization = Ac.Mui.Localization;
using AppDomainUtils = EltaTo.Utilities.AppDomainUtils;

namespace EltaTo.Revit.Extentions.Common.Controls.RoomData.HellperClasses
{
    /// <summary>
    /// One named option with a localization code for its caption and an on/off state, stored in
    /// room-data XML.
    /// </summary>
    public class zaltezaDataGridCheckBox
    {
        /// <summary>
        /// Key used to match a grid column, a form control (prefixed for grouping fields) or a
        /// DataRow column; matching is exact and case-sensitive.
        /// </summary>
        public string Name;
        /// <summary>
        /// Passed to Localization.GetString to get the caption shown for this option.
        /// </summary>
        public string mlCode;
        /// <summary>
        /// Means column visibility, checkbox state, or whether a grouping field or property is
        /// active, depending on which list holds the entry.
        /// </summary>
        public Boolean Checked;

        public zaltezaDataGridCheckBox() { }
        public zaltezaDataGridCheckBox(string Name, string mlCode, bool Checked)
        {
            this.Name = Name;
            this.mlCode = mlCode;
            this.Checked = Checked;
        }
    }

    /// <summary>
    /// Column, grouping and property options for the room-data table, saved to an XML file in
    /// application data.
    /// </summary>
    public class RoomsData
    {
        /// <summary>
        /// Entries applied to grid columns and to form checkboxes found by their plain name.
        /// </summary>
        public List<zaltezaDataGridCheckBox> Rooms;
        public List<zaltezaDataGridCheckBox> WallSegments;
        /// <summary>
        /// Checked entries here drive GetGroupingFieldsSortString, GetRowFilter and
        /// GetGroupingFieldsNames; their checkboxes are found with a prefix.
        /// </summary>
        public List<zaltezaDataGridCheckBox> GroupingFields;
        /// <summary>
        /// Read by name through GetPropertyValue; a name not present reads as false.
        /// </summary>
        public List<zaltezaDataGridCheckBox> Properties;

        /// <summary>
        /// Leaves all four lists null; the Add methods, IsGroupingFieldChecked and GetPropertyValue
        /// handle that, while SetDatagrid, SetCheckBoxes and the grouping helpers iterate the lists
        /// directly.
        /// </summary>
        public RoomsData() { }
        /// <summary>
        /// With init false the lists stay null, the same as the parameterless constructor.
        /// </summary>
        public RoomsData(bool init)
        {
            if (init)
            {
                this.Rooms = new List<zaltezaDataGridCheckBox>();
                this.WallSegments = new List<zaltezaDataGridCheckBox>();
                this.GroupingFields = new List<zaltezaDataGridCheckBox>();
                this.Properties = new List<zaltezaDataGridCheckBox>();
            }
        }
        /// <summary>
        /// Returns null when reading the file throws, even when initNew is true; only a null result
        /// from a successful read is replaced with empty lists.
        /// </summary>
        public static RoomsData init(bool initNew, string fileName = "_RoomData.xml")
        {
            RoomsData oRoomsData = new RoomsData();
            try
            {
                // DeserializeXml is given the RoomsData type and the file name; a result of any
                // other type becomes null through the as cast.
                oRoomsData = AppDomainUtils.ApplicationData.DeserializeXml(oRoomsData.GetType(), fileName) as RoomsData;
            }
            catch (Exception ex1)
            {
                return null;
            }
            // With initNew false a null read is passed through as null, so callers cannot tell it
            // from a read that threw.
            if (oRoomsData == null)
            {
                if (initNew) { oRoomsData = new RoomsData(true); }
            }

            return oRoomsData;
        }
        /// <summary>
        /// Gets programm default room configuration
        /// </summary>
        /// <returns></returns>
        public static RoomsData GetRoomDataConfigurationCompact()
        {
            RoomsData oRoomsData;
            // Passing false makes both a failed read and a null read come back as null, so either
            // case rebuilds the defaults below.
            oRoomsData = RoomsData.init(false, "_RoomDataCompact.xml");
            if (oRoomsData == null)
            {
                // Defaults: every Rooms and WallSegments entry visible, grouping set to None only,
                // and CurtainWallAsWindow off.
                oRoomsData = new RoomsData(true);
                //Rooms
                oRoomsData.AddRoom("RoomId", "globalCaptionRoomId", true);
                oRoomsData.AddRoom("RoomNumber", "labelRoomWallSegmentNumber", true);
                oRoomsData.AddRoom("RoomUnboundedHeight", "labelRoomWallSegmentHeight", true);
                oRoomsData.AddRoom("AreaBrutto", "globalCaptionAreaBrutto", true);
                oRoomsData.AddRoom("AreaNetto", "globalCaptionAreaNetto", true);
                oRoomsData.AddRoom("Perimeter", "labelRoomWallSegmentLength", true);
                oRoomsData.AddRoom("Material", "globalCaptionMaterial", true);
                oRoomsData.AddRoom("WallId", "globalCaptionWallId", true);
                oRoomsData.AddRoom("RoomLevel", "globalCaptionRoomLevel", true);
                oRoomsData.AddRoom("RoomDepartment", "globalCaptionRoomDepartment", true);
                oRoomsData.AddRoom("RoomName", "globalCaptionRoomName", true);
                //WallSegments
                oRoomsData.AddWallSegment("RoomArea", "globalCaptionRoomArea", true);
                oRoomsData.AddWallSegment("RoomVolume", "globalCaptionRoomVolume", true);
                //Grouping
                oRoomsData.AddGroupingField("None", "globalCaptionNone", true);
                oRoomsData.AddGroupingField("RoomLevel", "globalCaptionRoomLevel", false);
                oRoomsData.AddGroupingField("RoomDepartment", "globalCaptionRoomDepartment", false);
                oRoomsData.AddGroupingField("RoomName", "globalCaptionRoomName", false);
                oRoomsData.AddGroupingField("RoomNumber", "globalCaptionRoomNumber", false);
                oRoomsData.AddProperty("CurtainWallAsWindow", "globalCaptionCurtainWallAsWindow", false);


                // Written back to the compact file, so the next call reads these defaults instead
                // of rebuilding them.
                oRoomsData.Serialize("_RoomDataCompact.xml");
            }
            return oRoomsData;
        }
        /// <summary>
        /// Each Add method creates its list on first use and appends without checking for an
        /// existing entry of the same name, so duplicates are kept.
        /// </summary>
        public void AddRoom(string Name, string mlCode, Boolean Checked)
        {
            if (Rooms == null)
            {
                Rooms = new List<zaltezaDataGridCheckBox>();
            }
            zaltezaDataGridCheckBox o = new zaltezaDataGridCheckBox(Name, mlCode, Checked);
            Rooms.Add(o);
        }
        public void AddWallSegment(string Name, string mlCode, Boolean Checked)
        {
            if (this.WallSegments == null)
            {
                WallSegments = new List<zaltezaDataGridCheckBox>();
            }
            zaltezaDataGridCheckBox o = new zaltezaDataGridCheckBox(Name, mlCode, Checked);
            WallSegments.Add(o);
        }
        public void AddGroupingField(string Name, string mlCode, Boolean Checked)
        {
            if (GroupingFields == null)
            {
                this.GroupingFields = new List<zaltezaDataGridCheckBox>();
            }
            zaltezaDataGridCheckBox o = new zaltezaDataGridCheckBox(Name, mlCode, Checked);
            GroupingFields.Add(o);
        }
        public void AddProperty(string Name, string mlCode, Boolean Checked)
        {
            if (Properties == null)
            {
                Properties = new List<zaltezaDataGridCheckBox>();
            }
            zaltezaDataGridCheckBox o = new zaltezaDataGridCheckBox(Name, mlCode, Checked);
            Properties.Add(o);
        }
        /// <summary>
        /// Returns the state of the first entry whose name matches exactly; a null list or no match
        /// gives false.
        /// </summary>
        public Boolean IsGroupingFieldChecked(string Name)
        {
            if (GroupingFields != null)
            {
                foreach (zaltezaDataGridCheckBox ext in GroupingFields)
                {
                    if (ext.Name == Name) { return ext.Checked; }
                }
            }
            return false;
        }
        /// <summary>
        /// Only columns present in the grid are touched; Rooms and WallSegments must not be null
        /// here.
        /// </summary>
        public void SetDatagrid(ref DataGridView oDataGridView)
        {
            // Columns.Contains matches by column name, and each match gets both its visibility and
            // a localized header.
            foreach (zaltezaDataGridCheckBox ext in Rooms)
            {
                if (oDataGridView.Columns.Contains(ext.Name))
                {
                    oDataGridView.Columns[ext.Name].Visible = ext.Checked;
                    oDataGridView.Columns[ext.Name].HeaderText = Localization.GetString(ext.mlCode);
                }
            }
            // This loop runs after the Rooms loop, so if both lists name the same column, the
            // WallSegments entry decides its visibility and header.
            foreach (zaltezaDataGridCheckBox ext in WallSegments)
            {
                if (oDataGridView.Columns.Contains(ext.Name))
                {
                    oDataGridView.Columns[ext.Name].Visible = ext.Checked;
                    oDataGridView.Columns[ext.Name].HeaderText = Localization.GetString(ext.mlCode);
                }
            }
        }
        /// <summary>
        /// Sets checkbox state and caption from all four lists, and the prefix is applied only to
        /// GroupingFields. Controls.Find with true also searches nested containers, and a single
        /// match that is not a CheckBox is ignored.
        /// </summary>
        public void SetCheckBoxes(System.Windows.Forms.Form oForm, string groupingFieldsPrefix)
        {
            foreach (zaltezaDataGridCheckBox ext in Rooms)
            {
                Control[] oControls = oForm.Controls.Find(ext.Name, true);
                // A name matching no control, or more than one, is skipped.
                if (oControls != null && oControls.Length == 1)
                {
                    if (oControls[0] is CheckBox)
                    {
                        CheckBox oCheckBox = oControls[0] as CheckBox;
                        oCheckBox.Checked = ext.Checked;
                        oCheckBox.Text = Localization.GetString(ext.mlCode);
                    }
                }
            }
            foreach (zaltezaDataGridCheckBox ext in WallSegments)
            {
                Control[] oControls = oForm.Controls.Find(ext.Name, true);
                if (oControls != null && oControls.Length == 1)
                {
                    if (oControls[0] is CheckBox)
                    {
                        CheckBox oCheckBox = oControls[0] as CheckBox;
                        oCheckBox.Checked = ext.Checked;
                        oCheckBox.Text = Localization.GetString(ext.mlCode);
                    }
                }
            }

            foreach (zaltezaDataGridCheckBox ext in GroupingFields)
            {
                // Grouping checkboxes are looked up with a prefix because their names, such as
                // RoomLevel, can match room checkbox names.
                Control[] oControls = oForm.Controls.Find(groupingFieldsPrefix + ext.Name, true);
                if (oControls != null && oControls.Length == 1)
                {
                    if (oControls[0] is CheckBox)
                    {
                        CheckBox oCheckBox = oControls[0] as CheckBox;
                        oCheckBox.Checked = ext.Checked;
                        oCheckBox.Text = Localization.GetString(ext.mlCode);
                    }
                }
            }
            // Properties use plain control names, like Rooms and WallSegments.
            foreach (zaltezaDataGridCheckBox ext in Properties)
            {
                Control[] oControls = oForm.Controls.Find(ext.Name, true);
                if (oControls != null && oControls.Length == 1)
                {
                    if (oControls[0] is CheckBox)
                    {
                        CheckBox oCheckBox = oControls[0] as CheckBox;
                        oCheckBox.Checked = ext.Checked;
                        oCheckBox.Text = Localization.GetString(ext.mlCode);
                    }
                }
            }
        }
        /// <summary>
        /// Uses the same file name as init's default, so init reads back what this method saves.
        /// </summary>
        public void Serialize()
        {
            AppDomainUtils.ApplicationData.SerializeXml(this, "_RoomData.xml");
        }
        /// <summary>
        /// GetRoomDataConfigurationCompact uses this overload to save the compact file.
        /// </summary>
        public void Serialize(string fileName)
        {
            AppDomainUtils.ApplicationData.SerializeXml(this, fileName);
        }
        /// <summary>
        /// Comma-joined checked grouping names, for example "RoomLevel,RoomName"; the leading comma
        /// is removed. Returns "" when none are checked.
        /// </summary>
        public string GetGroupingFieldsSortString()
        {
            string result = "";
            // GroupingFields must not be null. With the compact defaults only None is checked, so
            // the loop builds ",None" and the method returns "None".
            foreach (zaltezaDataGridCheckBox xDataGridCheckBox in this.GroupingFields)
            {
                if (xDataGridCheckBox.Checked)
                { result = result + "," + xDataGridCheckBox.Name; }
            }
            if (!string.IsNullOrEmpty(result)) { result = result.Substring(1); }
            return result;
        }
        /// <summary>
        /// Builds a DataView filter that matches rows with the same grouping values as dr; each
        /// value goes through SqlEncode and nulls become "is NULL". Substring(5) removes the
        /// leading " AND ".
        /// </summary>
        public string GetRowFilter(System.Data.DataRow dr)
        {
            string result = "";
            // dr must have a column for every checked entry, including None when it is checked.
            // Example: with only RoomName checked and that cell DBNull, the loop builds " AND
            // [RoomName] is NULL " and the method returns "[RoomName] is NULL ".
            foreach (zaltezaDataGridCheckBox xDataGridCheckBox in GroupingFields)
            {
                if (xDataGridCheckBox.Checked)
                {
                    if (dr[xDataGridCheckBox.Name] is DBNull)
                    {
                        result = result + " AND [" + xDataGridCheckBox.Name + "] is NULL ";
                    }
                    else
                    {
                        result = result + " AND [" + xDataGridCheckBox.Name + "] = '" + DataSetUtilities.SqlEncode(dr[xDataGridCheckBox.Name].ToString()) + "'";
                    }
                }
            }
            if (!string.IsNullOrEmpty(result))
            { if (result.Length > 4) { result = result.Substring(5); } }
            return result;
        }
        /// <summary>
        /// Appends to the list the caller passes in, so names already in it come first in the
        /// result.
        /// </summary>
        public string[] GetGroupingFieldsNames(List<string> listOfStrings)
        {
            // A null argument starts a new empty list. A non-null list is changed in place, so the
            // caller's list also gains the added names.
            if (listOfStrings == null) { listOfStrings = new List<string>(); }
            foreach (zaltezaDataGridCheckBox xDataGridCheckBox in GroupingFields)
            {
                if (xDataGridCheckBox.Checked) listOfStrings.Add(xDataGridCheckBox.Name);
            }
            return listOfStrings.ToArray();
        }
        /// <summary>
        /// Performs the same first-match lookup as IsGroupingFieldChecked, but over Properties, for
        /// flags such as CurtainWallAsWindow.
        /// </summary>
        public bool GetPropertyValue(string propertyName)
        {
            if (this.Properties != null)
            {
                foreach (zaltezaDataGridCheckBox ext in this.Properties)
                {
                    if (ext.Name == propertyName) { return ext.Checked; }
                }
            }
            return false;
        }
        /// <summary>
        /// Returns false as soon as any element comes from a document other than the active one or
        /// has no category, even if rooms were already counted.
        /// </summary>
        public static bool SetShowRoomDataMenu(List<Autodesk.Revit.DB.Element> elements, Autodesk.Revit.UI.UIApplication uiApp)
        {
            int elementsCount = 0;
            foreach (Autodesk.Revit.DB.Element elem in elements)
            {
                if (!DocumentUtils.IsActiveUIDocument(uiApp, elem.Document)) return false;

                if (elem.Category == null) return false;

                // Compares the category id, read through IntOrLong, with the OST_Rooms value cast
                // to int.
                if (elem.Category.Id.IntOrLong() == (int)Autodesk.Revit.DB.BuiltInCategory.OST_Rooms)
                { elementsCount = elementsCount + 1; }
            }
            // True only when every element is a room in the active document; an empty selection
            // gives false.
            if (elementsCount == elements.Count && elementsCount != 0) { return true; } else { return false; }
        }
    }

}
