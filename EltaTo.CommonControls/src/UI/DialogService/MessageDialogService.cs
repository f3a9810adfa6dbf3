/*
 * Implements the message dialog service with WPF MessageDialogView windows. Each Show method
 * builds a view with a title, text, default result and its buttons in a fixed order. It then
 * attaches the owner chosen at construction, applies the topmost flag and any optional icons, and
 * blocks in ShowDialog. The return value is the clicked button's result, or the default if the
 * window is closed without a click. The owner is either a native window handle, by default the one
 * RevitOwnerWindowHandler reports, or a WPF Window.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using EltaTo.CollectionExtensions;
using EltaTo.CommonControls.UI.DialogService.View;

namespace EltaTo.CommonControls.UI.DialogService {
  public class MessageDialogService : IMessageDialogService {
    private MessageDialogIconTemplateProvider _iconProvider = new();
    private readonly bool _showAsTopMost;
    /// <summary>
    /// Each constructor sets one of these two; SetOwner prefers the handle when one is present.
    /// </summary>
    private IntPtr? _ownerIntPtr;
    private Window _owner;

    public MessageDialogService() {
      // Constructing with no arguments takes the owner handle from RevitOwnerWindowHandler and
      // always shows dialogs topmost.
      _ownerIntPtr = new Common.UI.RevitOwnerWindowHandler().Handle;
      _showAsTopMost = true;
    }

    public MessageDialogService(IntPtr ownerIntPtr, bool showAsTopMost) {
      _ownerIntPtr = ownerIntPtr;
      _showAsTopMost = showAsTopMost;
    }

    public MessageDialogService(Window owner, bool showAsTopMost) {
      _owner = owner;
      _showAsTopMost = showAsTopMost;
    }

    /// <summary>
    /// Failures while setting the owner are swallowed, so the dialog still shows, only without that
    /// owner.
    /// </summary>
    public void SetOwner(Window w) {
      try {
        if (_ownerIntPtr != null) {
          // WindowInteropHelper lets a native window handle own a WPF window.
          var windowInteropHelper = new WindowInteropHelper(w);
          windowInteropHelper.Owner = _ownerIntPtr!.Value;
        } else if (_owner != null) {
          w.Owner = _owner;
        }
      } catch (Exception e) {
      }
    }
   
    public MessageDialogResult ShowMessage(
      string title, 
      string text, 
      MessageDialogResult defaultResult = MessageDialogResult.OK,
      MessageDialogIcon iconType = MessageDialogIcon.Information,
      ImageSource? icon = null, params MessageDialogResult[] buttons) {
      // An empty button list falls back to a single OK button.
      if (buttons.IsEmpty()) {
        buttons = new[] { MessageDialogResult.OK };
      }
      
      MessageDialogView v= new MessageDialogView(title, text, defaultResult, buttons);
      SetOwner(v);
      v.Topmost = _showAsTopMost;
      // The icon type picks the template for the icon inside the dialog; None hides that icon
      // instead.
      v.MessageIcon.Template = this._iconProvider.Get(iconType);
      v.MessageIcon.Visibility = iconType == MessageDialogIcon.None ? Visibility.Collapsed : Visibility.Visible;
      
      // A custom icon replaces the window's title-bar icon, not the icon inside the dialog.
      if (icon != null) {
        v.Icon = icon;
      }
      
      return v.ShowDialog();
    }

    public MessageDialogResult ShowOkCancelDialog(
      string title, 
      string text, 
      MessageDialogResult defaultResult = MessageDialogResult.Cancel, 
      ImageSource? icon = null) {
      // With the default of Cancel, Enter activates Cancel; the icon argument is not applied.
      var v = new MessageDialogView(title, text, defaultResult, MessageDialogResult.OK, MessageDialogResult.Cancel);
      SetOwner(v);
      v.Topmost = _showAsTopMost;

      return v.ShowDialog();
    }

    public MessageDialogResult ShowOkDialogWithImage(
      string title, 
      string text, 
      MessageDialogResult defaultResult, 
      ImageSource? imageSource) {
      var v = new MessageDialogView(title, text, defaultResult, MessageDialogResult.OK);
      // The view starts the image at zero size; giving it 32 by 32 only when there is a source
      // keeps an empty image from taking up space.
      if (imageSource != null) {
        v.ResultImage.Height = 32;
        v.ResultImage.Width = 32;
        v.ResultImage.Source = imageSource;
      }

      SetOwner(v);
      v.Topmost = _showAsTopMost;
      return v.ShowDialog();
    }
    
    public MessageDialogResult ShowOkDialog(
      string title, 
      string text, 
      MessageDialogResult defaultResult = MessageDialogResult.OK, 
      ImageSource? icon = null) {
      var v = new MessageDialogView(title, text, defaultResult, MessageDialogResult.OK);
      SetOwner(v);
      v.Topmost = _showAsTopMost;
      if (icon != null) {
        v.Icon = icon;
      }

      return v.ShowDialog();
    }
    
    /// <summary>
    /// Same as the overload above but with optional defaults, plus customTitleIcon for the title
    /// bar.
    /// </summary>
    public MessageDialogResult ShowOkDialogWithImage(
      string title, 
      string text, 
      MessageDialogResult defaultResult = MessageDialogResult.OK, 
      ImageSource? imageSource = null,
      ImageSource? customTitleIcon = null) {
      var v = new MessageDialogView(title, text, defaultResult, MessageDialogResult.OK);

      if (customTitleIcon != null) {
        v.Icon = customTitleIcon;
      }
      
      if (imageSource != null) {
        v.ResultImage.Height = 32;
        v.ResultImage.Width = 32;
        v.ResultImage.Source = imageSource;
      }

      SetOwner(v);
      v.Topmost = _showAsTopMost;
      return v.ShowDialog();
    }


    public MessageDialogResult ShowOkApplyToAllDialog(
      string title, string text, MessageDialogResult defaultResult = MessageDialogResult.OK, 
      [System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
      [System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0) {
      // Shows a plain OK dialog with no Apply to All choice, so the caller gets OK, or the default
      // if the window is closed without a click; the caller information is not used.
      return ShowOkDialog(title, text, defaultResult, null);
    }

    public MessageDialogResult ShowYesNo(
      string title, 
      string text, 
      MessageDialogResult defaultResult = MessageDialogResult.Yes,
      MessageDialogIcon iconType = MessageDialogIcon.Question) {
      var v = new MessageDialogView(title, text, defaultResult, MessageDialogResult.Yes, MessageDialogResult.No);
      SetOwner(v);
      v.Topmost = _showAsTopMost;
      // Sets the icon inside the dialog from iconType, Question by default, whereas
      // ShowYesNoDialog takes a title-bar icon instead.
      v.MessageIcon.Template = this._iconProvider.Get(iconType);
      return v.ShowDialog();
    }
    
    public MessageDialogResult ShowYesNoDialog(
      string title, 
      string text, 
      MessageDialogResult defaultResult = MessageDialogResult.Yes, 
      ImageSource? icon = null) {
      var v = new MessageDialogView(title, text, defaultResult, MessageDialogResult.Yes, MessageDialogResult.No);
      SetOwner(v);
      v.Topmost = _showAsTopMost;

      if (icon != null) {
        v.Icon = icon;
      }

      return v.ShowDialog();
    }

    public MessageDialogResult ShowYesNoCancelDialog(
      string title, 
      string text, 
      MessageDialogResult defaultResult = MessageDialogResult.Yes, 
      ImageSource? icon = null) {
      // Buttons are added in the order passed: Yes, No, Cancel.
      var v = new MessageDialogView(title, text, defaultResult, MessageDialogResult.Yes, MessageDialogResult.No, MessageDialogResult.Cancel);
      SetOwner(v);
      v.Topmost = _showAsTopMost;
      if (icon != null) {
        v.Icon = icon;
      }

      return v.ShowDialog();
    }

    public MessageDialogResult ShowSkipIgnoreCancelDialog(
      string title, string text, MessageDialogResult defaultResult = MessageDialogResult.Cancel,
      ImageSource? icon = null) {
      // With the default of Cancel, Enter picks Cancel among Skip, Ignore and Cancel.
      var v = new MessageDialogView(title, text, defaultResult, MessageDialogResult.Skip, MessageDialogResult.Ignore, MessageDialogResult.Cancel);
      SetOwner(v);
      v.Topmost = _showAsTopMost;
      if (icon != null) {
        v.Icon = icon;
      }

      return v.ShowDialog();
    }
    
    public MessageDialogResult ShowYesAppyToAllNoDialog(
      string title, 
      string text, 
      MessageDialogResult defaultResult = MessageDialogResult.Yes, 
      ImageSource? icon = null) {
      // Apply to All is a button of its own here, placed between Yes and No, not a check box as in
      // the TaskDialog-based service.
      var v = new MessageDialogView(title, text, defaultResult, MessageDialogResult.Yes, MessageDialogResult.ApplyToAll,  MessageDialogResult.No);
      SetOwner(v);
      v.Topmost = _showAsTopMost;
      if (icon != null) {
        v.Icon = icon;
      }

      return v.ShowDialog();
    }
  }
}
