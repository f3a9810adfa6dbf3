/*
 * Code-behind for a settings window. It binds to the dynamic-update settings object, fills four
 * disclaimer text blocks with localized paragraphs in which key terms are bolded, and saves the
 * settings when OK is pressed.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using EltaTo.Wpf.Preload;
using Ac.Mui;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;
using EltaTo.Wpf.Extensions.ObservableCollections;
using System.Windows.Controls.Primitives;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies;

/// <summary>
/// Interaction logic for SmartAssembliesSettings.xaml
/// </summary>
public partial class SmartAssembliesSettings : Window
{
    


    /// <summary>
    /// Obtained once when the window is created; it serves both as the binding source and as the
    /// object saved on OK.
    /// </summary>
    private readonly AssembliesDynamicUpateSettings _settings = AssembliesDynamicUpateSettings.Get();

    public SmartAssembliesSettings()
    {
        Preloader.Load();
        InitializeComponent();
        // The disclaimer text must load after InitializeComponent, because the named paragraph
        // elements exist only once the XAML is built.
        LoadDisclaimerParagraphs();
        DataContext = _settings;
    }

   

   

   

    void ButtonOk_OnClick(object sender, RoutedEventArgs e)
    {
        // Saves the settings before closing; this is the only persist call in the window.
        _settings.Pesisit();
        Close();
    }

    void LoadDisclaimerParagraphs()
    {
        // Each localized template receives localized terms wrapped in <b> markers. GetInlinesList
        // turns the result into inlines appended to the matching text block, and paragraph 5 fills
        // two placeholders.
        var paragraph =
            string.Format(Localization.GetString("labelDynamicUpdateParagraph1"),
                "<b>" + Localization.GetString("discalmerDynamicSmartAssembliesUpdate") + "</b>");
        dynamicUpdateParagraph1.Inlines.AddRange(paragraph.GetInlinesList());

        paragraph =
            string.Format(Localization.GetString("labelDynamicUpdateParagraph3"),
                "<b>" + Localization.GetString("labelSmartAssemblies") + "</b>");
        dynamicUpdateParagraph3.Inlines.AddRange(paragraph.GetInlinesList());

        paragraph =
            string.Format(Localization.GetString("labelDynamicUpdateParagraph4"),
                "<b>" + Localization.GetString("discalmerDynamicSmartAssembliesUpdate") + "</b>");
        dynamicUpdateParagraph4.Inlines.AddRange(paragraph.GetInlinesList());

        paragraph =
            string.Format(Localization.GetString("labelDynamicUpdateParagraph5"),
                "<b>" + Localization.GetString("discalmerDynamicSmartAssembliesUpdate") + "</b>",
                "<b>" + Localization.GetString("labelSmartAssemblies") + "</b>");
        dynamicUpdateParagraph5.Inlines.AddRange(paragraph.GetInlinesList());
    }

}
