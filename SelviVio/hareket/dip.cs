/*
 * Totals the lines of a document in TL and then in foreign currency. Hesapla first has each
 * stokhar line recompute its own amounts, then sums them, rounding each running total to
 * genelayar.tutarbasamak digits. It then divides the TL totals by the first line's rate to get the
 * currency totals. The fields only hold the result of the last Hesapla call, since each call
 * starts from zero.
 */
using System;
using System.Collections.Generic;

namespace SelviVio.hareket
{
    public class dip
    {
        public double tutar { get; set; }
        public double indirimtoplam { get; set; }
        public double aratoplam { get; set; }
        public double vergitutar { get; set; }
        public double geneltoplam { get; set; }
        public double toplamadet { get; set; }
        public double nettutar { get; set; }

        public double doviztutar { get; set; }
        public double dovizindirimtoplam { get; set; }
        public double dovizaratoplam { get; set; }
        public double dovizvergitutar { get; set; }
        public double dovizgeneltoplam { get; set; }
        public double doviznettutar { get; set; }

        /// <summary>
        /// Sayıyı ayarlar.
        /// </summary>
        /// <param name="sayi">Ayarlanacak sayi.</param>
        /// <param name="basamak">Virgülden sonraki hane sayısı.</param>
        /// <returns></returns>
        private double Cevir(double sayi, int basamak)
        {
            // Math.Round with no mode rounds a midpoint to the even digit, so 2.5 at zero digits
            // gives 2, not 3.
            return Math.Round(sayi, basamak);
        }

        public dip()
        {
            this.tutar = 0;
            this.indirimtoplam = 0;
            this.aratoplam = 0;
            this.vergitutar = 0;
            this.geneltoplam = 0;
            this.toplamadet = 0;
            this.nettutar = 0;

            this.doviztutar = 0;
            this.dovizindirimtoplam = 0;
            this.dovizaratoplam = 0;
            this.dovizvergitutar = 0;
            this.dovizgeneltoplam = 0;
            this.doviznettutar = 0;
        }

        /// <summary>
        /// Belgedeki toplamları hesaplar.
        /// </summary>
        /// <param name="al">Satırlar listesi.</param>
        public void Hesapla(List<stokhar> al)
        {
            // Every total is cleared first, so calling Hesapla again on the same list gives the
            // same result instead of adding to the previous one.
            this.tutar = 0;
            this.indirimtoplam = 0;
            this.aratoplam = 0;
            this.vergitutar = 0;
            this.geneltoplam = 0;
            this.toplamadet = 0;
            this.nettutar = 0;

            this.doviztutar = 0;
            this.dovizindirimtoplam = 0;
            this.dovizaratoplam = 0;
            this.dovizvergitutar = 0;
            this.dovizgeneltoplam = 0;
            this.doviznettutar = 0;

            // Stays 1 when the list is empty, so an empty document leaves every total at zero.
            double kur = 1;
            for (int i = 0; i < al.Count; i++)
            {
                // The line recomputes its tutar, indirimtutar, vergitutar and nettutar in TL or
                // currency mode first, as its hesapyonu says, so the sums below use fresh values.
                al[i].Hesapla();
                this.aratoplam = Cevir(this.aratoplam + al[i].tutar, genelayar.tutarbasamak);
                this.indirimtoplam = Cevir(this.indirimtoplam + al[i].indirimtutar, genelayar.tutarbasamak);
                this.vergitutar = Cevir(this.vergitutar + Math.Abs(al[i].vergitutar), genelayar.tutarbasamak);
                this.toplamadet = this.toplamadet + al[i].miktar;
                this.nettutar = Cevir(this.nettutar + al[i].nettutar, genelayar.tutarbasamak);
                // The grand total is rebuilt on each pass from the rounded tax and net sums; nets
                // of 100 and 50 with taxes of 18 and 9 give 177.
                this.geneltoplam = this.vergitutar + this.nettutar;
                // Only the first line's kurtl is used for the whole document, whatever rate the
                // other lines hold.
                kur = al[0].kurtl;
            }

            // Each currency total is the rounded TL total divided by that one rate; with kurtl 30,
            // a geneltoplam of 177 gives a dovizgeneltoplam of 5.9.
            this.dovizaratoplam = Cevir(this.aratoplam / kur, genelayar.tutarbasamak);
            this.dovizindirimtoplam = Cevir(this.indirimtoplam / kur, genelayar.tutarbasamak);
            this.dovizvergitutar = Cevir(this.vergitutar / kur, genelayar.tutarbasamak);
            this.doviznettutar = Cevir(this.nettutar / kur, genelayar.tutarbasamak);
            this.dovizgeneltoplam = Cevir(this.geneltoplam / kur, genelayar.tutarbasamak);
        }
    }
}
