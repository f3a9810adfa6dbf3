/*
 * Provides an expand button whose IsExpanded dependency property starts false and flips on each
 * click, so other elements can bind to it to show or hide content.
 */
using System.Windows;
using System.Windows.Controls;
using Ac.Gui.Controls;
using Ac.Mui;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;

namespace EltaTo.Revit.FramingExtensions4D.Forms.HostLink
{
    /// <summary>
    /// Interaction logic for HostLinkButton.xaml
    /// </summary>
    public partial class HostLinkButton : UserControl
    {
        #region Properties

        /// <summary>
        /// FrameworkPropertyMetadata with no flags does not bind two-way by default, so a parent
        /// binding needs Mode=TwoWay to receive the toggled value.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register(nameof(IsExpanded), typeof(bool), typeof(HostLinkButton), new FrameworkPropertyMetadata(false));

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        #endregion //Properties

        #region Contructors

        /// <summary>
        /// constructor
        /// </summary>
        public HostLinkButton()
        {
            InitializeComponent();
        }

        #endregion // Constructors

        #region Methods

        /// <summary>
        /// Called when user clicks the expand ui button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleButtonClicked(object sender, RoutedEventArgs e)
        {
            // Goes through SetValue, so each click raises a property change that reaches bindings
            // on IsExpanded.
            IsExpanded = !IsExpanded;
        }

        #endregion //Methods
    }
}
