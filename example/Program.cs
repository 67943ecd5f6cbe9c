using System;
using System.Linq;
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
            }
        }
    }
}
