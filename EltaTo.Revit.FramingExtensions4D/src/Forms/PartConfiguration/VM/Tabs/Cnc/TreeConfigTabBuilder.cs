/*
 * Generic builder for any MouseMoveChangeImageTabBase type. Setters record values and return the
 * builder. Build creates the tab through its parameterless constructor, overwrites the tag,
 * captions and image settings, calls SetDefaultImages, and then attaches the data context. Because
 * the constructor runs first, anything a tab class sets there is replaced by the builder's values,
 * including null for a tag or caption left unset.
 */
using System;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    /// <summary>
    /// T needs a public parameterless constructor, because Build creates it through
    /// Activator.CreateInstance; the where clause does not require new(), so a missing constructor
    /// fails only at run time.
    /// </summary>
    public class TreeConfigTabBuilder<T> where T : MouseMoveChangeImageTabBase
    {
        private string _tagName;
        private string _displayName;
        /// <summary>
        /// Image defaults point at the CNC folder and CNC_Mark_Tab unless they are overridden.
        /// </summary>
        private string _baseImagePath = @"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\CNC\";
        private string _baseImageName = "CNC_Mark_Tab";
        private bool _tabOutterImageVisible;
        private string _groupBoxDisplayName;
        private object _dataContext;

        public TreeConfigTabBuilder()
        {
        }

        public TreeConfigTabBuilder<T> SetTagName(string tagName)
        {
            _tagName = tagName;
            return this;
        }

        public TreeConfigTabBuilder<T> SetDisplayName(string displayName)
        {
            _displayName = displayName;
            return this;
        }

        public TreeConfigTabBuilder<T> SetBaseImagePath(string baseImagePath)
        {
            _baseImagePath = baseImagePath;
            return this;
        }

        public TreeConfigTabBuilder<T> SetBaseImageName(string baseImageName)
        {
            _baseImageName = baseImageName;
            return this;
        }

        public TreeConfigTabBuilder<T> SetTabOutterImageVisible(bool tabOutterImageVisible)
        {
            _tabOutterImageVisible = tabOutterImageVisible;
            return this;
        }

        public TreeConfigTabBuilder<T> SetGroupBoxDisplayName(string groupBoxDisplayName)
        {
            _groupBoxDisplayName = groupBoxDisplayName;
            return this;
        }

        public TreeConfigTabBuilder<T> SetDataContext(object dataContext)
        {
            _dataContext = dataContext;
            return this;
        }

        public T Build()
        {
            var instance = Activator.CreateInstance<T>();
            instance.TAG = _tagName;
            instance.DisplayName = _displayName;
            instance.BaseImagePath = _baseImagePath;
            instance.BaseImageName = _baseImageName;
            instance.TabOutterImageVisible = _tabOutterImageVisible;
            instance.GroupBoxDisplayName = _groupBoxDisplayName;
            // Runs after the builder's path and name have replaced those set by T's constructor.
            instance.SetDefaultImages();

            // A null data context leaves whatever Data the constructor set, unlike the fields
            // above, which are always overwritten.
            if (_dataContext != null)
            {
                instance.Data = _dataContext;
            }

            return instance;
        }
    }
}
