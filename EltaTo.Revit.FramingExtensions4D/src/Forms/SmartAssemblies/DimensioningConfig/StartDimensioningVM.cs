/*
 * Holds the Revit document, the assembly view configuration repository and the selected
 * configuration name for starting dimensioning. It exposes a command that opens a configuration
 * editor through a caller-supplied callback, reloads the repository and then selects the name the
 * editor returned. A plain result type carries the editor's outcome. A separate holder keeps
 * element counts and picks singular or plural labels for them.
 */
using Ac.Mui;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using EltaTo.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
  /// <summary>
  /// Returned by the ShowConfigs callback. EditTypes reads only Last, the configuration name to
  /// select afterwards.
  /// </summary>
  public class SMResult
  {
    public bool? ShowResult;
    public string Last;
  }

  public class StartDimensioningVM : INotifyPropertyChanged
  {
    private AssemblyViewConfigRepository _repo;
    private readonly Document _doc;
    /// <summary>
    /// Set by the caller. It receives the current configuration name and true, and while it is
    /// null, EditTypes does nothing.
    /// </summary>
    public Func<string, bool, SMResult> ShowConfigs;

    private ICommand editType;

    public ICommand EditType
    {
      get
      {
        // Created on first read and cached. Its can-execute always returns true, so the command is
        // always enabled.
        if (editType == null)
        {
          editType = new RelayCommandWithRS((param) =>
          {
            EditTypes();
          }, (param) =>
          {
            return true;
          }
          );
        }

        return editType;
      }

      set => editType = value;
    }

    public void EditTypes()
    {
      if (ShowConfigs != null)
      {
        var result = ShowConfigs(SelectedConfigurationName, true);
        // Repo goes to null and then to a freshly read repository. Each assignment raises a
        // notification, so bound views pass through an empty state before the reloaded one.
        Repo = null;
        Repo = AssemblyViewConfigRepository.GetRepository(_doc);
        // The callback's result must be non-null, because Last is read without a check.
        SelectedConfigurationName = result.Last;
      }
    }

    public string SelectedConfigurationName
    {
      get => selectedConfigurationName;
      set
      {
        selectedConfigurationName = value;
        OnPropertyChanged(nameof(SelectedConfigurationName));
      }
    }

    public AssemblyViewConfigRepository Repo
    {
      get => _repo;
      set
      {
        _repo = value;
        OnPropertyChanged(nameof(Repo));
      }
    }

    private DimensioningConfigItem dimesnioningConfig = new DimensioningConfigItem();

    public SelectedElementsForAssembly SelectedInfo
    {
      get => selectedInfo;
      set => selectedInfo = value;
    }

    private SelectedElementsForAssembly selectedInfo = new SelectedElementsForAssembly();
    private string selectedConfigurationName = "";

    public string InfoLabel
    {
      get => _infoLabel;
      set => _infoLabel = value;
    }

    private string _infoLabel = "";

    public StartDimensioningVM(bool init, Document doc, AssemblyViewConfigRepository repository)
    {
      _doc = doc;
      // A null repository is loaded from doc. _repo is assigned directly, so no notification is
      // raised during construction.
      if (repository == null)
        repository = AssemblyViewConfigRepository.GetRepository(doc);
      _repo = repository;
    }

    public DimensioningConfigItem DimesnioningConfig
    {
      get => dimesnioningConfig;
      set => dimesnioningConfig = value;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(string name)
    {
      PropertyChangedEventHandler handler = PropertyChanged;
      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(name));
      }
    }
  }

  /// <summary>
  /// Not an INotifyPropertyChanged type, so bound views do not see later changes to these counts.
  /// </summary>
  public class SelectedElementsForAssembly
  {
    private int totalCount;
    private int validCount;
    private int emptyMarkCount;
    private bool showSelectedCounts = true;

    public string PluralElementEmptyMarkCount
    {
      get
      {
        // A count of exactly 1 uses the singular lookup, while 0, 2 and any other count use the
        // plural one.
        if (EmptyMarkCount == 1)
          return Localization.GetString("labelElement", "element");
        return Localization.GetString("globalCaptionElements", "elements");
      }
    }

    public string PluralElementValidCount
    {
      get
      {
        if (ValidCount == 1)
          return Localization.GetString("labelElement", "element");
        return Localization.GetString("globalCaptionElements", "elements");
      }
    }

    public bool ShowEmptyMarkItems => EmptyMarkCount > 0;

    public int ValidCount
    {
      get => validCount;
      set => validCount = value;
    }

    public int TotalCount
    {
      get => totalCount;
      set => totalCount = value;
    }

    public int EmptyMarkCount
    {
      get => emptyMarkCount;
      set => emptyMarkCount = value;
    }

    public bool ShowSelectedCounts
    {
      get => showSelectedCounts;
      set => showSelectedCounts = value;
    }
  }
}
