/*
 * Search result row bound to a view, inheriting BaseViewModel so that its two favourite flags can
 * raise change notification.
 */
using TurnUp.ViewModels;

namespace TurnUp.Models.TestModel
{
    public class SearchTestModel : BaseViewModel
    {
        /// <summary>
        /// These auto-properties raise no change notification; only the two favourite flags do.
        /// </summary>
        public string Location { get; set; }
        public string SearchType { get; set; }
        
        public int companyId { get; set; }
        public string favoriteCompanyId { get; set; }
        public int userId { get; set; }
        public string companyName { get; set; }
        public string userName { get; set; }
        public object distance { get; set; }

        private bool isFavouriteCompany;
        public bool IsFavouriteCompany
        {
            get
            {
                return isFavouriteCompany;
            }
            set
            {
                isFavouriteCompany = value;
                NotifyPropertyChanged("IsFavouriteCompany");
            }
        }
        /// <summary>
        /// Starts true while isFavouriteCompany starts false. Setting one flag does not update the
        /// other, so callers must set both to keep them opposite.
        /// </summary>
        private bool isNotFavouriteCompany = true;
        public bool IsNotFavouriteCompany
        {
            get
            {
                return isNotFavouriteCompany;
            }
            set
            {
                isNotFavouriteCompany = value;
                NotifyPropertyChanged("IsNotFavouriteCompany");
            }
        }
    }
}
