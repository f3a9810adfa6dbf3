/*
 * Entry points that move a whole frame, a single opening or an opening configuration from obsolete
 * header, top support and sill types to custom joins. Headers go through MigrateHeaderToCustom and
 * sills through MigrateSillToCustom, each in its own try block, so one failure does not stop the
 * others. A shared static flag can turn every entry point into a no-op.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.Opening
{
    public class MigrateOldOpeningHeadersSillsToCustomJoins
    {
        /// <summary>
        /// Static and shared by all callers; each Migrate overload checks it first and returns at
        /// once when it is false.
        /// </summary>
        public static bool EnableMigrate = true;
        public static void Migrate(TotalFrame frame)
        {
            if (EnableMigrate == false)
            {
                return;
            }

            try
            {
                // The per-opening Migrate catches its own exceptions, so one failing opening does
                // not stop the loop.
                foreach (var frameOpeningsFrameOpening in frame.FrameOpenings)
                {
                    Migrate(frameOpeningsFrameOpening);
                }
            }
            catch
            {
            }

        }
        public static void Migrate(FrameOpening fOpening)
        {
            if (EnableMigrate == false)
            {
                return;
            }
            try
            {
                new MigrateHeaderToCustom().Migrate(fOpening);
            }
            catch
            {
            }           
            try
            {
                new MigrateSillToCustom().Migrate(fOpening);
            }
            catch
            {
            }
        }
        public static void  Migrate(FrameInfoOpeningConfig openingConfig)
        {
            if (EnableMigrate == false)
            {
                return;
            }
            try
            {
                if (openingConfig.HeaderType.IsCustomHeader() == false)
                {
                    var migrateHeaderToCustom = new MigrateHeaderToCustom(openingConfig.HeaderTypes);
                    // Only the Definition is copied into the existing custom header object, so
                    // that object must already exist and keeps its other members.
                    openingConfig.CustommHeaderType.Definition =
                        migrateHeaderToCustom.GetCustomFromObsoleteManual(openingConfig.HeaderType).Definition;

                    openingConfig.HeaderType = OpeningHeaderType.CustomHeaderType;
                }
            }
            catch
            {
            }

            try
            {
                if (openingConfig.TopSupportHeaderType.IsCustomHeader() == false)
                {
                    var migrateHeaderToCustom = new MigrateHeaderToCustom(openingConfig.TopSupportHeaderTypes);
                    openingConfig.CustommTopSupportHeaderType.Definition =
                        migrateHeaderToCustom.GetCustomFromObsoleteManual(openingConfig.TopSupportHeaderType).Definition;

                    openingConfig.TopSupportHeaderType = OpeningHeaderType.CustomHeaderType;
                }
            }
            catch
            {
            }

            try
            {
                // Sills are checked with IsCustomSill and converted by MigrateSillToCustom, using
                // the sill layered types of the configuration.
                if (openingConfig.SillType.IsCustomSill() == false)
                {
                    var migrateSillToCustom = new MigrateSillToCustom(openingConfig.SillLayeredTypes);

                    openingConfig.CustomSillType.Definition =
                        migrateSillToCustom.GetCustomFromObsoleteManual(openingConfig.SillType).Definition;

                    openingConfig.SillType = OpeningSillType.CustomSillType;
                }
            }
            catch
            {
            }
        }


    }
}
