/*
 * Database-backed tests that call MasterDataLogic, RegionLogic and CauseOfLossLogic against rows
 * added by the Seed helpers, with one DatabaseFixture shared per class. The first two facts
 * compare two kinds of sync. A first sync sends no Criteria and gets every active list plus a new
 * Criteria timestamp. A later sync sends an older Criteria and gets only the rows changed after
 * it. The other facts check the amphur and district lookups by parent code, and the life of a
 * cause of loss: its id taken from a Running row, its update by id, and its listing by change
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideFen.Business.Master;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using Xunit;

namespace MideFen.Tests
{
    /// <summary>
    /// The trait lets a runner include or skip the facts that need a database. IClassFixture makes
    /// xUnit build one DatabaseFixture and share it across every fact of the class.
    /// </summary>
    [Trait("Category", "Database")]
    public class MasterDataTests : IClassFixture<DatabaseFixture>
    {
        [Fact]
        public void GetMasterDataGathersEveryActiveListForTheFirstSync()
        {
            Seed.Regions();
            Seed.SyncLists();
            var department = Seed.CompanyWithDepartment();
            var subscribed = Seed.SavedInsurer("Subscribed");
            // The company is read back and saved with one subscribed insurer flagged isNA, so that
            // the sync's Insurers list can report that insurer as supported and NA.
            var company = new CompanyLogic().getCompany(department.company.comId).Single();
            company.subscribeInsurer = new List<SubscribeInsurer> { new SubscribeInsurer { comId = company.comId, insId = subscribed.InsID, isNA = true } };
            company.comType = new CompanyType { comTypeId = company.companyTypeId };
            Assert.True(new CompanyLogic().saveCompany(company, null).Result);

            // Only comid is set and Criteria is left empty, so this is a first sync that returns
            // whole lists.
            var data = new MasterDataLogic().GetMasterData(new SyncMasterDataRequest { comid = company.comId.ToString() });

            Assert.Equal(new[] { "Toyota" }, data.CarBrands.Select(b => b.CarBrandName));
            Assert.Equal("TOY", Assert.Single(data.CarModels).CarBrandId);
            Assert.Equal("Sedan", Assert.Single(data.CarTypes).CarTypeName);
            Assert.Equal(new[] { "1500cc" }, data.CarCapacities.Select(c => c.CapacityName));
            Assert.Equal(new[] { "Black", "White" }, data.CarColors.Select(c => c.CarColorName));
            // Province names are sorted before comparing, so the test does not depend on their
            // returned order; the other lists are compared in the order they come back.
            Assert.Equal(new[] { "Bangkok", "Chiang Mai" }, data.Provinces.Select(p => p.ProvinceName).OrderBy(n => n));
            Assert.Equal("Front", Assert.Single(data.PictureType).PictureType);
            Assert.Equal(new[] { "H", "L" }, data.DamageLevel.Select(l => l.DamageLevelCode));
            Assert.Equal("Bumper", Assert.Single(data.DamageParts).PicturePartName);
            Assert.Equal("Radio", Assert.Single(data.AccessoryParts).PicturePartName);
            Assert.Equal("Claimable", Assert.Single(data.ResultCases).ResultCaseName);
            Assert.Equal("Private", Assert.Single(data.LicenseCardTypes).SyncLicenseCardTypeName);
            Assert.Equal("Crash", Assert.Single(data.AccidentTypes).SyncAccidentTypeName);
            Assert.Equal(1, Assert.Single(data.WoundedTypes).TypeUse);
            Assert.Equal("Driver", Assert.Single(data.WoundedAccidentTypes).SyncWoundedAccidentTypeName);
            Assert.Equal("Spouse", Assert.Single(data.Relationships).RelationshipName);
            Assert.Equal(new[] { "MS", "MR" }, data.TitleNames.Select(t => t.TitleCode));
            // Sorting by ServiceTypeId makes the default percents line up as 5.0 then 4.0 with
            // ascending ids.
            Assert.Equal(new[] { 5.0, 4.0 }, data.ServiceTypes.OrderBy(t => t.ServiceTypeId).Select(t => t.DefaultPercent));
            var insurer = data.Insurers.Single(i => i.InsurerId == subscribed.InsID);
            Assert.True(insurer.isSupport);
            Assert.True(insurer.isNA);
            Assert.Equal(7, data.ReasonRejects.Count);
            Assert.NotEmpty(data.SketchImages);
            Assert.NotNull(data.MQTT);
            // Criteria is the server's current time written as yyyy-MM-dd HH:mm:ss, the same
            // format the next fact sends back as a Criteria. Being within a minute of now shows it
            // was stamped by this call.
            Assert.True(DateTime.Now - DateTime.ParseExact(data.Criteria, "yyyy-MM-dd HH:mm:ss", null) < TimeSpan.FromMinutes(1));
        }

        [Fact]
        public void GetMasterDataAfterASyncSendsOnlyTheChangedRows()
        {
            Seed.Regions();
            Seed.SyncLists();

            // With a past Criteria and no comid the result holds only rows changed after that
            // time. Of the rows SyncLists adds, only the VIOS model and damage level H qualify, so
            // brands, colors, provinces and title names come back empty.
            var data = new MasterDataLogic().GetMasterData(new SyncMasterDataRequest { Criteria = "2023-01-01 00:00:00" });

            Assert.Empty(data.CarBrands);
            Assert.Equal("VIOS", Assert.Single(data.CarModels).CarModelId);
            Assert.Equal("H", Assert.Single(data.DamageLevel).DamageLevelCode);
            Assert.Empty(data.CarColors);
            Assert.Empty(data.Provinces);
            Assert.Empty(data.TitleNames);
        }

        [Fact]
        public void AmphursAndDistrictsOfTheMobileSync()
        {
            Seed.Regions();
            // GetAmphurData takes a province code and returns its amphurs in stored order.
            // GetDistrictData takes an amphur code, here 1001, the code of the first amphur.
            var amphurs = new MasterDataLogic().GetAmphurData("10").Amphurs;
            Assert.Equal(new[] { "Phra Nakhon", "Dusit" }, amphurs.Select(a => a.AmphurName));
            Assert.Equal("1001", amphurs[0].AmphurCode);
            Assert.Equal("Wang Burapha", Assert.Single(new MasterDataLogic().GetDistrictData("1001").Districts).DistrictName);
            // An unknown province code yields an empty list, not null and not an exception.
            Assert.Empty(new MasterDataLogic().GetAmphurData("99").Amphurs);
            Assert.Equal("Chiang Mai", new RegionLogic().GetProvinceByCode("50").provinceName);
        }

        [Fact]
        public void SaveACauseOfLossThenUpdateIt()
        {
            using (var context = new MyContext())
            {
                // An active Running row of type 3 must exist before a cause is saved without an
                // id. The id is built from its Prefix and a number padded to LengthNumber digits,
                // so the first one is L001.
                new Repository<Running>(context).Add(new Running { ID = 3, Running_type = 3, Prefix = "L", LengthNumber = 3, isActive = true });
                context.SaveChanges();
            }
            var admin = new Authentication { first_name = "Admin", last_name = "A" };
            var cause = new CauseOfLoss { causeName = "Flood", causeGroup = "Nature", isActive = true };
            // The cause has no causeId, so the save assigns one and writes it back onto the object
            // passed in; the next assert relies on that.
            Assert.True(new CauseOfLossLogic().saveCauseOfLoss(cause, admin).Result);
            Assert.Equal("L001", cause.causeId);

            // With causeId set the save updates the existing row. updateBy is taken from the
            // Authentication as first and last name joined by a space, giving Admin A.
            Assert.True(new CauseOfLossLogic().saveCauseOfLoss(new CauseOfLoss { causeId = "L001", causeName = "Flooding", causeGroup = "Nature", isActive = false, sort = 3 }, admin).Result);
            var stored = new CauseOfLossLogic().getCauseOfLoss("L001").Single();
            Assert.Equal(new object[] { "Flooding", false, 3, "Admin A" }, new object[] { stored.causeName, stored.isActive, stored.sort, stored.updateBy });
            // Once L001 is inactive, the listing with no time leaves it out. Given a time one
            // minute back, the listing returns it as the one row changed since then, even though
            // it is inactive.
            Assert.DoesNotContain("L001", new CauseOfLossLogic().GetCauseOfLosses(null).Select(c => c.CauseId));
            Assert.Equal("L001", Assert.Single(new CauseOfLossLogic().GetCauseOfLosses(DateTime.Now.AddMinutes(-1))).CauseId);

            using (var context = new MyContext())
            {
                // Deactivating the only Running row of type 3 leaves no number source for new ids.
                new Repository<Running>(context).Find(r => r.ID == 3).Single().isActive = false;
                context.SaveChanges();
            }
            // Saving a cause with no id then reports Result false instead of throwing.
            Assert.False(new CauseOfLossLogic().saveCauseOfLoss(new CauseOfLoss { causeName = "Fire" }, admin).Result);
        }
    }
}
