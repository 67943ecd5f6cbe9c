/*
 * Reads picture-part master rows and per-task pictures through Repository objects that all share
 * one MyContext, and shapes them into sync and download DTO lists. The sync methods take an
 * optional last-sync time: without one they return a full snapshot, and with one they return only
 * rows whose updateDate, or createDate when updateDate is null, is later than that time. The
 * download-list methods load all picture types and one task's pictures into memory. They join the
 * two on the picture type id and keep rows of fixed type codes. They then remove duplicates and
 * trim the strings before returning.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Library;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MideFen.Business.Master
{
    /// <summary>
    /// Every method builds its own Repository over the shared _context, so any number of calls can
    /// run in sequence on one instance without extra setup.
    /// </summary>
    public class PicturePartLogic
    {
        /// <summary>
        /// Compared by exact equality against PicturePart.PicturePartGroup to select accessory rows
        /// in GetAccessoryParts.
        /// </summary>
        private string AccessoryGroupName = "accessory";
        /// <summary>
        /// Compared by exact equality against PicturePart.PicturePartGroup to select damage rows in
        /// GetDamageParts.
        /// </summary>
        private string DamageGroupName = "damage";
        MyContext _context = null;

        /// <summary>
        /// Creates and owns a new MyContext for this instance.
        /// </summary>
        public PicturePartLogic()
        {
            _context = new MyContext();
        }

        /// <summary>
        /// Uses the caller's context, so these queries see the same context state as the caller's
        /// other work on it.
        /// </summary>
        public PicturePartLogic(MyContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Returns damage-group parts, optionally limited to one CarTypePart value; an empty or
        /// null carTypeParts adds no car-type condition. With no last-sync time it returns only
        /// active parts, ordered by Sort descending and then by name. With a time it returns
        /// changed parts whether active or not, so a part that was switched off reaches the caller
        /// with isActive false.
        /// </summary>
        public List<SyncDamagePart> GetDamageParts(DateTime? lastSyncedDateTime, string carTypeParts = "")
        {
            var repo = new Repository<PicturePart>(_context);
            // The predicate starts from ExpressionBuilder.True and gains the CarTypePart equality
            // condition only below, so it is applied in both branches.
            var predicate = ExpressionBuilder.True<PicturePart>();

            if(!string.IsNullOrEmpty(carTypeParts))
            {
                predicate = predicate.And(p => (p.CarTypePart == carTypeParts));
            }

            if (!lastSyncedDateTime.HasValue) //fist time sync
            {
                // Full snapshot: active damage parts only, with Sort 9 listed before Sort 1, and
                // parts with the same Sort listed by name A to Z.
                return repo.GetQuery()
                    .Where(t => t.IsActive == true && t.PicturePartGroup == DamageGroupName)
                    .Where(predicate)
                    .Select(t => new SyncDamagePart()
                    {
                        PicturePartId = t.PicturePartId,
                        PicturePartName = t.PicturePartName,
                        Sort = t.Sort,
                        isActive = t.IsActive,
                        CarTypePart = t.CarTypePart
                    })
                    .OrderByDescending(s => s.Sort)
                    .ThenBy(s => s.PicturePartName)
                    .ToList();

            }
            else // data update
            {
                // Delta: a row with lastSynced 10:00, updateDate null and createDate 10:05 is
                // included. A row updated at 09:00 is excluded. Results come oldest change first,
                // and IsActive is not filtered.
                return repo.GetQuery()
                    .Where(x => (x.updateDate ?? x.createDate) > lastSyncedDateTime.Value && x.PicturePartGroup == DamageGroupName)
                    .Where(predicate)
                    .OrderBy(x => (x.updateDate ?? x.createDate))
                    .Select(t => new SyncDamagePart()
                    {
                        PicturePartId = t.PicturePartId,
                        PicturePartName = t.PicturePartName,
                        Sort = t.Sort,
                        isActive = t.IsActive,
                        CarTypePart = t.CarTypePart
                    })
                    .ToList();
            }


        }

        /// <summary>
        /// Returns distinct CarTypePart values wrapped in SyncDamagePart objects where only
        /// CarTypePart is filled and every other field is left at its default. Null car types are
        /// skipped by both branches, and the result is ordered by car type descending.
        /// </summary>
        public List<SyncDamagePart> GetCarTypeParts(DateTime? lastSyncedDateTime)
        {
            var repo = new Repository<PicturePart>(_context);

            if (!lastSyncedDateTime.HasValue) //fist time sync
            {
                // Full snapshot: groups every non-null CarTypePart across all groups, with no
                // IsActive condition, so each value appears once even if many parts share it.
                return repo.GetQuery()
                    .Where(x => x.CarTypePart != null)
                    .GroupBy(p => p.CarTypePart)
                    .Select(t => new SyncDamagePart()
                    {
                        CarTypePart = t.Key
                    })
                    .OrderByDescending(p => p.CarTypePart)
                    .ToList();
            }
            else // data update
            {
                // Delta: only active parts changed after the given time count. A car type whose
                // parts are all inactive or unchanged since then is absent from the result. The
                // final OrderByDescending sets the order of the returned list.
                return repo.GetQuery()
                    .Where(x => (x.updateDate ?? x.createDate) > lastSyncedDateTime.Value && x.IsActive == true && x.CarTypePart != null)
                    .GroupBy(p => p.CarTypePart)
                    .OrderByDescending(x => x.Key)
                    .Select(t => new SyncDamagePart()
                    {
                        CarTypePart = t.Key
                    })
                    .OrderByDescending(p => p.CarTypePart)
                    .ToList();
            }
        }

        /// <summary>
        /// Mirrors GetDamageParts for the accessory group, without a car-type filter.
        /// </summary>
        public List<SyncAccessoryPart> GetAccessoryParts(DateTime? lastSyncedDateTime)
        {
            var repo = new Repository<PicturePart>(_context);
            if (!lastSyncedDateTime.HasValue) //fist time sync
            {
                // Full snapshot of active accessory parts. No ordering is applied, so the list
                // comes in whatever order the query returns.
                return repo.GetQuery()
                    .Where(t => t.IsActive == true && t.PicturePartGroup == AccessoryGroupName)
                    .Select(t => new SyncAccessoryPart()
                    {
                        PicturePartId = t.PicturePartId,
                        PicturePartName = t.PicturePartName,
                        Sort = t.Sort,
                        isActive = t.IsActive,
                        CarTypePart = t.CarTypePart
                    })
                    .ToList();

            }
            else // data update
            {
                // Delta: accessory parts changed after the given time, active or not, ordered by
                // their updateDate or createDate ascending.
                return repo.GetQuery()
                    .Where(x => (x.updateDate ?? x.createDate) > lastSyncedDateTime.Value && x.PicturePartGroup == AccessoryGroupName)
                    .OrderBy(x => (x.updateDate ?? x.createDate))
                    .Select(t => new SyncAccessoryPart()
                    {
                        PicturePartId = t.PicturePartId,
                        PicturePartName = t.PicturePartName,
                        Sort = t.Sort,
                        isActive = t.IsActive,
                        CarTypePart = t.CarTypePart
                    })
                    .ToList();
            }

        }

        /// <summary>
        /// Matches the name case-insensitively by lowering both sides, for example "Bumper" matches
        /// "BUMPER". Returns the first match, or null when none exists.
        /// </summary>
        public PicturePart GetPicturePartByName(string picturePartName)
        {
            var repo = new Repository<PicturePart>(_context);
            return repo.GetQuery().Where(t => (t.PicturePartName.ToLower() == picturePartName.ToLower())).FirstOrDefault();
        }
        #region DownloadPictureList

        /// <summary>
        /// Returns approved pictures of type PT04 for one task. Like its sibling methods below, it
        /// pulls all picture types and the task's pictures into memory first, then joins and
        /// filters there. A picture whose PictureTypeId has no matching picture type row is dropped
        /// by the inner join.
        /// </summary>
        public List<DownloadPictureList> GetPictureListTypeST(string taskId)
        {
            string pictureTypeST04 = "PT04";
            var repoPt = new Repository<PictureType>(_context);

            var ptq = repoPt.GetQuery();

            var pictureTypes = ptq.Select(pt => new { pt.pictureTypeId, pt.pictureType }).ToList();
            var repoTp = new Repository<TaskPicture>(_context);
            // isActive != false keeps both true and null, so pictures with no active flag set are
            // treated as active.
            var taskPictures = repoTp.GetQuery().Where(tp => tp.TaskId == taskId && tp.isActive != false).Select(tp => new { tp.TaskId, tp.PictureTypeId, tp.PictureName, tp.PictureType, tp.PictureApprove, tp.PicturePath }).ToList();

            // The join keeps only task pictures whose type id exists in PictureType. Because the
            // join key is equality, the pt.pictureTypeId taken below equals the picture's own type
            // id.
            var imgPathList = from i in taskPictures.Join(pictureTypes, tp => tp.PictureTypeId, pt => pt.pictureTypeId, (tp, pt) => new { tp, pt }).Where(i => i.tp.PictureTypeId == pictureTypeST04 && i.tp.PictureApprove == true)
                                            select new
                                            {
                                                PicturePath = i.tp.PicturePath,
                                                PictureName = i.tp.PictureName,
                                                PictureTypeId = i.pt.pictureTypeId
                                            };
            // Distinct compares the anonymous objects by all three properties, so two task
            // pictures with the same path, name and type collapse into one entry.
            var result = imgPathList.ToList().Distinct();
            var PictureList = new List<DownloadPictureList>();
            // When nothing matches, the loop is skipped and an empty list, never null, is
            // returned.
            if (result.ToList().Count > 0)
            {
                foreach (var i in result.ToList())
                {
                    // Trim is applied to each field, so a null path, name or type id here would
                    // throw rather than be skipped.
                    PictureList.Add(new DownloadPictureList
                    {
                        PicturePath = i.PicturePath.Trim(),
                        PictureName = i.PictureName.Trim(),
                        PictureTypeId = i.PictureTypeId.Trim()
                    });
                }
            }

            return PictureList;
        }

        /// <summary>
        /// Same steps as GetPictureListTypeST, but keeps approved pictures whose type is either
        /// PT01 or PT06.
        /// </summary>
        public List<DownloadPictureList> GetPictureListTypeOT(string taskId)
        {
            string pictureTypeOT01 = "PT01";
            string pictureTypeOT06 = "PT06";
            var repoPt = new Repository<PictureType>(_context);
            var ptq = repoPt.GetQuery();

            var pictureTypes = ptq.Select(pt => new { pt.pictureTypeId, pt.pictureType }).ToList();
            var repoTp = new Repository<TaskPicture>(_context);
            var taskPictures = repoTp.GetQuery().Where(tp => tp.TaskId == taskId && tp.isActive != false).Select(tp => new { tp.TaskId, tp.PictureTypeId, tp.PictureName, tp.PictureType, tp.PictureApprove, tp.PicturePath }).ToList();

            // A picture passes if its type id is PT01 or PT06 and PictureApprove is true. A null
            // approval flag does not pass.
            var imgPathList = from i in taskPictures.Join(pictureTypes, tp => tp.PictureTypeId, pt => pt.pictureTypeId, (tp, pt) => new { tp, pt }).Where(i => (i.tp.PictureTypeId == pictureTypeOT01 || i.tp.PictureTypeId == pictureTypeOT06) && i.tp.PictureApprove == true)
                                            select new
                                            {
                                                PicturePath = i.tp.PicturePath,
                                                PictureName = i.tp.PictureName,
                                                PictureTypeId = i.pt.pictureTypeId
                                            };
            // Duplicates with equal path, name and type id are removed before trimming.
            var result = imgPathList.ToList().Distinct();
            var PictureList = new List<DownloadPictureList>();
            if (result.ToList().Count > 0)
            {
                foreach (var i in result.ToList())
                {
                    PictureList.Add(new DownloadPictureList
                    {
                        PicturePath = i.PicturePath.Trim(),
                        PictureName = i.PictureName.Trim(),
                        PictureTypeId = i.PictureTypeId.Trim()
                    });
                }
            }

            return PictureList;
        }

        /// <summary>
        /// Same steps as GetPictureListTypeST, keeping only approved pictures of type PT06; these
        /// are a subset of what GetPictureListTypeOT returns.
        /// </summary>
        public List<DownloadPictureList> GetPictureListTypePT06(string taskId)
        {
            string pictureTypeOT06 = "PT06";
            var repoPt = new Repository<PictureType>(_context);
            var ptq = repoPt.GetQuery();

            var pictureTypes = ptq.Select(pt => new { pt.pictureTypeId, pt.pictureType }).ToList();
            var repoTp = new Repository<TaskPicture>(_context);
            var taskPictures = repoTp.GetQuery().Where(tp => tp.TaskId == taskId && tp.isActive != false).Select(tp => new { tp.TaskId, tp.PictureTypeId, tp.PictureName, tp.PictureType, tp.PictureApprove, tp.PicturePath }).ToList();

            // Only PT06 with PictureApprove equal to true passes.
            var imgPathList = from i in taskPictures.Join(pictureTypes, tp => tp.PictureTypeId, pt => pt.pictureTypeId, (tp, pt) => new { tp, pt }).Where(i => i.tp.PictureTypeId == pictureTypeOT06 && i.tp.PictureApprove == true)
                              select new
                              {
                                  PicturePath = i.tp.PicturePath,
                                  PictureName = i.tp.PictureName,
                                  PictureTypeId = i.pt.pictureTypeId
                              };
            var result = imgPathList.ToList().Distinct();
            var PictureList = new List<DownloadPictureList>();
            if (result.ToList().Count > 0)
            {
                foreach (var i in result.ToList())
                {
                    PictureList.Add(new DownloadPictureList
                    {
                        PicturePath = i.PicturePath.Trim(),
                        PictureName = i.PictureName.Trim(),
                        PictureTypeId = i.PictureTypeId.Trim()
                    });
                }
            }

            return PictureList;
        }
        /// <summary>
        /// Returns approved PT03 pictures for one task, each with the code of the picture part
        /// whose name equals the picture's name. Parts are loaded with the group and car-type
        /// exclusions below. A picture with no matching part still appears, with an empty
        /// PicturePartCode.
        /// </summary>
        public List<DownloadPictureList> GetPictureListTypeDM(string taskId)
        {
            var repoPp = new Repository<PicturePart>(_context);
            // Parts in group "ACCESSORY" or with car type "bike" are excluded before matching.
            // These string comparisons run in the query, so their case handling depends on the
            // database.
            var ppq = repoPp.GetQuery().Where(pp => (pp.PicturePartGroup != "ACCESSORY" && pp.CarTypePart != "bike"));
            var pictureParts = ppq.Select(pp => new { pp.PicturePartName, pp.PicturePartCode, pp.CarTypePart }).ToList();
            var repoPt = new Repository<PictureType>(_context);
            var ptq = repoPt.GetQuery();

            var pictureTypes = ptq.Select(pt => new { pt.pictureTypeId, pt.pictureType }).ToList();
            var repoTp = new Repository<TaskPicture>(_context);
            var taskPictures = repoTp.GetQuery().Where(tp => tp.TaskId == taskId && tp.isActive != false).Select(tp => new { tp.TaskId, tp.PictureTypeId, tp.PictureName, tp.PictureType, tp.PictureApprove, tp.PicturePath }).ToList();

            string pictureTyprDM = "PT03";

            // GroupJoin followed by SelectMany over DefaultIfEmpty forms a left join on
            // PictureName = PicturePartName. This is an in-memory, case-sensitive string match. If
            // two parts share a name, the picture yields one row per part code.
            var imgPathList = from i in taskPictures.Join(pictureTypes, tp => tp.PictureTypeId, pt => pt.pictureTypeId, (tp, pt) => new { tp, pt })
                                .GroupJoin(pictureParts, i => i.tp.PictureName, pp => pp.PicturePartName, (i, psp) => new { i, psp })
                                              .SelectMany(i => i.psp.DefaultIfEmpty(), (i, pp) => new { i, pp })
                                              .Where(i => (i.i.i.tp.PictureTypeId == pictureTyprDM && i.i.i.tp.PictureApprove == true))
                              select new
                              {
                                  // i.i.i is the joined picture and type pair, and i.pp is the
                                  // matched part or null when the left join found none.
                                  PicturePath = i.i.i.tp.PicturePath,
                                  PictureName = i.i.i.tp.PictureName,
                                  PictureTypeId = i.i.i.pt.pictureTypeId,
                                  PicturePartCode = i.pp == null ? "" : i.pp.PicturePartCode
                              };
            // Distinct now also compares PicturePartCode, so one picture matched to two different
            // part codes stays as two entries.
            var result = imgPathList.ToList().Distinct();
            var PictureList = new List<DownloadPictureList>();
            if (result.ToList().Count > 0)
            {
                foreach (var i in result.ToList())
                {
                    // The part code is trimmed only when it is not null, and becomes an empty
                    // string otherwise.
                    PictureList.Add(new DownloadPictureList
                    {
                        PicturePath = i.PicturePath.Trim(),
                        PictureName = i.PictureName.Trim(),
                        PictureTypeId = i.PictureTypeId.Trim(),
                        PicturePartCode = i.PicturePartCode != null ? i.PicturePartCode.Trim() : ""
                    });
                }
            }

            return PictureList;
        }

        /// <summary>
        /// Same steps as GetPictureListTypeST, keeping only approved pictures of type PT02, without
        /// any part-code lookup.
        /// </summary>
        public List<DownloadPictureList> GetPictureListTypeOtherDM(string taskId)
        {
            string pictureTyprDM02 = "PT02";
            var repoPt = new Repository<PictureType>(_context);
            var ptq = repoPt.GetQuery();

            var pictureTypes = ptq.Select(pt => new { pt.pictureTypeId, pt.pictureType }).ToList();
            var repoTp = new Repository<TaskPicture>(_context);
            var taskPictures = repoTp.GetQuery().Where(tp => tp.TaskId == taskId && tp.isActive != false).Select(tp => new { tp.TaskId, tp.PictureTypeId, tp.PictureName, tp.PictureType, tp.PictureApprove, tp.PicturePath }).ToList();
            // Only PT02 with PictureApprove equal to true passes.
            var imgPathList = from i in taskPictures.Join(pictureTypes, tp => tp.PictureTypeId, pt => pt.pictureTypeId, (tp, pt) => new { tp, pt }).Where(i => i.tp.PictureTypeId == pictureTyprDM02 && i.tp.PictureApprove == true)
                              select new
                              {
                                  PicturePath = i.tp.PicturePath,
                                  PictureName = i.tp.PictureName,
                                  PictureTypeId = i.pt.pictureTypeId
                              };
            var result = imgPathList.ToList().Distinct();
            var PictureList = new List<DownloadPictureList>();
            if (result.ToList().Count > 0)
            {
                foreach (var i in result.ToList())
                {
                    PictureList.Add(new DownloadPictureList
                    {
                        PicturePath = i.PicturePath.Trim(),
                        PictureName = i.PictureName.Trim(),
                        PictureTypeId = i.PictureTypeId.Trim()
                    });
                }
            }

            return PictureList;
        }
        /// <summary>
        /// Returns PT05 pictures for one task. Unlike the other download lists, it applies neither
        /// the active-flag condition nor the approval condition, so inactive and unapproved
        /// pictures of this type are included.
        /// </summary>
        public List<DownloadPictureList> GetPictureListTypeSignature(string taskId)
        {
            string pictureTyprDM05 = "PT05";
            var repoPt = new Repository<PictureType>(_context);
            var ptq = repoPt.GetQuery();

            var pictureTypes = ptq.Select(pt => new { pt.pictureTypeId, pt.pictureType }).ToList();
            var repoTp = new Repository<TaskPicture>(_context);
            // The TaskPicture query here filters on TaskId alone.
            var taskPictures = repoTp.GetQuery().Where(tp => tp.TaskId == taskId).Select(tp => new { tp.TaskId, tp.PictureTypeId, tp.PictureName, tp.PictureType, tp.PictureApprove, tp.PicturePath }).ToList();
            // The only condition after the type join is the PT05 type id.
            var imgPathList = from i in taskPictures.Join(pictureTypes, tp => tp.PictureTypeId, pt => pt.pictureTypeId, (tp, pt) => new { tp, pt }).Where(i => i.tp.PictureTypeId == pictureTyprDM05)
                              select new
                              {
                                  PicturePath = i.tp.PicturePath,
                                  PictureName = i.tp.PictureName,
                                  PictureTypeId = i.pt.pictureTypeId
                              };
            // Duplicates with equal path, name and type id are removed, then each field is trimmed
            // as in the other download lists.
            var result = imgPathList.ToList().Distinct();
            var PictureList = new List<DownloadPictureList>();
            if (result.ToList().Count > 0)
            {
                foreach (var i in result.ToList())
                {
                    PictureList.Add(new DownloadPictureList
                    {
                        PicturePath = i.PicturePath.Trim(),
                        PictureName = i.PictureName.Trim(),
                        PictureTypeId = i.PictureTypeId.Trim()
                    });
                }
            }

            return PictureList;
        }
        #endregion
    }
}
