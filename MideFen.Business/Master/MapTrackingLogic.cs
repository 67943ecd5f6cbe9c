/*
 * Builds the table data for the surveyor online-tracking view. GetSurveyorOnlineTrackingList takes
 * the caller's department filter and com_id and runs Proc_GetSurveyorOnlineTrackingList on the
 * context. It then does search, ordering and paging in memory over the loaded rows. Each remaining
 * row is reshaped into display strings, and online and offline counts are added to the result. Any
 * exception is logged, and an empty result object is returned instead of the exception being
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using log4net;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Library;
using MideFen.Library.Datatables;

namespace MideFen.Business.Master
{
    public class MapTrackingLogic
    {
        /// <summary>
        /// Context used by every query; the parameterless constructor creates its own, while the
        /// other constructor shares the caller's.
        /// </summary>
        MyContext _context = null;
        private static readonly ILog logger = LogManager.GetLogger(typeof(ReportLogic));

        public MapTrackingLogic()
        {
            this._context = new MyContext();
        }

        public MapTrackingLogic(MyContext context)
        {
            this._context = context;
        }


        #region Surveyor Online Tracking
        public DTResultSurveyorOnlineTracking<MapTrackingResultModel> GetSurveyorOnlineTrackingList(DTParameters param, Authentication auth)
        {
            DTResultSurveyorOnlineTracking<MapTrackingResultModel> dtResult =
                new DTResultSurveyorOnlineTracking<MapTrackingResultModel>();

            List<MapTrackingModel> DataList = new List<MapTrackingModel>();

            try
            {
                MapTrackingSearchModel criModel = new MapTrackingSearchModel();

                string strSearchDepId = param.GetSearchValueByColumnName("DepId");
                // A department value of "0" or empty means all departments, so DepId is left
                // unset; the com_id from auth is applied in every case.
                if (strSearchDepId != "0" && strSearchDepId != "")
                {
                    criModel.DepId = strSearchDepId;
                }
                criModel.ComId = auth.com_id;

                DbRawSqlQuery<MapTrackingModel> Query = _context.Proc_GetSurveyorOnlineTrackingList(criModel);
                // The whole procedure result is materialized here, so the text search, ordering
                // and paging below run in memory rather than in the database.
                DataList = Query.ToList();

                var data = DataList.AsQueryable();

                var whereClause = ExpressionBuilder.True<MapTrackingModel>();
                // A row passes the search if at least one of the OR-ed fields matches, and that OR
                // group is AND-ed onto the base clause, which starts as true.
                if (!string.IsNullOrEmpty(param.Search.Value))
                {
                    var searchClause = ExpressionBuilder.False<MapTrackingModel>();
                    searchClause = searchClause.Or(p => param.Search.Value == null);
                    // Name, phone and department are matched case-insensitively as substrings; a
                    // null in any of these fields is treated as empty.
                    searchClause = searchClause.Or(p => (p.SurveyName ?? "").ToLower().Contains(param.Search.Value.ToString().ToLower()));
                    searchClause = searchClause.Or(p => (p.Tel ?? "").ToLower().Contains(param.Search.Value.ToString().ToLower()));
                    searchClause = searchClause.Or(p => (p.DepName ?? "").ToLower().Contains(param.Search.Value.ToString().ToLower()));

                    whereClause = whereClause.And(searchClause);
                }

                ResultSet<MapTrackingModel> Result = new ResultSet<MapTrackingModel>();

                // The rows returned by GetResultFuncOrderBy are mapped to display strings; a null
                // or empty HourPerDay becomes "0.00", and FirstTimeReceived is formatted with the
                // "HH:mm" pattern.
                var List = Result
                    .GetResultFuncOrderBy(param, data, whereClause).Select((t, i) => new MapTrackingResultModel
                    {
                        SurveyName = t.SurveyName,
                        AccId = t.AccId.ToString(),
                        IsAvailable = t.IsAvailable,
                        CountTask = t.CountTask.ToString(),
                        DepId = t.DepId,
                        DepName = t.DepName,
                        FirstTimeReceived =DateExtension.ConvertTimeToString(t.FirstTimeReceived,"HH:mm"),
                        HourPerDay = !string.IsNullOrEmpty(t.HourPerDay) ? t.HourPerDay : "0.00",
                        Latitude = t.Latitude,
                        Longitude = t.Longitude,
                        Tel = t.Tel
                    }).ToList();

                int recordsTotal = Result.rowCount;

                // Online is counted over all filtered rows, not only this page, and offline is
                // worked out from rowCount.
                int online = data.Where(whereClause).Count(t => t.IsAvailable == true);

                // For example, a rowCount of 10 with 4 available rows gives 6 offline.
                int offline = recordsTotal - online;

                dtResult = new DTResultSurveyorOnlineTracking<MapTrackingResultModel>
                {
                    draw = param.Draw,
                    data = List,
                    recordsFiltered = recordsTotal,
                    online = online,
                    offline = offline,
                    recordsTotal = recordsTotal,
                };
            }
            catch (Exception ex)
            {
                logger.Error(string.Format("Method = {0}", "GetSurveyorOnlineTrackingList"), ex);

            }
            // On failure this is still the empty object made at the start, so callers get no data
            // rather than an exception.
            return dtResult;
        }
        #endregion
    }
}
