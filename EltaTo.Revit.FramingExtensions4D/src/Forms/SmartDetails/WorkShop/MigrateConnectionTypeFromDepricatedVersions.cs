/*
 * Upgrades stored smart details configurations in place so their connection settings use the
 * current connection types and directions. The public overloads narrow IEInfo or IHInfo wrappers
 * to configurations, configurations to rules, and rules to ConnTypeSettings, where the rewriting
 * happens. A null at any level is passed on and ignored. After a configuration's rules are
 * rewritten, the reverse-beam migrator and the UI category converter run on the same
 * configuration, and any exception in that sequence is swallowed.
 */
using System;
using Autodesk.Revit.DB;
using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters;


namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public class MigrateConnectionTypeFromDepricatedVersions
    {
        /// <summary>
        /// Each migrator instance owns its own reverse-beam migrator, which runs after the rule
        /// pass in Migrate(SmartDetailsConfiguration).
        /// </summary>
        private readonly Action<SmartDetailsConfiguration> _additionalMigrater =
            new ReverseBeamTopByProjectMigrator().Migrate;

        /// <summary>
        /// Private, so instances come only from GetMigrator, which returns a new one on each call.
        /// </summary>
        private MigrateConnectionTypeFromDepricatedVersions()
        {
        }

        public static MigrateConnectionTypeFromDepricatedVersions GetMigrator()
        {
            return new MigrateConnectionTypeFromDepricatedVersions();
        }

        public void Migrate(IEInfo configuration)
        {
            Migrate(configuration?.Rule);
        }

        public void Migrate(IHInfo configuration)
        {
            // Each returned configuration goes through the configuration overload separately,
            // inside its own try/catch, so one failing configuration does not stop the rest.
            configuration?.GetAllSmartDetailConfigurations().ForEach(Migrate);
        }


        public void Migrate(SmartDetailsConfiguration configuration)
        {
            // Any exception ends the sequence silently. A configuration can then be left partly
            // migrated, for example with its rules rewritten but its reverse-beam flags untouched.
            try
            {
                // Rules are rewritten first because the reverse-beam migrator checks IsLtJoins on
                // the connection type, which the LT step may have just set. With a null
                // configuration this pass is skipped, but the two calls after it still receive
                // null.
                configuration?.GetAllConfigRules().ForEach(rule =>
                    Migrate(rule, configuration.GetBuiltInCategoryOfConfiguration()));

                _additionalMigrater(configuration);
                PlacementSidesChangeLabelsForCategoriesConverter.SetConfigurationCategoryForUiPurposes(configuration);
            }
            catch
            {
                //ignored
            }
        }

        public void Migrate(SDRule rule, BuiltInCategory bicOfConfiguration)
        {
            Migrate(rule?.ConnTypeSettings, bicOfConfiguration);
        }

        public void Migrate(ConnTypeSettings connectionSettings, BuiltInCategory bicOfConfiguration)
        {
            // The checks below run in sequence on the same object. A later block sees what an
            // earlier one wrote, and a later ConnectionType assignment overrides an earlier one.
            if (connectionSettings != null)
            {
                if (connectionSettings.ConnectionDirection.IsAnyLTConnection())
                {
                    // For an LT direction the type comes from the configuration's category. When
                    // that category has no LT join mapping, the existing type is kept.
                    ConnectionType? ltJoinType = bicOfConfiguration.GetLtJoinFromCategory();
                    if (ltJoinType != null)
                    {
                        connectionSettings.ConnectionType = ltJoinType.Value;
                    }
                }

                // Own-hosted intersection directions are split into a connection type plus a plain
                // direction. For example, LeftAndRightByIntersectionPointBasedOwnHosted, if
                // accepted by this check, ends as type HorizontalOwnNestedConnections with
                // direction LeftAndRight.
                if (connectionSettings.ConnectionDirection.IsConnectedByIntersectionPointBasedOwnHostedHorizontal())
                {
                    connectionSettings.ConnectionType = ConnectionType.HorizontalOwnNestedConnections;
                    if (connectionSettings.ConnectionDirection ==
                        ConnectionDirection.LeftByIntersectionPointBasedOwnHosted)
                    {
                        connectionSettings.ConnectionDirection = ConnectionDirection.Left;
                    }

                    if (connectionSettings.ConnectionDirection ==
                        ConnectionDirection.RightByIntersectionPointBasedOwnHosted)
                    {
                        connectionSettings.ConnectionDirection = ConnectionDirection.Right;
                    }

                    if (connectionSettings.ConnectionDirection ==
                        ConnectionDirection.LeftAndRightByIntersectionPointBasedOwnHosted)
                    {
                        connectionSettings.ConnectionDirection = ConnectionDirection.LeftAndRight;
                    }
                }

                // Vertical own-hosted directions map to VerticalOwnNestedConnections with Bottom,
                // Top or TopAndBottom.
                if (connectionSettings.ConnectionDirection.IsConnectedByIntersectionPointBasedOwnHostedVertical())
                {
                    connectionSettings.ConnectionType = ConnectionType.VerticalOwnNestedConnections;
                    if (connectionSettings.ConnectionDirection ==
                        ConnectionDirection.BottomByIntersectionPointBasedOwnHosted)
                    {
                        connectionSettings.ConnectionDirection = ConnectionDirection.Bottom;
                    }

                    if (connectionSettings.ConnectionDirection ==
                        ConnectionDirection.TopByIntersectionPointBasedOwnHosted)
                    {
                        connectionSettings.ConnectionDirection = ConnectionDirection.Top;
                    }

                    if (connectionSettings.ConnectionDirection ==
                        ConnectionDirection.TopAndBottomByIntersectionPointBasedOwnHosted)
                    {
                        connectionSettings.ConnectionDirection = ConnectionDirection.TopAndBottom;
                    }
                }

                // Non-own-hosted intersection directions get the same split, giving
                // HorizontalConnections with Left, Right or LeftAndRight.
                if (connectionSettings.ConnectionDirection.IsConnectedByIntersectionPointBasedHorizontal())
                {
                    connectionSettings.ConnectionType = ConnectionType.HorizontalConnections;
                    if (connectionSettings.ConnectionDirection == ConnectionDirection.LeftByIntersectionPointBased)
                    {
                        connectionSettings.ConnectionDirection = ConnectionDirection.Left;
                    }

                    if (connectionSettings.ConnectionDirection == ConnectionDirection.RightByIntersectionPointBased)
                    {
                        connectionSettings.ConnectionDirection = ConnectionDirection.Right;
                    }

                    if (connectionSettings.ConnectionDirection ==
                        ConnectionDirection.LeftAndRightByIntersectionPointBased)
                    {
                        connectionSettings.ConnectionDirection = ConnectionDirection.LeftAndRight;
                    }
                }

                // This is the vertical counterpart: for example, TopByIntersectionPointBased
                // becomes VerticalConnections with direction Top.
                if (connectionSettings.ConnectionDirection.IsConnectedByIntersectionPointBasedVertical())
                {
                    connectionSettings.ConnectionType = ConnectionType.VerticalConnections;
                    if (connectionSettings.ConnectionDirection == ConnectionDirection.TopByIntersectionPointBased)
                    {
                        connectionSettings.ConnectionDirection = ConnectionDirection.Top;
                    }

                    if (connectionSettings.ConnectionDirection == ConnectionDirection.BottomByIntersectionPointBased)
                    {
                        connectionSettings.ConnectionDirection = ConnectionDirection.Bottom;
                    }

                    if (connectionSettings.ConnectionDirection ==
                        ConnectionDirection.TopAndBottomByIntersectionPointBased)
                    {
                        connectionSettings.ConnectionDirection = ConnectionDirection.TopAndBottom;
                    }
                }

                if (connectionSettings.ConnectionDirection == ConnectionDirection.Perimeter)
                {
                    connectionSettings.ConnectionType = ConnectionType.FloorPerimeter;
                }

                // An undefined target category resets the setting to top-and-bottom faces against
                // structural framing. Because this runs after the direction blocks, it replaces
                // any connection type they set.
                if (connectionSettings.ConnectToCategory == ConnectToCategory.Undefined)
                {
                    connectionSettings.ConnectionType = ConnectionType.TopAndBottomFaces;
                    connectionSettings.ConnectToCategory = ConnectToCategory.StructuralFraming;
                }

                // Only when the tool type passes IsMepHanges, an undefined search class is handed
                // to its combo box view model to choose a valid value.
                if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges()
                    && connectionSettings.SearchingRuleClass == SearchProjectModelClass.Undefined)
                {
                    connectionSettings.SearchingRuleClassComboBoxVm.MigrateWhenInvalid();
                }
            }
        }
    }
}
