/*
 * Builds the proficiency button in code. The button takes its style from the given window's
 * resources, and its content is a two-column grid. The grid holds the model's title on the left
 * and a round indicator filled from the model's colour on the right. Its rim is darkened through
 * DarkenColor. The constants tie the sizes together, so the columns fit the button width.
 */
using EltaTo.CommonControls.UI.UserProficiencySettings.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using EltaTo.CommonControls.Resources;

namespace EltaTo.CommonControls.UI.UserProficiencySettings
{
    public static class UserProficiencyButtonCreator
    {
        #region Public constants
        
        /// <summary>
        /// The 130 width equals the title column minimum (104) plus the indicator column (16 + 10 =
        /// 26).
        /// </summary>
        public const double width = 130;
        public const double height = 27;

        public const double indicatorEllipiseSize = 16;
        public const double indicatorEllipiseMargin = 10;
        
        #endregion
        
        #region Public methods
        
        /// <summary>
        /// FindResource throws if "BaseButtonStyle" cannot be found from the window, so the window
        /// must be able to resolve that style.
        /// </summary>
        public static System.Windows.Controls.Button CreateUserProficiencyButton(UserProficiencySettingsModel uPSettings, Window window)
        {
            var button = new System.Windows.Controls.Button();
            button.Style = (Style)window.FindResource("BaseButtonStyle");
            button.Content = GetButtonContentGrid(uPSettings);
            button.HorizontalAlignment = HorizontalAlignment.Right;
            button.Width = width;
            // MinHeight and Height are both 27, so the button keeps a fixed height.
            button.MinHeight = height;
             
            button.Height = height;
            button.FontSize = 11;
            
            button.Padding = new Thickness(0);
            button.Margin = new Thickness(0);

            // OpenType weight 350 sits between Light (300) and Normal (400).
            button.FontWeight = FontWeight.FromOpenTypeWeight(350);
            
            return button;
        }
        
        #endregion
        
        #region Helper methods

        /// <summary>
        /// The title column takes the remaining star space but never drops below 104. The indicator
        /// column is fixed at 26, which leaves room for the 16-unit circle and its 10-unit right
        /// margin.
        /// </summary>
        public static Grid GetButtonContentGrid(UserProficiencySettingsModel currentLevel)
        {
            Grid grid = new Grid();
            
            ColumnDefinition columnTitle = new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star),
                MinWidth = 104
            };
                
            ColumnDefinition columnIndicator = new ColumnDefinition
            {
                Width = new GridLength(indicatorEllipiseSize + indicatorEllipiseMargin),
                MinWidth = indicatorEllipiseSize + indicatorEllipiseMargin
            };
            
            RowDefinition row = new RowDefinition
            {
                Height = GridLength.Auto
            };

            Label label = new Label
            {
                Content = currentLevel.GetMainTitle(),
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center
            };
            
            // A right margin of 10 keeps the circle off the button edge, inside the 26-wide
            // column.
            Ellipse ellipse = new Ellipse
            {
                Width = indicatorEllipiseSize,
                Height = indicatorEllipiseSize,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Right,
                Margin = new Thickness(0, 0, indicatorEllipiseMargin, 0),
                Fill = new RadialGradientBrush
                {
                    GradientOrigin = new Point(0.15, 0.85),
                    GradientStops =
                    {
                        new GradientStop
                        {
                            // The colour stays flat out to 75% of the radius, then shades toward a
                            // copy darkened by 25% at the rim.
                            Offset = 0.75,
                            Color = currentLevel.GetIndicatorColor()
                        },
                        new GradientStop
                        {
                            Offset = 1.0,
                            Color = DarkenColor(currentLevel.GetIndicatorColor(), 25)
                        }
                    }
                }
            };
            
            grid.ColumnDefinitions.Add(columnTitle);
            grid.ColumnDefinitions.Add(columnIndicator);
            grid.RowDefinitions.Add(row);
            
            grid.Children.Add(label);
            Grid.SetColumn(label, 0);
            Grid.SetRow(label, 0);
            
            grid.Children.Add(ellipse);
            Grid.SetColumn(ellipse, 1);
            Grid.SetRow(ellipse, 0);

            return grid;
        }

        /// <summary>
        /// The percent is clamped to 0–100. Each RGB channel is then scaled by (100 - percent) /
        /// 100 and truncated, while alpha is kept. For example, 25 gives a factor of 0.75, so a
        /// channel of 0xC0 (192) becomes 144.
        /// </summary>
        private static Color DarkenColor(Color color, int percent)
        {
            if (percent < 0)
            {
                percent = 0;
            }

            if (percent > 100)
            {
                percent = 100;
            }

            double factor = (100 - percent) / 100.0;
            
            return Color.FromArgb
            (
                color.A,
                (byte)(color.R * factor),
                (byte)(color.G * factor),
                (byte)(color.B * factor)
            );
        }
        
        #endregion
    }
}
