/*
 * Loads the SpecialDay rows that belong to one configuration ID, using either a MyContext it
 * creates itself or one supplied by the caller.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.Linq;
using MideFen.Library;
using MideFen.Business;
using log4net;

namespace MideFen.Business.Master
{
    public class SpecialDayLogic
    {
        public const string TaskCommentSchedulePlanning = "4";
        private static readonly ILog logger = LogManager.GetLogger(typeof(TaskCommentLogic));

        private MyContext _context = null;

        public SpecialDayLogic()
        {
            _context = new MyContext();
        }

        public SpecialDayLogic(MyContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Returns every SpecialDay whose ConfigID matches, with no ordering applied; an ID with no
        /// matches yields an empty list.
        /// </summary>
        public List<SpecialDay> GetSpecialDayByConfigId(int configId)
        {
            Repository<SpecialDay> rep = new Repository<SpecialDay>(_context);
            var obj = rep.GetQuery().Where(t => t.ConfigID == configId);
            return obj.ToList();
        }
    }
}
