/*
 * Lists the CNC export formats as enum members, each tagged with a Description attribute that
 * pairs a file extension with the name shown to users. No member sets an explicit value, so they
 * are numbered from zero in declaration order, and inserting or moving one renumbers every member
 * after it.
 */
using EltaTo.ElementUtils;

namespace EltaTo.ElementExtentions.StorageClasses.CNC.DataClasses;

/// <summary>
/// This is the type of CNC files that can be exported.
/// Order of the enum will be used for the order in the WPF.
/// </summary>
public enum CncType
{
    /// <summary>
    /// Metroll is value 0, the enum's default, so an unassigned CncType reads as Metroll rather
    /// than None.
    /// </summary>
    [Description(ExtensionString = ".mpm", DisplayString = "Howick Metroll")]
    Metroll,

    /// <summary>
    /// Several members share ".fr" (Howick, PinacleX5, HowickV2, Pinnacle), so a file extension
    /// alone cannot be mapped back to one CncType.
    /// </summary>
    [Description(ExtensionString = ".fr", DisplayString = "Howick")]
    Howick,

    [Description(ExtensionString = ".txt", DisplayString = "Simple Log")]
    SimpleLog,

	/// <summary>
	/// Shares both its extension and its display string with Metroll, so only the enum value tells
	/// the two apart.
	/// </summary>
	[Description(ExtensionString = ".mpm", DisplayString = "Howick Metroll")]
	HowickMetroll,

	[Description(ExtensionString = ".txt", DisplayString = "Howick Metroll Log")]
	HowickMetrollLog,

	[Description(ExtensionString = "", DisplayString = "None")]
	None,

	[Description(ExtensionString = ".fr", DisplayString = "PINNACLE X5")]
	PinacleX5,

	[Description(ExtensionString = ".nc1", DisplayString = "Hundegger SC1")]
	HundeggerSC1,

	[Description(ExtensionString = ".bvx", DisplayString = "Hundegger BVX21")]
	HundeggerBvx21,

	[Description(ExtensionString = ".txt", DisplayString = "Randek Cut Saw SPL728")]
	RandekCutSawSPL728,

	[Description(ExtensionString = ".bvx", DisplayString = "BTLx")]
	BTLX,

	[Description(ExtensionString = ".txt", DisplayString = "WUP")]
	WUP,

	[Description(ExtensionString = ".mpr", DisplayString = "CDT4")]
	CDT4,

	[Description(ExtensionString = ".btl", DisplayString = "BTL")]
	BTL,

	/// <summary>
	/// BTL and BtlCltPanels both use ".btl" and differ only in display text.
	/// </summary>
	[Description(ExtensionString = ".btl", DisplayString = "BTL CLT Panel")]
	BtlCltPanels,

	[Description(ExtensionString = ".txt", DisplayString = "MetCon")]
	MetCon,

	[Description(ExtensionString = ".xml", DisplayString = "ScotSim")]
	ScotSim,

	[Description(ExtensionString = ".fr", DisplayString = "Howick V2")]
	HowickV2,

	[Description(ExtensionString = ".", DisplayString = "Royal AMS xl206")]
	RoyalAMS_XL206,

	[Description(ExtensionString = ".", DisplayString = "Bvx For CLT")]
	BvxCltPanels,

	[Description(ExtensionString = ".fr", DisplayString = "PINNACLE")]
	Pinnacle,

	[Description(ExtensionString = ".ppx", DisplayString = "Easy-Frame EstiFrame")]
	EasyFrameEstiFrame,

    [Description(ExtensionString = "", DisplayString = "Spida_Cnc_Machine")]
    SpidaCncMachine,

    [Description(ExtensionString = ".ms4", DisplayString = "KNUDSON T1420")]
    KnudsonKfsT1420,

    [Description(ExtensionString = ".inp", DisplayString = "MiTek EHX IN4 Hornet Saw")]
    MiTekEhxIN4HornetSaw,

    /// <summary>
    /// Arkitech and EasyFrameEzx likewise share ".cnf".
    /// </summary>
    [Description(ExtensionString = ".cnf", DisplayString = "Arkitech")]
    Arkitech,

    [Description(ExtensionString = ".cnf", DisplayString = "Easy-Frame EZX")]
    EasyFrameEzx,
    [Description(ExtensionString = "", DisplayString = "Side and Trim")]
    SideAndTrim,

}
