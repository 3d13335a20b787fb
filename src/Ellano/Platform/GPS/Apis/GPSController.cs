/*
 * ASP.NET Core controller that exposes GPS endpoints under apis/v4/GPS for saving and reading user
 * locations, GPS settings, GPS users, routes, trips and meter readings. Every action first awaits
 * the base GetIdentityAsync. When that yields null, the manager is never reached and the action
 * returns an error code "1", a null value or an empty list, depending on its return type.
 * Otherwise writes wrap the identity in an ActionRequest and reads wrap it in a SelectRequest, and
 * both hand off to one shared IGPSLocationManager. A few actions add their own logic: turning
 * location lists into JSON text, logging the caller's position before a trip track, and choosing
 * meter-reading dates.
 */
using Ellano.Dependency;
using Ellano.Platform.Apis;
using Ellano.Platform.Data;
using Ellano.Platform.GPS.Infos;
using Ellano.Platform.GPS.Managers;
using Ellano.Platform.GPS.Requests;
using Microsoft.AspNetCore.Mvc;
using System.Text.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SelectRequest = Ellano.Platform.Data.SelectRequest;
using System.Linq;

namespace Ellano.Platform.GPS.Apis
{
    public class GPSController : BaseApiController
    {
        /// <summary>
        /// Set once per controller instance and used by every action below.
        /// </summary>
        private readonly IGPSLocationManager _gpsManager;
        public GPSController()
        {
            // The manager comes from the DependencyConfig resolver and not from a constructor
            // parameter, so the constructor takes no arguments.
            _gpsManager = DependencyConfig.Resolve<IGPSLocationManager>();
        }

        [HttpPost]
        [Route("apis/v4/GPS/saveuserlocations")]
        public async Task<ActionResponse> SaveUserLocations([FromBody] UserGPSCoordinates req)
        {
            var identity = await base.GetIdentityAsync();
            if (identity == null)
                return ActionResponse.CreateErrorResponse("1", "Invalid identity");
            // The ActionRequest carries only the caller's identity. The body is passed to the
            // manager as a separate argument.
            var arequest = new ActionRequest { Identity = identity };
            return await this._gpsManager.SaveGPSLocations_NewAsync(arequest, req);
        }

        [HttpPost]
        [Route("apis/v4/GPS/savegpssettings")]
        public async Task<ActionResponse> SaveGpsSettings([FromBody] Ellano.Platform.GPS.Requests.GpsSetting req)
        {
            var identity = await base.GetIdentityAsync();
            if (identity == null)
                return ActionResponse.CreateErrorResponse("1", "Invalid identity");
            var arequest = new ActionRequest { Identity = identity };
            return await this._gpsManager.SaveGpsSettingsAsync(arequest, req);
        }

        [HttpGet]
        [Route("apis/v4/GPS/getgpssettings")]
        public async Task<Ellano.Platform.GPS.Infos.GpsSetting> GetGpsSettings()
        {
            var identity = await base.GetIdentityAsync();
            // GpsSetting has no error field, so an unidentified caller gets no settings object and
            // no error code.
            if (identity == null)
                return null;
            // Reads use a SelectRequest built with a null constructor argument, with only Identity
            // set.
            var srequest = new SelectRequest(null) { Identity = identity };
            return await this._gpsManager.GetGpsSettingsAsync(srequest);
        }

        [HttpGet]
        [Route("apis/v4/GPS/getgpsuserdetails/detailstype/{detailstype}/fromdate/{fromdate}")]
        public async Task<SelectResponse> GetGPSUSerDetails(string detailstype, DateTime FromDate)
        {
            var identity = await base.GetIdentityAsync();
            if (identity == null)
                return SelectResponse.CreateErrorResponse("1", "Invalid Identity");
            var srequest = new SelectRequest(null) { Identity = identity };
            return await this._gpsManager.GetGPSUserDetailsAsync(srequest,detailstype, FromDate);
        }

        [HttpPost]
        [Route("apis/v4/GPS/savegpsuser")]
        public async Task<ActionResponse> SaveGpsUser([FromBody] Ellano.Platform.GPS.Requests.GpsUser req)
        {
            var identity = await base.GetIdentityAsync();
            if (identity == null)
                return ActionResponse.CreateErrorResponse("1", "Invalid Identity");
            var arequest = new ActionRequest { Identity = identity };
            return await this._gpsManager.SaveGpsUserAsync(arequest, req);
        }

        [HttpGet]
        [Route("apis/v4/GPS/getgpstrackingcount/fromdate/{fromdate}")]
        public async Task<List<int>> GetGPSTrackingCount(DateTime FromDate)
        {
            var identity = await base.GetIdentityAsync();
            if (identity == null)
                return new List<int>();
            var srequest = new SelectRequest(null) { Identity = identity };
            return await this._gpsManager.GetGPSTrackingCountAsync(srequest, FromDate);
        }

        [HttpGet]
        [Route("apis/v4/GPS/getgpsuser/employeeid/{employeeid}")]
        public async Task<Ellano.Platform.GPS.Infos.GpsUser> GetGpsUser(long EmployeeId)
        {
            var identity = await base.GetIdentityAsync();
            if (identity == null)
                return null;
            var srequest = new SelectRequest(null) { Identity = identity };
            return await this._gpsManager.GetGpsUserbyEmployeeIdAsync(srequest, EmployeeId);
        }

        [HttpGet]
        [Route("apis/v4/GPS/getlocationsbyuser/userid/{userid}/fromdate/{fromdate}/todate/{todate}")]
        public async Task<SelectResponse<string>> GetLocationsByUser(long UserId,DateTime Fromdate, DateTime Todate)
        {
            var identity = await base.GetIdentityAsync();
            if (identity == null)
                return SelectResponse.CreateErrorResponse("1", "Invalid Identity");
            var srequest = new SelectRequest(null) { Identity = identity };
            // The manager is asked for locations by start date and user id.
            var dataRes = await _gpsManager.GetAllEmployeeLocationsAsync(srequest, Fromdate, UserId);
            // Sorting by TrackTime ascending puts the serialized points in time order.
            // TotalRecords is the number of points in that sorted list.
            var data = dataRes.Result.OrderBy(x => x.TrackTime).ToList();
            // Result holds the list as JSON text from System.Text.Json default settings, so the
            // client must parse the string a second time.
            var requestJson = JsonSerializer.Serialize(data);
            return new SelectResponse<string> { Result = requestJson, TotalRecords = data.Count };
        }

        [HttpGet]
        [Route("apis/v4/GPS/getemployeelocationsbylogin/fromdate/{fromdate}")]
        public async Task<SelectResponse<string>> GetEmployeeLocationsByLogin(DateTime Fromdate)
        {
            var identity = await base.GetIdentityAsync();
            if (identity == null)
                return SelectResponse.CreateErrorResponse("1", "Invalid Identity");
            var srequest = new SelectRequest(null) { Identity = identity };
            var data = await _gpsManager.GetUserLocationsAsync(srequest, Fromdate);
            // Unlike GetLocationsByUser, this list is not sorted, so it is serialized in the order
            // the manager returns.
            var requestJson = JsonSerializer.Serialize(data.Result); 
            return new SelectResponse<string> { Result = requestJson, TotalRecords = data.Result.Count };
        }

        [HttpGet]
        [Route("apis/v4/GPS/getroutebyid/routeid/{routeid}")]
        public async Task<SelectResponse<List<EmployeeRoute>>> GetRouteById(long routeId)
        {
            var identity = await base.GetIdentityAsync();
            if (identity == null)
                return SelectResponse<List<EmployeeRoute>>.CreateErrorResponse("1", "Invalid Identity");
            var srequest = new SelectRequest(null) { Identity = identity };
            return await this._gpsManager.GetRouteByIdAsync(srequest,routeId);
        }
        #region[V3.7:Tripcreation and Tripsaving]

        [HttpPost]
        [Route("apis/v4/GPS/savetrip")]
        public async Task<Ellano.Platform.Data.ActionResponse> SaveTrip([FromBody] Ellano.Platform.GPS.Requests.Trip req)
        {
            var identity = await base.GetIdentityAsync();
            if (identity == null)
                return Ellano.Platform.Data.ActionResponse.CreateErrorResponse("1", "Invalid Identity");
            var arequest = new Ellano.Platform.Data.ActionRequest { Identity = identity };
            return await this._gpsManager.SaveTripAsync(arequest, req);
        }

        [HttpPost]
        [Route("apis/v4/GPS/savetriptrack")]
        public async Task<Ellano.Platform.Data.ActionResponse> SaveTripTrack([FromBody] Ellano.Platform.GPS.Requests.TripTrack req)
        {           
            var identity = await base.GetIdentityAsync();
            if (identity == null)
                return Ellano.Platform.Data.ActionResponse.CreateErrorResponse("1", "Invalid Identity");
            var arequest = new Ellano.Platform.Data.ActionRequest { Identity = identity };
            // Formatting to seconds and then parsing back at TrackTime cuts off the sub-second
            // part. For example, 10:15:30.250 UTC is stored as 10:15:30.
            var time = DateTime.UtcNow.ToString("yyyy/MM/dd HH:mm:ss");
            // The position comes from the identity's Latd and LgId, converted to double, and not
            // from the request body. TrackingTime holds the same instant in compact yyyyMMddHHmmss
            // form.
            var req1 = new Ellano.Platform.GPS.Requests.GPSCoordinate
            {
                Latitude = Convert.ToDouble(arequest.Identity.Latd),
                Longitude = Convert.ToDouble(arequest.Identity.LgId),
                UserId = arequest.Identity.UserId,
                TrackTime = Convert.ToDateTime(time),
                TrackingTime = DateTime.UtcNow.ToString("yyyyMMddHHmmss")
            };
            // The location write is awaited before the trip track is saved. The client receives
            // the response of SaveTripTrackAsync.
            var result = await _gpsManager.SaveGPSLocationAsync(arequest, req1);           

            return await _gpsManager.SaveTripTrackAsync(arequest, req);
        }

        [HttpGet]
        [Route("apis/v4/GPS/getmymeterreading")]
        public async Task<SelectResponse<MeterReading>> GetMyMeterReading()
        {
            var identity = await base.GetIdentityAsync();
            if (identity == null)
                return SelectResponse<MeterReading>.CreateErrorResponse("1", "Invalid Identity");
            var srequest = new SelectRequest(null) { Identity = identity };
            return await this._gpsManager.GetMyMeterReadingAsync(srequest);
        }

        [HttpGet]
        [Route("apis/v4/GPS/MeterReading/meterid/{meterid}")]
        public async Task<SelectResponse<MeterReading>> GetMeterReading(long MeterId)
        {
            // A MeterId of 0 returns an empty response with default fields before the identity is
            // checked, so no error code is set.
            if (MeterId == 0)
            {
                return new SelectResponse<MeterReading> { };
            }
            var identity = await base.GetIdentityAsync();
            if (identity == null)
                return SelectResponse<MeterReading>.CreateErrorResponse("1", "Invalid Identity");
            var srequest = new SelectRequest(null) { Identity = identity };
            return await this._gpsManager.GetMeterReadingByIdAsync(srequest, MeterId);
        }
        [HttpPost]
        [Route("apis/v4/GPS/savetripmeterreading")]
        public async Task<Ellano.Platform.Data.ActionResponse> SaveTripMeterReading([FromBody] Ellano.Platform.GPS.Requests.TripMeterReading req)
        {
            var identity = await base.GetIdentityAsync();
            if (identity == null)
                return Ellano.Platform.Data.ActionResponse.CreateErrorResponse("1", "Invalid Identity");
            var arequest = new Ellano.Platform.Data.ActionRequest { Identity = identity };

            var startDate = DateTime.UtcNow;
            DateTime? endDate = null;
            // A zero MeterReadingId means a new reading, which starts now and has no end date. A
            // non-zero id keeps the client's StartDate and closes the reading now. For example, id
            // 7 with a StartDate of 08:00 is saved as starting at 08:00 and ending at the current
            // UTC time.
            if (req.MeterReadingId != 0)
            {
                startDate = req.StartDate;
                endDate = DateTime.UtcNow;
            }

            // A fresh request object is built, so only the properties listed here reach the
            // manager, and any other property on req is left at its default. ContactId is taken
            // from the caller's UserId and not from the body.
            var ObjReq = new Ellano.Platform.GPS.Requests.TripMeterReading
            {
                TripGroupId = req.TripGroupId,
                TripGroupName = req.TripGroupName,
                TripGroupStatus = req.TripGroupStatus,
                RefGuid = req.RefGuid,
                ToAddressId = req.ToAddressId,
                TripStatus = req.TripStatus,
                TripId = req.TripId,
                ContactId = arequest.Identity.UserId,
                EndDate = endDate,
                StartDate = startDate,
                MeterReadingId = req.MeterReadingId,
                EndReading = req.EndReading,
                StartReading = req.StartReading,
                VehicleTypeId = req.VehicleTypeId,
                RouteId = req.RouteId
            };

            return await this._gpsManager.SaveTripMeterReadingAsync(arequest, ObjReq);
        }
        #endregion
    }
}
