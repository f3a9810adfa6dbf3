// Stand-in for the maker's platform library Ac.Mui: Localization, which looks up the calling part's
// own strings (its *MuiResource .resx, embedded in the part's assembly) in the current language.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Ac.Mui
{
    public static class Localization
    {
        private const string MuiResourceSuffix = "MuiResource.resources";

        private static readonly ConcurrentDictionary<Assembly, ResourceManager[]> Managers = new();

        /// <summary>Two-letter code of the language the strings are looked up in.</summary>
        public static string Language { get; set; } = "en";

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string key)
            => GetString(Assembly.GetCallingAssembly(), key, null, null, false, false);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string key, string defaultValue)
            => GetString(Assembly.GetCallingAssembly(), key, defaultValue, null, false, false);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string key, params object[] args)
            => GetString(Assembly.GetCallingAssembly(), key, null, args, false, false);

        public static string GetString(Assembly assembly, string key, string defaultValue)
            => GetString(assembly, key, defaultValue, null, false, false);

        /// <summary>
        /// Looks the key up in the assembly's MUI resources in <see cref="Language"/>; falls back to the
        /// default text, then to the key itself. With arguments the text is formatted with them.
        /// The two flags of the original signature are accepted and have no effect here.
        /// </summary>
        public static string GetString(Assembly assembly, string key, string defaultValue, object[] args, bool markMissing, bool logMissing)
        {
            string text = Lookup(assembly, key);
            if (text == null)
            {
                text = string.IsNullOrEmpty(defaultValue) ? key : defaultValue;
            }
            if (args != null && args.Length > 0 && text != null)
            {
                try
                {
                    text = string.Format(text, args);
                }
                catch (FormatException)
                {
                }
            }
            return text;
        }

        /// <summary>
        /// Sets the captions of the container's controls (and grid columns) from the resources of the
        /// container's assembly, under the key "&lt;ContainerType&gt;_&lt;ControlName&gt;"; a missing key
        /// leaves the caption as it is.
        /// </summary>
        public static void SetControlsText(Control container)
        {
            if (container == null)
            {
                return;
            }
            Assembly assembly = container.GetType().Assembly;
            string prefix = container.GetType().Name + "_";
            SetText(assembly, prefix, container.Controls);
        }

        private static void SetText(Assembly assembly, string prefix, Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                string text = Lookup(assembly, prefix + Capitalize(control.Name));
                if (text != null)
                {
                    control.Text = text;
                }
                if (control is DataGridView grid)
                {
                    foreach (DataGridViewColumn column in grid.Columns)
                    {
                        string header = Lookup(assembly, prefix + Capitalize(column.Name));
                        if (header != null)
                        {
                            column.HeaderText = header;
                        }
                    }
                }
                SetText(assembly, prefix, control.Controls);
            }
        }

        private static string Capitalize(string name)
            => string.IsNullOrEmpty(name) ? name : char.ToUpperInvariant(name[0]) + name.Substring(1);

        private static string Lookup(Assembly assembly, string key)
        {
            if (assembly == null || string.IsNullOrEmpty(key))
            {
                return null;
            }
            CultureInfo culture;
            try
            {
                culture = string.IsNullOrEmpty(Language) ? CultureInfo.InvariantCulture : new CultureInfo(Language);
            }
            catch (CultureNotFoundException)
            {
                culture = CultureInfo.InvariantCulture;
            }
            foreach (ResourceManager manager in Managers.GetOrAdd(assembly, FindManagers))
            {
                try
                {
                    string text = manager.GetString(key, culture);
                    if (text != null)
                    {
                        return text;
                    }
                }
                catch (MissingManifestResourceException)
                {
                }
            }
            return null;
        }

        private static ResourceManager[] FindManagers(Assembly assembly)
        {
            string[] names;
            try
            {
                names = assembly.GetManifestResourceNames();
            }
            catch (NotSupportedException)
            {
                return new ResourceManager[0];
            }
            return names
                .Where(n => n.EndsWith(MuiResourceSuffix, StringComparison.OrdinalIgnoreCase))
                .Select(n => new ResourceManager(n.Substring(0, n.Length - ".resources".Length), assembly))
                .ToArray();
        }
    }
}
