/*
 * Declares an empty Picker subtype that adds no behavior of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TurnUp.Controls
{
    public class BorderlessPicker : Picker
    {
    }
}
