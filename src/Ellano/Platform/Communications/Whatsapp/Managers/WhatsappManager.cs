/*
 * Sends a WhatsApp template message through a sender's outgoing HTTP endpoint and stores each
 * attempt as an entity. SendWhatsAppMessageAsync picks the sender (the default one when SenderId
 * is 0, otherwise the one with that id) and saves a record with status Sent. It then posts the
 * request with Basic authorization and saves again with Success or Failed plus the response body.
 * The later save updates the first record because WhatsAppId is copied back from the first save's
 * result. Both sender lookups add a SenderId or IsDefault equality filter to the caller's filter
 * and ask for a single match.
 */
using System;
using System.Threading.Tasks;
using Ellano.Platform.Communications.Whatsapp.Entities;
using Ellano.Platform.Communications.Whatsapp.Enums;
using Ellano.Platform.Communications.Whatsapp.Infos;
using Ellano.Platform.Communications.Whatsapp.Requests;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;
using RestSharp;
using Ellano.Platform.Data;
using Ellano.Data.Expressions;
using System.Collections.Generic;
using ResponseStatus = Ellano.Platform.Data.ResponseStatus;

namespace Ellano.Platform.Communications.Whatsapp.Managers
{
    public class WhatsappManager : BaseManager, IWhatsAppManager
    {
        /// <summary>
        /// Returns "200" with the updated reqobj only when the first save and the HTTP call both
        /// succeed; every other returned response is a "501" error.
        /// </summary>
        public async Task<ActionResponse> SendWhatsAppMessageAsync(ActionRequest actionRequest,Requests.WhatsApp reqobj)
        {
            SelectRequest srequest = SelectRequest.FromRequest(actionRequest);

            Infos.WhatsAppSender SenderDetails;
            // A SenderId of 0 means no sender was chosen, so the default sender is looked up and
            // its id is written back onto reqobj.
            if (reqobj.SenderId == 0)
            {
                var details = await GetDefaultWhatsAppSenderAsync(srequest);
                if (details == null || details.Result == null)
                {
                    return ActionResponse.CreateErrorResponse("501", "Sender Data Not Available");
                }
                SenderDetails = details.Result;
                reqobj.SenderId = details.Result.SenderId;
            }
            else
            {
                var details = await GetWhatAppSenderAsync(srequest, reqobj.SenderId);
                // Catches both a null response object and a response whose Result is null.
                if (details == null || details.Result == null)
                {
                    return ActionResponse.CreateErrorResponse("501", "Sender Data Not Available");
                }
                SenderDetails = details.Result;
            }


            string whatsappkey = SenderDetails.ApiKey;
            string url = SenderDetails.OutGoingUrl;
            // Status Sent is set before saving, so the attempt is stored before any outgoing
            // request is made.
            reqobj.DeliveryStatus = DeliverStatus.Sent.ToString();
            reqobj.DeliveryStatusId = Convert.ToInt32(DeliverStatus.Sent);

            // data is dynamic so that data.Result.WhatsAppId can be read from the entity that the
            // non-generic ActionResponse carries.
            dynamic data = await SaveWhatsAppReminderAsync(actionRequest, reqobj);
            

            if(data.Status == ResponseStatus.Success)
            {
                // With WhatsAppId set, SaveWhatsAppReminderAsync treats the next save as an update
                // of this same record instead of inserting a new one.
                reqobj.WhatsAppId = data.Result.WhatsAppId;
                
                var client = new RestClient(url);
                var request = new RestRequest();
                request.Method = RestSharp.Method.Post;
                // The stored ApiKey is appended after "Basic " unchanged, so it must already be in
                // the form the endpoint expects.
                request.AddHeader("Authorization", "Basic " + whatsappkey);
                // The whole reqobj, including the status fields and the WhatsAppId just set, is
                // serialized as the JSON body.
                request.AddJsonBody(reqobj);

                var apiinfo = await client.ExecuteAsync(request);
                // In both branches the endpoint's response body is kept in Content and saved, so
                // the record shows what the endpoint answered.
                if(apiinfo.IsSuccessful)
                {
                    reqobj.DeliveryStatusId = Convert.ToInt32(DeliverStatus.Success);
                    reqobj.DeliveryStatus = DeliverStatus.Success.ToString();
                    reqobj.Content = apiinfo.Content;
                    
                    await SaveWhatsAppReminderAsync(actionRequest,reqobj);
                    return ActionResponse.CreateSuccessResponse("200", reqobj);
                }
                else
                {
                    reqobj.DeliveryStatusId = Convert.ToInt32(DeliverStatus.Failed);
                    reqobj.DeliveryStatus = DeliverStatus.Failed.ToString();
                    reqobj.Content = apiinfo.Content;
                    await SaveWhatsAppReminderAsync(actionRequest, reqobj);
                    return ActionResponse.CreateErrorResponse("501", apiinfo.ErrorMessage);
                }
            }
            // Reached only when the first save failed; in that case no request is sent to the
            // endpoint.
            return ActionResponse.CreateErrorResponse("501", data.Message);
            
        }

        /// <summary>
        /// Maps the request onto a WhatsappEntity and saves it through _nsRepository. A null
        /// WhatsAppId creates a new entity; otherwise the entity with that id is written with the
        /// current field values. FromUserId comes from the caller's identity, not from the request.
        /// Any exception is turned into a "501" error response carrying its message.
        /// </summary>
        public async Task<ActionResponse> SaveWhatsAppReminderAsync(ActionRequest actionRequest,Requests.WhatsApp reqobject)
        {
            try
            {
                Entities.WhatsappEntity entity = new Entities.WhatsappEntity();
                
                if(reqobject.WhatsAppId == null)
                {
                    entity.__IsNewEntity = true;
                }
                else
                {
                    entity.__IsNewEntity= false;
                    entity.__Id = reqobject.WhatsAppId;
                    entity.WhatsAppId = reqobject.WhatsAppId;
                }
                
                entity.callbackData = reqobject.callbackData;
                entity.countryCode = reqobject.countryCode;
                entity.phoneNumber = reqobject.phoneNumber;
                entity.DeliveryStatus = reqobject.DeliveryStatus;
                entity.DeliveryStatusId = reqobject.DeliveryStatusId;
                entity.type = reqobject.type;
                entity.FromUserId = actionRequest.Identity.UserId;
                entity.ToUserId = reqobject.ToUserId;
                entity.RuleActionId = reqobject.RuleActionId;
                entity.RefGuid = reqobject.RefGuid;
                entity.RefId = reqobject.RefId;
                entity.Content = reqobject.Content;
                // reqobject.template is copied field by field, so it must not be null; if it is,
                // the catch block returns the exception's message as a "501" error.
                entity.template = new templateEntity()
                {
                    name = reqobject.template.name,
                    bodyValues = reqobject.template.bodyValues,
                    languageCode = reqobject.template.languageCode,
                    fileName = reqobject.template.fileName,
                    buttonValues = reqobject.template.buttonValues,
                    headerValues = reqobject.template.headerValues
                };
                
                ActionResponse<WhatsappEntity> result = await _nsRepository.SaveAsync<WhatsappEntity>(actionRequest,entity);
                // result?.Message keeps a null repository result from throwing; the error message
                // is then null.
                if (result == null || result.Status != ResponseStatus.Success)
                {
                    return ActionResponse.CreateErrorResponse("501", result?.Message);
                }
                return ActionResponse.CreateSuccessResponse("200", result.Result);
            }
            catch (Exception ex)
            {
                return ActionResponse.CreateErrorResponse("501", ex.Message);
            }
        }



        [SelectMethod(ApiName = "Get whatsapp sender details", AppName = "communications", Description = "get whatsapp senders", UniqueName = "ellano_communication_whatsapp_senders", MethodName = "GetWhatsAppSenders", ModuleName = "whatsapp", PackageName = "ellano")]
        public async Task<SelectResponse<List<Infos.WhatsAppSender>>> GetWhatsAppSendersAsync(SelectRequest srequest)
        {
            // Returns the sender list for whatever filter, if any, the caller's request carries,
            // using the base GetListAsync.
            return await GetListAsync<Infos.WhatsAppSender>(srequest);
        }
        
        public async Task<SelectResponse<Infos.WhatsAppSender>> GetWhatAppSenderAsync(SelectRequest srequest, long senderid)
        {
            // The equality filter, for example SenderId == 7, is combined with any filter already
            // on the request, so the caller's restrictions still apply; when the request has no
            // filter, it is used alone.
            Exp filter = Exp.Eq(WhatsAppSender.property.SenderId.ToString(), senderid);

            if (srequest.Filter() != null)
            { filter = srequest.Filter() & filter; }
            
            return await GetSingleAsync<Infos.WhatsAppSender>(srequest.Filter(filter));
        }

        public async Task<SelectResponse<Infos.WhatsAppSender>> GetDefaultWhatsAppSenderAsync(SelectRequest srequest)
        {
            // Uses the same filter combination as GetWhatAppSenderAsync but matches IsDefault ==
            // true; SendWhatsAppMessageAsync calls this when no SenderId is given.
            Exp filter = Exp.Eq(WhatsAppSender.property.IsDefault.ToString(), true);

            if (srequest.Filter() != null)
            { filter = srequest.Filter() & filter; }

            return await GetSingleAsync<Infos.WhatsAppSender>(srequest.Filter(filter));
        }
    }
}
