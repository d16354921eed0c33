using Syncfusion.ListView.XForms;

namespace TurnUp.Controls
{
    public interface ISFListScrollEnable
    {
        /// <summary>
        /// Acts on the SfListView passed in.
        /// </summary>
        void SetNestedScrollingEnabled(SfListView ListView);
    }
}
