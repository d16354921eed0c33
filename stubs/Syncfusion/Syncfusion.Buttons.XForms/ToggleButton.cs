// Stand-in for Syncfusion.Buttons.XForms: ToggleButton, the checkable base of SfCheckBox and SfRadioButton.
using System;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    /// <summary>
    /// A Forms control (CheckBox or RadioButton) and a Label with Text, side by side. IsChecked is
    /// two-way; every change of it, from the binding, from code or from the user toggling the
    /// inner control, shows on the control and raises StateChanged.
    /// </summary>
    public abstract class ToggleButton : ContentView
    {
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool?), typeof(ToggleButton), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((ToggleButton)b).OnIsCheckedChanged((bool?)n));

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(ToggleButton),
                propertyChanged: (b, o, n) => ((ToggleButton)b).label.IsVisible = !string.IsNullOrEmpty((string)n));

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(ToggleButton), Color.Default);

        readonly Label label = new Label { VerticalOptions = LayoutOptions.Center, IsVisible = false };

        protected ToggleButton(View control)
        {
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            label.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { control, label } };
        }

        public event EventHandler<StateChangedEventArgs> StateChanged;

        public bool? IsChecked
        {
            get => (bool?)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        /// <summary>Takes the state the user gave the inner Forms control.</summary>
        protected void OnControlChecked(object sender, CheckedChangedEventArgs e)
        {
            if (IsChecked != e.Value)
                IsChecked = e.Value;
        }

        /// <summary>Shows the state on the inner Forms control.</summary>
        protected abstract void ShowChecked(bool isChecked);

        protected virtual void OnIsCheckedChanged(bool? isChecked)
        {
            ShowChecked(isChecked == true);
            StateChanged?.Invoke(this, new StateChangedEventArgs(isChecked));
        }
    }

    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(bool? isChecked)
        {
            IsChecked = isChecked;
        }

        /// <summary>The new state; null is the indeterminate one.</summary>
        public bool? IsChecked { get; }
    }
}
