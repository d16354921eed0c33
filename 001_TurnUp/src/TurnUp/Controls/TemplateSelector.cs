/*
 * Picks the row template for SearchTestModel items: employee results get EmployeeTemplate, and
 * every other result gets CompanyTemplate.
 */
using TurnUp.Models.TestModel;
using Xamarin.Forms;

namespace TurnUp.Controls
{
    public class TemplateSelector : DataTemplateSelector
    {
        public DataTemplate CompanyTemplate { get; set; }
        public DataTemplate EmployeeTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var searchItem = (SearchTestModel)item;
            // The match is exact and case-sensitive, so any other SearchType, including null,
            // falls through to CompanyTemplate.
            if (searchItem.SearchType == "Employee")
            {
                return EmployeeTemplate;
            }
            else
                return CompanyTemplate;
        }
    }
}
