using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData
{
/// <summary>
/// Setup data for one assembly view, stored as XML on a Revit element and optionally cached by the
/// element's UniqueId.
/// </summary>
public class SmartViewInfo<T> where T : IViewConfigItem
{

   /// <summary>
   /// Returns an empty string when there is no config item or template, when the template is not
   /// found, or when any lookup throws.
   /// </summary>
   internal string GetViewTemplateName(Document document, List<ElementAndIdAndName> AllTemplates)
   {
      try
      {
         if (SmartViewConfigItem != null && SmartViewConfigItem.ViewTemplate != null)
         {
            // Template candidates are set before GetTemplate so the lookup runs against the given
            // list and view type.
            SmartViewConfigItem.ViewTemplate.SetAllViewTemplates(document, AllTemplates, SmartViewConfigItem.AssemblieViewType);
            var template = SmartViewConfigItem.ViewTemplate.GetTemplate(document);
            if (template != null)
            {
               return template.Name;
            }
         }
      }
      catch
      { }
      return "";
   }

   #region Public methods

   /// <summary>
   ///    Persist current instance on the revit element.
   /// </summary>
   /// <param name="element">Element in which instance gets persisted</param>
   public void PersistOn(Element element)
   {
      try
      {
         var schema = AssemblyViewInfoDataPersistance.GetOrCreateSchema();
         if (schema != null)
         {
            // A fresh entity is used only when the element holds none yet; otherwise the existing
            // entity is updated so other keys in its dictionary survive.
            var geometryToBePersisted = new Entity(schema);

            var entity = element.GetEntity(schema);
            IDictionary<string, string> previousGeometry = new Dictionary<string, string>();
            var field = schema.GetField(AssemblyViewInfoDataPersistance.FieldName);
            if (entity.IsValid())
            {
               geometryToBePersisted = entity;
               previousGeometry = geometryToBePersisted.Get<IDictionary<string, string>>(field);
            }


            // The dictionary is keyed by the field name itself; an existing entry is overwritten
            // so a second persist replaces the XML rather than throwing on a duplicate key.
            if (previousGeometry.ContainsKey(AssemblyViewInfoDataPersistance.FieldName))
            {
               previousGeometry[AssemblyViewInfoDataPersistance.FieldName] = EltaTo.Revit.Extentions.Utilities.Serializer.SerializeXml(this);
            }
            else
            {
               previousGeometry.Add(AssemblyViewInfoDataPersistance.FieldName, EltaTo.Revit.Extentions.Utilities.Serializer.SerializeXml(this));
            }

            geometryToBePersisted.Set<IDictionary<string, string>>(field, previousGeometry);
            // SetEntity changes the document, so this needs an open transaction; any failure is
            // swallowed and nothing is cached.
            element.SetEntity(geometryToBePersisted);


            // The cache is written only after SetEntity succeeds, so a cached value never runs
            // ahead of what is stored on the element.
            if (UseCache)
            {
               Classes.Cache.GlobalCache.CacheManager.Set(element.UniqueId + "AssemblyViewInfo", this);
            }

         }
      }
      catch
      {
         // ignored
      }
   }


   /// <summary>
   ///    Gets the previously persisted data from the revit element.
   /// </summary>
   /// <param name="element">Element from which the SmartViewInfo has to be loaded</param>
   /// <returns>Returns the SmartViewInfo loaded from the revit element</returns>
   public static SmartViewInfo<T> GetPersisted(Element element)
   {
      SmartViewInfo<T> rVal = null;
      try
      {
         if (element != null)
         {
            if (UseCache)
            {
               // On a cache miss the element is read once and the result stored; the key matches
               // the one written in PersistOn.
               return Classes.Cache.GlobalCache.CacheManager.Get<SmartViewInfo<T>>(element.UniqueId + "AssemblyViewInfo",
                  () => { return GetPersistedInner(element); });
            }

            return GetPersistedInner(element);
         }

      }
      catch
      {
         // ignored
      }

      return rVal;
   }

   private static SmartViewInfo<T> GetPersistedInner(Element element)
   {
      SmartViewInfo<T> rVal = null;
      try
      {
         if (element != null)
         {
            // GetSchema, unlike GetOrCreateSchema, does not create the schema, so reading never
            // alters the document.
            var schema = AssemblyViewInfoDataPersistance.GetSchema();
            if (schema != null)
            {
               var entity = element.GetEntity(schema);
               if (entity != null && entity.IsValid())
               {
                  var columnsStored = entity.Get<IDictionary<string, string>>(AssemblyViewInfoDataPersistance.FieldName);
                  try
                  {
                     // A missing key throws KeyNotFoundException here, which the inner catch turns
                     // into a null result.
                     rVal = EltaTo.Utilities.SerializationUtils.Serializer.DeserializeXml(
                        columnsStored[AssemblyViewInfoDataPersistance.FieldName], typeof(SmartViewInfo<T>), true) as SmartViewInfo<T>;

                  }
                  catch
                  {
                     // ignored
                  }
               }
            }
         }

      }
      catch
      {
         // ignored
      }

      return rVal;
   }

   #endregion

   #region Properties

   /// <summary>
   ///    Indicates whether the assembly view is only temporary
   /// </summary>
   public bool IsMakeshiftAssemblyView
   {
      get { return _isMakeshiftAssemblyView; }
      set { _isMakeshiftAssemblyView = value; }
   }
   #endregion

   #region Fields and public static variables

   /// <summary>
   ///    False if the data should be persisted, true if it is only for this instant
   /// </summary>
   public bool _isMakeshiftAssemblyView;



   /// <summary> True if data should be cached instead of loaded from revit memory. </summary>
   public static bool UseCache = true;

   #endregion

   #region Constructors

   /// <summary>
   ///    A parameter less constructor is required by the xml serializer
   /// </summary>
   public SmartViewInfo()
   {
      
   }

   /// <summary>
   /// viewConfig must not be null; its view type, template id and layer type are copied so they can
   /// be restored without the config item.
   /// </summary>
   public SmartViewInfo(T viewConfig, bool isMakeshifAssembly = false)
   {
      IsMakeshiftAssemblyView = isMakeshifAssembly;

      SmartViewConfigItem = viewConfig;

      AssemblieViewType = viewConfig.AssemblieViewType;

      if (viewConfig.ViewTemplate != null)
      {
         // ViewTemplateId stays -1 when the config has no template.
         ViewTemplateId = viewConfig.ViewTemplate.ViewTemplateID;
      }

      LayerType = viewConfig.LayerType;
    
   }

   #endregion

   #region Methods

   public FrameLayerType LayerType;

   /// <summary>
   /// View type (section,plan,elevation, detail, invalid..) used to decide where to lookup scheduleTemplate/viewTemplates ids
   /// </summary>
   public RevitAssemblyViewType AssemblieViewType = RevitAssemblyViewType.Invalid;

   /// <summary>
   /// Hosting config of current view( SmartViewInfo on views)
   /// </summary>
   public SmartViewInfo<T> hostView;

   public T SmartViewConfigItem;
       

   /// <summary>
   /// Id used to lookup the Revit's viewTemplate
   /// </summary>
   public long ViewTemplateId = -1;

   /// <summary>
   /// Id used to lookup the Revit's scheduleTemplate
   /// </summary>
   public int ScheduleTemplateId = -1;

   #endregion

}

}
