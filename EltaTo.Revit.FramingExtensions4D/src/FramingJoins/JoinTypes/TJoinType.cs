namespace EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes
{
    /// <summary>
    /// The layout of the studs where another wall meets a frame in a T. After the leading T each
    /// name is the setup code that JoinConfigurationBase parses (count, axis, placement letters);
    /// "Metal" marks the steel form and _CustomJoin a T laid out by a custom join.
    /// </summary>
    public enum TJoinType
    {
        T0Y0X0Z,
        T0Y0X0ZMetal,
        T0Y1XSA,
        T1YC0X0Z,
        T1YEL1XSA,
        T1YER1XSA,
        T1YELC1XSA0ZMetal,
        T1YERC1XSA0ZMetal,
        T2YAT1XSA,
        T2YE0X0Y0Z,
        T2YE0X0Y0ZMetal,
        T2YE1XSA,
        T2YE1XSAMetal,
        T2YEC0X0Y0ZMetal,
        T2YELR1XSA,
        T2YP0X1ZB,
        T2YS0X0Z0Metal,
        T2YSD1XSA,
        T2YSD1XSAB,
        T2YSDB0XSAMetal,
        T2YSDB1XSAMetal,
        _CustomJoin
    }
}
