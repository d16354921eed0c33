/*
 * Declares a lookup for the current parent window, typed only as object.
 */
namespace TurnUp.Services.Interfaces
{
    public interface  IParentWindowLocatorService
    {
        object GetCurrentParentWindow();
    }
}
