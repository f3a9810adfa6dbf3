using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Global;
using EltaTo.Revit.Extentions.BIDGUI.Forms;
using EltaTo.Revit.UnitUtilities;
using EltaTo.Utilities;
using EltaTo.Wpf.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EltaTo.Revit.Extentions.BIDGUI;
namespace EltaTo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance
{
    /// <summary>
    /// Each instance has its own pair of file names, its own default overrides and an optional
    /// cached filter pair, so several forms can run side by side, each with a differently
    /// configured controller.
    /// </summary>
    public class ElementInfoBidDataController : ElementInfoController
    {

        /// <summary>
        /// When set, SetDefaultSelectedParameters and SetDefaultFilterSelected pass all their work
        /// to this object and skip the built-in defaults completely.
        /// </summary>
        public DefaultConfigurationController DefaultConfiguration;
       


        public string LibraryLocation;
        /// <summary>
        /// Parameters written as the default selected-parameter list when none is stored. Null and
        /// empty are treated the same: DefaultColumnsInitialization then picks a single parameter
        /// based on the file name. GetAgregattedGroups copies a non-empty list onto the controller
        /// it queries.
        /// </summary>
        public List<ParameterInfo> FormDefaultParameters;
        /// <summary>
        /// Default selection used by SetDefaultFilterSelected. Each key is a group name and its
        /// list holds the field names selected with it. Keys whose list is null or empty are
        /// skipped. When this is null, the built-in Level or Type default is used instead.
        /// </summary>
        public Dictionary<string, List<string>> FormDefaultGrouping;


        /// <summary>
        /// Cached filter pair. InitializeFilters, InitializeInfiniBIMFilters and
        /// GetSelectedGroupFields fill it, and InvokeGroupingSelection fills it lazily. The
        /// grouping dialog receives these same objects, and AddAdditionalFields changes only
        /// _filter.
        /// </summary>
        public ElementFilter _filter;
        public ElementFilterSelected _filterSelected;


      

        /// <summary>
        /// Used as the SerializationName of every filter built here. It is also checked for "grids"
        /// when the built-in default selection is chosen.
        /// </summary>
        public string groupingFileName = "grouping_Default.xml";
        /// <summary>
        /// Name of the XML file in application data that holds the List&lt;ParameterInfo&gt; whose
        /// entries become the "Selected Parameters" fields.
        /// </summary>
        public string selectedParametersFileName = "sp_Default.xml";

        public ElementInfoBidDataController()
        {

        }

        /// <summary>
        /// Names are applied through Init, so a null or empty argument keeps the matching default
        /// file name.
        /// </summary>
        public ElementInfoBidDataController(string serializationName, string selectedParametersFileName, List<ParameterInfo> defaultParameters = null)
        {
            Init(serializationName, selectedParametersFileName);
            // Stored exactly as given, null included; null leads DefaultColumnsInitialization to
            // its file-name-based choice.
            FormDefaultParameters = defaultParameters;
        }

        /// <summary>
        /// Replaces a file name only when the argument is non-empty. For example, Init(null,
        /// "sp_Walls.xml") keeps "grouping_Default.xml" and switches only the parameter file.
        /// GetAgregattedGroups calls this on a controller it is given, and the new names stay on
        /// that controller for later calls.
        /// </summary>
        public void Init(string serializationName, string selectedParametersFileName)
        {

            if (!string.IsNullOrEmpty(serializationName))
            {
                groupingFileName = serializationName;
            }
            if (!string.IsNullOrEmpty(selectedParametersFileName))
            {
                this.selectedParametersFileName = selectedParametersFileName;
            }
        }

        /// <summary>
        /// Both initializers overwrite the cached pair. InvokeGroupingSelection reuses the cache
        /// only while both halves are non-null.
        /// </summary>
        public void InitializeFilters()
        {
            GetFilter(out _filter, out _filterSelected);
        }

        /// <summary>
        /// Like InitializeFilters, but caches the smaller three-group catalogue built by
        /// GetFilterInfiniBim.
        /// </summary>
        public void InitializeInfiniBIMFilters()
        {
            GetFilterInfiniBim(out _filter, out _filterSelected);
        }

        /// <summary>
        /// Get list of fields is selected on forms
        /// </summary>
        /// <returns></returns>
        public List<string> GetSelectedGroupFields()
        {
            // Rebuilds and re-caches the full filter on every call, then reads the stored
            // selection again. If GetFilter failed, _filter is null. If DeserializeSelected
            // returns null, reading Fields dereferences null. Either exception is caught and an
            // empty list is returned.
            try
            {
                GetFilter(out _filter, out _filterSelected);
                return _filter.DeserializeSelected().Fields;
            }
            catch(Exception ex)
            {

            }
            return new List<string>();


        }

        /// <summary>
        /// Builds the full catalogue of eight groups and their fields, adds the stored selected
        /// parameters, then loads or creates the stored selection. Both outputs start as null and
        /// are assigned late. An exception while the catalogue is being built therefore leaves both
        /// null, and one raised while the selection is being resolved can leave filter set and
        /// filterSelected null. The catch hides which of these happened.
        /// </summary>
        public override void GetFilter(out ElementFilter filter, out ElementFilterSelected filterSelected)
        {
            filter = null;
            filterSelected = null;


            try
            {
                #region Filter Initialization

                // SerializationName links this filter to groupingFileName. It must be set before
                // DeserializeSelected and SerializeSelected run further down.
                ElementFilter grouping = new ElementFilter();
                grouping.Fields = new List<Field>();
                grouping.Groups = new List<Group>();
                grouping.SerializationName = groupingFileName;


                // Fields point to groups by the Name string stored in GroupCollection, not by
                // object. Renaming a group here means renaming it in every field below, and also
                // in GetAgregattedGroups and the default selections, which compare the same
                // literal strings.
                Group architectural = new Group();
                architectural.Name = "Architectural";
                architectural.mlCode = "globalCaptionArchitectural";
                grouping.Groups.Add(architectural);

                Group common = new Group();
                common.Name = "Common";
                common.mlCode = "globalCaptionCommon";
                grouping.Groups.Add(common);

                Group mechanical = new Group();
                mechanical.Name = "Mechanical";
                mechanical.mlCode = "globalCaptionMechanical";
                grouping.Groups.Add(mechanical);

                Group costs = new Group();
                costs.Name = "Costs";
                costs.mlCode = "globalCaptionCosts";
                grouping.Groups.Add(costs);

                Group host = new Group();
                host.Name = "Host";
                host.mlCode = "globalCaptionHost";
                grouping.Groups.Add(host);

                // Declared like the other groups but gets no fields in the block below. The fields
                // built from the stored ParameterInfo list are the ones assigned to it.
                Group selectedParameters = new Group();
                selectedParameters.Name = "Selected Parameters";
                selectedParameters.mlCode = "globalCaptionSelectedParemeters";
                grouping.Groups.Add(selectedParameters);

                Group assembly = new Group();
                assembly.Name = "Assembly";
                assembly.mlCode = "globalCaptionAssembly";
                grouping.Groups.Add(assembly);

                Group group = new Group();
                group.Name = "Group";
                group.mlCode = "globalCaptionGroup";
                grouping.Groups.Add(group);



                // Only Document gets a fieldOrderIndex entry, which puts it at position 0 within
                // Common. No other field in this catalogue has one.
                Field document = new Field();
                document.Name = "Document";
                document.mlCode = "globalCaptionDocument";
                document.GroupCollection = new List<string>();
                document.GroupCollection.Add(common.Name);
                document.fieldOrderIndex = new List<FieldOrderParameter>();
                FieldOrderParameter fieldOrderParameter = new FieldOrderParameter(document.Name, common.Name, 0);
                document.fieldOrderIndex.Add(fieldOrderParameter);

                grouping.Fields.Add(document);



                // Level is the field used by the built-in default selection and by the
                // empty-selection reset below, so those defaults rely on it staying in the
                // catalogue under this exact Name.
                Field level = new Field();
                level.Name = "Level";
                level.mlCode = "globalCaptionLevel";
                level.GroupCollection = new List<string>();
                level.GroupCollection.Add(common.Name);

                grouping.Fields.Add(level);



                Field category = new Field();
                category.Name = "Category";
                category.mlCode = "globalCaptionCategory";
                category.GroupCollection = new List<string>();
                category.GroupCollection.Add(common.Name);

                grouping.Fields.Add(category);



                Field family = new Field();
                family.Name = "Family";
                family.mlCode = "globalCaptionFamily";
                family.GroupCollection = new List<string>();
                family.GroupCollection.Add(common.Name);

                grouping.Fields.Add(family);



                // Type is the default selected field when groupingFileName contains "grids".
                Field type = new Field();
                type.Name = "Type";
                type.mlCode = "globalCaptionType";
                type.GroupCollection = new List<string>();
                type.GroupCollection.Add(common.Name);

                grouping.Fields.Add(type);



                Field typeMark = new Field();
                typeMark.Name = "Type Mark";
                typeMark.mlCode = "globalCaptionTypeMark";
                typeMark.GroupCollection = new List<string>();
                typeMark.GroupCollection.Add(common.Name);

                grouping.Fields.Add(typeMark);



                Field phase = new Field();
                phase.Name = "Phase";
                phase.mlCode = "globalCaptionPhase";
                phase.GroupCollection = new List<string>();
                phase.GroupCollection.Add(common.Name);

                grouping.Fields.Add(phase);



                Field mark = new Field();
                mark.Name = "Mark";
                mark.mlCode = "globalCaptionMark";
                mark.GroupCollection = new List<string>();
                mark.GroupCollection.Add(common.Name);

                grouping.Fields.Add(mark);




                // A field's Name is the string saved in a selection. If a Name is changed here,
                // selections saved earlier still hold the old string.
                Field id = new Field();
                id.Name = "Id";
                id.mlCode = "globalCaptionId";
                id.GroupCollection = new List<string>();
                id.GroupCollection.Add(common.Name);

                grouping.Fields.Add(id);




                Field level2 = new Field();
                level2.Name = "NestLevel";
                level2.mlCode = "globalCaptionNestLevel";
                level2.GroupCollection = new List<string>();
                level2.GroupCollection.Add(common.Name);

                grouping.Fields.Add(level2);



                // Mechanical fields. GetAgregattedGroups maps a selected "Mechanical" group to
                // ElementFieldGroups.Mechanical.
                Field sistemType = new Field();
                sistemType.Name = "System Type";
                sistemType.mlCode = "globalCaptionSystemType";
                sistemType.GroupCollection = new List<string>();
                sistemType.GroupCollection.Add(mechanical.Name);

                grouping.Fields.Add(sistemType);



                Field systemName = new Field();
                systemName.Name = "System Name";
                systemName.mlCode = "globalCaptionSystemName";
                systemName.GroupCollection = new List<string>();
                systemName.GroupCollection.Add(mechanical.Name);

                grouping.Fields.Add(systemName);




                Field zoneName = new Field();
                zoneName.Name = "Zone Name";
                zoneName.mlCode = "globalCaptionZoneName";
                zoneName.GroupCollection = new List<string>();
                zoneName.GroupCollection.Add(mechanical.Name);

                grouping.Fields.Add(zoneName);




                Field spaceName = new Field();
                spaceName.Name = "Space Name";
                spaceName.mlCode = "globalCaptionSpaceName";
                spaceName.GroupCollection = new List<string>();
                spaceName.GroupCollection.Add(mechanical.Name);

                grouping.Fields.Add(spaceName);




                Field spaceNumber = new Field();
                spaceNumber.Name = "Space Number";
                spaceNumber.mlCode = "globalCaptionSpaceNumber";
                spaceNumber.GroupCollection = new List<string>();
                spaceNumber.GroupCollection.Add(mechanical.Name);

                grouping.Fields.Add(spaceNumber);





                // Architectural fields: department, room name and room number.
                Field department = new Field();
                department.Name = "Department";
                department.mlCode = "globalCaptionDepartment";
                department.GroupCollection = new List<string>();
                department.GroupCollection.Add(architectural.Name);

                grouping.Fields.Add(department);



                Field roomName = new Field();
                roomName.Name = "Room Name";
                roomName.mlCode = "globalCaptionRoomName";
                roomName.GroupCollection = new List<string>();
                roomName.GroupCollection.Add(architectural.Name);

                grouping.Fields.Add(roomName);




                Field roomNumber = new Field();
                roomNumber.Name = "Room Number";
                roomNumber.mlCode = "globalCaptionRoomNumber";
                roomNumber.GroupCollection = new List<string>();
                roomNumber.GroupCollection.Add(architectural.Name);

                grouping.Fields.Add(roomNumber);




                // The Host fields run from category to ID, all in the Host group.
                // GetFilterInfiniBim offers only the first eight of them.
                Field hostCategory = new Field();
                hostCategory.Name = "Host Category";
                hostCategory.mlCode = "globalCaptionHostCategory";
                hostCategory.GroupCollection = new List<string>();
                hostCategory.GroupCollection.Add(host.Name);

                grouping.Fields.Add(hostCategory);



                Field hostFamily = new Field();
                hostFamily.Name = "Host Family";
                hostFamily.mlCode = "globalCaptionHostFamily";
                hostFamily.GroupCollection = new List<string>();
                hostFamily.GroupCollection.Add(host.Name);

                grouping.Fields.Add(hostFamily);




                Field hostType = new Field();
                hostType.Name = "Host Type";
                hostType.mlCode = "globalCaptionHostType";
                hostType.GroupCollection = new List<string>();
                hostType.GroupCollection.Add(host.Name);

                grouping.Fields.Add(hostType);


                Field hostMark = new Field();
                hostMark.Name = "Host Mark";
                hostMark.mlCode = "globalCaptionHostMark";
                hostMark.GroupCollection = new List<string>();
                hostMark.GroupCollection.Add(host.Name);

                grouping.Fields.Add(hostMark);




                Field hostKeynote = new Field();
                hostKeynote.Name = "Host Keynote";
                hostKeynote.mlCode = "globalCaptionHostKeynote";
                hostKeynote.GroupCollection = new List<string>();
                hostKeynote.GroupCollection.Add(host.Name);

                grouping.Fields.Add(hostKeynote);




                Field hostTypeMark = new Field();
                hostTypeMark.Name = "Host Type Mark";
                hostTypeMark.mlCode = "globalCaptionHostTypeMark";
                hostTypeMark.GroupCollection = new List<string>();
                hostTypeMark.GroupCollection.Add(host.Name);

                grouping.Fields.Add(hostTypeMark);





                Field hostTypeDescription = new Field();
                hostTypeDescription.Name = "Host Type Description";
                hostTypeDescription.mlCode = "globalCaptionHostTypeDescription";
                hostTypeDescription.GroupCollection = new List<string>();
                hostTypeDescription.GroupCollection.Add(host.Name);

                grouping.Fields.Add(hostTypeDescription);




                Field hostTypeFireRating = new Field();
                hostTypeFireRating.Name = "Host Type Fire Rating";
                hostTypeFireRating.mlCode = "globalCaptionHostTypeFireRating";
                hostTypeFireRating.GroupCollection = new List<string>();
                hostTypeFireRating.GroupCollection.Add(host.Name);

                grouping.Fields.Add(hostTypeFireRating);




                Field hostTypeAssemblyCode = new Field();
                hostTypeAssemblyCode.Name = "Host Type Assembly Code";
                hostTypeAssemblyCode.mlCode = "globalCaptionHostTypeAssemblyCode";
                hostTypeAssemblyCode.GroupCollection = new List<string>();
                hostTypeAssemblyCode.GroupCollection.Add(host.Name);

                grouping.Fields.Add(hostTypeAssemblyCode);



                Field hostTypeAssemblyDescription = new Field();
                hostTypeAssemblyDescription.Name = "Host Type Assembly Description";
                hostTypeAssemblyDescription.mlCode = "globalCaptionAssemblyDescription";
                hostTypeAssemblyDescription.GroupCollection = new List<string>();
                hostTypeAssemblyDescription.GroupCollection.Add(host.Name);

                grouping.Fields.Add(hostTypeAssemblyDescription);






                Field hostTypeManufacturer = new Field();
                hostTypeManufacturer.Name = "Host Type Manufacturer";
                hostTypeManufacturer.mlCode = "globalCaptionHostTypeManufacturer";
                hostTypeManufacturer.GroupCollection = new List<string>();
                hostTypeManufacturer.GroupCollection.Add(host.Name);

                grouping.Fields.Add(hostTypeManufacturer);



                Field hostComments = new Field();
                hostComments.Name = "Host Comments";
                hostComments.mlCode = "globalCaptionHostComments";
                hostComments.GroupCollection = new List<string>();
                hostComments.GroupCollection.Add(host.Name);

                grouping.Fields.Add(hostComments);




                Field hostId = new Field();
                hostId.Name = "Host ID";
                hostId.mlCode = "globalCaptionHostID";
                hostId.GroupCollection = new List<string>();
                hostId.GroupCollection.Add(host.Name);

                grouping.Fields.Add(hostId);







                // Assembly fields, mapped to ElementFieldGroups.Assembly when the "Assembly" group
                // is selected.
                Field assemblyCategory = new Field();
                assemblyCategory.Name = "Assembly Category";
                assemblyCategory.mlCode = "globalCaptionAssemblyCategory";
                assemblyCategory.GroupCollection = new List<string>();
                assemblyCategory.GroupCollection.Add(assembly.Name);

                grouping.Fields.Add(assemblyCategory);




                Field assemblyFamily = new Field();
                assemblyFamily.Name = "Assembly Family";
                assemblyFamily.mlCode = "globalCaptionAssemblyFamily";
                assemblyFamily.GroupCollection = new List<string>();
                assemblyFamily.GroupCollection.Add(assembly.Name);

                grouping.Fields.Add(assemblyFamily);




                Field assemblyType = new Field();
                assemblyType.Name = "Assembly Type";
                assemblyType.mlCode = "globalCaptionAssemblyType";
                assemblyType.GroupCollection = new List<string>();
                assemblyType.GroupCollection.Add(assembly.Name);

                grouping.Fields.Add(assemblyType);



                Field assemblyMark = new Field();
                assemblyMark.Name = "Assembly Mark";
                assemblyMark.mlCode = "globalCaptionAssemblyMark";
                assemblyMark.GroupCollection = new List<string>();
                assemblyMark.GroupCollection.Add(assembly.Name);

                grouping.Fields.Add(assemblyMark);




                Field assemblyID = new Field();
                assemblyID.Name = "Assembly ID";
                assemblyID.mlCode = "globalCaptionAssemblyID";
                assemblyID.GroupCollection = new List<string>();
                assemblyID.GroupCollection.Add(assembly.Name);

                grouping.Fields.Add(assemblyID);








                // Fields of the "Group" group. GetAgregattedGroups has no flag for "Group" or
                // "Selected Parameters", so a selection of only these groups yields Common alone
                // there.
                Field groupName = new Field();
                groupName.Name = "Group Name";
                groupName.mlCode = "globalCaptionGroupName";
                groupName.GroupCollection = new List<string>();
                groupName.GroupCollection.Add(group.Name);

                grouping.Fields.Add(groupName);




                Field groupId = new Field();
                groupId.Name = "Group ID";
                groupId.mlCode = "globalCaptionGroupID";
                groupId.GroupCollection = new List<string>();
                groupId.GroupCollection.Add(group.Name);

                grouping.Fields.Add(groupId);







                // Functionality gets an empty GroupCollection, so it belongs to none of the groups
                // above.
                Field functionality = new Field();
                functionality.Name = "Functionality";
                functionality.mlCode = "globalCaptionFunctionality";
                functionality.GroupCollection = new List<string>();


                grouping.Fields.Add(functionality);










                // Costs fields, mapped to ElementFieldGroups.Costs.
                Field bidPhase = new Field();
                bidPhase.Name = "BID_Phase";
                bidPhase.mlCode = "globalCaptionBID_Phase";
                bidPhase.GroupCollection = new List<string>();
                bidPhase.GroupCollection.Add(costs.Name);

                grouping.Fields.Add(bidPhase);





                Field bidKeynote = new Field();
                bidKeynote.Name = "BID_Keynote";
                bidKeynote.mlCode = "globalCaptionBID_Keynote";
                bidKeynote.GroupCollection = new List<string>();
                bidKeynote.GroupCollection.Add(costs.Name);

                grouping.Fields.Add(bidKeynote);


                #endregion



                // Reads the per-form parameter list. Any failure while reading or casting is
                // swallowed and handled like a missing file, which sends control to the default
                // path.
                List<ParameterInfo> selectedParams = null;
                try
                {
                    selectedParams = (List<ParameterInfo>)(EltaTo.Utilities.AppDomainUtils.ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), selectedParametersFileName));
                }
                catch
                {

                }

                if (selectedParams != null)
                {
                    // Each stored ParameterInfo becomes a new Field with its Name and mlCode,
                    // placed only in Selected Parameters. Names are not checked against the
                    // built-in fields, so a stored parameter named "Mark" adds a second field with
                    // that Name.
                    foreach(ParameterInfo pi in selectedParams)
                    {
                        Field field = new Field();
                        field.Name = pi.Name;
                        field.mlCode = pi.mlCode;
                        field.GroupCollection = new List<string>();
                        field.GroupCollection.Add(selectedParameters.Name);

                        grouping.Fields.Add(field);
                    }
                }else
                {
                    // The base fallback only writes the default list to selectedParametersFileName
                    // and adds no fields to grouping. The Selected Parameters group therefore
                    // stays empty for this call and is filled from the file on the next GetFilter.
                    // When DefaultConfiguration is set, its own code decides what happens to
                    // grouping.
                    SetDefaultSelectedParameters(selectedParameters,ref grouping);
                    
                }



                // The filter is assigned before the selection is resolved, because
                // SetDefaultFilterSelected and SerializeSelected work on the finished catalogue.
                filter = grouping;
                filterSelected = filter.DeserializeSelected();

                // A missing selection is replaced by the configured or built-in default, and that
                // default is also written back.
                if (filterSelected == null)
                {
                    SetDefaultFilterSelected(filter,ref filterSelected);



                }else
                {
                    // A stored selection with no fields is replaced by Fields ["Level"] and Groups
                    // ["Common"] and written back. The Any test runs on the list just created, so
                    // Common is always added. A selection that has fields but no groups is kept
                    // unchanged.
                    if(filterSelected.Fields.Count == 0)
                    {
                        filterSelected = new ElementFilterSelected();
                        filterSelected.Fields = new List<string>();
                        filterSelected.Groups = new List<string>();
                        filterSelected.Fields.Add("Level");
                        if (!filterSelected.Groups.Any(x => x == "Common"))
                        {
                            filterSelected.Groups.Add("Common");
                        }

                        filter.SerializeSelected(filterSelected);
                    }
                }

            }
            catch (Exception ex)
            {
                
            }
        }


        /// <summary>
        /// Builds a reduced catalogue of three groups (Architectural, Common and Host) with a
        /// subset of their fields. There are no Mechanical, Costs, Assembly or Group fields and no
        /// Selected Parameters group, and the stored ParameterInfo file is never read. It sets the
        /// same SerializationName as GetFilter and resolves the selection with the same default and
        /// empty-selection rules, swallowing exceptions in the same way.
        /// </summary>
        public void GetFilterInfiniBim(out ElementFilter filter, out ElementFilterSelected filterSelected)
        {
            filter = null;
            filterSelected = null;


            try
            {

                ElementFilter grouping = new ElementFilter();
                grouping.Fields = new List<Field>();
                grouping.Groups = new List<Group>();
                grouping.SerializationName = groupingFileName;


                Group architectural = new Group();
                architectural.Name = "Architectural";
                architectural.mlCode = "globalCaptionArchitectural";
                grouping.Groups.Add(architectural);

                Group common = new Group();
                common.Name = "Common";
                common.mlCode = "globalCaptionCommon";
                grouping.Groups.Add(common);

                Group host = new Group();
                host.Name = "Host";
                host.mlCode = "globalCaptionHost";
                grouping.Groups.Add(host);



                // As in GetFilter, Document is the only field given an order entry, at position 0
                // within Common.
                Field document = new Field();
                document.Name = "Document";
                document.mlCode = "globalCaptionDocument";
                document.GroupCollection = new List<string>();
                document.GroupCollection.Add(common.Name);
                document.fieldOrderIndex = new List<FieldOrderParameter>();
                FieldOrderParameter fieldOrderParameter = new FieldOrderParameter(document.Name, common.Name, 0);
                document.fieldOrderIndex.Add(fieldOrderParameter);

                grouping.Fields.Add(document);



                Field level = new Field();
                level.Name = "Level";
                level.mlCode = "globalCaptionLevel";
                level.GroupCollection = new List<string>();
                level.GroupCollection.Add(common.Name);

                grouping.Fields.Add(level);




                Field category = new Field();
                category.Name = "Category";
                category.mlCode = "globalCaptionCategory";
                category.GroupCollection = new List<string>();
                category.GroupCollection.Add(common.Name);

                grouping.Fields.Add(category);




                Field family = new Field();
                family.Name = "Family";
                family.mlCode = "globalCaptionFamily";
                family.GroupCollection = new List<string>();
                family.GroupCollection.Add(common.Name);

                grouping.Fields.Add(family);


                Field type = new Field();
                type.Name = "Type";
                type.mlCode = "globalCaptionType";
                type.GroupCollection = new List<string>();
                type.GroupCollection.Add(common.Name);

                grouping.Fields.Add(type);




                Field typeMark = new Field();
                typeMark.Name = "Type Mark";
                typeMark.mlCode = "globalCaptionTypeMark";
                typeMark.GroupCollection = new List<string>();
                typeMark.GroupCollection.Add(common.Name);

                grouping.Fields.Add(typeMark);





                Field phase = new Field();
                phase.Name = "Phase";
                phase.mlCode = "globalCaptionPhase";
                phase.GroupCollection = new List<string>();
                phase.GroupCollection.Add(common.Name);

                grouping.Fields.Add(phase);




                Field mark = new Field();
                mark.Name = "Mark";
                mark.mlCode = "globalCaptionMark";
                mark.GroupCollection = new List<string>();
                mark.GroupCollection.Add(common.Name);

                grouping.Fields.Add(mark);





                Field id = new Field();
                id.Name = "Id";
                id.mlCode = "globalCaptionId";
                id.GroupCollection = new List<string>();
                id.GroupCollection.Add(common.Name);

                grouping.Fields.Add(id);





                Field level2 = new Field();
                level2.Name = "NestLevel";
                level2.mlCode = "globalCaptionNestLevel";
                level2.GroupCollection = new List<string>();
                level2.GroupCollection.Add(common.Name);

                grouping.Fields.Add(level2);







 
                Field department = new Field();
                department.Name = "Department";
                department.mlCode = "globalCaptionDepartment";
                department.GroupCollection = new List<string>();
                department.GroupCollection.Add(architectural.Name);

                grouping.Fields.Add(department);



                Field roomName = new Field();
                roomName.Name = "Room Name";
                roomName.mlCode = "globalCaptionRoomName";
                roomName.GroupCollection = new List<string>();
                roomName.GroupCollection.Add(architectural.Name);

                grouping.Fields.Add(roomName);




                Field roomNumber = new Field();
                roomNumber.Name = "Room Number";
                roomNumber.mlCode = "globalCaptionRoomNumber";
                roomNumber.GroupCollection = new List<string>();
                roomNumber.GroupCollection.Add(architectural.Name);

                grouping.Fields.Add(roomNumber);




                // Only the first eight Host fields from GetFilter appear here. Host Type Assembly
                // Code and the fields after it are left out.
                Field hostCategory = new Field();
                hostCategory.Name = "Host Category";
                hostCategory.mlCode = "globalCaptionHostCategory";
                hostCategory.GroupCollection = new List<string>();
                hostCategory.GroupCollection.Add(host.Name);

                grouping.Fields.Add(hostCategory);



                Field hostFamily = new Field();
                hostFamily.Name = "Host Family";
                hostFamily.mlCode = "globalCaptionHostFamily";
                hostFamily.GroupCollection = new List<string>();
                hostFamily.GroupCollection.Add(host.Name);

                grouping.Fields.Add(hostFamily);




                Field hostType = new Field();
                hostType.Name = "Host Type";
                hostType.mlCode = "globalCaptionHostType";
                hostType.GroupCollection = new List<string>();
                hostType.GroupCollection.Add(host.Name);

                grouping.Fields.Add(hostType);




                Field hostMark = new Field();
                hostMark.Name = "Host Mark";
                hostMark.mlCode = "globalCaptionHostMark";
                hostMark.GroupCollection = new List<string>();
                hostMark.GroupCollection.Add(host.Name);

                grouping.Fields.Add(hostMark);




                Field hostKeynote = new Field();
                hostKeynote.Name = "Host Keynote";
                hostKeynote.mlCode = "globalCaptionHostKeynote";
                hostKeynote.GroupCollection = new List<string>();
                hostKeynote.GroupCollection.Add(host.Name);

                grouping.Fields.Add(hostKeynote);



                Field hostTypeMark = new Field();
                hostTypeMark.Name = "Host Type Mark";
                hostTypeMark.mlCode = "globalCaptionHostTypeMark";
                hostTypeMark.GroupCollection = new List<string>();
                hostTypeMark.GroupCollection.Add(host.Name);

                grouping.Fields.Add(hostTypeMark);




                Field hostTypeDescription = new Field();
                hostTypeDescription.Name = "Host Type Description";
                hostTypeDescription.mlCode = "globalCaptionHostTypeDescription";
                hostTypeDescription.GroupCollection = new List<string>();
                hostTypeDescription.GroupCollection.Add(host.Name);

                grouping.Fields.Add(hostTypeDescription);




                Field hostTypeFireRating = new Field();
                hostTypeFireRating.Name = "Host Type Fire Rating";
                hostTypeFireRating.mlCode = "globalCaptionHostTypeFireRating";
                hostTypeFireRating.GroupCollection = new List<string>();
                hostTypeFireRating.GroupCollection.Add(host.Name);

                grouping.Fields.Add(hostTypeFireRating);

                
                // Assigned before the selection is resolved, because the default path below
                // serializes through this filter.
                filter = grouping;
                filterSelected = filter.DeserializeSelected();





                // Same default path as GetFilter: the configured or built-in selection is created
                // and written back.
                if (filterSelected == null)
                {
                    SetDefaultFilterSelected(filter,ref filterSelected);



                }
                else
                {
                    // Same reset as GetFilter: an empty stored selection becomes Level in Common
                    // and is written back at once.
                    if (filterSelected.Fields.Count == 0)
                    {
                        filterSelected = new ElementFilterSelected();
                        filterSelected.Fields = new List<string>();
                        filterSelected.Groups = new List<string>();
                        filterSelected.Fields.Add("Level");
                        if (!filterSelected.Groups.Any(x => x == "Common"))
                        {
                            filterSelected.Groups.Add("Common");
                        }

                        filter.SerializeSelected(filterSelected);
                    }
                }

                



            }
            catch (Exception ex)
            {

            }

        }

        /// <summary>
        /// Decides how the default parameter list is produced when none is stored. With
        /// DefaultConfiguration set, both arguments are passed to it. Otherwise they are ignored
        /// and DefaultColumnsInitialization writes the file. Because the method is virtual, a
        /// subclass can replace it.
        /// </summary>
        public virtual void SetDefaultSelectedParameters(Group groupingSelectedParameters,ref ElementFilter elementFilter)
        {

            if (DefaultConfiguration != null)
            {
                DefaultConfiguration.SetDefaultSelectedParameters(groupingSelectedParameters, ref elementFilter);
                return;
            }

            DefaultColumnsInitialization();
        }


        /// <summary>
        /// Writes the default selected-parameter list to selectedParametersFileName. Without form
        /// defaults, exactly one parameter is chosen from the lowercased file name: "sp_Rooms.xml"
        /// contains "room" and gets the Name parameter, "sp_Grids.xml" gets the Symbol parameter,
        /// and "sp_Default.xml" falls through to Mark. The room/space test runs first, so a name
        /// containing both "space" and "grids" gets Name.
        /// </summary>
        public virtual void DefaultColumnsInitialization()
        {
            List<ParameterInfo> selParams = new List<ParameterInfo>();
            if (FormDefaultParameters == null || (FormDefaultParameters != null && FormDefaultParameters.Count == 0))
            {
                if (selectedParametersFileName.ToLower().Contains("room") || selectedParametersFileName.ToLower().Contains("space"))
                {
                    selParams.Add(ParameterInfo.GetNameParameterInfo());
                }
                else if (selectedParametersFileName.ToLower().Contains("grids"))
                {
                    selParams.Add(ParameterInfo.GetSymbolParameterInfo());
                }
                else
                {
                    selParams.Add(ParameterInfo.GetMarkParameterInfo());
                }
            }
            else
            {
                // The form's list is serialized as it is. selParams now points to that same list
                // object, not to a copy.
                selParams = FormDefaultParameters;
            }

            // GetFilter reads this file back on its next call and turns each entry into a Selected
            // Parameters field.
            EltaTo.Utilities.AppDomainUtils.ApplicationData.SerializeXml(selParams, selectedParametersFileName);

        }



        /// <summary>
        /// Replaces filterSelected with a default selection and saves it through
        /// filter.SerializeSelected. If DefaultConfiguration is set, that object does all of this
        /// and nothing is serialized here. For example, FormDefaultGrouping {"Common":
        /// ["Level","Mark"], "Host": []} gives Groups ["Common"] and Fields ["Level","Mark"]. A
        /// non-null but empty dictionary gives an empty selection, which the next GetFilter call
        /// resets to Level in Common.
        /// </summary>
        public virtual void SetDefaultFilterSelected(ElementFilter filter,ref ElementFilterSelected filterSelected)
        {
            if (DefaultConfiguration != null)
            {
                DefaultConfiguration.SetDefaultFilterSelected(filter, ref filterSelected);
                return;
            }

            // Any object passed in by ref is discarded here. The caller's variable receives this
            // new object.
            filterSelected = new ElementFilterSelected();
            filterSelected.Fields = new List<string>();
            filterSelected.Groups = new List<string>();


            if (FormDefaultGrouping != null)
            {
                foreach (var pair in FormDefaultGrouping )
                {
                    // A key is added only together with at least one field, so a group never
                    // appears without its fields from this source.
                    if(pair.Value != null && pair.Value.Count > 0)
                    {
                        filterSelected.Groups.Add(pair.Key);
                        foreach(var value in pair.Value)
                        {
                            filterSelected.Fields.Add(value);
                        }
                    }
                }
            }
            else
            {
                // Without form defaults, "grouping_Grids.xml" lowercased contains "grids" and
                // selects Type, and any other name selects Level. In both cases the group is
                // Common.
                if (groupingFileName.ToLower().Contains("grids"))
                {
                    filterSelected.Fields.Add("Type");
                }
                else
                {
                    filterSelected.Fields.Add("Level");
                }
                filterSelected.Groups.Add("Common");
            }


  

            // Written on every path that reaches here, so the default is stored and found by
            // DeserializeSelected on later calls.
            filter.SerializeSelected(filterSelected);

        }

        /// <summary>
        /// Rebuilds the filter and returns every selected field name that no entry of
        /// SelectedParameters matches by exact, case-sensitive Name. Built-in fields are compared
        /// as well: with selection ["Level","Mark"] and parameters [Mark], the result is ["Level"].
        /// Nothing is removed or saved here, and the cached pair is left alone because local
        /// variables receive the results.
        /// </summary>
        public List<string> CheckFilterSelected4Delete(List<ParameterInfo> SelectedParameters)
        {
            List<string> deletingParams = new List<string>();
            ElementFilter filter;

            ElementFilterSelected filterSelected;
            GetFilter(out filter, out filterSelected);
            // A null filterSelected, left by a GetFilter that swallowed an error, or a null
            // SelectedParameters throws here. This method has no catch.
            foreach (string paramName in filterSelected.Fields)
            {
                bool matchesParameter = false;
                foreach (ParameterInfo param in SelectedParameters)
                {
                    if (param.Name == paramName)
                    {
                        matchesParameter = true;
                        break;
                    }
                }
                if (!matchesParameter)
                {
                    deletingParams.Add(paramName);
                }
            }

            return deletingParams;
        }


        /// <summary>
        /// Builds per-category file names from a single category. A lone Walls category gives
        /// "sp_Walls.xml" and "grouping_Walls.xml". Null, an empty list, several categories or a
        /// null single entry all give the default pair. Results are returned only through the ref
        /// parameters; the instance's own file-name fields stay unchanged.
        /// </summary>
        public virtual void GetCategorySelectedParameterXmlFile(List<Category> categories, ref string selectedParametersFileName,ref string selectedGroupingFileName)
        {
            if (categories != null && categories.Count == 1 && categories[0] != null)
            {
                selectedParametersFileName = "sp_"+categories[0].Name+".xml";
                selectedGroupingFileName = "grouping_" + categories[0].Name + ".xml";
            }
            else
            {
                selectedParametersFileName = "sp_Default.xml";
                selectedGroupingFileName = "grouping_Default.xml";
            }
        }

        /// <summary>
        /// Computes the ElementFieldGroups flags for the stored selection of one per-category file.
        /// The grouping name is the prefix joined to that same argument, so "sp_Walls.xml" gives
        /// "grouping_sp_Walls.xml". A passed FormController is reused and its file names are
        /// changed for good through Init. Otherwise a new controller is built, with no
        /// DefaultConfiguration and no FormDefaultGrouping.
        /// </summary>
        public ElementFieldGroups GetAgregattedGroups(string categorySelectedParametersXmlFile, bool getAllGroups = false, ElementInfoBidDataController FormController = null, string groupingPrefix = "grouping_")
        {
            ElementInfoBidDataController EIController = null;
            if (FormController == null)
            {
                EIController = new ElementInfoBidDataController(groupingPrefix + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile, null);
            }
            else
            {
                EIController = FormController;
                EIController.Init(groupingPrefix + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
            }
            
            // Only a non-empty list from this instance is copied over. In any other case a reused
            // controller keeps its own FormDefaultParameters.
            if(FormDefaultParameters != null && FormDefaultParameters.Count > 0)
            {
                EIController.FormDefaultParameters = FormDefaultParameters;
            }

            ElementFilter filter;
            ElementFilterSelected filterSelected;
            // If nothing is stored yet, this call can write default parameter and selection files
            // as a side effect.
            EIController.GetFilter(out filter, out filterSelected);
            // Common is always in the result unless the fields-only branch below replaces the
            // whole value.
            ElementFieldGroups groups = ElementFieldGroups.Common;

            try
            {
                
                if (filterSelected != null)
                {
                    // Each recognised group name adds its flag. For example, Groups
                    // ["Host","Costs"] gives Common|Host|Costs, and Groups ["Group"] gives Common
                    // alone.
                    foreach (var filterGroup in filterSelected.Groups)
                    {
                        // With getAllGroups true, any pass through the loop adds all five
                        // remaining flags. An empty Groups list never enters the loop, though, so
                        // getAllGroups on its own adds nothing. The non-short-circuit | evaluates
                        // both operands but gives the same result as ||.
                        if (filterGroup == "Architectural" | getAllGroups)
                        {
                            groups = groups | ElementFieldGroups.Architectural;
                        }

                        if (filterGroup == "Common")
                        {
                            groups = groups | ElementFieldGroups.Common;
                        }

                        if (filterGroup == "Host" | getAllGroups)
                        {
                            groups = groups | ElementFieldGroups.Host;
                        }

                        if (filterGroup == "Mechanical" | getAllGroups)
                        {
                            groups = groups | ElementFieldGroups.Mechanical;
                        }

                        if (filterGroup == "Costs" | getAllGroups)
                        {
                            groups = groups | ElementFieldGroups.Costs;
                        }

                        if (filterGroup == "Assembly" | getAllGroups)
                        {
                            groups = groups | ElementFieldGroups.Assembly;
                        }



                    }

                    // A selection with fields but no groups is resolved by GroupUtils from the
                    // field names and the catalogue. That result replaces the flags collected so
                    // far instead of being added to them.
                    if (filterSelected.Groups.Count == 0 && filterSelected.Fields.Count != 0)
                    {
                        groups = GroupUtils.GetAgregattedGroupsFromFields(filterSelected, filter);

                    }
                }


            }
            catch
            {

            }
            // After a swallowed exception, this returns the flags collected so far, which are
            // Common at the least.
            return groups;
        }


        /// <summary>
        /// Unlike GetFilter's read of the same file, there is no catch here, so a failure in
        /// DeserializeXml or in the cast reaches the caller.
        /// </summary>
        public List<ParameterInfo> LoadSelectedParameters()
        {
            return (List<ParameterInfo>)(EltaTo.Utilities.AppDomainUtils.ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), selectedParametersFileName));
        }

        /// <summary>
        /// Writes the list that GetFilter turns into Selected Parameters fields. The cached _filter
        /// is not rebuilt, so InvokeGroupingSelection keeps showing the old fields until something
        /// such as InitializeFilters refreshes the cache.
        /// </summary>
        public void SaveSelectedParameters(List<ParameterInfo> selectedParameters)
        {
            EltaTo.Utilities.AppDomainUtils.ApplicationData.SerializeXml(selectedParameters, selectedParametersFileName);
        }

        /// <summary>
        /// Opens the modal grouping dialog over the cached filter pair and returns true only when
        /// the result is DialogResult.OK. The cache is built only when either half is null, so
        /// useInfiniBIMGrouping matters only for that build. After that, the same catalogue is
        /// shown whatever the flag says.
        /// </summary>
        public bool InvokeGroupingSelection(string formCaption, List<Field> additionalFields = null, bool useInfiniBIMGrouping = false)
        {
            if(_filter == null || _filterSelected == null)
            {
                if (!useInfiniBIMGrouping)
                {
                    GetFilter(out _filter, out _filterSelected);
                }
                else
                {
                    GetFilterInfiniBim(out _filter, out _filterSelected);
                }
            }
            

            // Extra fields go only into the cached _filter, so they last until the cache is
            // rebuilt.
            if(!CollectionUtils.IsNullOrEmptyIList(additionalFields))
            {
                AddAdditionalFields(additionalFields);
            }


            // The dialog receives the cached objects themselves. If the builder failed, these are
            // null.
            EltaTo.Revit.Extentions.BIDGUI.Forms.FormConfgirueGrouping form = new EltaTo.Revit.Extentions.BIDGUI.Forms.FormConfgirueGrouping(_filter,_filterSelected, formCaption);
            form.ShowDialog();


            if (form.DialogResult == System.Windows.Forms.DialogResult.OK )
            {
                return true;
            }else
            {
                return false;
            }
         
        }

        /// <summary>
        /// Merges caller-supplied fields into _filter by Name. When _filter already has fields, a
        /// field is added only if no existing field has the same Name. That check also sees fields
        /// added earlier in this loop, so duplicates within additionalFields are dropped too. When
        /// Fields is null or empty, the whole list is added without filtering, duplicates included.
        /// The caller's Field objects are inserted directly, and nothing happens while _filter is
        /// null.
        /// </summary>
        private void AddAdditionalFields(List<Field> additionalFields)
        {
            if(_filter != null)
            {
                if(!CollectionUtils.IsNullOrEmptyIList(_filter.Fields) )
                {
                    foreach(Field f in additionalFields)
                    {
                        if(!_filter.Fields.Any(x => x.Name == f.Name))
                        {
                            _filter.Fields.Add(f);
                        }
                    }
                }else
                {
                    _filter.Fields = new List<Field>();
                    _filter.Fields.AddRange(additionalFields);
                }
            }
        }
    }
}
