// Stand-in for Syncfusion.Buttons.XForms: SfSwitch with its visual-state settings, shown as a Forms Switch.
using System;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    /// <summary>
    /// IsOn is two-way; every change of it (binding, code, or the user toggling the inner Forms
    /// Switch) moves the switch to its "On" or "Off" visual state, where the page's setters give
    /// SwitchSettings, and raises StateChanged.
    /// </summary>
    public class SfSwitch : ContentView
    {
        public static readonly BindableProperty IsOnProperty =
            BindableProperty.Create(nameof(IsOn), typeof(bool?), typeof(SfSwitch), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfSwitch)b).OnIsOnChanged((bool?)n));

        public static readonly BindableProperty SwitchSettingsProperty =
            BindableProperty.Create(nameof(SwitchSettings), typeof(object), typeof(SfSwitch));

        readonly Switch toggle = new Switch();

        public SfSwitch()
        {
            toggle.Toggled += (s, e) =>
            {
                if (IsOn != e.Value)
                    IsOn = e.Value;
            };
            Content = toggle;
        }

        public event EventHandler<SwitchStateChangedEventArgs> StateChanged;

        public bool? IsOn
        {
            get => (bool?)GetValue(IsOnProperty);
            set => SetValue(IsOnProperty, value);
        }

        /// <summary>The thumb and track colours (a MaterialSwitchSettings), set by the visual states.</summary>
        public object SwitchSettings
        {
            get => GetValue(SwitchSettingsProperty);
            set => SetValue(SwitchSettingsProperty, value);
        }

        public bool AllowIndeterminateState { get; set; }

        public VisualType VisualType { get; set; }

        void OnIsOnChanged(bool? isOn)
        {
            toggle.IsToggled = isOn == true;
            VisualStateManager.GoToState(this, isOn == true ? "On" : "Off");
            StateChanged?.Invoke(this, new SwitchStateChangedEventArgs(isOn));
        }
    }

    public class SwitchStateChangedEventArgs : EventArgs
    {
        public SwitchStateChangedEventArgs(bool? newValue)
        {
            NewValue = newValue;
        }

        /// <summary>The new state; null is the indeterminate one.</summary>
        public bool? NewValue { get; }
    }

    /// <summary>Switch colours for one state (OnState or OffState).</summary>
    public class MaterialSwitchSettings<TState>
    {
        public Color ThumbBorderColor { get; set; }

        public Color ThumbColor { get; set; }

        public Color TrackBorderColor { get; set; }

        public Color TrackColor { get; set; }
    }

    /// <summary>Marks settings that apply while the switch is on.</summary>
    public sealed class OnState
    {
    }

    /// <summary>Marks settings that apply while the switch is off.</summary>
    public sealed class OffState
    {
    }

    public enum VisualType
    {
        Default
    }
}
