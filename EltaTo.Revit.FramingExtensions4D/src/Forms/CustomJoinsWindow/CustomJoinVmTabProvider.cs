/*
 * Defines the Custom Joins tab's tag, captions, and base image path and name, then calls
 * SetDefaultImages once those are set.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;

namespace EltaTo.Revit.FramingExtensions4D.Forms.CustomJoinsWindow;

public class CustomJoinVmTabProvider : MouseMoveChangeImageTabBase
{
	public CustomJoinVmTabProvider()
	{
		base.TAG = "CustomJoinTab";
		base.DisplayName = "Custom Joins";
		base.GroupBoxDisplayName = "Custom Joins";
		base.BaseImagePath = "..\\Resources\\Images\\Tabs\\CNC\\";
		base.BaseImageName = "CNC_Nailing_Tab1";
		SetDefaultImages();
	}
}
