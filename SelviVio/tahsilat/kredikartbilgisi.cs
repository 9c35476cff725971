/*
 * A plain data holder whose constructor gives every property a non-null default, so callers can
 * read any property before setting it.
 */
using System;

namespace SelviVio.tahsilat
{
    public class kredikartbilgisi
    {
        public int bankano { get; set; }
        public string bankakodu { get; set; }
        public string bankaadi { get; set; }
        public string hesapno { get; set; }
        public string subeno { get; set; }
        public string sube { get; set; }
        public double kredikesintisi { get; set; }
        public double kredivade { get; set; }
        public Boolean tamam { get; set; }

        public kredikartbilgisi()
        {
            bankano = 0;
            bankakodu = "";
            bankaadi = "";
            hesapno = "";
            sube = "";
            subeno = "";
            kredikesintisi = 0;
            kredivade = 0;
            // tamam stays false until a caller sets it, since nothing in this class changes it.
            tamam = false;
        }
    }
}
