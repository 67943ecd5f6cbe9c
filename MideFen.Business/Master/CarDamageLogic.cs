/*
 * Soft-deletes a car damage record by finding the active row through a repository on the shared
 * context, marking it inactive with an update stamp from the acting account's name, and reporting
 * the outcome in a BaseResult instead of throwing.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using System;
using System.Linq;

namespace MideFen.Business.Master
{
    public class CarDamageLogic
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(CarDamageLogic));

        private MyContext _context = null;
        public CarDamageLogic()
        {
            _context = new MyContext();
        }

        /// <summary>
        /// Uses the given context as is, so the repository and account lookup share it with the
        /// caller.
        /// </summary>
        public CarDamageLogic(MyContext context)
        {
            _context = context;
        }

        public BaseResult<bool?> DeleteCarDamage(int carDamageId, string accId)
        {
            BaseResult<bool?> baseResult = new BaseResult<bool?>();
            try
            {
                Repository<CarDamage> carDamageRepository = new Repository<CarDamage>(_context);

               var account = new AccountProfileLogic(_context).getAccountProfileById(accId);
                var accName = account.first_name + " " + account.last_name;

                // Only active rows match, so deleting an already-deleted id goes to the 403
                // branch.
                var carDamage = carDamageRepository.Find(t => t.CarDamageId == carDamageId && t.IsActive == true).FirstOrDefault();
                if (carDamage != null)
                {
                    carDamage.IsActive = false;
                    carDamage.UpdateDate = DateTime.Now;
                    carDamage.UpdateBy = accName;
                    // Result stays null on every path that does not reach this save.
                    carDamageRepository.SaveChanges();

                    baseResult.Result = true;
                }
                else
                {
                    baseResult.StatusCode = "403";
                    baseResult.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                }
            }
            catch (Exception ex)
            {
                // Any exception, including from the account lookup, ends here with status 500.
                baseResult.StatusCode = "500";
                baseResult.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                baseResult.SystemErrorMessage = ex.Message;
            }
            return baseResult;
        }
    }
}
