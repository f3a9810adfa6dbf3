/*
 * Builds, loads, upgrades and saves the table that maps each StudType to its mark strings: member
 * name, description, type, mark and CNC configuration. GetConfig is the usual entry point. It
 * reads the XML for a configuration type from the Mark Configurations folder, then RecheckVersions
 * reconciles that file with the built-in defaults. If no file loads, Init supplies the table
 * instead. Either way, Refresh then stamps runtime values on every entry: configuration type,
 * framing layer text, host link framing type and the framing host string. Persist writes the table
 * back under the same file name, and GetMarkParameters looks entries up by stud type, returning
 * the first match or null.
 */
using EltaTo.CompoundStructureExtensions.Classes;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Utilities;
using EltaTo.Utilities.AppDomainUtils;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Config = EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark
{
    /// <summary>
    /// Contains mark configuration parameters
    /// <para>This is saved/loaded in mark definition xml's</para>
    /// </summary>
    public class MarkConfig
    {
        /// <summary>
        /// Base file name that GetFileName prefixes per configuration type, so Steel maps to
        /// "MetalMarkDefinitions.xml" while unlisted types use it bare.
        /// </summary>
        private static string _configXmlFileName = "MarkDefinitions.xml";
        /// <summary>
        /// Backing list shared by Init, RecheckVersions, Refresh, SetFraming and Persist. Order
        /// matters here: lookups take the first entry with a given StudType, and RecheckVersions
        /// inserts upgraded entries at specific positions.
        /// </summary>
        private List<StudMarkParameters> _studsMarkParameters;

        /// <summary>
        /// Leaves the list null, as XmlSerializer needs a parameterless constructor; call Init or
        /// load through GetConfig before reading StudsMarkParameters.
        /// </summary>
        public MarkConfig()
        {
        }

        /// <summary>
        /// gets or sets Studs Mark parameters
        /// </summary>
        public List<StudMarkParameters> StudsMarkParameters
        {
            // This public property is what XmlSerializer writes and reads; assigning it swaps the
            // whole table rather than merging entries.
            get { return _studsMarkParameters; }
            set { _studsMarkParameters = value; }
        }

        /// <summary>
        /// gets or sets framing layer type
        /// </summary>
        [XmlIgnore]
        public FrameLayerType FrameLinkInfoLayerType { get; set; }

        /// <summary>
        /// gets or sets config type of this mark config
        /// </summary>
        public Config.ConfigurationType FrameConfigurationType { get; set; }

        /// <summary>
        /// inits this mark config
        /// </summary>
        /// <param name="ct">configuration type</param>
        /// <param name="empty">if true, ignores all values from xml stored file and load default values</param>
        public void Init(Config.ConfigurationType ct, bool empty = false)
        {
            // A fresh list is created first so the defaults below never stack on entries left from
            // an earlier Init call on the same instance.
            _studsMarkParameters = new List<StudMarkParameters>();
            MarkConfig fromXml = null;

            try
            {
                // With empty true no file is read at all; RecheckVersions relies on this to get
                // the pure built-in table to compare against.
                if (!empty)
                {
                    // Init reads from the component library's Metric subfolder, not from
                    // GetMarkPath, which GetConfig and Persist use.
                    string path = AppDomainUtils.ConfigAppDomain.GetComponentLibaryPath();
                    string directoryName = "Metric";
                    path = Path.Combine(path, directoryName);
                    path = Path.Combine(path, GetFileName(ct));

                    // Load from file
                    fromXml = ApplicationData.DeserializeXmlFromPath(typeof(MarkConfig), path, false) as MarkConfig;
                }
            }
            catch { }

            // Any exception above, such as a missing library path or an absent or malformed file,
            // is swallowed, leaving fromXml null so the defaults below are used.
            if (fromXml != null)
            {
                // The loaded list replaces the fresh one wholesale and the method returns; no
                // merge with the built-in defaults happens on this path.
                _studsMarkParameters = fromXml.StudsMarkParameters;
                return;
            }

            // Load default values
            #region Plates

            _studsMarkParameters.Add(new StudMarkParameters(StudType.BottomStud, new MarkParameters("Bottom Plate", "Bottom Plate", "Plate", "BP")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.TopStud, new MarkParameters("Top Plate", "Top Plate", "Plate", "TP")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.BottomPad, new MarkParameters("Bottom Plate", "Bottom Plate", "Plate", "BP")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.TopCover, new MarkParameters("Top Plate", "Top Plate", "Plate", "TP")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.BottomStud, new MarkParameters("Bottom Plate", "Bottom Plate", "Plate", "BP")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.TopStud, new MarkParameters("Top Plate", "Top Plate", "Plate", "TP")));

            #endregion

            #region Studs

            // Each default entry takes its four strings from MarkParameters with an empty CNC
            // configuration. Several stud types share strings, e.g. WallEndLEnd, WallEndFEnd,
            // VerticalStud, TJoinStud and VJoinStud all use "Vertical Stud" with mark "VS".
            _studsMarkParameters.Add(new StudMarkParameters(StudType.WallEndLEnd, new MarkParameters("Vertical Stud", "Vertical Stud", "Stud", "VS")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.WallEndFEnd, new MarkParameters("Vertical Stud", "Vertical Stud", "Stud", "VS")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.VerticalStud, new MarkParameters("Vertical Stud", "Vertical Stud", "Stud", "VS")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.KingStud, new MarkParameters("King Stud", "King Stud", "Stud", "KS")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.TrimmerStud, new MarkParameters("Trimmer", "Trimmer", "Stud", "TS")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.TopTrimmerStud, new MarkParameters("Top Trimmer", "Top Trimmer", "Stud", "TT")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.BottomTrimmerStud, new MarkParameters("Bottom Trimmer", "Bottom Trimmer", "Stud", "BT")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.TopCrippleStud, new MarkParameters("Top Cripple", "Top Cripple", "Stud", "TC")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.BottomCripleStud, new MarkParameters("Bottom Cripple", "Bottom Cripple", "Stud", "BC")));

            // SillStud gets mark "SP", and HorAdditionalElementStud further down also gets "SP",
            // so a mark alone does not identify the stud type.
            _studsMarkParameters.Add(new StudMarkParameters(StudType.SillStud, new MarkParameters("Sill Plate", "Sill Plate", "Plate", "SP")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.HeaderStud, new MarkParameters("Lintel", "Lintel Beam", "Beam", "LB")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.TopSupportHeaderStud, new MarkParameters("Top Header", "Top Header", "Plate", "THP")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.BottomSupportSillStud, new MarkParameters("Bottom Header", "Bottom Header", "Plate", "BHP")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.TJoinStud, new MarkParameters("Vertical Stud", "Vertical Stud", "Stud", "VS")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.RidgeStud, new MarkParameters("Ridge Stud", "Ridge Stud", "Stud", "RS")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.NoggingStud, new MarkParameters("Nogging", "Beam", "Beam", "NB")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.VerticalNoggingStud, new MarkParameters("Secondary Bridging/Nogging/Blocking", "Beam", "Beam", "NB")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.VerticalFreeNoggingStud, new MarkParameters("Secondary Bridging/Nogging/Blocking", "Beam", "Beam", "NB")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.BracingStud, new MarkParameters("Brace", "Brace", "Brace", "BB")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.BracingGroupStud, new MarkParameters("Brace Group", "Brace Group", "Brace Group", "BG")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.SheetingWallOrPart, new MarkParameters("Sheeting", "Sheeting", "Sheeting", "SH")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.Assembly, new MarkParameters("Assembly", "Assembly", "Assembly", "AS")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.VJoinStud, new MarkParameters("Vertical Stud", "Vertical Stud", "Stud", "VS")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.BlockStud, new MarkParameters("Block Stud", "Block Stud", "Stud", "BS")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.CutOpeningStud, new MarkParameters("Cut Openings", "Beam", "Beam", "CO")));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.HorAdditionalElementStud, new MarkParameters("Support", "Support", "Support", "SP")));
            // Both vertical additional-element types share the "SupportV" strings and mark "SPV".
            _studsMarkParameters.Add(new StudMarkParameters(StudType.VerAdditionalElementStud, new MarkParameters("SupportV", "SupportV", "SupportV", "SPV")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.VerAdditionalElementSupportStud, new MarkParameters("SupportV", "SupportV", "SupportV", "SPV")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.VerHoleElement, new MarkParameters("Hole", "Hole", "Hole", "HO")));

            // All three detail stud types share the "Connection" strings and mark "C".
            _studsMarkParameters.Add(new StudMarkParameters(StudType.DetailsOnHorizontal, new MarkParameters("Connection", "Connection", "Connection", "C")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.DetailsOnVerticalFace, new MarkParameters("Connection", "Connection", "Connection", "C")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.DetailsOnStud, new MarkParameters("Connection", "Connection", "Connection", "C")));

            // Sheeting2 clones the SheetingWallOrPart entry's strings, including its CNC
            // configuration, so it must be added after that entry. If Find returned null here, the
            // next line would throw outside the try block.
            StudMarkParameters sheetingWallOrPart = _studsMarkParameters.Find(x => x.StudsType == StudType.SheetingWallOrPart);
            _studsMarkParameters.Add(new StudMarkParameters(StudType.Sheeting2, new MarkParameters(sheetingWallOrPart.FramingMember, sheetingWallOrPart.FramingMemberDescription, sheetingWallOrPart.FramingMemberType, sheetingWallOrPart.FramingMemberMark, sheetingWallOrPart.CncConfiguration)));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.MainFramePart, new MarkParameters("Insulation", "Insulation", "Insulation", "IN")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.PreassembledOpening, new MarkParameters("Module", "Module", "Module", "MD")));
            #endregion

        }

        /// <summary>
        /// gets Mark parameters
        /// </summary>
        /// <param name="studType">stud type</param>
        /// <returns></returns>
        public StudMarkParameters GetMarkParameters(StudType studType)
        {
            try
            {
                // First throws when no entry matches or when the list is null; the catch turns
                // both cases into the null return below.
                return StudsMarkParameters.First(x => x.StudsType == studType);
            }
            catch { }

            // Did not find anything
            return null;
        }

        void SetFraming()
        {
            // Every entry receives the current framing host string, and each assignment raises
            // that entry's PropertyChanged.
            StudsMarkParameters.ForEach(x => x.Framing = GLOBAL_STATE.GetToolFrameHostString());
        }

        /// <summary>
        /// Writes the values back to the config item
        /// </summary>
        public void Persist()
        {
            // Any failure, such as an unwritable folder, is swallowed, so a caller cannot tell
            // whether anything was saved.
            try
            {
                // Framing is stamped before serializing so the saved XML carries the current host
                // string.
                SetFraming();

                string directory = GetMarkPath();
                // FrameConfigurationType chooses the file name, so it must already be set, as
                // GetConfig does. Otherwise the enum's default value chooses the name.
                var writePath = Path.Combine(directory, GetFileName(FrameConfigurationType));

                // Write it out to directory
                ApplicationData.SerializeXmlWithPath(this, writePath);
            }
            catch { }
        }

        /// <summary>
        /// gets mark config for provided configuration
        /// </summary>
        /// <param name="ct">configuration type</param>
        /// <returns></returns>
        public static MarkConfig GetConfig(Config.ConfigurationType ct, FramingHost frameHost = null,
            CompoundStructureLayerInfo layer = null)
        {
            // Both are resolved outside the try block; GetMarkPath also creates the folder if it
            // does not exist.
            string fileName = GetFileName(ct);
            string path = GetMarkPath();

            try
            {
                // Next, go in the data directories and attempt to load it
                MarkConfig returnValue = ApplicationData.DeserializeXmlFromPath(typeof(MarkConfig), Path.Combine(path, fileName), false) as MarkConfig;

                // Return a valid object
                if (returnValue != null)
                {
                    // Set values from plate config
                    returnValue.FrameConfigurationType = ct;
                    // Recheck values
                    RecheckVersions(returnValue, ct);

                    // Linked Information could be changed (Also framing layer)
                    Refresh(returnValue, frameHost, layer);

                    // Done here
                    return returnValue;
                }

            }
            catch
            {
                // Either file not found, or data was corrupt
            }

            // Otherwise, our setup needs to be different
            MarkConfig defMarkConfig = new MarkConfig();
            // Init with empty false still tries the component library's Metric file, so this
            // fallback can return a stored table rather than the built-in list. Unlike the loaded
            // path above, it skips RecheckVersions.
            defMarkConfig.Init(ct);
            // Set after Init because Init never assigns it, and Refresh copies it into every
            // entry.
            defMarkConfig.FrameConfigurationType = ct;

            // Linked Information could be changed (Also framing layer)
            Refresh(defMarkConfig, frameHost, layer);

            // Next clean up, remove if directory is empty
            if (Directory.Exists(path) && Directory.GetFiles(path).Length == 0)
            {
                // GetMarkPath created this folder if it was missing, so when the folder still
                // holds no files it is deleted again, so a lookup that found no file does not
                // leave an empty folder.
                Directory.Delete(path, true);
            }

            //return whats been loaded off of defaults, and initialize the underlying data structure to have nice values
            return defMarkConfig;
        }

        /// <summary>
        /// gets mark path
        /// </summary>
        /// <returns></returns>
        static string GetMarkPath()
        {
            // First, find directory of settings
            string path = Path.Combine(
                ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder(),
                "Mark Configurations");
            // A creation failure is swallowed and the path is returned anyway; later reads and
            // writes then fail inside their own try blocks.
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
            catch { }

            return path;
        }

        /// <summary>
        /// Refreshes local stored mark config values according to link type
        /// </summary>
        /// <param name="fromXml">mark config to refresh</param>
        /// <param name="frameHost">frame host to get link type from</param>
        /// <param name="layer">layer to get framing layer type from</param>
        private static void Refresh(MarkConfig fromXml, FramingHost frameHost = null, CompoundStructureLayerInfo layer = null)
        {
            // An exception at any step ends the refresh silently and keeps what was already
            // applied. For example, configuration and layer text may be set while the host link
            // type is not.
            try
            {
                if (fromXml != null)
                {
                    // Set Configuration Layer for Print&Marking
                    fromXml.StudsMarkParameters.ForEach(x => { x.ConfigurationType = fromXml.FrameConfigurationType; });
                    // FramingLayer receives the description of the configuration type, not of a
                    // compound-structure layer.
                    fromXml.StudsMarkParameters.ForEach(x => { x.FramingLayer = fromXml.FrameConfigurationType.GetDescription(); });

                    // Alter Host object Values
                    if (frameHost != null && layer != null)
                    {
                        // Runs only when both a host and a layer are given. It looks up link info
                        // by the type of the host's parent host, and that result's FindInConfig,
                        // for this document and layer, supplies the framing layer type.
                        var hostObjectAttrbutesAndLayerInfo = Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(HostObjectUtilities.GetHostObjectType(frameHost.ParentHost), null);
                        if (hostObjectAttrbutesAndLayerInfo != null)
                        {
                            fromXml.FrameLinkInfoLayerType = hostObjectAttrbutesAndLayerInfo.FindInConfig(frameHost.Document, layer).FramingLayerType;
                        }
                    }

                    // Alter framing layer Type
                    if (fromXml.FrameLinkInfoLayerType != FrameLayerType.INVALID)
                    {
                        // When the layer type is INVALID, entries keep their previous
                        // FrameHostLinkFramingType. That value is not serialized, so it is null on
                        // entries freshly loaded from XML.
                        fromXml.StudsMarkParameters.ForEach(x => { x.FrameHostLinkFramingType = fromXml.FrameLinkInfoLayerType.GetDescription(); });
                    }

                    // Set framing host values
                    fromXml.SetFraming();
                }
            }
            catch { }
        }

        /// <summary>
        /// gets xml file name for provided configuration
        /// </summary>
        /// <param name="ct">configuration type</param>
        /// <returns></returns>
        private static string GetFileName(Config.ConfigurationType ct)
        {
            try
            {
                // Configuration types not listed here, and any failure, fall back to the
                // unprefixed name; for example, Batting gives "BattenMarkDefinitions.xml".
                switch (ct)
                {
                    case Config.ConfigurationType.VerticalSiding:
                        return "VerticalSiding" + _configXmlFileName;
                    case Config.ConfigurationType.Siding:
                        return "Siding" + _configXmlFileName;
                    case Config.ConfigurationType.Batting:
                        return "Batten" + _configXmlFileName;
                    case Config.ConfigurationType.WoodLog:
                        return "Log" + _configXmlFileName;
                    case Config.ConfigurationType.WoodNailer:
                        return "Nailer" + _configXmlFileName;
                    case Config.ConfigurationType.SecondaryFrame:
                        return "SecondaryFrame" + _configXmlFileName;
                    case Config.ConfigurationType.Steel:
                        return "Metal" + _configXmlFileName;
                    default:
                        break;
                }
            }
            catch { }

            // Otherwise, return normal file name with no prefix
            return _configXmlFileName;
        }

        /// <summary>
        /// Revises old mark configurations, with newly added parts.
        /// </summary>
        private static void RecheckVersions(MarkConfig fromXml, Config.ConfigurationType ct)
        {
            try
            {
                if (fromXml != null)
                {
                    MarkConfig defaultConfig = new MarkConfig();
                    // The built-in table is built without reading any file, and it defines which
                    // stud types the current version must contain.
                    defaultConfig.Init(ct, true);

                    // Load those which are needed, but does not exist in the marking definition
                    List<StudMarkParameters> neededButNotExisting = defaultConfig.StudsMarkParameters.FindAll(x
                                                                    => !fromXml.StudsMarkParameters.Any(y => y.StudsType == x.StudsType)).ToList();

                    // Find those elements that exist, but are not needed no longer
                    List<StudMarkParameters> existingButNotNeeded = fromXml.StudsMarkParameters.FindAll(x
                                                                 => !defaultConfig.StudsMarkParameters.Any(y => y.StudsType == x.StudsType)).ToList();
                    
                    // Worked case: a file without BottomPad and TopCover reports both as missing.
                    // The copy step turns them into copies of the file's plates and removes them
                    // from this list, so AddRange appends only the remaining missing types.
                    if (neededButNotExisting.Count > 0)
                    {
                        CopyTopBottomPadCoverDataFromPlates(neededButNotExisting, fromXml.StudsMarkParameters);
                        fromXml.StudsMarkParameters.AddRange(neededButNotExisting);
                        if (neededButNotExisting.Any(x => x.StudsType == StudType.BottomSupportSillStud))
                        {
                            // When BottomSupportSillStud was newly added, it is passed to
                            // MoveItemAfterItem together with the TopSupportHeaderStud entry;
                            // FirstOrDefault can yield null for either.
                            fromXml.StudsMarkParameters.MoveItemAfterItem(fromXml.StudsMarkParameters.FirstOrDefault(x => x.StudsType == StudType.BottomSupportSillStud), fromXml.StudsMarkParameters.FirstOrDefault(x => x.StudsType == StudType.TopSupportHeaderStud));
                        }
                    }

                    if (existingButNotNeeded.Count > 0)
                    {
                        // Entries whose StudType the defaults no longer contain are dropped. The
                        // stored stud types then match the default set, while customized strings
                        // on kept entries survive.
                        fromXml.StudsMarkParameters.RemoveAll(x => existingButNotNeeded.Any(y => y.StudsType == x.StudsType));
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Copies values from plate studs to Bottom/Top Pad/Cover. This method was added after new studType's were added to framing configuration. In order to proper work, mark configuration xml files needed an update.
        /// </summary>
        /// <param name="neededButNotExisting"></param>
        /// <param name="fromXmlStudsMarkParameters"></param>
        private static void CopyTopBottomPadCoverDataFromPlates(List<StudMarkParameters> neededButNotExisting, List<StudMarkParameters> fromXmlStudsMarkParameters)
        {
            // Each of the two blocks has its own try, so a failure on the pad side does not stop
            // the cover from being copied.
            try
            {
                StudMarkParameters bottomPad = neededButNotExisting.Find(x => x.StudsType == StudType.BottomPad);
                if (bottomPad != null)
                {
                    StudMarkParameters bottomPlate = fromXmlStudsMarkParameters.Find(x => x.StudsType == StudType.BottomStud);
                    if (bottomPlate != null)
                    {
                        // CopyValuesTo leaves bottomPad's StudsType unchanged, so the pad takes
                        // the plate's strings but remains a BottomPad entry.
                        bottomPlate.CopyValuesTo(bottomPad);
                        // Inserting at the plate's index puts the pad directly before the bottom
                        // plate; for example, a plate at index 0 moves to index 1 and the pad
                        // takes index 0.
                        fromXmlStudsMarkParameters.Insert(fromXmlStudsMarkParameters.FindIndex(x => x.StudsType == StudType.BottomStud), bottomPad);
                        // Removing it from the missing list stops RecheckVersions from appending
                        // it a second time through AddRange.
                        neededButNotExisting.Remove(bottomPad);
                    }
                }
            }
            catch { }
            try
            {
                StudMarkParameters topCover = neededButNotExisting.Find(x => x.StudsType == StudType.TopCover);
                if (topCover != null)
                {
                    StudMarkParameters topPlate = fromXmlStudsMarkParameters.Find(x => x.StudsType == StudType.TopStud);
                    if (topPlate != null)
                    {
                        topPlate.CopyValuesTo(topCover);
                        // Same handling as for the pad: the cover copies the top plate's values,
                        // goes directly before it, and is then removed from the missing list.
                        fromXmlStudsMarkParameters.Insert(fromXmlStudsMarkParameters.FindIndex(x => x.StudsType == StudType.TopStud), topCover);
                        neededButNotExisting.Remove(topCover);
                    }
                }
            }
            catch { }
        }
    }
}
