using Syncfusion.ListView.XForms;

namespace TurnUp.Controls
{
    public interface ISFListScrollEnable
    {
        /// <summary>
        /// Acts on the SfListView passed in. Note that the interface name differs from the file
        /// name, IScrollEnable.cs.
        /// </summary>
        void SetNestedScrollingEnabled(SfListView ListView);
    }
}
