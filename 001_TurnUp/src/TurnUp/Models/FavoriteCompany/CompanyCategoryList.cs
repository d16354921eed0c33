/*
 * A selectable company row for a list. Only isChecked raises a change notification through the
 * inherited NotifyPropertyChanged, so a bound checkbox follows it while companyId and companyName
 * stay fixed.
 */
using TurnUp.ViewModels;

namespace TurnUp.Models.FavoriteCompany
{
    public class CompanyCategoryList : BaseViewModel
    {
        public int companyId { get; set; }
        /// <summary>
        /// Starts unchecked. The setter notifies even when the value does not change.
        /// </summary>
        private bool _isChecked = false;
        public bool isChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                NotifyPropertyChanged(nameof(isChecked));
            }
        }
        public string companyName { get; set; }
    }
}
