/*
 * Chooses the stud calculator for a frame, checking in a fixed order. Nohara settings wrap
 * whatever standard calculator is chosen. Next comes alignment with a main frame, when it is
 * needed and a main frame is found, then alignment between openings. After that the frame's
 * StudSpacingType picks a centered variant. Anything else falls back to BySpacingStudCalculator.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Allign;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.Center;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;

public static class StudsCalculatorFactory
{
    public static IStudsCalculator Create(WallFramingManager frameManager, FrameBoxes
        frameBoxes = null)
    {
        // The Nohara calculator is given the standard calculator together with frameBoxes, which
        // may be null.
        if (NoharaStudsCalculator.IsSettingsActive(frameManager.Frame))
            return new NoharaStudsCalculator(
                frameManager, CreateStandard(frameManager), frameBoxes);

        return CreateStandard(frameManager);
    }

    private static IStudsCalculator CreateStandard(WallFramingManager frameManager)
    {
        if (FrameAllignUtils.IsAlignWithMainFramePhysicalElementsNeeded(frameManager.Frame))
        {
            var mainFrame = TotalFrameUtils.GetMainFrameForAlignWithMainFrame(
                frameManager.FrameHost, frameManager.Frame);
            // When no main frame is found, selection continues with the checks below instead of
            // failing.
            if (mainFrame != null)
                return new
                    AlignWithOtherFrameStudsCalculator(frameManager, mainFrame);
        }

        if (StudsBetweenOpeningOptions.IsAlignByOpenings(frameManager?.Frame))
            return
                new
                    BetweenOpeningsStudsCalculator(
                        frameManager);

        var spacingType =
            frameManager.Frame.CommonWallFrameInfo.StudSpacingType;
        // Each spacing type below maps to one calculator; SpacingInCenter gets a
        // StudInCenterCalculator subclass with a shifted center.
        if (spacingType == DataClasses.DefaultConfig.Config.SpacingType.ElementInCenter)
            return new
                StudInCenterCalculator(frameManager);

        if (spacingType == DataClasses.DefaultConfig.Config.SpacingType.SpacingInCenter)
            return
                new
                    SpacingInCenterCalculator(frameManager);

        if (spacingType == DataClasses.DefaultConfig.Config.SpacingType.LastCentered)
            return new
                LastCenteredCalculator(frameManager);

        if (spacingType == DataClasses.DefaultConfig.Config.SpacingType.FirstCentered)
            return new
                FirstCenteredCalculator(frameManager);

        // Used for every other spacing type.
        return new BySpacingStudCalculator(frameManager);
    }
}
