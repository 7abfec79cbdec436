using System.Collections.Generic;
using System.Configuration;
using System.Net.Mail;
using System.Threading.Tasks;

namespace AlleTia.Commons
{
    /// <summary>
    /// Sends the backup reports over SMTP. The server and the sender are the settings SmtpHost,
    /// SmtpPort and SmtpSender.
    /// </summary>
    public class EmailSender
    {
        public async Task SendEmailAsync(string recipient, string subject, string htmlBody, List<string> attachments)
        {
            var settings = ConfigurationManager.AppSettings;
            using (var message = new MailMessage(settings["SmtpSender"], recipient, subject, htmlBody) { IsBodyHtml = true })
            using (var client = new SmtpClient(settings["SmtpHost"], int.Parse(settings["SmtpPort"])))
            {
                foreach (var attachment in attachments ?? new List<string>())
                    message.Attachments.Add(new Attachment(attachment));
                await client.SendMailAsync(message);
            }
        }
    }
}
