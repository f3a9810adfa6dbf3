/*
 * Bindable holder for one translation key. Value asks TranslationManager for the current text, and
 * a LanguageChanged notification that arrives through the weak event manager raises
 * PropertyChanged for Value so that bindings fetch it again.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace EltaTo.Revit.FramingExtensions4D.Translation;

public class TranslationData : IWeakEventListener, INotifyPropertyChanged
{
    string _key;
    public TranslationData(string key)
    {
        this._key = key;
        LanguageChangedEventManager.AddListener(TranslationManager.Instance, this);
    }
    /// <summary>
    /// Runs when the object is collected, which the weak subscription permits, and unregisters it
    /// from the manager.
    /// </summary>
    ~TranslationData()
    {
        LanguageChangedEventManager.RemoveListener(TranslationManager.Instance, this);
    }
    public object Value
    {
        get { return TranslationManager.Instance.Translate(_key); }
    }
    public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
    {
        if (managerType == typeof(LanguageChangedEventManager))
        {
            OnLanguageChanged(sender, e);
            return true;
        }
        return false;
    }
    void OnLanguageChanged(object sender, EventArgs e)
    {
        if (PropertyChanged != null)
            PropertyChanged(this, new PropertyChangedEventArgs("Value"));
    }
    public event PropertyChangedEventHandler PropertyChanged;
}
