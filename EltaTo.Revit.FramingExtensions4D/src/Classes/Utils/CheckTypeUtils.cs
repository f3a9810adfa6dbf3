using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.ElementUtils;
using Autodesk.Revit.DB;


namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Records which family type an item uses, by family and type name or by unique id depending on
    /// the global setting, and whether that type was found in the current project.
    /// </summary>
    public static class CheckTypeUtils
    {

        /// <summary>
        /// Sets type id by type TypeFamilyName
        /// </summary>
        /// <param name="commonTypeInfo"></param>
        /// <param name="foundFs"></param>
        /// <param name="foundInCurrentProject"></param>
        public static void SetType(SerializedType commonTypeInfo, 
                                   FamilySymbol foundFs,
                                   bool foundInCurrentProject = true)
        {
            if (foundFs != null)
            {
                if (foundInCurrentProject == false)
                { // here we will be switching to opening type not found in the project

                    // The first record of a not-found type is kept and is never overwritten by
                    // later calls.
                    if (commonTypeInfo.OriginallyNotFoundInProject == null)
                    {
                        commonTypeInfo.OriginallyNotFoundInProject = new OriginalTypeInfoNotFoundInCurrentProject(commonTypeInfo);
                    }

                }
                // Only one identifier is written here, so the other one keeps its previous value.
                if (GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID)
                {
                    commonTypeInfo.TypeFamilyName = foundFs.Family.Name;
                    commonTypeInfo.TypeName = foundFs.Name;
                }
                else
                {
                    commonTypeInfo.TypeUID = foundFs.UniqueId;
                }

                

                commonTypeInfo.FoundInCurrentProject = foundInCurrentProject;
            }
            else
            {
                //here should be switch to not found opening type, this methed is called when user user set another opening type and save to active model or when we try to find proper opening type eg by serialized opening type id

                if(commonTypeInfo != null)
                {

                    if (commonTypeInfo.OriginallyNotFoundInProject == null)
                    {
                        commonTypeInfo.OriginallyNotFoundInProject = new OriginalTypeInfoNotFoundInCurrentProject(commonTypeInfo);
                    }

                }
            }
        }



        /// <summary>
        /// Sets type id by type TypeFamilyName
        /// </summary>
        /// <param name="commonTypeInfo"></param>
        /// <param name="foundFs"></param>
        /// <param name="foundInCurrentProject"></param>
        public static void SetType(CommonTypeInfoBase commonTypeInfo, FamilySymbol foundFs, 
                                                                      bool foundInCurrentProject = true)
        {
            if(foundFs != null)
            {
              
                if (foundInCurrentProject == false)
                { // here we will be switching to opening type not found in the project

                    if (commonTypeInfo.OriginallyNotFoundInProject == null)
                    {
                        commonTypeInfo.OriginallyNotFoundInProject = new OriginalTypeInfoNotFoundInCurrentProject(commonTypeInfo);
                    }


                }
                if (GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID)
                {
                    commonTypeInfo.TypeFamilyName = foundFs.Family.Name;
                    commonTypeInfo.TypeName = foundFs.Name;
                }
                else
                {
                    commonTypeInfo.TypeUID = foundFs.UniqueId;
                }
               
                commonTypeInfo.IsTypeFoundInCurrentProject = foundInCurrentProject;
            }
            else
            {
                //here should be switch to not found opening type, this methed is called when user user set another opening type and save to active model or when we try to find proper opening type eg by serialized opening type id

                if (commonTypeInfo != null)
                {

                    if (commonTypeInfo.OriginallyNotFoundInProject == null)
                    {
                        commonTypeInfo.OriginallyNotFoundInProject = new OriginalTypeInfoNotFoundInCurrentProject(commonTypeInfo);
                    }

                }
            }
        }


        /// <summary>
        /// foundInCurrentProject is passed on, so the connection items are recorded with the
        /// given flag.
        /// </summary>
        public static void SetTypeConnection(RotatableConnectionBase commonTypeInfo, FamilySymbol foundFs,
                                                                        bool foundInCurrentProject = true)
        {
            if (foundFs != null)
            {

                SetType(commonTypeInfo.CustomConnection, foundFs, foundInCurrentProject);
            }
        }

        /// <summary>
        /// Each item is set on its own and its failure is swallowed, so one bad item does not stop
        /// the rest. Null items are skipped, and a null connection or definition is swallowed by
        /// the outer catch.
        /// </summary>
        public static void SetType(CustomConnectionBase customConnection, 
            FamilySymbol foundFs, bool foundInCurrentProject = true)
        {
            try
            {
                foreach (var item in customConnection.Definition.Items.Where(m => m != null))
                {
                    try
                    {
                        // The cast assumes each TypeDefinition is a SerializedType; if it is not,
                        // the cast throws and that item is skipped.
                        CheckTypeUtils.SetType((SerializedType)item.TypeDefinition, foundFs, foundInCurrentProject);
                    }
                    catch { }
                }
            }
            catch { }

        }

    }
}
