/*
 * Defines a fixed catalogue of element-information fields, sorted into discipline groups, and
 * returns the saved choice of which fields are selected. GetFilter builds a new ElementFilter on
 * every call, with five groups and twenty-four fields, and tags it with serializationName. It then
 * asks that filter for the saved selection and falls back to a default of only Level when none can
 * be read. CheckFilterSelected4Delete calls GetFilter and compares the selected field names with
 * the names of the given parameters, returning the ones that have no match.
 */
using System.Collections.Generic;
using EltaTo.ElementExtentions;

namespace EltaTo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance
{
  /// <summary>
  /// Overrides GetFilter from ContentController. Its only state is the serialization name, so each
  /// call rebuilds identical definitions.
  /// </summary>
  public class ElementInfoController : ContentController
  {
    /// <summary>
    /// The default name, copied into every filter that GetFilter builds. The string constructor
    /// replaces it only when given a non-empty value.
    /// </summary>
    public string serializationName = "_ElementInfoData.xml";

    public ElementInfoController()
    {
    }

    /// <summary>
    /// A null or empty argument keeps the default name, so passing "" behaves like the
    /// parameterless constructor.
    /// </summary>
    public ElementInfoController(string serializationName)
    {
      if (!string.IsNullOrEmpty(serializationName))
      {
        this.serializationName = serializationName;
      }
    }

    /// <summary>
    /// Returns the field and group definitions and the current selection through out parameters.
    /// Both outputs start as null. An exception before filter is assigned leaves both null; one
    /// after it leaves filter set. The outer catch hides the exception from the caller either way.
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
        // Fields refer to groups only by name: each GroupCollection holds copies of Group.Name
        // strings read from the group variables. For that reason the groups are built before the
        // fields.
        elementInfoFilter.Groups = new List<Group>();
        elementInfoFilter.SerializationName = this.serializationName;

        var groupArchitectural = new Group();
        groupArchitectural.Name = "Architectural";
        // mlCode holds a key of the same globalCaption form that
        // TranslationUtilities.GetMessageText takes elsewhere in this document. Name is the text
        // that fields store in GroupCollection.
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

        // "Room Number" is used both as a group name and, further down, as a field name. The two
        // sit in separate lists, Groups and Fields.
        var groupRoomNumber = new Group();
        groupRoomNumber.Name = "Room Number";
        groupRoomNumber.mlCode = "globalCaptionRoomNumber";
        elementInfoFilter.Groups.Add(groupRoomNumber);

        var groupCosts = new Group();
        groupCosts.Name = "Costs";
        groupCosts.mlCode = "globalCaptionCosts";
        elementInfoFilter.Groups.Add(groupCosts);

        // build fields

        var fieldDocument = new Field();
        // Every field follows the same pattern: a Name, an mlCode, and a fresh GroupCollection
        // listing the names of the groups it appears under.
        fieldDocument.Name = "Document";
        fieldDocument.mlCode = "globalCaptionDocument";
        fieldDocument.GroupCollection = new List<string>();
        fieldDocument.GroupCollection.Add(groupArchitectural.Name);
        fieldDocument.GroupCollection.Add(groupStructural.Name);
        elementInfoFilter.Fields.Add(fieldDocument);

        var fieldLevel = new Field();
        fieldLevel.Name = "Level";
        fieldLevel.mlCode = "globalCaptionLevel";
        fieldLevel.GroupCollection = new List<string>();
        fieldLevel.GroupCollection.Add(groupArchitectural.Name);
        fieldLevel.GroupCollection.Add(groupStructural.Name);
        elementInfoFilter.Fields.Add(fieldLevel);

        // Department, Room Name and Room Number are listed under Architectural and Room Number,
        // not under Structural.
        var fieldDepartment = new Field();
        fieldDepartment.Name = "Department";
        fieldDepartment.mlCode = "globalCaptionDepartment";
        fieldDepartment.GroupCollection = new List<string>();
        fieldDepartment.GroupCollection.Add(groupArchitectural.Name);
        fieldDepartment.GroupCollection.Add(groupRoomNumber.Name);
        elementInfoFilter.Fields.Add(fieldDepartment);

        var fieldRoomName = new Field();
        fieldRoomName.Name = "Room Name";
        fieldRoomName.mlCode = "globalCaptionRoomName";
        fieldRoomName.GroupCollection = new List<string>();
        fieldRoomName.GroupCollection.Add(groupArchitectural.Name);
        fieldRoomName.GroupCollection.Add(groupRoomNumber.Name);
        elementInfoFilter.Fields.Add(fieldRoomName);

        var fieldRoomNumber = new Field();
        fieldRoomNumber.Name = "Room Number";
        fieldRoomNumber.mlCode = "globalCaptionRoomNumber";
        fieldRoomNumber.GroupCollection = new List<string>();
        fieldRoomNumber.GroupCollection.Add(groupArchitectural.Name);
        fieldRoomNumber.GroupCollection.Add(groupRoomNumber.Name);
        elementInfoFilter.Fields.Add(fieldRoomNumber);

        var fieldCategory = new Field();
        fieldCategory.Name = "Category";
        fieldCategory.mlCode = "globalCaptionCategory";
        fieldCategory.GroupCollection = new List<string>();
        fieldCategory.GroupCollection.Add(groupArchitectural.Name);
        fieldCategory.GroupCollection.Add(groupStructural.Name);
        elementInfoFilter.Fields.Add(fieldCategory);

        var fieldFamily = new Field();
        fieldFamily.Name = "Family";
        fieldFamily.mlCode = "globalCaptionFamily";
        fieldFamily.GroupCollection = new List<string>();
        fieldFamily.GroupCollection.Add(groupArchitectural.Name);
        fieldFamily.GroupCollection.Add(groupStructural.Name);
        elementInfoFilter.Fields.Add(fieldFamily);

        var fieldType = new Field();
        fieldType.Name = "Type";
        fieldType.mlCode = "globalCaptionType";
        fieldType.GroupCollection = new List<string>();
        fieldType.GroupCollection.Add(groupArchitectural.Name);
        fieldType.GroupCollection.Add(groupStructural.Name);
        elementInfoFilter.Fields.Add(fieldType);

        var fieldPhase = new Field();
        fieldPhase.Name = "Phase";
        fieldPhase.mlCode = "globalCaptionPhase";
        fieldPhase.GroupCollection = new List<string>();
        fieldPhase.GroupCollection.Add(groupArchitectural.Name);
        fieldPhase.GroupCollection.Add(groupStructural.Name);
        elementInfoFilter.Fields.Add(fieldPhase);

        var fieldMark = new Field();
        fieldMark.Name = "Mark";
        fieldMark.mlCode = "globalCaptionMark";
        fieldMark.GroupCollection = new List<string>();
        fieldMark.GroupCollection.Add(groupArchitectural.Name);
        fieldMark.GroupCollection.Add(groupStructural.Name);
        elementInfoFilter.Fields.Add(fieldMark);

        var fieldId = new Field();
        fieldId.Name = "Id";
        fieldId.mlCode = "globalCaptionId";
        fieldId.GroupCollection = new List<string>();
        fieldId.GroupCollection.Add(groupArchitectural.Name);
        fieldId.GroupCollection.Add(groupStructural.Name);
        elementInfoFilter.Fields.Add(fieldId);

        // Functionality is the only field whose single group is Architectural.
        var fieldFunctionality = new Field();
        fieldFunctionality.Name = "Functionality";
        fieldFunctionality.mlCode = "globalCaptionFunctionality";
        fieldFunctionality.GroupCollection = new List<string>();
        fieldFunctionality.GroupCollection.Add(groupArchitectural.Name);
        elementInfoFilter.Fields.Add(fieldFunctionality);

        var fieldHostFamily = new Field();
        fieldHostFamily.Name = "Host Family";
        fieldHostFamily.mlCode = "globalCaptionHostFamily";
        fieldHostFamily.GroupCollection = new List<string>();
        fieldHostFamily.GroupCollection.Add(groupArchitectural.Name);
        fieldHostFamily.GroupCollection.Add(groupStructural.Name);
        elementInfoFilter.Fields.Add(fieldHostFamily);

        var fieldHostType = new Field();
        fieldHostType.Name = "Host Type";
        fieldHostType.mlCode = "globalCaptionHostType";
        fieldHostType.GroupCollection = new List<string>();
        fieldHostType.GroupCollection.Add(groupArchitectural.Name);
        fieldHostType.GroupCollection.Add(groupStructural.Name);
        elementInfoFilter.Fields.Add(fieldHostType);

        var fieldHostMark = new Field();
        fieldHostMark.Name = "Host Mark";
        fieldHostMark.mlCode = "globalCaptionHostMark";
        fieldHostMark.GroupCollection = new List<string>();
        fieldHostMark.GroupCollection.Add(groupArchitectural.Name);
        fieldHostMark.GroupCollection.Add(groupStructural.Name);
        elementInfoFilter.Fields.Add(fieldHostMark);

        var fieldHostId = new Field();
        // This name is "Host ID" with an upper-case ID, unlike the "Id" field.
        // CheckFilterSelected4Delete compares names exactly, so the casing matters.
        fieldHostId.Name = "Host ID";
        fieldHostId.mlCode = "globalCaptionHostID";
        fieldHostId.GroupCollection = new List<string>();
        fieldHostId.GroupCollection.Add(groupArchitectural.Name);
        fieldHostId.GroupCollection.Add(groupStructural.Name);
        elementInfoFilter.Fields.Add(fieldHostId);

        // The six fields from Space Name to Section belong only to the Mechanical group.
        var fieldSpaceName = new Field();
        fieldSpaceName.Name = "Space Name";
        fieldSpaceName.mlCode = "globalCaptionSpaceName";
        fieldSpaceName.GroupCollection = new List<string>();
        fieldSpaceName.GroupCollection.Add(groupMechanical.Name);
        elementInfoFilter.Fields.Add(fieldSpaceName);

        var fieldSpaceNumber = new Field();
        fieldSpaceNumber.Name = "Space Number";
        fieldSpaceNumber.mlCode = "globalCaptionSpaceNumber";
        fieldSpaceNumber.GroupCollection = new List<string>();
        fieldSpaceNumber.GroupCollection.Add(groupMechanical.Name);
        elementInfoFilter.Fields.Add(fieldSpaceNumber);

        var fieldZoneName = new Field();
        fieldZoneName.Name = "Zone Name";
        fieldZoneName.mlCode = "globalCaptionZoneName";
        fieldZoneName.GroupCollection = new List<string>();
        fieldZoneName.GroupCollection.Add(groupMechanical.Name);
        elementInfoFilter.Fields.Add(fieldZoneName);

        var fieldSystemType = new Field();
        fieldSystemType.Name = "System Type";
        fieldSystemType.mlCode = "globalCaptionSystemType";
        fieldSystemType.GroupCollection = new List<string>();
        fieldSystemType.GroupCollection.Add(groupMechanical.Name);
        elementInfoFilter.Fields.Add(fieldSystemType);

        var fieldSystemName = new Field();
        fieldSystemName.Name = "System Name";
        fieldSystemName.mlCode = "globalCaptionSystemName";
        fieldSystemName.GroupCollection = new List<string>();
        fieldSystemName.GroupCollection.Add(groupMechanical.Name);
        elementInfoFilter.Fields.Add(fieldSystemName);

        var fieldSection = new Field();
        fieldSection.Name = "Section";
        fieldSection.mlCode = "globalCaptionSection";
        fieldSection.GroupCollection = new List<string>();
        fieldSection.GroupCollection.Add(groupMechanical.Name);
        elementInfoFilter.Fields.Add(fieldSection);

        // BID_Phase and BID_Keynote make up the Costs group. Both Name and mlCode keep the
        // underscore form.
        var fieldBidPhase = new Field();
        fieldBidPhase.Name = "BID_Phase";
        fieldBidPhase.mlCode = "globalCaptionBID_Phase";
        fieldBidPhase.GroupCollection = new List<string>();
        fieldBidPhase.GroupCollection.Add(groupCosts.Name);
        elementInfoFilter.Fields.Add(fieldBidPhase);

        var fieldBidKeynote = new Field();
        fieldBidKeynote.Name = "BID_Keynote";
        fieldBidKeynote.mlCode = "globalCaptionBID_Keynote";
        fieldBidKeynote.GroupCollection = new List<string>();
        fieldBidKeynote.GroupCollection.Add(groupCosts.Name);
        elementInfoFilter.Fields.Add(fieldBidKeynote);

        // The filter is assigned before the selection is read, so the caller still receives the
        // definitions if reading the selection fails.
        filter = elementInfoFilter;
        try
        {
          // An exception from DeserializeSelected is treated like a null result, so an unreadable
          // saved selection falls through to the default below.
          filterSelected = filter.DeserializeSelected();
        }
        catch
        {
          filterSelected = null;
        }

        if (filterSelected == null)
        {
          // The default selection has exactly one field, Level, and no groups. With nothing saved,
          // a call returns Fields = ["Level"] and Groups = [].
          filterSelected = new ElementFilterSelected();
          filterSelected.Fields = new List<string>();
          filterSelected.Groups = new List<string>();
          filterSelected.Fields.Add("Level");
          // The default is passed to SerializeSelected on the same filter, with the same
          // SerializationName, before GetFilter returns.
          filter.SerializeSelected(filterSelected);
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Returns the selected field names that no entry in SelectedParameters has as its Name, in
    /// selection order. Example: selected Fields ["Level", "Mark"] with parameters named "Level"
    /// and "Type" gives ["Mark"]. An empty parameter list returns every selected field.
    /// </summary>
    public List<string> CheckFilterSelected4Delete(List<ParameterInfo> SelectedParameters)
    {
      List<string> res = new List<string>();

      ElementFilter filter;
      ElementFilterSelected filterSelected;
      // GetFilter runs in full on each call, so this can also create and store the default
      // Level-only selection.
      this.GetFilter(out filter, out filterSelected);

      foreach (string key in filterSelected.Fields)
      {
        bool found = false;
        foreach (ParameterInfo paramInfo in SelectedParameters)
        {
          // Plain string equality, so case and spacing must match exactly; "Host Id" would not
          // match the "Host ID" field.
          if (paramInfo.Name == key)
          {
            found = true;
            break;
          }
        }

        if (found == false)
        {
          // A name that appears more than once in the selection is added once for each appearance.
          res.Add(key);
        }
      }

      return res;
    }
  }
}
