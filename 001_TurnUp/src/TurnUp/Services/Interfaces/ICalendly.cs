/*
 * Declares async Calendly calls: list a company's event types, record a customer's reservation by
 * email, and cancel a reservation by its string id with a reason.
 */
using TurnUp.Models.CalendlyModels;
using System.Threading.Tasks;
using TurnUp.Models.Reservations;

namespace TurnUp.Services.Interfaces
{
    public interface ICalendly
    {
        Task<GetCalendlyEventTypesOutput> CalendlyEventTypes(int companyId);
        Task<InsertCalendlyReservation> InsertCalendlyReservation(string email, int companyId,int customerId);
        Task<CancelPartnerIntegrationReservationOutput> CancelCalendlyReservation(string reservationId, string reason);
    }
}
