/*
 * Declares treatment calls: a company's treatment tiles by int id, and one treatment's details by
 * string id.
 */
using System.Threading.Tasks;
using TurnUp.Models.Treatments;

namespace TurnUp.Services.Interfaces
{
    public interface INewCompanyUserTreatment
    {
        Task<GetAllNewTreatment> GetTreatmentTiles(int CompanyId);
        Task<GetTreatmentDetails> GetTreatmentDetail(string treatmentId);
    }
}
