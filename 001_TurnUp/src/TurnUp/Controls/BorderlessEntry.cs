/*
 * Declares an empty Entry subtype whose members the linker must preserve.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TurnUp.Controls
{
    [Preserve(AllMembers = true)]
    public class BorderlessEntry : Entry
    {


    }
}
