using System.Collections.Generic;

namespace TurnUp.Models.CategoryModel
{
    /// <summary>
    /// The categories of the dashboard: name is a JSON object with en, nl and fr texts, state
    /// tells whether the category is open, and the images are file names under
    /// GlobalSetting.ImageURL.
    /// </summary>
    public class GetCategoriesModel : ServiceResponse
    {
        public List<Result> result { get; set; }

        public class Result
        {
            public int id { get; set; }
            public string name { get; set; }
            public bool state { get; set; }
            public string mediumImage { get; set; }
            public string smallImage { get; set; }
        }
    }
}
