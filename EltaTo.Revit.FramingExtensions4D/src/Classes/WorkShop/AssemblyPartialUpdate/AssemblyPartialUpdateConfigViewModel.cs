/*
 * Backs a dialog in which the user picks what a partial assembly update covers for one
 * configuration: dimension and tag kinds, dimensionable views, categories of positions on sheet,
 * and sheets. The Views, PositionsOnSheet and Sheets lists each begin with a select-all entry.
 * Changing that entry pushes its state to every row, and any row change sets the entry to true,
 * false or null (mixed). The constructor must wire these handlers before the dialog is shown.
 * After OK, the caller reads the choices through the boolean properties and the row lists.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using EltaTo.Common.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using EltaTo.Wpf.Extensions.Base;
using Ac.Mui;
using EltaTo.CollectionExtensions;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.AssemblyPartialUpdate
{
   public class AssemblyPartialUpdateConfigViewModel : BindableBase
   {
      #region Private Fields

      /// <summary>
      /// Shared Id of the three select-all entries, used to leave them out when rows are counted;
      /// rows built in the constructor are not given an Id here.
      /// </summary>
      private const string SelectAllId = "selectAll";
      /// <summary>
      /// Starts checked because every row the constructor creates also starts checked.
      /// </summary>
      private readonly SelectionDisplayModel<string> _selectAllAssemblyViews = new SelectionDisplayModel<string>
      {
         Name = Localization.GetString("labelSelectAll"),
         Id = SelectAllId,
         IsChecked = true
      };

      private readonly SelectionDisplayModel<DisplayNameKey> _selectAllPositionsOnSheet = new SelectionDisplayModel<DisplayNameKey>
      {
         Name = Localization.GetString("labelSelectAll"),
         Id = SelectAllId,
         IsChecked = true
      };

      private readonly SelectionDisplayModel<string> _selectAllSheets = new SelectionDisplayModel<string>
      {
         Name = Localization.GetString("labelSelectAll"),
         Id = SelectAllId,
         IsChecked = true
      };

      #endregion Private Fields

      #region Public Properties

      public int CurrentConfigurationIndex { get; }

      public int ConfigurationsCount { get; }

      public string AssemblyConfigName { get; }

      public ICommand CancelCommand { get; set; }

      public ICommand OkCommand { get; set; }

      /// <summary>
      /// True when any Dimensions row is checked; GetValueOrDefault(false) counts a null state as
      /// unchecked, and the properties below follow the same rule for their own key.
      /// </summary>
      public bool DimensionsChecked
      {
         get => DimensionsAndTags.Where(e => e.Value == DisplayNameKey.Dimensions).Any(e => e.IsChecked.GetValueOrDefault(false));
      }

      public bool TagsChecked
      {
         get => DimensionsAndTags.Where(e => e.Value == DisplayNameKey.Tags).Any(e => e.IsChecked.GetValueOrDefault(false));
      }

      public bool ViewsPositionsChecked
      {
         get => PositionsOnSheet.Where(e => e.Value == DisplayNameKey.Views).Any(e => e.IsChecked.GetValueOrDefault(false));
      }

      public bool SchedulesPositionsChecked
      {
         get => PositionsOnSheet.Where(e => e.Value == DisplayNameKey.Schedules).Any(e => e.IsChecked.GetValueOrDefault(false));
      }

      public bool LegendsPositionsChecked
      {
         get => PositionsOnSheet.Where(e => e.Value == DisplayNameKey.Legends).Any(e => e.IsChecked.GetValueOrDefault(false));
      }

      public bool TextNotesPositionsChecked
      {
         get => PositionsOnSheet.Where(e => e.Value == DisplayNameKey.TextNotes).Any(e => e.IsChecked.GetValueOrDefault(false));
      }

      public bool DetailLinesPositionsChecked
      {
         get => PositionsOnSheet.Where(e => e.Value == DisplayNameKey.DetailLines).Any(e => e.IsChecked.GetValueOrDefault(false));
      }

      public bool GenericAnnotationsPositionsChecked
      {
         get => PositionsOnSheet.Where(e => e.Value == DisplayNameKey.Annotations).Any(e => e.IsChecked.GetValueOrDefault(false));
      }

      public bool TitleBlockPositionsChecked
      {
         get { return PositionsOnSheet.Where(e => e.Value == DisplayNameKey.SecondaryTitleBlocks).Any(e => e.IsChecked.GetValueOrDefault(false)); }
      }

      /// <summary>
      /// Has no select-all entry and no handlers, so its two rows change independently.
      /// </summary>
      public ObservableCollection<SelectionDisplayModel<DisplayNameKey>> DimensionsAndTags { get; set; }
         = new ObservableCollection<SelectionDisplayModel<DisplayNameKey>>
         {
            new SelectionDisplayModel<DisplayNameKey>
            {
               Value = DisplayNameKey.Dimensions,
               Name = Localization.GetString("partialAssemblyUpdateDimensionsLabel"),
               IsChecked = true
            },
            new SelectionDisplayModel<DisplayNameKey>
            {
               Value = DisplayNameKey.Tags,
               Name = Localization.GetString("partialAssemblyUpdateTagsLabel"),
               IsChecked = true
            }
         };

      public ObservableCollection<SelectionDisplayModel<string>> Views { get; set; } =
         new ObservableCollection<SelectionDisplayModel<string>>();

      /// <summary>
      /// Seven fixed rows; the constructor inserts the select-all entry at index 0, which leaves
      /// eight items.
      /// </summary>
      public ObservableCollection<SelectionDisplayModel<DisplayNameKey>> PositionsOnSheet { get; set; }
         = new ObservableCollection<SelectionDisplayModel<DisplayNameKey>>
         {
            new SelectionDisplayModel<DisplayNameKey>
            {
               Value = DisplayNameKey.Views,
               Name = Localization.GetString("partialAssemblyUpdateViewsPositionsLabel"),
               IsChecked = true
            },
            new SelectionDisplayModel<DisplayNameKey>
            {
               Value = DisplayNameKey.Schedules,
               Name = Localization.GetString("partialAssemblyUpdateSchedulesPositionsLabel"),
               IsChecked = true
            },
            new SelectionDisplayModel<DisplayNameKey>
            {
               Value = DisplayNameKey.Legends,
               Name = Localization.GetString("partialAssemblyUpdateLegendsPositionsLabel"),
               IsChecked = true
            },
            new SelectionDisplayModel<DisplayNameKey>
            {
               Value = DisplayNameKey.TextNotes,
               Name = Localization.GetString("partialAssemblyUpdateTextNotesLabel"),
               IsChecked = true
            },
            new SelectionDisplayModel<DisplayNameKey>
            {
               Value = DisplayNameKey.DetailLines,
               Name = Localization.GetString("partialAssemblyUpdateDetailLinesPositionsLabel"),
               IsChecked = true
            },
            new SelectionDisplayModel<DisplayNameKey>
            {
               Value = DisplayNameKey.Annotations,
               Name = Localization.GetString("partialAssemblyUpdateGenericAnnotationsPositionsLabel"),
               IsChecked = true
            },
            new SelectionDisplayModel<DisplayNameKey>
            {
               Value = DisplayNameKey.SecondaryTitleBlocks,
               Name = Localization.GetString("partialAssemblyUpdateTitleBlocksPositionsLabel"),
               IsChecked = true
            }
         };

      public ObservableCollection<SelectionDisplayModel<string>> Sheets { get; set; } =
         new ObservableCollection<SelectionDisplayModel<string>>();

      #endregion Public Properties

      #region Public Constructors

      public AssemblyPartialUpdateConfigViewModel(DefaultWorkShopmanager assemblyConfig,
         int currentConfigurationIndex, int configurationsCount)
      {
         // The name, index and count are only stored here, and none of the handlers read them.
         AssemblyConfigName = assemblyConfig.ConfigurationName;

         CurrentConfigurationIndex = currentConfigurationIndex;
         ConfigurationsCount = configurationsCount;

         // Subscribing before the rows exist means pushing state to the rows later also runs the
         // row handler for each of them.
         _selectAllAssemblyViews.PropertyChanged += OnAllAssemblyViewsChecked;
         Views.Add(_selectAllAssemblyViews);
         // Only configured views that are dimensionable and are created
         // (IsCreateViewOrCreateFreeView) get a row, in configuration order, each checked and
         // subscribed to OnAssemblyViewChecked.
         assemblyConfig.AssemblyViewsConfig.AssemblyViewConfigItems
            .Where(a => a.IsViewDimensionable() && a.IsCreateViewOrCreateFreeView())
            .Select(a => new SelectionDisplayModel<string>
            {
               IsChecked = true,
               Name = a.ViewName
            })
            .ForEachExt(a =>
            {
               a.PropertyChanged += OnAssemblyViewChecked;
               Views.Add(a);
            });

         _selectAllPositionsOnSheet.PropertyChanged += OnSelectAllBySheetTemplateChecked;
         // Inserted at index 0 so it appears first; the filter on the next line then subscribes
         // only the seven category rows.
         PositionsOnSheet.Insert(0, _selectAllPositionsOnSheet);
         PositionsOnSheet.Where(p => p.Id != SelectAllId)
            .ForEachExt(p => p.PropertyChanged += OnBySheetTemplateChecked);

         _selectAllSheets.PropertyChanged += OnSelectAllSheetsChecked;
         Sheets.Add(_selectAllSheets);
         // Same pattern as Views, but only sheet-type configuration items that are created become
         // rows.
         assemblyConfig.AssemblyViewsConfig.AssemblyViewConfigItems
              .Where(a => a.AssemblieViewType == RevitAssemblyViewType.Sheet && a.IsCreateViewOrCreateFreeView())
              .Select(a => new SelectionDisplayModel<string>
              {
                 IsChecked = true,
                 Name = a.ViewName
              })
              .ForEachExt(a =>
              {
                 a.PropertyChanged += OnSheetChecked;
                 Sheets.Add(a);
              });

         // Closing without setting DialogResult makes ShowDialog return false, so the caller can
         // tell Cancel apart from OK.
         CancelCommand = new RelayCommand<Window>(window =>
         {
            window.Close();
         });

         OkCommand = new RelayCommand<Window>(window =>
         {
            // A true DialogResult is how the caller knows to read the selections.
            window.DialogResult = true;
            window.Close();
         });
      }

      #endregion Public Constructors

      #region Private Methods

      /// <summary>
      /// Fires on any property change of the select-all entry. The null check matters because the
      /// row handler sets null for a mixed state. Example with two checked rows, unchecking
      /// select-all: row 1 goes false, so the rows are mixed and the entry becomes null. This
      /// handler then returns at once rather than wiping the selection. Row 2 goes false, so all
      /// rows are unchecked and the entry becomes false.
      /// </summary>
      private void OnAllAssemblyViewsChecked(object sender, PropertyChangedEventArgs args)
      {
         if (!_selectAllAssemblyViews.IsChecked.HasValue)
         {
            return;
         }

         if (_selectAllAssemblyViews.IsChecked.Value)
         {
            // Views[0] is the select-all entry itself, so it is set to the value it already holds.
            Views.ForEachExt(v => v.IsChecked = true);
         }
         else
         {
            Views.ForEachExt(v => v.IsChecked = false);
         }
      }

      /// <summary>
      /// Derives the select-all state from the rows. For example, three rows with two checked are
      /// neither all checked nor all unchecked, so the entry becomes null.
      /// </summary>
      private void OnAssemblyViewChecked(object sender, PropertyChangedEventArgs args)
      {
         // The select-all entry is filtered out so that its own state does not count; a null row
         // counts as unchecked in both tests.
         var allChecked = Views.Where(v => v.Id != SelectAllId).All(v => v.IsChecked.GetValueOrDefault());
         var allUnchecked = Views.Where(v => v.Id != SelectAllId).All(v => !v.IsChecked.GetValueOrDefault());

         // The all-checked test comes first and wins whenever both tests hold.
         if (allChecked)
         {
            _selectAllAssemblyViews.IsChecked = true;
         }
         else if (allUnchecked)
         {
            _selectAllAssemblyViews.IsChecked = false;
         }
         else
         {
            _selectAllAssemblyViews.IsChecked = null;
         }
      }

      /// <summary>
      /// Same rule as OnAllAssemblyViewsChecked for PositionsOnSheet: null returns early, otherwise
      /// every row, including index 0, takes the new value.
      /// </summary>
      private void OnSelectAllBySheetTemplateChecked(object sender, PropertyChangedEventArgs args)
      {
         if (!_selectAllPositionsOnSheet.IsChecked.HasValue)
         {
            return;
         }

         if (_selectAllPositionsOnSheet.IsChecked.Value)
         {
            PositionsOnSheet.ForEachExt(p => p.IsChecked = true);
         }
         else
         {
            PositionsOnSheet.ForEachExt(p => p.IsChecked = false);
         }
      }

      /// <summary>
      /// Row handler for the seven category rows; it sets the select-all entry of PositionsOnSheet
      /// to true, false or null using the same tests as OnAssemblyViewChecked.
      /// </summary>
      private void OnBySheetTemplateChecked(object sender, PropertyChangedEventArgs args)
      {
         var allChecked = PositionsOnSheet.Where(v => v.Id != SelectAllId).All(v => v.IsChecked.GetValueOrDefault());
         var allUnchecked = PositionsOnSheet.Where(v => v.Id != SelectAllId).All(v => !v.IsChecked.GetValueOrDefault());

         if (allChecked)
         {
            _selectAllPositionsOnSheet.IsChecked = true;
         }
         else if (allUnchecked)
         {
            _selectAllPositionsOnSheet.IsChecked = false;
         }
         else
         {
            _selectAllPositionsOnSheet.IsChecked = null;
         }
      }

      /// <summary>
      /// Same select-all rule applied to Sheets: null is ignored so a mixed state set by
      /// OnSheetChecked does not push a value to the rows.
      /// </summary>
      private void OnSelectAllSheetsChecked(object sender, PropertyChangedEventArgs args)
      {
         if (!_selectAllSheets.IsChecked.HasValue)
         {
            return;
         }

         if (_selectAllSheets.IsChecked.Value)
         {
            Sheets.ForEachExt(v => v.IsChecked = true);
         }
         else
         {
            Sheets.ForEachExt(v => v.IsChecked = false);
         }
      }

      /// <summary>
      /// Recomputes the Sheets select-all entry from the sheet rows, excluding the entry itself.
      /// </summary>
      private void OnSheetChecked(object sender, PropertyChangedEventArgs args)
      {
         var allChecked = Sheets.Where(v => v.Id != SelectAllId).All(v => v.IsChecked.GetValueOrDefault());
         var allUnchecked = Sheets.Where(v => v.Id != SelectAllId).All(v => !v.IsChecked.GetValueOrDefault());

         if (allChecked)
         {
            _selectAllSheets.IsChecked = true;
         }
         else if (allUnchecked)
         {
            _selectAllSheets.IsChecked = false;
         }
         else
         {
            _selectAllSheets.IsChecked = null;
         }
      }

      #endregion Private Methods
   }
}
