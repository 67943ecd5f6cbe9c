using System;
using System.Linq;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;

namespace MideFen.Tests
{
    public static partial class Seed
    {
        /// <summary>Provinces, amphurs and districts (master data no logic class saves), once per database.</summary>
        public static void Regions()
        {
            using (var context = new MyContext())
            {
                if (new Repository<Province>(context).GetQuery().Any()) return;
                new Repository<Province>(context).Add(new Province { provinceCode = "10", provinceName = "Bangkok", geoID = 1, isActive = true, sort = 1, isCarRegis = true, createDate = new DateTime(2020, 1, 1) });
                new Repository<Province>(context).Add(new Province { provinceCode = "50", provinceName = "Chiang Mai", geoID = 1, isActive = true, createDate = new DateTime(2020, 1, 1), updateDate = new DateTime(2021, 6, 1) });
                new Repository<Province>(context).Add(new Province { provinceCode = "99", provinceName = "Closed", isActive = false, createDate = new DateTime(2020, 1, 1) });
                new Repository<Aumphur>(context).Add(new Aumphur { aumphurCode = "1001", aumphurName = " Phra Nakhon ", provinceCode = "10", isActive = true, sort = 2 });
                new Repository<Aumphur>(context).Add(new Aumphur { aumphurCode = "1002", aumphurName = "Dusit", provinceCode = "10", isActive = true, sort = 1 });
                new Repository<Aumphur>(context).Add(new Aumphur { aumphurCode = "1003", aumphurName = "Old", provinceCode = "10", isActive = false });
                new Repository<District>(context).Add(new District { districtCode = "100101", districtName = "Wang Burapha ", ampurID = "1001", isActive = true });
                new Repository<District>(context).Add(new District { districtCode = "100102", districtName = "Old", ampurID = "1001", isActive = false });
                context.SaveChanges();
            }
        }
    }
}
