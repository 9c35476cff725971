/*
 * Groups a header, a totals object and the line list into one document that can be totalled and
 * turned into JSON. Hesapla passes satirlar to Dip, which recomputes every line and fills the
 * totals, so Dip is only current after that call. toJson writes the whole object, lines and totals
 * included, with Newtonsoft.Json.
 */
using System.Collections.Generic;

namespace SelviVio.hareket
{
    public class fatura
    {
        public SelviVio.hareket.baslik Baslik { get; set; }
        public SelviVio.hareket.dip Dip { get; set; }
        public List<SelviVio.hareket.stokhar> satirlar { get; set; }
        public int sirano { get; set; }
        public string faturaaciklama { get; set; } = "";
        public double indirim5 { get; set; }
        public double indirim6 { get; set; }
        public double indirim7 { get; set; }
        public double indirim8 { get; set; }
        public int fis { get; set; }
        public bool satismi { get; set; }
        public double USDKUR { get; set; }
        public double EURKUR { get; set; }
        public fatura()
        {
            this.Baslik = new SelviVio.hareket.baslik();
            this.Dip = new SelviVio.hareket.dip();
            this.satirlar = new List<stokhar>();
            this.sirano = 0;
            this.indirim5 = 0;
            this.indirim6 = 0;
            this.indirim7 = 0;
            this.indirim8 = 0;
            this.fis = 0;
            // A new document defaults to a sale, with USD and EUR rates of 1.
            this.satismi = true;
            this.USDKUR = 1;
            this.EURKUR = 1;
        }
        /// <summary>
        /// Fatura toplamlarını Hesaplar.
        /// </summary>
        public void Hesapla()
        {
            // satırların tutarlarını hesapla
            Dip.Hesapla(this.satirlar);
        }

        /// <summary>
        /// Faturadaki sıra numarasını verir.
        /// </summary>
        /// <returns>Sıra numarası.</returns>
        public int SiraNoVer()
        {
            // Post-increment: the first call returns 0 and leaves sirano at 1, and the next call
            // returns 1.
            return this.sirano++;
        }
        public string toJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }
}
