/*
 * Keeps hip and valley mark configurations in a Marks folder under the framing tools' HipValley
 * Configurations folder and returns the one that matches a frame layer. GetRepository is the
 * class's only way to get an instance. It calls Init, then seeds two predefined configurations
 * named Frame and Roofing when none exist. Otherwise it adds the Girder and Sleeper mark entries
 * that existing configurations lack. Each default holds Chord, TopChord, Web, Girder and Sleeper
 * entries on the wood layer. GetConfiguration maps Siding to Roofing and every other layer to
 * Frame.
 */
using EltaTo.Repository.Common;
using EltaTo.Repository.Repositories.Implementations;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using Config = EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley.Mark
{
    /// <summary>
    /// Μαρκαρίσματα για τον χειρισμό του φαινομένου του Μαρκαρίσματος των δοκών πλευράς.
    /// </summary>
    public class HipValleyMarkRepository : GenericRepository<HipValleyMarkConfiguration>
    {
        /// <summary>
        /// Private, so instances come only from GetRepository, which also runs Init and the seeding
        /// check.
        /// </summary>
        private HipValleyMarkRepository() :base(false)
        {
        }

        private void CheckIfAnyAvailable()
        {
            // An empty store gets both defaults persisted and is then reloaded, so Configurations
            // contains the two new entries afterwards.
            if (!Configurations.Any())
            {
                ConstructDefault("Frame").Persist();
                ConstructDefault("Roofing").Persist();


                ReLoad();
            }
            else
            {
                // Προσθήκη του mark του GIRDER εάν υπάρχναι παλιές εγγραφές.
                AddMissingItems(Configurations);
               
            }
        }

        /// <summary>
        /// Changes the loaded objects only and does not call Persist. Configurations whose mark
        /// list is null or empty are skipped. An exception stops the loop for the remaining
        /// configurations and is swallowed.
        /// </summary>
        private void AddMissingItems(IEnumerable<DeserializedObjectFromFile<HipValleyMarkConfiguration>> configurations)
        {
            try
            {
                foreach (DeserializedObjectFromFile<HipValleyMarkConfiguration> config in configurations)
                {
                    if (!CollectionUtils.IsNullOrEmptyIList(config.Item?.Marks?.MemberMarkParameters))
                    {
                        // Each type is checked on its own. For example, a configuration that
                        // already has Girder but no Sleeper gets only the Sleeper entry.
                        if (!config.Item.Marks.MemberMarkParameters.Any(x => x.RoofBeam == ElementUtils.RoofBeamType.Girder))
                        {
                            config.Item.Marks.MemberMarkParameters.Add(ConstructGirderMarkingEntity());
                        }

                        if (!config.Item.Marks.MemberMarkParameters.Any(x => x.RoofBeam == ElementUtils.RoofBeamType.Sleeper))
                        {
                            config.Item.Marks.MemberMarkParameters.Add(ConstructSleeperMarkingEntity());
                        }
                    }
                }
            }
            catch (Exception e) 
            {
               
            }
            
        }

        /// <summary>
        /// GUID is a new random value on each call, so the Frame and Roofing defaults get different
        /// ids.
        /// </summary>
        private HipValleyMarkConfiguration ConstructDefault(string configurationName)
        {
            return new HipValleyMarkConfiguration()
            {
                ConfigurationName = configurationName,
                GUID = Guid.NewGuid().ToString(),
                IsPedefinedConfig = true,


                Marks = new HipValleyMarkParameters
                {
                    MemberMarkParameters = new List<RoofBeamMarkParametersWithFramingLayer>()
                    {

                        new RoofBeamMarkParametersWithFramingLayer()
                        {
                            // Chord and TopChord share mark CH and member type Chord; only
                            // RoofBeam and the description tell them apart.
                            RoofBeam =  ElementUtils.RoofBeamType.Chord,
                            FramingMember = "Chord",
                            FramingMemberDescription = "Bottom Chord",
                            FramingMemberType = "Chord",
                            FramingMemberMark = "CH",
                            FramingLayer = EnumHellper.GetDescription(Config.ConfigurationType.Wood),
                            Framing = "Roof",
                          

                        },
                        new RoofBeamMarkParametersWithFramingLayer()
                        {
                            RoofBeam =  ElementUtils.RoofBeamType.TopChord,
                            FramingMember = "Chord",
                            FramingMemberDescription = "Top Chord",
                            FramingMemberType = "Chord",
                            FramingMemberMark = "CH",
                            FramingLayer = EnumHellper.GetDescription(Config.ConfigurationType.Wood),
                            Framing = "Roof",
                         

                        },

                        new RoofBeamMarkParametersWithFramingLayer()
                        {
                            RoofBeam =  ElementUtils.RoofBeamType.Web,
                            FramingMember = "Web",
                            FramingMemberDescription = "Vertical Web",
                            FramingMemberType = "Web",
                            FramingMemberMark = "W",
                            FramingLayer = EnumHellper.GetDescription(Config.ConfigurationType.Wood),
                            Framing = "Roof",
                         

                        },

                        ConstructGirderMarkingEntity(),

                        ConstructSleeperMarkingEntity(),
                    }
                }
            };
        }

        /// <summary>
        /// Shared by ConstructDefault and AddMissingItems, so seeded and topped-up configurations
        /// carry the same Girder entry with mark GR.
        /// </summary>
        public static RoofBeamMarkParametersWithFramingLayer ConstructGirderMarkingEntity()
        {
            return new RoofBeamMarkParametersWithFramingLayer()
            {
                RoofBeam =  ElementUtils.RoofBeamType.Girder,
                FramingMember = "Girder",
                FramingMemberDescription = "Girder",
                FramingMemberType = "Girder",
                FramingMemberMark = "GR",
                FramingLayer = EnumHellper.GetDescription(Config.ConfigurationType.Wood),
                Framing = "Roof",
             

            };
        }
        
        /// <summary>
        /// Shared the same way as the Girder entry, giving Sleeper the mark SL on the wood layer.
        /// </summary>
        public static RoofBeamMarkParametersWithFramingLayer ConstructSleeperMarkingEntity()
        {
            return new RoofBeamMarkParametersWithFramingLayer()
            {
                RoofBeam =  ElementUtils.RoofBeamType.Sleeper,
                FramingMember = "Sleeper",
                FramingMemberDescription = "Sleeper",
                FramingMemberType = "Sleeper",
                FramingMemberMark = "SL",
                FramingLayer = EnumHellper.GetDescription(Config.ConfigurationType.Wood),
                Framing = "Roof",
             

            };
        }

 
        public static HipValleyMarkRepository GetRepository()
        {
            // Init has to run before CheckIfAnyAvailable, since the check reads Configurations.
            HipValleyMarkRepository repo =
                new HipValleyMarkRepository();

            // init to get access to Documnet Folder path
            repo.Init();

            // Checks if is empty. In case it is empty, default config Parameters are made.
            repo.CheckIfAnyAvailable();

            return repo;
        }

        /// <summary>
        /// Returns what was read unchanged; missing marks are added later in CheckIfAnyAvailable.
        /// </summary>
        protected override IEnumerable<DeserializedObjectFromFile<HipValleyMarkConfiguration>> OnAllConfigurationsWasReadFromRepository(IEnumerable<DeserializedObjectFromFile<HipValleyMarkConfiguration>> configs)
        {
            return configs;
        }

        public override string GetPath()
        {
            return GetPathToConfigs();
        }

        /// <summary>
        /// Static, so the path is available without an instance. The folder is created on first
        /// use; a creation failure is swallowed and the path is returned anyway.
        /// </summary>
        public static string GetPathToConfigs()
        {
            string path = System.IO.Path.Combine(ConfigurationRepositoryPathUtils.GetFramingToolsMainToolFolder(),
                "HipValley Configurations", "Marks");

            try
            {
                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }
            }
            catch (Exception e)
            {
            }

            return path;
        }

        /// <summary>
        /// Matches ConfigurationName exactly and returns null when no configuration has the wanted
        /// name.
        /// </summary>
        internal HipValleyMarkConfiguration GetConfiguration(FrameLayerType frameLayerType)
        {
            if (frameLayerType == FrameLayerType.Siding)
            {
                return Configurations.FirstOrDefault(x=>x.Item.ConfigurationName == "Roofing")?.Item;
            }

            return Configurations.FirstOrDefault(x=>x.Item.ConfigurationName == "Frame")?.Item;
        }
    }
}
