/*
 * Category tile data: a background image reference and a text label.
 */
namespace TurnUp.Models.TestModel
{
    public class CategoryModel
    {
        public string Backgroundimage { get; set; }
        public string Text { get; set; }
    }
}
