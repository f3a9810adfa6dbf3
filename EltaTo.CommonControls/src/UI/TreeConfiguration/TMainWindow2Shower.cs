/*
 * Wraps a TreeConfigMainWindow for one guid and drives what its OK button does. If
 * TreeConfigMainWindow.SingletonInstance has no non-null entry for the guid, the constructor
 * creates the window and hooks the OK click. Otherwise it sets WasAlreadyOpened, calls
 * ActivateExistingWindow and leaves Form unassigned. On OK the handler saves through ConfigManager
 * when allowed, sets the dialog result, binds the current config and closes. HideTreeView and
 * HideConfigurationControls change parts of Form, so they need a created Form.
 */
using EltaTo.CommonControls.Resources;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.Repository.Configuration;
using EltaTo.Wpf.Styles;
using System;
using System.Windows;
using System.Windows.Controls;

namespace EltaTo.CommonControls.UI.TreeConfiguration
{
    public class TMainWindow2Shower<T> where T : TreeWindowVM
    {
        private TreeConfigMainWindow form;
        public TreeConfigMainWindow Form 
        {
            get { return form; }
            set { form = value; }
        }

        private IConfigManagerVM<T> _configManager;
        public IConfigManagerVM<T> ConfigManager
        {
            get
            {
                return _configManager;
            }
            set
            {
                _configManager = value;
            }
        }

        /// <summary>
        /// Set only when the guid already had a window; callers can check it to learn that Form was
        /// not created.
        /// </summary>
        public bool WasAlreadyOpened = false;

        private bool _saveConfigOnOkClick = true;

        public TMainWindow2Shower(string guid)
        { 
            new WpfStylesPreload();
            // A missing key and a null entry are both treated as "no window yet", so a new window
            // is built in either case.
            if (!(TreeConfigMainWindow.SingletonInstance.ContainsKey(guid)) || TreeConfigMainWindow.SingletonInstance[guid] == null)
            {
                Form = new TreeConfigMainWindow(guid);
                if (Form.buttonOk != null)
                {
                    Form.buttonOk.Click += buttonOK_Click;
                }
            }
            else
            {
                WasAlreadyOpened = true;
                TreeConfigMainWindow.ActivateExistingWindow(guid);
            }
        }
        /// <summary>
        /// The chained constructor runs first and hooks the click handler; the flag is assigned
        /// afterwards, which still happens before any click can read it.
        /// </summary>
        public TMainWindow2Shower(string guid, bool saveConfigOnOkClick)
            : this(guid)
        {
            _saveConfigOnOkClick = saveConfigOnOkClick;
        }

        /// <summary>
        /// Saving happens before the dialog result is set and the form closes. Binding also waits
        /// until ConfigManager is known to be non-null, so a shower without a manager just closes.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (_configManager != null && _saveConfigOnOkClick)
                _configManager.SaveAndSetDefaultConfig();

            SetDialogResult();
            // The current config is bound only when a manager is set.
            if (this._configManager != null)
                this.Form.BindCurrentConfig(this._configManager.GetCurentConfigVM());
            this.Form.Close();
        }

        /// <summary>
        /// WPF throws when DialogResult is set on a window not shown with ShowDialog. Swallowing
        /// the exception lets OK still close the form, and topmost forms skip setting it.
        /// </summary>
        private void SetDialogResult()
        {
            try
            {
                if (!this.Form.Topmost) this.Form.DialogResult = true;
            }
            catch (Exception)
            {
            }

        }

        public void HideTreeView()
        {
            // A zero width on column 0 hides the tree column; the splitter is disabled and
            // collapsed so it cannot be dragged open again.
            this.Form.grid.ColumnDefinitions[0].Width = new GridLength(0);
            this.Form.GridSplitter.IsEnabled = false;
            this.Form.GridSplitter.Visibility = Visibility.Collapsed;
        }
        public void HideConfigurationControls()
        {
            this.Form.gridForCustomControls.Visibility = Visibility.Collapsed;
        }
    }
}
