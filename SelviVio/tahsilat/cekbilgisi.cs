/*
 * Holds one record of bank, branch, account and number texts plus a due date. A new instance
 * starts with empty texts and tamam false, and vade is set fifteen days from today; for example,
 * an instance created on the 1st has vade on the 16th.
 */
using System;

namespace SelviVio.tahsilat
{
    public class cekbilgisi
    {
        public string bankaadi { get; set; }
        public DateTime vade { get; set; }
        public string subeadi { get; set; }
        public string subeno { get; set; }
        public string hesapno { get; set; }
        public string cekno { get; set; }
        public string kesideyeri { get; set; }
        public bool tamam { get; set; } 
        public cekbilgisi()
        {
            this.bankaadi = "";
            this.vade = DateTime.Today.AddDays(15);
            this.subeadi = "";
            this.subeno = "";
            this.hesapno = "";
            this.cekno = "";
            this.kesideyeri = "";
            this.tamam = false;
        }
    }
}
