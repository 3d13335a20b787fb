using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.GPS.Infos;
using Ellano.Platform.GPS.Requests;

namespace Ellano.Platform.GPS.Managers
{
    /// <summary>
    /// Stores and reads device positions, tracking settings, GPS users, trips with their track
    /// points and odometer readings for the GPS APIs.
    /// </summary>
    public interface IGPSLocationManager : Ellano.Platform.Managers.IManager
    {
        /// <summary>
        /// Saves a batch of positions sent by a user's device; a batch without positions is refused.
        /// </summary>
        Task<ActionResponse> SaveGPSLocations_NewAsync(ActionRequest request, UserGPSCoordinates obj);

        /// <summary>
        /// Saves one captured position; the result holds its id.
        /// </summary>
        Task<ActionResponse> SaveGPSLocationAsync(ActionRequest request, GPSCoordinate obj);

        /// <summary>
        /// Saves the tenant's tracking settings, updating the ones already stored.
        /// </summary>
        Task<ActionResponse> SaveGpsSettingsAsync(ActionRequest request, Requests.GpsSetting obj);

        /// <summary>
        /// Returns the tenant's tracking settings, or null when none are saved.
        /// </summary>
        Task<Infos.GpsSetting> GetGpsSettingsAsync(SelectRequest request);

        /// <summary>
        /// Returns the GPS users as JSON in Result: detailsType "tracked" gives those who sent a
        /// position at or after fromDate, "untracked" those who did not, anything else all of them.
        /// </summary>
        Task<SelectResponse> GetGPSUserDetailsAsync(SelectRequest request, string detailsType, DateTime fromDate);

        /// <summary>
        /// Saves a user's tracking status, one record per user.
        /// </summary>
        Task<ActionResponse> SaveGpsUserAsync(ActionRequest request, Requests.GpsUser obj);

        /// <summary>
        /// Returns two counts: GPS users who sent a position at or after fromDate, and those who did not.
        /// </summary>
        Task<List<int>> GetGPSTrackingCountAsync(SelectRequest request, DateTime fromDate);

        /// <summary>
        /// Returns the tracking status of the user with this id, or null.
        /// </summary>
        Task<Infos.GpsUser> GetGpsUserbyEmployeeIdAsync(SelectRequest request, long employeeId);

        /// <summary>
        /// Returns the positions the user sent at or after fromDate, in time order.
        /// </summary>
        Task<SelectResponse<List<UserLocation>>> GetAllEmployeeLocationsAsync(SelectRequest request, DateTime fromDate, long userId);

        /// <summary>
        /// Returns the positions the signed-in user sent at or after fromDate, in time order.
        /// </summary>
        Task<SelectResponse<List<UserLocation>>> GetUserLocationsAsync(SelectRequest request, DateTime fromDate);

        /// <summary>
        /// Returns the route of the trip with this id: its track points in order with the distance
        /// covered up to each.
        /// </summary>
        Task<SelectResponse<List<EmployeeRoute>>> GetRouteByIdAsync(SelectRequest request, long routeId);

        /// <summary>
        /// Starts a trip (TripId 0) or updates it; completing it without an end date ends it now.
        /// </summary>
        Task<ActionResponse> SaveTripAsync(ActionRequest request, Requests.Trip obj);

        /// <summary>
        /// Adds a track point to a trip, linked to the caller's newest position when the request names none.
        /// </summary>
        Task<ActionResponse> SaveTripTrackAsync(ActionRequest request, Requests.TripTrack obj);

        /// <summary>
        /// Returns the signed-in user's open meter reading (no end date yet), or an empty result.
        /// </summary>
        Task<SelectResponse<MeterReading>> GetMyMeterReadingAsync(SelectRequest request);

        /// <summary>
        /// Returns the meter reading with this id, or an empty result.
        /// </summary>
        Task<SelectResponse<MeterReading>> GetMeterReadingByIdAsync(SelectRequest request, long meterId);

        /// <summary>
        /// MeterReadingId 0 opens a reading (creating its trip group and trip when the request names
        /// none); any other id closes that reading and completes its trip.
        /// </summary>
        Task<ActionResponse> SaveTripMeterReadingAsync(ActionRequest request, TripMeterReading obj);
    }
}
