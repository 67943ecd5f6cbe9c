/*
 * Holds a surveyor's contact details, type code and bank details, with an optional Bank
 * navigation. It turns the stored type code into a display label.
 */
using System;

namespace MideFen.DataAccess.AccountEntity
{
    public class SurveyorPay
    {
        public string SurveyorId { get; set; }
        public string SurveyorName { get; set; }
        public string SurveyorAddress { get; set; }
        public string SurveyorEmail { get; set; }
        public string SurveyorTel { get; set; }
        public string SurveyorType { get; set; }
        public string BankId { get; set; }
        public string BookbankId { get; set; }
        public string acc_id { get; set; }
        public bool? IsActive { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateBy { get; set; }
        public DateTime? UpdateDate { get; set; }
        public string UpdateBy { get; set; }
        public virtual Bank Bank { get; set; }

        /// <summary>
        /// Lowers the code before comparing, so matching ignores case. "APLUS" and "aplus" return
        /// the same label, and so do "OS" and "os", and "Bike" and "bike".
        /// </summary>
        public virtual string GetSurveyorTypeName()
        {
            // Null has to be caught here, because calling ToLower on a null string would throw.
            if (SurveyorType == null)
            {
                return "";
            }

            string type = SurveyorType.ToLower();
            if (type == "aplus")
            {
                return "พนักงาน APlus";
            }
            if (type == "os")
            {
                return "Outsource";
            }
            if (type == "bike")
            {
                return "Claimdi Bike";
            }
            // An unknown code falls through to an empty string, the same result as null, so
            // callers cannot tell the two cases apart.
            return "";
        }
    }
}
