/*
 * Declares treatment queries: a user's treatments, a company's tiles, and grouped or variable-slot
 * details, looked up by string treatment id plus company id.
 */
using System.Threading.Tasks;
using TurnUp.Models.Treatments;

namespace TurnUp.Services.Interfaces
{
    public interface ITreatment
    {
        Task<GetTreatmentsModel> GetTreatments(int userid);
        Task<GetAllNewTreatment> GetTreatmentTiles(int CompanyId);
        Task<GetTreatmentDetails> GetGroupedTreatments(string treatmentId, int companyId);
        Task<GetVariableTreatmentDetail> GetVariableSlots(string treatmentId, int companyId);
    }
}
