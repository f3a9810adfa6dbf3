/*
 * Re-applies saved join configurations to custom connections after a frame, a frame configuration,
 * an opening configuration or a joined opening configuration is deserialized. Each public entry
 * point passes its object to one shared routine. That routine does nothing when the global link
 * setting is off. Otherwise it collects the CustomConnectionBaseBase properties that the
 * reflection helper finds and keeps those flagged LinkWithConfiguration. Each kept connection is
 * then overwritten in place from its named configuration. Any exception is swallowed, so a failure
 * never propagates out of the deserialization hook.
 */
using EltaTo.CommonControls.UI.ItemsSelection;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using System.Collections.Generic;
using System.Linq;
using static AcGeometryPoints.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers
{
    public static class CustomConnectionLinkToConfiguration
    {
        public static void OnFrameDeserialized(TotalFrame frame)
        {
            OnFrameOrFrameConfigurationDeserialized(frame);
        }

        public static void OnFrameConfigurationDeserialized(FrameConfigurationInfo frameConfig)
        {
            OnFrameOrFrameConfigurationDeserialized(frameConfig);
        }

        public static void OnOpeningConfigurationDeserialized(FrameInfoOpeningConfig openingConfig)
        {
            OnFrameOrFrameConfigurationDeserialized(openingConfig);
        }

        public static void OnJoinedOpeningConfigurationDeserialized(JoinedOpeningConfig openingConfig)
        {
            OnFrameOrFrameConfigurationDeserialized(openingConfig);
        }

        private static void OnFrameOrFrameConfigurationDeserialized(object frameOrFrameConfig)
        {
            // With linking disabled, every connection keeps exactly the values it was deserialized
            // with.
            if (!GLOBAL_SETTINGS.EnableLinkToConfiguration)
                return;

            try
            {
                List<CustomConnectionBaseBase> linkedCustomConnections = GetLinkedCustomConnections(frameOrFrameConfig);

                if (linkedCustomConnections.Any())
                {
                    // Grouping by configuration folder means each folder's cached repository is
                    // fetched once; for example, three linked connections spread over two folders
                    // cause two GetCachedRepository calls.
                    var grouppedConnections = linkedCustomConnections
                        .GroupBy(x => CustomJoinVmRepository.GetConfigurationFolderName(x?.Identity));
                    foreach (var customConnectionsGroup in grouppedConnections)
                    {
                        CachedCustomJoinVmRepository cachedRepository = CachedCustomJoinVmRepository.GetCachedRepository(customConnectionsGroup.Key);

                        foreach (CustomConnectionBaseBase customConnection in customConnectionsGroup)
                        {
                            // Handles the possibility that a connection was linked with a configuration, with xml serializable configuration
                            // but then the .cs file associated with that configuration was deleted, in that case the list will return null and the code won't break
                            CustomJoinVm configuration = cachedRepository.GetConfiguration(customConnection.ConfigurationName);

                            if (configuration == null)
                                continue;

                            // The configuration is initialized with this connection's identity
                            // before its values are copied onto the connection.
                            CustomJoinVmRepository.InitAfterDeserialize(configuration, customConnection.Identity);

                         // The connection is passed as both target and type lookup, so name, GUID,
                         // identity and items are replaced from the configuration. Because the
                         // target's Items are assigned only at the end of the conversion, any
                         // missing types are still taken from the connection's previous items.
                         CustomConnectionToConnectionWithTypesConverter.ConvertToWithTypes(configuration, customConnection, customConnection);
                         }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Keeps only the connections whose LinkWithConfiguration flag is set, in the order the
        /// reflection helper returned them; an object with none yields an empty list.
        /// </summary>
        public static List<CustomConnectionBaseBase> GetLinkedCustomConnections(object frameOrFrameConfig)
        {
            List<CustomConnectionBaseBase> result = new List<CustomConnectionBaseBase>();
            List<CustomConnectionBaseBase> allCustomConnections = GetCustomConnectionsFromObject(frameOrFrameConfig);
            foreach (var customConnection in allCustomConnections)
            {
                if (customConnection.LinkWithConfiguration)
                    result.Add(customConnection);
            }

            return result;
        }

        /// <summary>
        /// Returns the reflection helper's list of CustomConnectionBaseBase properties found on the
        /// object as is, with no filtering.
        /// </summary>
        public static List<CustomConnectionBaseBase> GetCustomConnectionsFromObject(object frameOrFrameConfig)
        {
            List<CustomConnectionBaseBase> customConnections = ReflectionUtilsWithExclude.FindPropertiesOfType<CustomConnectionBaseBase>(frameOrFrameConfig);

            return customConnections;
        }
    }
}
