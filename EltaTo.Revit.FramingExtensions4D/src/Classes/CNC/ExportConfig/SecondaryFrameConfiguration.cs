/*
 * Describes one secondary framing configuration as a UI group: how secondary framing elements are
 * treated, a studs filter, a frame filter and framing nail settings. Each reference-typed property
 * repairs itself on read, so a null left by a setter or a deserializer is replaced with a default
 * rather than reaching callers. Only the element-type and nail-settings setters raise change
 * notifications; the filter setters raise none.
 */
using System;
using System.Xml.Serialization;
using EltaTo.Common.DTO;
using EltaTo.Revit.FramingExtensions4D.Configs;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using EltaTo.Revit.UnitUtilities;
namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

public class SecondaryFrameConfiguration: UiGroupCaption
{
    
    #region Properties
	private string _guid = null;
	/// <summary>
	/// The identifier is generated on first read when empty or whitespace and then kept, so an
	/// instance keeps returning the same value until it is set again.
	/// </summary>
	public string Guid
	{
		get {
			if (string.IsNullOrWhiteSpace(_guid))
			{
				_guid = System.Guid.NewGuid().ToString();
			}
			return _guid;
		}
		set => _guid = value;
	}
	
	private SecondaryFramingElementsType _secondaryFrameElementsAs;
	public SecondaryFramingElementsType SecondaryFrameElementsAs
	{
		get => _secondaryFrameElementsAs;
		set 
		{
			_secondaryFrameElementsAs = value;
			OnPropertyChanged(nameof(SecondaryFrameElementsAs));
		}
	}

	public MembersFilter StudsFilter 
    {
		// A null filter is replaced with a new MembersFilter on read, so callers never receive
		// null.
		get  => _studsFilter ??= new MembersFilter();
		set => _studsFilter = value;
	}

	private MembersFilter _studsFilter = new MembersFilter();

	public MembersFilter FrameFilter 
    {
		get => _frameFilter ??= new MembersFilter();
		set => _frameFilter = value;
	}
	private MembersFilter _frameFilter = new MembersFilter();
	
	/// <summary>
	/// Default nail spacing is 100 mm converted to API units. If the field was set to null, the
	/// getter rebuilds it with the same spacing.
	/// </summary>
	private NailingSettingInline _framingNailSettings = NailingSettingInline.InitNew(UnitsToApiConversionExtensionMethods.DUT_MILLIMETERS_ToApi(100));
	public NailingSettingInline FramingNailSettings
	{
		get {
			if ( _framingNailSettings == null )
			{
				_framingNailSettings = NailingSettingInline.InitNew();
				_framingNailSettings.NailingSpacing = UnitsToApiConversionExtensionMethods.DUT_MILLIMETERS_ToApi(100);
			}
			return _framingNailSettings;
		}
		set 
		{
			_framingNailSettings = value;
			OnPropertyChanged(nameof(FramingNailSettings));
		} 
	}
	
	#endregion
    
	public static SecondaryFrameConfiguration InitNew()
	{
		return new SecondaryFrameConfiguration();
	}
}
