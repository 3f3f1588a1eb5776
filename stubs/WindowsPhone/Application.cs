// Stand-in for the phone UI runtime (System.Windows, System.Windows.Media, System.Runtime.InteropServices.WindowsRuntime): the application, its deployment dispatcher, message boxes, routed events, transforms and the ReadOnlyArray attribute.
using System;
using System.Windows.Threading;

namespace System.Windows
{
    public class DependencyObject
    {
        /// <summary>
        /// The phone has one UI thread, so every element shares the deployment's dispatcher.
        /// </summary>
        public Dispatcher Dispatcher
        {
            get { return Deployment.Current.Dispatcher; }
        }
    }

    public class UIElement : DependencyObject
    {
        public Media.Transform RenderTransform { get; set; }
    }

    public class FrameworkElement : UIElement
    {
    }

    public sealed class Deployment
    {
        static readonly Deployment current = new Deployment();
        readonly Dispatcher dispatcher = new Dispatcher();

        public static Deployment Current
        {
            get { return current; }
        }

        public Dispatcher Dispatcher
        {
            get { return dispatcher; }
        }
    }

    public class Application
    {
        static Application current = new Application();

        public static Application Current
        {
            get { return current; }
        }

        public UIElement RootVisual { get; set; }

        /// <summary>
        /// Raised when the application ends; the host decides what ending means for its process.
        /// </summary>
        public event EventHandler Exit;

        public void Terminate()
        {
            var handler = Exit;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    public enum MessageBoxButton
    {
        OK
    }

    /// <summary>
    /// There is no screen: a shown box is handed to the host's Shown subscribers (or printed when
    /// there are none).
    /// </summary>
    public static class MessageBox
    {
        public static event Action<string, string> Shown;

        public static void Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            var handler = Shown;
            if (handler != null)
            {
                handler(messageBoxText, caption);
            }
            else
            {
                Console.WriteLine("[" + caption + "] " + messageBoxText);
            }
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public enum TextWrapping
    {
        NoWrap,
        Wrap
    }
}

namespace System.Windows.Media
{
    public class Transform : DependencyObject
    {
    }

    public sealed class ScaleTransform : Transform
    {
        public double ScaleX { get; set; }
        public double ScaleY { get; set; }
    }
}

namespace System.Runtime.InteropServices.WindowsRuntime
{
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class ReadOnlyArrayAttribute : Attribute
    {
    }
}
