/*
 * Produces report text from stored result templates. `GenFormatTemplate` fetches an active
 * `TemplateNaResult` by id and loads the `Task` by id. It converts the task through
 * `ConvertTaskToNaTemplateModel` and replaces bracketed tokens with model values, writing "x" for
 * anything missing. The conversion decides, from `Na.resultCaseId`, whether the task's own car or
 * its first car party fills the "true" and "false" result slots. All queries go through the
 * instance's one `_context`. The remaining methods list active templates in a fixed order.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using System;
using System.Collections.Generic;
using System.Linq;



namespace MideFen.Business
{
    public class NaTemplateReportLogic
    {
        /// <summary>
        /// Every repository this instance creates shares this context.
        /// </summary>
        MyContext _context = null;
        public NaTemplateReportLogic(MyContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Without an injected context the instance opens its own, on the CRM connection string.
        /// </summary>
        public NaTemplateReportLogic()
        {
            _context = new MyContext(Configurator.CrmSqlConnection);
        }

        /// <summary>
        /// Only the first car party is used. Returns null for a null or empty list, and `TitleCar`
        /// is always the counterpart label. A party without `PolicyInsurer` gets an empty insurance
        /// name.
        /// </summary>
        public resultCaseCarDetail GetCarParty(List<CarParty> carParties)
        {
            if(carParties != null && carParties.Count > 0)
            {
                return new resultCaseCarDetail()
                {
                    TitleCar = "รถคู่กรณี",
                    carRegis = carParties.FirstOrDefault().CarRegis,
                    insurance = carParties.FirstOrDefault().PolicyInsurer != null ? carParties.FirstOrDefault().PolicyInsurer.InsName : "",
                    policyType = carParties.FirstOrDefault().PolicyType
                };
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Like `FirstOrDefault` but also tolerates a null list, returning null.
        /// </summary>
        public CarParty GetCarPartyFirst(List<CarParty> carParties)
        {
            if (carParties == null || carParties.Count == 0)
            {
                return null;
            }
            else
            {
                return carParties.FirstOrDefault();
            }
        }

        /// <summary>
        /// Needs `task.CarInfo` and `task.Na` to be non-null. A null task yields null, which makes
        /// `GenFormatTemplate` return the template with its tokens unreplaced.
        /// </summary>
        public NaTemplateModel ConvertTaskToNaTemplateModel(Task task)
        {
            if(task == null)
            {
                return null;
            }
            else
            {
                var model = new NaTemplateModel();
                model.accidentDate = task.AccidentDate;
                model.policyType = task.CarInfo.policyType;
                model.resultCase = task.Na.resultCase != null ? task.Na.resultCase.ResultCaseName : "";
                model.schedulePlance = task.schedulePlance;
                var carParty = GetCarPartyFirst(task.CarParties);
                // With `resultCaseId` "1003", this slot takes the task's own `CarInfo` with the
                // first label, and the false slot takes the first car party. With "1002" the two
                // are swapped. With any other id, both slots come from the first car party with
                // the counterpart label. The own-car branch needs `CarInfo.policyInsurer` to be
                // non-null. A missing party gives "" fields, which later print as "x".
                model.resultCaseTrue = new resultCaseCarDetail()
                {
                    TitleCar = task.Na.resultCaseId == "1003" ? "รถประกัน" : "รถคู่กรณี",
                    carRegis = task.Na.resultCaseId == "1003" ? task.CarInfo.carRegis : (carParty != null ? carParty.CarRegis : ""),
                    insurance = task.Na.resultCaseId == "1003" ? task.CarInfo.policyInsurer.InsName : (carParty != null && carParty.PolicyInsurer != null ? carParty.PolicyInsurer.InsName : ""),
                    policyType = task.Na.resultCaseId == "1003" ? task.CarInfo.policyType : (carParty != null ? carParty.PolicyType : "")
                };
                model.resultCaseFalse = new resultCaseCarDetail()
                {
                    TitleCar = task.Na.resultCaseId == "1002" ? "รถประกัน" : "รถคู่กรณี",
                    carRegis = task.Na.resultCaseId == "1002" ? task.CarInfo.carRegis : (carParty != null ? carParty.CarRegis : ""),
                    insurance = task.Na.resultCaseId == "1002" ? task.CarInfo.policyInsurer.InsName : (carParty != null && carParty.PolicyInsurer != null ? carParty.PolicyInsurer.InsName : ""),
                    policyType = task.Na.resultCaseId == "1002" ? task.CarInfo.policyType : (carParty != null ? carParty.PolicyType : "")
                };
                // This exposes the first party regardless of `resultCaseId`, or null when there is
                // none.
                model.carParty = GetCarParty(task.CarParties);

                return model;
            }

        }

        /// <summary>
        /// Returns "" when no active template has this id. When no task has this id, it returns the
        /// template text unchanged.
        /// </summary>
        public string GenFormatTemplate(string taskID, string templateID, bool isReplaceEnter = false)
        {
            var result = "";
            try {
                // Thai culture's default calendar is the Thai Buddhist one, so `[accidentDate]`
                // shows a Thai month name and a year 543 above the Gregorian year.
                System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("th-TH");

                var repo = new Repository<TemplateNaResult>(_context);
                // Both id and active flag must match. If several rows match, the first returned is
                // used.
                var rt = repo.GetQuery().Where(t => t.ID == templateID && t.isActive == true).FirstOrDefault();
                var template = rt != null ? rt.TemplateFormat : null;

                if (template != null)
                {
                    var repoTask = new Repository<Task>(_context);
                    var task = repoTask.GetQuery().Where(t => t.taskId == taskID).FirstOrDefault();
                    var model = ConvertTaskToNaTemplateModel(task);
                    if(model != null)
                    {
                        // replace value task
                        var enCaseValue = "x";
                        template = template.Replace("[schedulePlance]", !string.IsNullOrEmpty(model.schedulePlance) ? model.schedulePlance : enCaseValue);
                        template = template.Replace("[accidentDate]", model.accidentDate != null ? model.accidentDate.Value.ToString("dd MMMM yyyy HH:mm", ci): enCaseValue);
                        template = template.Replace("[policyType]", !string.IsNullOrEmpty(model.policyType) ? model.policyType : enCaseValue);
                        template = template.Replace("[resultCaseTrue.TitleCar]", model.resultCaseTrue != null && !string.IsNullOrEmpty(model.resultCaseTrue.TitleCar) ? model.resultCaseTrue.TitleCar : enCaseValue);
                        template = template.Replace("[resultCaseFalse.TitleCar]", model.resultCaseFalse != null && !string.IsNullOrEmpty(model.resultCaseFalse.TitleCar) ? model.resultCaseFalse.TitleCar : enCaseValue);
                        template = template.Replace("[resultCaseTrue.insurance]", model.resultCaseTrue != null && !string.IsNullOrEmpty(model.resultCaseTrue.insurance) ? model.resultCaseTrue.insurance : enCaseValue);
                        template = template.Replace("[resultCaseFalse.insurance]", model.resultCaseFalse != null && !string.IsNullOrEmpty(model.resultCaseFalse.insurance) ? model.resultCaseFalse.insurance : enCaseValue);
                        template = template.Replace("[resultCaseTrue.policyType]", model.resultCaseTrue != null && !string.IsNullOrEmpty(model.resultCaseTrue.policyType) ? model.resultCaseTrue.policyType : enCaseValue);
                        template = template.Replace("[resultCaseFalse.policyType]", model.resultCaseFalse != null && !string.IsNullOrEmpty(model.resultCaseFalse.policyType) ? model.resultCaseFalse.policyType : enCaseValue);
                        template = template.Replace("[carParty.insurance]", model.carParty != null && !string.IsNullOrEmpty(model.carParty.insurance) ? model.carParty.insurance : enCaseValue);
                        template = template.Replace("[carParty.policyType]", model.carParty != null && !string.IsNullOrEmpty(model.carParty.policyType) ? model.carParty.policyType : enCaseValue);
                        template = template.Replace("[resultCase]", !string.IsNullOrEmpty(model.resultCase) ? model.resultCase : enCaseValue);

                        // This turns Windows line breaks into HTML breaks for display. A lone "\n"
                        // is left as is.
                        if (isReplaceEnter) {
                            template = template.Replace("\r\n", "<br/>");
                        }
                    }
                    result = template;
                }
            } catch (Exception ex) {
                // Any failure surfaces as a plain `Exception` whose message is the full original
                // exception text, including its stack trace.
                throw new Exception(ex.ToString());
            }

            return result;

        }

        /// <summary>
        /// Results are ordered by descending `sort`, with ties broken by template name ascending.
        /// </summary>
        public List<TemplateNaResult> GetTemplateList(string templateType)
        {
            var repo = new Repository<TemplateNaResult>(_context);
            return repo.GetQuery().Where(t => t.TemplateType == templateType && t.isActive == true).OrderByDescending(o => o.sort).ThenBy(o => o.TemplateName).ToList();

        }

        /// <summary>
        /// Uses the same filtering and ordering as `GetTemplateList` but across all types. It
        /// projects each row to a four-field sync object and wraps the list in a `BaseResult`.
        /// </summary>
        public BaseResult<TemplateNaResultResponse> GetTemplateNaResults()
        {
            var resultAll = new BaseResult<TemplateNaResultResponse>();
            resultAll.Result = new TemplateNaResultResponse();
            var repo = new Repository<TemplateNaResult>(_context);
            resultAll.Result.TemplateNaResult = repo.GetQuery()
                .Where(t => t.isActive == true)
                .OrderByDescending(o => o.sort).ThenBy(o => o.TemplateName)
                .Select(t => new SyncTemplateNaResult()
                {
                    ID = t.ID,
                    TemplateName = t.TemplateName,
                    TemplateType = t.TemplateType,
                    Sort = t.sort,
                }).ToList();

            return resultAll;
        }
    }
}
