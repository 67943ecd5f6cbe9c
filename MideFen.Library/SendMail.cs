using System;
using System.Configuration;
using System.Net;
using System.Net.Configuration;
using System.Net.Mail;
using System.Text;

namespace MideFen.Library
{
    /// <summary>
    /// Sends one mail through System.Net.Mail. SmtpClient starts from system.net/mailSettings of
    /// the config file; host, port, SSL and credentials given here apply to network delivery
    /// only, so a configured pickup directory keeps working.
    /// </summary>
    public class SendMail
    {
        private readonly string _host;
        private readonly string _user;
        private readonly string _password;
        private readonly int _port;
        private readonly bool _enableSsl;

        public string SenderName { get; set; }
        public string Subject { get; set; }
        public bool MailToHTML { get; set; }
        public string Body { get; set; }
        public string mailSendFrom { get; set; }
        public string ToUser { get; set; }
        public string ReplyTo { get; set; }
        public MailAddressCollection ToUsers { get; set; }

        public SendMail(string host, string user, string password, int port, bool enableSsl)
        {
            _host = host;
            _user = user;
            _password = password;
            _port = port;
            _enableSsl = enableSsl;
        }

        /// <summary>
        /// Sends to ToUser; false when sending fails.
        /// </summary>
        public bool Sending()
        {
            try
            {
                using (MailMessage message = CreateMessage())
                {
                    message.To.Add(ToUser);
                    Send(message);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sends to ToUsers, with ccAddresses (comma-separated, may be empty) as CC and the
        /// attachment when not null. Errors are thrown to the caller.
        /// </summary>
        public void SendingManyReceives(string ccAddresses, Attachment attachment)
        {
            using (MailMessage message = CreateMessage())
            {
                foreach (MailAddress address in ToUsers)
                {
                    message.To.Add(address);
                }
                if (!string.IsNullOrEmpty(ccAddresses))
                {
                    foreach (string cc in ccAddresses.Split(','))
                    {
                        if (!string.IsNullOrWhiteSpace(cc))
                            message.CC.Add(cc.Trim());
                    }
                }
                if (attachment != null)
                {
                    message.Attachments.Add(attachment);
                }
                Send(message);
            }
        }

        private MailMessage CreateMessage()
        {
            var message = new MailMessage
            {
                Subject = Subject,
                Body = Body,
                IsBodyHtml = MailToHTML,
                SubjectEncoding = Encoding.UTF8,
                BodyEncoding = Encoding.UTF8
            };
            // without a sender here the from address of mailSettings is used
            if (!string.IsNullOrEmpty(mailSendFrom))
                message.From = new MailAddress(mailSendFrom, SenderName);
            if (!string.IsNullOrEmpty(ReplyTo))
                message.ReplyToList.Add(ReplyTo);
            return message;
        }

        private void Send(MailMessage message)
        {
            using (var client = new SmtpClient())
            {
                // Mono's SmtpClient does not read the delivery method of mailSettings, so a
                // configured pickup directory is applied here
                var section = ConfigurationManager.GetSection("system.net/mailSettings/smtp") as SmtpSection;
                if (section != null && section.DeliveryMethod == SmtpDeliveryMethod.SpecifiedPickupDirectory)
                {
                    client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                    client.PickupDirectoryLocation = section.SpecifiedPickupDirectory.PickupDirectoryLocation;
                }
                if (client.DeliveryMethod == SmtpDeliveryMethod.Network)
                {
                    if (!string.IsNullOrEmpty(_host))
                        client.Host = _host;
                    if (_port > 0)
                        client.Port = _port;
                    client.EnableSsl = _enableSsl;
                    if (!string.IsNullOrEmpty(_user))
                        client.Credentials = new NetworkCredential(_user, _password);
                }
                client.Send(message);
            }
        }
    }
}
