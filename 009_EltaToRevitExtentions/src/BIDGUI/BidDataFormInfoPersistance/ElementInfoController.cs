using System.Collections.Generic;
using EltaTo.ElementExtentions;

namespace EltaTo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance
{
  /// <summary>
  /// Offers the element information fields and groups the bid data panel can show, and keeps which
  /// of them the user selected under the serialization name.
  /// </summary>
  public class ElementInfoController : ContentController
  {
    /// <summary>
    /// File name the selection is stored under; two controllers with the same name share one stored
    /// selection.
    /// </summary>
    public string serializationName = "_ElementInfoData.xml";

    public ElementInfoController()
    {
    }

    /// <summary>
    /// A null or empty name keeps the default, so callers may pass through an unset setting.
    /// </summary>
    public ElementInfoController(string serializationName)
    {
      if (!string.IsNullOrEmpty(serializationName))
      {
        this.serializationName = serializationName;
      }
    }

    /// <summary>
    /// Both outputs start as null and stay null if building fails, because the outer catch swallows
    /// every exception; callers must handle a null filter or selection.
    /// </summary>
    public override void GetFilter(out ElementFilter filter, out ElementFilterSelected filterSelected)
    {
      filter = null;
      filterSelected = null;
      try
      {
        var elementInfoFilter = new ElementFilter();

        // build groups
        elementInfoFilter.Fields = new List<Field>();
        elementInfoFilter.Groups = new List<Group>();
        // Set before any deserialize or serialize call, since those calls read it to find the
        // stored selection.
        elementInfoFilter.SerializationName = this.serializationName;

        var groupArchitectural = new Group();
        groupArchitectural.Name = "Architectural";
        groupArchitectural.mlCode = "globalCaptionArchitectural";
        elementInfoFilter.Groups.Add(groupArchitectural);

        var groupStructural = new Group();
        groupStructural.Name = "Structural";
        groupStructural.mlCode = "globalCaptionStructural";
        elementInfoFilter.Groups.Add(groupStructural);

        var groupMechanical = new Group();
        groupMechanical.Name = "Mechanical";
        groupMechanical.mlCode = "globalCaptionMechanical";
        elementInfoFilter.Groups.Add(groupMechanical);

        // The group name "Room Number" is also a field name below; groups and fields are matched
        // by name, so the same text can occur in both lists.
        var groupRoomNumber = new Group();
        groupRoomNumber.Name = "Room Number";
        groupRoomNumber.mlCode = "globalCaptionRoomNumber";
        elementInfoFilter.Groups.Add(groupRoomNumber);

        var groupCosts = new Group();
        groupCosts.Name = "Costs";
        groupCosts.mlCode = "globalCaptionCosts";
        elementInfoFilter.Groups.Add(groupCosts);

        // build fields

        var field1 = new Field();
        field1.Name = "Document";
        field1.mlCode = "globalCaptionDocument";
        field1.GroupCollection = new List<string>();
        // A field joins a group by the group's Name string, so renaming a group without its fields
        // breaks the link.
        field1.GroupCollection.Add(groupArchitectural.Name);
        field1.GroupCollection.Add(groupStructural.Name);
        elementInfoFilter.Fields.Add(field1);

        var field2 = new Field();
        field2.Name = "Level";
        field2.mlCode = "globalCaptionLevel";
        field2.GroupCollection = new List<string>();
        field2.GroupCollection.Add(groupArchitectural.Name);
        field2.GroupCollection.Add(groupStructural.Name);
        elementInfoFilter.Fields.Add(field2);

        var field3 = new Field();
        field3.Name = "Department";
        field3.mlCode = "globalCaptionDepartment";
        field3.GroupCollection = new List<string>();
        field3.GroupCollection.Add(groupArchitectural.Name);
        field3.GroupCollection.Add(groupRoomNumber.Name);
        elementInfoFilter.Fields.Add(field3);

        var field4 = new Field();
        field4.Name = "Room Name";
        field4.mlCode = "globalCaptionRoomName";
        field4.GroupCollection = new List<string>();
        field4.GroupCollection.Add(groupArchitectural.Name);
        field4.GroupCollection.Add(groupRoomNumber.Name);
        elementInfoFilter.Fields.Add(field4);

        var field5 = new Field();
        field5.Name = "Room Number";
        field5.mlCode = "globalCaptionRoomNumber";
        field5.GroupCollection = new List<string>();
        field5.GroupCollection.Add(groupArchitectural.Name);
        field5.GroupCollection.Add(groupRoomNumber.Name);
        elementInfoFilter.Fields.Add(field5);

        var field6 = new Field();
        field6.Name = "Category";
        field6.mlCode = "globalCaptionCategory";
        field6.GroupCollection = new List<string>();
        field6.GroupCollection.Add(groupArchitectural.Name);
        field6.GroupCollection.Add(groupStructural.Name);
        elementInfoFilter.Fields.Add(field6);

        var field7 = new Field();
        field7.Name = "Family";
        field7.mlCode = "globalCaptionFamily";
        field7.GroupCollection = new List<string>();
        field7.GroupCollection.Add(groupArchitectural.Name);
        field7.GroupCollection.Add(groupStructural.Name);
        elementInfoFilter.Fields.Add(field7);

        var field8 = new Field();
        field8.Name = "Type";
        field8.mlCode = "globalCaptionType";
        field8.GroupCollection = new List<string>();
        field8.GroupCollection.Add(groupArchitectural.Name);
        field8.GroupCollection.Add(groupStructural.Name);
        elementInfoFilter.Fields.Add(field8);

        var field9 = new Field();
        field9.Name = "Phase";
        field9.mlCode = "globalCaptionPhase";
        field9.GroupCollection = new List<string>();
        field9.GroupCollection.Add(groupArchitectural.Name);
        field9.GroupCollection.Add(groupStructural.Name);
        elementInfoFilter.Fields.Add(field9);

        var field10 = new Field();
        field10.Name = "Mark";
        field10.mlCode = "globalCaptionMark";
        field10.GroupCollection = new List<string>();
        field10.GroupCollection.Add(groupArchitectural.Name);
        field10.GroupCollection.Add(groupStructural.Name);
        elementInfoFilter.Fields.Add(field10);

        var field11 = new Field();
        field11.Name = "Id";
        field11.mlCode = "globalCaptionId";
        field11.GroupCollection = new List<string>();
        field11.GroupCollection.Add(groupArchitectural.Name);
        field11.GroupCollection.Add(groupStructural.Name);
        elementInfoFilter.Fields.Add(field11);

        var field12 = new Field();
        field12.Name = "Functionality";
        field12.mlCode = "globalCaptionFunctionality";
        // Belongs to Architectural alone, unlike most of the fields above, which also belong to
        // Structural.
        field12.GroupCollection = new List<string>();
        field12.GroupCollection.Add(groupArchitectural.Name);
        elementInfoFilter.Fields.Add(field12);

        var field13 = new Field();
        field13.Name = "Host Family";
        field13.mlCode = "globalCaptionHostFamily";
        field13.GroupCollection = new List<string>();
        field13.GroupCollection.Add(groupArchitectural.Name);
        field13.GroupCollection.Add(groupStructural.Name);
        elementInfoFilter.Fields.Add(field13);

        var field14 = new Field();
        field14.Name = "Host Type";
        field14.mlCode = "globalCaptionHostType";
        field14.GroupCollection = new List<string>();
        field14.GroupCollection.Add(groupArchitectural.Name);
        field14.GroupCollection.Add(groupStructural.Name);
        elementInfoFilter.Fields.Add(field14);

        var field15 = new Field();
        field15.Name = "Host Mark";
        field15.mlCode = "globalCaptionHostMark";
        field15.GroupCollection = new List<string>();
        field15.GroupCollection.Add(groupArchitectural.Name);
        field15.GroupCollection.Add(groupStructural.Name);
        elementInfoFilter.Fields.Add(field15);

        var field16 = new Field();
        field16.Name = "Host ID";
        field16.mlCode = "globalCaptionHostID";
        field16.GroupCollection = new List<string>();
        field16.GroupCollection.Add(groupArchitectural.Name);
        field16.GroupCollection.Add(groupStructural.Name);
        elementInfoFilter.Fields.Add(field16);

        var field17 = new Field();
        field17.Name = "Space Name";
        field17.mlCode = "globalCaptionSpaceName";
        field17.GroupCollection = new List<string>();
        field17.GroupCollection.Add(groupMechanical.Name);
        elementInfoFilter.Fields.Add(field17);

        var field18 = new Field();
        field18.Name = "Space Number";
        field18.mlCode = "globalCaptionSpaceNumber";
        field18.GroupCollection = new List<string>();
        field18.GroupCollection.Add(groupMechanical.Name);
        elementInfoFilter.Fields.Add(field18);

        var field19 = new Field();
        field19.Name = "Zone Name";
        field19.mlCode = "globalCaptionZoneName";
        field19.GroupCollection = new List<string>();
        field19.GroupCollection.Add(groupMechanical.Name);
        elementInfoFilter.Fields.Add(field19);

        var field20 = new Field();
        field20.Name = "System Type";
        field20.mlCode = "globalCaptionSystemType";
        field20.GroupCollection = new List<string>();
        field20.GroupCollection.Add(groupMechanical.Name);
        elementInfoFilter.Fields.Add(field20);

        var field21 = new Field();
        field21.Name = "System Name";
        field21.mlCode = "globalCaptionSystemName";
        field21.GroupCollection = new List<string>();
        field21.GroupCollection.Add(groupMechanical.Name);
        elementInfoFilter.Fields.Add(field21);

        var field22 = new Field();
        field22.Name = "Section";
        field22.mlCode = "globalCaptionSection";
        field22.GroupCollection = new List<string>();
        field22.GroupCollection.Add(groupMechanical.Name);
        elementInfoFilter.Fields.Add(field22);

        var field23 = new Field();
        // Field names here are compared with parameter names elsewhere, so this exact spelling,
        // underscore included, matters.
        field23.Name = "BID_Phase";
        field23.mlCode = "globalCaptionBID_Phase";
        field23.GroupCollection = new List<string>();
        field23.GroupCollection.Add(groupCosts.Name);
        elementInfoFilter.Fields.Add(field23);

        var field24 = new Field();
        field24.Name = "BID_Keynote";
        field24.mlCode = "globalCaptionBID_Keynote";
        field24.GroupCollection = new List<string>();
        field24.GroupCollection.Add(groupCosts.Name);
        elementInfoFilter.Fields.Add(field24);

        filter = elementInfoFilter;
        try
        {
          // A missing or unreadable stored selection throws or returns null; both cases fall
          // through to the default below.
          filterSelected = filter.DeserializeSelected();
        }
        catch
        {
          filterSelected = null;
        }

        // The first run, or a damaged file, falls back to showing only "Level" and writes that
        // default back, so the next read finds a valid selection.
        if (filterSelected == null)
        {
          filterSelected = new ElementFilterSelected();
          filterSelected.Fields = new List<string>();
          filterSelected.Groups = new List<string>();
          filterSelected.Fields.Add("Level");
          filter.SerializeSelected(filterSelected);
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Returns the selected field names with no parameter of the same name in the list given, so
    /// the caller can drop them. Duplicate names are reported once per stored entry. If GetFilter
    /// fails, filterSelected is null and the loop throws.
    /// </summary>
    public List<string> CheckFilterSelected4Delete(List<ParameterInfo> SelectedParameters)
    {
      List<string> res = new List<string>();

      ElementFilter filter;
      ElementFilterSelected filterSelected;
      this.GetFilter(out filter, out filterSelected);

      foreach (string key in filterSelected.Fields)
      {
        bool found = false;
        foreach (ParameterInfo paramInfo in SelectedParameters)
        {
          // Exact, case-sensitive comparison of the parameter name with the stored field name.
          if (paramInfo.Name == key)
          {
            found = true;
            break;
          }
        }

        if (found == false)
        {
          res.Add(key);
        }
      }

      return res;
    }
  }
}
