/*
 * Saves an insurer through InsurerLogic after making sure the insurer-id running row exists, and
 * returns the same object that was passed to the save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideFen.Business.Master;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;

namespace MideFen.Tests
{
    public static partial class Seed
    {
        /// <summary>An insurer saved by the back office (with the running number of insurer ids).</summary>
        public static Insurer SavedInsurer(string name, int sort = 0)
        {
            using (var context = new MyContext())
            {
                // The row is added only when missing, so a row already written by another seed
                // keeps its own prefix and length; here it is "I" with three digits.
                if (!new Repository<Running>(context).Find(r => r.ID == 2).Any())
                {
                    new Repository<Running>(context).Add(new Running { ID = 2, Running_type = 2, Prefix = "I", LengthNumber = 3, isActive = true });
                    context.SaveChanges();
                }
            }
            var insurer = new Insurer { InsName = name, InsName_en = name, isActive = true, sort = sort };
            var result = new InsurerLogic().saveInsurer(insurer, null);
            if (string.IsNullOrEmpty(result.Result)) throw new InvalidOperationException("saveInsurer " + result.Message);
            return insurer;
        }
    }
}
