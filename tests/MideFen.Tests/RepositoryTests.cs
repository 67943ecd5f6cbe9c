/*
 * Two repositories built on one context add an insurer and its department. One SaveChanges writes
 * both rows, and a second context then reads them back from the database.
 */
using System.Linq;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using Xunit;

namespace MideFen.Tests
{
    [Trait("Category", "Database")]
    public class RepositoryTests : IClassFixture<DatabaseFixture>
    {
        [Fact]
        public void RepositoriesSharingAContextSaveAndQueryRelatedRows()
        {
            using (var context = new MyContext())
            {
                var insurers = new Repository<Insurer>(context);
                insurers.Add(new Insurer { InsID = "R1", InsName = "Insurer R1", isActive = true });
                new Repository<InsurerDepartment>(context).Add(new InsurerDepartment { InsId = "R1", InsurerDepartmentName = "Claims" });
                // The count of 2 shows that SaveChanges called through one repository also commits
                // the row added through the other.
                Assert.Equal(2, insurers.SaveChanges());
            }
            using (var context = new MyContext())
            {
                var insurer = new Repository<Insurer>(context).Single(i => i.InsID == "R1");
                Assert.Equal("Claims", insurer.InsurerDepartments.Single().InsurerDepartmentName);
                // The department id was never set here, so a positive value shows that the
                // database generated it.
                Assert.True(insurer.InsurerDepartments.Single().InsurerDepartmentId > 0);
            }
        }
    }
}
