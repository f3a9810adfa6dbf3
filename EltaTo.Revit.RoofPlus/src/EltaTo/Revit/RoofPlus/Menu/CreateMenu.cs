/*
 * Builds this add-in's ribbon panel. The static constructor reads FramingType once into IsSteel
 * and IsSip. Create makes a MenuBuilder that calls back into GetLocalizedString,
 * GetLocalizedBitmap and GetEHelpLink, and CreateNewStyleMenu adds items and builds them into the
 * tab and panel from GetTabName and GetPanelName. IsSteel chooses the bitmap resources, and IsSip
 * changes which items appear and where.
 */
using Autodesk.Revit.UI;

using System;
using System.Drawing;
using EltaTo.Revit.MenuBuilder.Ribbon;
using EltaTo.Revit.Extentions.AppVerCheckUtils;
using EltaTo.Revit.RoofPlus.Commands;
using EltaTo.Revit.SmartTags;
using Autodesk.Revit.DB;
using System.Reflection;
using EltaTo.Revit.RoofPlus.Commands.Frame;
using Autodesk.Revit.ApplicationServices;
using EltaTo.Revit.RoofPlus.Properties;

namespace EltaTo.Revit.RoofPlus.Menu;

public class CreateMenu
{
  #region Constructor

  /// <summary>
  /// Runs once before the class is first used. FramingType is lowercased before comparing, so
  /// "Steel" sets IsSteel and "SIP" sets IsSip, and one value can set at most one flag. If the
  /// lookup or ToLower throws, both stay false.
  /// </summary>
  static CreateMenu()
  {
    IsSteel = false;
    IsSip= false;
    InitializedFromRevitStartUp = false;
    try
    {
      var FramingType = CurrentComponent.Component.Parameters.GetValue("FramingType").ToLower();
      IsSteel = FramingType == "steel";
      IsSip = FramingType == "sip";
    }
    catch
    {
      // ignored
    }
  }

  #endregion

  #region Properties

  public static bool IsSteel { get; }
  public static bool IsSip { get; }

  public static bool InitializedFromRevitStartUp = false;
  #endregion

  #region Methods

  static EltaTo.Revit.MenuBuilder.Ribbon.MenuBuilder? _menuBuilder;

    public static void Create(UIControlledApplication application)
    {
        // For the MEP product the method returns before any ribbon work, so no panel is created.
        if (application.ControlledApplication.Product == ProductType.MEP)
            return;

        // Any exception while building the menu is swallowed, so Create never throws to its
        // caller.
        try
        {
            _menuBuilder = new EltaTo.Revit.MenuBuilder.Ribbon.MenuBuilder(
                application,
                Assembly.GetExecutingAssembly().Location,
                GetLocalizedString,
                GetLocalizedBitmap,
                GetEHelpLink);

            CreateNewStyleMenu(GetTabName(), GetPanelName());
        }
        catch
        {
            // ignored
        }
    }

    public static string GetPanelName()
    {
        return CurrentComponent.Component.DisplayName;
    }

    public static string GetTabName()
    {
        // The package's RibbonTabName wins. The component's value is used only when the package
        // value is null, empty or whitespace, and it is returned as is even if it is blank too.
        var tabName = CurrentPackage.Package.Parameters.GetValue("RibbonTabName");
        if (string.IsNullOrWhiteSpace(tabName))
            tabName = CurrentComponent.Component.Parameters.GetValue("RibbonTabName");
        return tabName;
    }


    /// <summary>
    /// Needs _menuBuilder from Create. Items are added in call order: when IsSip is false,
    /// select-elements follows the modify group and the assembly item is added; when IsSip is true,
    /// select-elements moves down before the SIP assembly item, so it appears once either way.
    /// </summary>
    private static void CreateNewStyleMenu(string tabName, string panelName)
    {
	    var ribbon = new CreateRibbon(_menuBuilder);
	    var menu = new EltaTo.Revit.MenuBuilder.Ribbon.Menu(_menuBuilder);

	    _menuBuilder.AddMenuItem(ribbon.CreateFrameWallMenuItem());

		_menuBuilder.AddMenuItem(menu.CreateSeparator("FirstSeparator"));
		
		_menuBuilder.AddMenuItem(ribbon.CreateAddModifyElementsMenuItem());

		_menuBuilder.AddMenuItem(menu.CreateSeparator());
		_menuBuilder.AddMenuItem(ribbon.CreateModifyFrameEditElementsMenuItem());
		_menuBuilder.AddMenuItem(ribbon.CreateModifyOtherStackMenuItem());

		_menuBuilder.AddMenuItem(menu.CreateSeparator());
		if (!IsSip)
		{
			_menuBuilder.AddMenuItem(ribbon.CreateSelectElementsMenuItem());
			_menuBuilder.AddMenuItem(menu.CreateSeparator());
		}
		_menuBuilder.AddMenuItem(ribbon.CreateRafterConfigurationMenuItem());

		_menuBuilder.AddMenuItem(menu.CreateSeparator());

		_menuBuilder.AddMenuItem(ribbon.CreateSplitPartsMenuItem());

		_menuBuilder.AddMenuItem(menu.CreateSeparator());

		_menuBuilder.AddMenuItem(ribbon.CreateNumberingMenuItem());

		_menuBuilder.AddMenuItem(menu.CreateSeparator());

		if (IsSip)
		{
			_menuBuilder.AddMenuItem(ribbon.CreateSelectElementsMenuItem());
			_menuBuilder.AddMenuItem(menu.CreateSeparator());
			_menuBuilder.AddMenuItem(ribbon.CreateSipAssemblyMenuItem());
		}
		else
		{
			_menuBuilder.AddMenuItem(ribbon.CreateAssemblyMenuItem());
		}
		
		_menuBuilder.AddMenuItem(menu.CreateSeparator());

		_menuBuilder.AddMenuItem(ribbon.CreateConfigurationsStackMenuItem());

		_menuBuilder.AddMenuItem(ribbon.CreateInvisibleDimensionsMenuItem());

		_menuBuilder.BuildMenu(tabName, panelName);
    }
    
		///
		/// Check for Updates
		///
    static bool CheckUpdateAvailability()
    {
	    bool isUpdateRequired = false;
	    // Unless InitializedFromRevitStartUp is true, this returns false without calling the
	    // version check.
	    if (InitializedFromRevitStartUp)
	    {
		    string updateUrl = "";
		    var pName = "";
		    // If the AppShortName lookup throws, pName keeps its initial value and the check still
		    // runs.
		    try
		    {
			    pName = CurrentComponent.Component.Parameters.GetValue("AppShortName");
		    }
		    catch { }
		    isUpdateRequired = VersionCheck.IsUpdateRequiredForCurrentBuild(pName, ref updateUrl,
			    CurrentPackage.Package.Definition.Id, CurrentPackage.Package.VersionMinor,
			    CurrentPackage.Package.Definition.VersionMajor, CurrentPackage.Package.VersionBuild);
		    // updateUrl is filled through the ref argument and stored whether or not an update is
		    // required.
		    cUpdate.UpdateUrl = updateUrl;
		}

		return isUpdateRequired;
    }
		#endregion
		#region Implementation

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

    public static string GetLocalizedString(string key)
    {
	    return Ac.Mui.Localization.GetString(key);
    }

    public static Bitmap GetLocalizedBitmap(string key)
    {
	    return GetImageFromResource(key);
    }

    /// <summary>
    /// Get the helplink
    /// </summary>
    /// <returns>The link to the wiki page</returns>
    public static string GetEHelpLink()
    {
	    return cEHelp.GetHelpUrl();
    }

    private static Bitmap? GetImageFromResource(string name)
    {
	    object? o;
	    // Steel builds read from ResourcesMetal and all others from the default Resources; a
	    // missing name or an object that is not a Bitmap gives null.
	    if (IsSteel)
		    o = ResourcesMetal.ResourceManager.GetObject(name);
	    else
		    o = Properties.Resources.ResourceManager.GetObject(name);

	    if (o != null)
		    return o as Bitmap;
	    return null;

    }

    #endregion
    
}
