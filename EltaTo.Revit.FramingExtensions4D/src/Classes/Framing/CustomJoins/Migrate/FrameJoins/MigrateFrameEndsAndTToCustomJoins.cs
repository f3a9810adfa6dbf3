/*
 * Converts a frame's two end segments, and in wall mode also its T joins, from obsolete join types
 * to custom joins. Each conversion builds a CustomConnection from the old type and then switches
 * the type to the custom marker. Each conversion catches its own exceptions, so one failing end or
 * join does not stop the others from being migrated.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using EltaTo.Revit.FramingExtensions4D.FramingJoins;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.FrameJoins;

public class MigrateFrameEndsAndTToCustomJoins
{
    public static bool EnableMigrate = true;

    public void Migrate(TotalFrame frame)
    {
        try
        {
            MigrateEnd(frame.GetLeftEndFrameSegment());
            MigrateEnd(frame.GetRightEndFrameSegment());

            if (GLOBAL_STATE.IsWall())
                if (frame?.TJoinsManger != null)
                    foreach (var tJoin in frame.TJoinsManger.TJoins)
                        MigrateT(tJoin);

            Migrate(frame.DefaultFrameInfo?.DefaultWallFrame);
        }
        catch
        {
        }
    }

    /// <summary>
    /// The custom connection is built from the old JoinType before JoinType is overwritten. Joins
    /// that are already custom are skipped, so running the migration again leaves them unchanged.
    /// </summary>
    private void MigrateT(TJoinInfo tJoin)
    {
        try
        {
            if (!TJoinTypeUtils.IsCustomJoin(tJoin.JoinType))
            {
                var tMigrate = new MigrateTJoinsToCustom();
                tJoin.ConnectionConfig.CustomConnection =
                    tMigrate.GetCustomFromObsoleteManual(tJoin.JoinType, tJoin.ConnectionConfig);
                tJoin.JoinType = TJoinType._CustomJoin;
            }
        }
        catch
        {
        }
    }

    private void MigrateEnd(EndFrameSegment end)
    {
        try
        {
            if (!FrameEndTypeUtils.IsCustomJoin(end.EndType))
            {
                var endMigrate = new MigrateFrameEndsToCustom();
                end.ConnectionConfig.CustomConnection =
                    endMigrate.GetCustomFromObsoleteManual(end.EndType, end.ConnectionConfig);
                // Both the segment's EndType and its config's ConnectionJoinType are set to the
                // custom marker.
                end.EndType = end.ConnectionConfig.ConnectionJoinType = FrameEndType._CustomJoin;
            }
        }
        catch
        {
        }
    }

    public void Migrate(FrameConfigurationInfo config)
    {
        Migrate(config?.DefaultWallFrame);
    }

    public void Migrate(DefaultWallFrameInfo configDefaultWallFrame)
    {
    }
}
