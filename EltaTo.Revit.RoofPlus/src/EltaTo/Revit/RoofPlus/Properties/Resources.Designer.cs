namespace EltaTo.Revit.RoofPlus.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("EltaTo.Revit.RoofPlus.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string ApplicationData_ProductG51 {
            get {
                return ResourceManager.GetString("ApplicationData_ProductG51", resourceCulture);
            }
        }

        internal static string ApplicationData_SubProductG51 {
            get {
                return ResourceManager.GetString("ApplicationData_SubProductG51", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap cAddDetailsOnVerticalFace32 {
            get {
                object obj = ResourceManager.GetObject("cAddDetailsOnVerticalFace32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cAddSecondaryFrame32 {
            get {
                object obj = ResourceManager.GetObject("cAddSecondaryFrame32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cApplySheathing32 {
            get {
                object obj = ResourceManager.GetObject("cApplySheathing32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cCalculateAssemblyDimensions32 {
            get {
                object obj = ResourceManager.GetObject("cCalculateAssemblyDimensions32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cCalculateFrameElementsMass32 {
            get {
                object obj = ResourceManager.GetObject("cCalculateFrameElementsMass32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cChageWallJoinTParametersDEBUG32 {
            get {
                object obj = ResourceManager.GetObject("cChageWallJoinTParametersDEBUG32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cChangeToDefaultWallFraming32 {
            get {
                object obj = ResourceManager.GetObject("cChangeToDefaultWallFraming32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cCheckCustomConnections32 {
            get {
                object obj = ResourceManager.GetObject("cCheckCustomConnections32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cCheckWallFramings16 {
            get {
                object obj = ResourceManager.GetObject("cCheckWallFramings16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cConfigs16 {
            get {
                object obj = ResourceManager.GetObject("cConfigs16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cConfigureHipValley16 {
            get {
                object obj = ResourceManager.GetObject("cConfigureHipValley16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cConfigureHipValley32 {
            get {
                object obj = ResourceManager.GetObject("cConfigureHipValley32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cConfigurePaths16 {
            get {
                object obj = ResourceManager.GetObject("cConfigurePaths16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cCreateAssembly32 {
            get {
                object obj = ResourceManager.GetObject("cCreateAssembly32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cCreateMultiHostAssembly32 {
            get {
                object obj = ResourceManager.GetObject("cCreateMultiHostAssembly32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cCreateSipPartAssembly32 {
            get {
                object obj = ResourceManager.GetObject("cCreateSipPartAssembly32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cDeleteAllGirders16 {
            get {
                object obj = ResourceManager.GetObject("cDeleteAllGirders16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cDeleteAllRidges16 {
            get {
                object obj = ResourceManager.GetObject("cDeleteAllRidges16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cDeleteDetailsOnVerticalFace32 {
            get {
                object obj = ResourceManager.GetObject("cDeleteDetailsOnVerticalFace32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cDeleteFrame16 {
            get {
                object obj = ResourceManager.GetObject("cDeleteFrame16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cDeleteHipValley16 {
            get {
                object obj = ResourceManager.GetObject("cDeleteHipValley16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cDeleteRidge16 {
            get {
                object obj = ResourceManager.GetObject("cDeleteRidge16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cDeleteRoofToPanels16 {
            get {
                object obj = ResourceManager.GetObject("cDeleteRoofToPanels16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cDeleteSleepers16 {
            get {
                object obj = ResourceManager.GetObject("cDeleteSleepers16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cDetailConfiguration32 {
            get {
                object obj = ResourceManager.GetObject("cDetailConfiguration32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cDisassembleAssembly32 {
            get {
                object obj = ResourceManager.GetObject("cDisassembleAssembly32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cEditElements32 {
            get {
                object obj = ResourceManager.GetObject("cEditElements32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cEHelp16 {
            get {
                object obj = ResourceManager.GetObject("cEHelp16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cElementNumberingSetup32 {
            get {
                object obj = ResourceManager.GetObject("cElementNumberingSetup32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cFrameAllAditionalLayers32 {
            get {
                object obj = ResourceManager.GetObject("cFrameAllAditionalLayers32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cFrameHostNumbering32 {
            get {
                object obj = ResourceManager.GetObject("cFrameHostNumbering32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cFrameNailerLayers32 {
            get {
                object obj = ResourceManager.GetObject("cFrameNailerLayers32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cFrameSidingLayers32 {
            get {
                object obj = ResourceManager.GetObject("cFrameSidingLayers32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cFrameWallEnds32 {
            get {
                object obj = ResourceManager.GetObject("cFrameWallEnds32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cFramingConfiguration32 {
            get {
                object obj = ResourceManager.GetObject("cFramingConfiguration32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cInsertAllRidges16 {
            get {
                object obj = ResourceManager.GetObject("cInsertAllRidges16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cInsertAllRidgesRoofing16 {
            get {
                object obj = ResourceManager.GetObject("cInsertAllRidgesRoofing16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cInsertGirder16 {
            get {
                object obj = ResourceManager.GetObject("cInsertGirder16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cInsertHipValley16 {
            get {
                object obj = ResourceManager.GetObject("cInsertHipValley16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cInsertHipValleyBetweenTwoRoofs16 {
            get {
                object obj = ResourceManager.GetObject("cInsertHipValleyBetweenTwoRoofs16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cInsertHipValleyCapsBetweenTwoFaces16 {
            get {
                object obj = ResourceManager.GetObject("cInsertHipValleyCapsBetweenTwoFaces16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cInsertHipValleyRoofing16 {
            get {
                object obj = ResourceManager.GetObject("cInsertHipValleyRoofing16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cInsertRidge16 {
            get {
                object obj = ResourceManager.GetObject("cInsertRidge16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cInsertRidgeRoofing16 {
            get {
                object obj = ResourceManager.GetObject("cInsertRidgeRoofing16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cInsertSleeper16 {
            get {
                object obj = ResourceManager.GetObject("cInsertSleeper16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cLoadAnnotationSymbols16 {
            get {
                object obj = ResourceManager.GetObject("cLoadAnnotationSymbols16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cLoadFamiliesAndSchedules16 {
            get {
                object obj = ResourceManager.GetObject("cLoadFamiliesAndSchedules16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cMarkAllFramesByNumberingSetup32 {
            get {
                object obj = ResourceManager.GetObject("cMarkAllFramesByNumberingSetup32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cModify16 {
            get {
                object obj = ResourceManager.GetObject("cModify16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cModifyFrame32 {
            get {
                object obj = ResourceManager.GetObject("cModifyFrame32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cModifyGirder16 {
            get {
                object obj = ResourceManager.GetObject("cModifyGirder16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cModifyJoinedOpening32 {
            get {
                object obj = ResourceManager.GetObject("cModifyJoinedOpening32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cModifyLogs16 {
            get {
                object obj = ResourceManager.GetObject("cModifyLogs16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cModifyMultiOpening32 {
            get {
                object obj = ResourceManager.GetObject("cModifyMultiOpening32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cModifyOneOpeningOfJoinedOpening32 {
            get {
                object obj = ResourceManager.GetObject("cModifyOneOpeningOfJoinedOpening32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cModifyPartSplit32 {
            get {
                object obj = ResourceManager.GetObject("cModifyPartSplit32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cModifySingleJoinedOpeningJoin32 {
            get {
                object obj = ResourceManager.GetObject("cModifySingleJoinedOpeningJoin32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cModifyStructuralConnections16 {
            get {
                object obj = ResourceManager.GetObject("cModifyStructuralConnections16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cModifyStructuralFramings16 {
            get {
                object obj = ResourceManager.GetObject("cModifyStructuralFramings16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cNonSheathingPartConfigurationForm32 {
            get {
                object obj = ResourceManager.GetObject("cNonSheathingPartConfigurationForm32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cOpenDimensioningPlane32 {
            get {
                object obj = ResourceManager.GetObject("cOpenDimensioningPlane32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cPartConfigurationForm32 {
            get {
                object obj = ResourceManager.GetObject("cPartConfigurationForm32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cPartNumbering32 {
            get {
                object obj = ResourceManager.GetObject("cPartNumbering32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cPurgeFreeDetailViews32 {
            get {
                object obj = ResourceManager.GetObject("cPurgeFreeDetailViews32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap CreateAssembly32 {
            get {
                object obj = ResourceManager.GetObject("CreateAssembly32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cResetAllParts32 {
            get {
                object obj = ResourceManager.GetObject("cResetAllParts32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cResetParts32 {
            get {
                object obj = ResourceManager.GetObject("cResetParts32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cResetPartsNotPredefinedToBeFramed32 {
            get {
                object obj = ResourceManager.GetObject("cResetPartsNotPredefinedToBeFramed32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cRevitTemplateFilePathConfiguration16 {
            get {
                object obj = ResourceManager.GetObject("cRevitTemplateFilePathConfiguration16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cSaveFramingAsConfiguration32 {
            get {
                object obj = ResourceManager.GetObject("cSaveFramingAsConfiguration32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cSetLowestFramingPoint16 {
            get {
                object obj = ResourceManager.GetObject("cSetLowestFramingPoint16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cSettings16 {
            get {
                object obj = ResourceManager.GetObject("cSettings16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string cSettings32 {
            get {
                return ResourceManager.GetString("cSettings32", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap cShowAdditionalElementsFloatingMenu32 {
            get {
                object obj = ResourceManager.GetObject("cShowAdditionalElementsFloatingMenu32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cShowAdditionalElementsFloatingMenuRibbon32 {
            get {
                object obj = ResourceManager.GetObject("cShowAdditionalElementsFloatingMenuRibbon32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cShowAlignElementsFloatingMenu32 {
            get {
                object obj = ResourceManager.GetObject("cShowAlignElementsFloatingMenu32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cShowAssemblies32 {
            get {
                object obj = ResourceManager.GetObject("cShowAssemblies32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cShowBraceElementsFloatingMenu32 {
            get {
                object obj = ResourceManager.GetObject("cShowBraceElementsFloatingMenu32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cShowCutDeleteMoveElementsFloatingMenu32 {
            get {
                object obj = ResourceManager.GetObject("cShowCutDeleteMoveElementsFloatingMenu32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cShowDetailsFloatingMenu32 {
            get {
                object obj = ResourceManager.GetObject("cShowDetailsFloatingMenu32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cShowMirrorGroupMenu32 {
            get {
                object obj = ResourceManager.GetObject("cShowMirrorGroupMenu32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cShowPartAssemblyFloatingMenu32 {
            get {
                object obj = ResourceManager.GetObject("cShowPartAssemblyFloatingMenu32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cShowSelectElementsFloatingMenu32 {
            get {
                object obj = ResourceManager.GetObject("cShowSelectElementsFloatingMenu32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cShowSplitElementsFloatingMenu32 {
            get {
                object obj = ResourceManager.GetObject("cShowSplitElementsFloatingMenu32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cSmartTaggingConfiguration32 {
            get {
                object obj = ResourceManager.GetObject("cSmartTaggingConfiguration32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cSplitOnePartOnTheFly32 {
            get {
                object obj = ResourceManager.GetObject("cSplitOnePartOnTheFly32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cSplitParts32 {
            get {
                object obj = ResourceManager.GetObject("cSplitParts32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cSplitRoofToPanels16 {
            get {
                object obj = ResourceManager.GetObject("cSplitRoofToPanels16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cTransferProjectStandarts16 {
            get {
                object obj = ResourceManager.GetObject("cTransferProjectStandarts16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cTrimmExtendElement32 {
            get {
                object obj = ResourceManager.GetObject("cTrimmExtendElement32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cTrimmExtendRunsOfElements32 {
            get {
                object obj = ResourceManager.GetObject("cTrimmExtendRunsOfElements32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cTrimToFace32 {
            get {
                object obj = ResourceManager.GetObject("cTrimToFace32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cUpdateAssemblies32 {
            get {
                object obj = ResourceManager.GetObject("cUpdateAssemblies32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cUpdateAssembliesPartially32 {
            get {
                object obj = ResourceManager.GetObject("cUpdateAssembliesPartially32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cUpdateFrame16 {
            get {
                object obj = ResourceManager.GetObject("cUpdateFrame16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cUpdateFrameByMaxSpacing16 {
            get {
                object obj = ResourceManager.GetObject("cUpdateFrameByMaxSpacing16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cUpdatePartsParameters32 {
            get {
                object obj = ResourceManager.GetObject("cUpdatePartsParameters32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cUpdateSipAssembly32 {
            get {
                object obj = ResourceManager.GetObject("cUpdateSipAssembly32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cWallLink16 {
            get {
                object obj = ResourceManager.GetObject("cWallLink16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap cWorkshopDrawingConfig32 {
            get {
                object obj = ResourceManager.GetObject("cWorkshopDrawingConfig32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FrameRoof32 {
            get {
                object obj = ResourceManager.GetObject("FrameRoof32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap icon_16x16_about {
            get {
                object obj = ResourceManager.GetObject("icon_16x16_about", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap icon_16x16_FileLocation {
            get {
                object obj = ResourceManager.GetObject("icon_16x16_FileLocation", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap icon_16x16_help {
            get {
                object obj = ResourceManager.GetObject("icon_16x16_help", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap icon_16x16_ImportFromTemplate {
            get {
                object obj = ResourceManager.GetObject("icon_16x16_ImportFromTemplate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap icon_16x16_ManageFrameHosts {
            get {
                object obj = ResourceManager.GetObject("icon_16x16_ManageFrameHosts", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap icon_16x16_SmartDimensions {
            get {
                object obj = ResourceManager.GetObject("icon_16x16_SmartDimensions", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap icon_16x16_TemplateFileLocation {
            get {
                object obj = ResourceManager.GetObject("icon_16x16_TemplateFileLocation", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap InsertRafters32 {
            get {
                object obj = ResourceManager.GetObject("InsertRafters32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap labelAlignTrimCut32 {
            get {
                object obj = ResourceManager.GetObject("labelAlignTrimCut32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap NumberElements32 {
            get {
                object obj = ResourceManager.GetObject("NumberElements32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap RecommendedUpdate {
            get {
                object obj = ResourceManager.GetObject("RecommendedUpdate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap RecommendedUpdate32 {
            get {
                object obj = ResourceManager.GetObject("RecommendedUpdate32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap roof_16x16 {
            get {
                object obj = ResourceManager.GetObject("roof_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap roof_32x32 {
            get {
                object obj = ResourceManager.GetObject("roof_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap SplitParts32 {
            get {
                object obj = ResourceManager.GetObject("SplitParts32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
