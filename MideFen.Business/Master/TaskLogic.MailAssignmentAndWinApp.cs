/*
 * Sends task emails built from a chosen template, optionally with a zip of the task's pictures
 * attached. It also moves task assignments between a remote service (reached through SEICAPI) and
 * local Task entities, and serves a desktop picture-download flow. GetTaskAssignment and
 * GetTaskAssignmentById read assignment lists or single records from the service and map them into
 * dashboard rows or a new, unsaved Task. UpdateTaskAssignmentProcess either saves an accepted task
 * locally or pushes any other status back to the service. GetTaskDownloadImageForWinApp lists
 * tasks whose pictures are not yet flagged, and SetTaskDownloadSuccess then sets those flags so
 * the same tasks drop out of later calls. Methods share the _context data context, the
 * _telnefenAPI field (recreated on each service call) and the static logger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.Library;
using MideFen.DataAccess.Object;
using MideFen.Intergration;
using MideFen.Intergration.APIResponse;
using Ionic.Zip;
using System.Net.Mail;
using MideFen.Library.Datatables;
using System.Data.Entity;

namespace MideFen.Business.Master
{
    public partial class TaskLogic
    {
        /// <summary>
        /// Role ids for the surveyor kinds and the supervisor, kept as mutable statics.
        /// </summary>
        public static int surveyor = 4;
        public static int surveyorBike = 103;
        public static int surveyorOS = 109;
        public static int supervisor = 110;

        /// <summary>
        /// The array copies the three surveyor values when the type is initialised, so changing
        /// surveyor, surveyorOS or surveyorBike later does not change this array.
        /// </summary>
        public static int[] surveyorRole_id = new int[] { surveyor, surveyorOS, surveyorBike };

        /// <summary>
        /// task process id, สำหรับ หมวดงานการเรียกร้อง (จอง) = จอง กำลังเดินทาง ถึงที่เกิดเหตุ รอประเมิน กำลังถ่ายรูป บันทึกข้อมูล ประเมิน(พิมพ์รายงาน) อัพโหลด  =  1001, 1002, 1003, 1004, 1005, 1006, 1007, 1008
        /// </summary>
        public static int[] waiting = new int[] { StatusOpenTask, StatusAcceptTask, StatusStartTask, StatusArrive };

        /// <summary>
        /// Shared by every method in this part for error logging.
        /// </summary>
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(TaskLogic));

        /// <summary>
        /// Builds the body from the template selected by email.TemplateId, sets the sender, subject
        /// and recipients, and sends only when toEmails has content. Any exception is logged and
        /// thrown again to the caller.
        /// </summary>
        public void SendEmailInsure(string taskId, TaskLogicModel.TaskMailModel email)
        {
            try
            {
                // The loaded task feeds every template builder and supplies the task id for the
                // picture helper.
                Task entity = GetTaskById(taskId);

                // Host, credentials, port and SSL flag all come from configuration, and the port
                // and SSL values are converted from their stored form.
                SendMail mailSetting = new SendMail(Configurator.MailHost, Configurator.MailUser, Configurator.MailPass, Convert.ToInt32(Configurator.MailPort), Convert.ToBoolean(Configurator.MailSSL));
                // Stays null unless template 3008 or 3009 builds a zip, and the null is then
                // passed to the send call as the attachment.
                Attachment fileZip = null;

                StringBuilder mailTag = new StringBuilder();

                // This empty archive is replaced by the helper's archive in the two zip cases and
                // is otherwise unused.
                ZipFile zip = new ZipFile();

                // Holds the saved zip bytes. The Attachment reads from this stream, so it has to
                // stay open until the mail is sent.
                MemoryStream data = new MemoryStream();

                // Gathers the task's pictures into zip archives for the attachment cases.
                DownloadPicture helper = new DownloadPicture(entity.taskId, null);

                string carRegisString = "";

                // No default branch: an unknown template id leaves the body empty, yet the mail is
                // still sent if recipients are given.
                switch (email.TemplateId)
                {
                    case "3001": // [3] เรียน Solrevex ส่งใบแจ้งตรวจสภาพรถ
                        mailTag.Append(EmailTemplateLogic.GetEmailTemplateConfirmationOfReceiptInspection(entity, email));
                        break;

                    case "3002": // [4] เรียน Solrevex ส่งแอพพลิเคชั่น
                        mailTag.Append(EmailTemplateLogic.GetEmailTemplateConfirmAppointment(entity, email));
                        break;

                    case "3003": // [6] เรียน Solrevex แจ้งข้อมูลการเปลี่ยนแปลงนัดหมาย
                        mailTag.Append(EmailTemplateLogic.GetEmailTemplateChangeAppointment(entity, email));
                        break;
                    case "3004": // [10] เรียน Customer ส่งภาพสภาพรถ+รายงานสอบสวน
                        mailTag.Append(EmailTemplateLogic.GetEmailTemplatePreApprove(entity, email));
                        break;
                    case "3005": // [11] เรียน Customer ใบแจ้งตรวจสอบคำเรียกร้อง
                        mailTag.Append(EmailTemplateLogic.GetEmailTemplateReturnJob(entity, email));
                        break;
                    case "3006": // [8] เรียน Customer ไม่สามารถติดต่อได้
                        mailTag.Append(EmailTemplateLogic.GetEmailTemplateNotContact(entity, email));
                        break;
                    case "3007": // [15] เรียน Solrevex ส่งภาพสภาพรถ+รายงานสอบสวน
                        mailTag.Append(EmailTemplateLogic.GetEmailTemplateBlank(entity, email));
                        break;
                    case "3008": //[16] เรียน Solrevex ส่งภาพสภาพรถ(ใบตรวจสภาพรถ): ส่งใบตรวจสภาพรถรถยนต์ในรูปแบบ zip file 
                        mailTag.Append(EmailTemplateLogic.GetEmailTemplateImageInspection(entity, email));
                        // The attachment name is this prefix plus the cleaned registration, then
                        // "_" and the province name when one is set, then ".zip". With no province
                        // the name is just prefix_registration.zip.
                        carRegisString = "ใบตรวจสภาพรถ_" + helper.removeSpaceOrDash(entity.CarInfo.carRegis);
                        // Restricts the archive to the inspection-document picture category.
                        string[] filCat = new string[] { PictureTypeInspectionDocument };
                        zip = helper.CreateZip(filCat);
                        // Saving leaves the stream position at the end. Rewinding to 0 lets the
                        // Attachment read the whole archive; without it the attachment would be
                        // empty.
                        zip.Save(data);
                        data.Position = 0;
                        // The province part is added only when carRegisProvince is present, so a
                        // missing province does not throw here.
                        fileZip = new Attachment(data, carRegisString + (entity.CarInfo.carRegisProvince != null ? "_" + entity.CarInfo.carRegisProvince.provinceName : "") + ".zip");
                        break;

                    case "3009": //[5] เรียน Solrevex ส่งภาพสภาพรถ++ใบตรวจสภาพรถ+รถยนต์ เป็นไฟล์ zip file
                        mailTag.Append(EmailTemplateLogic.GetEmailTemplateImageInspection(entity, email));
                        carRegisString = helper.removeSpaceOrDash(entity.CarInfo.carRegis);
                        // Passes null instead of a category list, unlike template 3008, and the
                        // file name has no prefix.
                        zip = helper.CreateZip(null);
                        zip.Save(data);
                        data.Position = 0;
                        fileZip = new Attachment(data, carRegisString + (entity.CarInfo.carRegisProvince != null ? "_" + entity.CarInfo.carRegisProvince.provinceName : "") + ".zip");
                        break;
                    case "4001":
                        // The call-center template, which is also the one that switches the sender
                        // below.
                        mailTag.Append(EmailTemplateLogic.GetEmailTemplateCallCenter(entity, email));
                        break;
                }


                // เมล SOLREVEX ( เปลี่ยน email,Topic ตามลูกค้า )
                if ("4001" == email.TemplateId)
                {
                    // Template 4001 sends from a separate configured account with a fixed reply-to
                    // address; every other template uses the main mail user as sender.
                    mailSetting.SenderName = Configurator.MailUserSolrevex;
                    mailSetting.mailSendFrom = Configurator.MailUserSolrevex;
                    mailSetting.ReplyTo = "support@mail.example";
                }
                else
                {
                    mailSetting.SenderName = Configurator.MailUser;
                    mailSetting.mailSendFrom = Configurator.MailUser;
                }

                // The subject is set only when a topic is supplied; otherwise it keeps whatever
                // SendMail has by default.
                if (!string.IsNullOrEmpty(email.TopicMail))
                {
                    mailSetting.Subject = email.TopicMail;
                }
                // The template output is HTML, so the body is flagged as HTML.
                mailSetting.MailToHTML = true;
                mailSetting.Body = mailTag.ToString();


                // With no recipient string the method returns quietly without sending and without
                // reporting an error.
                if (!string.IsNullOrEmpty(email.toEmails))
                {
                    // รับ mail
                    mailSetting.ToUsers = new MailAddressCollection();
                    string toEmails = email.toEmails;
                    // The string is split on commas, blank parts are skipped and the rest are
                    // trimmed: "a, ,b" gives the two addresses a and b. A malformed address makes
                    // MailAddressCollection.Add throw, which the catch below logs and throws
                    // again.
                    string[] toEmailsArr = toEmails.Split(',');
                    foreach (string str in toEmailsArr)
                    {
                        if (!string.IsNullOrWhiteSpace(str))
                        {
                            mailSetting.ToUsers.Add(str.Trim());
                        }
                    }

                    // The CC string is passed through unparsed, together with the zip attachment
                    // or null.
                    mailSetting.SendingManyReceives(email.toCCs, fileZip);
                }

            }
            catch (Exception ex)
            {
                // The error is logged before it is thrown again, so callers still see the failure.
                logger.Error("SendEmailInsure", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Turns plain text (a task id, as the reverse method's name shows) into a token using the
        /// configured task key. GetTaskIdFromTaskGenerateCode reverses it only when the same key is
        /// configured.
        /// </summary>
        public static string GetTaskGenerateCode(string plainText)
        {
            HashHelper hash = new HashHelper();
            return hash.EncryptTokenUsingMd5(plainText, Configurator.GenerateTaskKey);
        }

        /// <summary>
        /// Inverse of GetTaskGenerateCode and needs the same configured key to read the token back.
        /// </summary>
        public static string GetTaskIdFromTaskGenerateCode(string taskGenerateCode)
        {
            HashHelper hash = new HashHelper();
            return hash.DecryptTokenUsingMd5(taskGenerateCode, Configurator.GenerateTaskKey);
        }

        /// <summary>
        /// Fetches one page of assignments from the service using the caller's filters, passed
        /// through unchanged, and maps it into dashboard rows. A null response leaves the result
        /// with its default counts and no data.
        /// </summary>
        public DTResultDashboard<TaskDashboardDataTables> GetTaskAssignment(Dictionary<string, string> filters = null)
        {
            TaskAssignmentResponse taskAssignment = null;
            DTResultDashboard<TaskDashboardDataTables> result = new DTResultDashboard<TaskDashboardDataTables>();
            try
            {
                // Reassigns the shared _telnefenAPI field on every call.
                _telnefenAPI = new SEICAPI();
                taskAssignment = _telnefenAPI.GetTaskAssigning(filters, Configurator.TELNEFENSecretKey);

                if (taskAssignment != null)
                {
                    // All three counters get total_record, so the table reports the filtered count
                    // as equal to the total.
                    result.totalTask = taskAssignment.total_record;
                    result.recordsTotal = taskAssignment.total_record;
                    result.recordsFiltered = taskAssignment.total_record;
                    // Each schedule and create date is rendered as the API date format plus a
                    // space plus the API time format. The claim number is an empty string when the
                    // remote task has no CarInfo.
                    result.data = taskAssignment.Tasks.Select(s => new TaskDashboardDataTables()
                    {
                        taskId = s.taskId,
                        taskProcessName = s.taskProcessName,
                        scheduleDate = ConvertDatetimeToAPIDateFormat(s.scheduleDate) + " " + ConvertDatetimeToAPITimeFormat(s.scheduleDate),
                        taskTypeName = s.taskTypeName,
                        schedulePlance = s.schedulePlance,
                        carRegisProvince = s.carRegisProvince,
                        createDate = ConvertDatetimeToAPIDateFormat(s.createDate) + " " + ConvertDatetimeToAPITimeFormat(s.createDate),
                        carRegis = s.carRegis,
                        policyClaimNo = s.CarInfo != null ? s.CarInfo.policyClaimNo : ""
                    }).ToList<TaskDashboardDataTables>();
                }
            }
            catch (Exception ex)
            {
                // Callers receive a new Exception that carries only the original message; the
                // original exception object is not passed on.
                logger.Error("GetTaskAssignment", ex);
                throw new Exception(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Builds a new, unsaved Task from one remote assignment record. It returns null when the
        /// service returns nothing, and throws a plain Exception with the original message on
        /// failure.
        /// </summary>
        public Task GetTaskAssignmentById(string telnefen_task_id)
        {
            Task task = null;
            TaskAssignment taskAssignmentResponse;
            try
            {
                _telnefenAPI = new SEICAPI();
                // Looks up one record by the remote task id, using the configured secret key.
                taskAssignmentResponse = _telnefenAPI.GetTaskAssigningByID(telnefen_task_id, Configurator.TELNEFENSecretKey);

                if (taskAssignmentResponse != null)
                {
                    // Get Master Section

                    #region T A S K
                    task = new Task()
                    {
                        telnefenTaskRef = taskAssignmentResponse.taskId,
                        createBy = taskAssignmentResponse.createBy,
                        createDate = taskAssignmentResponse.createDate,
                        carRegisProvince = taskAssignmentResponse.carRegisProvince,
                        taskTypeId = taskAssignmentResponse.taskTypeId,
                        taskProcessId = StatusOpenTask, // จอง
                        taskActionId = taskAssignmentResponse.taskActionId,
                        scheduleDate = taskAssignmentResponse.scheduleDate,
                        schedulePlance = taskAssignmentResponse.schedulePlance,
                        ScheduleProvinceCode = taskAssignmentResponse.scheduleProvinceCode,
                        ScheduleAmphurCode = taskAssignmentResponse.scheduleAmphurCode,


                        ScheduleProvinceName = taskAssignmentResponse.ScheduleProvinceName,
                        ScheduleAmphurName = taskAssignmentResponse.ScheduleAmphurName,
                        ScheduleDistrictName = taskAssignmentResponse.ScheduleDistrictName,

                        scheduleLatitude = taskAssignmentResponse.scheduleLatitude,
                        scheduleLongitude = taskAssignmentResponse.scheduleLongitude,
                        InsurerDepartmentId = taskAssignmentResponse.inSurerDepartment,
                        informerName = taskAssignmentResponse.InformerName,
                        informerTel = taskAssignmentResponse.InformerTel,
                        informer_tel2 = taskAssignmentResponse.InformerTel2,
                        notifyId = taskAssignmentResponse.notifyId

                    };

                    #endregion

                    #region  CARINFO

                    // CarInfo is created only when the remote record has one, so task.CarInfo
                    // stays null otherwise.
                    if (taskAssignmentResponse.CarInfo != null)
                    {
                        // policyInsurerId is fixed rather than taken from the response.
                        // CarDriverName joins first and last name with a space, so a null last
                        // name gives "First ". An empty relation becomes 0; any other value goes
                        // through int.Parse, so a non-numeric value such as "x" throws and the
                        // whole lookup fails.
                        task.CarInfo = new CarInfo()
                        {

                            //   Revision to detect APIResponse.CarInfo  
                            carRegis                     = taskAssignmentResponse.CarInfo.carRegis
                            ,carRegisProvinceCode         = taskAssignmentResponse.CarInfo.carRegisProvinceCode
                            ,policyInsurerId              = "IN0048"
                            ,CarDriverTel                 = taskAssignmentResponse.CarInfo.CarDriverTel                 
                            ,CarDriverGender              = taskAssignmentResponse.CarInfo.CarDriverGender
                            ,CarDriverFName               = taskAssignmentResponse.CarInfo.CarDriverFName               
                            ,CarDriverLName               = taskAssignmentResponse.CarInfo.CarDriverLName
                            ,CarDriverName                = taskAssignmentResponse.CarInfo.CarDriverFName + " " + taskAssignmentResponse.CarInfo.CarDriverLName
                            ,carChassis                   = taskAssignmentResponse.CarInfo.carChassis
                            ,CarDriverRelationCode        = (string.IsNullOrEmpty(taskAssignmentResponse.CarInfo.CarDriverRelation) ? (int?)0 : int.Parse(taskAssignmentResponse.CarInfo.CarDriverRelation) )   
                            ,CarDriverTitleCode           = taskAssignmentResponse.CarInfo.CarDriverTitleCode           
                            ,CarDriverProvinceName        = taskAssignmentResponse.CarInfo.CarDriverProvinceName        
                            ,CarDriverAmphurName          = taskAssignmentResponse.CarInfo.CarDriverAmphurName          
                            ,CarDriverDistrictName        = taskAssignmentResponse.CarInfo.CarDriverDistrictName        
                            ,CarDriverAddress             = taskAssignmentResponse.CarInfo.CarDriverAddress             
                            ,CarBrandName                 = taskAssignmentResponse.CarInfo.CarBrandName
                            ,CarModelName                 = taskAssignmentResponse.CarInfo.CarModelName                 

                            ,CarDriverIdcard               = taskAssignmentResponse.CarInfo.CarDriverIdcard
                            ,CarDriverLicenseCard          = taskAssignmentResponse.CarInfo.CarDriverLicenseCard         
                            ,CarDriverBirthday             = taskAssignmentResponse.CarInfo.CarDriverBirthday            
                            ,CarDriverAge                  = taskAssignmentResponse.CarInfo.CarDriverAge                 
                            ,CarDriverLicenseCardIssuedDate= taskAssignmentResponse.CarInfo.CarDriverLicenseCardIssuedDate
                            ,CarDriverLicenseCardExpireDate = taskAssignmentResponse.CarInfo.CarDriverLicenseCardExpireDate
                            ,policyDriver1                  = taskAssignmentResponse.CarInfo.policyDriver1                  
                            ,policyDriver2                  = taskAssignmentResponse.CarInfo.policyDriver2                  
                            ,policyClaimNo                  = taskAssignmentResponse.CarInfo.policyClaimNo                  
                            ,policyNo                       = taskAssignmentResponse.CarInfo.policyNo                       
                            ,policyEndDate                  = taskAssignmentResponse.CarInfo.policyEndDate                  
                            ,policyOwner                    = taskAssignmentResponse.CarInfo.policyOwner                    
                            ,policyStartDate                = taskAssignmentResponse.CarInfo.policyStartDate                
                            ,policyType                     = taskAssignmentResponse.CarInfo.policyType

                            ,carTypeID = taskAssignmentResponse.CarInfo.carTypeID,
                            carBrandId = taskAssignmentResponse.CarInfo.carBrandId,
                            carModelId = taskAssignmentResponse.CarInfo.carModelId,
                            actNo = taskAssignmentResponse.CarInfo.actNo,
                            CarCapacityCode = taskAssignmentResponse.CarInfo.CarCapacityCode
                        };
                    }
                    #endregion


                    // Get Active Section
                    #region  N A 

                    if (taskAssignmentResponse.Na != null)
                    {
                        // Both AccidentPlace and naAccidentPlance receive the remote AccidentPlace
                        // value.
                        task.Na = new Na()
                        {
                            AccidentPlace = taskAssignmentResponse.Na.AccidentPlace,
                            naAccidentProvinceCode = taskAssignmentResponse.Na.AccidentProvinceCode,
                            AccidentProvinceName = taskAssignmentResponse.Na.AccidentProvinceName,
                            naAccidentAmphurCode = taskAssignmentResponse.Na.AccidentAmphurCode,
                            AccidentAmphurName = taskAssignmentResponse.Na.AccidentAmphurName,
                            AccidentDistrictName = taskAssignmentResponse.Na.AccidentDistrictName,
                            naAccidentDistrictCode = taskAssignmentResponse.Na.AccidentDistrictCode,
                            damageInsurerCar = taskAssignmentResponse.Na.damageInsurerCar,
                            damageThirdPartyCar = taskAssignmentResponse.Na.damageThirdPartyCar,
                            claimRequest = taskAssignmentResponse.Na.claimRequest,
                            deduct = taskAssignmentResponse.Na.deduct,
                            excess = taskAssignmentResponse.Na.excess,
                            woundedTotal = taskAssignmentResponse.Na.woundedTotal,
                            deceasedTotal = taskAssignmentResponse.Na.deceasedTotal,
                            isDeceased = taskAssignmentResponse.Na.isDeceased,
                            isSameInform = taskAssignmentResponse.Na.isSameInform,
                            isWounded = taskAssignmentResponse.Na.isWounded,
                            naAccidentDate = taskAssignmentResponse.Na.naAccidentDate,
                            naAccidentDetail = taskAssignmentResponse.Na.naAccidentDetail,
                            naException = taskAssignmentResponse.Na.naException,
                            notInformDetail = taskAssignmentResponse.Na.notInformDetail,
                            naAccidentPlance = taskAssignmentResponse.Na.AccidentPlace,
                            resultCaseId = taskAssignmentResponse.Na.resultCaseId,
                            ResultCaseName = taskAssignmentResponse.Na.ResultCaseName
                        };
                    }

                    #endregion

                    #region  OTHER

                    // The remote process id and name are kept on this navigation object, while the
                    // task's own taskProcessId stays StatusOpenTask.
                    task.taskProcess = new TaskProcess()
                    {
                        taskProcessId = Convert.ToInt32(taskAssignmentResponse.taskProcessId),
                        taskProcessName = taskAssignmentResponse.taskProcessName
                    };

                    // A null picture list stays null rather than becoming empty, and a picture
                    // without a type gets a null PictureType.
                    task.TaskPicture = taskAssignmentResponse.TaskPicture == null ? null : taskAssignmentResponse.TaskPicture.Select(s => new TaskPicture()
                    {
                        PictureId = s.PictureId,
                        Latitude = s.Latitude,
                        Longitude = s.Longitude,
                        PicturePath = s.PicturePath,
                        PictureName = s.PictureName,
                        PictureType = s.PictureType == null ? null : new PictureType()
                        {
                            sort = s.PictureType.sort,
                            pictureType = s.PictureType.pictureType,
                            pictureTypeId = s.PictureType.pictureTypeId
                        }
                    }).ToList();

                    // proces logs
                    task.TaskProcessLogs = taskAssignmentResponse.TaskProcessLogs == null ? null : taskAssignmentResponse.TaskProcessLogs.Select(tpl => new TaskProcessLog()
                        {
                                createBy = tpl.createBy,
                                createDate = tpl.createDate,
                                Id = tpl.Id,
                                latitude = tpl.latitude,
                                longitude = tpl.longitude,
                                taskProcess = tpl.taskProcess == null ? null : new TaskProcess()
                                {
                                    sort = tpl.taskProcess.sort,
                                    taskProcessId = tpl.taskProcess.taskProcessId,
                                    taskProcessName = tpl.taskProcess.taskProcessName
                                }
                        }).ToList();


                    #endregion


                    #region Transform สาเหตุของการบันทึขรายละเอียด Tasks เป็นค่าของ TELNEFEN ModelDB
                    // Remote result-case ids 1 to 5 are rewritten to local ids 1001 to 1005, but
                    // not in order. For example, "2" becomes "1001" and "1" becomes "1002"; 3, 4
                    // and 5 map to 1003, 1004 and 1005. Any other value is left unchanged.
                    if(task.Na != null){
                        switch (task.Na.resultCaseId)
                        {
                            case "2":   /* id:  1001 reason: "09.สาเหตุชนทรัพย์สิน"   > "09.สาเหตุชนทรัพย์สิน */
                                task.Na.resultCaseId = "1001";
                                break;
                            case "1":   /* id:  1002 reason: "01.สาเหตุเฉี่ยวชน"      > "01.สาเหตุเฉี่ยวชน" */
                                task.Na.resultCaseId = "1002";
                                break;
                            case "3":   /* id:  1003 reason: "10.สาเหตุชนของตก"  ==>  "10.สาเหตุชนของตก" */
                                task.Na.resultCaseId = "1003";
                                break;
                            case "4":   /* id:  1004 reason: "11.สาเหตุชนของแข็ง  >  "11.สาเหตุชนของแข็ง */
                                task.Na.resultCaseId = "1004";
                                break;
                            case "5":   /* id:  1005 reason: "05.สาเหตุชนคู่กรณี" > "05.สาเหตุชนคู่กรณี" */
                                task.Na.resultCaseId = "1005";
                                break;
                        }
                    }
                    #endregion


                }
            }
            catch (Exception ex)
            {
                logger.Error("GetTaskAssignmentById", ex);
                throw new Exception(ex.Message);
            }
            return task;
        }

        /// <summary>
        /// "accept" saves the task locally; any other status is pushed to the service. Errors never
        /// reach the caller: they are logged and returned in result.Message.
        /// </summary>
        public BaseResult<TaskLogicModel.TaskActionModel> UpdateTaskAssignmentProcess(Task task, Authentication auth, string to_status, string token)
        {
            BaseResult<TaskLogicModel.TaskActionModel> result = new BaseResult<TaskLogicModel.TaskActionModel>();
            try
            {
                // The service client is created up front even though only the non-accept branch
                // uses it.
                _telnefenAPI = new SEICAPI();

                string taskId = task.taskId;
                string telnefenTaskRef = task.telnefenTaskRef;


                // ถ้า กดรับงาน และ ปิดงาน
                if (to_status == "accept")
                {
                    // Any existing SummaryOfCase on the passed task is replaced with an empty one
                    // before saving.
                    task.SummaryOfCase = new SummaryOfCase();
                    // The result comes from saveTask and is returned as is, except for the fix-up
                    // below.
                    result = saveTask(task, auth, null, null, null, null, "", null, false);

                    // When saveTask gives back no Result, the call is still reported as a success.
                    if (result.Result == null)
                    {
                        result.Result = new TaskLogicModel.TaskActionModel { Success = true };
                    }
                }
                else
                {
                    // Both the local task id and the service reference are sent, so a task pulled
                    // from the service needs telnefenTaskRef set.
                    _telnefenAPI.UpdateTaskAssignmentStatus(taskId, telnefenTaskRef, to_status, token);

                    // The result is rebuilt from scratch; Success is true whenever the status call
                    // returned without throwing.
                    result = new BaseResult<TaskLogicModel.TaskActionModel>();
                    result.Result = new TaskLogicModel.TaskActionModel();
                    result.Result.Success = true;
                    // StatusCode is taken from the CalendarSectionBike constant.
                    result.StatusCode = CalendarSectionBike;
                }


            }
            catch (Exception ex)
            {
                // On an exception the result is whatever it held at that point, plus the error
                // message.
                logger.Error(ex);
                result.Message = ex.Message;
                return result;
            }
            return result;


        }
        
        /// <summary>
        /// Two-step query. It first takes up to limit distinct task ids that have pictures never
        /// flagged as downloaded, then keeps those tasks whose process id is in the list below,
        /// ordered by create date and capped at limit again. With limit 10, if 3 of the 10 picked
        /// ids are in other statuses, only 7 tasks come back.
        /// </summary>
        public BaseResult<APITaskDetailForWinAppResponse> GetTaskDownloadImageForWinApp(string startDate, string endDate, string limit)
        {
            BaseResult<APITaskDetailForWinAppResponse> result = new BaseResult<APITaskDetailForWinAppResponse>();
            // A non-numeric limit throws FormatException here; this method has no catch, so it
            // reaches the caller.
            int limitConvert = Convert.ToInt32(limit);
            // Only tasks in these process states are offered for picture download.
            int[] filterTaskProcessIDs = new int[] {
                TaskLogic.StatusApproveImage,   // ส่วนอนุมัติภาพ    ==={ อนุมัติภาพ >>1007 }===
                TaskLogic.StatusPolicyApprove,  // ส่งส่วนอนุมัติความคุ้มครอง ==={ อนุมัติความคุ้มครอง กรมธรรม์ >>1009 }===
                TaskLogic.StatusPolicyNotApprove, // ==={ ไม่อนุมัติความคุ้มครอง กรมธรรม์ >> 1010 }=== 
                TaskLogic.StatusCancel,          // ส่วนยกเลิก       ==={ ยกเลิกงาน >>1011 }===
                TaskLogic.StatusRejectTask,      // ส่วนปฏิเสธ       ==={ ปฏิเสธงาน >>1012 }===
                TaskLogic.StatusKeyData,         // ส่วนอัพเดทข้อมูล  ==={ UpdateKey >>1013 }===
                TaskLogic.StatusInvoice,         //ส่วนวางบิล==={ วางบิล/ชำระเงินภายนอก >>2001 }===
                TaskLogic.StatusPay              //ส่วนจ่าย==={ ชำระเงิน >>2002 }===
                ,TaskLogic.StatusAcceptJobInsurance ,// รับงาน >> 1014
            };
            Repository<Task> repoTask = new Repository<Task>(_context);
            Repository<TaskPicture> repoTaskPicture = new Repository<TaskPicture>(_context);
            // Only pictures whose flag is null count here. A picture flagged false is not picked
            // at this stage, although the mapping below would still include it.
            var taskPictureNotDownload = repoTaskPicture.GetQuery().Where(t => !t.IsWinAppDownloadImage.HasValue);
            if (!string.IsNullOrEmpty(startDate) && !string.IsNullOrEmpty(endDate))
            {
                // Both dates must use dd/MM/yyyy; anything else throws.
                DateTime sDate = DateTime.ParseExact(startDate, "dd/MM/yyyy", System.Globalization.CultureInfo.CurrentCulture);
                // Adding " 23:59" makes the end day count almost in full. A picture created at
                // 23:59:30 on that day still falls outside the range.
                DateTime eDate = DateTime.ParseExact(endDate + " 23:59", "dd/MM/yyyy HH:mm", System.Globalization.CultureInfo.CurrentCulture);

                // The date range applies only when both dates are given. Pictures with no create
                // date pass the filter whatever the range.
                taskPictureNotDownload = taskPictureNotDownload.Where(t => (t.CreateDate >= sDate && t.CreateDate <= eDate) || !t.CreateDate.HasValue);
            }

            // The limit is applied to task ids here, before the status filter, which is why fewer
            // than limit tasks can come back.
            List<string> taskNotDownloadPictures = taskPictureNotDownload.Select(t => t.TaskId)
                                                    .Distinct().Take(limitConvert).ToList();

            // The in-memory id list is used as a Contains filter inside the database query.
            var tasks = repoTask.GetQuery().Where(t => filterTaskProcessIDs.Contains(t.taskProcessId)
                         && taskNotDownloadPictures.Contains(t.taskId));

            List<Task> tasksToWinApp = tasks.OrderBy(o => o.createDate).Take(limitConvert).ToList();
            // When no task qualifies, Result stays null instead of holding an empty list.
            if (tasksToWinApp.Count > 0)
            {
                result.Result = new APITaskDetailForWinAppResponse();
                result.Result.Tasks = new List<APITaskDetailForWinApp>();

                foreach (Task task in tasksToWinApp)
                {
                    result.Result.Tasks.Add(transformTaskToTaskDetailForWinApp(task));
                }
            }
            return result;
        }

        /// <summary>
        /// Transform to API format วันที่ เวลา  yyyy-MM-dd HH:mm:ss
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        private APITaskDetailForWinApp transformTaskToTaskDetailForWinApp(Task task)
        {
            // Value throws if the task has no create date. The date is written as yyyy-MM-dd
            // HH:mm:ss, for example 14:05:09 in the time part.
            APITaskDetailForWinApp taskDetailWinApp = new APITaskDetailForWinApp();
            taskDetailWinApp.CreateDate = task.createDate.Value.ToString("yyyy-MM-dd HH:mm:ss");
            taskDetailWinApp.TaskId = task.taskId;
            taskDetailWinApp.TaskTypeId = task.taskTypeId;
            // Starts as an empty list, so a task without pictures still sends Pictures as empty
            // rather than null.
            taskDetailWinApp.Pictures = new List<APITaskPictureDetailForWinApp>();

            if (task.TaskPicture != null)
            {
                // Keeps pictures whose flag is null or false and skips those already set to true.
                // Only the id and path of each are sent.
                List<TaskPicture> pictures = task.TaskPicture.Where(t => !t.IsWinAppDownloadImage.HasValue
                    || ( t.IsWinAppDownloadImage.HasValue && !t.IsWinAppDownloadImage.Value))
                    .ToList();

                foreach (TaskPicture pic in pictures)
                {
                    taskDetailWinApp.Pictures.Add(new APITaskPictureDetailForWinApp()
                    {
                        PictureId = pic.PictureId,
                        PicturePath = pic.PicturePath
                    });
                }
            }
            return taskDetailWinApp;
        }

        /* ==================================================================================
         * ==================================================================================
         *      D O W N L O A D   I M A G E    Desktop Application API [ for hide repeated]
         * ==================================================================================
         * ==================================================================================
         */
        public BaseResult<bool> SetTaskDownloadSuccess(string taskId)
        {
            // Error cases fill StatusCode and Message instead of throwing, so the caller has to
            // check the result.
            BaseResult<bool> result = new BaseResult<bool>();
            try
            {
                Repository<Task> repoTask = new Repository<Task>(_context);
                // Matches on the local taskId, so a remote reference will not find the task.
                Task entity = repoTask.Find(t => t.taskId == taskId).FirstOrDefault();
                if (entity != null)
                {
                    // The task and every one of its pictures are flagged true. Because the list
                    // query keeps only pictures with no flag at all, these tasks no longer appear
                    // in later download lists.
                    entity.IsWinAppDownloadImage = true;
                    foreach (TaskPicture item in entity.TaskPicture)
                    {
                        item.IsWinAppDownloadImage = true;
                    }

                    // A single save commits the task flag and all picture flags together.
                    repoTask.SaveChanges();
                    result.Result = true;
                }
                else
                {
                    // "403" with a message asking the user to try again means the task id was not
                    // found, and nothing is changed.
                    result.StatusCode = "403";
                    result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                    return result;
                }
            }
            catch (Exception ex)
            {
                // Any failure returns "500" with a message telling the user to contact the
                // administrator, and the raw exception text is kept in SystemErrorMessage.
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = ex.Message;
                return result;
            }
            return result;
        }
    }
}
