using System;
using System.Linq;
using MideFen.Business.Master;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;

namespace MideFen.Example
{
    /// <summary>
    /// What a front end does first: read the settings, then run jobs through the program's own classes.
    /// </summary>
    class Program
    {
        static void Main()
        {
            Configurator.Initialize();
            var stamp = DateTime.Now.ToString("yyyyMMddHHmmss");
            int comTypeId;

            // A data-access job: an insurer with a department, saved and read back through Repository<T>.
            using (var context = new MyContext())
            {
                var insurers = new Repository<Insurer>(context);
                var departments = new Repository<InsurerDepartment>(context);
                insurers.Add(new Insurer { InsID = "EX" + stamp, InsName = "Example Insurance " + stamp, isActive = true, createDate = DateTime.Now });
                departments.Add(new InsurerDepartment { InsId = "EX" + stamp, InsurerDepartmentName = "Claims", IsActive = true });
                insurers.SaveChanges();

                foreach (var insurer in insurers.Find(i => i.isActive && i.InsID.StartsWith("EX")).OrderByDescending(i => i.InsID).Take(3).ToList())
                {
                    var names = departments.Find(d => d.InsId == insurer.InsID).OrderBy(d => d.InsurerDepartmentName).Select(d => d.InsurerDepartmentName).ToList();
                    Console.WriteLine("Insurer {0} '{1}', departments: {2}", insurer.InsID, insurer.InsName, string.Join(", ", names));
                }

                // Master data the business job needs: a company type and the running number of department ids.
                var companyType = new Repository<CompanyType>(context).Find(t => t.comTypeName == "Insurer").FirstOrDefault();
                if (companyType == null)
                {
                    new Repository<CompanyType>(context).Add(companyType = new CompanyType { comTypeName = "Insurer", isActive = true });
                    new Repository<Running>(context).Add(new Running { ID = 10, Running_type = 10, Prefix = "D", LengthNumber = 4, isActive = true });
                    context.SaveChanges();
                }
                comTypeId = companyType.comTypeId;
            }

            // A business job: a company and its department set up, then a surveyor signs up with the
            // department's code and signs in.
            var company = new Company { comName = "Example Survey Co " + stamp, com_code = (DateTime.Now.Ticks / 10000 % 4096).ToString("X3"), isActive = true, comType = new CompanyType { comTypeId = comTypeId } };
            var saved = new CompanyLogic().saveCompany(company, null); Console.WriteLine("saveCompany: {0} {1}", saved.Result, saved.Message);
            var department = new Department { deptName = "Bangkok", isActive = true, company = company };
            saved = new DepartmentLogic().saveDepartment(department, null);
            Console.WriteLine("saveDepartment: {0} {1} id {2}", saved.Result, saved.Message, department.deptId);

            var signUp = new AccountProfileLogic().SignUp(new APIAccountSignupRequest
            {
                Username = "surveyor" + stamp, Password = "pass" + stamp, FirstName = "Somchai", LastName = "Example",
                Gender = "M", Tel = "0800000000", ReferenceCode = department.deptId
            });
            Console.WriteLine("SignUp: {0} {1} {2} account {3}", signUp.StatusCode, signUp.Message, signUp.SystemErrorMessage, signUp.Result?.AccId);
            var signIn = new AccountProfileLogic().signIn("surveyor" + stamp, "pass" + stamp);
            Console.WriteLine("signIn: {0} {1} account {2}", signIn.StatusCode, signIn.Message, signIn.Result?.AccId);
        }
    }
}
