/*
 * Calls the e-mail sharing service through the vehicle history HTTP client. Register and Validate
 * both post their DTO to api/emailsharingoption followed by the action name, and read the reply as
 * a string dictionary. Known client exceptions become a Fail or ApiNotAvailable response instead
 * of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Dorvodor.Hds.Shell.VehicleHistorySync.Sharing.Dto;
using Dorvodor.Hds.VehicleHistoryApi.Client;
using Dorvodor.Hds.VehicleHistoryApi.Client.Exceptions;
using Newtonsoft.Json.Linq;

namespace Dorvodor.Hds.Shell.VehicleHistorySync.Sharing
{
    public class SharingApiCloud : ISharingApiCloud
    {
        private const string baseAddress = @"api/emailsharingoption";
        private const string ownerGuidKey = "ownerGuid";
        private const string domainGuidKey = "domainGuid";
        private readonly VehicleHistoryHttpClient client;

        public SharingApiCloud(VehicleHistoryHttpClient client)
        {
            this.client = client;
        }

        /// <summary>
        /// Asks the service to send a secret code to the e-mail.
        /// </summary>
        public Task<SharingApiResponse> RegisterEmail(string email, int sharingOption) =>
            Send(new RegisterEmailDto { Email = email, SharingOption = sharingOption }, "register");

        /// <summary>
        /// A right secret code gives the owner and domain guids the sharing is kept under.
        /// </summary>
        public Task<SharingApiResponse> ValidateEmail(string email, string secretCode, int sharingOption) =>
            Send(new ValidateEmailDto { Email = email, SecretCode = secretCode, SharingOption = sharingOption }, "validate");

        private async Task<SharingApiResponse> Send<T>(T dto, string action) where T : class
        {
            try
            {
                // For example, ValidateEmail posts to "api/emailsharingoption/validate".
                var reply = await client.SendHttpPostAsync<T, Dictionary<string, string>>(dto, baseAddress + "/" + action);
                // TryGetValue leaves a missing key's value null, so a reply without guids gives
                // null UserGuid and DomainGuid while the result is still Success.
                reply.TryGetValue("message", out var message);
                reply.TryGetValue(ownerGuidKey, out var ownerGuid);
                reply.TryGetValue(domainGuidKey, out var domainGuid);
                return new SharingApiResponse { OperationResult = OperationResult.Success, Message = message, UserGuid = ownerGuid, DomainGuid = domainGuid };
            }
            catch (Exception ex) when (ex is UnprocessableEntityException || ex is InvalidOperationException || ex is ConflictException)
            {
                var message = ex.Message;
                // The error text may be a JSON body: {"message":"Code expired"} yields "Code
                // expired". Text that is not a JSON object, or has no message, is kept unchanged.
                try { message = (string)JObject.Parse(ex.Message)["message"] ?? message; } catch (Newtonsoft.Json.JsonException) { }
                return new SharingApiResponse { OperationResult = OperationResult.Fail, Message = message };
            }
            catch (Exception ex) when (ex is ApiServerException || ex is HttpRequestException || ex is ApiUnexpectedResponseException)
            {
                // Server, transport and unreadable-response errors mean the service could not be
                // used; any other exception type is not caught here and reaches the caller.
                return new SharingApiResponse { OperationResult = OperationResult.ApiNotAvailable, Message = ex.Message };
            }
        }
    }
}
