/*
 * Reads, filters, saves and pushes announcements through one shared MyContext. Every query method
 * builds a Repository over that context and narrows its IQueryable step by step, so the filters
 * are joined with AND and run in the database on ToList or Count. The two API readers return only
 * announcements that have been sent, whose send time has passed and that the caller's company or
 * department may see; one of them also pages the result. The admin table method turns DataTables
 * parameters into one predicate and maps rows to display strings. PushAnnouncementById sends a
 * push by topic and, on success, marks the record sent by calling SaveAnnouncement on the same
 * context.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using MideFen.DataAccess;
using MideFen.DataAccess.Object;
using MideFen.DataAccess.Entity;
using MideFen.Library.Datatables;
using log4net;
using MideFen.Library;
using MideFen.Business.Utility;
using MideFen.Business.Master;

namespace MideFen.Business.Master
{
    /// <summary>
    /// Every method works on _context, so an entity loaded by one method, such as the row in
    /// PushAnnouncementById, is the one SaveAnnouncement finds when it runs on the same instance.
    /// </summary>
    public class AnnouncementLogic
    {

        /// <summary>
        /// Shared by every repository this class creates. The default constructor makes its own
        /// context, while the other constructor uses the caller's, so a caller can run this logic
        /// inside its own unit of work.
        /// </summary>
        MyContext _context = null;
        private static readonly ILog logger = LogManager.GetLogger(typeof(AnnouncementLogic));

        public AnnouncementLogic()
        {
            _context = new MyContext();
        }

        public AnnouncementLogic(MyContext context)
        {
            _context = context;
        }

        #region Method
        /// <summary>
        /// Returns announcements that match every filter supplied. An id of 0 and null arguments
        /// mean no filter, and no row order is set here.
        /// </summary>
        public List<Announcement> GetAnnouncement(bool? isActive = null, DateTime? lastSyncedDateTime = null, bool checkExp = false, SortingCriteria sort = null ,int id=0)
        {
            var repository = new Repository<Announcement>(_context);
            var query = repository.GetQuery();

            if (id != 0){
                query = query.Where(t => t.Id == id);
            }

            if (isActive != null)
            {
                query = query.Where(t => t.IsActive == isActive);
            }

            if (lastSyncedDateTime != null)
            {
                // Uses UpdateDate when present, else CreateDate, and keeps only rows strictly
                // newer than the sync point, so a row changed at exactly that instant is not
                // returned again.
                query = query.Where(x => (x.UpdateDate ?? x.CreateDate) > lastSyncedDateTime.Value);
            }

            if (checkExp)
            {
                // Unlike the API readers, rows with no ExpireDate fail this comparison and are
                // dropped.
                query = query.Where(x => x.ExpireDate > DateTime.Now);
            }

            return query.ToList();
        }

        /// <summary>
        /// Builds one page of announcements that the account in searchModel.accId may see, together
        /// with paging hints for the caller. The default order is newest DatetimeSend first.
        /// </summary>
        public APIAnnouncementList GetAnnouncementAPI(APIAnnouncementSearch searchModel, bool? isActive = null, DateTime? lastSyncedDateTime = null, bool checkExp = false, SortingCriteria sorting = null)
        {
            var returnModel = new APIAnnouncementList();

            var repository = new Repository<Announcement>(_context);
            var query = repository.GetQuery();

            var account_profile_busi = new AccountProfileLogic();
            AccountProfile account = new AccountProfile();
            account = account_profile_busi.getAccountProfileById(searchModel.accId);

            try
            {
                if (sorting == null)
                {
                    sorting = new SortingCriteria();
                    sorting.Add(new SortBy { Name = "DatetimeSend", Direction = SortDirection.Descending });
                }

                returnModel.this_page = searchModel.Page;
                returnModel.page_size = searchModel.Size;
                // previous_page never drops below 1: page 1 and any lower value both report 1.
                if (searchModel.Page > 1)
                {
                    returnModel.previous_page = searchModel.Page - 1;
                }
                else
                {
                    returnModel.previous_page = 1;
                }

                // The caller's pages start at 1 while PagingCriteria counts from 0, so page 3
                // becomes index 2.
                var pagingCriteria = new PagingCriteria
                {
                    PageIndex = searchModel.Page - 1 // zero base
                ,
                    PageSize = searchModel.Size
                };

                if (isActive != null)
                {
                    query = query.Where(t => t.IsActive == isActive);
                }

                if (lastSyncedDateTime != null)
                {
                    query = query.Where(x => (x.UpdateDate ?? x.CreateDate) > lastSyncedDateTime.Value);
                }

                if (checkExp)
                {
                    // Here a missing ExpireDate means the announcement never expires.
                    query = query.Where(x => x.ExpireDate > DateTime.Now || x.ExpireDate == null);
                }

                //set condition send 
                query = query.Where(x => x.IsSend.Value);
                // Only announcements flagged as sent, whose scheduled send time is not in the
                // future, are returned.
                query = query.Where(x => x.DatetimeSend <= DateTime.Now);

                // Starts from a false predicate so that each Or below adds one way an announcement
                // becomes visible: it is company-wide (no DepId) for the account's company, its
                // DepId list names the account's dev_id, or it has the news topic.
                Expression<Func<Announcement, bool>> whereQueryDepPath = ExpressionBuilder.False<Announcement>();
                whereQueryDepPath = whereQueryDepPath.Or(t => ((t.CompanyId == account.com_id) && (string.IsNullOrEmpty(t.DepId))));
                // The comma list and dev_id are both wrapped in commas, so dev_id "1" matches only
                // a whole "1" entry and not a list holding "12".
                whereQueryDepPath = whereQueryDepPath.Or(t => (("," + t.DepId + ",").Contains("," + account.dev_id + ",")));
                whereQueryDepPath = whereQueryDepPath.Or(t => (t.Topic=="news"));
                query = query.Where(whereQueryDepPath);

                // Counts after all filters but before paging, so total_record is the full match
                // count and not the size of this page.
                returnModel.total_record = query.Count();
                // next_page stays on the current page once this page reaches past the total. With
                // size 10 and page 3, 25 records give 30 > 25, so next_page is 3; with 40 records
                // it is 4.
                if ((searchModel.Size * searchModel.Page) > returnModel.total_record)
                {
                    returnModel.next_page = searchModel.Page;
                }
                else
                {
                    returnModel.next_page = searchModel.Page + 1;
                }

                // Sorting comes before paging, so each page is a slice of the sorted result.
                query = query.OrderBy(sorting).Page(pagingCriteria);

                returnModel.Announcements = query.ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return returnModel;
        }

        /// <summary>
        /// SingleOrDefault returns null when no row has the id and throws if more than one does.
        /// </summary>
        public Announcement GetAnnouncementById(int id)
        {
            var repository = new Repository<Announcement>(_context);
            var query = repository.GetQuery().Where(t => t.Id == id);

            return query.SingleOrDefault();
        }

        /// <summary>
        /// Inserts when obj.Id is 0 and otherwise copies the editable fields onto the stored row,
        /// all inside one transaction. Failures are not thrown: the transaction is rolled back,
        /// Result is null, Message carries the exception text and the error is logged with the user
        /// name.
        /// </summary>
        public BaseResult<AnnouncementActionModel> SaveAnnouncement(Announcement obj, Authentication authen = null)
        {
            var returnModel = new BaseResult<AnnouncementActionModel>();

            // The user name is the first and last name joined by a space, or empty when no
            // authentication is given. On update, an empty name leaves UpdateBy unchanged.
            var authenName = authen != null ? authen.first_name + " " + authen.last_name : "";

            using (var trans = _context.Database.BeginTransaction())
            {
                try
                {
                    var repository = new Repository<Announcement>(_context);

                    // A new row gets the same user and time for both its create and its update
                    // stamps.
                    if (obj.Id == 0)
                    {
                        obj.CreateBy = authenName;
                        obj.CreateDate = DateTime.Now;
                        obj.UpdateBy = authenName;
                        obj.UpdateDate = DateTime.Now;
                        repository.Add(obj);
                        repository.SaveChanges();

                        // The content URL ends in the key SaveChanges has just assigned.
                        obj.ContentUrl = Configurator.Host + "Announcement/AnnouncementNews/" + obj.Id;

                        repository.SaveChanges();
                    }
                    else
                    {
                        // If no stored row has this id, nothing is written, yet the result below
                        // still reports success.
                        var announ = repository
                                        .Find(t => t.Id == obj.Id)
                                        .FirstOrDefault();

                        if (announ != null)
                        {
                            // Only these fields are copied, so CreateBy, CreateDate and ContentUrl
                            // keep their stored values.
                            announ.ShortDesc = obj.ShortDesc;
                            announ.IsActive = obj.IsActive;
                            announ.AnnouncementTypeId = obj.AnnouncementTypeId;
                            announ.AppSend = obj.AppSend;
                            announ.DatetimeSend = obj.DatetimeSend;
                            announ.DeviceType = obj.DeviceType;
                            announ.ExpireDate = obj.ExpireDate;
                            announ.GroupSendTo = obj.GroupSendTo;
                            announ.IsSend = obj.IsSend;
                            announ.Picture = obj.Picture;
                            announ.Title = obj.Title;
                            announ.UpdateDate = DateTime.Now;
                            announ.ContentHTML = obj.ContentHTML;
                            if (!string.IsNullOrEmpty(authenName))
                            {
                                announ.UpdateBy = authenName;
                            }
                            announ.CompanyId = obj.CompanyId;
                            announ.DepId = obj.DepId;
                            announ.Topic = obj.Topic;
                            repository.SaveChanges();
                        }
                    }
                    // Result carries the object passed in, not the stored entity, so on update it
                    // holds the caller's values rather than the database row.
                    returnModel.Result = new AnnouncementActionModel();
                    returnModel.Result.Announcement = obj;
                    returnModel.Result.Success = true;

                    // Commit runs only after every SaveChanges has succeeded. For an insert, both
                    // saves commit together, so the row and its ContentUrl are stored as one unit.
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    returnModel.Result = null;
                    returnModel.Message = ex.Message;
                    trans.Rollback();
                    logger.Error(String.Format("Method = {0},User = {1}", "SaveAnnouncement", authenName), ex);
                }
            }

            return returnModel;
        }

        /// <summary>
        /// Maps the DataTables sort column name to a key selector. Only DatetimeSend, ExpireDate
        /// and CreateDate are recognised.
        /// </summary>
        public Func<Announcement, object> GetAnnouncementByConditionOrder(DTParameters param)
        {
            // An unrecognised SortOrder leaves orderBy null for GetResultFuncOrderBy to handle.
            Func<Announcement, object> orderBy = null;

            if (param.SortOrder == "DatetimeSend")
                orderBy = (Announcement item) => item.DatetimeSend;
            else if (param.SortOrder == "ExpireDate")
                orderBy = (Announcement item) => item.ExpireDate;
            else if (param.SortOrder == "CreateDate")
                orderBy = (Announcement item) => item.CreateDate;

            return orderBy;
        }

        /// <summary>
        /// Builds the admin table page: every filter is ANDed onto one predicate, then ResultSet
        /// applies it with ordering and paging and reports the row count.
        /// </summary>
        public DTResultAnnouncement<AnnouncementDataTables> GetAnnouncementByCondition(DTParameters param, Authentication auth)
        {
            var repository = new Repository<Announcement>(_context);
            var dbResult = repository.GetQuery();

            Expression<Func<Announcement, bool>> whereQuery = ExpressionBuilder.True<Announcement>();

            // Non-admin users see only their own company's rows. When no auth is given at all, no
            // company filter is added.
            if (auth != null)
            {
                if (auth.Role.roleId != (int)RoleConstant.ROLE.ADMIN)
                {
                    whereQuery = whereQuery.And(t => t.CompanyId == auth.com_id);
                }
            }

            var sDateStr = param.GetSearchValueByColumnName("AnnouncementStartDate");
            var eDateStr = param.GetSearchValueByColumnName("AnnouncementEndDate");

            DateTime sDate = DateTime.Now;
            DateTime eDate = DateTime.Now;

            // A date range applies only when both ends are given, and ParseExact throws on values
            // not in dd/MM/yyyy. The end date gets 23:59 appended, so the whole last day up to
            // that minute is included.
            if (!string.IsNullOrEmpty(sDateStr) && !string.IsNullOrEmpty(eDateStr))
            {
                sDate = DateTime.ParseExact(sDateStr, "dd/MM/yyyy", CultureInfo.CurrentCulture);
                eDate = DateTime.ParseExact(eDateStr + " 23:59", "dd/MM/yyyy HH:mm", CultureInfo.CurrentCulture);
                whereQuery = whereQuery.And(t => (t.CreateDate >= sDate && t.CreateDate <= eDate));
            }
            else
            {
                // Without a full range the table falls back to the last 30 days, and rows with no
                // CreateDate are also kept.
                sDate = DateTime.Now.AddDays(-30);
                eDate = DateTime.Now;
                whereQuery = whereQuery.And(t => (t.CreateDate >= sDate && t.CreateDate <= eDate) || (t.CreateDate == null));
            }

            var anouncementTypeId = param.GetSearchValueByColumnName("AnnouncementTypeId");
            if (!string.IsNullOrEmpty(anouncementTypeId))
            {
                whereQuery = whereQuery.And(p => p.AnnouncementTypeId == anouncementTypeId);
            }

            var appSend = param.GetSearchValueByColumnName("AppSend");
            if (!string.IsNullOrEmpty(appSend))
            {
                whereQuery = whereQuery.And(p => p.AppSend == appSend);
            }

            var deviceType = param.GetSearchValueByColumnName("DeviceType");
            if (!string.IsNullOrEmpty(deviceType))
            {
                whereQuery = whereQuery.And(p => p.DeviceType == deviceType);
            }

            var isActive = param.GetSearchValueByColumnName("IsActive");
            if (!string.IsNullOrEmpty(isActive))
            {
                // Any non-empty value other than "1" selects inactive rows.
                if (isActive == "1")
                {
                    whereQuery = whereQuery.And(p => p.IsActive == true);
                }
                else
                {
                    whereQuery = whereQuery.And(p => p.IsActive == false);
                }
            }

            if (param != null)
            {
                // Free-text search: the first term makes the predicate true when no search value
                // is given. Otherwise a row matches if any listed text column contains the value,
                // ignoring case, and the AnnouncementType term checks for nulls before comparing.
                Expression<Func<Announcement, bool>> searchQuery = ExpressionBuilder.False<Announcement>();

                searchQuery = searchQuery.Or(p => param.Search.Value == null);
                searchQuery = searchQuery.Or(p => p.AnnouncementType != null && p.AnnouncementType.AnnouncementTypeName != null ? p.AnnouncementType.AnnouncementTypeName.ToLower().Contains(param.Search.Value.ToString().ToLower()) : false);
                searchQuery = searchQuery.Or(p => (p.AppSend.ToLower().Contains(param.Search.Value.ToString().ToLower())));
                searchQuery = searchQuery.Or(p => (p.ContentUrl.ToLower().Contains(param.Search.Value.ToString().ToLower())));
                searchQuery = searchQuery.Or(p => (p.DeviceType.ToLower().Contains(param.Search.Value.ToString().ToLower())));
                searchQuery = searchQuery.Or(p => (p.Title.ToLower().Contains(param.Search.Value.ToString().ToLower())));

                whereQuery = whereQuery.And(searchQuery);
            }

            ResultSet<Announcement> resultSet = new ResultSet<Announcement>();

            // A null selector is passed on when the sort column is not one of the three known
            // names.
            Func<Announcement, object> val = GetAnnouncementByConditionOrder(param);
            var data = resultSet.GetResultFuncOrderBy(param, dbResult, whereQuery, val).Select((t, i) =>
            {
                // Null values and flags become fixed display labels. A missing AppSend or
                // DeviceType shows one shared label, and IsActive and IsSend each map to one of
                // two labels.
                return new AnnouncementDataTables
                {
                    Id = t.Id.ToString(),
                    AnnouncementTypeId = t.AnnouncementTypeId,
                    AnnouncementTypeName = t.AnnouncementType != null ? t.AnnouncementType.AnnouncementTypeName.CheckStringNull() : "",
                    AppSend = t.AppSend != null ?  t.AppSend : "ทั้งหมด",
                    ContentUrl = t.ContentUrl.CheckStringNull(),
                    DatetimeSend = t.DatetimeSend != null ? t.DatetimeSend.CheckStringNulltoString("") : "",
                    DeviceType = t.DeviceType != null ? t.DeviceType : "ทั้งหมด",
                    ExpireDate = t.ExpireDate != null ? t.ExpireDate.CheckStringNulltoString("") : "",
                    IsActive = t.IsActive == true ? "ใช้งาน" : "ไม่ใช้งาน",
                    Title = t.Title.CheckStringNulltoString(""),
                    CreateDate = t.CreateDate != null ? t.CreateDate.CheckStringNulltoString("") : "",
                    IsSend = t.IsSend == true ? "ส่งแล้ว" : "ยังไม่ส่ง"
                };
            }).ToList();

            // recordsFiltered and recordsTotal both take resultSet.rowCount, so the table shows
            // the filtered count as its total.
            return new DTResultAnnouncement<AnnouncementDataTables>
            {
                draw = param.Draw,
                data = data,
                recordsFiltered = resultSet.rowCount,
                recordsTotal = resultSet.rowCount
            };
        }

        /// <summary>
        /// Applies the same active and sync filters as GetAnnouncement, here to announcement types.
        /// </summary>
        public List<AnnouncementType> GetAnnouncementType(bool? isActive = null, DateTime? lastSyncedDateTime = null)
        {
            var repository = new Repository<AnnouncementType>(_context);
            var query = repository.GetQuery();

            if (isActive != null)
            {
                query = query.Where(t => t.IsActive == isActive);
            }

            if (lastSyncedDateTime != null)
            {
                query = query.Where(x => (x.UpdateDate ?? x.CreateDate) > lastSyncedDateTime.Value);
            }

            return query.ToList();
        }

        /// <summary>
        /// Sends a push for one announcement only if its send time has passed and IsActive is true;
        /// otherwise the result holds an empty notification. Topic names get an optional _device
        /// suffix followed by the configured server suffix.
        /// </summary>
        public BaseResult<FCMPushNotification> PushAnnouncementById(int id, string device = "",bool isWeb=true)
        {
            var repository = new Repository<Announcement>(_context);
            var returnResult = new BaseResult<FCMPushNotification>();

            var data = repository.GetQuery().Where(t => t.Id == id).SingleOrDefault();
            var pushNoti = new FCMNotification();
            returnResult.Result = new FCMPushNotification();
            var serverSuffix = Configurator.FireBaseServer;
            var deviceSuffix = !string.IsNullOrEmpty(device) ? "_" + device : "";
            var originalTopic = "";

            if (data.DatetimeSend <= DateTime.Now && (data.IsActive != null ? data.IsActive.Value : false))
            {
                // Topic is overwritten below with the send condition, so the stored value is kept
                // here and put back before saving.
                originalTopic = data.Topic;

                // A DepId list is turned into a condition of the form 'topic' in topics || 'topic'
                // in topics, which is sent with the condition flag set to true.
                if (!string.IsNullOrEmpty(data.DepId))
                {
                    var depArr = data.DepId.Split(',');
                    // Lists of more than three departments are sent in batches of three:
                    // "1,2,3,4,5" gives one send for 1, 2 and 3 and another for 4 and 5. Result
                    // keeps only the last batch's outcome, and that outcome alone decides the
                    // success step below.
                    if (depArr.Length > 3)
                    {
                        var countData = 0;
                        while (countData <= depArr.Length - 1)
                        {
                            var topicsAll = "";
                            //get 3 dep
                            for (int i = 0; i <= 2; i++)
                            {
                                // Guards the last batch, which may hold fewer than three entries.
                                if ((countData + i) <= depArr.Length - 1)
                                {
                                    topicsAll += "\'" + depArr[countData + i] + deviceSuffix + serverSuffix + "\' in topics ||";
                                }
                            }
                            // Strips the trailing pipes and the space before them, so the
                            // condition ends in "in topics".
                            topicsAll = topicsAll.TrimEnd(new char[] { '|' }).TrimEnd(new char[] { '|' }).Trim();
                            data.Topic = topicsAll;
                            returnResult.Result = pushNoti.SendNotificationTopic(data, FCMNotification.EPushType.News, device, true);
                            countData += 3;
                        }
                    }
                    else
                    {
                        var topics = "";
                        foreach (var depItem in depArr)
                        {
                            topics += "\'" + depItem + deviceSuffix + serverSuffix + "\' in topics ||";
                        }
                        topics = topics.TrimEnd(new char[] { '|' }).TrimEnd(new char[] { '|' }).Trim();
                        data.Topic = topics;
                        returnResult.Result = pushNoti.SendNotificationTopic(data, FCMNotification.EPushType.News, device, true);
                    }
                }
                else
                {
                    // Without DepId a single topic name is sent, with the condition flag set to
                    // false.
                    data.Topic = data.Topic + deviceSuffix + serverSuffix;
                    returnResult.Result = pushNoti.SendNotificationTopic(data, FCMNotification.EPushType.News, device, false);
                }
                // On success the row is marked sent and saved through SaveAnnouncement, which
                // takes the update path because the row already has an id.
                if (returnResult.Result.Successful)
                {
                    try
                    {
                        returnResult.Result.Id = id.ToString();

                        data.IsSend = true;
                        data.UpdateDate = DateTime.Now;
                        data.Topic = originalTopic;
                        // Web calls pass an Authentication with no names; other calls set "system"
                        // as the first name, so the update is stamped with that name.
                        var authen = new Authentication();
                        if (!isWeb)
                        {
                            authen.first_name = "system";
                        }

                        SaveAnnouncement(data, authen);
                    }
                    catch (Exception ex)
                    {
                        returnResult.Result = null;
                        returnResult.Message = ex.Message;
                        logger.Error(String.Format("Method = {0}", "PushAnnouncementById"), ex);
                    }
                }
            }

            return returnResult;
        }

        /// <summary>
        /// Applies the same visibility, send and expiry rules as GetAnnouncementAPI and sorts the
        /// result, but with no paging or counts, and returns the full list.
        /// </summary>
        public List<Announcement> GetAnnouncementActiveAPI(APIAnnouncementSearch searchModel, bool? isActive = null, DateTime? lastSyncedDateTime = null, bool checkExp = false, SortingCriteria sorting = null)
        {
            var returnModel = new List<Announcement>();

            var repository = new Repository<Announcement>(_context);
            var query = repository.GetQuery();

            var account_profile_busi = new AccountProfileLogic();
            AccountProfile account = new AccountProfile();
            account = account_profile_busi.getAccountProfileById(searchModel.accId);

            try
            {
                if (sorting == null)
                {
                    sorting = new SortingCriteria();
                    sorting.Add(new SortBy { Name = "DatetimeSend", Direction = SortDirection.Descending });
                }

                if (isActive != null)
                {
                    query = query.Where(t => t.IsActive == isActive);
                }

                if (lastSyncedDateTime != null)
                {
                    query = query.Where(x => (x.UpdateDate ?? x.CreateDate) > lastSyncedDateTime.Value);
                }

                if (checkExp)
                {
                    query = query.Where(x => x.ExpireDate > DateTime.Now || x.ExpireDate == null);
                }

                //set condition send 
                query = query.Where(x => x.IsSend.Value);
                query = query.Where(x => x.DatetimeSend <= DateTime.Now);

                Expression<Func<Announcement, bool>> whereQueryDepPath = ExpressionBuilder.False<Announcement>();
                whereQueryDepPath = whereQueryDepPath.Or(t => ((t.CompanyId == account.com_id) && (string.IsNullOrEmpty(t.DepId))));
                // Uses the same comma-wrapped, whole-entry match on dev_id as GetAnnouncementAPI.
                whereQueryDepPath = whereQueryDepPath.Or(t => (("," + t.DepId + ",").Contains("," + account.dev_id + ",")));
                whereQueryDepPath = whereQueryDepPath.Or(t => (t.Topic == "news"));
                query = query.Where(whereQueryDepPath);

                query = query.OrderBy(sorting);

                returnModel = query.ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return returnModel;
        }
        #endregion

        #region Class
        /// <summary>
        /// Result payload of SaveAnnouncement, which sets Success and Announcement; the other
        /// members keep their defaults there.
        /// </summary>
        public class AnnouncementActionModel
        {
            public bool Success { get; set; }
            public Announcement Announcement { get; set; }
            public bool IsSendPush { get; set; }
            public int TotalAssign { get; set; }
            public PushNotification.EPushType PushType { get; set; }
        }
        #endregion
    }
}
