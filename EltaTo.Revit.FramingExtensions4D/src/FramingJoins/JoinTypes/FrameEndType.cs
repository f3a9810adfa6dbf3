namespace EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes
{
    /// <summary>
    /// The layout of the studs at a frame end. Each name is the setup code that
    /// JoinConfigurationBase parses: a count, an axis (Y along the frame, X across it, Z up) and
    /// the placement letters (S sided, D distance, E external, C center, A across, ...); "Metal"
    /// marks the steel form of a timber layout and _CustomJoin an end laid out by a custom join.
    /// </summary>
    public enum FrameEndType
    {
        _0Y0X,
        _0Y0X0Z,
        _0Y0XMetal,
        _1Y0X,
        _1Y0XMetal,
        _1Y0XV,
        _1YSD0X,
        _1Y1XA,
        _1Y1XA1Y,
        _1Y1XAMetal,
        _1Y1XAHECMetal,
        _1Y1XEA,
        _1Y1XR,
        _1Y1YB1Y0X,
        _1Y1YEMetal,
        _1Y1YECMetal,
        _1Y2XS,
        _1Y2XSMetal,
        _2Y0X,
        _2Y1XA,
        _2YS0YMetal,
        _2YS1YEMetal,
        _2YSD0X,
        _2YSD0XMetal,
        _2YSD0XSpecial,
        _2YSDD0XSpecial,
        _2YSDDD0XSpecial,
        _2YSD1XEA,
        _3YSD0X,
        _3YSDD0X,
        _4YSDD0X,
        _CustomJoin
    }
}
