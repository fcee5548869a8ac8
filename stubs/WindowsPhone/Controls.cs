// Stand-in for the phone's own controls and the phone toolkit's (Microsoft.Phone.Controls):
// pivot, list picker, context menu and gesture listener, with only what the app sets, binds and
// hooks. The host raises their gestures and menus. Not the phone's code; a plain replacement.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace Microsoft.Phone.Controls
{
    public class Pivot : ItemsControl
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(object), typeof(Pivot), null);

        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register("SelectedIndex", typeof(int), typeof(Pivot), null);

        public object Title
        {
            get { return GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Only stored. Setting it changes no shown item and raises no SelectionChanged, unlike the
        /// phone's Pivot, which switches to that item.
        /// </summary>
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }
    }

    public class PivotItem : ContentControl
    {
        public object Header { get; set; }
    }

    public class ListPicker : ItemsControl
    {
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(ListPicker), null);

        public object Header { get; set; }

        /// <summary>
        /// Only stored, with no SelectedIndex and no SelectionChanged event, unlike the toolkit's
        /// ListPicker.
        /// </summary>
        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }
    }

    public class ContextMenu : ItemsControl
    {
    }

    public class MenuItem : Control
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(object), typeof(MenuItem), null);

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(MenuItem), null);

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Executes Command with a null parameter and nothing more. The toolkit's MenuItem also
        /// raises Click and passes CommandParameter.
        /// </summary>
        internal void OnClick()
        {
            if (Command != null && Command.CanExecute(null))
                Command.Execute(null);
        }
    }

    public static class ContextMenuService
    {
        public static readonly DependencyProperty ContextMenuProperty =
            DependencyProperty.RegisterAttached("ContextMenu", typeof(ContextMenu), typeof(ContextMenuService), null);

        public static ContextMenu GetContextMenu(DependencyObject element)
        {
            return (ContextMenu)element.GetValue(ContextMenuProperty);
        }

        /// <summary>The menu takes its DataContext from the element it belongs to.</summary>
        public static void SetContextMenu(DependencyObject element, ContextMenu value)
        {
            element.SetValue(ContextMenuProperty, value);
            value.Parent = element;
        }
    }

    public class GestureEventArgs : EventArgs
    {
        public object OriginalSource { get; internal set; }
    }

    public class FlickGestureEventArgs : GestureEventArgs
    {
    }

    public class GestureListener : DependencyObject
    {
        public event EventHandler<GestureEventArgs> GestureBegin;
        public event EventHandler<GestureEventArgs> Tap;
        public event EventHandler<GestureEventArgs> DoubleTap;
        public event EventHandler<FlickGestureEventArgs> Flick;

        internal void Raise(string gesture, object sender, object originalSource)
        {
            Delegate handler = gesture == "GestureBegin" ? GestureBegin : gesture == "Tap" ? Tap : gesture == "DoubleTap" ? DoubleTap : (Delegate)Flick;
            if (handler != null)
                handler.DynamicInvoke(sender, gesture == "Flick" ? new FlickGestureEventArgs { OriginalSource = originalSource } : new GestureEventArgs { OriginalSource = originalSource });
        }
    }

    public static class GestureService
    {
        public static readonly DependencyProperty GestureListenerProperty =
            DependencyProperty.RegisterAttached("GestureListener", typeof(GestureListener), typeof(GestureService), null);

        public static GestureListener GetGestureListener(DependencyObject obj)
        {
            return (GestureListener)obj.GetValue(GestureListenerProperty);
        }

        public static void SetGestureListener(DependencyObject obj, GestureListener value)
        {
            obj.SetValue(GestureListenerProperty, value);
        }
    }
}
