/*
 * Carries mail settings: a send flag held as a string, the current HttpContext, topic, content,
 * template id and recipient strings.
 */
using System.Web;

namespace MideFen.DataAccess.AccountObject
{
    public class SendEmailModel
    {
        public string IsSendMail { get; set; }
        public HttpContext HttpContext { get; set; }
        public string TopicMail { get; set; }
        public string ContentMail { get; set; }
        public string TemplateId { get; set; }
        public string toEmails { get; set; }
        public string toCCs { get; set; }
    }
}
