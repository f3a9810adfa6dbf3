/*
 * Code-behind for a tree-configuration window. A node list on the left drives a tab control on the
 * right. BindCurrentConfig sets the data context to a TreeWindowVM's nodes and selects the first
 * visible node. That selection raises ListBox_SelectionChanged, which loads the node's tabs and
 * records its Data and VisibilitySettings. A static dictionary keyed by GUID keeps one window per
 * key. The GUID constructor brings an existing window to the front rather than building a second
 * one. Configuration controls are exposed through pass-through properties of
 * ConfigurationManagerUi.
 */
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.HelpWindow.ToolTipModlessWindow;
using EltaTo.Wpf.Common;
using EltaTo.Wpf.Controls;
using EltaTo.Wpf.Extensions.ObservableCollections;
using EltaTo.Wpf.Preload;
using EltaTo.Wpf.Styles.CustomTemplates.Menus;
using EltaTo.Wpf.Styles.CustomTemplates.TabControls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommandBinding = System.Windows.Input.CommandBinding;

namespace EltaTo.CommonControls.UI.TreeConfiguration;

public partial class TreeConfigMainWindow : HelpWindowBase, INotifyPropertyChanged
{
	/// <summary>
	/// Entries are added in InitalizeForm and removed by form_Closed when that window closes.
	/// </summary>
	public static Dictionary<string, TreeConfigMainWindow> SingletonInstance = new Dictionary<string, TreeConfigMainWindow>();
	/// <summary>
	/// When true, every tab of a node is shown, whatever its IsVisible value.
	/// </summary>
	public bool _ignoreInvisible;
	private DocumentContainer _docHolder;
	private TreeWindowVM _nodes;
	public string HelpUrl = "http://www.vendor.example/help/";

	public string GUID { get; set; }

	public object NodeData { get; set; }

	public object VisibilitySettings { get; set; }

	public Label labelConfiguration
	{
		get
		{
			return ConfigurationManagerUi.labelConfiguration;
		}
		set
		{
			ConfigurationManagerUi.labelConfiguration = value;
		}
	}

	public ComboBox cbConfigsA
	{
		get
		{
			return ConfigurationManagerUi.cbConfigsA;
		}
		set
		{
			ConfigurationManagerUi.cbConfigsA = value;
		}
	}

	public MoreOptionsMenuMain MoreOptionsMenu => ConfigurationManagerUi.MoreOptionsMenu;

	public Button TreeConfigCreateNewMenuItem => ConfigurationManagerUi.TreeConfigCreateNewMenuItem;

	public Button TreeConfigConfigurationsMenuItem => ConfigurationManagerUi.TreeConfigConfigurationsMenuItem;

	public Button TreeConfigFamilyBrowserMenuItem => ConfigurationManagerUi.TreeConfigFamilyBrowserMenuItem;

	public Button TreeConfigSaveAsMenuItem => ConfigurationManagerUi.TreeConfigSaveAsMenuItem;

	public Button TreeConfigDeleteMenuItem => ConfigurationManagerUi.TreeConfigDeleteMenuItem;

	public Button TreeConfigRenameMenuItem => ConfigurationManagerUi.TreeConfigRenameMenuItem;

	public Button btSaveA => ConfigurationManagerUi.btSaveA;

	public Button btCommonSettings => ConfigurationManagerUi.btCommonSettings;

	public DocumentContainer DocHolder
	{
		get
		{
			return _docHolder;
		}
		set
		{
			_docHolder = value;
		}
	}

	public TreeWindowVM Nodes
	{
		get
		{
			return _nodes;
		}
		set
		{
			_nodes = value;
			OnPropertyChanged("Nodes");
		}
	}

	public event PropertyChangedEventHandler PropertyChanged;

	public void OnPropertyChanged(string name)
	{
		PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
		if (propertyChanged != null)
		{
			propertyChanged(this, new PropertyChangedEventArgs(name));
		}
	}

	public TreeConfigMainWindow()
	{
		Preloader.Load();
	}

	/// <summary>
	/// If a window is already registered for this GUID, this instance only activates that window
	/// and is itself left without InitializeComponent or registration.
	/// </summary>
	public TreeConfigMainWindow(string guid)
		: this()
	{
		if (!SingletonInstance.ContainsKey(guid) || SingletonInstance[guid] == null)
		{
			InitalizeForm(guid);
		}
		else
		{
			ActivateExistingWindow(guid);
		}
	}

	/// <summary>
	/// This overload does not check the registry and replaces any window already stored under the
	/// GUID.
	/// </summary>
	public TreeConfigMainWindow(string guid, bool ignoreInvisible)
		: this()
	{
		InitalizeForm(guid);
		_ignoreInvisible = ignoreInvisible;
	}

	private void InitalizeForm(string guid)
	{
		GUID = guid;
		AddHelpCommand();
		// Registration happens before InitializeComponent, and the Closed handler removes the
		// entry again.
		SingletonInstance[guid] = this;
		SingletonInstance[guid].Closed += form_Closed;
		InitializeComponent();
		gridForCustomControls.Visibility = Visibility.Visible;
		Preloader.Load();
		_ = new WpfControlsHack();
		_ = new WpfCommonHack();
	}

	public static void ActivateExistingWindow(string guid)
	{
		// Restores a minimized window before bringing it to the front.
		SingletonInstance[guid].WindowState = WindowState.Normal;
		SingletonInstance[guid].Activate();
	}

	private void AddHelpCommand()
	{
		CommandBinding commandBinding = new CommandBinding(ApplicationCommands.Help);
		commandBinding.CanExecute += CanHelpExecute;
		commandBinding.Executed += HelpExecuted;
		base.CommandBindings.Add(commandBinding);
	}

	private void form_Closed(object sender, EventArgs e)
	{
		if (SingletonInstance != null && SingletonInstance.ContainsKey(GUID))
		{
			SingletonInstance.Remove(GUID);
		}
	}

	public void BindCurrentConfig(TreeWindowVM nodes)
	{
		try
		{
			Nodes = nodes;
			OnPropertyChanged("Nodes");
			// Clearing first makes bindings re-evaluate even when the same TreeNodes collection is
			// assigned again.
			base.DataContext = null;
			base.DataContext = Nodes.TreeNodes;
			int firstVisibleIndex = 0;
			try
			{
				// FindIndex gives -1 when no node is visible, so the index falls back to 0; with
				// visibility [false, true, true] it picks 1.
				firstVisibleIndex = Nodes.TreeNodes.ToList().FindIndex((TreeViewNodeProvider x) => x.IsVisible);
				if (firstVisibleIndex < 0)
				{
					firstVisibleIndex = 0;
				}
			}
			catch
			{
			}
			try
			{
				NodeData = Nodes.TreeNodes[firstVisibleIndex].Data;
				VisibilitySettings = Nodes.TreeNodes[firstVisibleIndex].VisibilitySettings;
			}
			catch
			{
			}
			// When this changes the index, ListBox_SelectionChanged fills the tab control for the
			// chosen node.
			listBox.SelectedIndex = firstVisibleIndex;
		}
		catch
		{
		}
	}

	private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		try
		{
			// SelectionChanged is a routed event, so only events raised by a ListBox are handled
			// here.
			if (e.Source is System.Windows.Controls.ListBox)
			{
				if (listBox.SelectedItem is TreeViewNodeProvider treeViewNodeProvider)
				{
					NodeData = treeViewNodeProvider.Data;
					VisibilitySettings = treeViewNodeProvider.VisibilitySettings;
					ObservableCollectionEx<ITreeViewTabProvider> tabsProvider = treeViewNodeProvider.TabsProvider;
					if (_ignoreInvisible)
					{
						tc.ItemsSource = tabsProvider;
					}
					else
					{
						// The visible tabs are a snapshot copy, so later IsVisible changes show up
						// only after Refresh or a new selection.
						tc.ItemsSource = new ObservableCollection<ITreeViewTabProvider>(from x in treeViewNodeProvider.TabsProvider
							where x.IsVisible
							select x);
					}
				}
				tc.SelectedIndex = 0;
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Rebuilds the tabs for the current node by the same rule as ListBox_SelectionChanged, then
	/// selects the first tab.
	/// </summary>
	public void Refresh()
	{
		if (listBox.SelectedItem is TreeViewNodeProvider treeViewNodeProvider)
		{
			NodeData = treeViewNodeProvider.Data;
			VisibilitySettings = treeViewNodeProvider.VisibilitySettings;
			ObservableCollectionEx<ITreeViewTabProvider> tabsProvider = treeViewNodeProvider.TabsProvider;
			IEnumerable itemsSource;
			if (!_ignoreInvisible)
			{
				itemsSource = new ObservableCollection<ITreeViewTabProvider>(from x in treeViewNodeProvider.TabsProvider
					where x.IsVisible
					select x);
			}
			else
			{
				itemsSource = tabsProvider;
			}
			tc.ItemsSource = itemsSource;
		}
		tc.SelectedIndex = 0;
	}

	public void SetActiveTabWithFirstVisibleNode()
	{
		// Unlike BindCurrentConfig there is no fallback: with no visible node the index is -1 and
		// the selection is cleared.
		listBox.SelectedIndex = Nodes.TreeNodes.ToList().FindIndex((TreeViewNodeProvider x) => x.IsVisible);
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

	private void tc_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		try
		{
			// Raising LostFocus on a focused TextBox before the tab content changes lets bindings
			// that update on LostFocus commit the typed text.
			if (Keyboard.FocusedElement is System.Windows.Controls.TextBox)
			{
				((IInputElement)Keyboard.FocusedElement).RaiseEvent(new RoutedEventArgs(UIElement.LostFocusEvent));
			}
		}
		catch
		{
		}
	}

	private void buttonCancel_Click(object sender, RoutedEventArgs e)
	{
		// The result is set only for a modal window, because WPF throws when DialogResult is set
		// on a window not shown as a dialog.
		SetDialogResult(dialogResult: false);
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

	private void XXYYZZ_Loaded(object sender, RoutedEventArgs e)
	{
		// For example, the title "Tree Config" gives "TreeConfig".
		base.FormFunctionName = base.Title.Replace(" ", "");
	}

	public void SetDialogResult(bool dialogResult)
	{
		try
		{
			if (WindowUtils.IsModal(this))
			{
				DialogResult = dialogResult;
			}
		}
		catch
		{
		}
	}
}
