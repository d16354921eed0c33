// Stand-in for Syncfusion.Buttons.XForms: SfRadioButton and SfRadioGroupKey, radio buttons grouped by a shared key.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    /// <summary>A Forms RadioButton with its Text beside it; checking it unchecks the others with the same GroupKey.</summary>
    public class SfRadioButton : ToggleButton
    {
        readonly RadioButton radio;
        SfRadioGroupKey groupKey;

        public SfRadioButton() : this(new RadioButton())
        {
        }

        SfRadioButton(RadioButton radio) : base(radio)
        {
            this.radio = radio;
            radio.CheckedChanged += OnControlChecked;
        }

        public SfRadioGroupKey GroupKey
        {
            get => groupKey;
            set
            {
                groupKey?.Remove(this);
                groupKey = value;
                groupKey?.Add(this);
            }
        }

        public bool IsThreeState { get; set; }

        public Color CheckedColor { get; set; }

        protected override void ShowChecked(bool isChecked) => radio.IsChecked = isChecked;

        protected override void OnIsCheckedChanged(bool? isChecked)
        {
            base.OnIsCheckedChanged(isChecked);
            if (isChecked == true)
                groupKey?.UncheckOthers(this);
        }
    }

    /// <summary>A key that radio buttons share (a resource in LocationPage.xaml) to form one group.</summary>
    public class SfRadioGroupKey
    {
        readonly List<WeakReference<SfRadioButton>> buttons = new List<WeakReference<SfRadioButton>>();

        internal void Add(SfRadioButton button) => buttons.Add(new WeakReference<SfRadioButton>(button));

        internal void Remove(SfRadioButton button) => buttons.RemoveAll(r => !r.TryGetTarget(out var b) || b == button);

        internal void UncheckOthers(SfRadioButton chosen)
        {
            foreach (var reference in buttons.ToArray())
                if (reference.TryGetTarget(out var button) && button != chosen && button.IsChecked != false)
                    button.IsChecked = false;
        }
    }
}
