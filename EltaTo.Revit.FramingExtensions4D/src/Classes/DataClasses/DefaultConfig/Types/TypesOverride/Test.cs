/*
 * Opens the frame type override editor against a Revit document and saves what the user leaves in
 * it. An override model is loaded from "Override.xml" or built from the document, wrapped in a
 * FrameTypesOverrideSettingsVm and shown in a modal TemplateWindowHost. Once the dialog closes,
 * every type and level in the model is refreshed from the document and the model is written back
 * to the same file, so the next run starts from the edited state. The steps must run in this
 * order: load, bind, merge templates, show, refresh, save.
 */
using System.Collections.ObjectModel;
using EltaTo.Common.Persistance;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.CollectionExtensions;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.View;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using System.Linq;
using System.Windows;
using EltaTo.Utilities.AppDomainUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride
{
    public class Test
    {
        /// <summary>
        /// Document that every type and level lookup in this class runs against; it is set once in
        /// the constructor.
        /// </summary>
        private readonly Document _doc;

        public Test(Document doc)
        {
            _doc = doc;
        }
        public void TestUi()
        {
            var model = GetTestModel();

            // The third constructor argument is passed as null here.
            var vm = new FrameTypesOverrideSettingsVm(model, _doc, null);

            var window = new TemplateWindowHost()
            {
                DataContext = vm,
                Width = 1000,
                MinWidth = 1000,
                Height = 700,
            };

            // Merged before ShowDialog so the window's content can resolve resources from the
            // override templates dictionary when it first renders.
            SetTemplateDictionaries(window);

            window.ShowDialog();

            // Runs only after the modal dialog returns, so the types and levels refreshed here are
            // the ones the user left in the window. Both refreshes finish before the model is
            // serialized.
            model.GetAllTypes().ForEachExt(t => t.UpdateTypeInfo(_doc, allowSymbolFromOldFamily: false, allowFamilyWithSameName: false));
            model.GetAllLevels().ForEachExt(l => l.RefreshName(_doc));

            // Overwrites the same file that GetTestModel reads, so the saved state is what the
            // next TestUi call loads.
            ApplicationData.SerializeXml(model, "Override.xml");
        }

        /// <summary>
        /// Returns the saved model when one can be read back; otherwise it builds a default with
        /// one horizontal and one vertical override from the document.
        /// </summary>
        private FrameTypesOverrideSettings GetTestModel()
        {
            // The as cast yields null both when deserialization returns nothing and when it
            // returns an object of another type, and either case sends control to the default
            // branch below.
            var deserialized =
                ApplicationData.DeserializeXml(typeof(FrameTypesOverrideSettings), "Override.xml") as FrameTypesOverrideSettings;

            if (deserialized != null)
            {
                // A deserialized model holds persisted references, so each type is matched again
                // through a TypesChecker against the global beam cache and the current structural
                // material type, and each level is matched again in the document.
                var tc = new TypesChecker(new TypesFilter());
                deserialized.GetAllTypes().ForEachExt(t => tc.FindAndUpdateType(t, GLOBAL_SETTINGS.GlobalBeamsCache, GLOBAL_STATE.GetCurrentStructuralMaterialType()));
                deserialized.GetAllLevels().ForEachExt(l => l.FindAndUpdateType(_doc));
                return deserialized;
            }

            // The default uses the first structural framing symbol; if the document has none,
            // defaultSymbol is null.
            var defaultSymbol = _doc.GetFamilySymbolsOfCategory(BuiltInCategory.OST_StructuralFraming).FirstOrDefault();
            var allLevels = _doc.GetAllLevels();
            // Bottom and top are the first and last entries in the order GetAllLevels returns. A
            // single level makes both the same, and a document with no levels leaves both null.
            var bottomLevel = allLevels.FirstOrDefault();
            var topLevel = allLevels.LastOrDefault();

            return new FrameTypesOverrideSettings
            {
                Horizontal = new FrameElementTypeOverridesGroup<PersistableElement>
                {
                    Overrides = new ObservableCollection<FrameElementTypeOverrides<PersistableElement>>
                    {
                        new FrameElementTypeOverrides<PersistableElement>
                        {
                            FrameElementType = StudType.TopStud,
                            Overrides = new ObservableCollection<TypeAndPrecondition<PersistableElement>>
                            {
                                new TypeAndPrecondition<PersistableElement>
                                {
                                    // The TopStud range ends at the representation LevelTypeUtils
                                    // gives for LevelType.MostTop rather than at the topLevel
                                    // found above, unlike the vertical range below.
                                    Preconditions = new RangeItem<PersistableElement>
                                    {
                                        From = new PersistableElement(bottomLevel),
                                        To = LevelTypeUtils.GetPersistableElementRepresentation(LevelType.MostTop),
                                    },
                                    Type = new SerializedTypeByDepth(defaultSymbol),
                                }
                            },
                        }
                    },
                },

                Vertical = new FrameElementTypeOverridesGroup<PersistableElement>
                {
                    Overrides = new ObservableCollection<FrameElementTypeOverrides<PersistableElement>>
                    {
                        new FrameElementTypeOverrides<PersistableElement>
                        {
                            FrameElementType = StudType.VerticalStud,
                            Overrides = new ObservableCollection<TypeAndPrecondition<PersistableElement>>
                            {
                                new TypeAndPrecondition<PersistableElement>
                                {
                                    // The vertical stud range is bounded by the first and last
                                    // levels found above.
                                    Preconditions = new RangeItem<PersistableElement>
                                    {
                                        From = new PersistableElement(bottomLevel),
                                        To = new PersistableElement(topLevel),
                                    },
                                    Type = new SerializedTypeByDepth(defaultSymbol),
                                }
                            },
                        }
                    },
                },
            };
        }

        /// <summary>
        /// Loads FrameOverrideTemplates.xaml from this assembly through a pack URI and merges it
        /// into the window's own resources, so lookups from the window's content find its entries
        /// without any change to application-wide resources.
        /// </summary>
        private void SetTemplateDictionaries(TemplateWindowHost window)
        {
            var viewDict = new ResourceDictionary
            {
                Source = new System.Uri(
                    "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Classes\\DataClasses\\DefaultConfig\\Types\\TypesOverride\\View\\FrameOverrideTemplates.xaml",
                    System.UriKind.RelativeOrAbsolute)
            };


            window.Resources.MergedDictionaries.Add(viewDict);
        }
    }
}
