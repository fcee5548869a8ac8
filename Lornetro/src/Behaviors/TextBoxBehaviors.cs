/*
 * Two attached bool properties switch TextBox behaviours on from markup: one selects all text when
 * the box gains focus, the other pushes the Text binding to its source on every text change. Each
 * property's change callback adds its static handler to the TextBox event when set to true and
 * removes it when set to false, and it ignores elements that are not a TextBox.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lornetro.Behaviors
{
  public class TextBoxBehaviors
  {
    /// <summary>
    /// The default is false, so no handler is attached until true is set. The change callback runs
    /// only when the value actually changes, so setting true twice does not subscribe twice.
    /// </summary>
    public static readonly DependencyProperty SelectAllOnFocusProperty = DependencyProperty.RegisterAttached("SelectAllOnFocus", typeof(bool), typeof(TextBoxBehaviors), new PropertyMetadata(false, OnSelectAllOnFocusChanged));
    public static bool GetSelectAllOnFocus(UIElement element)
    {
      return (bool)element.GetValue(SelectAllOnFocusProperty);
    }

    public static void SetSelectAllOnFocus(UIElement element, bool value)
    {
      element.SetValue(SelectAllOnFocusProperty, value);
    }

    static void OnSelectAllOnFocusChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      var textBox = sender as TextBox;

      // Setting the property on a non-TextBox element is allowed but has no effect.
      if (textBox == null)
      {
        return;
      }

      var newValue = (bool)e.NewValue;

      if (newValue)
      {
        textBox.GotFocus += OnGotFocus;
}
      else
      {
        textBox.GotFocus -= OnGotFocus;
      }
    }

    static void OnGotFocus(object sender, System.Windows.RoutedEventArgs e)
    {
      var textBox = sender as TextBox;
      textBox.SelectAll();
    }

    public static readonly DependencyProperty TextChangedUpdateSourceTriggerProperty = DependencyProperty.RegisterAttached("TextChangedUpdateSourceTrigger", typeof(bool), typeof(TextBoxBehaviors), new PropertyMetadata(false, OnTextChangedUpdateSourceTriggerChanged));
    public static bool GetTextChangedUpdateSourceTrigger(UIElement element)
    {
      return (bool)element.GetValue(TextChangedUpdateSourceTriggerProperty);
    }

    public static void SetTextChangedUpdateSourceTrigger(UIElement element, bool value)
    {
      element.SetValue(TextChangedUpdateSourceTriggerProperty, value);
    }

    static void OnTextChangedUpdateSourceTriggerChanged(DependencyObject d,DependencyPropertyChangedEventArgs e)
    {
      var textBox = d as TextBox;

      if (textBox == null)
      {
        return;
      }

      var newValue = (bool)e.NewValue;

      if (newValue)
      {
        textBox.TextChanged += OnTextChanged;
      }
      else
      {
        textBox.TextChanged -= OnTextChanged;
      }

    }

    static void OnTextChanged(object sender, TextChangedEventArgs e)
    {
      var textBox = sender as TextBox;

      // A TextBox whose Text has no binding returns null here and is left alone; otherwise the
      // source is updated on each edit rather than only when the box loses focus.
      var expression = textBox.GetBindingExpression(TextBox.TextProperty);

      if (expression != null)
      {
        expression.UpdateSource();
      }
    }
  }
}
