/*
 * Declares async reservation calls for customers: paged listings by customer and start time,
 * lookups by id, creating standard, new-style and last-minute reservations, updating and
 * cancelling them, and sending a last-minute notification for a cancelled slot.
 */
using System.Net.Http;
using System.Threading.Tasks;
using TurnUp.Models.Reservations;

namespace TurnUp.Services.Interfaces
{
    public interface IReservations
    {
        // this will use for pagination.
        Task<GetReservationsModel> GetReservations(int skipcount, int maxcount, int customerID);
        /// <summary>
        /// Returns the same list model as the paged calls, so a lookup by a single id still comes
        /// back wrapped in GetReservationsModel.
        /// </summary>
        Task<GetReservationsModel> GetReservationsByID(int id);
        /// <summary>
        /// sp_Selecttow2
        /// </summary>
        /// <param name="customerId"></param>
        /// <param name="StartTime"></param>
        /// <param name="SkipCount"></param>
        /// <param name="MaxResultCount"></param>
        /// <returns></returns>
        Task<GetReservationsModel> GetAllByCustomerId(int customerId, string StartTime, int SkipCount, int MaxResultCount);
        /// <summary>
        /// Takes the same customer, start time and paging inputs as GetAllByCustomerId, but returns
        /// the items as detail records inside an AbpRoot wrapper.
        /// </summary>
        Task<AbpRoot<GetReservationsWithDetailsDtoSPItem>> GetReservationsWithDetails(int customerID, string startTime, int skipcount, int maxcount);
        /// <summary>
        /// sp_Selecttow2
        /// </summary>
        /// <param name="customerId"></param>
        /// <param name="StartTime"></param>
        /// <param name="SkipCount"></param>
        /// <param name="MaxResultCount"></param>
        /// <returns></returns>
        Task<GetReservationsModel> GetReservationsByCustomerId(int customerId, string StartTime, int SkipCount, int MaxResultCount);
        /// <summary>
        /// PostReservations
        /// </summary>
        /// <param name="updateReservation"></param>
        /// <returns></returns>
        Task<PostSetReservationsResponseModel> UpdateReservations(UpdateReservationModel updateReservation);
        /// <summary>
        /// PostReservations
        /// </summary>
        /// <param name="setReservationsModel"></param>
        /// <returns></returns>
        Task<SetReservationsResponseModel> SetReservations(PostSetReservationsModel setReservationsModel);
        Task<CreateReservationOutput> SetNewReservations(CreateReservationInput setReservationsModel);
        /// <summary>
        /// The argument order differs from the other paged calls: the date and customer come first,
        /// then the max count before the skip count.
        /// </summary>
        Task<GetReservationsSPModel> GetReservationsSP(string date, int customer_id, int maxcount, int skipCount);
        Task<PostSetReservationsResponseModel> CancelReservations(CancelReservationInput reservationModel);
        /// <summary>
        /// Takes the same CancelReservationInput and returns the same response type as
        /// CancelReservations.
        /// </summary>
        Task<PostSetReservationsResponseModel> sendCanceledSlotLastMinuteNotification(CancelReservationInput reservationModel);
        Task<CreateLastMinuteReservationResponseModel> SetLastMinuteReservation(CreateLastMinuteReservationInput setLastMinuteReservationsModel);
    }
}
