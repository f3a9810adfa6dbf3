/*
 * Hosts the join preview canvas and redraws it whenever the data context changes, the Items
 * collection changes, or Items reports a property change. Each redraw picks a drawer from the
 * JoinType identity and the CustomJoinVm data context and hands it the named canvas, which the
 * drawer clears and refills. The checks run in a fixed order, and the first match wins.
 */
using System.Collections.Specialized;
using System.Runtime.ExceptionServices;
using System.Windows;
using System.Windows.Controls;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.DrawStrategies;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using EltaTo.Wpf.Extensions.EventsHandlers;
using Point = System.Windows.Point;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls
{
    /// <summary>
    /// Lógica de interacción para PreviewOpening.xaml
    /// </summary>
    public partial class PreviewOpening : UserControl
    {
        /// <summary>
        /// The default value is one CustomJoinTypeIdentity built at registration and shared by
        /// every control that never sets JoinType. No change callback is registered, so setting
        /// JoinType alone does not redraw the canvas.
        /// </summary>
        public static readonly DependencyProperty JoinTypeProperty =
            DependencyProperty.Register(nameof(JoinType),
                                        typeof(CustomJoinTypeIdentity), typeof(PreviewOpening),
                                        new PropertyMetadata(new CustomJoinTypeIdentity(WallJoinType.L, GLOBAL_STATE.IsWoodTool(), CustomJoinVmRepository.GetNoneConfigurationType())));


        public CustomJoinTypeIdentity JoinType
        {
            get { return (CustomJoinTypeIdentity)GetValue(JoinTypeProperty); }
            set { SetValue(JoinTypeProperty, value); }
        }

        public PreviewOpening()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters: a nogging that draws like a stud falls through to the plate, header/sill
        /// and reinforcement checks. Anything unmatched uses the wall-end drawer, and a new drawer
        /// is created for each redraw.
        /// </summary>
        private void CustomJoinChanged()
        {
            if (JoinType.IsNogging() && !JoinType.DrawLikeStud())
            {
                var user = new CustomJoinNoggings(canvas);
                user.CustomJoinChanged(DataContext as CustomJoinVm,JoinType);
                return;
            }

            if (JoinType.IsPlate())
            {
                var plates = new CustomJoinPlates(canvas);
                plates.CustomJoinChanged(DataContext as CustomJoinVm, JoinType);
                return;
            }
            
            if (JoinType.IsCustomHeadersSills())
            {
                var customJoinHeaders = new CustomJoinHeaders(canvas);
                customJoinHeaders.CustomJoinChanged(DataContext as CustomJoinVm, JoinType);
                return;
            }

            if (IsWallReinfocementJoin())
            {
                var wallReinforcement = new CustomJoinReinforcement(canvas);
                wallReinforcement.CustomJoinChanged(DataContext as CustomJoinVm, JoinType);
                return;
            }
            
            var customJoin = new CustomJoinWallEndJoins(canvas);
            customJoin.CustomJoinChanged(DataContext as CustomJoinVm,JoinType);
        }

        /// <summary>
        /// A DataContext that is not a CustomJoinVm makes this throw a NullReferenceException.
        /// </summary>
        private bool IsWallReinfocementJoin()
        {
           return (DataContext as CustomJoinVm).IsWallReinforcementEnviroment;
        }

        private void PreviewOpening_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                var customJoin = DataContext as CustomJoinVm;
                if (customJoin != null)
                {
                    // Each handler is wrapped by EventHandlerUtils.MakeWeakSpecial together with a
                    // callback that unsubscribes it from Items.
                    customJoin.Items.CollectionChanged += EventHandlerUtils.MakeWeakSpecial<NotifyCollectionChangedEventHandler>(
                        CollectionChanged,
                        h => { customJoin.Items.CollectionChanged -= CollectionChanged; });

                    customJoin.Items.PropertyChanged += EventHandlerUtils.MakeWeakSpecial<System.ComponentModel.PropertyChangedEventHandler>(
                        PropertyChanged,
                        h => { customJoin.Items.PropertyChanged -= PropertyChanged; }
                    );

                }

                // The redraw runs even when the data context is not a CustomJoinVm. Any exception
                // from it, or from subscribing, is swallowed by the empty catch, leaving the
                // canvas as the drawer left it.
                CustomJoinChanged();
            }
            catch
            {
            }
           
        }

        /// <summary>
        /// Any reported property change on Items triggers a full redraw, without checking the
        /// property name.
        /// </summary>
        private void PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            CustomJoinChanged();
        }

        private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            CustomJoinChanged();
        }
    }
}
