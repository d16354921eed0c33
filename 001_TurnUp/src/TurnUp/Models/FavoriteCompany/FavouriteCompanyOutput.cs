namespace TurnUp.Models.FavoriteCompany
{
    /// <summary>
    /// Answer to adding a favourite company: success only.
    /// </summary>
    public class FavouriteCompanyOutput : ServiceResponse
    {
    }

    /// <summary>
    /// Answer to removing a favourite company: success only.
    /// </summary>
    public class DeleteOutput : ServiceResponse
    {
    }
}
