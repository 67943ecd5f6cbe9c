/*
 * Database tests of CarLogic. One fact takes a car through duplicate check, add, read, edit, paged
 * list and delete, checking each step's status code. Another saves a colour that the sync lists
 * read back. The region and list seeds supply the province, brand, model and type names that the
 * read expects.
 */
using System;
using System.Linq;
using MideFen.Business.Master;
using MideFen.DataAccess.Object;
using Xunit;

namespace MideFen.Tests
{
    [Trait("Category", "Database")]
    public class MasterDataCarTests : IClassFixture<DatabaseFixture>
    {
        /// <summary>
        /// Builds a car request for an account. Every field except registration and insurer is
        /// fixed, so two requests with the same registration collide in CarDuplicate.
        /// </summary>
        private static APIRequireCarInfo Car(Guid accId, string regis, string insurer = "I001") => new APIRequireCarInfo
        {
            accID = accId.ToString(), carRegis = regis, carRegisProviceID = "10", carModelID = "VIOS", carTypeID = 1, carYear = 2019, insurerId = insurer, carEngine = "E1", carChassis = "C1"
        };

        [Fact]
        public void AddACarThenReadEditListAndDeleteIt()
        {
            Seed.Regions();
            Seed.SyncLists();
            var accId = Seed.SignedUpAccount(Seed.CompanyWithDepartment(), "driver");

            // "200" means the registration is free. After the add, the same request gives "400".
            Assert.Equal("200", new CarLogic().CarDuplicate(Car(accId, "1AB 123")).StatusCode);
            var silver = new CarLogic().saveCarColor(new MideFen.DataAccess.Entity.CarColor { carColorName = "Silver", isActive = true });
            var gold = new CarLogic().saveCarColor(new MideFen.DataAccess.Entity.CarColor { carColorName = "Gold", isActive = true });
            var first = Car(accId, "1AB 123");
            first.carColorID = silver;
            Assert.Equal("200", new CarLogic().AddCarInfo(first).StatusCode);
            Assert.Equal("400", new CarLogic().CarDuplicate(Car(accId, "1AB 123")).StatusCode);
            // The car id is found again by account, registration and province code.
            var carId = new CarLogic().getCar(accId.ToString(), "1AB 123", "10").Single().carId;

            var info = new CarLogic().GetCarInfo(carId);
            Assert.Equal("200", info.StatusCode);
            var car = info.Result.carList;
            Assert.Equal(new object[] { "1AB 123", "Bangkok", "Toyota", "Vios", "Sedan", 2019, "I001", "Silver" }, new object[] { car.carRegis, car.carRegisProvice.provinceName, car.carBrand.carBrandName, car.carModel.carModelName, car.carType.CarTypeName, car.carYear, car.insurerId, car.carColor.colorName });

            var edit = Car(accId, "1AB 999", "I002");
            edit.carID = carId;
            edit.carColorID = gold;
            Assert.Equal("200", new CarLogic().EditCarInfo(edit).StatusCode);
            var edited = new CarLogic().GetCarInfo(carId).Result.carList;
            Assert.Equal(new[] { "1AB 999", "Gold" }, new[] { edited.carRegis, edited.carColor.colorName });
            // updateBy holds the full name of the account that made the edit.
            Assert.Equal("First Last", new CarLogic().getCar(accId.ToString(), "1AB 999", "10").Single().updateBy);

            Assert.Equal("200", new CarLogic().AddCarInfo(Car(accId, "2CD 456")).StatusCode);
            Assert.Equal("200", new CarLogic().AddCarInfo(Car(accId, "3EF 789")).StatusCode);
            // With three cars and page 2 of size 2, one car is on the page and previous_page is 1.
            // next_page stays 2 because this is the last page.
            var page = new CarLogic().GetCarList(accId.ToString(), 2, 2).Result;
            Assert.Equal(new object[] { 3, 2, 1, 2 }, new object[] { page.total_record, page.this_page, page.previous_page, page.next_page });
            Assert.Equal("Vios", Assert.Single(page.carList).carModel.carModelName);
            // An account with no cars gives "403".
            Assert.Equal("403", new CarLogic().GetCarList(Guid.NewGuid().ToString(), 0, 0).StatusCode);

            Assert.Equal("200", new CarLogic().DeleteCarInfo(carId).StatusCode);
            // After deletion, read, delete and edit all give "403". A null duplicate check gives
            // "405", and adding a car for an unknown account gives "500".
            Assert.Equal("403", new CarLogic().GetCarInfo(carId).StatusCode);
            Assert.Equal("403", new CarLogic().DeleteCarInfo(carId).StatusCode);
            Assert.Equal("403", new CarLogic().EditCarInfo(edit).StatusCode);
            Assert.Equal("405", new CarLogic().CarDuplicate(null).StatusCode);
            Assert.Equal("500", new CarLogic().AddCarInfo(Car(Guid.NewGuid(), "4GH 000")).StatusCode);
        }

        [Fact]
        public void SaveACarColourForTheSync()
        {
            var id = new CarLogic().saveCarColor(new MideFen.DataAccess.Entity.CarColor { carColorName = "Red", isActive = true });
            Assert.Equal("Red", new CarLogic().getCarColor(id).Single().carColorName);
            Assert.Contains("Red", new CarLogic().GetCarColors(null).Select(c => c.CarColorName));
        }
    }
}
