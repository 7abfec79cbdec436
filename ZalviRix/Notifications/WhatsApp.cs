/*
 * Sends text notifications by posting a JSON message to a remote HTTP endpoint through RestSharp,
 * once per phone number. The backup helpers only build the message text and pass it to
 * SendMessage, which attaches license activation data and the executable's file version to each
 * request. ValidatePhoneNumber sends a verification message with PUT, then polls a reply URL with
 * GET every three seconds for about two minutes and maps the newest recent reply to a
 * VerificationResult. Header names, header values, URLs and message templates all come from the
 * Strings getters.
 */
using ZalviRix.Core.DTOs.Notifications;
using ZalviRix.Core.Entities.Notifications;
using ZalviRix.Core.Enumerations;
using ZalviRix.Core.Interfaces;
using ZalviRix.Notifications.Enums;
using Localization;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ZalviRix.Notifications
{
    public static class WhatsApp
    {
        /// <summary>
        /// Sends one POST per number, in list order and one at a time; an empty list sends nothing.
        /// The response status is not checked and the body is only written to the console, so a
        /// failed send neither stops the loop nor reaches the caller. An exception while building
        /// the body, such as new Guid on an activation code not in GUID format, ends the loop and
        /// propagates.
        /// </summary>
        private static async Task SendMessage(List<string> phoneNumberList, string message)
        {
            
            string SERVER_KEY = Strings.GetApiKey();

            foreach (string phoneNumber in phoneNumberList)
            {
               
                // string.Format with no arguments returns the template with doubled braces
                // unescaped; a single-brace placeholder in it would throw a FormatException.
                string url = string.Format(Strings.GetEndpoint());

                var activationData = Licensing.Activation.GetActivationData();

                // Separator characters are replaced in the number before sending, whereas
                // ValidatePhoneNumber puts the number unchanged into its PUT body.
                string body = JsonConvert.SerializeObject(new NotificationMessageDTO()
                {
                    Message = message,
                    Destiny = phoneNumber.Replace(Strings.GetPhoneSeparator(), Strings.GetPhoneReplacement()),
                    NotificationType = NotificationType.B1SInfo,
                    LicenseId = new Guid(activationData.CodigodeActivacion).ToString(),
                    FechaActivacion = activationData.FechaDeActivacion,
                    FechaVencimiento = activationData.FechadeVencimiento,
                    Version = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Windows.Forms.Application.ExecutablePath).FileVersion

                });

                var client = new RestClient();
                var request = new RestRequest(url,Method.POST);
                // The bearer prefix and key are joined into one header value; one shared value is
                // used for both the second and third header names.
                request.AddHeader(Strings.GetAuthorizationHeader(), Strings.GetBearerPrefix() + SERVER_KEY);
                request.AddHeader(Strings.GetSecondaryHeaderName(), Strings.GetHeaderValue());
                request.AddHeader(Strings.GetThirdHeaderName(), Strings.GetHeaderValue());

                request.AddJsonBody(body);
                var response = await client.ExecuteAsync(request);

                

                Console.WriteLine(response.Content);
               
            }

        
        
        }
        /// <summary>
        /// Builds prefix + server name + middle + task name + suffix, so the two names appear in
        /// that order inside the fixed text.
        /// </summary>
        public static async Task SendStartBackUpNotification(AlleTia.ICloudProvider cloudDrive,List<string> phoneNumberList, string taskName,string ServerName)
        {


           await SendMessage(phoneNumberList, Strings.GetMessagePrefix() + ServerName + Strings.GetMessageMiddle() + taskName + Strings.GetMessageSuffix());


        }

        public static async Task SendNotification(string messageToSend, List<string> phoneNumberList)
        {

            await SendMessage(phoneNumberList, messageToSend);

            

        }


        public static async Task SendDoneBackUpMessage(List<string> phoneNumberList, string taskName, string ServerName, List<IResult> backupResultList, DateTime nextExecutionTime, string messageToSend, bool canceled)
        {
            // Throws if any result or its ErrorsList is null, since Sum reads Count on each.
            int totalNumberOfErrors = backupResultList.Sum(c => c.ErrorsList.Count);

            StringBuilder strBuilderErrors = new StringBuilder();
            if (totalNumberOfErrors > 0)
            {

                strBuilderErrors.AppendLine(Strings.GetHeaderLineOne());
                strBuilderErrors.AppendLine(Strings.GetHeaderLineTwo());

                int count = 1;
                foreach(var result in backupResultList)
                {
                    foreach(var error in result.ErrorsList)
                    {
                        strBuilderErrors.AppendLine(count.ToString() + Strings.GetItemSeparator() + error.Description);
                        count += 1;
                    }
                }
                

            }


            // Both templates receive the same seven arguments at positions 0 to 6: caller text,
            // server, task, error count, numbered error block, and the short date and short time
            // of the next run; canceled only chooses which template is used.
            if (canceled)
                await SendMessage(phoneNumberList, string.Format(
                    Strings.GetFailureMessageFormat(), messageToSend, ServerName, taskName, totalNumberOfErrors,strBuilderErrors.ToString(), nextExecutionTime.ToShortDateString(), nextExecutionTime.ToShortTimeString()));
            else
                await SendMessage(phoneNumberList, string.Format(
                    Strings.GetSuccessMessageFormat(), messageToSend, ServerName, taskName, totalNumberOfErrors,strBuilderErrors.ToString(), nextExecutionTime.ToShortDateString(), nextExecutionTime.ToShortTimeString()));
                           


        }


    
        /// <summary>
        /// Returns WithOutResponse at once if the PUT fails, and also when no matching reply
        /// arrives within the polling window.
        /// </summary>
        public static async Task<VerificationResult> ValidatePhoneNumber(string phoneNumber)
        {
          
            var result = VerificationResult.WithOutResponse;

            string SERVER_KEY = Strings.GetApiKey();

            string version = FileVersionInfo.GetVersionInfo(System.Windows.Forms.Application.ExecutablePath).FileVersion;
            var activationData = Licensing.Activation.GetActivationData();

            // This PUT carries only two headers, unlike the POST in SendMessage and the polling
            // GET below, which also add the third.
            var response = await new RestClient().ExecuteAsync(new RestRequest(string.Format(Strings.GetEndpoint()), Method.PUT)
                .AddHeader(Strings.GetAuthorizationHeader(), Strings.GetBearerPrefix() + SERVER_KEY)
                .AddHeader(Strings.GetSecondaryHeaderName(), Strings.GetHeaderValue())
                .AddJsonBody(JsonConvert.SerializeObject(new NotificationMessageDTO()
                {
                    Message = Strings.GetVerificationMessage(),
                    Destiny = phoneNumber,
                    NotificationType = NotificationType.B1SInfo,
                    LicenseId = new Guid(activationData.CodigodeActivacion).ToString(),
                    FechaActivacion = activationData.FechaDeActivacion,
                    FechaVencimiento = activationData.FechadeVencimiento,
                    Version = version

                })));

            Console.WriteLine(response.Content);

            if (response.IsSuccessful)
            {
                // The two-minute window starts only after the PUT succeeds. With three-second
                // delays and instant replies, polls happen at about 3, 6, ..., 120 seconds,
                // roughly 40 in all, before the check at the end of the loop stops it.
                DateTime start = DateTime.Now;
                while (true)
                {
                    await Task.Delay(3000);

                    try
                    {
                        // The reply URL is the prefix followed by the number with separators
                        // replaced, the same form SendMessage uses as the destination.
                        var replyResponse = await new RestClient().ExecuteAsync(new RestRequest(string.Format(Strings.GetVerificationUrlPrefix() + phoneNumber.Replace(Strings.GetPhoneSeparator(), Strings.GetPhoneReplacement())), Method.GET)
                            .AddHeader(Strings.GetAuthorizationHeader(), Strings.GetBearerPrefix() + SERVER_KEY)
                            .AddHeader(Strings.GetSecondaryHeaderName(), Strings.GetHeaderValue())
                            .AddHeader(Strings.GetThirdHeaderName(), Strings.GetHeaderValue()));

                        // The no-content marker means no replies yet, so the loop just waits for
                        // the next poll.
                        if (replyResponse.Content != Strings.GetNoContentMarker())
                        {
                            Console.WriteLine(replyResponse.Content);
                            // The body is a JSON string whose value is itself a JSON array, so it
                            // is deserialized twice: first to a string, then to the message list.
                            var list = JsonConvert.DeserializeObject<List<WhatsAppMessage>>(JsonConvert.DeserializeObject<string>(replyResponse.Content));





                            // Only the newest message counts, so an earlier reply is ignored if
                            // something else was sent after it. An empty list makes message null,
                            // and the property access below then throws into the catch.
                            var message = list.OrderByDescending(c => c.time).FirstOrDefault();


                            // time holds Unix seconds and is converted to local time so it can be
                            // compared with DateTime.Now.
                            DateTimeOffset date = DateTimeOffset.FromUnixTimeSeconds(message.time);

                            DateTime LocalTime = date.LocalDateTime;


                            // Replies older than two minutes are ignored, so a leftover reply from
                            // before this check cannot decide the result.
                            if (LocalTime.AddMinutes(2) > DateTime.Now)
                            {
                                // Each reply is accepted either as an exact match or, after
                                // ToUpper, as a match of the uppercase form.
                                if (message.body == Strings.GetAcceptedReply() || message.body.ToUpper() == Strings.GetAcceptedReplyUpper())
                                {
                                    result = VerificationResult.Verified;
                                    break;

                                }
                                else if (message.body == Strings.GetRejectedReply() || message.body.ToUpper() == Strings.GetRejectedReplyUpper())
                                {
                                    result = VerificationResult.Rejected;
                                    break;
                                }


                            }
                        }




                    }
                    catch (Exception ex)
                    {
                        // A failure in one poll is logged and the loop continues, so network or
                        // parsing errors only use up time in the window.
                        Console.WriteLine(ex);
                    }

                    // Checked after every poll that did not break, so the final poll can finish
                    // slightly past 120 seconds.
                    if (start.AddSeconds(120) <= DateTime.Now)
                        break;
                }



            }

            return result;
        }




    }
}
