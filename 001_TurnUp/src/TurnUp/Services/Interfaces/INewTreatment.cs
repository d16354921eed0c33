namespace TurnUp.Services.Interfaces
{
    /// <summary>
    /// The new treatment calls (NewTreatmentService); the app makes none of them yet.
    /// </summary>
    public interface INewTreatment
    {
    }
}
