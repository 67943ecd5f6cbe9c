/*
 * Tests TaskLogic.SendEmailInsure for each mail template by having it write messages into a pickup
 * folder as .eml files, then reading them back. Send gives the mail job the HttpContext it needs
 * to find its templates outside a web server. MailsTo finds the files that contain a given text
 * and decodes their encoded header words, HTML part and attachment name. Each mail gets a fresh
 * recipient address and each run a fresh id in the subject, so files left in the folder by earlier
 * mails never match twice.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using MideFen.Business.Master;
using Xunit;

namespace MideFen.Tests
{
    [Trait("Category", "Database")]
    public class NotifyMailTests : IClassFixture<DatabaseFixture>
    {
        /// <summary>
        /// This is the folder the program's mail settings deliver to. The constructor creates it so
        /// the first run on a machine finds it.
        /// </summary>
        private const string Pickup = "/tmp/midefen-tests-mail";

        public NotifyMailTests()
        {
            Directory.CreateDirectory(Pickup);
        }

        /// <summary>
        /// Sends as a host outside ASP.NET does, handing the job an HttpContext whose Server.MapPath
        /// finds /EmailTemplate/ in the host's own folder: Mono takes the application's virtual and
        /// physical root from the AppDomain data ".appVPath" and ".appPath", and only the "hosted"
        /// SimpleWorkerRequest maps paths through them (the other constructor maps none). Creating an
        /// HttpContext makes Mono switch ConfigurationManager over to the web configuration, which
        /// holds none of the program's settings (the pickup folder among them), so the program's
        /// configuration is put back.
        /// </summary>
        private static void Send(string taskId, TaskLogicModel.TaskMailModel email)
        {
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            // ConfigurationManager keeps its active configuration in the private static field
            // configSystem. Its value is saved here so it can be written back after the
            // HttpContext is created.
            var configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);
            var programConfig = configSystem.GetValue(null);
            try
            {
                // The inner finally restores the configuration even if creating the context
                // throws. The outer finally clears the AppDomain data so later code does not see
                // this root.
                try { email.HttpContext = new HttpContext(new SimpleWorkerRequest("", "", TextWriter.Null)); }
                finally { configSystem.SetValue(null, programConfig); }
                new TaskLogic().SendEmailInsure(taskId, email);
            }
            finally
            {
                AppDomain.CurrentDomain.SetData(".appVPath", null);
                AppDomain.CurrentDomain.SetData(".appPath", null);
            }
        }

        /// <summary>The mails in the pickup folder that hold the text: headers, the HTML body and the attachment's name, decoded.</summary>
        private static (string Headers, string Body, string Attachment)[] MailsTo(string text)
        {
            // Header words such as =?utf-8?B?...?= are base64. The bytes of all such words are
            // joined before UTF-8 decoding, so a character split across two words comes out whole.
            // Text that does not start with "=?" is returned as is.
            Func<string, string> decode = words => !words.StartsWith("=?") ? words : Encoding.UTF8.GetString(Regex.Matches(words, @"=\?utf-8\?B\?([^?]*)\?=").Cast<Match>().SelectMany(w => Convert.FromBase64String(w.Groups[1].Value)).ToArray());
            // Each matching file yields the whole message as Headers, the decoded HTML part, and
            // the attachment file name with quotes removed. With no filename the match is empty,
            // so the name is "".
            return Directory.GetFiles(Pickup, "*.eml").Select(File.ReadAllText).Where(m => m.Contains(text)).Select(m => (
                m,
                Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Match(m, @"text/html; charset=utf-8\s+Content-Transfer-Encoding: base64\s+([A-Za-z0-9+/=\s]+)", RegexOptions.IgnoreCase).Groups[1].Value)),
                decode(Regex.Match(m, "filename=(\"[^\"]*\"|\\S*)").Groups[1].Value.Trim('"')))).ToArray();
        }

        [Fact]
        public void EveryTemplateIsFilledInAndMailedToTheInsurer()
        {
            var department = Seed.CompanyWithDepartment();
            var taskId = Seed.ClaimTask(Seed.Surveyor(department));
            var schedule = new TaskLogic().GetTaskById(taskId).scheduleDate.Value.ToString("dd/MM/yyyy HH:mm");
            var expected = new[]
            {
                new[] { "3001", "1AB 1234 Bangkok", "021234567" },
                new[] { "3002", taskId, schedule + " ที่ Siam" },
                new[] { "3003", schedule, "Note &lt;b&gt;" },
                new[] { "3004", "http://127.0.0.1/Task/TaskViewDetail/" + taskId },
                new[] { "3005", taskId, "Note &lt;b&gt;" },
                new[] { "3006", taskId, "021234567" },
                new[] { "3007", "<p>Note &lt;b&gt;</p>" },
                new[] { "3008", "Note &lt;b&gt;", "ใบตรวจสภาพรถ_1AB1234_Bangkok.zip" },
                new[] { "3009", "Note &lt;b&gt;", "1AB1234_Bangkok.zip" },
                new[] { "4001", "P-1", "Driver โทร 0899999999", "Informer โทร 0812345678", "Rear-ended" },
            };
            // run makes each subject unique across runs, because the folder keeps older mails.
            var run = Guid.NewGuid().ToString("N");
            foreach (var template in expected)
            {
                var to = "insurer-" + Guid.NewGuid().ToString("N") + "@example.test";
                Send(taskId, new TaskLogicModel.TaskMailModel { TemplateId = template[0], TopicMail = "Topic " + template[0] + " " + run, ContentMail = "Note <b>", toEmails = to + ", ,second@example.test", toCCs = "cc@example.test" });

                var mail = MailsTo(to).Single();
                Assert.Contains("Subject: Topic " + template[0] + " " + run, mail.Headers);
                Assert.Contains("second@example.test", mail.Headers);
                Assert.Contains("Cc: cc@example.test", mail.Headers);
                // No brace may remain in the body, and each expected text must appear. Only 3008
                // and 3009 carry a zip attachment, and its name is compared exactly.
                Assert.DoesNotContain("{", mail.Body);
                foreach (var text in template.Skip(1).Where(t => !t.EndsWith(".zip")))
                    Assert.Contains(text, mail.Body);
                Assert.Equal(template.Last().EndsWith(".zip") ? template.Last() : "", mail.Attachment);
            }
            // The 4001 mail is also checked for its sender header.
            Assert.Contains("From: \"solrevex@example.test\"", MailsTo("Topic 4001 " + run).Single().Headers);
        }

        [Fact]
        public void WithoutRecipientsNothingIsSent()
        {
            var department = Seed.CompanyWithDepartment();
            var taskId = Seed.ClaimTask(Seed.Surveyor(department));
            var topic = "No recipients " + Guid.NewGuid();
            // An empty recipient list must produce no file at all.
            Send(taskId, new TaskLogicModel.TaskMailModel { TemplateId = "3001", TopicMail = topic, toEmails = "" });
            Assert.Empty(MailsTo(topic));
        }
    }
}
