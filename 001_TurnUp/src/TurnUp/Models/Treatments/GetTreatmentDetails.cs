namespace TurnUp.Models.Treatments
{
    /// <summary>
    /// The sessions of a grouped treatment: the same rows as the variable treatment detail, each
    /// with its seats, reservations and company user.
    /// </summary>
    public class GetTreatmentDetails : GetVariableTreatmentDetail
    {
    }
}
