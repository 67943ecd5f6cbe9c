/*
 * Reads active picture types through a repository over a database context that is either created
 * per instance or supplied by the caller. One query returns a single type by id or all top-level
 * types, optionally narrowed by task type. The other returns the active children of a given parent
 * or, by default, every active type. Both build an IQueryable step by step and run it once with
 * ToList.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using log4net;
using System.Collections.Generic;
using System.Linq;

namespace MideFen.Business.Master
{
    public class PictureTypeLogic
    {
        private MyContext _context = null;
        public PictureTypeLogic()
        {
            _context = new MyContext();
        }
        public PictureTypeLogic(MyContext context)
        {
            _context = context;
        }

        private static readonly ILog logger = LogManager.GetLogger(typeof(PictureTypeLogic));

        public const string TaskCommentSchedulePlanning = "4";
        public List<PictureType> getPictureTypeList(string PictureTypeId, string taskTypeId)
        {
            Repository<PictureType> repo = new Repository<PictureType>(_context);
            IQueryable<PictureType> query = repo.GetQuery().Where(t => t.isActive == true);
            if (!string.IsNullOrEmpty(PictureTypeId))
            {
                query = query.Where(t => t.pictureTypeId == PictureTypeId);
            }
            else
            {
                // Without an id, only root types (those with no parent) are returned.
                query = query.Where(t => t.parentPictureTypeId == null);
            }

            if (!string.IsNullOrEmpty(taskTypeId))
            {
                // Task types DRY, FRS and CC share the picture types stored under CLM, so a call
                // with taskTypeId FRS returns the same rows as one with CLM; a null or empty
                // taskTypeId adds no task filter at all.
                if (taskTypeId == "DRY" || taskTypeId == "FRS" || taskTypeId == "CC")
                {
                    query = query.Where(t => t.taskTypeId == "CLM");
                }
                else
                {
                    query = query.Where(t => t.taskTypeId == taskTypeId);
                }
            }
            
            return query.ToList();
        }

        public List<PictureType> getPictureTypeListByParent(string parentPictureTypeId="")
        {
            Repository<PictureType> repo = new Repository<PictureType>(_context);
            IQueryable<PictureType> query = repo.GetQuery().Where(t => t.isActive == true && parentPictureTypeId != null);

            // With the default empty string no parent filter is added, so every active type comes
            // back.
            if (parentPictureTypeId != "")
            {
                query = query.Where(t => t.parentPictureTypeId == parentPictureTypeId);
            }
            
            return query.ToList();
        }
    }
}
