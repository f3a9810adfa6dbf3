/*
 * XAML markup extension that looks up the text for a localization key when the markup is loaded
 * and wraps it in an optional prefix and postfix.
 */
using System.Windows.Markup;
using Ac.Mui;

namespace EltaTo.CommonControls.UI.Converters {
  public class MuiTranslateExtension : MarkupExtension {
    private string _key;
    private string? _defaultValue;
    /// <summary>
    /// Both default to empty, so an unset prefix or postfix adds nothing; for example, a prefix "("
    /// and a postfix ")" around "Save" give "(Save)".
    /// </summary>
    private string? _postfix = "";
    private string? _prefix = "";

    /// <summary>
    /// The parameterless constructor lets XAML set Key and the other values as properties.
    /// </summary>
    public MuiTranslateExtension() {
    }

    public MuiTranslateExtension(string key, string? defaultValue) {
      _key = key;
      _defaultValue = defaultValue;
    }

    [ConstructorArgument("key")]
    public string Key {
      get { return _key; }
      set { _key = value; }
    }

    [ConstructorArgument("defaultValue")]
    public string? DefaultValue {
      get { return _defaultValue; }
      set { _defaultValue = value; }
    }

    [ConstructorArgument("postfix")]
    public string? Postfix {
      get { return _postfix; }
      set { _postfix = value; }
    }

    [ConstructorArgument("prefix")]
    public string? Prefix {
      get { return _prefix; }
      set { _prefix = value; }
    }

    public override object ProvideValue(System.IServiceProvider serviceProvider) {
      // With a default value the two-argument lookup is used; otherwise the key-only lookup is
      // used.
      if (_defaultValue != null) {
        return _prefix + (Localization.GetString(_key, _defaultValue)) + _postfix;
      }

      return _prefix + (Localization.GetString(_key)) + _postfix;
    }
  }
}
