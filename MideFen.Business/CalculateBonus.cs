/*
 * Holds a task and offers surveyor and insurer calculations, both of which return the constant 1
 * without reading the task.
 */
using MideFen.DataAccess.Entity;
using System.Threading.Tasks;

namespace MideFen.Business
{
    public class CalculateBonus
    {
        private MideFen.DataAccess.Entity.Task _task = null;
        public CalculateBonus(MideFen.DataAccess.Entity.Task task)
        {
            _task = task;
        }
        public int CalSurveyor()
        {
            return 1;
        }
        public int CalInsurer()
        {
            return 1;
        }
    }
}
