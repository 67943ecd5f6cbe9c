/*
 * Builds HTML email bodies for task notifications. Each public method loads one template file,
 * resolving its path through the request's `Server.MapPath` on `email.HttpContext`. It then
 * replaces brace placeholders with HTML-encoded values from the `Task` and, for some templates,
 * the note carried on the `TaskMailModel`. `Encode` and `CarRegisText` are the shared helpers.
 * There is no state beyond the fixed template paths and a link prefix set once. A placeholder
 * missing from a template makes its `Replace` a no-op, so templates may use any subset of the
 * keys.
 */
using static MideFen.Business.Master.TaskLogicModel;
using MideFen.DataAccess.Entity;
using MideFen.Library;
using System;
using System.Web;

namespace MideFen.Business
{
    public class EmailTemplateLogic
    {
        /// <summary>
        /// These are app-relative virtual paths, so they resolve against the web application's root
        /// through `MapPath` rather than the process working directory.
        /// </summary>
        private static string TemplateNameChangeAppointment = "/EmailTemplate/ChangeAppointment.html";
        private static string TemplateNameConfirmAppointment = "/EmailTemplate/ConfirmAppointment.html";
        private static string TemplateNameConfirmationOfReceiptInspection = "/EmailTemplate/ConfirmationOfReceiptInspection.html";
        private static string TemplateNameNotContact = "/EmailTemplate/NotContact.html";
        private static string TemplateNamePreApprove = "/EmailTemplate/Pre-Approve.html";
        private static string TemplateNameReturnJob = "/EmailTemplate/return_job.html";
        private static string TemplateNameBlank = "/EmailTemplate/Blank.html";
        /// <summary>
        /// This is a static initializer, evaluated once when the class is first used. A later
        /// change to `Configurator.Host` is not reflected in links.
        /// </summary>
        private static string CustomerLink = MideFen.DataAccess.Object.Configurator.Host + "Task/TaskViewDetail/";
        private static string TemplateNameImageInspection = "/EmailTemplate/ImageInspection.html";
        private static string TemplateNameCallCenter = "/EmailTemplate/InfomationCallCenter.html";

        /// <summary>
        /// `HtmlEncode` escapes characters such as `&lt;`, `&amp;` and quotes, so task data shows
        /// as text inside the HTML template. A null value passes through as null, and
        /// `string.Replace` with a null replacement removes the placeholder.
        /// </summary>
        private static string Encode(string value)
        {
            return HttpUtility.HtmlEncode(value);
        }

        /// <summary>
        /// This needs `model.CarInfo` to be non-null. For example, registration "AB 123" with
        /// province name "P" gives "AB 123 P". With no province it gives "AB 123 " with a trailing
        /// space. A null registration gives an empty string even when a province is set.
        /// </summary>
        private static string CarRegisText(Task model)
        {
            return Encode(model.CarInfo.carRegis != null ? model.CarInfo.carRegis + " " + (model.CarInfo.carRegisProvince != null ? model.CarInfo.carRegisProvince.provinceName : "") : "");
        }

        /// <summary>
        /// The template is read from disk on every call with no caching, so a missing file throws
        /// from `ReadAllText`.
        /// </summary>
        public static string GetEmailTemplateConfirmationOfReceiptInspection(Task model,  TaskMailModel email)
        {
            string body = System.IO.File.ReadAllText(email.HttpContext.Server.MapPath(TemplateNameConfirmationOfReceiptInspection));
            body = body.Replace("{car_regis}", CarRegisText(model));
            // When the task has no `Insurers`, the phone placeholder becomes empty instead of
            // failing.
            body = body.Replace("{phone_number}", Encode(model.Insurers != null ? model.Insurers.CallCenter : ""));
            return body;
        }

        public static string GetEmailTemplateConfirmAppointment(Task model, TaskMailModel email)
        {
            string body = System.IO.File.ReadAllText(email.HttpContext.Server.MapPath(TemplateNameConfirmAppointment));
            body = body.Replace("{car_regis}", CarRegisText(model));
            body = body.Replace("{phone_number}", Encode(model.Insurers != null ? model.Insurers.CallCenter : ""));
            body = body.Replace("{task_id}", Encode(model.taskId));
            // The schedule date is rendered as day/month/year with a 24-hour time, for example
            // 05/03/2021 14:30.
            body = body.Replace("{schedule_date}", Encode(DateExtension.ConvertDateTimeToStringFormatDateTime(model.scheduleDate, "dd/MM/yyyy HH:mm")));
            body = body.Replace("{schedule_plance}", Encode(model.schedulePlance));
            return body;
        }

        public static string GetEmailTemplateChangeAppointment(Task model, TaskMailModel email)
        {
            string body = System.IO.File.ReadAllText(email.HttpContext.Server.MapPath(TemplateNameChangeAppointment));
            body = body.Replace("{car_regis}", CarRegisText(model));
            body = body.Replace("{phone_number}", Encode(model.Insurers != null ? model.Insurers.CallCenter : ""));
            body = body.Replace("{task_id}", Encode(model.taskId));
            body = body.Replace("{schedule_date}", Encode(DateExtension.ConvertDateTimeToStringFormatDateTime(model.scheduleDate, "dd/MM/yyyy HH:mm")));
            body = body.Replace("{schedule_plance}", Encode(model.schedulePlance));
            // The note comes from the mail model, not from the task, so the same task can be sent
            // with different notes.
            body = body.Replace("{note}", Encode(email.ContentMail));
            return body;
        }

        public static string GetEmailTemplatePreApprove(Task model, TaskMailModel email)
        {
            string body = System.IO.File.ReadAllText(email.HttpContext.Server.MapPath(TemplateNamePreApprove));
            body = body.Replace("{car_regis}", CarRegisText(model));
            body = body.Replace("{phone_number}", Encode(model.Insurers != null ? model.Insurers.CallCenter : ""));
            body = body.Replace("{task_id}", Encode(model.taskId));
            // The task id is path-encoded first, so a space becomes %20. The whole URL is then
            // HTML-encoded so any `&` becomes `&amp;` inside the template. Reversing the order
            // would HTML-escape text that `UrlPathEncode` then alters.
            body = body.Replace("{customer_link}", Encode(CustomerLink + HttpUtility.UrlPathEncode(model.taskId)));
            return body;
        }

        public static string GetEmailTemplateReturnJob(Task model, TaskMailModel email)
        {
            string body = System.IO.File.ReadAllText(email.HttpContext.Server.MapPath(TemplateNameReturnJob));
            body = body.Replace("{car_regis}", CarRegisText(model));
            body = body.Replace("{phone_number}", Encode(model.Insurers != null ? model.Insurers.CallCenter : ""));
            body = body.Replace("{task_id}", Encode(model.taskId));
            body = body.Replace("{note}", Encode(email.ContentMail));
            return body;
        }

        public static string GetEmailTemplateNotContact(Task model, TaskMailModel email)
        {
            string body = System.IO.File.ReadAllText(email.HttpContext.Server.MapPath(TemplateNameNotContact));
            body = body.Replace("{car_regis}", CarRegisText(model));
            body = body.Replace("{phone_number}", Encode(model.Insurers != null ? model.Insurers.CallCenter : ""));
            body = body.Replace("{task_id}", Encode(model.taskId));
            return body;
        }

        /// <summary>
        /// Only the note is filled in; `model` is not read.
        /// </summary>
        public static string GetEmailTemplateBlank(Task model, TaskMailModel email)
        {
            string body = System.IO.File.ReadAllText(email.HttpContext.Server.MapPath(TemplateNameBlank));
            body = body.Replace("{note}", Encode(email.ContentMail));
            return body;
        }

        public static string GetEmailTemplateImageInspection(Task model, TaskMailModel email)
        {
            string body = System.IO.File.ReadAllText(email.HttpContext.Server.MapPath(TemplateNameImageInspection));
            body = body.Replace("{car_regis}", CarRegisText(model));
            body = body.Replace("{phone_number}", Encode(model.Insurers != null ? model.Insurers.CallCenter : ""));
            body = body.Replace("{task_id}", Encode(model.taskId));
            body = body.Replace("{note}", Encode(email.ContentMail));
            return body;
        }
        /// <summary>
        /// Unlike the other builders this one does not fill `{phone_number}`. It needs `CarInfo`
        /// and `Na` to be non-null. The placeholder keys must match the template's own spelling,
        /// such as `{schdule_place}` and `{infomer_name}`.
        /// </summary>
        public static string GetEmailTemplateCallCenter(Task model, TaskMailModel email)
        {
            string body = System.IO.File.ReadAllText(email.HttpContext.Server.MapPath(TemplateNameCallCenter));
            body = body.Replace("{car_regis}", CarRegisText(model));
            body = body.Replace("{task_id}", Encode(model.taskId));
            body = body.Replace("{policy_no}", Encode(model.CarInfo.policyNo.CheckStringNull()));
            body = body.Replace("{driver_name}", Encode(model.CarInfo.CarDriverName.CheckStringNull()));
            body = body.Replace("{driver_tel}", Encode(model.CarInfo.CarDriverTel.CheckStringNull()));
            body = body.Replace("{infomer_name}", Encode(model.informerName.CheckStringNull()));
            body = body.Replace("{informer_tel}", Encode(model.informerTel.CheckStringNull()));
            body = body.Replace("{na_accident_detail}", Encode(model.Na.naAccidentDetail.CheckStringNull()));
            body = body.Replace("{schdule_place}", Encode(model.schedulePlance.CheckStringNull()));
            // `AccidentDate` fills two placeholders: the date part here and the time part on the
            // next line.
            body = body.Replace("{accident_date}", Encode(DateExtension.ConvertDateTimeToStringFormatDateTime(model.AccidentDate, "dd/MM/yyyy").CheckStringNull()));
            body = body.Replace("{accident_time}", Encode(DateExtension.ConvertDateTimeToStringFormatDateTime(model.AccidentDate, "HH.mm น.").CheckStringNull()));
            body = body.Replace("{receiptTime}", Encode(DateExtension.ConvertDateTimeToStringFormatDateTime(model.SurveyReceiptDate, "HH.mm น.").CheckStringNull()));
            body = body.Replace("{company_name}", Encode(model.CompanyOsName.CheckStringNull()));
            body = body.Replace("{survey_os_name}", Encode(model.SurveyOsName.CheckStringNull()));
            body = body.Replace("{survey_tel}", Encode(model.SurveyTel.CheckStringNull()));
            body = body.Replace("{survey_order_time}", Encode(DateExtension.ConvertDateTimeToStringFormatDateTime(model.SurveyOrderDate, "HH.mm น.").CheckStringNull()));
            // This is the one value in this method inserted without `CheckStringNull`.
            body = body.Replace("{user}", Encode(model.updateBy));
            return body;
        }
    }
}
