/*
 * Code-behind for a configuration window that lists tree nodes in a list box and shows the
 * selected node's tabs in a tab control. A static SingletonInstance holds the most recently
 * initialised window and is cleared when that window closes. BindCurrentConfig swaps in a
 * TreeWindowVM and selects the first node, which drives ListBox_SelectionChanged to fill the tabs;
 * switching tabs first commits the focused text box.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Ac.Mui;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.Wpf.Extensions.ObservableCollections;
using ApplicationCommands = System.Windows.Input.ApplicationCommands;

namespace EltaTo.Revit.FramingExtensions4D.Forms
{
  /// <summary>
  ///  Interaction logic for TreeConfigMainWindowCopy.xaml
  /// </summary>
  public partial class TreeConfigMainWindowCopy : System.ComponentModel.INotifyPropertyChanged
  {
    /// <summary>
    /// When true every tab of the selected node is shown; when false only tabs whose IsVisible is
    /// set are listed.
    /// </summary>
    public bool _ignoreInvisible;

    /// <summary>
    /// Set by InitalizeForm and reset to null by form_Closed; the TreeWindowVM constructor uses it
    /// to choose between initialising and reactivating the existing window.
    /// </summary>
    public static TreeConfigMainWindowCopy SingletonInstance;

    private DocumentContainer _docHolder;

    private TreeWindowVM _nodes;

    public TreeConfigMainWindowCopy(TreeWindowVM nodes)
    {
      if (SingletonInstance == null)
        InitalizeForm();
      else
        ActivateExistingWindow();
    }

    public TreeConfigMainWindowCopy()
      : this(false)
    {
    }

    public TreeConfigMainWindowCopy(bool ignoreInvisible)
    {
      InitalizeForm();
      _ignoreInvisible = ignoreInvisible;
    }

    public object NodeData { get; set; }

    public object VisibilitySettings { get; set; }

    public DocumentContainer DocHolder
    {
      get { return _docHolder; }
      set { _docHolder = value; }
    }

    public TreeWindowVM Nodes
    {
      get { return _nodes; }
      set
      {
        _nodes = value;
        OnPropertyChanged("Nodes");
      }
    }

    private void InitalizeForm()
    {
      AddHelpCommand();

      SingletonInstance = this;
      SingletonInstance.Closed += form_Closed;

      InitializeComponent();

      assViewConfigBorder.Visibility =
        Visibility.Visible;
    }

    public static void ActivateExistingWindow()
    {
      SingletonInstance.WindowState = WindowState.Normal;
      SingletonInstance.Activate();
    }

    private void AddHelpCommand()
    {
      var cb = new CommandBinding(ApplicationCommands.Help);
      cb.CanExecute += CanHelpExecute;
      cb.Executed += HelpExecuted;
      CommandBindings.Add(cb);
    }

    private void form_Closed(object sender, EventArgs e)
    {
      SingletonInstance = null;
    }

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    public void OnPropertyChanged(string name)
    {
      System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;

      handler?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
    }

    public void BindCurrentConfig(TreeWindowVM nodes)
    {
      try
      {
        Nodes = nodes;
        OnPropertyChanged("Nodes");


        // Clearing DataContext first makes WPF re-evaluate the bindings even when the same
        // TreeNodes collection is assigned again.
        DataContext = null;
        DataContext = Nodes.TreeNodes;

        // An empty TreeNodes collection throws here; the exception is swallowed, and NodeData and
        // VisibilitySettings keep their previous values.
        try
        {
          NodeData = Nodes.TreeNodes[0].Data;
          VisibilitySettings = Nodes.TreeNodes[0].VisibilitySettings;
        }
        catch
        {
        }

        // When the index actually changes, this raises ListBox_SelectionChanged, which fills the
        // tab control for the first node.
        listBox.SelectedIndex = 0;
      }
      catch
      {
      }
    }

    private void ListBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
      try
      {
        // SelectionChanged bubbles, so selection changes from the nested tab control also arrive
        // here; only list box sources are handled.
        if (e.Source is System.Windows.Controls.ListBox)
        {
          var item = listBox.SelectedItem as TreeViewNodeProvider;
          if (item != null)
          {
            NodeData = item.Data;
            VisibilitySettings = item.VisibilitySettings;
            ObservableCollectionEx<ITreeViewTabProvider> tabs = item.TabsProvider;
            if (_ignoreInvisible)
              tc.ItemsSource = tabs;
            else
              tc.ItemsSource = new System.Collections.ObjectModel.ObservableCollection<ITreeViewTabProvider>(
                item.TabsProvider.Where(x => x.IsVisible));
          }

          tc.SelectedIndex = 0;
        }
      }
      catch
      {
      }
    }

    public object GetCurrentTabDataContext()
    {
      try
      {
        return tc.SelectedValue;
      }
      catch
      {
      }

      return null;
    }

    private void tc_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
      try
      {
        // Update bindings for values entered
        if (Keyboard.FocusedElement is System.Windows.Controls.TextBox)
          Keyboard.FocusedElement.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.TextBox.LostFocusEvent));
      }
      catch
      {
      }
    }

    public string HelpUrl = "http://www.vendor.example/tools4revit/";

    private void buttonCancel_Click(object sender, RoutedEventArgs e)
    {
      // ShowSmartAssemblies sets Topmost only on its modeless Show path, and WPF allows
      // DialogResult only on a window opened with ShowDialog.
      if (!Topmost)
        DialogResult = false;
      Close();
    }

    private void CanHelpExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = true;
    }

    private void HelpExecuted(object sender, ExecutedRoutedEventArgs e)
    {
      Ac.Gui.Controls.HttpLinkLauncher.OpenLink(HelpUrl);
    }
  }
}
