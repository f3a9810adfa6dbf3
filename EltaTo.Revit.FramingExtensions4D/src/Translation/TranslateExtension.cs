/*
 * XAML markup extension that turns a translation key into a binding on the Value of a new
 * TranslationData. Because it is a binding, the displayed text is read again whenever the language
 * changes instead of being fixed at load.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Translation;

public class TranslateExtension : MarkupExtension
{
    string _key;

    public TranslateExtension(string key)
    {
        _key = key;
    }

    [ConstructorArgument("key")]
    public string Key
    {
        get { return _key; }
        set { _key = value; }
    }

    public override object ProvideValue(System.IServiceProvider serviceProvider)
    {
        return new Binding("Value")
        {
            Source = new TranslationData(_key)
        }.ProvideValue(serviceProvider);
    }
}
