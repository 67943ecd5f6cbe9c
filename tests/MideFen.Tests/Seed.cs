using System;
using System.Linq;
using MideFen.Business.Master;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;

namespace MideFen.Tests
{
    /// <summary>
    /// Test data set up through the program's own classes, as a front end would.
    /// </summary>
    public static partial class Seed
    {
        private static int _next;

        // Two digits, as a company code holds three characters; each test class has a database of its own.
        public static string Unique(string prefix) { return prefix + (System.Threading.Interlocked.Increment(ref _next) % 100).ToString("D2"); }

        /// <summary>A company (with its type and the running number of department ids) and one department.</summary>
        public static Department CompanyWithDepartment()
        {
            int comTypeId;
            using (var context = new MyContext())
            {
                var type = new Repository<CompanyType>(context).Find(t => t.comTypeName == "Insurer").FirstOrDefault();
                if (type == null)
                {
                    new Repository<CompanyType>(context).Add(type = new CompanyType { comTypeName = "Insurer", isActive = true });
                    new Repository<Running>(context).Add(new Running { ID = 10, Running_type = 10, Prefix = "D", LengthNumber = 4, isActive = true });
                    context.SaveChanges();
                }
                comTypeId = type.comTypeId;
            }
            var company = new Company { comName = "Company", com_code = Unique("C"), isActive = true, comType = new CompanyType { comTypeId = comTypeId } };
            if (!new CompanyLogic().saveCompany(company, null).Result) throw new InvalidOperationException("saveCompany");
            var department = new Department { deptName = "Department", isActive = true, company = company };
            if (!new DepartmentLogic().saveDepartment(department, null).Result) throw new InvalidOperationException("saveDepartment");
            return department;
        }
    }
}
