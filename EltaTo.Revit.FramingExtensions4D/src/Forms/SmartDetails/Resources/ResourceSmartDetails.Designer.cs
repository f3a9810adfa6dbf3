namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Resources {
    using System;
    
    
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResourceSmartDetails {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourceSmartDetails() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, используемый этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Resources.ResourceSmartDet" +
                            "ails", typeof(ResourceSmartDetails).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Direction:.
        /// </summary>
        internal static string labelConnectionDirection {
            get {
                return ResourceManager.GetString("labelConnectionDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Type:.
        /// </summary>
        internal static string labelConnectionType {
            get {
                return ResourceManager.GetString("labelConnectionType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Main host :.
        /// </summary>
        internal static string labelConnectToCategory {
            get {
                return ResourceManager.GetString("labelConnectToCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Host Shift (+):.
        /// </summary>
        internal static string labelElevation {
            get {
                return ResourceManager.GetString("labelElevation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на End Offset:.
        /// </summary>
        internal static string labelEndOffset {
            get {
                return ResourceManager.GetString("labelEndOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Fixed distance:.
        /// </summary>
        internal static string labelFixedDistance {
            get {
                return ResourceManager.GetString("labelFixedDistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Fixed number:.
        /// </summary>
        internal static string labelFixedNumber {
            get {
                return ResourceManager.GetString("labelFixedNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Insert at start end.
        /// </summary>
        internal static string labelInsertAtStartEnd {
            get {
                return ResourceManager.GetString("labelInsertAtStartEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Insert hangers.
        /// </summary>
        internal static string labelInsertDetails {
            get {
                return ResourceManager.GetString("labelInsertDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Interior host:.
        /// </summary>
        internal static string labelIntersectionCategory {
            get {
                return ResourceManager.GetString("labelIntersectionCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Interior host family&amp;type :.
        /// </summary>
        internal static string labelIntersectionFamilyAndType {
            get {
                return ResourceManager.GetString("labelIntersectionFamilyAndType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Justification:.
        /// </summary>
        internal static string labelJustification {
            get {
                return ResourceManager.GetString("labelJustification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Insertions through:.
        /// </summary>
        internal static string labelLayoutDirection {
            get {
                return ResourceManager.GetString("labelLayoutDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Layout rule:.
        /// </summary>
        internal static string labelLayoutRule {
            get {
                return ResourceManager.GetString("labelLayoutRule", resourceCulture);
            }
        }
        
        internal static string labelLayoutValue {
            get {
                return ResourceManager.GetString("labelLayoutValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Location:.
        /// </summary>
        internal static string labelLocation {
            get {
                return ResourceManager.GetString("labelLocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Max distance:.
        /// </summary>
        internal static string labelMaximalSearchingDistance {
            get {
                return ResourceManager.GetString("labelMaximalSearchingDistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Rotate:.
        /// </summary>
        internal static string labelRotate {
            get {
                return ResourceManager.GetString("labelRotate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Side Offset:.
        /// </summary>
        internal static string labelSideOffset {
            get {
                return ResourceManager.GetString("labelSideOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Start Offset:.
        /// </summary>
        internal static string labelStartOffset {
            get {
                return ResourceManager.GetString("labelStartOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Type:.
        /// </summary>
        internal static string labelType {
            get {
                return ResourceManager.GetString("labelType", resourceCulture);
            }
        }
    }
}
