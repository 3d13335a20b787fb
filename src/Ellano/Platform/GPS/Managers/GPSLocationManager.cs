/*
 * Accepts device positions and reports which GPS users have sent one since a date, keeps a
 * settings row and one status row per user, and records trips whose track points refer to saved
 * positions. Batch saves and the tracked-user queries work on UserLocation records, while single
 * saves, track points and route rebuilding work on GPSLocationEntity records. A track point saved
 * without a location id takes the caller's latest GPSLocationEntity, so that position must be
 * saved first. GetRouteByIdAsync joins a trip's track points to those positions and adds up
 * GetDistance legs. Meter readings drive trips: starting a reading can create its trip group and
 * trip, and closing it ends the trip. Save methods return failures as error 500 responses, while
 * the read methods let exceptions through.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.GPS.Entities;
using Ellano.Platform.GPS.Enums;
using Ellano.Platform.GPS.Infos;
using Ellano.Platform.GPS.Requests;
using Ellano.Platform.Managers;

namespace Ellano.Platform.GPS.Managers
{
    /// <summary>
    /// Positions (string ObjectId keys) and trip track points live in the tenant's document store
    /// through the "NsDbRepository" repository; settings, GPS users, trips, trip groups and meter
    /// readings (long keys) live in the tenant database through the SQL repository.
    /// </summary>
    internal class GPSLocationManager : BaseManager, IGPSLocationManager
    {
        #region Locations
        /// <summary>
        /// Saves each point of the batch as its own UserLocationEntity document, with one store
        /// call per point, and returns the ids in input order. If a save throws partway, the
        /// earlier points stay saved and only the error is returned.
        /// </summary>
        public async Task<ActionResponse> SaveGPSLocations_NewAsync(ActionRequest request, UserGPSCoordinates obj)
        {
            // A null request object, a null list and an empty list all return error code 1 before
            // anything is stored.
            if (obj == null || obj.Locations == null || obj.Locations.Count == 0)
                return ActionResponse.CreateErrorResponse("1", "No locations to save");
            try
            {
                // A UserId of 0 stands for the caller, so the authenticated identity's user is
                // stamped on every point of the batch.
                var userId = obj.UserId != 0 ? obj.UserId : request.Identity.UserId;
                var ids = new List<string>();
                foreach (var location in obj.Locations)
                {
                    // The batch-level UserName wins over each point's own unless it is null or
                    // empty, and GetTrackTime picks the timestamp.
                    var entity = new UserLocationEntity
                    {
                        __IsNewEntity = true,
                        UserId = userId,
                        UserName = string.IsNullOrEmpty(obj.UserName) ? location.UserName : obj.UserName,
                        TrackTime = GetTrackTime(location.TrackTime, location.TrackingTime),
                        Latitude = location.Latitude,
                        Longitude = location.Longitude,
                        Distance = location.Distance,
                        Address = location.Address,
                        BatteryLevel = location.BatteryLevel,
                        Accuracy = location.Accuracy,
                        LocationProvider = location.LocationProvider
                    };
                    await _nsRepository.SaveAsync(request, entity);
                    // The id is read from the entity after SaveAsync, so the list carries whatever
                    // key the save left on it.
                    ids.Add(entity.UserLocationId);
                }
                return ActionResponse.CreateSuccessResponse($"{ids.Count} locations saved successfully", ids);
            }
            catch (Exception ex)
            {
                return ActionResponse.CreateErrorResponse("500", ex.Message);
            }
        }

        /// <summary>
        /// Writes a single GPSLocationEntity, the record type that SaveTripTrackAsync and
        /// GetRouteByIdAsync look up, rather than the UserLocationEntity the batch method writes. A
        /// null obj throws inside the try and comes back as error 500.
        /// </summary>
        public async Task<ActionResponse> SaveGPSLocationAsync(ActionRequest request, GPSCoordinate obj)
        {
            try
            {
                var entity = new GPSLocationEntity
                {
                    __IsNewEntity = true,
                    UserId = obj.UserId != 0 ? obj.UserId : request.Identity.UserId,
                    UserName = obj.UserName,
                    TrackTime = GetTrackTime(obj.TrackTime, obj.TrackingTime),
                    Latitude = obj.Latitude,
                    Longitude = obj.Longitude,
                    Distance = obj.Distance,
                    Address = obj.Address,
                    BatteryLevel = obj.BatteryLevel,
                    Accuracy = obj.Accuracy,
                    LocationProvider = obj.LocationProvider
                };
                await _nsRepository.SaveAsync(request, entity);
                return ActionResponse.CreateSuccessResponse("Location saved successfully", entity.GpsLocationId);
            }
            catch (Exception ex)
            {
                return ActionResponse.CreateErrorResponse("500", ex.Message);
            }
        }

        /// <summary>
        /// Matches UserId exactly and TrackTime at or after fromDate, then sorts by TrackTime in
        /// memory. A null Result becomes an empty list, and TotalRecords is overwritten with the
        /// number of rows this call returned rather than any total the repository reported.
        /// </summary>
        public async Task<SelectResponse<List<UserLocation>>> GetAllEmployeeLocationsAsync(SelectRequest request, DateTime fromDate, long userId)
        {
            var filter = Exp.Eq(UserLocation.Property.UserId.ToString(), userId);
            filter &= Exp.Ge(UserLocation.Property.TrackTime.ToString(), fromDate);
            var response = await base.GetListAsync<UserLocation>(request.Filter(filter));
            response.Result = (response.Result ?? new List<UserLocation>()).OrderBy(x => x.TrackTime).ToList();
            response.TotalRecords = response.Result.Count;
            return response;
        }

        public async Task<SelectResponse<List<UserLocation>>> GetUserLocationsAsync(SelectRequest request, DateTime fromDate)
        {
            return await GetAllEmployeeLocationsAsync(request, fromDate, request.Identity.UserId);
        }

        /// <summary>
        /// A device sends either TrackTime or TrackingTime (yyyyMMddHHmmss, UTC); with neither the
        /// position is stamped now.
        /// </summary>
        private static DateTime GetTrackTime(DateTime trackTime, string trackingTime)
        {
            // default(DateTime) is the marker for a value that was not sent, so any real TrackTime
            // wins over TrackingTime.
            if (trackTime != default(DateTime))
                return trackTime;
            DateTime parsed;
            // AssumeUniversal together with AdjustToUniversal yields a Utc-kind value with no
            // local-offset shift. A null, shorter or non-digit string fails the parse.
            if (DateTime.TryParseExact(trackingTime, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out parsed))
                return parsed;
            // With neither field usable, the point is stamped with the server's current time at
            // save, not at capture.
            return DateTime.UtcNow;
        }
        #endregion

        #region Settings
        /// <summary>
        /// Upserts the settings. With GpsSettingId 0 it edits the row GetGpsSettingsAsync returns,
        /// and it inserts only when no row exists or the given id is not found.
        /// </summary>
        public async Task<ActionResponse> SaveGpsSettingsAsync(ActionRequest request, Requests.GpsSetting obj)
        {
            try
            {
                long id = obj.GpsSettingId;
                if (id == 0)
                {
                    // GpsSetting's default sort puts the highest GpsSettingId first, so the
                    // current row is the newest one.
                    var current = await GetGpsSettingsAsync(SelectRequest.FromRequest(request));
                    if (current != null)
                        id = current.GpsSettingId;
                }
                GpsSettingEntity entity = null;
                if (id != 0)
                    entity = await _repository.GetAsync<GpsSettingEntity>(SelectRequest.FromRequest(request), id);
                // An id that matches no row falls through to an insert, so the new row gets its
                // own key rather than the requested one.
                if (entity == null)
                    entity = new GpsSettingEntity { __IsNewEntity = true };

                entity.Distance = obj.Distance;
                entity.TimeInterval = obj.TimeInterval;
                entity.IntervalType = obj.IntervalType;
                await _repository.SaveAsync(request, entity);
                // __Id is read after the save, so an insert reports its newly assigned key.
                return ActionResponse.CreateSuccessResponse("GPS settings saved successfully", entity.__Id);
            }
            catch (Exception ex)
            {
                return ActionResponse.CreateErrorResponse("500", ex.Message);
            }
        }

        /// <summary>
        /// Returns Result as it comes back; SaveGpsSettingsAsync treats null as meaning no settings
        /// exist yet.
        /// </summary>
        public async Task<Infos.GpsSetting> GetGpsSettingsAsync(SelectRequest request)
        {
            var response = await base.GetSingleAsync<Infos.GpsSetting>(request);
            return response.Result;
        }
        #endregion

        #region GPS users
        /// <summary>
        /// Keeps one row per user. With no row for the UserId it inserts one; otherwise a direct
        /// UPDATE changes only GPSStatusId and the audit columns, leaving the stored GpsUserId as
        /// it is.
        /// </summary>
        public async Task<ActionResponse> SaveGpsUserAsync(ActionRequest request, Requests.GpsUser obj)
        {
            try
            {
                var userId = obj.UserId != 0 ? obj.UserId : request.Identity.UserId;
                var current = await GetGpsUserbyEmployeeIdAsync(SelectRequest.FromRequest(request), userId);
                if (current == null)
                {
                    // GPSUserEntity leaves its key column to the caller: a user has one record, keyed by UserId.
                    var entity = new GPSUserEntity
                    {
                        __IsNewEntity = true,
                        __PkColumn = Infos.GpsUser.Property.UserId.ToString(),
                        GpsUserId = obj.GpsUserId,
                        UserId = userId,
                        GPSStatusId = obj.GPSStatusId
                    };
                    await _repository.SaveAsync(request, entity);
                }
                else
                {
                    // The audit column names are raw strings here and must match the table's
                    // columns. A UserId of 0 updates the caller's own row.
                    var update = new Update(new GPSUserEntity().__TableName)
                        .Values("GPSStatusId", obj.GPSStatusId, "lastupdatedby", request.Identity.UserId, "lastupdateddate", DateTime.UtcNow)
                        .Where(Exp.Eq(Infos.GpsUser.Property.UserId.ToString(), userId));
                    await _repository.ExecuteAsync(request, update);
                }
                // Both branches report the UserId, not the row key.
                return ActionResponse.CreateSuccessResponse("GPS user saved successfully", userId);
            }
            catch (Exception ex)
            {
                return ActionResponse.CreateErrorResponse("500", ex.Message);
            }
        }

        public async Task<Infos.GpsUser> GetGpsUserbyEmployeeIdAsync(SelectRequest request, long employeeId)
        {
            var filter = Exp.Eq(Infos.GpsUser.Property.UserId.ToString(), employeeId);
            var response = await base.GetSingleAsync<Infos.GpsUser>(request.Filter(filter));
            return response.Result;
        }

        /// <summary>
        /// Returns two counts in a fixed order: tracked, then untracked. A GPS user counts as
        /// tracked when at least one UserLocation has TrackTime at or after fromDate, so 10 GPS
        /// users of whom 4 sent a position give [4, 6]. Positions from users with no GPS user row
        /// are not counted.
        /// </summary>
        public async Task<List<int>> GetGPSTrackingCountAsync(SelectRequest request, DateTime fromDate)
        {
            var users = await GetGpsUsersAsync(request);
            var tracked = await GetTrackedUserIdsAsync(request, fromDate);
            var trackedCount = users.Count(x => tracked.Contains(x.UserId));
            return new List<int> { trackedCount, users.Count - trackedCount };
        }

        /// <summary>
        /// detailsType is lowercased before matching, so "tracked" and "untracked" filter the list,
        /// and any other value, including null or empty, returns every GPS user. The list goes back
        /// serialized as a JSON string in Result, with TotalRecords counting the filtered list.
        /// </summary>
        public async Task<SelectResponse> GetGPSUserDetailsAsync(SelectRequest request, string detailsType, DateTime fromDate)
        {
            var users = await GetGpsUsersAsync(request);
            var tracked = await GetTrackedUserIdsAsync(request, fromDate);
            switch ((detailsType ?? "").ToLower())
            {
                case "tracked":
                    users = users.Where(x => tracked.Contains(x.UserId)).ToList();
                    break;
                case "untracked":
                    users = users.Where(x => !tracked.Contains(x.UserId)).ToList();
                    break;
            }
            return new SelectResponse { Code = "0", Status = ResponseStatus.Success, Result = JsonSerializer.Serialize(users), TotalRecords = users.Count };
        }

        private async Task<List<Infos.GpsUser>> GetGpsUsersAsync(SelectRequest request)
        {
            // A null Result becomes an empty list, so the counts come out as zero.
            var response = await base.GetListAsync<Infos.GpsUser>(SelectRequest.FromRequest(request));
            return response.Result ?? new List<Infos.GpsUser>();
        }

        /// <summary>
        /// Reads every UserLocation since fromDate across all users and keeps only the distinct
        /// UserIds, so the read grows with the number of positions rather than users.
        /// </summary>
        private async Task<HashSet<long>> GetTrackedUserIdsAsync(SelectRequest request, DateTime fromDate)
        {
            var filter = Exp.Ge(UserLocation.Property.TrackTime.ToString(), fromDate);
            var response = await base.GetListAsync<UserLocation>(SelectRequest.FromRequest(request).Filter(filter));
            return new HashSet<long>((response.Result ?? new List<UserLocation>()).Select(x => x.UserId));
        }
        #endregion

        #region Trips
        /// <summary>
        /// Edits the trip when TripId finds a row; otherwise it inserts one, and a TripId that
        /// matches nothing also gets a new key. ContactId and StartDate are set only on insert,
        /// with the caller and the current time as fallbacks. TripGroupId, ToAddressId and RefGuid
        /// change only when the request gives non-zero or non-empty values.
        /// </summary>
        public async Task<ActionResponse> SaveTripAsync(ActionRequest request, Requests.Trip obj)
        {
            try
            {
                TripEntity entity = null;
                if (obj.TripId != 0)
                    entity = await _repository.GetAsync<TripEntity>(SelectRequest.FromRequest(request), obj.TripId);
                if (entity == null)
                {
                    entity = new TripEntity
                    {
                        __IsNewEntity = true,
                        ContactId = obj.ContactId != 0 ? obj.ContactId : request.Identity.UserId,
                        StartDate = obj.StartDate != default(DateTime) ? obj.StartDate : DateTime.UtcNow
                    };
                }
                if (obj.TripGroupId != 0)
                    entity.TripGroupId = obj.TripGroupId;
                if (obj.ToAddressId != 0)
                    entity.ToAddressId = obj.ToAddressId;
                if (!string.IsNullOrEmpty(obj.RefGuid))
                    entity.RefGuid = obj.RefGuid;
                // Always written, so a request that leaves TripStatus at None resets the stored
                // status to 0.
                entity.TripStatusId = (int)obj.TripStatus;
                // An explicit EndDate wins. Otherwise completing a trip stamps the current time
                // only if no EndDate is stored, so a repeated Completed save keeps the first end
                // time.
                if (obj.EndDate != default(DateTime))
                    entity.EndDate = obj.EndDate;
                else if (obj.TripStatus == TripStatus.Completed && entity.EndDate == default(DateTime))
                    entity.EndDate = DateTime.UtcNow;

                await _repository.SaveAsync(request, entity);
                return ActionResponse.CreateSuccessResponse("Trip saved successfully", entity.__Id);
            }
            catch (Exception ex)
            {
                return ActionResponse.CreateErrorResponse("500", ex.Message);
            }
        }

        /// <summary>
        /// Saves one track point for a trip as a raw dictionary in the document store and returns
        /// the key the store assigned. Without a GpsLocationId it links the point to a position of
        /// the calling identity, not of any other user.
        /// </summary>
        public async Task<ActionResponse> SaveTripTrackAsync(ActionRequest request, Requests.TripTrack obj)
        {
            try
            {
                var locationId = obj.GpsLocationId;
                if (string.IsNullOrEmpty(locationId))
                {
                    // The caller's position is saved just before its track point without its id
                    // being passed on, so the point takes the caller's newest position.
                    var srequest = SelectRequest.FromRequest(request).Filter(Exp.Eq("UserId", request.Identity.UserId)).SetPaging(0, 1);
                    var latest = await _nsRepository.GetListAsync<GPSLocationEntity>(srequest);
                    locationId = latest == null ? null : latest.Select(x => x.GpsLocationId).FirstOrDefault();
                }
                var entity = new TripTrackEntity
                {
                    __IsNewEntity = true,
                    TripId = obj.TripId,
                    TripTrackStatusId = (int)obj.TripTrackStatus,
                    StartDate = obj.StartDate != default(DateTime) ? obj.StartDate : DateTime.UtcNow
                };
                // The entity is turned into a dictionary so the location field can carry a string
                // where the entity type cannot.
                var dict = entity.ToDictionary();
                // The document keeps the position's ObjectId text, which the entity's long
                // GpsLocationId cannot hold; its own key is given by the store.
                dict["GpsLocationId"] = locationId;
                dict[entity.__PkColumn] = null;
                var options = new EntityOptions { TableName = entity.__TableName, PkColumn = entity.__PkColumn, IsNewEntity = true, IsIdentity = entity.__IsIdentity };
                // A non-success response from the store is passed back unchanged.
                var response = await _nsRepository.SaveAsync(request, options, dict);
                if (response.Status != ResponseStatus.Success)
                    return response;
                var saved = response.Result as IDictionary<string, object>;
                // The indexer throws KeyNotFoundException when the key column is missing, which
                // ends as error 500. A Result that is not a dictionary gives success with a null
                // id.
                return ActionResponse.CreateSuccessResponse("Trip track saved successfully", saved == null ? null : saved[entity.__PkColumn]);
            }
            catch (Exception ex)
            {
                return ActionResponse.CreateErrorResponse("500", ex.Message);
            }
        }

        /// <summary>
        /// routeId is a TripId. Loads the trip's track points, fetches their positions in one IN
        /// query, and emits one EmployeeRoute per point in StartDate order. Points with no location
        /// id, or whose position is not found, are dropped.
        /// </summary>
        public async Task<SelectResponse<List<EmployeeRoute>>> GetRouteByIdAsync(SelectRequest request, long routeId)
        {
            var filter = Exp.Eq(Infos.TripTrack.Property.TripId.ToString(), routeId);
            var tracks = (await base.GetListAsync<Infos.TripTrack>(SelectRequest.FromRequest(request).Filter(filter))).Result ?? new List<Infos.TripTrack>();
            // Distinct ids keep the IN list short when several points share one position.
            var ids = tracks.Where(x => !string.IsNullOrEmpty(x.GpsLocationId)).Select(x => x.GpsLocationId).Distinct().ToList();
            var locations = new Dictionary<string, GPSLocationEntity>();
            if (ids.Count > 0)
            {
                var list = await _nsRepository.GetListAsync<GPSLocationEntity>(SelectRequest.FromRequest(request).Filter(Exp.In("GpsLocationId", ids)));
                // If the result holds the same id twice, the last row read is kept.
                foreach (var location in list ?? new List<GPSLocationEntity>())
                    locations[location.GpsLocationId] = location;
            }

            var route = new List<EmployeeRoute>();
            EmployeeRoute previous = null;
            foreach (var track in tracks.OrderBy(x => x.StartDate))
            {
                GPSLocationEntity location;
                if (string.IsNullOrEmpty(track.GpsLocationId) || !locations.TryGetValue(track.GpsLocationId, out location))
                    continue;
                var point = new EmployeeRoute
                {
                    TripId = routeId,
                    GpsLocationId = location.GpsLocationId,
                    UserId = location.UserId,
                    TrackTime = location.TrackTime,
                    Latitude = location.Latitude,
                    Longitude = location.Longitude,
                    Address = location.Address
                };
                // Distance is cumulative. The first kept point gets 0, and each later one adds the
                // leg from the previous kept point, so legs of 1.2 km and 0.8 km give 0, 1.2 and
                // 2.0. A dropped point adds no leg, so its neighbours are joined by one straight
                // leg.
                point.Distance = previous == null ? 0 : previous.Distance + GetDistance(previous.Latitude, previous.Longitude, point.Latitude, point.Longitude);
                route.Add(point);
                previous = point;
            }
            return SelectResponse<List<EmployeeRoute>>.CreateSuccessResponse("Success", route, route.Count);
        }

        /// <summary>
        /// Great-circle (haversine) distance in kilometres on a sphere of radius 6371 km.
        /// </summary>
        private static double GetDistance(double lat1, double lng1, double lat2, double lng2)
        {
            // Degrees become radians, and a is the squared half-chord. Two points one degree of
            // latitude apart give dLat 0.017453, a of about 7.6e-5, and a result of about 111.19
            // km.
            var dLat = (lat2 - lat1) * Math.PI / 180;
            var dLng = (lng2 - lng1) * Math.PI / 180;
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                    Math.Cos(lat1 * Math.PI / 180) * Math.Cos(lat2 * Math.PI / 180) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            // Atan2(√a, √(1−a)) equals asin(√a) but keeps precision when a is near 1.
            return 6371 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }
        #endregion

        #region Meter readings
        /// <summary>
        /// Finds the caller's open reading, where ContactId is the identity's user and EndDate is
        /// null. If several are open, the largest MeterReadingId wins; with none open, it returns
        /// success with a null result and a count of 0.
        /// </summary>
        public async Task<SelectResponse<MeterReading>> GetMyMeterReadingAsync(SelectRequest request)
        {
            var filter = Exp.Eq("ContactId", request.Identity.UserId) & Exp.Null("EndDate");
            var reading = (await GetMeterReadingsAsync(request, filter)).OrderByDescending(x => x.MeterReadingId).FirstOrDefault();
            return SelectResponse<MeterReading>.CreateSuccessResponse("Success", reading, reading == null ? 0 : 1);
        }

        /// <summary>
        /// Matches on the key column the entity reports. The count is 0 or 1, and an unknown id
        /// still returns success.
        /// </summary>
        public async Task<SelectResponse<MeterReading>> GetMeterReadingByIdAsync(SelectRequest request, long meterId)
        {
            var reading = (await GetMeterReadingsAsync(request, Exp.Eq(new MeterReadingEntity().__PkColumn, meterId))).FirstOrDefault();
            return SelectResponse<MeterReading>.CreateSuccessResponse("Success", reading, reading == null ? 0 : 1);
        }

        /// <summary>
        /// A MeterReadingId of 0 starts a reading, and any other id closes or edits one. Starting
        /// creates, in this order, a trip group (only with TripGroupId 0 and a name), a trip (only
        /// with TripId 0), then the reading. Each new key is written back into obj so the next step
        /// links to it. These are separate saves, so a throw midway leaves the earlier rows in
        /// place.
        /// </summary>
        public async Task<ActionResponse> SaveTripMeterReadingAsync(ActionRequest request, TripMeterReading obj)
        {
            try
            {
                if (obj.MeterReadingId == 0)
                {
                    // Given neither a group id nor a name, the trip and the reading are saved with
                    // TripGroupId 0.
                    if (obj.TripGroupId == 0 && !string.IsNullOrEmpty(obj.TripGroupName))
                    {
                        var group = new TripGroupEntity { __IsNewEntity = true, TripGroupName = obj.TripGroupName, TripGroupStatusId = (int)obj.TripGroupStatus };
                        await _repository.SaveAsync(request, group);
                        obj.TripGroupId = group.__Id;
                    }
                    if (obj.TripId == 0)
                    {
                        // Unlike SaveTripAsync, ContactId and StartDate are copied as given, with
                        // no fallback to the caller or to the current time.
                        var trip = new TripEntity
                        {
                            __IsNewEntity = true,
                            ContactId = obj.ContactId,
                            TripGroupId = obj.TripGroupId,
                            ToAddressId = obj.ToAddressId,
                            StartDate = obj.StartDate,
                            TripStatusId = (int)obj.TripStatus,
                            RefGuid = obj.RefGuid
                        };
                        await _repository.SaveAsync(request, trip);
                        obj.TripId = trip.__Id;
                    }
                    var reading = new MeterReadingEntity
                    {
                        __IsNewEntity = true,
                        ContactId = obj.ContactId,
                        VehicleTypeId = obj.VehicleTypeId,
                        StartDate = obj.StartDate,
                        EndDate = obj.EndDate,
                        StartReading = obj.StartReading,
                        EndReading = obj.EndReading,
                        TripId = obj.TripId,
                        TripGroupId = obj.TripGroupId
                    };
                    await _repository.SaveAsync(request, reading);
                    obj.MeterReadingId = reading.__Id;
                }
                else
                {
                    var current = (await GetMeterReadingsAsync(SelectRequest.FromRequest(request), Exp.Eq(new MeterReadingEntity().__PkColumn, obj.MeterReadingId))).FirstOrDefault();
                    // An unknown id returns error code 1 before any update runs.
                    if (current == null)
                        return ActionResponse.CreateErrorResponse("1", "Meter reading not found");
                    var now = DateTime.UtcNow;
                    // A null EndDate closes the reading at the current time. StartDate and
                    // EndReading are overwritten from the request as given, and the trip below
                    // gets the same endDate.
                    var endDate = obj.EndDate ?? now;
                    await _repository.ExecuteAsync(request, new Update(new MeterReadingEntity().__TableName)
                        .Values("StartDate", obj.StartDate, "EndDate", endDate, "EndReading", obj.EndReading, "lastupdatedby", request.Identity.UserId, "lastupdateddate", now)
                        .Where(Exp.Eq(new MeterReadingEntity().__PkColumn, obj.MeterReadingId)));

                    // Closing a reading completes its trip, and its group when the request gives the group a status.
                    var tripId = obj.TripId != 0 ? obj.TripId : current.TripId;
                    if (tripId != 0)
                    {
                        // A request with TripStatus None closes the trip as Completed. Started
                        // keeps the trip running but still writes its EndDate.
                        var status = obj.TripStatus != TripStatus.None ? obj.TripStatus : TripStatus.Completed;
                        await _repository.ExecuteAsync(request, new Update(new TripEntity().__TableName)
                            .Values("TripStatusId", (int)status, "EndDate", endDate, "lastupdatedby", request.Identity.UserId, "lastupdateddate", now)
                            .Where(Exp.Eq(new TripEntity().__PkColumn, tripId)));
                    }
                    // The group id falls back to the stored one in the same way as the trip id,
                    // but the group has no default status.
                    var tripGroupId = obj.TripGroupId != 0 ? obj.TripGroupId : current.TripGroupId;
                    if (tripGroupId != 0 && obj.TripGroupStatus != TripGroupStatus.None)
                    {
                        await _repository.ExecuteAsync(request, new Update(new TripGroupEntity().__TableName)
                            .Values("TripGroupStatusId", (int)obj.TripGroupStatus, "lastupdatedby", request.Identity.UserId, "lastupdateddate", now)
                            .Where(Exp.Eq(new TripGroupEntity().__PkColumn, tripGroupId)));
                    }
                }
                // Returns the request object itself, now carrying any keys created above.
                return ActionResponse.CreateSuccessResponse("Meter reading saved successfully", obj);
            }
            catch (Exception ex)
            {
                return ActionResponse.CreateErrorResponse("500", ex.Message);
            }
        }

        /// <summary>
        /// MeterReadingEntity sets its key privately, so rows are read through the repository as
        /// JSON into the MeterReading shape, whose properties are the table's columns.
        /// </summary>
        private async Task<List<MeterReading>> GetMeterReadingsAsync(SelectRequest request, Exp filter)
        {
            // The entity instance only supplies the table name and the key column.
            var entity = new MeterReadingEntity();
            var json = await _repository.GetListAsync(SelectRequest.FromRequest(request).Filter(filter), new GetOptions { TableName = entity.__TableName, PkColumn = entity.__PkColumn });
            // A missing response or empty Data yields an empty list rather than a deserialization
            // error.
            if (json == null || string.IsNullOrEmpty(json.Data))
                return new List<MeterReading>();
            // Names are matched case-insensitively, so a column returned as meterreadingid still
            // fills MeterReadingId.
            return JsonSerializer.Deserialize<List<MeterReading>>(json.Data, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
        }
        #endregion
    }
}
