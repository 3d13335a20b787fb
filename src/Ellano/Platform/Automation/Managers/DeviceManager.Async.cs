/*
 * Finds or creates operating system, browser, device model and device records, building equality
 * filters on a SelectRequest and writing entities through _repository. Each GetOrCreate method
 * first queries by its key and calls the matching Save method only when the query returns null.
 * Each Save method opens a transaction on the request, saves through _repository, re-reads the row
 * by its new __Id, and commits only when that call started the transaction. SaveDeviceAsync
 * resolves browser, OS and model through their GetOrCreate methods before writing the device, so
 * one device save can also insert up to three lookup rows.
 */
using System;
using System.Text.Json;
using System.Dynamic;
using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Data.Expressions;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Infos;

namespace Ellano.Platform.Automation.Managers
{
    /// <summary>
    /// Every lookup funnels through GetSingleAsync from BaseManager, and every write goes through
    /// _repository.SaveAsync.
    /// </summary>
    internal class DeviceManager : BaseManager, IDeviceManager
    {
        public async Task<SelectResponse<OS?>> GetOrCreateOSAsync(ActionRequest request, string OsName)
        {
            // The select request is built from the caller's transaction and identity, so the name
            // lookup runs on the same transaction as any later save.
            var rrequest = new SelectRequest(request.Transaction){Identity = request.Identity};
            var osInfoRes = await GetOSAsync(rrequest, OsName);
            var osInfo = osInfoRes.Result;
            // A null result means no OS row has this exact name, so one is created and the re-read
            // row from SaveOSAsync becomes the result.
            if (osInfo == null)
            {
                
                var res = await SaveOSAsync(request, OsName);
                osInfo = res.Result;
            }
            return new SelectResponse<OS?>
            {
                Result = osInfo
            };
        }

        public async Task<SelectResponse<OS?>> GetOSAsync(SelectRequest request, long Id)
        {
            // The id condition is ANDed onto whatever filter the request already carries and
            // stored back on it, so the caller's request object is changed and reusing it keeps
            // this condition.
            var exp = request.Filter();
            exp &= Exp.Eq(OS.Property.OsId.ToString(), Id);
            request.Filter(exp);

            return await GetSingleAsync<OS>(request);
        }

        public async Task<SelectResponse<OS?>> GetOSAsync(SelectRequest request, string OsName)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(OS.Property.OsName.ToString(), OsName);
            request.Filter(exp);

            return await GetSingleAsync<OS>(request);
        }

        public async Task<ActionResponse<OS>> SaveOSAsync(ActionRequest request, string OsName)
        {
            var entity = new OsEntity();

            // Commit is left to whoever opened the transaction: StartedLocal gates the commit
            // below, so an enclosing caller's transaction is not committed early.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                // The select request is made inside the transaction scope and is used after the
                // save to read the new row back.
                var srequest = SelectRequest.FromRequest(request);
                entity.OsName = OsName;
                entity.__IsNewEntity = true;
                // This flag is set on the caller's request and stays set after the method returns.
                request.DisableEventLog = true;

                var response = await _repository.SaveAsync(request, entity);
                // The re-read relies on SaveAsync having filled __Id on the entity, and the
                // returned result is this read row rather than the repository response.
                var info = await GetOSAsync(srequest, entity.__Id);

                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                entity = response.Result;
                return new ActionResponse<OS>
                {
                    Result = info.Result
                };
            }
        }
        /// <summary>
        /// Browsers are keyed on BrowserName alone, so any other field on obj has no effect on
        /// whether a row is reused.
        /// </summary>
        public async Task<SelectResponse<Browser?>> GetOrCreateBrowserAsync(ActionRequest request, Requests.Browser obj)
        {
            var rrequest = SelectRequest.FromRequest(request);
            var browserInfoRes = await GetBrowserAsync(rrequest, obj.BrowserName);
            var browserInfo = browserInfoRes.Result;
            if (browserInfo == null)
            {
                
                var res = await SaveBrowserAsync(request, obj);
                browserInfo = res.Result;
            }
            return new SelectResponse<Browser?>
            {
                Result = browserInfo
            };
        }

        public async Task<SelectResponse<Browser?>> GetBrowserAsync(SelectRequest request, long Id)
        {
            var exp = Exp.Eq(Browser.Property.BrowserId.ToString(), Id);
            // With no prior filter the id condition is used alone; otherwise the two are ANDed, so
            // earlier conditions on the request still apply.
            exp = request.Filter() == null ? exp : request.Filter() & exp;
            request.Filter(exp);

            return await GetSingleAsync<Browser>(request);
        }

        public async Task<SelectResponse<Browser?>> GetBrowserAsync(SelectRequest request, string BrowserName)
        {
            var exp = Exp.Eq(Browser.Property.BrowserName.ToString(), BrowserName);
            exp = request.Filter() == null ? exp : request.Filter() & exp;
            request.Filter(exp);

            return await GetSingleAsync<Browser>(request);
        }

        public async Task<ActionResponse<Browser>> SaveBrowserAsync(ActionRequest request, Requests.Browser obj)
        {
            var entity = new BrowserEntity();

            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var srequest = SelectRequest.FromRequest(request);
                entity.__IsNewEntity = true;
                entity.BrowserName = obj.BrowserName;
                request.DisableEventLog = true;

                var response = await _repository.SaveAsync(request, entity);
                var info = await GetBrowserAsync(srequest, entity.__Id);

                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                entity = response.Result;
                return new ActionResponse<Browser>
                {
                    Result = info.Result
                };
            }
        }
        /// <summary>
        /// Device models are keyed on DeviceModelName only; when a model with this name already
        /// exists it is returned as stored, even if obj carries a different DeviceBrandName.
        /// </summary>
        public async Task<SelectResponse<DeviceModel?>> GetOrCreateDeviceModelAsync(ActionRequest request, Requests.DeviceModel obj)
        {
            var rrequest = SelectRequest.FromRequest(request);
            var DeviceModelInfoRes = await GetDeviceModelAsync(rrequest, obj.DeviceModelName);
            var DeviceModelInfo = DeviceModelInfoRes.Result;
            if (DeviceModelInfo == null)
            {
                
                var res = await SaveDeviceModelAsync(request, obj);
                DeviceModelInfo = res.Result;
            }
            return new SelectResponse<DeviceModel?>
            {
                Result = DeviceModelInfo
            };
        }

        public async Task<SelectResponse<DeviceModel?>> GetDeviceModelAsync(SelectRequest request, long Id)
        {
            var exp = Exp.Eq(DeviceModel.Property.DeviceModelId.ToString(), Id);
            exp = request.Filter() == null ? exp : request.Filter() & exp;
            request.Filter(exp);

            return await GetSingleAsync<DeviceModel>(request);
        }

        public async Task<SelectResponse<DeviceModel?>> GetDeviceModelAsync(SelectRequest request, string DeviceModelName)
        {
            var exp = Exp.Eq(DeviceModel.Property.DeviceModelName.ToString(), DeviceModelName);
            exp = request.Filter() == null ? exp : request.Filter() & exp;
            request.Filter(exp);

            return await GetSingleAsync<DeviceModel>(request);
        }

        public async Task<ActionResponse<DeviceModel>> SaveDeviceModelAsync(ActionRequest request, Requests.DeviceModel obj)
        {
            var entity = new DeviceModelEntity();

            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var srequest = SelectRequest.FromRequest(request);
                entity.__IsNewEntity = true;
                entity.DeviceModelName = obj.DeviceModelName;
                // The brand is written only when the model row is created here.
                entity.DeviceBrandName = obj.DeviceBrandName;

                request.DisableEventLog = true;

                var response = await _repository.SaveAsync(request, entity);
                var info = await GetDeviceModelAsync(srequest, entity.__Id);

                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                entity = response.Result;
                return new ActionResponse<DeviceModel>
                {
                    Result = info.Result
                };
            }
        }

            public async Task<SelectResponse<Device?>> GetOrCreateDeviceAsync(ActionRequest request, Requests.Device obj)
            {
                // Lookup and possible save share one transaction, and the nested
                // BeginTransactionAsync calls inside SaveDeviceAsync run while it is open; this
                // method commits only if it started it.
                using (var requestTrans = await request.BeginTransactionAsync())
                {
                    var srequest = SelectRequest.FromRequest(request);
                    // Empty names are defaulted before the lookup so a device that was saved with
                    // "Unknown" values is matched again; this also changes the caller's obj.
                    if(String.IsNullOrEmpty(obj.BrowserName))
                        obj.BrowserName = "Unknown";
                    if(String.IsNullOrEmpty(obj.OsName))
                        obj.OsName = "Unknown";
                    if(String.IsNullOrEmpty(obj.DeviceModelName))
                        obj.DeviceModelName = "Unknown";
                    if(String.IsNullOrEmpty(obj.DeviceBrandName))
                        obj.DeviceBrandName = "Unknown";

                
                    // The device key is the combination of OS, model and browser names, device
                    // type and the mobile-app flag; DeviceBrandName is not part of it.
                    var DeviceRes = await GetDeviceAsync(srequest,obj.OsName,obj.DeviceModelName,obj.BrowserName,
                        (int)obj.DeviceTypeId,obj.IsMobileApp);
                    var Device = DeviceRes.Result;
                    if (Device == null)
                    {
                        var res = await SaveDeviceAsync(request, obj);
                        Device = res.Result;
                
                    }
                    if(requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();
                    return new SelectResponse<Device?>
                    {
                       Result= Device
                    };
            
                }

            }

            public async Task<SelectResponse<Device?>> GetDeviceAsync(SelectRequest request, long Id)
            {
                var exp = Exp.Eq(Device.Property.DeviceId.ToString(),Id );
                exp = request.Filter() == null ? exp : request.Filter() & exp;
                request.Filter(exp);

                return await GetSingleAsync<Device>(request);
            }

            public async Task<SelectResponse<Device?>> GetDeviceAsync(SelectRequest request,string Os, string  devicemodel,
                string browser,
                int devicetypeid, bool IsMobileApp)
            {
                // The match is on names exposed by Device rather than on stored ids; for example
                // OS "Android", model "Unknown", browser "Chrome", type 2 and IsMobileApp false
                // all have to be equal for a row to be returned.
                var exp = Exp.Eq(Device.Property.OsName.ToString(),Os);
                exp &= Exp.Eq(Device.Property.BrowserName.ToString(),browser);
                exp &= Exp.Eq(Device.Property.DeviceModelName.ToString(),devicemodel);
                exp &= Exp.Eq(Device.Property.DeviceTypeId.ToString(),devicetypeid);
                exp &= Exp.Eq(Device.Property.IsMobileApp.ToString(),IsMobileApp);
                exp = request.Filter() == null ? exp : request.Filter() & exp;
                request.Filter(exp);

                return await GetSingleAsync<Device>(request);
            }
            /// <summary>
            /// Callers can reach this directly, so the same "Unknown" defaults are applied here to
            /// keep the lookup rows consistent with what GetOrCreateDeviceAsync searches for.
            /// </summary>
            public async Task<ActionResponse<Device>> SaveDeviceAsync(ActionRequest request, Requests.Device obj) 
            {
                if(String.IsNullOrEmpty(obj.BrowserName))
                    obj.BrowserName = "Unknown";
                if(String.IsNullOrEmpty(obj.OsName))
                    obj.OsName = "Unknown";
                if(String.IsNullOrEmpty(obj.DeviceModelName))
                    obj.DeviceModelName = "Unknown";
                if(String.IsNullOrEmpty(obj.DeviceBrandName))
                    obj.DeviceBrandName = "Unknown";

                var browserrequest= new Requests.Browser() {BrowserName = obj.BrowserName};
                // These three GetOrCreate calls run before this method's own transaction block
                // opens, so they join a transaction only if the caller already has one.
                var BrowserDataRes = await GetOrCreateBrowserAsync(request, browserrequest);
                var BrowserData = BrowserDataRes.Result;
            
                // The OS lookup inside GetOrCreateOSAsync builds its select request from
                // request.Transaction and request.Identity, unlike the browser and model lookups,
                // which use SelectRequest.FromRequest.
                var OsDataRes = await GetOrCreateOSAsync(request, obj.OsName);
                var OsData = OsDataRes.Result;

                // Brand and model travel together because GetOrCreateDeviceModelAsync stores the
                // brand when it creates a model row.
                var devicemodelrequest = new Requests.DeviceModel()
                    {DeviceBrandName = obj.DeviceBrandName, DeviceModelName = obj.DeviceModelName};
                var DeviceModelDataRes = await GetOrCreateDeviceModelAsync(request, devicemodelrequest);
                var DeviceModelData = DeviceModelDataRes.Result;

            
            
                DeviceEntity entity;

                using (var requestTrans = await request.BeginTransactionAsync())
                {
                    var srequest = SelectRequest.FromRequest(request);
                    // DeviceId 0 means insert a new row; any other value loads that existing
                    // device and overwrites its browser, OS, model, type and mobile-app fields.
                    if(obj.DeviceId == 0)
                    {
                        entity = new DeviceEntity();
                        entity.__IsNewEntity = true;
                    }
                    else
                    {
                        entity = await _repository.GetAsync<DeviceEntity>(srequest, obj.DeviceId);
                    }

                    // The device stores ids taken from the resolved lookup rows, which is why
                    // those rows had to be fetched or created first.
                    entity.BrowserId = BrowserData.BrowserId;
                    entity.OsId = OsData.OsId;
                    entity.DeviceModelId = DeviceModelData.DeviceModelId;
                    // The cast matches the int parameter used by GetDeviceAsync, so the stored
                    // type id is the same value that later lookups compare against.
                    entity.DeviceTypeId = (int)obj.DeviceTypeId;
                    entity.IsMobileApp = obj.IsMobileApp;
                    request.DisableEventLog = true;

                    var response = await _repository.SaveAsync(request, entity);
                    // The device is read back by id through GetDeviceAsync, so the result carries
                    // the names that the five-field lookup above filters on.
                    var info = await GetDeviceAsync(srequest, entity.__Id);

                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();
                    entity = response.Result;
                    return new ActionResponse<Device>
                    {
                        Result = info.Result
                    };
                }
            }

    }
}
