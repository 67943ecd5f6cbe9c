/*
 * Computes surveyor point views from monthly point rows, per-task point rows, member levels and
 * event lists, and maps them to API models. A member's track is a level type code, either the
 * claim code or the inspection code; callers may pass it, and when it is empty it is taken from
 * the account's role. Each query then reads either the claim columns or the parallel columns
 * ending in INS. The public methods build monthly summaries, history pages, rankings, task
 * histories and reports. All of them read through one shared context.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MideFen.DataAccess;
using MideFen.DataAccess.SurveyorPointEntity;
using MideFen.Library;
using MideFen.DataAccess.SurveyorPointObject;
using MideFen.DataAccess.Object;
using System.Globalization;
using System.Data;

namespace MideFen.Business.SurveyorPoint
{
    public class SurveyorPointLogic
    {
        /// <summary>
        /// Thai culture used only to format CreateDateText. Its default calendar is the Thai
        /// Buddhist one, so the year printed there is in that era rather than the Gregorian one.
        /// </summary>
        private CultureInfo ci = new CultureInfo("th-TH");
        private static readonly ILog logger = LogManager.GetLogger(typeof(SurveyorPointLogic));
        /// <summary>
        /// Level type code for the claim track. Most branches compare against the inspection code,
        /// so any value other than that code, such as an unknown or mixed-case one, falls into this
        /// claim track.
        /// </summary>
        public static string LevelTypeClaim = "FRS";
        /// <summary>
        /// Level type code for the inspection track. It selects the INS columns of PointOfMonth and
        /// the inspection task type of TaskPoint.
        /// </summary>
        public static string LevelTypeInspection = "INS";

        /// <summary>
        /// Shared context. Every repository built in this class wraps it, so all queries of one
        /// instance run against the same context and connection.
        /// </summary>
        private MyContext _context = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="SurveyorPointLogic"/> class.
        /// </summary>
        public SurveyorPointLogic()
        {
            // Builds a private context from the configured surveyor point connection string.
            _context = new MyContext(Configurator.CrmSurveyorPointConnection);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SurveyorPointLogic"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public SurveyorPointLogic(MyContext context)
        {
            // Reuses the caller's context, so this instance shares its tracked state and lifetime
            // with the caller.
            _context = context;
        }

        #region Level of Member

        /// <summary>
        /// Gets the point of month of member id.
        /// </summary>
        /// <param name="memberId">The member id.</param>
        /// <returns>BaseResult{APIPointOfMonth}.</returns>
        public BaseResult<APIPointOfMonth> GetCurrentPointOfMonth(Guid memberId, string levelType)
        {
            // Returns the current calendar month's row for the member on the chosen track. When no
            // row matches, the result still carries the default level, because the converter fills
            // only LevelOfMember for a null row.
            BaseResult<APIPointOfMonth> response = new BaseResult<APIPointOfMonth>();
            DateTime date = DateTime.Now;
            int year = date.Year;
            int month = date.Month;

            // An empty level type is resolved from the member's account role before the row is
            // looked up.
            if (String.IsNullOrEmpty(levelType))
            {
                levelType = GetLevelTypeFromUserRole(memberId.ToString());
            }

            PointOfMonth pointOfMonth = GetPointOfMonth(month, year, memberId, levelType);
            response.Result = ConvertPointOfMonthToAPIPointOfMonth(pointOfMonth, levelType);

            return response;
        }

        /// <summary>
        /// Gets the current ranking of members.
        /// </summary>
        /// <param name="memberId">The member id.</param>
        /// <returns>BaseResult{APIRankingOfMembers}.</returns>
        public BaseResult<APIRankingOfMembers> GetCurrentRankingOfMembers(Guid memberId, string levelType = "")
        {
            // The account is loaded here but read only when the member has no row this month, to
            // build the name of the placeholder entry.
            MideFen.Business.Master.AccountProfileLogic accountBal = new MideFen.Business.Master.AccountProfileLogic();
            MideFen.DataAccess.Entity.AccountProfile account = accountBal.getAccountProfileById(memberId.ToString());

            BaseResult<APIRankingOfMembers> result = new BaseResult<APIRankingOfMembers>();
            DateTime date = DateTime.Now;
            int pointYear = date.Year;
            int pointMonth = date.Month;

            Repository<PointOfMonth> repository = new Repository<PointOfMonth>(_context);
            // The query starts with every member's row for the current month and year. It stays
            // deferred until ToList, so the filters and ordering below run in the database.
            var pointOfMonths = repository.GetQuery().Where(t => t.PointMonth == pointMonth && t.PointYear == pointYear);

            if (String.IsNullOrEmpty(levelType))
            {
                levelType = GetLevelTypeFromUserRole(memberId.ToString());
            }

            if (levelType.Equals(LevelTypeInspection, StringComparison.OrdinalIgnoreCase))
            {
                // Rows with a missing or zero inspection level or point total are left out of the
                // ranking. Ties on points are broken by the higher ratio, then by member name
                // ascending.
                pointOfMonths = pointOfMonths.Where(t => t.LevelOfMemberIDINS.HasValue && t.LevelOfMemberIDINS.Value != 0 && t.PointTotalINS.HasValue && t.PointTotalINS.Value != 0);
                pointOfMonths = pointOfMonths.OrderByDescending(o => o.PointTotalINS).ThenByDescending(o => o.RatioINS).ThenBy(o => o.MemberName);
            }
            else
            {
                // The claim track applies the same rule to the non-nullable claim columns: zero
                // level or zero points keeps a member out of the ranking.
                pointOfMonths = pointOfMonths.Where(t => t.LevelOfMemberID != 0 && t.PointTotal != 0);
                pointOfMonths = pointOfMonths.OrderByDescending(o => o.PointTotal).ThenByDescending(o => o.Ratio).ThenBy(o => o.MemberName);
            }

            List<PointOfMonth> pointOfMonthObjs = pointOfMonths.ToList();

            // Set when the requesting member appears among the first 20 rows, so no extra entry
            // for that member is appended afterwards.
            bool isHilight = false;
            int maxRecordRanking = 20;
            result.Result = new APIRankingOfMembers();
            result.Result.RankingOfMember = new List<APIRankingOfMember>();
            // Emits at most the first 20 ranked rows. Rank numbers are the one-based list
            // position, so tied members still get distinct consecutive numbers.
            for (int i = 0; i < maxRecordRanking && i < pointOfMonthObjs.Count; i++)
            {
                PointOfMonth pointOfMonth = pointOfMonthObjs[i];
                APIRankingOfMember apiRankingOfMember = new APIRankingOfMember();
                // Picks the claim level ID or the inspection level ID for the level lookup.
                // ToUpper makes the comparison case-insensitive, like the Equals calls below.
                LevelOfMember levelOfMember = GetLevelOfMemberByLevelOfMemberID(levelType.ToUpper() == LevelTypeClaim ? 
                    pointOfMonth.LevelOfMemberID : TextExtensions.ConvertToInt(pointOfMonth.LevelOfMemberIDINS));
                apiRankingOfMember.AccId = pointOfMonth.MemberID.ToString();
                apiRankingOfMember.LevelOfMember = ConvertLevelOfMemberToAPILevelOfMember(levelOfMember);
                apiRankingOfMember.MemberName = pointOfMonth.MemberName;
                apiRankingOfMember.PointTotal = levelType.Equals(LevelTypeClaim, StringComparison.OrdinalIgnoreCase)
                    ? pointOfMonth.PointTotal : TextExtensions.ConvertToInt(pointOfMonth.PointTotalINS);
                apiRankingOfMember.RankingNo = (i + 1).ToString();
                // Ratios are rounded to two decimals with Math.Round's default to-even midpoint
                // rule, so 0.125 becomes 0.12.
                apiRankingOfMember.Ratio = levelType.Equals(LevelTypeClaim, StringComparison.OrdinalIgnoreCase)
                    ? Math.Round(pointOfMonth.Ratio.Value, 2) : Math.Round(pointOfMonth.RatioINS.Value, 2);
                if (pointOfMonth.MemberID == memberId)
                {
                    isHilight = true;
                    apiRankingOfMember.IsHilight = true;
                }
                result.Result.RankingOfMember.Add(apiRankingOfMember);
            }
            // When the member is outside the top 20, one more highlighted entry for that member is
            // appended. The list can then hold 21 entries.
            if (!isHilight)
            {
                // Pairs each row with its zero-based position in the full sorted list. A member
                // found at index 34 is reported with RankingNo "35".
                var queryIndex = pointOfMonthObjs.Select((r, i) => new { index = i, rowData = r });
                var myPointOfMonth = queryIndex.FirstOrDefault(t => t.rowData.MemberID == memberId);
                if (myPointOfMonth != null)
                {
                    LevelOfMember levelOfMember = GetLevelOfMemberByLevelOfMemberID(levelType.ToUpper() == LevelTypeClaim ?
                        myPointOfMonth.rowData.LevelOfMemberID : TextExtensions.ConvertToInt(myPointOfMonth.rowData.LevelOfMemberIDINS));
                    APIRankingOfMember apiRankingOfMember = new APIRankingOfMember();
                    apiRankingOfMember.AccId = myPointOfMonth.rowData.MemberID.ToString();
                    apiRankingOfMember.LevelOfMember = ConvertLevelOfMemberToAPILevelOfMember(levelOfMember);
                    apiRankingOfMember.MemberName = myPointOfMonth.rowData.MemberName;
                    apiRankingOfMember.PointTotal = levelType.Equals(LevelTypeClaim, StringComparison.OrdinalIgnoreCase)
                        ? myPointOfMonth.rowData.PointTotal : TextExtensions.ConvertToInt(myPointOfMonth.rowData.PointTotalINS);
                    apiRankingOfMember.RankingNo = (myPointOfMonth.index + 1).ToString();
                    apiRankingOfMember.Ratio = levelType.Equals(LevelTypeClaim, StringComparison.OrdinalIgnoreCase)
                        ? Math.Round(myPointOfMonth.rowData.Ratio.Value, 2) : Math.Round(myPointOfMonth.rowData.RatioINS.Value, 2);
                    apiRankingOfMember.IsHilight = true;
                    result.Result.RankingOfMember.Add(apiRankingOfMember);
                }
                else
                {
                    // The member has no qualifying row this month. This placeholder has zero
                    // points and ratio, "-" as rank, and the name from the account. Its level is
                    // the default level with ID 1 on the claim track, or the level with ID 7 on
                    // the inspection track.
                    APIRankingOfMember apiRankingOfMember = new APIRankingOfMember();
                    apiRankingOfMember.AccId = memberId.ToString();
                    apiRankingOfMember.LevelOfMember = levelType.Equals(LevelTypeClaim, StringComparison.OrdinalIgnoreCase) 
                        ? ConvertLevelOfMemberToAPILevelOfMember() : ConvertLevelOfMemberToAPILevelOfMember(GetLevelOfMemberByDefaultInspection());
                    apiRankingOfMember.MemberName = account.first_name + " " + account.last_name;
                    apiRankingOfMember.PointTotal = 0;
                    apiRankingOfMember.RankingNo = "-";
                    apiRankingOfMember.Ratio = 0.00;
                    apiRankingOfMember.IsHilight = true;
                    result.Result.RankingOfMember.Add(apiRankingOfMember);
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the point of month with APIHistoryPointOfMonthRequest.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>BaseResult{APIHistoryPointOfMonth}.</returns>
        public BaseResult<APIHistoryPointOfMonth> GetPointOfMonths(APIHistoryPointOfMonthRequest request)
        {
            BaseResult<APIHistoryPointOfMonth> result = new BaseResult<APIHistoryPointOfMonth>();
            result.Result = new APIHistoryPointOfMonth();
            // History rows are returned newest first by CreateDate.
            SortingCriteria sortCriteria = new SortingCriteria() { new SortBy() { Name = "CreateDate", Direction = SortDirection.Descending } };
            #region Defualt Request
            // A zero PageIndex or PageSize is replaced by 1 and 20. The defaults are written back
            // into the caller's request object.
            if (request.PageIndex == 0)
            {
                request.PageIndex = 1;
            }

            if (request.PageSize == 0)
            {
                request.PageSize = 20;
            }
            #endregion

            result.Result.ThisPage = request.PageIndex;
            result.Result.PageSize = request.PageSize;

            // PreviousPage never drops below 1. Both page 1 and page 2 report 1.
            if (request.PageIndex > 1)
            {
                result.Result.PreviousPage = request.PageIndex - 1;
            }
            else
            {
                result.Result.PreviousPage = 1;
            }

            // The request's page index is one-based and PagingCriteria's is zero-based. Request
            // page 1 becomes index 0.
            PagingCriteria pagingCriteria = new PagingCriteria() { PageIndex = request.PageIndex - 1, PageSize = request.PageSize };

            Repository<PointOfMonth> repository = new Repository<PointOfMonth>(_context);
            var query = repository.GetQuery();

            DateTime nowDate = DateTime.Now;
            int year = nowDate.Year;
            int month = nowDate.Month;

            // AccId must be a GUID string; Guid.Parse throws FormatException otherwise.
            Guid memberId = Guid.Parse(request.AccId);
            // Excludes only the current month of the current year.
            query = query.Where(t => t.MemberID == memberId && (t.PointYear != year || t.PointMonth != month));

            if (request.Criteria.HasValue)
            {
                // Keeps rows whose last change is later than Criteria. The update date is used, or
                // the create date when no update date exists. The comparison is strict, so a row
                // changed exactly at Criteria is left out.
                query = query.Where(t => (t.UpdateDate ?? t.CreateDate) > request.Criteria.Value);
            }
            string lvType = request.LevelType;
            if (String.IsNullOrEmpty(lvType))
            {
                lvType = GetLevelTypeFromUserRole(request.AccId);
            }

            // Keeps only rows that carry a level on the chosen track: a non-zero inspection level
            // ID, or a non-zero claim level ID.
            if (lvType.ToUpper() == LevelTypeInspection)
            {
                query = query.Where(t => t.LevelOfMemberIDINS.HasValue && t.LevelOfMemberIDINS.Value != 0);
            }
            else
            {
                query = query.Where(t => t.LevelOfMemberID != 0);
            }

            // The total is counted after every filter but before paging, so it reflects all of the
            // member's matching history rows.
            result.Result.TotalRecord = query.Count();
            // NextPage stays on the current page once the pages so far exceed the total. With 45
            // rows and size 20, page 2 gives 40 and NextPage 3, and page 3 gives 60 and NextPage
            // 3.
            if (request.PageSize * request.PageIndex > result.Result.TotalRecord)
            {
                result.Result.NextPage = request.PageIndex;
            }
            else
            {
                result.Result.NextPage = request.PageIndex + 1;
            }

            query = query.OrderBy(sortCriteria).Page(pagingCriteria);
            List<PointOfMonth> pointOfMonths = query.ToList();
            // Each row is mapped with the same resolved level type, so every item reads the same
            // set of columns.
            result.Result.PointOfMonths = ConvertPointOfMonthsToAPIPointOfMonths(pointOfMonths, lvType);
            return result;
        }

        /// <summary>
        /// Gets the point of month.
        /// </summary>
        /// <param name="pointMonth">The point month.</param>
        /// <param name="memberId">The member id.</param>
        /// <returns>PointOfMonth.</returns>
        public PointOfMonth GetPointOfMonth(int pointMonth, int pointYear, Guid memberId, string lvType)
        {
            // Finds the member's row for one month and year on one track. Callers must pass a
            // non-null lvType, because ToUpper is called on it. When several rows match,
            // FirstOrDefault returns one of them in the database's order.
            Repository<PointOfMonth> repository = new Repository<PointOfMonth>(_context);
            var query = repository.GetQuery().Where(t => t.MemberID == memberId && t.PointMonth == pointMonth && t.PointYear == pointYear);

            if (lvType.ToUpper() == LevelTypeInspection)
            {
                query = query.Where(t => t.LevelOfMemberIDINS.HasValue && t.LevelOfMemberIDINS.Value != 0);
            }
            else
            {
                query = query.Where(t => t.LevelOfMemberID != 0);
            }

            return query.FirstOrDefault();
        }

        #endregion

        #region Task Point

        /// <summary>
        /// Gets the task point by task id.
        /// </summary>
        /// <param name="taskId">The task id.</param>
        /// <param name="memberId">The member id.</param>
        /// <returns>TaskPoint.</returns>
        public TaskPoint GetTaskPointByTaskId(string taskId, Guid memberId)
        {
            Repository<TaskPoint> repository = new Repository<TaskPoint>(_context);
            // Returns the member's point row for one task, or null when none exists.
            var query = repository.GetQuery().Where(t => t.TaskID == taskId && t.MemberID == memberId);

            return query.FirstOrDefault();
        }

        /// <summary>
        /// Gets the API task point for task history by task id.
        /// </summary>
        /// <param name="taskId">The task id.</param>
        /// <param name="memberId">The member id.</param>
        /// <returns>APITaskPointForTaskHistory.</returns>
        public APITaskPointForTaskHistory GetAPITaskPointForTaskHistoryByTaskId(string taskId, Guid memberId)
        {
            Repository<TaskPoint> repository = new Repository<TaskPoint>(_context);
            var query = repository.GetQuery().Where(t => t.TaskID == taskId && t.MemberID == memberId);

            // A row that exists but is not marked as calculated also produces null, because the
            // converter returns null in that case.
            TaskPoint taskPoint = query.FirstOrDefault();

            return ConvertTaskPointToAPITaskPointForTaskHistory(taskPoint);
        }

        /// <summary>
        /// Gets the task point by task ids.
        /// </summary>
        /// <param name="taskId">The task id.</param>
        /// <param name="memberId">The member id.</param>
        /// <returns>List{TaskPoint}.</returns>
        public List<TaskPoint> GetTaskPointByTaskIds(List<string> taskId, Guid memberId)
        {
            Repository<TaskPoint> repository = new Repository<TaskPoint>(_context);
            // Contains on the in-memory list becomes a set membership test in the query. An empty
            // list matches no rows.
            var query = repository.GetQuery().Where(t => taskId.Contains(t.TaskID) && t.MemberID == memberId);

            return query.ToList();
        }

        /// <summary>
        /// Gets the task point.
        /// </summary>
        /// <param name="policyInfos">The policy infos.</param>
        /// <param name="memberId">The member id.</param>
        public void GetTaskPointByAPIPolicyInfo(List<APIPolicyInfo> policyInfos, Guid memberId)
        {
            // Fills TaskPoint on each policy item in place, using one query for all task IDs. An
            // item with no matching row keeps its previous TaskPoint. An item whose row is not
            // calculated gets null, which overwrites its previous value.
            if (policyInfos != null)
            {
                List<string> taskIds = policyInfos.Select(t => t.TaskID).ToList();
                List<TaskPoint> taskPoints = GetTaskPointByTaskIds(taskIds, memberId);
                foreach (var item in policyInfos)
                {
                    // The filter runs in memory over the rows already fetched, so no extra
                    // database call is made per item.
                    TaskPoint taskPoint = taskPoints.Where(t => t.TaskID == item.TaskID).FirstOrDefault();
                    if (taskPoint != null)
                    {
                        item.TaskPoint = ConvertTaskPointToAPITaskPointForTaskHistory(taskPoint);
                    }
                }
            }
        }

        #endregion

        #region Level Of Members

        /// <summary>
        /// Gets the level of members.
        /// </summary>
        /// <returns>BaseResult{APILevelOfMembers}.</returns>
        public BaseResult<APILevelOfMembers> GetLevelOfMembers(string levelType)
        {
            BaseResult<APILevelOfMembers> response = new BaseResult<APILevelOfMembers>();
            // Only active levels whose LevelType equals the given code exactly are returned. The
            // comparison is not normalized, so the caller must pass the code in the stored case.
            List<LevelOfMember> levelOfMembers = GetDataLevelOfMembers(levelType);

            response.Result = new APILevelOfMembers();
            response.Result.LevelOfMembers = ConvertLevelOfMembersToAPILevelOfMembers(levelOfMembers);

            return response;
        }

        /// <summary>
        /// Gets the data level of members.
        /// </summary>
        /// <returns>List{LevelOfMember}.</returns>
        public List<LevelOfMember> GetDataLevelOfMembers(string levelType)
        {
            Repository<LevelOfMember> repository = new Repository<LevelOfMember>(_context);
            var query = repository.GetQuery().Where(t => t.IsActive == true && t.LevelType == levelType);

            return query.ToList();
        }

        /// <summary>
        /// Gets the level of member by level of member I d.
        /// </summary>
        /// <param name="levelOfMemberID">The level of member I d.</param>
        /// <returns>LevelOfMember.</returns>
        public LevelOfMember GetLevelOfMemberByLevelOfMemberID(int levelOfMemberID)
        {
            Repository<LevelOfMember> repository = new Repository<LevelOfMember>(_context);
            var query = repository.GetQuery().Where(t => t.LevelOfMemberID == levelOfMemberID);

            // ToList materializes every match before the first is taken. A missing ID yields null,
            // which the converter replaces with the default level.
            return query.ToList().FirstOrDefault();
        }

        /// <summary>
        /// Gets the level of member by default.
        /// </summary>
        /// <returns>LevelOfMember.</returns>
        public LevelOfMember GetLevelOfMemberByDefault()
        {
            // Default claim level, looked up by fixed ID. Returns null when no such level exists.
            int defaultLevelOfMemberID = 1;
            Repository<LevelOfMember> repository = new Repository<LevelOfMember>(_context);
            var query = repository.GetQuery().Where(t => t.LevelOfMemberID == defaultLevelOfMemberID);

            return query.ToList().FirstOrDefault();
        }

        public LevelOfMember GetLevelOfMemberByDefaultInspection()
        {
            // Default inspection level, looked up by fixed ID. It is used for the ranking
            // placeholder of an inspection member who has no row.
            int defaultLevelOfMemberID = 7;
            Repository<LevelOfMember> repository = new Repository<LevelOfMember>(_context);
            var query = repository.GetQuery().Where(t => t.LevelOfMemberID == defaultLevelOfMemberID);

            return query.ToList().FirstOrDefault();
        }
        #endregion

        #region Event Lists

        /// <summary>
        /// Gets the event list.
        /// </summary>
        /// <returns>List{EventList}.</returns>
        public List<EventList> GetEventList()
        {
            Repository<EventList> repository = new Repository<EventList>(_context);
            // Active events sorted by Sort descending, then by name. This order fixes the order of
            // the task events built by ConvertTaskEventsToAPITaskEvents.
            var query = repository.GetQuery().Where(t => t.IsActive == true).OrderByDescending(s => s.Sort).ThenBy(s => s.EventName);
            return query.ToList();
        }

        #endregion

        #region For Convert

        /// <summary>
        /// Converts the level of member to APIL level of member.
        /// </summary>
        /// <param name="levelOfMember">The level of member.</param>
        /// <returns>APILevelOfMember.</returns>
        public APILevelOfMember ConvertLevelOfMemberToAPILevelOfMember(LevelOfMember levelOfMember = null)
        {
            // A call with no argument binds to this overload. A null level falls back to the
            // default level with ID 1. If that level is also missing, an empty object is returned
            // instead of null.
            APILevelOfMember response = new APILevelOfMember();

            if (levelOfMember != null)
            {
                response.BonusOfLevel = levelOfMember.BonusOfLevel;
                response.LevelName = levelOfMember.LevelName;
                response.LevelOfMemberId = levelOfMember.LevelOfMemberID;
                response.MaxPoint = levelOfMember.MaxPoint;
                response.MinPoint = levelOfMember.MinPoint;
            }
            else
            {
                LevelOfMember level = GetLevelOfMemberByDefault();
                if (level != null)
                {
                    response.BonusOfLevel = level.BonusOfLevel;
                    response.LevelName = level.LevelName;
                    response.LevelOfMemberId = level.LevelOfMemberID;
                    response.MaxPoint = level.MaxPoint;
                    response.MinPoint = level.MinPoint;
                }
            }

            return response;
        }

        /// <summary>
        /// Converts the level of members to APIL level of members.
        /// </summary>
        /// <param name="levelOfMembers">The level of members.</param>
        /// <returns>List{APILevelOfMember}.</returns>
        public List<APILevelOfMember> ConvertLevelOfMembersToAPILevelOfMembers(List<LevelOfMember> levelOfMembers)
        {
            List<APILevelOfMember> response = new List<APILevelOfMember>();
            // A null list gives an empty list. Each item goes through the single-item converter,
            // so the null fallback applies per item.
            if (levelOfMembers != null)
            {
                foreach (LevelOfMember levelOfMember in levelOfMembers)
                {
                    response.Add(ConvertLevelOfMemberToAPILevelOfMember(levelOfMember));
                }

            }
            return response;
        }

        /// <summary>
        /// Converts the point of month to APIPoint of month.
        /// </summary>
        /// <param name="pointOfMonth">The point of month.</param>
        /// <returns>APIPointOfMonth.</returns>
        public APIPointOfMonth ConvertPointOfMonthToAPIPointOfMonth(PointOfMonth pointOfMonth, string levelType)
        {
            APIPointOfMonth response = new APIPointOfMonth();
            if (pointOfMonth != null)
            {
                // The type is upper-cased first, so the claim test below is case-insensitive. Any
                // type other than the claim code reads the INS columns.
                levelType = levelType.ToUpper();
                // Nullable inspection fields go through TextExtensions conversions to become plain
                // numbers. Claim fields are read directly.
                int levelOfMemberId = levelType == LevelTypeClaim
                ? pointOfMonth.LevelOfMemberID : TextExtensions.ConvertToInt(pointOfMonth.LevelOfMemberIDINS);
                LevelOfMember levelOfMember = GetLevelOfMemberByLevelOfMemberID(levelOfMemberId);
                response.BadTask = levelType == LevelTypeClaim
                ? pointOfMonth.BadTask : TextExtensions.ConvertToInt(pointOfMonth.BadTaskINS);
                response.BonusTotal = levelType == LevelTypeClaim
                ? pointOfMonth.BonusTotal : pointOfMonth.BonusTotalINS;
                response.GoodTask = levelType == LevelTypeClaim
                ? pointOfMonth.GoodTask : TextExtensions.ConvertToInt(pointOfMonth.GoodTaskINS);
                response.ID = pointOfMonth.ID;
                response.LevelOfMember = ConvertLevelOfMemberToAPILevelOfMember(levelOfMember);
                response.NormalTask = levelType == LevelTypeClaim
                ? pointOfMonth.NormalTask : TextExtensions.ConvertToInt(pointOfMonth.NormalTaskINS);
                response.PointMonth = pointOfMonth.PointMonth;
                response.PointTotal = levelType == LevelTypeClaim
                ? pointOfMonth.PointTotal : TextExtensions.ConvertToInt(pointOfMonth.PointTotalINS);
                response.PointYear = pointOfMonth.PointYear;
                // A present ratio is rounded to two decimals. On the claim track a missing ratio
                // stays null, and on the inspection track it is passed through ConvertToDouble.
                response.Ratio = levelType == LevelTypeClaim
                ? ((!pointOfMonth.Ratio.HasValue) ? pointOfMonth.Ratio : Math.Round(pointOfMonth.Ratio.Value, 2))
                : ((!pointOfMonth.RatioINS.HasValue) ? TextExtensions.ConvertToDouble(pointOfMonth.RatioINS) : Math.Round(pointOfMonth.RatioINS.Value, 2));
                response.TaskTotal = levelType == LevelTypeClaim
                ? pointOfMonth.TaskTotal : TextExtensions.ConvertToInt(pointOfMonth.TaskTotalINS);
                response.CreateDateText = pointOfMonth.CreateDate.HasValue ? pointOfMonth.CreateDate.Value.ToString("MMM yy", ci) : "";
            }
            else
            {
                // With no row, only the default level is filled. The counts and totals keep their
                // type defaults.
                response.LevelOfMember = ConvertLevelOfMemberToAPILevelOfMember();
            }

            return response;
        }

        /// <summary>
        /// Converts the point of months to APIPoint of months.
        /// </summary>
        /// <param name="pointOfMonths">The point of months.</param>
        /// <returns>List{APIPointOfMonth}.</returns>
        public List<APIPointOfMonth> ConvertPointOfMonthsToAPIPointOfMonths(List<PointOfMonth> pointOfMonths, string levelType)
        {
            List<APIPointOfMonth> response = new List<APIPointOfMonth>();
            if (pointOfMonths != null)
            {
                foreach (PointOfMonth pointOfMonth in pointOfMonths)
                {
                    response.Add(ConvertPointOfMonthToAPIPointOfMonth(pointOfMonth, levelType));
                }
            }

            return response;
        }

        /// <summary>
        /// Converts the task rate to APIT ask rate.
        /// </summary>
        /// <param name="taskRate">The task rate.</param>
        /// <returns>APITaskRate.</returns>
        public APITaskRate ConvertTaskRateToAPITaskRate(TaskRate taskRate)
        {
            // A null rate yields an empty object rather than null, so callers can always set the
            // property.
            APITaskRate response = new APITaskRate();
            if (taskRate != null)
            {
                response.MaxPoint = taskRate.MaxPoint;
                response.MinPoint = taskRate.MinPoint;
                response.RateName = taskRate.RateName;
                response.TaskRateID = taskRate.TaskRateID;
            }

            return response;
        }

        /// <summary>
        /// Converts the level of member to APIL level of member.
        /// </summary>
        /// <param name="levelOfMember">The level of member.</param>
        /// <returns>APILevelOfMember.</returns>
        public APILevelOfMember ConvertLevelOfMemberToAPILevelOfMember(APILevelOfMember levelOfMember)
        {
            // Copy overload for a level that is already an API model, as stored on
            // TaskPoint.LevelOfMember. Null yields an empty object.
            APILevelOfMember response = new APILevelOfMember();
            if (levelOfMember != null)
            {
                response.BonusOfLevel = levelOfMember.BonusOfLevel;
                response.LevelName = levelOfMember.LevelName;
                response.LevelOfMemberId = levelOfMember.LevelOfMemberId;
                response.MaxPoint = levelOfMember.MaxPoint;
                response.MinPoint = levelOfMember.MinPoint;
            }
            return response;
        }

        /// <summary>
        /// Converts the task point to APIT ask point.
        /// </summary>
        /// <param name="taskPoint">The task point.</param>
        /// <returns>APITaskPoint.</returns>
        public APITaskPoint ConvertTaskPointToAPITaskPoint(TaskPoint taskPoint)
        {
            APITaskPoint response = new APITaskPoint();
            if (taskPoint != null)
            {
                response.BonusOfLevelMember = taskPoint.BonusOfLevelMember;
                response.BonusOfTaskRate = taskPoint.BonusOfTaskRate;
                // Dates are written as year-month-day with a 24-hour time. Both CreateDate and
                // UpdateDate are read through Value, so both must be set.
                response.CreateDate = taskPoint.CreateDate.Value.ToString("yyyy-MM-dd HH:mm:ss");
                response.LevelOfMember = ConvertLevelOfMemberToAPILevelOfMember(taskPoint.LevelOfMember);
                response.MemberID = taskPoint.MemberID.ToString();
                response.MemberName = taskPoint.MemberName;
                response.PointOfLevel = taskPoint.PointOfLevel;
                // A missing month link is reported as 0.
                response.PointOfMonthID = taskPoint.PointOfMonthID.HasValue ? taskPoint.PointOfMonthID.Value : 0;
                response.TaskID = taskPoint.TaskID;
                response.TaskRate = ConvertTaskRateToAPITaskRate(taskPoint.TaskRate);
                response.TaskSummaryPoint = taskPoint.TaskSummaryPoint;
                response.TranID = taskPoint.TranID;
                response.UpdateDate = taskPoint.UpdateDate.Value.ToString("yyyy-MM-dd HH:mm:ss");
            }
            return response;
        }

        /// <summary>
        /// Converts the event list to APIE vent list.
        /// </summary>
        /// <param name="eventList">The event list.</param>
        /// <returns>APIEventList.</returns>
        public APIEventList ConvertEventListToAPIEventList(EventList eventList)
        {
            APIEventList response = new APIEventList();
            if (eventList != null)
            {
                response.EventDescription = eventList.EventDescription;
                response.EventID = eventList.EventID;
                response.EventName = eventList.EventName;
                response.EventPoint = eventList.EventPoint;
                response.Sort = eventList.Sort;
            }

            return response;
        }

        /// <summary>
        /// Converts the task event to is API t task event list.
        /// </summary>
        /// <param name="taskEvent">The task event.</param>
        /// <returns>APITaskEvent.</returns>
        public APITaskEvent ConvertTaskEventToAPITaskEvent(TaskEventList taskEvent)
        {
            APITaskEvent response = new APITaskEvent();
            if (taskEvent != null)
            {
                // The nested event is mapped by the event converter, which returns an empty object
                // when the task event has no EventList.
                response.EventList = ConvertEventListToAPIEventList(taskEvent.EventList);
                response.Point = taskEvent.Point;
            }
            return response;
        }

        /// <summary>
        /// Converts the task events to APIT ask events.
        /// </summary>
        /// <param name="taskEvents">The task events.</param>
        /// <returns>List{APITaskEvent}.</returns>
        public List<APITaskEvent> ConvertTaskEventsToAPITaskEvents(List<TaskEventList> taskEvents)
        {
            List<APITaskEvent> response = new List<APITaskEvent>();
            if (taskEvents != null)
            {
                // Walks every active event in the sorted order and emits the task's entries for
                // it. Task events whose EventID matches no active event are dropped.
                List<EventList> eventLists = GetEventList();
                // IDs of active events that get no zero-point filler entry when the task has no
                // event for them.
                int[] noEventList = new int[4] { 6, 7, 10, 12 };
                foreach (var item in eventLists)
                {
                    List<TaskEventList> iTaskEvent = taskEvents.Where(t => t.EventID == item.EventID).ToList();
                    if (iTaskEvent.Count() != 0)
                    {
                        foreach (var itemE in iTaskEvent)
                        {
                            response.Add(ConvertTaskEventToAPITaskEvent(itemE));
                        }
                    }
                    else
                    {
                        // For an active event the task lacks, a zero-point entry is added so the
                        // event still shows up, unless its ID is in the excluded set.
                        if (!noEventList.Contains(item.EventID))
                        {
                            TaskEventList taskEventList = new TaskEventList();
                            taskEventList.EventList = item;
                            taskEventList.Point = 0;
                            response.Add(ConvertTaskEventToAPITaskEvent(taskEventList));
                        }
                    }
                }
            }
            return response;
        }

        /// <summary>
        /// Converts the task point to APIT ask point for task history.
        /// </summary>
        /// <param name="taskPoint">The task point.</param>
        /// <returns>APITaskPointForTaskHistory.</returns>
        public APITaskPointForTaskHistory ConvertTaskPointToAPITaskPointForTaskHistory(TaskPoint taskPoint)
        {
            APITaskPointForTaskHistory response = null;

            // Only rows marked as calculated are mapped. A null row, or one that is missing or
            // false on isCalculate, returns null.
            if (taskPoint != null && taskPoint.isCalculate.HasValue && taskPoint.isCalculate.Value)
            {
                response = new APITaskPointForTaskHistory();
                response.BonusOfLevelMember = taskPoint.BonusOfLevelMember;
                response.BonusOfTaskRate = taskPoint.BonusOfTaskRate;
                // BonusTotal is the sum of the level bonus and the task rate bonus stored on the
                // row.
                response.BonusTotal = taskPoint.BonusOfLevelMember + taskPoint.BonusOfTaskRate;
                response.LevelOfMember = ConvertLevelOfMemberToAPILevelOfMember(taskPoint.LevelOfMember);
                response.TaskRate = ConvertTaskRateToAPITaskRate(taskPoint.TaskRate);
                response.TaskSummaryPoint = taskPoint.TaskSummaryPoint;
                response.TaskEvents = ConvertTaskEventsToAPITaskEvents(taskPoint.TaskEvents);
                response.isCountryside = taskPoint.IsCountryside;
            }

            return response;
        }

        #endregion

        /// <summary>
        /// Gets the event list.
        /// </summary>
        /// <returns>List{EventList}.</returns>
        public List<EventList> GetEventList(string taskTypeId)
        {
            Repository<EventList> repository = new Repository<EventList>(_context);
            // Active events of one task type, sorted by Sort descending only. Unlike the
            // parameterless overload, there is no name tie-break.
            var query = repository.GetQuery().Where(t => t.IsActive == true && t.TaskTypeId == taskTypeId).OrderByDescending(t => t.Sort);
            return query.ToList();
        }

        /// <summary>
        /// Gets the calculated task points of a member for a month.
        /// </summary>
        /// <param name="memberId">The member id.</param>
        /// <returns>List{TaskPoint}.</returns>
        public List<TaskPoint> GetTaskPointByMemberId(Guid memberId, string lvType, int month = 0,int year = 0)
        {
            Repository<TaskPoint> repository = new Repository<TaskPoint>(_context);
            var query = repository.GetQuery().Where(t => t.MemberID == memberId);

            
            DateTime now = DateTime.Now;
            // A zero month selects the current month and year, and any year passed is then
            // ignored. A non-zero month is used with the year as given. That year must be from 1
            // to 9999 and the month from 1 to 12, or the DateTime constructor throws.
            if (month == 0)
            {
                month = now.Month;
                year = now.Year;
            }

            DateTime firstDayOfMonth = new DateTime(year, month, 1);
            // The range is half-open, from the first day up to the first day of the next month.
            // Month 12 rolls over to January of the following year.
            DateTime lastDayOfMonth = firstDayOfMonth.AddMonths(1);

            if (String.IsNullOrEmpty(lvType))
            {
                lvType = GetLevelTypeFromUserRole(memberId.ToString());
            }

            // The inspection track keeps tasks whose type is the inspection code. Every other
            // track keeps every task whose type is not that code.
            if (lvType.ToUpper() == LevelTypeInspection)
            {
                query = query.Where(t => t.TaskTypeID == lvType.ToUpper());
            }
            else
            {
                query = query.Where(t => t.TaskTypeID != LevelTypeInspection);
            }

            // Only calculated task points created within the month are returned, most recently
            // updated first.
            query = query.Where(t => t.CreateDate >= firstDayOfMonth && t.CreateDate < lastDayOfMonth && t.isCalculate == true)
                .OrderByDescending(t => t.UpdateDate);

            return query.ToList();
        }

        /// <summary>
        /// Gets the surveyor point summary.
        /// </summary>
        /// <param name="accid">The accid.</param>
        /// <returns>SurveyorPointCurrentModel.</returns>
        public SurveyorPointCurrentModel GetSurveyorPointSummary(string accid, string month, string year, string lvType)
        {
            SurveyorPointCurrentModel result = new SurveyorPointCurrentModel();

            #region Get Level Type.
            if (String.IsNullOrEmpty(lvType))
            {
                lvType = GetLevelTypeFromUserRole(accid);
            }
            #endregion

            #region Get History Point Of Month.
            // History excludes the current month. PageSize 9999 together with the default page 1
            // returns up to 9999 rows in a single page.
            APIHistoryPointOfMonthRequest request = new APIHistoryPointOfMonthRequest();
            request.AccId = accid;
            request.PageSize = 9999;
            request.LevelType = lvType;
            result.APIHistoryPointOfMonth = GetPointOfMonths(request).Result;
            #endregion

            Guid memberId = Guid.Parse(accid);
            int _month = 0;
            int _year = 0;
            PointOfMonth pointOfMonth;
            // Both month and year must be non-empty to be used; otherwise the current month is
            // taken. Non-numeric text throws FormatException.
            if (!String.IsNullOrEmpty(month) && !String.IsNullOrEmpty(year))
            {
                _month = Int32.Parse(month);
                _year = Int32.Parse(year);
            }
            else
            {
                DateTime nowDate = DateTime.Now;
                _month = nowDate.Month;
                _year = nowDate.Year;
            }
            // Loads the row for the requested or current month on the resolved track. When it is
            // null, TaskPoint and SurveyorPointTotalModel stay unset or empty.
            pointOfMonth = GetPointOfMonth(_month, _year, memberId, lvType);
            #region Get Task Point
            if (pointOfMonth != null)
            {
                // The month's linked task points are narrowed to the resolved track. This uses the
                // same inspection versus other split as GetTaskPointByMemberId.
                result.TaskPoint = pointOfMonth.TaskPoints;
                if (lvType == LevelTypeInspection)
                {
                    result.TaskPoint = result.TaskPoint.Where(t => t.TaskTypeID == LevelTypeInspection).ToList();
                }
                else
                {
                    result.TaskPoint = result.TaskPoint.Where(t => t.TaskTypeID != LevelTypeInspection).ToList();
                }
            }
            #endregion

            result.APILevelOfMembers = GetLevelOfMembers(lvType).Result.LevelOfMembers;

            result.SurveyorPointTotalModel = new SurveyorPointTotalModel();
            if (pointOfMonth != null)
            {
                double pointTotal = 0.00;
                double levelTotal = 0.00;
                double ratio = 0.00;
                int pointResult;
                // The inspection branch reads the INS columns and the INS level. The other branch
                // reads the claim columns and the claim level.
                if (lvType == LevelTypeInspection)
                {
                    pointTotal = Convert.ToDouble(pointOfMonth.PointTotalINS);
                    levelTotal = Convert.ToDouble(pointOfMonth.LevelOfMemberINS != null ? pointOfMonth.LevelOfMemberINS.MaxPoint : 0);
                    result.SurveyorPointTotalModel.BonusTotal = pointOfMonth.BonusTotalINS.CheckIntToString();
                    result.SurveyorPointTotalModel.GoodTask = pointOfMonth.GoodTaskINS.CheckIntToString();
                    result.SurveyorPointTotalModel.NormalTask = pointOfMonth.NormalTaskINS.CheckIntToString();
                    result.SurveyorPointTotalModel.BadTask = pointOfMonth.BadTaskINS.CheckIntToString();
                    result.SurveyorPointTotalModel.LvName = pointOfMonth.LevelOfMemberINS.LevelName;
                    result.SurveyorPointTotalModel.MaxPointLevel = pointOfMonth.LevelOfMemberINS.MaxPoint.CheckIntToString();
                    result.SurveyorPointTotalModel.TaskTotal = pointOfMonth.TaskTotalINS.CheckIntToString();
                    result.SurveyorPointTotalModel.BonusOfLv = pointOfMonth.LevelOfMemberINS.BonusOfLevel.CheckIntToString();
                }
                else
                {
                    pointTotal = Convert.ToDouble(pointOfMonth.PointTotal);
                    levelTotal = Convert.ToDouble(pointOfMonth.LevelOfMember != null ? pointOfMonth.LevelOfMember.MaxPoint : 0);
                    // The claim bonus is cast to int, which truncates toward zero, so 12.9 becomes
                    // 12. BonusTotal must have a value here.
                    int bounusTotal = (int)pointOfMonth.BonusTotal.Value;
                    result.SurveyorPointTotalModel.BonusTotal = bounusTotal.CheckIntToString();
                    result.SurveyorPointTotalModel.GoodTask = pointOfMonth.GoodTask.CheckIntToString();
                    result.SurveyorPointTotalModel.NormalTask = pointOfMonth.NormalTask.CheckIntToString();
                    result.SurveyorPointTotalModel.BadTask = pointOfMonth.BadTask.CheckIntToString();
                    result.SurveyorPointTotalModel.LvName = pointOfMonth.LevelOfMember.LevelName;
                    result.SurveyorPointTotalModel.MaxPointLevel = pointOfMonth.LevelOfMember.MaxPoint.CheckIntToString();
                    result.SurveyorPointTotalModel.TaskTotal = pointOfMonth.TaskTotal.CheckIntToString();
                    result.SurveyorPointTotalModel.BonusOfLv = pointOfMonth.LevelOfMember.BonusOfLevel.CheckIntToString();
                }
                // Percent is points as a share of the level's maximum: 450 points against a
                // maximum of 600 gives 75. Negative results are clamped to 0.
                ratio = (pointTotal / levelTotal) * 100;
                ratio = ratio < 0 ? 0.00 : ratio;
                // The point total shown is truncated to a whole number.
                pointResult = (int)pointTotal;

                result.SurveyorPointTotalModel.Month = pointOfMonth.PointMonth.CheckStringNulltoString("");
                result.SurveyorPointTotalModel.Year = pointOfMonth.PointYear.CheckStringNulltoString("");
                result.SurveyorPointTotalModel.Percent = ratio.CheckStringNulltoString("");
                result.SurveyorPointTotalModel.PointTotal = pointResult.CheckIntToString();
                // Formats the row's creation date as full month name and year, passing the
                // arguments "MMMM yyyy" and "TH".
                result.SurveyorPointTotalModel.CreateDate = pointOfMonth.CreateDate.ConvertDateTimeToString("MMMM yyyy","TH");
            }

            return result;
        }

        /// <summary>
        /// Returns the inspection code only when the account exists and has the inspection role. A
        /// missing account or any other role gives the claim code.
        /// </summary>
        public string GetLevelTypeFromUserRole(string accId)
        {
            string lvType = "";
            MideFen.Business.Master.AccountProfileLogic accountBal = new MideFen.Business.Master.AccountProfileLogic();
            MideFen.DataAccess.Entity.AccountProfile account = accountBal.getAccountProfileById(accId);
            if (account != null && account.role_id == (int)StatusRole.INSPECTION)
            {
                lvType = LevelTypeInspection;
            }
            else
            {
                lvType = LevelTypeClaim;
            }

            return lvType;
        }

        public List<PointOfMonth> GetSurveyorPointReport(Authentication auth, SurveyorPointReportModel model)
        {
            // Report rows are ordered newest first by CreateDate.
            SortingCriteria sortCriteria = new SortingCriteria() { new SortBy() { Name = "CreateDate", Direction = SortDirection.Descending } };

            Repository<PointOfMonth> repository = new Repository<PointOfMonth>(_context);
            var query = repository.GetQuery();

            // Both dates must match the day/month/year pattern exactly, or ParseExact throws
            // FormatException.
            DateTime sDate = DateTime.ParseExact(model.StartDate, "dd/MM/yyyy", System.Globalization.CultureInfo.CurrentCulture);
            DateTime eDate = DateTime.ParseExact(model.EndDate + " 23:59", "dd/MM/yyyy HH:mm", System.Globalization.CultureInfo.CurrentCulture);

            // Year and month are filtered as one month period; the day parts of both dates and the
            // time on eDate play no part in the filter.
            int sPeriod = sDate.Year * 12 + sDate.Month, ePeriod = eDate.Year * 12 + eDate.Month;
            // Rows are compared as year times 12 plus month. A start in month 11 of year N gives
            // N*12+11, and an end in month 2 of year N+1 gives N*12+14, so every month from the
            // start through the end passes, across the year boundary.
            query = query.Where(t => t.PointYear * 12 + t.PointMonth >= sPeriod && t.PointYear * 12 + t.PointMonth <= ePeriod);

            // No member or level filter applies, so every member's rows in the range are returned
            // on both tracks.
            query = query.OrderBy(sortCriteria);

            return query.ToList();
        }

    }
}
