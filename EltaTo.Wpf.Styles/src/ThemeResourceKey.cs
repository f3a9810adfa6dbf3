namespace EltaTo.Wpf.Styles
{
    /// <summary>
    /// Names of the resources a theme provides; Theme.GetResource looks them up.
    /// </summary>
    public enum ThemeResourceKey
    {
        BackgroundBlack1,
        HeaderColorEmpty,
        HeaderColorReady,
        HeaderColorSet,
        HeaderColorNewItem,
        ListBoxBackground,
        ListBoxBackgroundValid,
        ListBoxBackgroundInValid,
        WarningDisabled,
        ThemeMargin,
        ThicknessParentMargins,
        MainWindow_YesButtonMargin
    }
}
