/*
 * Holds the settings for adding details on vertical faces and keeps them in an XML file in
 * application data between sessions. Load reads that file or, failing that, builds a new config,
 * and then a view model initializes it against the open document. Persist copies the chosen type
 * from RP into DefaultType, lets the view model update the default stud sides, and writes the
 * object back to the same file. The XmlIgnore rule parameters are not written to the file, and
 * Persist needs RP to be set.
 */
using System;
using System.Xml.Serialization;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.Library;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using StudType = EltaTo.Revit.FramingExtensions4D.Classes.Mark.StudType;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    public class DetailOnVerticalConfig
    {
        public string DefaultType = "";

        public StudTypesSelectItemModel StudTypes { get; set; } = StudTypesSelectItemModel.GetStudTypes();

        public StudTypesSelectItemModel PlateTypes { get; set; } = StudTypesSelectItemModel.GetPlateTypes();

        public double BottomStartOffset { get; set; } = 0.656167979;

        public int TotalAmount { get; set; } = 5;

        public double DistanceSpacing { get; set; } = 1.31233596;

        public CommonTypeInfoBase TypeInfo { get; set; }

        public bool AddDetailsIfStudsAreNested { get; set; }

        public bool AddDetailsIfPlatesAreNested { get; set; }

        /// <summary>
        /// In the wood tool, plain left and right sides are turned into their frame-relative
        /// counterparts when read, and the result is stored in the field, so a later save writes
        /// the converted value. For example, a loaded FromRight is returned and saved as
        /// FromFrameRight. Outside the wood tool the stored value is returned as is.
        /// </summary>
        public OffsetFromType DefaultStudSide
        {
            get
            {
                if (GLOBAL_STATE.IsWoodTool())
                {
                    if (_defaultStudSide == OffsetFromType.FromLeft)
                        _defaultStudSide = OffsetFromType.FromFrameLeft;

                    if (_defaultStudSide == OffsetFromType.FromRight)
                        _defaultStudSide = OffsetFromType.FromFrameRight;
                }

                return _defaultStudSide;
            }
            set => _defaultStudSide = value;
        }

        public double RotateAngle { get; set; }

        public bool FlipWorkPlane { get; set; }

        private UIDocument uiDoc;

        public DefaultConfig.ViewModel.InsertLocation DefaultPlateSide;

        public OriginPointType DefaultOriginPointType;

        private OffsetFromType _defaultStudSide;

        /// <summary>
        /// Switching this off also clears AddMultiple, so multiple insertion goes off together with
        /// this option; switching it on leaves AddMultiple unchanged.
        /// </summary>
        public bool CalculateOffsetFromAnotherPickedElement
        {
            get => _calculateOffsetFromAnotherPickedElement;
            set
            {
                if (!value && AddMultiple)
                    AddMultiple = false;

                _calculateOffsetFromAnotherPickedElement = value;
            }
        }

        private bool _calculateOffsetFromAnotherPickedElement;


        public bool AddMultiple { get; set; }

        #region Unpersisted fields

        [XmlIgnore]
        public RuleParameterExtended RP { get; set; }

        [XmlIgnore]
        public RuleParameterExtended RpStudSide { get; set; }

        [XmlIgnore]
        public RuleParameterExtended RpPlateSide { get; set; }
        
        [XmlIgnore]
        public RuleParameterExtended RpOriginPoint { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to read the saved file; this one
        /// skips view-model setup, which Load runs afterward.
        /// </summary>
        public DetailOnVerticalConfig()
        {
        }

        public DetailOnVerticalConfig(UIDocument doc, TypesFilter typesFilter)
        {
            var vm = new DetailOnVerticalConfigVm(this);
            vm.Init(doc, typesFilter);
        }

        #endregion

        #region Public methods

        public void Persist()
        {
            try
            {
                // If RP is null or any step throws, the remaining steps are skipped and no error
                // reaches the caller.
                DefaultType = RP.ValueString;
                var vm = new DetailOnVerticalConfigVm(this);
                vm.UpdateDefaultStudsSides();
                EltaTo.Utilities.AppDomainUtils.ApplicationData.SerializeXml(this, "AddDetailsOnVerticalConfig.xml");
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Static method

        /// <summary>
        /// Never returns null. A missing, unreadable or wrongly typed file falls back to a new
        /// config, and both branches initialize through the view model with the document and no
        /// types filter.
        /// </summary>
        public static DetailOnVerticalConfig Load(UIDocument uiDoc)
        {
            DetailOnVerticalConfig config = null;
            try
            {
                config = EltaTo.Utilities.AppDomainUtils.ApplicationData.DeserializeXml(typeof(DetailOnVerticalConfig), "AddDetailsOnVerticalConfig.xml") as DetailOnVerticalConfig;

            }
            catch
            {
            }

            if (config == null)
            {

                config = new DetailOnVerticalConfig(uiDoc, null);
            }
            else
            {
                var vm = new DetailOnVerticalConfigVm(config);
                vm.Init(uiDoc, null);
            }
            return config;
        }

        /// <summary>
        /// Returns null when TypeInfo is not set; otherwise TypeInfo picks the symbol for the given
        /// layer width.
        /// </summary>
        public FamilySymbol GetSymbol(Document doc, double currentLayerWidth)
        {
            return TypeInfo?.GetFramingSymbol(doc, currentLayerWidth, false);
        }
        #endregion

        /// <summary>
        /// Replaces an old WallEndStud entry with the two segment stud types, and both take its
        /// selected flag. Each is inserted at index 0, so [WallEndStud(on), VerticalStud(off)]
        /// becomes [WallEndSegmentStud(on), WallStartSegmentStud(on), VerticalStud(off)]. Lists
        /// without WallEndStud are left as they are, errors are swallowed, and the same instance is
        /// returned.
        /// </summary>
        public static DetailOnVerticalConfig OnDeserializedMigrateSettings(DetailOnVerticalConfig config)
        {
            // Migration from single 'segment' into twice 'segments'
            try
            {
                var isWallEndStudSelected = config.StudTypes.SelectedStudTypes.Find(x => x.Item == StudType.WallEndStud);
                if (isWallEndStudSelected != null)
                {
                    config.StudTypes.SelectedStudTypes
                        .RemoveAll(x => x.Item == StudType.WallEndStud);  // delete old segment that is not needed anymore

                    config.StudTypes.SelectedStudTypes.Insert(0,
                        new SelectItemModel<StudType>(StudType.WallStartSegmentStud, isWallEndStudSelected.IsSelected)); // add queue of new segments
                    config.StudTypes.SelectedStudTypes.Insert(0,
                        new SelectItemModel<StudType>(StudType.WallEndSegmentStud, isWallEndStudSelected.IsSelected)); // add queue of new segments
                }
            }
            catch
            {
            }
            return config;
        }
    }
}
