/*
 * A settable record for one entry whose constructor fills defaults, so nested objects start
 * non-null and the series and sequence start from genelayar.
 */
using System;

namespace SelviVio.tahsilat
{
    public class tahsilatgir
    {
        public model.cari cari { get; set; }
        public double tltutar { get; set; }
        public string evrakseri { get; set; }
        public int evraksira { get; set; }
        public DateTime tarih { get; set; }
        public string belgeno { get; set; }
        public string cins { get; set; }
        public cekbilgisi CekBilgisi { get; set; }
        public kredikartbilgisi KrediBilgisi { get; set; }
        public model.kasa kasa { get; set; }
        public tahsilatgir()
        {
            cins = "Nakit";
            tarih = DateTime.Today;
            tltutar = 0;
            belgeno = "";
            // Creating the nested objects here lets callers set their members right after
            // construction without checking for null.
            cari = new model.cari();
            CekBilgisi = new cekbilgisi();
            KrediBilgisi = new kredikartbilgisi();
            // The series and sequence are read from genelayar only once, when the object is
            // constructed.
            evrakseri = genelayar.tahsilatseri;
            evraksira = genelayar.tahsilatsira;
            kasa = new model.kasa();
        }
    }
}
