/*
 * Seeds master data once per database: provinces, amphurs and districts, then the lists the mobile
 * sync reads. Each method checks a single table and returns at once if it has any rows, so later
 * calls do nothing. The rows mix active and inactive entries, rows with and without an update
 * time, and names padded with spaces, so tests can exercise filtering, change-time selection,
 * trimming and sort order.
 */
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
                // Only Province is checked. If provinces exist but the amphur or district tables
                // are empty, they stay empty.
                if (new Repository<Province>(context).GetQuery().Any()) return;
                new Repository<Province>(context).Add(new Province { provinceCode = "10", provinceName = "Bangkok", geoID = 1, isActive = true, sort = 1, isCarRegis = true, createDate = new DateTime(2020, 1, 1) });
                new Repository<Province>(context).Add(new Province { provinceCode = "50", provinceName = "Chiang Mai", geoID = 1, isActive = true, createDate = new DateTime(2020, 1, 1), updateDate = new DateTime(2021, 6, 1) });
                new Repository<Province>(context).Add(new Province { provinceCode = "99", provinceName = "Closed", isActive = false, createDate = new DateTime(2020, 1, 1) });
                // The name is padded with spaces, and its sort of 2 is placed against Dusit's 1,
                // which gives tests trimming and ordering cases.
                new Repository<Aumphur>(context).Add(new Aumphur { aumphurCode = "1001", aumphurName = " Phra Nakhon ", provinceCode = "10", isActive = true, sort = 2 });
                new Repository<Aumphur>(context).Add(new Aumphur { aumphurCode = "1002", aumphurName = "Dusit", provinceCode = "10", isActive = true, sort = 1 });
                new Repository<Aumphur>(context).Add(new Aumphur { aumphurCode = "1003", aumphurName = "Old", provinceCode = "10", isActive = false });
                // ampurID links this district to amphur 1001. The trailing space in its name is
                // one more trimming case.
                new Repository<District>(context).Add(new District { districtCode = "100101", districtName = "Wang Burapha ", ampurID = "1001", isActive = true });
                new Repository<District>(context).Add(new District { districtCode = "100102", districtName = "Old", ampurID = "1001", isActive = false });
                context.SaveChanges();
            }
        }

        /// <summary>The lists the mobile sync gathers, each with an active, an inactive and an old row where it matters.</summary>
        public static void SyncLists()
        {
            // Every row is created at the old time. Some rows also carry the changed time as their
            // update time, which gives change-based sync two groups of rows to tell apart.
            var old = new DateTime(2020, 1, 1);
            var changed = new DateTime(2024, 1, 1);
            using (var context = new MyContext())
            {
                // Only CarBrand is checked, and returning here also skips the car colours at the
                // end, so they are seeded once as well.
                if (new Repository<CarBrand>(context).GetQuery().Any()) return;
                var brand = new CarBrand { carBrandId = "TOY", carBrandName = "Toyota", isActive = true, logo = "toyota.png", createDate = old };
                new Repository<CarBrand>(context).Add(brand);
                new Repository<CarBrand>(context).Add(new CarBrand { carBrandId = "OLD", carBrandName = "Gone", isActive = false, createDate = old });
                // The model is linked through the brand object itself, so the same SaveChanges
                // stores both rows and the relation between them.
                new Repository<CarModel>(context).Add(new CarModel { carModelId = "VIOS", carModelName = "Vios", isActive = true, CarBrand = brand, createDate = old, updateDate = changed });
                new Repository<CarType>(context).Add(new CarType { carTypeName = "Sedan", isActive = true, createDate = old });
                new Repository<CarCapacities>(context).Add(new CarCapacities { CapacityName = "1500cc", CapacitySubCode = "A", IsActive = true, CreateDate = old });
                new Repository<CarCapacities>(context).Add(new CarCapacities { CapacityName = "Gone", IsActive = false, CreateDate = old });
                new Repository<PictureType>(context).Add(new PictureType { pictureTypeId = "PT01", pictureType = "Front", isActive = true, createDate = old });
                new Repository<DamageLevel>(context).Add(new DamageLevel { DamageLevelCode = "L", DamageLevelDescription = "Light", Sort = 1, IsActive = true, CreateDate = old });
                new Repository<DamageLevel>(context).Add(new DamageLevel { DamageLevelCode = "H", DamageLevelDescription = "Heavy", Sort = 2, IsActive = true, CreateDate = old, UpdateDate = changed });
                new Repository<PicturePart>(context).Add(new PicturePart { PicturePartName = "Bumper", PicturePartGroup = "damage", CarTypePart = "car", IsActive = true, createDate = old });
                new Repository<PicturePart>(context).Add(new PicturePart { PicturePartName = "Radio", PicturePartGroup = "accessory", IsActive = true, createDate = old });
                new Repository<ResultCase>(context).Add(new ResultCase { ResultCaseId = "R1", ResultCaseName = "Claimable", isActive = true, createDate = old });
                new Repository<LicenseCardType>(context).Add(new LicenseCardType { LicenseCardTypeName = "Private", IsActive = true, CreateDate = old });
                new Repository<AccidentType>(context).Add(new AccidentType { AccidentTypeName = "Crash", IsActive = true, CreateDate = old });
                new Repository<AccidentType>(context).Add(new AccidentType { AccidentTypeName = "Gone", IsActive = false, CreateDate = old });
                new Repository<WoundedType>(context).Add(new WoundedType { WoundedTypeName = "Minor", IsActive = true, TypeUse = 1, CreateDate = old });
                new Repository<WoundedAccidentType>(context).Add(new WoundedAccidentType { WoundedAccidentTypeName = "Driver", IsActive = true, CreateDate = old });
                new Repository<Relationship>(context).Add(new Relationship { RelNameTh = "Spouse", IsActive = true, CreateDate = old });
                new Repository<TitleName>(context).Add(new TitleName { titleCode = "MR", titleName = "Mr", isActive = true, sort = 1, createDate = old });
                new Repository<TitleName>(context).Add(new TitleName { titleCode = "MS", titleName = "Ms", isActive = true, sort = 2, createDate = old });
                // ServiceType is written with its full name because it lives in the AccountEntity
                // namespace, which this file does not import. Its ids are given explicitly as 1
                // and 2.
                new Repository<MideFen.DataAccess.AccountEntity.ServiceType>(context).Add(new MideFen.DataAccess.AccountEntity.ServiceType { ServiceTypeId = 1, ServiceTypeName = "Photo", IsActive = true, IsCalPercent = true, CreateDate = old });
                new Repository<MideFen.DataAccess.AccountEntity.ServiceType>(context).Add(new MideFen.DataAccess.AccountEntity.ServiceType { ServiceTypeId = 2, ServiceTypeName = "Car", IsActive = true, CreateDate = old });
                context.SaveChanges();
            }
            // Colours are saved through CarLogic after the context is disposed. The first colour
            // has no sort value, and the second has sort 1.
            new MideFen.Business.Master.CarLogic().saveCarColor(new CarColor { carColorName = "White", isActive = true, createDate = old });
            new MideFen.Business.Master.CarLogic().saveCarColor(new CarColor { carColorName = "Black", isActive = true, sort = 1, createDate = old });
        }
    }
}
