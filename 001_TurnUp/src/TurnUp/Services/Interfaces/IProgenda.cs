using System.Threading.Tasks;
using TurnUp.Models.ProgendaModels;

namespace TurnUp.Services.Interfaces
{
    /// <summary>
    /// Progenda booking calls. GetTreatments lists the services. InitCalendarPage takes one
    /// serviceId and returns the available days and consultants. CreateReservation books a slot and
    /// CancelReservation cancels one. Each call has its own input and output types.
    /// </summary>
    public interface IProgenda
    {
        /// <summary>
        /// Gets list of treatments available for progenda
        /// </summary>
        /// <param name="companyId"></param>
        /// <returns></returns>
        Task<GetTreatmentsOutput> GetTreatments(int companyId);

        /// <summary>
        /// Initial load for progenda calendar page
        /// Returns a list of available days, consultants and a default consultant and date, take the first available service and consultant
        /// </summary>
        /// <param name="companyId"></param>
        /// <param name="serviceId"></param>
        /// <returns></returns>
        Task<InitCalendarPageOutput> InitCalendarPage(int companyId, int serviceId);

        /// <summary>
        /// Create progenda reservation
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<CreateProgendaReservationOutput> CreateReservation(CreateProgendaReservationInput input);

        /// <summary>
        /// Cancel progenda reservation
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<CancelProgendaReservationOutput> CancelReservation(CancelProgendaReservationInput input);
    }
}
