// Stand-in for Syncfusion.Buttons.XForms: SfCheckBox, shown as a Forms CheckBox with its Text beside it.
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class SfCheckBox : ToggleButton
    {
        readonly CheckBox box;

        public SfCheckBox() : this(new CheckBox())
        {
        }

        SfCheckBox(CheckBox box) : base(box)
        {
            this.box = box;
            box.CheckedChanged += OnControlChecked;
        }

        protected override void ShowChecked(bool isChecked) => box.IsChecked = isChecked;
    }
}
