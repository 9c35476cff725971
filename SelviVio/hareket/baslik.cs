/*
 * Carries the header of a document: account, type, date and time, series and sequence, depot,
 * currency and salesperson, with defaults set when it is created.
 */
using System;
using SelviVio.model;
namespace SelviVio.hareket
{
    public class baslik
    {
        public cari cari { get; set; }
        public string turadi { get; set; }
        public int turno { get; set; }
        public DateTime tarih { get; set; }
        public string saat { get; set; }
        public string evrakseri { get; set; }
        public int evraksira { get; set; }
        public string belgeno { get; set; }
        public string aciklama { get; set; }
        public string depo { get; set; }
        public int depono { get; set; }
        public string kuradi { get; set; }
        public int kurno { get; set; }
        public double kurtl { get; set; }
        public string saticiadi { get; set; }
        /// <summary>
        /// A new header starts in TL at rate 1, dated now in local time, with empty rather than
        /// null strings for note, document number, time and series; turadi, depo and saticiadi stay
        /// null.
        /// </summary>
        public baslik()
        {
            cari = new cari();
            tarih = DateTime.Now;
            this.aciklama = string.Empty;
            this.kuradi = "TL";
            this.kurtl = 1;
            this.kurno = 1;
            this.belgeno = string.Empty;
            this.saat = string.Empty;
            this.evrakseri = string.Empty;
        }
    }
}
