/*
 * Database tests of rate master data: insurer rates by group for the auto-complete, service rates
 * saved per amphur or district and read back several ways, and the accounting special days and
 * service types. PriceConfig inserts an active price configuration and returns its generated id.
 * Service rates and special days point to that id.
 */
using System;
using System.Linq;
using MideFen.Business.Accounting;
using MideFen.Business.Master;
using MideFen.DataAccess;
using MideFen.DataAccess.AccountEntity;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using Xunit;

namespace MideFen.Tests
{
    [Trait("Category", "Database")]
    public class MasterDataRatesTests : IClassFixture<DatabaseFixture>
    {
        private static int PriceConfig(string name)
        {
            using (var context = new MyContext())
            {
                var config = new PriceRateConfig { ConfigName = name, PriceRate = 100, isActive = true };
                new Repository<PriceRateConfig>(context).Add(config);
                context.SaveChanges();
                // ConfigId is read after SaveChanges, once the database has assigned it.
                return config.ConfigId;
            }
        }

        [Fact]
        public void InsurerRatesOfAGroupForTheAutoComplete()
        {
            Seed.Regions();
            int groupId, rateId;
            using (var context = new MyContext())
            {
                var group = new InsurerRateGroup { InsurerRateGroupName = "Standard", IsActive = true };
                new Repository<InsurerRateGroup>(context).Add(group);
                new Repository<InsurerRateGroup>(context).Add(new InsurerRateGroup { InsurerRateGroupName = "Retired", IsActive = false });
                context.SaveChanges();
                // The group's id only exists after SaveChanges, so the rates are added in a second
                // save.
                groupId = group.InsurerRateGroupId;
                var rate = new InsurerRate { InsurerRateGroupId = groupId, ProvinceCode = "10", AmphurCode = "1001", InsurerRatePrice = 350, IsActive = true };
                new Repository<InsurerRate>(context).Add(rate);
                new Repository<InsurerRate>(context).Add(new InsurerRate { InsurerRateGroupId = groupId, ProvinceCode = "10", AmphurCode = "1002", IsActive = true });
                // An inactive rate in province 50 must never reach the auto-complete.
                new Repository<InsurerRate>(context).Add(new InsurerRate { InsurerRateGroupId = groupId, ProvinceCode = "50", IsActive = false });
                context.SaveChanges();
                rateId = rate.InsurerRateId;
            }

            // "Phra" matches only the active rate for amphur 1001. Its data is the rate id as
            // text, its value the province and amphur names, and its price the price as text.
            var items = new InsurerRateLogic().GetAutoCompleteInsurerRatesIsActiveByInsurerRateGroupId(groupId, "Phra");
            var item = Assert.Single(items);
            Assert.Equal(new[] { rateId.ToString(), "Bangkok Phra Nakhon", "350" }, new[] { item.data, item.value, item.price });
            // "Bangkok" matches both active rates of province 10. The rate with no price shows
            // "0".
            Assert.Equal(new[] { "350", "0" }, new InsurerRateLogic().GetAutoCompleteInsurerRatesIsActiveByInsurerRateGroupId(groupId, "Bangkok").Select(i => i.price).OrderByDescending(p => p));
            // The only province-50 rate is inactive, so "Chiang" finds nothing.
            Assert.Empty(new InsurerRateLogic().GetAutoCompleteInsurerRatesIsActiveByInsurerRateGroupId(groupId, "Chiang"));

            Assert.Equal(rateId, new InsurerRateLogic().GetInsurerRateByRateGroupIdProvinceCodeAndAmphurCode(groupId, "10", "1001").InsurerRateId);
            Assert.Equal("Bangkok Phra Nakhon", new InsurerRateLogic().GetStringAutoCompleteInsurerRateByServiceRateId(rateId));
            // An unknown rate id gives an empty string, not null.
            Assert.Equal("", new InsurerRateLogic().GetStringAutoCompleteInsurerRateByServiceRateId(-1));
            // Both the active and the retired group are counted.
            Assert.Equal(2, new InsurerRateLogic().GetInsurerRateGroup().Count);
            Assert.Equal("Standard", new InsurerRateLogic().GetInsurerRateGroupByIdAndIsActive(groupId).InsurerRateGroupName);
            // groupId + 1 is expected to be the retired group added right after, which the active
            // filter rejects.
            Assert.Null(new InsurerRateLogic().GetInsurerRateGroupByIdAndIsActive(groupId + 1));
        }

        [Fact]
        public void SaveServiceRatesOfAnAmphurAndADistrict()
        {
            Seed.Regions();
            var configId = PriceConfig("Metro");
            var admin = new Authentication { first_name = "Admin", last_name = "A" };

            var amphur = new ServiceRate { ProvinceCode = "10", AmphurCode = "1002", InsurerRate = 300, SurveyorRate = 200, ConfigId = configId, IsActive = true };
            var saved = new ServiceRateLogic().saveServiceRate(amphur, admin);
            Assert.True(saved.Result.Success, saved.Message);
            var district = new ServiceRate { ProvinceCode = "10", AmphurCode = "1001", DistrictCode = "100101", InsurerRate = 500, SurveyorRate = 400, ConfigId = configId, IsActive = true };
            Assert.True(new ServiceRateLogic().saveServiceRate(district, admin).Result.Success);

            // The same province and amphur with no district updates the existing row. A single row
            // is left, with the new rates and the admin's full name in updateBy.
            var edit = new ServiceRate { ProvinceCode = "10", AmphurCode = "1002", InsurerRate = 320, SurveyorRate = 210, ConfigId = configId };
            Assert.True(new ServiceRateLogic().saveServiceRate(edit, admin).Result.Success);
            var stored = Assert.Single(new ServiceRateLogic().GetServiceRate("10", "1002", "", true));
            Assert.Equal(new object[] { 320.0, 210.0, "Admin A" }, new object[] { stored.InsurerRate, stored.SurveyorRate, stored.updateBy });
            Assert.Equal(500, new ServiceRateLogic().GetServiceRate("10", "1001", "100101").Single().InsurerRate);

            Assert.Equal(amphur.ID, new ServiceRateLogic().GetServiceRateByServiceRateId(amphur.ID).ID);
            Assert.Equal(2, new ServiceRateLogic().GetServiceRatesByServiceRateId(amphur.ID).Count);
            Assert.Equal(configId, new ServiceRateLogic().GetServiceRateByProvinceCodeIsActive("10").ConfigId);
            // No active service rate exists in province 50, so the lookup gives null.
            Assert.Null(new ServiceRateLogic().GetServiceRateByProvinceCodeIsActive("50"));

            // An amphur-level rate with no district is added beside the district-level one, not written over it.
            Assert.True(new ServiceRateLogic().saveServiceRate(new ServiceRate { ProvinceCode = "10", AmphurCode = "1001", InsurerRate = 350, SurveyorRate = 250, ConfigId = configId }, admin).Result.Success);
            Assert.Equal(500, new ServiceRateLogic().GetServiceRate("10", "1001", "100101").Single().InsurerRate);
            // A null district with the true flag reads the amphur-level row, which stands beside
            // the district one.
            Assert.Equal(350, new ServiceRateLogic().GetServiceRate("10", "1001", null, true).Single().InsurerRate);

        }

        [Fact]
        public void SpecialDaysAndServiceTypesOfTheAccounting()
        {
            var configId = PriceConfig("Holidays");
            using (var context = new MyContext())
            {
                new Repository<SpecialDay>(context).Add(new SpecialDay { SpecialDayCode = "SUN", SpecialDayPrice = 50, SpecialDayType = "W", ConfigID = configId });
                // This day belongs to a different config id, so only SUN comes back for configId.
                new Repository<SpecialDay>(context).Add(new SpecialDay { SpecialDayCode = "NY", SpecialDayPrice = 80, ConfigID = configId + 1 });
                var types = new Repository<ServiceType>(context);
                types.Add(new ServiceType { ServiceTypeId = 1, ServiceTypeName = "Photo", IsActive = true, IsCalPercent = true, Sort = 2, CreateDate = new DateTime(2020, 1, 1) });
                types.Add(new ServiceType { ServiceTypeId = 2, ServiceTypeName = "Car", IsActive = true, Sort = 1, CreateDate = new DateTime(2020, 1, 1), UpdateDate = new DateTime(2022, 1, 1) });
                types.Add(new ServiceType { ServiceTypeId = 3, ServiceTypeName = "Fax", IsActive = false, Sort = 3, CreateDate = new DateTime(2020, 1, 1) });
                context.SaveChanges();
            }

            Assert.Equal("SUN", Assert.Single(new SpecialDayLogic().GetSpecialDayByConfigId(configId)).SpecialDayCode);
            // Only active types are returned, ordered by Sort: Car (1) before Photo (2), with Fax
            // left out as inactive.
            Assert.Equal(new[] { "Car", "Photo" }, new ServiceTypeLogic().GetServiceTypes().Select(t => t.ServiceTypeName));
            Assert.Equal(new[] { 5.0, 4.0 }, new ServiceTypeLogic().GetAPIServiceTypes(null).Select(t => t.DefaultPercent));
            // With a since-date of 2021, only type 2 qualifies. It was updated in 2022, while the
            // others were only created in 2020.
            Assert.Equal(new[] { 2 }, new ServiceTypeLogic().GetAPIServiceTypes(new DateTime(2021, 1, 1)).Select(t => t.ServiceTypeId));
            Assert.Equal(2, new ServiceTypeLogic().GetServiceTypePercentById(1).Result);
        }
    }
}
