/*
 * Code-behind of the WPF message window. The constructor fills in the title and text, hides the
 * result image and adds one button per requested result. A click stores that button's result and
 * closes the window, and ShowDialog blocks until then and returns the stored result. Without a
 * click the result stays the default passed in.
 */
using System.Windows;
using System.Windows.Controls;
using EltaTo.Common.HelperClasses;
using EltaTo.Wpf.Preload;
using Button = System.Windows.Controls.Button;

namespace EltaTo.CommonControls.UI.DialogService.View
{
    public partial class MessageDialogView
    {
        private MessageDialogResult _result;
        public MessageDialogView(string title, string text, MessageDialogResult defaultResult, params MessageDialogResult[] buttons) {
            Preloader.Load();
            InitializeComponent();
            // The image starts at zero size; MessageDialogService enlarges it only when an image
            // is given.
            ResultImage.Height = 0;
            ResultImage.Width = 0;
            Title = title;
            this.textBlock.Text = text;

            // Set before the buttons are made, so IsDefault can compare against it, and kept as
            // the answer when the window closes without a click.
            _result = defaultResult;
            InitializeButtons(buttons);
            ContentRendered += OnContentRendered;
        }

        private void InitializeButtons(MessageDialogResult[] buttons) {
            // Null or empty input falls back to a single OK button.
            if (buttons == null || buttons.Length == 0) {
                buttons = new[] { MessageDialogResult.OK };
            }

            foreach (var button in buttons) {
                // Each button's Tag holds its result, which ButtonClick reads back. Only the button
                // matching defaultResult is marked IsDefault, so Enter activates that one.
                var b = new Button {Content = button.GetDescription(), Tag = button, IsDefault = button == _result};
                    ButtonsPanel.Children.Add(b);
                b.Click += ButtonClick;
            }
        }
        
        private void ButtonClick(object sender, RoutedEventArgs e)
        {
            // Events whose source isn't a Button are ignored.
            if (e.Source is not Button button) return;
            _result = (MessageDialogResult) button.Tag;
            Close();
                
        }
 
        /// <summary>
        /// Hides Window.ShowDialog, so a call through a Window-typed reference reaches the base
        /// method and gets a bool? instead of this result.
        /// </summary>
        public new MessageDialogResult ShowDialog()
        {
            base.ShowDialog();
            return _result;
        }

        private void OnContentRendered(object sender, System.EventArgs eventArgs) {
            InvalidateVisual();
        }
    }
}
