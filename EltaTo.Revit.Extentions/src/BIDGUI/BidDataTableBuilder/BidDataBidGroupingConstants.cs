/*
 * Builds the fixed column definitions used to group bid data. Each entry pairs a display name with
 * a Revit storage type and a globalCaption string, and some also carry a built-in parameter. Every
 * list method builds a new list on each call, so callers can reorder or edit the result without
 * affecting other callers. The separate name-only method appends plain strings that repeat the
 * first constructor argument of many of those entries. It lets a caller check or collect
 * element-level columns by name.
 */
using System.Collections.Generic;
using EltaTo.ElementExtentions;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.BIDGUI.BidDataTableBuilder
{
  /// <summary>
  /// All members are static and keep no shared state, so the order of calls does not matter.
  /// </summary>
  public class BidDataBidGroupingConstants
  {
    /// <summary>
    /// Returns nine entries in a fixed order: Mark, Type Mark, Document, Id, Category, Phase,
    /// Family, Type, Level. Mark and Type come from shared factory methods on ParameterInfo rather
    /// than being built inline here.
    /// </summary>
    public static List<ParameterInfo> GetBidGroupingCommonParameterInfos()
    {
      // Document is the only entry here with no BuiltinParam set. Phase is typed ElementId and Id
      // is Integer, while every other inline entry is String.
      var res = new List<ParameterInfo>()
      {
        ParameterInfo.GetMarkParameterInfo(),
        new ParameterInfo("Type Mark", StorageType.String, "globalCaptionTypeMark")
        {BuiltinParam = BuiltInParameter.ALL_MODEL_TYPE_MARK},
        new ParameterInfo("Document", StorageType.String, "globalCaptionDocument"),
        new ParameterInfo("Id", StorageType.Integer, "globalCaptionId") {BuiltinParam = BuiltInParameter.ID_PARAM},
        new ParameterInfo("Category", StorageType.String, "globalCaptionCategory")
          {BuiltinParam = BuiltInParameter.ELEM_CATEGORY_PARAM},
        new ParameterInfo("Phase", StorageType.ElementId, "globalCaptionPhase")
          {BuiltinParam = BuiltInParameter.ELEM_PARTITION_PARAM},
        new ParameterInfo("Family", StorageType.String, "globalCaptionFamily")
          {BuiltinParam = BuiltInParameter.ELEM_FAMILY_PARAM}, ParameterInfo.GetTypeParameterInfo(),
        new ParameterInfo("Level", StorageType.String, "globalCaptionLevel")
          {BuiltinParam = BuiltInParameter.SCHEDULE_LEVEL_PARAM},
      };
      // The caller gets its own list, so adding to it leaves the next call's result unchanged.
      return res;
    }

    /// <summary>
    /// Returns five system and space columns with no Type or Mark entries. The result is meant to
    /// be combined with other lists rather than used alone.
    /// </summary>
    public static List<ParameterInfo> GetBidGroupingMechanicalParameterInfos()
    {
      // Zone Name takes its BuiltinParam from an integer cast instead of a named BuiltInParameter
      // member. Any change to that value must stay a valid enum value for the Revit version in
      // use.
      var res = new List<ParameterInfo>
      {
        new ParameterInfo("System Name", StorageType.String, "globalCaptionSystemName")
          {BuiltinParam = BuiltInParameter.RBS_SYSTEM_NAME_PARAM},
        new ParameterInfo("System Type", StorageType.String, "globalCaptionSystemType")
          {BuiltinParam = BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM},
        new ParameterInfo("Space Name", StorageType.String, "globalCaptionSpaceName")
          {BuiltinParam = BuiltInParameter.ROOM_NAME},
        new ParameterInfo("Space Number", StorageType.String, "globalCaptionSpaceNumber")
          {BuiltinParam = BuiltInParameter.ROOM_NUMBER},
        new ParameterInfo("Zone Name", StorageType.String, "globalCaptionZoneName")
          {BuiltinParam = (BuiltInParameter)(-1114384)},
      };
      // Returns a new five-item list on every call.
      return res;
    }

    /// <summary>
    /// When addBidGouping is false the result holds only two entries, Type then Mark. When it is
    /// true, 39 more are appended after them, for 41 in total.
    /// </summary>
    public static List<ParameterInfo> GetBidGroupingParameterInfos(bool addBidGouping)
    {
       // Type and Mark always come first, so any index-based use of the result keeps those two
       // positions whatever the flag is.
       var res = new List<ParameterInfo>();
       res.Add(ParameterInfo.GetTypeParameterInfo());
       res.Add(ParameterInfo.GetMarkParameterInfo());
       // The entries appended below extend the common set with room, space, zone, system, host,
       // assembly, group and BID columns.
       if (addBidGouping)
       {
         res.Add(new ParameterInfo("Document", StorageType.String, "globalCaptionDocument"));
         res.Add(new ParameterInfo("Id", StorageType.Integer, "globalCaptionId") {BuiltinParam = BuiltInParameter.ID_PARAM});
         res.Add(new ParameterInfo("Category", StorageType.String, "globalCaptionCategory")
           {BuiltinParam = BuiltInParameter.ELEM_CATEGORY_PARAM});
         res.Add(new ParameterInfo("Phase", StorageType.ElementId, "globalCaptionPhase")
           {BuiltinParam = BuiltInParameter.ELEM_PARTITION_PARAM});
         res.Add(new ParameterInfo("Family", StorageType.String, "globalCaptionFamily")
           {BuiltinParam = BuiltInParameter.ELEM_FAMILY_PARAM});
         res.Add(new ParameterInfo("Level", StorageType.String, "globalCaptionLevel")
           {BuiltinParam = BuiltInParameter.SCHEDULE_LEVEL_PARAM});
         res.Add(new ParameterInfo("Department", StorageType.String, "globalCaptionDepartment")
           {BuiltinParam = BuiltInParameter.ROOM_DEPARTMENT});
         // Room Name and Space Name both map to ROOM_NAME, and Room Number and Space Number both
         // map to ROOM_NUMBER. Any lookup keyed by BuiltinParam rather than by name will therefore
         // meet duplicates.
         res.Add(new ParameterInfo("Room Name", StorageType.String, "globalCaptionRoomName")
           {BuiltinParam = BuiltInParameter.ROOM_NAME});
         res.Add(new ParameterInfo("Room Number", StorageType.String, "globalCaptionRoomNumber")
           {BuiltinParam = BuiltInParameter.ROOM_NUMBER});
         res.Add(new ParameterInfo("Space Name", StorageType.String, "globalCaptionSpaceName")
           {BuiltinParam = BuiltInParameter.ROOM_NAME});
         res.Add(new ParameterInfo("Space Number", StorageType.String, "globalCaptionSpaceNumber")
           {BuiltinParam = BuiltInParameter.ROOM_NUMBER});
         res.Add(new ParameterInfo("Zone Name", StorageType.String, "globalCaptionZoneName")
           {BuiltinParam = (BuiltInParameter)(-1114384)});
         res.Add(new ParameterInfo("System Name", StorageType.String, "globalCaptionSystemName")
           {BuiltinParam = BuiltInParameter.RBS_SYSTEM_NAME_PARAM});
         res.Add(new ParameterInfo("System Type", StorageType.String, "globalCaptionSystemType")
           {BuiltinParam = BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM});
         res.Add(new ParameterInfo("Type Mark", StorageType.String, "globalCaptionTypeMark")
           {BuiltinParam = BuiltInParameter.ALL_MODEL_TYPE_MARK});
         // Host ID is declared as String even though its BuiltinParam is HOST_ID_PARAM, unlike Id,
         // which is declared as Integer.
         res.Add(new ParameterInfo("Host ID", StorageType.String, "globalCaptionHostID")
           {BuiltinParam = BuiltInParameter.HOST_ID_PARAM});
         // From here on, most entries have no BuiltinParam set.
         res.Add(new ParameterInfo("Functionality", StorageType.String, "globalCaptionFunctionality"));
         res.Add(new ParameterInfo("Host Category", StorageType.String, "globalCaptionHostCategory"));
         res.Add(new ParameterInfo("Host Family", StorageType.String, "globalCaptionHostFamily"));
         res.Add(new ParameterInfo("Host Type", StorageType.String, "globalCaptionHostType"));
         res.Add(new ParameterInfo("Host Mark", StorageType.String, "globalCaptionHostMark"));
         res.Add(new ParameterInfo("Host Comments", StorageType.String, "globalCaptionHostComments"));
         res.Add(new ParameterInfo("Host Keynote", StorageType.String, "globalCaptionHostKeynote"));
         res.Add(new ParameterInfo("Host Type Mark", StorageType.String, "globalCaptionHostTypeMark"));
         res.Add(new ParameterInfo("Host Type Description", StorageType.String, "globalCaptionHostTypeDescription"));
         res.Add(new ParameterInfo("Host Type Fire Rating", StorageType.String, "globalCaptionHostTypeFireRating"));
         res.Add(new ParameterInfo("Host Type Assembly Code", StorageType.String, "globalCaptionHostTypeAssemblyCode"));
         res.Add(new ParameterInfo("Host Type Assembly Description", StorageType.String, "globalCaptionAssemblyDescription"));
         res.Add(new ParameterInfo("Host Type Manufacturer", StorageType.String, "globalCaptionHostTypeManufacturer"));

         // NestLevel is one of only two Integer entries in this list; Id is the other.
         res.Add(new ParameterInfo("NestLevel", StorageType.Integer, "globalCaptionNestLevel"));

         // The assembly and group entries appear only in this method, not in
         // GetInfiniBimParameters or AddCurentElementParameters.
         res.Add(new ParameterInfo("Assembly Category", StorageType.String,
           "globalCaptionAssemblyCategory"));
         res.Add(new ParameterInfo("Assembly Family", StorageType.String, "globalCaptionAssemblyFamily"));
         res.Add(new ParameterInfo("Assembly Type", StorageType.String, "globalCaptionAssemblyType"));
         res.Add(new ParameterInfo("Assembly Mark", StorageType.String, "globalCaptionAssemblyMark"));
         res.Add(new ParameterInfo("Assembly ID", StorageType.String, "globalCaptionAssemblyID"));
         res.Add(new ParameterInfo("Group Name", StorageType.String, "globalCaptionGroupName"));
         res.Add(new ParameterInfo("Group ID", StorageType.String, "globalCaptionGroupID"));

         // BID_Phase and BID_Keynote close the list and appear in no other method here.
         res.Add(new ParameterInfo("BID_Phase", StorageType.String, "globalCaptionBID_Phase"));
         res.Add(new ParameterInfo("BID_Keynote", StorageType.String, "globalCaptionBID_Keynote"));
       }
       return res;
    }

    /// <summary>
    /// Follows the same pattern as GetBidGroupingParameterInfos: Type and Mark always come first.
    /// When addBidGouping is true, 19 more entries are appended, giving 21 in total.
    /// </summary>
    public static List<ParameterInfo> GetInfiniBimParameters(bool addBidGouping)
    {
      var res = new List<ParameterInfo>();
      res.Add(ParameterInfo.GetTypeParameterInfo());
      res.Add(ParameterInfo.GetMarkParameterInfo());
      // This flagged block is narrower than the one in GetBidGroupingParameterInfos. It has no
      // space, zone, system, Host ID, Functionality, Host Comments, assembly, group or BID
      // entries.
      if (addBidGouping)
      {
        res.Add(new ParameterInfo("Document", StorageType.String, "globalCaptionDocument"));
        res.Add(new ParameterInfo("Id", StorageType.Integer, "globalCaptionId") {BuiltinParam = BuiltInParameter.ID_PARAM});
        res.Add(new ParameterInfo("Category", StorageType.String, "globalCaptionCategory")
          {BuiltinParam = BuiltInParameter.ELEM_CATEGORY_PARAM});
        res.Add(new ParameterInfo("Phase", StorageType.ElementId, "globalCaptionPhase")
          {BuiltinParam = BuiltInParameter.ELEM_PARTITION_PARAM});
        res.Add(new ParameterInfo("Family", StorageType.String, "globalCaptionFamily")
          {BuiltinParam = BuiltInParameter.ELEM_FAMILY_PARAM});
        res.Add(new ParameterInfo("Level", StorageType.String, "globalCaptionLevel")
          {BuiltinParam = BuiltInParameter.SCHEDULE_LEVEL_PARAM});
        res.Add(new ParameterInfo("Department", StorageType.String, "globalCaptionDepartment")
          {BuiltinParam = BuiltInParameter.ROOM_DEPARTMENT});
        res.Add(new ParameterInfo("Room Name", StorageType.String, "globalCaptionRoomName")
          {BuiltinParam = BuiltInParameter.ROOM_NAME});
        res.Add(new ParameterInfo("Room Number", StorageType.String, "globalCaptionRoomNumber")
          {BuiltinParam = BuiltInParameter.ROOM_NUMBER});
        // Type Mark comes after the room entries here, whereas GetBidGroupingParameterInfos places
        // it after System Type. Consumers that rely on column order see different positions in the
        // two lists.
        res.Add(new ParameterInfo("Type Mark", StorageType.String, "globalCaptionTypeMark")
          {BuiltinParam = BuiltInParameter.ALL_MODEL_TYPE_MARK});

        // This block holds eight host columns: category, family, type, mark, keynote, type mark,
        // type description and type fire rating.
        res.Add(new ParameterInfo("Host Category", StorageType.String, "globalCaptionHostCategory"));
        res.Add(new ParameterInfo("Host Family", StorageType.String, "globalCaptionHostFamily"));
        res.Add(new ParameterInfo("Host Type", StorageType.String, "globalCaptionHostType"));
        res.Add(new ParameterInfo("Host Mark", StorageType.String, "globalCaptionHostMark"));
        res.Add(new ParameterInfo("Host Keynote", StorageType.String, "globalCaptionHostKeynote"));
        res.Add(new ParameterInfo("Host Type Mark", StorageType.String, "globalCaptionHostTypeMark"));
        res.Add(new ParameterInfo("Host Type Description", StorageType.String, "globalCaptionHostTypeDescription"));
        res.Add(new ParameterInfo("Host Type Fire Rating", StorageType.String, "globalCaptionHostTypeFireRating"));


        // NestLevel is the last entry, as in the flagged block of GetBidGroupingParameterInfos
        // before its assembly entries.
        res.Add(new ParameterInfo("NestLevel", StorageType.Integer, "globalCaptionNestLevel"));
      }
      return res;
    }

    /// <summary>
    /// Appends 27 names to the caller's list without clearing it first. Calling this twice on the
    /// same list duplicates every name, and a null list throws NullReferenceException at the first
    /// Add.
    /// </summary>
    public static void AddCurentElementParameters(List<string> currentElementParameters)
    {
      // These strings must match the first constructor argument of the ParameterInfo entries
      // exactly, since that is the only text the two sets share. For example, the name "Type Mark"
      // here matches new ParameterInfo("Type Mark", ...) above.
      currentElementParameters.Add("Type");
      currentElementParameters.Add("Document");
      currentElementParameters.Add("Id");
      currentElementParameters.Add("Category");
      currentElementParameters.Add("Phase");
      currentElementParameters.Add("Family");
      // Mark, Department, Host Category, System Name, System Type, and the assembly, group and BID
      // columns are not added by this method.
      currentElementParameters.Add("Type Mark");
      currentElementParameters.Add("Level");

      currentElementParameters.Add("Room Name");
      currentElementParameters.Add("Room Number");
      currentElementParameters.Add("Functionality");

      currentElementParameters.Add("Host Family");
      currentElementParameters.Add("Host Type");

      currentElementParameters.Add("Host Mark");
      currentElementParameters.Add("Host Type Mark");
      currentElementParameters.Add("Host Type Description");
      currentElementParameters.Add("Host Type Fire Rating");
      currentElementParameters.Add("Host Type Assembly Code");
      currentElementParameters.Add("Host Type Assembly Description");
      currentElementParameters.Add("Host Type Manufacturer");

      // Host Keynote, Host Comments and Host ID are appended after the host type fields. Code that
      // depends on this order will see them after Host Type Manufacturer.
      currentElementParameters.Add("Host Keynote");
      currentElementParameters.Add("Host Comments");
      currentElementParameters.Add("Host ID");
      // The space and zone names are added after the host names, even though the space entries
      // appear earlier in the ParameterInfo lists.
      currentElementParameters.Add("Space Name");
      currentElementParameters.Add("Space Number");
      currentElementParameters.Add("Zone Name");
      // NestLevel is the final name appended, so after one call on an empty list it sits at index
      // 26.
      currentElementParameters.Add("NestLevel");
    }
  }
}
