// Stand-in for the phone UI runtime (System.Windows.Controls, System.Windows.Input): panels, text boxes, focus and keys.
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        static Control focused;

        public event RoutedEventHandler LostFocus;
        public event KeyEventHandler KeyUp;

        /// <summary>
        /// Moving the focus raises LostFocus on the control that had it.
        /// </summary>
        public bool Focus()
        {
            var previous = focused;
            focused = this;
            if (previous != null && previous != this)
            {
                previous.OnLostFocus();
            }
            return true;
        }

        /// <summary>
        /// A control taken out of the tree while it has the focus loses it.
        /// </summary>
        internal static void Removed(UIElement element)
        {
            if (element == focused)
            {
                focused = null;
                ((Control)element).OnLostFocus();
            }
        }

        void OnLostFocus()
        {
            if (LostFocus != null)
            {
                LostFocus(this, new RoutedEventArgs());
            }
        }

        /// <summary>
        /// The host's stand-in for the user releasing a key while this control has focus.
        /// </summary>
        public void RaiseKeyUp(Key key)
        {
            if (KeyUp != null)
            {
                KeyUp(this, new KeyEventArgs(key));
            }
        }
    }

    public sealed class UIElementCollection : List<UIElement>
    {
        public new bool Remove(UIElement element)
        {
            bool removed = base.Remove(element);
            if (removed)
            {
                Control.Removed(element);
            }
            return removed;
        }
    }

    public class Panel : FrameworkElement
    {
        readonly UIElementCollection children = new UIElementCollection();

        public UIElementCollection Children
        {
            get { return children; }
        }
    }

    public class Grid : Panel
    {
    }

    public class DrawingSurfaceBackgroundGrid : Grid
    {
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class UserControl : Control
    {
        public UIElement Content { get; set; }
    }

    public class Page : UserControl
    {
    }

    public class Frame : ContentControl
    {
    }

    public sealed class TextChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void TextChangedEventHandler(object sender, TextChangedEventArgs e);

    public class TextBox : Control
    {
        string text = string.Empty;

        public event TextChangedEventHandler TextChanged;

        /// <summary>
        /// Null reads back as empty; a change raises TextChanged.
        /// </summary>
        public string Text
        {
            get { return text; }
            set
            {
                value = value ?? string.Empty;
                if (value == text)
                {
                    return;
                }
                text = value;
                if (SelectionStart > text.Length)
                {
                    SelectionStart = text.Length;
                }
                if (TextChanged != null)
                {
                    TextChanged(this, new TextChangedEventArgs());
                }
            }
        }

        public bool AcceptsReturn { get; set; }
        public TextWrapping TextWrapping { get; set; }
        public InputScope InputScope { get; set; }
        public int SelectionStart { get; private set; }

        /// <summary>
        /// Only the start is kept and length is ignored, with no check on either; the phone's
        /// TextBox also keeps the selection length and rejects negative arguments.
        /// </summary>
        public void Select(int start, int length)
        {
            SelectionStart = start;
        }
    }

    public class PasswordBox : Control
    {
        string password = string.Empty;

        public event RoutedEventHandler PasswordChanged;

        public string Password
        {
            get { return password; }
            set
            {
                value = value ?? string.Empty;
                if (value == password)
                {
                    return;
                }
                password = value;
                if (PasswordChanged != null)
                {
                    PasswordChanged(this, new RoutedEventArgs());
                }
            }
        }
    }
}

namespace System.Windows.Input
{
    public enum Key
    {
        Enter = 3
    }

    public sealed class KeyEventArgs : RoutedEventArgs
    {
        public KeyEventArgs(Key key)
        {
            Key = key;
        }

        public Key Key { get; private set; }
    }

    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    public enum InputScopeNameValue
    {
        Default = 0,
        Url = 1,
        EmailNameOrAddress = 5,
        Number = 29,
        TelephoneNumber = 32,
        Text = 49,
        NameOrPhoneNumber = 58
    }

    public sealed class InputScopeName
    {
        public InputScopeNameValue NameValue { get; set; }
    }

    public sealed class InputScope
    {
        readonly List<InputScopeName> names = new List<InputScopeName>();

        public IList<InputScopeName> Names
        {
            get { return names; }
        }
    }
}

namespace Microsoft.Phone.Controls
{
    using System.Windows.Controls;

    public class PhoneApplicationFrame : Frame
    {
    }

    public class PhoneApplicationPage : Page
    {
    }
}
