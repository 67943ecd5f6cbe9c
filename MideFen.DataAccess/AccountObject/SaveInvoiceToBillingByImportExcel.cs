/*
 * Holds an invoice id and a customer pay amount, both as text.
 */
namespace MideFen.DataAccess.AccountObject
{
    public class SaveInvoiceToBillingByImportExcel
    {
        public string invoiceId { get; set; }
        public string customerPay { get; set; }
    }
}
