/*
 * Represents a selectable company employee in a list. Only the checked state raises a change
 * notification, through the inherited NotifyPropertyChanged, so changes to other properties go
 * unannounced.
 */
using TurnUp.ViewModels;

namespace TurnUp.Models.CompanyModel
{
    public class CompanyEmployeeModel : BaseViewModel
    {
        public string name { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string companyUserId { get; set; }
        public int complete { get; set; }
        public int id { get; set; }
        private bool _isChecked = false;
        public bool isChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                // Raised on every set, even when the value is unchanged; the literal name has to
                // follow any rename of the property.
                this.NotifyPropertyChanged("isChecked");
            }
        }
        public string guid { get; set; }
    }
}
