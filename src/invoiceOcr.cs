/*
 * Shape of the reply from invoice recognition: an outer object whose words_result holds one
 * invoice's fields, such as type, code, number, date, buyer and seller details and amounts. Every
 * field is a plain string kept as received, so amounts and dates need parsing before any
 * calculation or comparison.
 */
namespace dalvinor
{
    //发票识别返回的json
    public class invoiceOcr
    {
        public invoiceWords words_result;
    }

    public class invoiceWords
    {
        public string InvoiceType;
        public string InvoiceDate;
        public string PurchaserName;
        public string SellerName;
        public string AmountInFiguers;
        public string TotalAmount;
        public string TotalTax;
        public string Province;
        public string City;
        public string Payee;
        public string InvoiceTypeOrg;
        public string InvoiceCode;
        public string InvoiceNum;
        public string CheckCode;
        public string PurchaserRegisterNum;
        public string PurchaserAddress;
        public string PurchaserBank;
        public string SellerRegisterNum;
        public string SellerAddress;
        public string SellerBank;
        public string MachineNum;
        public string MachineCode;
        public string Checker;
        public string NoteDrawer;
        public string Remarks;
    }
}
