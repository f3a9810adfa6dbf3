/*
 * Keeps a static registry with at most one window per key, plus a global Active flag that other
 * managers set and clear. Show returns the registered window when it can be reactivated. Otherwise
 * it closes that window, clears its entry, and registers the window passed in. Each registered
 * window removes its own entry when it closes, so the next Show starts fresh.
 */
using System.Collections.Generic;
using System.Windows;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig
{
    public class ModlessCommandState
    {
        public static Dictionary<string, Window> SingletonInstance = new();
        public static bool Active;

        public static bool ActivateExistingWindow(string guid)
        {
            // Needs guid to be registered with a non-null window, because the indexer throws for a
            // missing key. It restores a minimised window and returns the result of Activate.
            SingletonInstance[guid].WindowState = WindowState.Normal;
            return SingletonInstance[guid].Activate();
        }

        /// <summary>
        /// When reactivation works, the registered window is returned and the window passed in goes
        /// unused. For example, a second Show while window A is open returns A with
        /// windowWasAlreadyOpened set to true.
        /// </summary>
        public static Window Show(Window window, string guid, out bool windowWasAlreadyOpened)
        {
            windowWasAlreadyOpened = false;
            if (SingletonInstance.ContainsKey(guid))
            {
                if (!ActivateExistingWindow(guid))
                    try
                    {
                        SingletonInstance[guid]?.Close();
                    }
                    catch
                    {
                    }
                    finally
                    {
                        // Setting the entry to null makes the check below register the new window.
                        // If Close already removed the key through the Closed handler, this
                        // assignment adds the key back for the moment.
                        SingletonInstance[guid] = null;
                    }
                else
                {
                    windowWasAlreadyOpened = true;
                    return SingletonInstance[guid];
                }
            }

            if (!SingletonInstance.ContainsKey(guid) || SingletonInstance[guid] == null)
            {
                SingletonInstance[guid] = window;
                // Removing the entry on close frees the key, so a later Show registers a new
                // window instead of trying to activate a closed one.
                SingletonInstance[guid].Closed += (s, e) =>
                {
                    if (SingletonInstance != null)
                        if (SingletonInstance.ContainsKey(guid))
                            SingletonInstance.Remove(guid);
                };
            }

            return window;
        }
    }
}
