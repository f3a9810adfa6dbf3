/*
 * Draws a custom join onto the canvas, choosing a drawing class from JoinType and the CustomJoinVm
 * DataContext. When DataContext changes, the control subscribes to the view model's Items
 * collection and property notifications and redraws. Each later notification redraws again through
 * CustomJoinChanged. Every redraw creates a new drawing object over the same canvas.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using EltaTo.Revit.FramingExtensions4D.FramingJoins;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Ac.Mui;
using Ac.Products;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.DrawStrategies;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using Color = System.Windows.Media.Color;
using Point = System.Windows.Point;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using System.Collections.Specialized;
using EltaTo.Wpf.Extensions.EventsHandlers;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using System.Windows.Markup;
using System.ComponentModel;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls
{
    /// <summary>
    /// Interaction logic for PreviewJoins.xaml
    /// </summary>
    public partial class PreviewJoins : UserControl
    {
        public PreviewJoins()
        {
            InitializeComponent();
        }

        public CustomJoinTypeIdentity JoinType
        {
            get { return (CustomJoinTypeIdentity)GetValue(JoinTypeProperty); }
            set { SetValue(JoinTypeProperty, value); }
        }

        /// <summary>
        /// The default is an L wall join with the none configuration. IsWoodTool is evaluated once,
        /// when the property is registered. No change callback is set, so assigning JoinType alone
        /// does not redraw; the next DataContext change or Items notification does.
        /// </summary>
        public static readonly DependencyProperty JoinTypeProperty = DependencyProperty.Register("JoinType", typeof(CustomJoinTypeIdentity), typeof(PreviewJoins), new PropertyMetadata(new CustomJoinTypeIdentity(WallJoinType.L, GLOBAL_STATE.IsWoodTool(), CustomJoinVmRepository.GetNoneConfigurationType())));

        /// <summary>
        /// The order of checks decides the drawer. Noggings come first unless they are drawn like
        /// studs, then plates, then headers and sills, then wall reinforcement. Anything left, such
        /// as a stud-like nogging that matches no later check, is drawn as a wall end join.
        /// </summary>
        private void CustomJoinChanged()
        {
            if (JoinType.IsNogging() && !JoinType.DrawLikeStud())
            {
                new CustomJoinNoggings(canvas).CustomJoinChanged(DataContext as CustomJoinVm, JoinType);
            }
            else if (JoinType.IsPlate())
            {
                new CustomJoinPlates(canvas).CustomJoinChanged(DataContext as CustomJoinVm, JoinType);
            }
            else if (JoinType.IsCustomHeadersSills())
            {
                new CustomJoinHeaders(canvas).CustomJoinChanged(DataContext as CustomJoinVm, JoinType);
            }
            else if (IsWallReinfocementJoin())
            {
                new CustomJoinReinforcement(canvas).CustomJoinChanged(DataContext as CustomJoinVm, JoinType);
            }
            else
            {
                new CustomJoinWallEndJoins(canvas).CustomJoinChanged(DataContext as CustomJoinVm, JoinType);
            }
        }

        private bool IsWallReinfocementJoin()
        {
            // Reads the flag from the view model, so a DataContext that is not a CustomJoinVm
            // makes the cast yield null.
            return (DataContext as CustomJoinVm).IsWallReinforcementEnviroment;
        }

        #region Subscribe ViewModel

        private void PreviewJoins_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // Subscribe to the new view model
                if (DataContext is CustomJoinVm customJoin)
                {
                    // Both collection changes and property changes on Items trigger a redraw. Each
                    // wrapper is given a callback that detaches from this same view model's Items.
                    customJoin.Items.CollectionChanged += EventHandlerUtils.MakeWeakSpecial<NotifyCollectionChangedEventHandler>(CollectionChanged, handler => { customJoin.Items.CollectionChanged -= CollectionChanged; });
                    customJoin.Items.PropertyChanged += EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(PropertyChanged, handler => { customJoin.Items.PropertyChanged -= PropertyChanged; });
                }

                // Redraws at once for the new DataContext. Any exception from drawing is swallowed
                // by the catch below.
                CustomJoinChanged();
            }
            catch
            {
                //ignore
            }
        }

        private void PropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            CustomJoinChanged();
        }

        private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            CustomJoinChanged();
        }

        #endregion
    }
}
