/*
 * Holds process-wide static state for the framing tool: the current frame host kind (wall, floor,
 * roof and others), the material kind in WPT, flags, dynamic settings and a parameter persistor.
 * Callers set the host kind in one of three ways: SetFrameHostType from a created frame,
 * InitFrameHostType from a rules host type, or the FRAME_HOST_TYPE setter. Every Is* query,
 * category list, element predicate and caption then reads that shared value at the moment it is
 * called. Nothing here is per document or per thread, so a query made before any setter runs sees
 * the WallFrame and WoodAndSteel defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Parameters;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using EltaTo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using EltaTo.Utilities.Extensions;
using EltaTo.Utilities.SerializationUtils;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using Autodesk.Revit.DB.Structure;


namespace EltaTo.Revit.FramingExtensions4D
{
    public static class GLOBAL_STATE
    {
        /// <summary>
        /// This property will tell you if you are using the LT version
        /// PLEASE, DO NOT CHANGE THIS VALUE IN THIS CLASS
        /// </summary>
        private static bool IsLightVersion = false;

        /// <summary>
        /// This variable will define the current working tool.
        /// Options are: Wall, Floor Roof, others.
        /// For report purposes IMPORTANT!
        /// </summary>

        public static FrameHostType FRAME_HOST_TYPE
        {
            get
            {
                return _FRAME_HOST_TYPE;
            }
            set
            {
                _FRAME_HOST_TYPE = value;
            }
        }
        /// <summary>
        /// Defaults to WallFrame, so before any setter runs every query answers as the wall tool;
        /// for example, GetToolFrameHostString returns "Wall".
        /// </summary>
        private static FrameHostType _FRAME_HOST_TYPE = FrameHostType.WallFrame;

        #region Extra Dynamic info

        /// <summary>
        /// we need to set this value in the addings
        /// </summary>
        public static bool SMART_WALLS = false;

        #endregion Extra Dynamic info

        /// <summary>
        /// This property indicates if the configuration was imported and is locked
        /// </summary>
        public static bool IS_LOCKED_CONFIG = false;

        /// <summary>
        /// will return a frame host string depending of the current setting.
        /// </summary>
        public static string GetFrameHostString()
        {
            // Truss, rafter and CLT host kinds have no case of their own and fall to the default,
            // so they get the wall caption.
            switch (FRAME_HOST_TYPE)
            {
                case FrameHostType.WallFrame:
                    return Ac.Mui.Localization.GetString("globalCaptionWall");
                case FrameHostType.FloorFrame:
                    return Ac.Mui.Localization.GetString("globalCaptionFloor");
                case FrameHostType.RoofFrame:
                    return Ac.Mui.Localization.GetString("globalCaptionRoof");
                default:
                    return Ac.Mui.Localization.GetString("globalCaptionWall");
            }
        }

        /// <summary>
        /// Depending on the created SingleStudFraming will change gobal
        /// value of FRAME_HOST_TYPE
        /// </summary>
        public static void SetFrameHostType(WallAndFrames frame)
        {
            // A host in any other category leaves both values unchanged. Any exception, such as
            // one from a null FrameHost, is swallowed and nothing changes.
            try
            {
                // Switches on the Revit category id of the frame's direct host; these are the ids
                // that GetBuiltinCategoriesOfTool labels wall, roof, and floor plus slab edges.
                // The global host kind and the sub-product value in ConfigAppDomain are set
                // together, so the two stay matched.
                switch (frame.FrameHost.DirectFrameHost.Category.Id.IntOrLong())
                {
                    case -2000011:
                        FRAME_HOST_TYPE = FrameHostType.WallFrame;
                        EltaTo.Utilities.AppDomainUtils.ConfigAppDomain.SetValue("ApplicationData_SubProductG51CLT", "Wall");
                        break;

                    case -2000035:
                        FRAME_HOST_TYPE = FrameHostType.RoofFrame;
                        EltaTo.Utilities.AppDomainUtils.ConfigAppDomain.SetValue("ApplicationData_SubProductG51CLT", "Roof");
                        break;

                    // Both the floor and the slab-edge category map to the floor tool.
                    case -2000032:
                    case -2000038:
                        FRAME_HOST_TYPE = FrameHostType.FloorFrame;
                        EltaTo.Utilities.AppDomainUtils.ConfigAppDomain.SetValue("ApplicationData_SubProductG51CLT", "Floor");
                        break;
                }
            }
            catch
            {
            }
        }

        public static List<string> GetFamilyFilter(Document doc, Classes.DataClasses.DefaultConfig.Config.ConfigurationType ct, bool brace = false, bool disableBraceFiler = false)
        {
            // Ignores all its arguments and returns a new empty list on each call, so callers get
            // no family names to filter by.
            return new List<string>();
        }

        public static bool GetFamilyStrictByFiltervalue(Classes.DataClasses.DefaultConfig.Config.ConfigurationType ct, bool brace = false)
        {
            try
            {
                // A brace request returns true before the lock is looked at, so braces get true
                // even when IS_LOCKED_CONFIG is set.
                if (brace)
                {
                    return true;
                }

                // AllowFamiliesByFilter returns true for every type, so outside the brace case the
                // result is just whether the configuration is unlocked: IS_LOCKED_CONFIG false
                // gives true, and true gives false.
                if (AllowFamiliesByFilter(ct) && !IS_LOCKED_CONFIG)
                {
                    return true;
                }
            }
            catch
            {
            }
            // Any exception also falls through to false.
            return false;
        }

        public static bool AllowFamiliesByFilter(Classes.DataClasses.DefaultConfig.Config.ConfigurationType ct)
        {
            return true;
        }

        public static void ResetParameterPersistor()
        {
            // Swaps in a fresh persistor instance; code that kept a reference to the previous
            // PARAMETER_PERSISTOR still holds the old one.
            PARAMETER_PERSISTOR = new ElementGroupParameterPersistor();
        }

        public static ElementGroupParameterPersistor PARAMETER_PERSISTOR = new ElementGroupParameterPersistor();

        public static SmartAssembliesAddinInfo SMART_ASSEMBLIES_DYNAMIC_SETTINGS = null;
        public static FramingAddinInfo FRAMING_ASSEMBLIES_DYNAMIC_SETTINGS = null;
        /// <summary>
        /// The default callback ignores the frames and reports Succeeded. As a public field it can
        /// be reassigned to another routine that receives the frame list.
        /// </summary>
        public static Func<List<WallAndFrames>, Autodesk.Revit.UI.Result> CreateAssemblyCalback = (x) => Autodesk.Revit.UI.Result.Succeeded;
        public static List<Element> GetFrameHostFromElements(List<Element> hostObjects, bool allowAllHostTypes = false)
        {
            // The predicate is chosen from the host kind at call time, so the same list can yield
            // walls now and floors after the host kind changes. With allowAllHostTypes true,
            // floors, roofs and walls are all accepted. FindAll already returns a new list, so
            // ToList makes a second copy.
            var predicate = IsValidFrameHostPredicate(allowAllHostTypes); // change code here for every creation tool
            return hostObjects.FindAll(predicate).ToList();
        }

        public static Element GetSingleFrameHostFromElements(List<Element> hostObjects)
        {
            var predicate = IsValidFrameHostPredicate();
            // Returns the first matching element in input order, or null when none match or the
            // list is empty.
            return hostObjects.FindAll(predicate).ToList().FirstOrDefault();
        }

        public static BuiltInCategory GetBuiltinCategoryOfTool()
        {
            // Floor is tested first, then roof; every other host kind, including CLT, truss and
            // rafter, falls through to the wall category.
            if (FRAME_HOST_TYPE == FrameHostType.FloorFrame)
            {
                return (BuiltInCategory)(-2000032L);//BuiltInCategory.OST_Floors
            }
            if (IsRoof())
            {
                return (BuiltInCategory)(-2000035L);//roof
            }
            return (BuiltInCategory)(-2000011L);//wall
        }

        /// <summary>
        /// With parts includes parts from specific category
        /// </summary>
        public static List<BuiltInCategory> GetBuiltinCategoriesOfTool(bool includeParts)
        {
            // Categories accumulate from independent checks, and at most one host block matches a
            // given host kind. Example: FloorFrame with includeParts true gives floor, slab edges
            // and Parts, three entries. TrussFrame or RafterFrame match no block and give only
            // Parts, or an empty list when includeParts is false.
            var builtInCategories = new List<BuiltInCategory>();
            if (FRAME_HOST_TYPE == FrameHostType.FloorFrame)
            {
                builtInCategories.Add((BuiltInCategory)(-2000032L));//floor
                builtInCategories.Add((BuiltInCategory)(-2000038L));//slab & edges
            }
            if (IsRoof())
            {
                builtInCategories.Add((BuiltInCategory)(-2000035L));//roof
            }
            if (FRAME_HOST_TYPE == FrameHostType.WallFrame)
            {
                builtInCategories.Add((BuiltInCategory)(-2000011L));//wall
            }

            // CLT takes all four host categories, in line with IsValidFrameHostPredicate accepting
            // floors, roofs and walls for CLT.
            if (FRAME_HOST_TYPE == FrameHostType.CltFrame)
            {
                builtInCategories.Add((BuiltInCategory)(-2000032L));//floor
                builtInCategories.Add((BuiltInCategory)(-2000038L));//slab & edges
                builtInCategories.Add((BuiltInCategory)(-2000035L));//roof
                builtInCategories.Add((BuiltInCategory)(-2000011L));//wall
            }

            if (includeParts)
            {
                builtInCategories.Add((BuiltInCategory)(-2000269L));//Parts
            }
            return builtInCategories;
        }

        public static List<BuiltInCategory> GetAllBuiltinCategoriesOfTool(bool includeParts)
        {
            var builtInCategories = new List<BuiltInCategory>();

            // Unlike GetBuiltinCategoriesOfTool, this ignores the current host kind and always
            // lists the four host categories, plus Parts when asked, so five entries at most.
            builtInCategories.Add((BuiltInCategory)(-2000032L));//floor
            builtInCategories.Add((BuiltInCategory)(-2000038L));//slab & edges
            builtInCategories.Add((BuiltInCategory)(-2000035L));//roof
            builtInCategories.Add((BuiltInCategory)(-2000011L));//wall
            if (includeParts)
            {
                builtInCategories.Add((BuiltInCategory)(-2000269L));//Parts
            }
            return builtInCategories;
        }

        public static List<int> GetAllBuiltinCategoriesOfToolInt(bool includeParts)
        {
            // Casts each category to int; the values are negative ids such as the wall id
            // -2000011, which fit in an int.
            return GetAllBuiltinCategoriesOfTool(includeParts).Select(x => (int)x).ToList();
        }

        /// <summary>
        /// With parts includes parts from specific category
        /// </summary>
        public static List<long> GetBuiltinCategoriesOfToolInt(bool includeParts)
        {
            // Same selection as GetBuiltinCategoriesOfTool, with each entry cast to long.
            return GetBuiltinCategoriesOfTool(includeParts).Select(x => ((long)x)).ToList();
        }

        public static Predicate<Element> IsValidFrameHostPredicate(bool allowAllHostTypes = false)
        {
            // Both allowAllHostTypes and the CLT host kind accept any of the three host classes.
            // Otherwise one class is chosen by host kind, and every remaining kind (wall, truss,
            // rafter) accepts only walls.
            if (allowAllHostTypes || FRAME_HOST_TYPE == FrameHostType.CltFrame)
            {
                return x => x is CeilingAndFloor || x is RoofBase || x is Wall;
            }
            else if (FRAME_HOST_TYPE == FrameHostType.FloorFrame)
            {
                return x => x is CeilingAndFloor;
            }
            else if (IsRoof())
            {
                return x => x is RoofBase;
            }
            else
            {
                return x => x is Wall;
            }
        }

        /// <summary>
        /// will init the host type using official values of type identifier.
        /// </summary>
        public static void InitFrameHostType(Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType hostType)
        {
            // These are independent ifs with no else: each value sets at most one host kind, and a
            // host type not listed leaves FRAME_HOST_TYPE as it was. CeilingFloor and Slab both
            // map to the CLT host kind.
            if (hostType == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Wall)
                FRAME_HOST_TYPE = FrameHostType.WallFrame;
            if (hostType == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Roof)
                FRAME_HOST_TYPE = FrameHostType.RoofFrame;
            if (hostType == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Floor)
                FRAME_HOST_TYPE = FrameHostType.FloorFrame;
            if (hostType == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Truss)
                FRAME_HOST_TYPE = FrameHostType.TrussFrame;
            if (hostType == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Rafter)
                FRAME_HOST_TYPE = FrameHostType.RafterFrame;
            if (hostType == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.CeilingFloor || hostType == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Slab)
                FRAME_HOST_TYPE = FrameHostType.CltFrame;

            // Each attached-to variant takes the host kind named first: a wall attached to a floor
            // sets WallFrame, a floor attached to a roof sets FloorFrame, and a roof attached to a
            // wall sets RoofFrame.
            if (hostType == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.WALLattachedTO_floor)//hard coded, i don't want to change enumm
                FRAME_HOST_TYPE = FrameHostType.WallFrame;
            if (hostType == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.FLOORattachedTO_roof)//hard coded, i don't want to change enumm
                FRAME_HOST_TYPE = FrameHostType.FloorFrame;
            if (hostType == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.ROOFattachedTO_wall)//hard coded, i don't want to change enumm
                FRAME_HOST_TYPE = FrameHostType.RoofFrame;
        }

        public static bool IsFloorRoof()
        {
            // True for every host kind except WallFrame, so truss, rafter and CLT also count as
            // floor-or-roof here.
            return FRAME_HOST_TYPE != FrameHostType.WallFrame;
        }

        public static bool IsWallOrRoof()
        {
            if (FRAME_HOST_TYPE == FrameHostType.WallFrame)
            {
                return true;
            }
            if (FRAME_HOST_TYPE == FrameHostType.RoofFrame)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// These combined checks need both the host kind and the material kind in WPT to match. For
        /// example, RoofFrame with WPT Concrete makes IsSteelFloorRoof true, because IsSteelTool
        /// counts concrete as steel.
        /// </summary>
        public static bool IsSteelFloorRoof()
        {
            if (IsFloorRoof())
            {
                return IsSteelTool();
            }
            return false;
        }

        public static bool IsWoodFloorRoof()
        {
            if (IsFloorRoof())
            {
                return IsWoodTool();
            }
            return false;
        }

        public static bool IsRoof()
        {
            return FRAME_HOST_TYPE == FrameHostType.RoofFrame;
        }

        public static bool IsFloor()
        {
            return FRAME_HOST_TYPE == FrameHostType.FloorFrame;
        }

        public static bool IsFloorConcrete()
        {
            if (IsFloor())
            {
                return IsConcreteTool();
            }
            return false;
        }

        public static bool IsWall()
        {
            return FRAME_HOST_TYPE == FrameHostType.WallFrame;
        }

        public static bool IsWoodWall()
        {
            if (IsWall())
            {
                return IsWoodTool();
            }
            return false;
        }

        public static bool IsSteelWall()
        {
            if (IsWall())
            {
                return IsSteelTool();
            }
            return false;
        }

        public static bool IsWoodFloor()
        {
            if (IsFloor())
            {
                return IsWoodTool();
            }
            return false;
        }

        public static bool IsSteelFloor()
        {
            if (IsFloor())
            {
                return IsSteelTool();
            }
            return false;
        }

        public static bool IsWoodRoof()
        {
            if (IsRoof())
            {
                return IsWoodTool();
            }
            return false;
        }

        public static bool IsSteelRoof()
        {
            if (IsRoof())
            {
                return IsSteelTool();
            }
            return false;
        }

        public static string CommonSettingFolderName = "Wall+";
        public static bool IsRalvolixTool = false;
        /// <summary>
        /// The default WoodAndSteel matches neither IsWoodTool nor IsSteelTool, so every wood and
        /// steel query returns false until WPT is changed.
        /// </summary>
        public static WallPlusType WPT = WallPlusType.WoodAndSteel;

        public static bool IsWoodTool()
        {
            if (WPT == WallPlusType.Wood)
            {
                return true;
            }
            return false;
        }

        public static bool  IsSteelTool()
        {
            // Concrete also counts as steel here, so concrete tools follow the steel paths,
            // including IsSplitGapsEnabled.
            if ((WPT == WallPlusType.Steel || IsConcreteTool()))
            {
                return true;
            }
            return false;
        }

        public static bool IsConcreteTool()
        {
            if (WPT == WallPlusType.Concrete)
            {
                return true;
            }
            return false;
        }

        public static string GetToolFrameHostString()
        {
            // Unlike GetFrameHostString, these are fixed names that are not localized; only floor
            // and roof differ, and every other host kind gives "Wall".
            if (FRAME_HOST_TYPE == FrameHostType.FloorFrame)
            {
                return "Floor";
            }
            if (IsRoof())
            {
                return "Roof";
            }
            return "Wall";
        }

        public static bool IsLTVersion()
        {
            // Returns a private field that nothing in this class assigns after its false
            // initializer.
            return IsLightVersion;
        }

        public static bool IsNew2020LibrarySystem()
        {
            return true;
        }

        public static bool IsNew2020LibrarySystemImages()
        {
            // True only when the material is wood and the host kind is wall, floor or roof; truss,
            // rafter and CLT hosts return false.
            if (IsWoodWall() || IsWoodFloor() || IsWoodRoof())
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// returns the structural material type depending on the tool identification
        /// </summary>
        /// <returns></returns>
        internal static StructuralMaterialType GetCurrentStructuralMaterialType()
        {
            // Concrete is tested first because IsSteelTool is also true for concrete; reversing
            // the order would return Steel for a concrete tool. With the WoodAndSteel default
            // neither test passes, and the result is Wood.
            if (IsConcreteTool())
            {
                return StructuralMaterialType.PrecastConcrete;
            }
            if (IsSteelTool())
            {
                return StructuralMaterialType.Steel;
            }
            return StructuralMaterialType.Wood;
        }

        public static bool IsSplitGapsEnabled()
        {
            // Follows IsSteelTool, so this is true for both the steel and the concrete material
            // kinds.
            if (IsSteelTool())
            {
                return true;
            }
            return false;
        }
    }
}
