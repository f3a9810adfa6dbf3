namespace EltaTo.Revit.FramingExtensions4D.Resources.ML {
    
    
    /// <summary>
    /// The warnings of smart assemblies, looked up in the resources of the culture set.
    /// </summary>
    internal class SmartAssemblies {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal SmartAssemblies() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("EltaTo.Revit.FramingExtensions4D.Resources.ML.SmartAssemblies", typeof(SmartAssemblies).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string warnAssemblyViewCreationNotAllowed {
            get {
                return ResourceManager.GetString("warnAssemblyViewCreationNotAllowed", resourceCulture);
            }
        }

        internal static string warnCalculateAssemblyWeightFailed {
            get {
                return ResourceManager.GetString("warnCalculateAssemblyWeightFailed", resourceCulture);
            }
        }

        internal static string warnDimensonTypeNotFoundnCurrentProject {
            get {
                return ResourceManager.GetString("warnDimensonTypeNotFoundnCurrentProject", resourceCulture);
            }
        }

        internal static string warnMainElementHasNoMaterial {
            get {
                return ResourceManager.GetString("warnMainElementHasNoMaterial", resourceCulture);
            }
        }

        internal static string warnMainElementMaterialDoesNotMatchAnyFaceMaterial {
            get {
                return ResourceManager.GetString("warnMainElementMaterialDoesNotMatchAnyFaceMaterial", resourceCulture);
            }
        }

        internal static string warnNoAssemblyRotationTransformSet {
            get {
                return ResourceManager.GetString("warnNoAssemblyRotationTransformSet", resourceCulture);
            }
        }

        internal static string warnSettingAssemblyViewNameFailed {
            get {
                return ResourceManager.GetString("warnSettingAssemblyViewNameFailed", resourceCulture);
            }
        }

        internal static string warnTextNoteTypeNotFoundInCurrentProject {
            get {
                return ResourceManager.GetString("warnTextNoteTypeNotFoundInCurrentProject", resourceCulture);
            }
        }

        internal static string warnViewTemplateIsInvalidForView {
            get {
                return ResourceManager.GetString("warnViewTemplateIsInvalidForView", resourceCulture);
            }
        }

        internal static string warnViewTemplateNotFoundInCurrentProject {
            get {
                return ResourceManager.GetString("warnViewTemplateNotFoundInCurrentProject", resourceCulture);
            }
        }
    }
}
