/*
 * Holds surveyor filters, a nullable active flag and a type, with a SurveyorPay list that starts
 * empty.
 */
using MideFen.DataAccess.AccountEntity;
using System.Collections.Generic;

namespace MideFen.DataAccess.AccountObject
{
    public class SurveyorListModel
    {
        public SurveyorListModel()
        {
            Surveyors = new List<SurveyorPay>();
        }
        public bool? isActive { get; set; }
        public string SurveyorType { get; set; }
        public List<SurveyorPay> Surveyors { get; set; }
    }
}
