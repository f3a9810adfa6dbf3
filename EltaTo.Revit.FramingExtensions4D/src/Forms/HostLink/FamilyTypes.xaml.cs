/*
 * Hosts the family types view as a user control. Its only state is a TypesConfig dependency
 * property, defaulting to null, through which parent elements and the XAML bind the shared types
 * configuration.
 */
using System.Windows;
using System.Windows.Controls;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;

namespace EltaTo.Revit.FramingExtensions4D.Forms.HostLink
{
    /// <summary>
    /// Interaction logic for FamilyTypes.xaml
    /// </summary>
    public partial class FamilyTypes : UserControl
    {
        #region Properties

        /// <summary>
        /// Registered with FamilyTypes as owner, so it is separate from the same-named property on
        /// FamilyTypeLayersSettings.
        /// </summary>
        public static readonly DependencyProperty TypesConfigProperty =
            DependencyProperty.Register(nameof(TypesConfig), typeof(FrameHostTypesMegaConfig), typeof(FamilyTypes), new PropertyMetadata(null));

        public FrameHostTypesMegaConfig TypesConfig
        {
            get => (FrameHostTypesMegaConfig)GetValue(TypesConfigProperty);
            set => SetValue(TypesConfigProperty, value);
        }
        #endregion // Properties

        #region Constructor

        /// <summary>
        /// constructor
        /// </summary>
        public FamilyTypes()
        {
            InitializeComponent();
        }

        #endregion // Constructor
   }
}
