/*
 * Weak event manager that forwards a TranslationManager's LanguageChanged event to
 * IWeakEventListener objects without the source holding strong references to them. Listeners are
 * added and removed through the static methods, which use the single registered manager. WPF hooks
 * the real event through StartListening, unhooks it through StopListening, and OnLanguageChanged
 * passes each raised event to DeliverEvent.
 */
using System;
using System.Windows;

namespace EltaTo.Revit.FramingExtensions4D.Translation;

public class LanguageChangedEventManager : WeakEventManager
{
    public static void AddListener(TranslationManager source, IWeakEventListener listener)
    {
        CurrentManager.ProtectedAddListener(source, listener);
    }
    public static void RemoveListener(TranslationManager source, IWeakEventListener listener)
    {
        CurrentManager.ProtectedRemoveListener(source, listener);
    }
    void OnLanguageChanged(object sender, EventArgs e)
    {
        DeliverEvent(sender, e);
    }
    /// <summary>
    /// The WeakEventManager base calls this when a source gets its first listener; the cast accepts
    /// only TranslationManager sources.
    /// </summary>
    protected override void StartListening(object source)
    {
        ((TranslationManager)source).LanguageChanged += new EventHandler(OnLanguageChanged);
    }
    protected override void StopListening(object source)
    {
        ((TranslationManager)source).LanguageChanged -= new EventHandler(OnLanguageChanged);
    }
    static LanguageChangedEventManager CurrentManager
    {
        get
        {
            Type managerType = typeof(LanguageChangedEventManager);
            // Reuses the manager already registered for this type and creates and registers one on
            // first access, so all callers share one instance.
            LanguageChangedEventManager manager = (LanguageChangedEventManager)GetCurrentManager(managerType);
            if (manager == null)
            {
                manager = new LanguageChangedEventManager();
                SetCurrentManager(managerType, manager);
            }
            return manager;
        }
    }
}
