/*
 * Reads insurer rate rows and rate groups through repositories over one shared MyContext, and
 * turns rate rows into autocomplete entries. The autocomplete path runs from
 * GetAutoCompleteInsurerRatesIsActiveByInsurerRateGroupId through the filtered rate query to
 * GetStringAutoCompleteInsurerRate, which builds the display text from a rate's Province and
 * Amphur. Every method here only reads, and nothing is saved.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Library;
using log4net;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace MideFen.Business.Master
{
    public class InsurerRateLogic
    {
        /// <summary>
        /// Every query method wraps this context in a new Repository instead of keeping its own.
        /// </summary>
        private MyContext _context = null;
        /// <summary>
        /// Creates a private context, for use when no caller supplies one.
        /// </summary>
        public InsurerRateLogic()
        {
            _context = new MyContext();
        }

        /// <summary>
        /// Reuses the caller's context, so entities read here are tracked by the same context as
        /// the caller's other work.
        /// </summary>
        public InsurerRateLogic(MyContext context)
        {
            _context = context;
        }

        public InsurerRate GetInsurerRateById(int Id)
        {
            Repository<InsurerRate> repository = new Repository<InsurerRate>(_context);
            return repository.GetQuery().Where(t => t.InsurerRateId == Id).SingleOrDefault();
        }

        public InsurerRate GetInsurerRateByRateGroupIdProvinceCodeAndAmphurCode(int insurerRateGroupId, string provinceCode, string amphurCode)
        {
            Repository<InsurerRate> repository = new Repository<InsurerRate>(_context);
            // SingleOrDefault returns null when no row matches and throws when more than one row
            // has this group, province and amphur, so each combination is expected to be unique.
            return repository.GetQuery().Where(t => t.InsurerRateGroupId == insurerRateGroupId && t.ProvinceCode == provinceCode && t.AmphurCode == amphurCode).SingleOrDefault();
        }

        public List<InsurerRate> GetInsurerRatesIsActiveByInsurerRateGroupId(int insurerRateGroupId, string queryText)
        {
            Repository<InsurerRate> repository = new Repository<InsurerRate>(_context);
            var result = repository.GetQuery().Where(t => t.InsurerRateGroupId == insurerRateGroupId && t.IsActive == true);
            // A row passes if either its province name or its amphur name contains the text. A
            // null Province or Amphur only rules out its own side of the test.
            result = result.Where(t => (t.Province != null && t.Province.provinceName.Contains(queryText)) || (t.Amphur != null && t.Amphur.aumphurName.Contains(queryText)));
            // At most 30 rows are returned for autocomplete, ordered by province name.
            result = result.OrderBy(u => u.Province.provinceName).Take(30);
            return result.ToList();
        }

        public List<AutoCompleteInsurerRate> GetAutoCompleteInsurerRatesIsActiveByInsurerRateGroupId(int insurerRateGroupId, string query)
        {
            List<AutoCompleteInsurerRate> lstAutoComplete = new List<AutoCompleteInsurerRate>();
            List<InsurerRate> lstInsurerRate = this.GetInsurerRatesIsActiveByInsurerRateGroupId(insurerRateGroupId, query);
            if (lstInsurerRate != null)
            {
                foreach (var item in lstInsurerRate)
                {
                    // data carries the rate id as text. price is "0" when InsurerRatePrice is
                    // null, and otherwise the value's own ToString.
                    lstAutoComplete.Add(new AutoCompleteInsurerRate() { data = item.InsurerRateId.ToString(), value = GetStringAutoCompleteInsurerRate(item.Province, item.Amphur), price = item.InsurerRatePrice == null ? "0" : item.InsurerRatePrice.ToString() });
                }
            }
            return lstAutoComplete;
        }

        /// <summary>
        /// Joins the trimmed names with one space, so province " A" and amphur "B " give "A B". An
        /// amphur alone gives " B" with a leading space, and two nulls give an empty string.
        /// </summary>
        public string GetStringAutoCompleteInsurerRate(Province province, Aumphur amphur)
        {
            string result = "";

            if (province != null)
            {
                result += province.provinceName.Trim();
            }

            if (amphur != null)
            {
                result = result + " " + amphur.aumphurName.Trim();
            }
            return result;
        }

        /// <summary>
        /// The id is looked up as an InsurerRate id. A missing row yields an empty string rather
        /// than null.
        /// </summary>
        public string GetStringAutoCompleteInsurerRateByServiceRateId(int serviceRateId)
        {
            InsurerRate serviceRate = this.GetInsurerRateById(serviceRateId);
            if (serviceRate == null)
            {
                return "";
            }

            return this.GetStringAutoCompleteInsurerRate(serviceRate.Province, serviceRate.Amphur);
        }

        public List<InsurerRateGroup> GetInsurerRateGroup()
        {
            Repository<InsurerRateGroup> repository = new Repository<InsurerRateGroup>(_context);
            // Returns every group, active or not, unlike the lookup below.
            return repository.GetQuery().ToList();
        }

        public InsurerRateGroup GetInsurerRateGroupByIdAndIsActive(int insurerRateGroupId)
        {
            Repository<InsurerRateGroup> repository = new Repository<InsurerRateGroup>(_context);
            // A group that exists but is inactive gives null, the same as a missing id.
            var result = repository.GetQuery().Where(t => t.InsurerRateGroupId == insurerRateGroupId && t.IsActive == true);
            return result.SingleOrDefault();
        }
        private static readonly ILog logger = LogManager.GetLogger(typeof(InsurerRateLogic));
    }
}
