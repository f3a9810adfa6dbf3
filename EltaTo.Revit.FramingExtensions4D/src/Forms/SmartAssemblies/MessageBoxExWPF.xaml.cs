/*
 * Implements a modal WPF message box whose text, title, icon, owner, buttons and option checkbox
 * come from a MessageBoxExInfo. Every Show overload goes through a Create overload to the private
 * constructor, whose initialize step fills the window. Some Show overloads also attach a
 * SmartAssembliesMessageData as content and data context before calling display, which blocks in
 * ShowDialog. Button clicks and Esc store a result string through CloseWithResult; display returns
 * it and writes the checkbox state back into the info object. The closable variant removes the
 * buttons, closes on the view model's CloseEvent and returns that view model's Result instead.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Input;
using Pribedex.Controls;

using Clipboard = System.Windows.Clipboard;
using System.Linq;
using static  EltaTo.Wpf.Styles.Theme;
using System;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.ViewModel;
using EltaTo.CommonControls.UI.MessageBoxEx;
using EltaTo.Wpf.Styles;
using EltaTo.Wpf.Extensions;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.MessageBoxWpfTemplates;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public partial class MessageBoxExWPF
    {
        #region Constants
        /// <summary>
        /// This is the checkbox caption setOptionCheck uses when the info supplies no
        /// OptionCheckText.
        /// </summary>
        private const string OptionCheckDefaultMessage = "Don't show this message again"; 
        #endregion

        #region Fields
        /// <summary>
        /// Holds the caller's own info instance, so display's write to OptionCheckValue is visible
        /// to the caller after Show returns.
        /// </summary>
        private MessageBoxExInfo m_info;
        /// <summary>
        /// Set only by CloseWithResult. It stays null when the window is closed any other way, and
        /// display turns that null into an empty string.
        /// </summary>
        private string m_result;
        #endregion


        #region Constructors
        /// <summary>
        /// Windows are built only through the Create overloads. initialize uses the named XAML
        /// elements, so it has to run after InitializeComponent.
        /// </summary>
        private MessageBoxExWPF(MessageBoxExInfo i_info)
        {
            new EltaTo.Wpf.Styles.WpfStylesPreload();
            InitializeComponent();

            m_info = i_info;
            initialize();
        }
        /// <summary>
        /// The chained constructor has already run initialize, so buttons built from i_info exist
        /// and are then removed. That leaves the view model's CloseEvent, or Esc, to close the
        /// dialog.
        /// </summary>
        private MessageBoxExWPF(MessageBoxExInfo i_info, IClosableViewModel viewModel) : this(i_info)
        {
            new EltaTo.Wpf.Styles.WpfStylesPreload();
            viewModel.CloseEvent += Close;
            buttonsPanel.Children.Clear();
        }
        #endregion

        #region Methods
        /// <summary>
        /// A WPF Owner takes precedence; otherwise a WinForms OwnerForm is attached through its
        /// handle. Only with neither is the window centred on screen. The displayed image falls
        /// back to IconUri when Icon is null, but the window's own Icon is set only from Icon.
        /// </summary>
        private void initialize()
        {
            this.Title = m_info.Title;
            Text = m_info.Text;

            if (m_info.Owner != null)
            {
                Owner = m_info.Owner;
            }
            else if (m_info.OwnerForm != null)
            {
                new WindowInteropHelper(this).Owner = m_info.OwnerForm.Handle;
            }
            else
            {
                this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            setIconImage(m_info.Icon ?? GetImageSource(m_info.IconUri));

            if (m_info.Icon != null)
            {
                this.Icon = m_info.Icon;
            }

            createButtons(m_info.Buttons);

            if (m_info.UseOptionCheck)
            {
                setOptionCheck(m_info.OptionCheckValue, m_info.OptionCheckText);
            }
        }

        /// <summary>
        /// Builds the window from the info, attaches the message data before showing it, and
        /// returns the clicked button's Result or an empty string.
        /// </summary>
        public static string Show(MessageBoxExInfo i_info, SmartAssembliesMessageData messageData)
        {

            MessageBoxExWPF messageBoxExWPF = Create(i_info);
            SetShitData(messageData, messageBoxExWPF);
            return messageBoxExWPF.display();
        }

        /// <summary>
        /// Passing messageData as MessageContent's Content lets a DataTemplate render it, and it
        /// also serves as data context for that element and the whole window. The background
        /// changes only when the data carries a brush.
        /// </summary>
        private static void SetShitData(SmartAssembliesMessageData messageData, MessageBoxExWPF messageBoxExWPF)
        {
            messageBoxExWPF.MessageContent.DataContext = messageData;
            messageBoxExWPF.DataContext = messageData;
            messageBoxExWPF.MessageContent.Content = messageData;
            if (messageData.BackgroundBrush != null)
                messageBoxExWPF.Background = messageData.BackgroundBrush;
        }

        /// <summary>
        /// The following overloads differ only in owner type, button list and icon form. Each
        /// builds its window through the matching Create overload and returns display's result.
        /// </summary>
        public static string Show(string i_text, string i_title)
        {
            return Create(i_text, i_title).display();
        }
        public static string Show(System.Windows.Window i_owner, string i_text, string i_title)
        {
            return Create(i_owner, i_text, i_title).display();
        }
        public static string Show(System.Windows.Forms.Form i_owner, string i_text, string i_title)
        {
            return Create(i_owner, i_text, i_title).display();
        }
        public static string Show(string i_text, string i_title, IEnumerable<MessageBoxExButton> i_buttons)
        {
            return Create(i_text, i_title, i_buttons).display();
        }
        public static string Show(System.Windows.Window i_owner, string i_text, string i_title, IEnumerable<MessageBoxExButton> i_buttons)
        {
            return Create(i_owner, i_text, i_title, i_buttons).display();
        }
        public static string Show(System.Windows.Forms.Form i_owner, string i_text, string i_title, IEnumerable<MessageBoxExButton> i_buttons)
        {
            return Create(i_owner, i_text, i_title, i_buttons).display();
        }
        public static string Show(string i_text, string i_title, IEnumerable<MessageBoxExButton> i_buttons, string i_iconPackUri)
        {
            return Create(i_text, i_title, i_buttons, i_iconPackUri).display();
        }
        public static string Show(System.Windows.Window i_owner, string i_text, string i_title, IEnumerable<MessageBoxExButton> i_buttons, string i_iconPackUri)
        {
            return Create(i_owner, i_text, i_title, i_buttons, i_iconPackUri).display();
        }
        public static string Show(System.Windows.Forms.Form i_owner, string i_text, string i_title, IEnumerable<MessageBoxExButton> i_buttons, string i_iconPackUri)
        {
            return Create(i_owner, i_text, i_title, i_buttons, i_iconPackUri).display();
        }
        public static string Show(string i_text, string i_title, IEnumerable<MessageBoxExButton> i_buttons, ImageSource i_icon)
        {
            return Create(i_text, i_title, i_buttons, i_icon).display();
        }
        public static string Show(System.Windows.Window i_owner, string i_text, string i_title, IEnumerable<MessageBoxExButton> i_buttons, ImageSource i_icon)
        {
            return Create(i_owner, i_text, i_title, i_buttons, i_icon).display();
        }
        /// <summary>
        /// The i_owner handle and form_icon values passed here are applied to the dialog after it
        /// is created; it is still centred on screen.
        /// </summary>
        public static string Show(
            System.Windows.Forms.IWin32Window i_owner, 
            string i_text, 
            string i_title, 
            IEnumerable<MessageBoxExButton> i_buttons, 
            ImageSource i_icon,
            ImageSource form_icon, 
            SmartAssembliesMessageData messageData
            )
        {
            MessageBoxExWPF messageBoxExWPF = Create(i_owner, i_text, i_title, i_buttons, i_icon, form_icon);

            SetShitData(messageData, messageBoxExWPF);
            return messageBoxExWPF.display();
        }
        public static string Show(System.Windows.Forms.Form i_owner, string i_text, string i_title, IEnumerable<MessageBoxExButton> i_buttons, ImageSource i_icon)
        {
            return Create(i_owner, i_text, i_title, i_buttons, i_icon).display();
        }
        /// <summary>
        /// The returned value comes from messageData.SaveAsViewModel rather than from a button. The
        /// same view model closes the window through CloseEvent, and the checkbox state is not
        /// written back on this path.
        /// </summary>
        public static string ShowClosable(MessageBoxExInfo i_info, SmartAssembliesMessageData messageData)
        {
          
            MessageBoxExWPF messageBoxExWPF = CreateClosable(i_info, messageData.SaveAsViewModel);
            SetShitData(messageData, messageBoxExWPF);
            return messageBoxExWPF.displayClosable(messageData.SaveAsViewModel);
        }

       



        /// <summary>
        /// The result is stored before Close so that display, which resumes when ShowDialog
        /// returns, can return it.
        /// </summary>
        public void CloseWithResult(string i_result)
        {
            m_result = i_result;
            Close();
        }

        protected override void OnSourceInitialized(System.EventArgs i_e)
        {
            base.OnSourceInitialized(i_e);
            Pribedex.Controls.WpfExtensions.RemoveIcon(this);
        }
        /// <summary>
        /// Keys a child control already handled are ignored. Esc without modifiers closes with an
        /// empty result, and Ctrl+C puts a plain-text rendering of the dialog on the clipboard. The
        /// base handler runs in every case.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs i_e)
        {
            if (!i_e.Handled)
            {
                //Esc - close
                if (Keyboard.Modifiers == ModifierKeys.None && i_e.Key == Key.Escape)
                {
                    CloseWithResult("");
                    i_e.Handled = true;
                }

                //Ctrl+C - copy text to clipboard
                if (Keyboard.Modifiers == ModifierKeys.Control && i_e.Key == Key.C)
                {
                    Clipboard.SetText(getTextToCopy());
                    i_e.Handled = true;
                }
            }

            base.OnKeyDown(i_e);
        }

        /// <summary>
        /// The Tag holds the MessageBoxExButton assigned in createButtons. A button with a Callback
        /// runs it and leaves the dialog open; otherwise its Result becomes the dialog result.
        /// </summary>
        private void onButtonClick(object i_sender, RoutedEventArgs i_e)
        {
            var l_button = (MessageBoxExButton)((FrameworkElement)i_sender).Tag;

            if (l_button.Callback != null)
            {
                l_button.Callback.Invoke();
                return;
            }

            CloseWithResult(l_button.Result);
        }

        /// <summary>
        /// The casts on null arguments choose between overloads with the same parameter count that
        /// differ only in parameter types; an uncast null would make the call ambiguous.
        /// </summary>
        private static MessageBoxExWPF Create(string i_text, string i_title)
        {
            return Create((System.Windows.Window)null, i_text, i_title, (IEnumerable<MessageBoxExButton>)null,(ImageSource) null);
        }
        private static MessageBoxExWPF Create(System.Windows.Window i_owner, string i_text, string i_title)
        {
            return Create(i_owner, i_text, i_title, (IEnumerable<MessageBoxExButton>)null, (ImageSource)null);
        }
        private static MessageBoxExWPF Create(System.Windows.Forms.Form i_owner, string i_text, string i_title)
        {
            return Create(i_owner, i_text, i_title, (IEnumerable<MessageBoxExButton>)null, (ImageSource)null);
        }
        private static MessageBoxExWPF Create(string i_text, string i_title, IEnumerable<MessageBoxExButton> i_buttons)
        {
            return Create((System.Windows.Window)null, i_text, i_title, i_buttons, (ImageSource)null);
        }
        private static MessageBoxExWPF Create(System.Windows.Window i_owner, string i_text, string i_title, IEnumerable<MessageBoxExButton> i_buttons)
        {
            return Create(i_owner, i_text, i_title, i_buttons, (ImageSource)null);
        }
        private static MessageBoxExWPF Create(System.Windows.Forms.Form i_owner, string i_text, string i_title, IEnumerable<MessageBoxExButton> i_buttons)
        {
            return Create(i_owner, i_text, i_title, i_buttons, (ImageSource)null);
        }
        /// <summary>
        /// An unreadable pack URI gives a null icon from GetImageSource, and the dialog then shows
        /// no image.
        /// </summary>
        private static MessageBoxExWPF Create(string i_text, string i_title, IEnumerable<MessageBoxExButton> i_buttons, string i_iconPackUri)
        {
            return Create((System.Windows.Window)null, i_text, i_title, i_buttons, GetImageSource(i_iconPackUri));
        }
        private static MessageBoxExWPF Create(System.Windows.Window i_owner, string i_text, string i_title, IEnumerable<MessageBoxExButton> i_buttons, string i_iconPackUri)
        {
            return Create(i_owner, i_text, i_title, i_buttons, GetImageSource(i_iconPackUri));
        }
        private static MessageBoxExWPF Create(System.Windows.Forms.Form i_owner, string i_text, string i_title, IEnumerable<MessageBoxExButton> i_buttons, string i_iconPackUri)
        {
            return Create(i_owner, i_text, i_title, i_buttons, GetImageSource(i_iconPackUri));
        }
        private static MessageBoxExWPF Create(string i_text, string i_title, IEnumerable<MessageBoxExButton> i_buttons, ImageSource i_icon)
        {
            return Create(new MessageBoxExInfo
            {
                Title = i_title,
                Text = i_text,
                Icon = i_icon,
                Buttons = i_buttons
            });
        }
        private static MessageBoxExWPF Create(System.Windows.Window i_owner, string i_text, string i_title, IEnumerable<MessageBoxExButton> i_buttons, ImageSource i_icon)
        {
            return Create(new MessageBoxExInfo
            {
                Owner = i_owner,
                Title = i_title,
                Text = i_text,
                Icon = i_icon,
                Buttons = i_buttons
            });
        }

        /// <summary>
        /// The window is built without an owner, so initialize centres it. The native owner handle
        /// and window icon are then set on the finished window, and a null owner or form_icon
        /// leaves each unchanged.
        /// </summary>
        private static MessageBoxExWPF Create(System.Windows.Forms.IWin32Window i_owner,string i_text, string i_title, IEnumerable<MessageBoxExButton> i_buttons, ImageSource i_icon,ImageSource form_icon)
        {
            MessageBoxExWPF l_window = Create(new MessageBoxExInfo
            {
                Title = i_title,
                Text = i_text,
                Icon = i_icon,
                Buttons = i_buttons
            });
            if (i_owner != null)
            {
                new WindowInteropHelper(l_window).Owner = i_owner.Handle;
            }
            if (form_icon != null)
            {
                l_window.Icon = form_icon;
            }
            return l_window;
        }
        private static MessageBoxExWPF Create(System.Windows.Forms.Form i_owner, string i_text, string i_title, IEnumerable<MessageBoxExButton> i_buttons, ImageSource i_icon)
        {
            return Create(new MessageBoxExInfo
            {
                OwnerForm = i_owner,
                Title = i_title,
                Text = i_text,
                Icon = i_icon,
                Buttons = i_buttons
            });
        }
        /// <summary>
        /// Every creation path ends here or in CreateClosable.
        /// </summary>
        private static MessageBoxExWPF Create(MessageBoxExInfo i_info)
        {
            return new MessageBoxExWPF(i_info);
        }
        private static MessageBoxExWPF CreateClosable(MessageBoxExInfo i_info,IClosableViewModel viewModel)
        {
            return new MessageBoxExWPF(i_info,viewModel);
        }
        /// <summary>
        /// A null or empty list falls back to MessageBoxExButtons.OK. Default true makes a button
        /// IsDefault so Enter activates it, false makes it IsCancel, and null gives neither.
        /// Invisible buttons are still added, collapsed, so they stay among the panel's children.
        /// </summary>
        private void createButtons(IEnumerable<MessageBoxExButton> i_buttons)
        {
            if (i_buttons == null || i_buttons.Count() == 0)
            {
                i_buttons = MessageBoxExButtons.OK;
            }

            foreach (MessageBoxExButton button in i_buttons)
            {
                var lButton = new Button
                {
                    Content = new Label
                    {
                        Content = button.Caption,
                        Padding = new Thickness(0),
                        VerticalContentAlignment = VerticalAlignment.Center,
                        Margin = new Thickness(3, 0, 3, 0),
                        FontWeight = button.Strong ? FontWeights.Bold : FontWeights.Regular
                    },
                    Padding = new Thickness(0), MinWidth = 75, Height = 23, Margin = new Thickness(6, 0, 6, 0),
                    IsDefault = button.Default == true,
                    IsCancel = button.Default == false,
                    Visibility = button.Visible ? Visibility.Visible : Visibility.Collapsed
                };
                // Visible buttons take the theme's parent-margin thickness. If the resource lookup
                // or cast throws, the fixed margins of 6 on each side set above remain.
                if (button.Visible)
                {
                    try
                    {
                        lButton.Margin = (Thickness)GetResource(ThemeResourceKey.ThicknessParentMargins);
                    }catch
                    {

                    }
                }

                this.buttonsPanel.Children.Add(lButton);

                // onButtonClick, getEscapeButton and getTextToCopy read this Tag back to recover
                // the button definition.
                lButton.Click += onButtonClick;
                lButton.Tag = button;
            }

        }
        /// <summary>
        /// ShowDialog blocks until the window closes, and only then is the checkbox state copied
        /// into m_info, where MessageBoxExUtils reads it. A null m_result, for example after
        /// closing through the title bar, becomes an empty string.
        /// </summary>
        private string display()
        {
            playSound();
            ShowDialog();

            this.m_info.OptionCheckValue = optionCheck.IsChecked;
            return m_result ?? "";
        }

        /// <summary>
        /// Returns the view model's Result whatever m_result holds, so the empty result set by Esc
        /// is not reported here.
        /// </summary>
        private string displayClosable(SaveAsViewModel viewModel)
        {
            playSound();
            ShowDialog();

            return viewModel.Result;
        }
        #region Private methods
        /// <summary>
        /// Picks a system sound by comparing image.Source with the MessageBoxExIcons instances by
        /// reference. The checks do not stop at a match, so a later assignment overrides an earlier
        /// one. An image loaded from a URI matches none of them and plays nothing.
        /// </summary>
        private void playSound()
        {
            System.Media.SystemSound l_soundToPlay = null;
            if (image.Source == MessageBoxExIcons.Asterisk || image.Source == MessageBoxExIcons.Information)
            {
                l_soundToPlay = System.Media.SystemSounds.Asterisk;
            }
            if (image.Source == MessageBoxExIcons.Hand || image.Source == MessageBoxExIcons.Error)
            {
                l_soundToPlay = System.Media.SystemSounds.Hand;
            }
            if (image.Source == MessageBoxExIcons.Exclamation || image.Source == MessageBoxExIcons.Warning)
            {
                l_soundToPlay = System.Media.SystemSounds.Exclamation;
            }
            if (image.Source == MessageBoxExIcons.Question)
            {
                l_soundToPlay = System.Media.SystemSounds.Question;
            }
            if (image.Source == MessageBoxExIcons.Shield || image.Source == MessageBoxExIcons.WinLogo || image.Source == MessageBoxExIcons.Application)
            {
                l_soundToPlay = System.Media.SystemSounds.Beep;
            }

            if (l_soundToPlay != null)
            {
                l_soundToPlay.Play();
            }
        }
        /// <summary>
        /// Picks the first button with Default false, else the first with Default null, else the
        /// first with Default true. With no Button children it returns null. Buttons are read from
        /// the panel, so collapsed ones count too.
        /// </summary>
        private MessageBoxExButton getEscapeButton()
        {
            var lButtons = new System.Windows.UIElement[buttonsPanel.Children.Count];
            buttonsPanel.Children.CopyTo(lButtons, 0);

            IEnumerable<MessageBoxExButton> l_buttons = lButtons.Where(uiElement => uiElement is Button).Select(uiElement => (MessageBoxExButton)((Button)uiElement).Tag);
            MessageBoxExButton l_escapeButton = l_buttons.FirstOrDefault(i_button => i_button.Default == false) ?? l_buttons.FirstOrDefault(i_button => i_button.Default == null);
            if (l_escapeButton == null)
            {
                l_escapeButton = l_buttons.FirstOrDefault(i_button => i_button.Default == true);
            }

            return l_escapeButton;
        }
        /// <summary>
        /// A null image collapses the image element, so it takes no layout space.
        /// </summary>
        private void setIconImage(ImageSource i_iconImage)
        {
            image.Source = i_iconImage;
            image.Visibility = i_iconImage != null ? Visibility.Visible : Visibility.Collapsed;
        }
        /// <summary>
        /// Wraps the message element's text; initialize sets it and getTextToCopy reads it back.
        /// </summary>
        private string Text
        {
            get
            {
                return message.Text;
            }
            set
            {
                message.Text = value;
            }
        }
        /// <summary>
        /// Shows the checkbox with i_value as its initial state. A null i_text falls back to
        /// OptionCheckDefaultMessage.
        /// </summary>
        private void setOptionCheck(bool? i_value, string i_text)
        {
            optionCheck.IsChecked = i_value;
            optionCheck.Visibility = System.Windows.Visibility.Visible;
            optionText.Content = i_text ?? OptionCheckDefaultMessage;
        }
        /// <summary>
        /// Puts the title, the text and the visible button captions between dashed rules. For
        /// example, buttons "_OK" and "_Cancel" give the line "[OK]   [Cancel]   ", because every
        /// underscore is stripped from the captions.
        /// </summary>
        private string getTextToCopy()
        {
            var l_builder = new System.Text.StringBuilder();

            l_builder.AppendLine("---------------------------");
            l_builder.AppendLine(this.Title);
            l_builder.AppendLine("---------------------------");
            l_builder.AppendLine(this.Text);
            l_builder.AppendLine("---------------------------");

            foreach (Button l_button in this.buttonsPanel.Children)
            {
                var l_buttonInfo = (MessageBoxExButton)l_button.Tag;
                if (l_buttonInfo.Visible)
                {
                    l_builder.AppendFormat("[{0}]   ", l_buttonInfo.Caption.Replace("_", ""));
                }
            }

            l_builder.AppendLine();
            l_builder.AppendLine("---------------------------");

            return l_builder.ToString();
        }
        #endregion

        #region Static methods

        /// <summary>
        /// Any failure, such as a null, malformed or unloadable URI, returns null instead of
        /// throwing, and callers treat null as no icon.
        /// </summary>
        public static ImageSource GetImageSource(string i_iconPackUri)
        {
            try
            {
                return new System.Windows.Media.Imaging.BitmapImage(new Uri(i_iconPackUri, UriKind.RelativeOrAbsolute));
            }
            catch
            {
                return null;
            }
        }

        #endregion
        #endregion








    }
}
