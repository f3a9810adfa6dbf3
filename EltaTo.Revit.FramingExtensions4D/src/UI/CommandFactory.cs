/*
 * Builds ribbon Command objects for command classes in one assembly, and converts or decorates
 * Revit ribbon buttons. Each command's internal name and class name are the type's full name. Its
 * caption is looked up by the short type name, and its tooltip texts come from keys formed by
 * appending Tooltip and TooltipLong. Lookups go through the delegate given to the constructor, or
 * through Localization when that delegate is null.
 */
using System;
using EltaTo.Revit.MenuBuilder;
using Autodesk.Revit.UI;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.UI;

public class CommandFactory
{
    private readonly string _assemblyPath;
    private Func<string, string> _getLocalizedString = null;

    public CommandFactory(string assemblyPath, Func<string, string> getLocalizedString)
    {
        _assemblyPath = assemblyPath;
        _getLocalizedString = getLocalizedString;
    }

    /// <summary>
    /// The caption is the prefix followed by the translated short name. For example, type
    /// X.OpenTruss with prefix "4D " gives "4D " plus lookup("OpenTruss"), and its tooltips use the
    /// keys "OpenTrussTooltip" and "OpenTrussTooltipLong".
    /// </summary>
    public Command CreateCommand(Type commandClassType, string namePreffix = "")
    {
        var command = CreateCommandInner(commandClassType, namePreffix + GetLocalizedString(commandClassType.Name));
        SetTooltipData(command, commandClassType.Name);

        return command;
    }

    public Command CreateCommand(System.Type commandClassType, System.Drawing.Bitmap largeImage)
    {
        var command = CreateCommand(commandClassType.FullName, GetLocalizedString(commandClassType.Name), _assemblyPath, commandClassType.FullName, largeImage);
        SetTooltipData(command, commandClassType.Name);
        return command;
    }

   /// <summary>
   /// Uses the caller's caption as given, while tooltips are still looked up by the type name.
   /// </summary>
   public  Command CreateCommand(System.Type commandClassType, System.Drawing.Bitmap largeImage, string caption)
    {
        var command = CreateCommand(commandClassType.FullName, caption, _assemblyPath, commandClassType.FullName, largeImage);
        SetTooltipData(command, commandClassType.Name);
        return command;
    }

    public Command CreateCommandInner(System.Type commandClassType, string caption)
    {
        return CreateCommand(commandClassType.FullName, caption, _assemblyPath, commandClassType.FullName);
    }


    private Command CreateCommand(string name, string text, string assemblyPath, string className)
    {
        return new Command(name, text, assemblyPath, className);
    }

    private Command CreateCommand(string name, string text, string assemblyPath, string className, System.Drawing.Bitmap largeImage)
    {
        return new Command(name, text, assemblyPath, className, largeImage);
    }

    /// <summary>
    /// A tooltip or long description is set only when its text is non-blank and does not begin with
    /// "$"; otherwise the command keeps its current value.
    /// </summary>
    private void SetTooltipData(Command command, string commandResourceKey)
    {
        var tooltip = GetLocalizedString(commandResourceKey + "Tooltip");
        var description = GetLocalizedString(commandResourceKey + "TooltipLong");

        if (!string.IsNullOrWhiteSpace(tooltip) && tooltip.StartsWith("$") is false)
            command.ToolTip = tooltip;
        if (!string.IsNullOrWhiteSpace(description) && description.StartsWith("$") is false)
            command.LongDescription = description;
    }

    private string GetLocalizedString(string key)
    {
        if (_getLocalizedString != null)
            return _getLocalizedString(key);
        return Localization.GetString(key);
    }


    /// <summary>
    /// Builds PushButtonData from a command whose button was already created, copying its text,
    /// tooltip, images and long description. The original button is then hidden and its contextual
    /// help is copied over. If hiding the button or reading its help throws, the data is still
    /// returned, without help if that step did not finish.
    /// </summary>
    public static PushButtonData GetDataFromCreatedMenuItem(Command menuItemInsertElements)
    {
        var pushButtonData = new PushButtonData(menuItemInsertElements.Name, menuItemInsertElements.Text, menuItemInsertElements.AssemblyPath, menuItemInsertElements.ClassName)
        {
            ToolTip = menuItemInsertElements.ToolTip,

            Image = menuItemInsertElements.CreatedButton.Image,
            LargeImage = menuItemInsertElements.CreatedButton.LargeImage,
            ToolTipImage = menuItemInsertElements.CreatedButton.ToolTipImage,
            LongDescription = menuItemInsertElements.CreatedButton.LongDescription                    
        };
        try
        {
            menuItemInsertElements.CreatedButton.Visible = false;
            pushButtonData.SetContextualHelp(menuItemInsertElements.CreatedButton.GetContextualHelp());
        }
        catch { }
        return pushButtonData;
    }

    /// <summary>
    /// Applies one contextual help to the pulldown and to each of its items. An exception stops the
    /// loop and leaves the later items without it.
    /// </summary>
    public static void SetContextualHelp(PulldownButton pdb, ContextualHelp helpInvoke)
    {
        try
        {
            pdb.SetContextualHelp(helpInvoke);
            foreach (var button in pdb.GetItems())
            {
                button.SetContextualHelp(helpInvoke);
            }
        }
        catch
        {             
        }
    }

    /// <summary>
    /// Same as the pulldown overload, acting on the created button behind mainButton.
    /// </summary>
    public static void SetContextualHelp(DropDownButton mainButton, ContextualHelp helpInvoke)
    {
        try
        {
            mainButton.CreatedButton.SetContextualHelp(helpInvoke);
            foreach (var button in mainButton.CreatedButton.GetItems())
            {
                button.SetContextualHelp(helpInvoke);
            }
        }
        catch 
        {
        }
    }
}
