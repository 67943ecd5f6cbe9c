/*
 * Serves title names for syncing from the application's in-memory master cache, not from the
 * database. A null lastSyncedDateTime returns the full active list, and a given time returns only
 * the entries changed after it.
 */
using MideFen.Business.Utility;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MideFen.Business.Master
{
    public class TitleNameLogic
    {
        private MyContext _context = null;
        public TitleNameLogic()
        {
            _context = new MyContext();
        }

        public TitleNameLogic(MyContext context)
        {
            _context = context;
        }

        public List<SyncTitleName> GetTitleNames(DateTime? lastSyncedDateTime)
        {
            var cacheMaster = ApplicationCache.GetMaster<TitleName>();

            if (lastSyncedDateTime == null)
            {
                // Ordered by sort descending, so sort 3 comes before sort 1, then by title name
                // with a case-sensitive Thai culture comparer.
                return cacheMaster.Where(t => t.isActive == true).OrderByDescending(o => o.sort).ThenBy(o => o.titleName, StringComparer.Create(new System.Globalization.CultureInfo("th-TH"), false)).Select(t => new SyncTitleName
                                    {
                                        TitleCode = t.titleCode,
                                        TitleName = t.titleName,
                                        Sort = t.sort,
                                        isActive = t.isActive
                                    }).ToList();
            }
            else
            {
                // An entry counts as changed when its updateDate is strictly later than the given
                // time, or its createDate if it was never updated. Inactive entries are included
                // and carry their isActive flag, unlike the full list.
                return cacheMaster.Where(x => (x.updateDate ?? x.createDate) > lastSyncedDateTime.Value).OrderByDescending(o => o.sort).ThenBy(o => o.titleName, StringComparer.Create(new System.Globalization.CultureInfo("th-TH"), false) ).Select(t => new SyncTitleName
                                        {
                                            TitleCode = t.titleCode,
                                            TitleName = t.titleName,
                                            Sort = t.sort,
                                            isActive = t.isActive
                                        }).ToList();
            }


        }
    }
}
