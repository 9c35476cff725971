using System;
using SelviVio.model;
namespace SelviVio.hareket
{
    /// <summary>
    /// One document line: stock, quantity, prices, up to eight chained discounts and VAT, held both
    /// in TL and in a currency at rate kurtl.
    /// </summary>
    public class stokhar
    {
        /// <summary>
        /// Satır numarası. Otomatik verilir.
        /// </summary>
        public int satirno { get; set; }
        /// <summary>
        /// Satırdaki stoğun numarası.
        /// </summary>
        public int stokno { get; set; }
        /// <summary>
        /// Satırdaki stoğun barkod numarası barkodlu satışlardan dolayı gerekli. Tek bir stoğun farklı barkoları olabilir.
        /// </summary>
        public int barkodno { get; set; }
        /// <summary>
        /// Cari numarası.
        /// </summary>
        public int carino { get; set; }
        /// <summary>
        /// Satırdaki stoğun barkod numarası.
        /// </summary>
        public string barkod { get; set; }
        /// <summary>
        /// Satırdaki stoğun stok kodu.
        /// </summary>
        public string stokkod { get; set; }
        /// <summary>
        /// Satırdaki stoğun adı.
        /// </summary>
        public string stokadi { get; set; }
        /// <summary>
        /// Stoğun satırdaki miktari.
        /// </summary>
        public double miktar { get; set; }
        /// <summary>
        /// Stoğun satırdaki birim fiyatı.
        /// </summary>
        public double birimfiyat { get; set; }
        /// <summary>
        /// Satırdaki stok miktar*birimfiyat brüt hesaplanmış tutar. İskontolar hariçendir.
        /// </summary>
        public double tutar { get; set; }
        /// <summary>
        /// Stoğun satırdaki 1. indirim oranı.
        /// </summary>
        public double indirim1 { get; set; }
        /// <summary>
        /// Stoğun satırdaki 2. indirim oranı.
        /// </summary>
        public double indirim2 { get; set; }
        /// <summary>
        /// Stoğun satırdaki 3. indirim oranı.
        /// </summary>
        public double indirim3 { get; set; }
        /// <summary>
        /// Stoğun satırdaki 4. indirim oranı.
        /// </summary>
        public double indirim4 { get; set; }
        /// <summary>
        /// Stoğun satırdaki 5. indirim oranı.
        /// </summary>
        public double indirim5 { get; set; }
        /// <summary>
        /// Stoğun satırdaki 6. indirim oranı.
        /// </summary>
        public double indirim6 { get; set; }
        /// <summary>
        /// Stoğun satırdaki 7. indirim oranı.
        /// </summary>
        public double indirim7 { get; set; }
        /// <summary>
        /// Stoğun satırdaki 8. indirim oranı.
        /// </summary>
        public double indirim8 { get; set; }
        /// <summary>
        /// Stoğun satırdaki 1. indirim tutarı.
        /// </summary>
        public double indirim1tutar { get; set; }
        /// <summary>
        /// Stoğun satırdaki 2. indirim tutarı.
        /// </summary>
        public double indirim2tutar { get; set; }
        /// <summary>
        /// Stoğun satırdaki 3. indirim tutarı.
        /// </summary>
        public double indirim3tutar { get; set; }
        /// <summary>
        /// Stoğun satırdaki 4. indirim tutarı.
        /// </summary>
        public double indirim4tutar { get; set; }
        /// <summary>
        /// Stoğun satırdaki 5. indirim tutarı.
        /// </summary>
        public double indirim5tutar { get; set; }
        /// <summary>
        /// Stoğun satırdaki 6. indirim tutarı.
        /// </summary>
        public double indirim6tutar { get; set; }
        /// <summary>
        /// Stoğun satırdaki 7. indirim tutarı.
        /// </summary>
        public double indirim7tutar { get; set; }
        /// <summary>
        /// Stoğun satırdaki 8. indirim tutarı.
        /// </summary>
        public double indirim8tutar { get; set; }
        /// <summary>
        /// Stoğun satırdaki toplam indirim tutarı.
        /// </summary>
        public double indirimtutar { get; set; }
        /// <summary>
        /// Stoğun satırdaki indirimler düşüldükten sonraki net birim fiyatı.
        /// </summary>
        public double netbirimfiyat { get; set; }
        /// <summary>
        /// Stoğun satırdaki kdv yüzdesi.
        /// </summary>
        public double kdv { get; set; }
        /// <summary>
        /// Stoğun satırdaki verigi tutarı.
        /// </summary>
        public double vergitutar { get; set; }
        /// <summary>
        /// Stoğun satırdaki net tutarı. miktar*birimfiyat - iskonto tutarları düşülmüş.
        /// </summary>
        public double nettutar { get; set; }
        /// <summary>
        /// Satırdaki stoğun döviz birim fiyatı.
        /// </summary>
        public double dovizbirimfiyat { get; set; }
        /// <summary>
        /// Satırdaki stok miktar*dovizbirimfiyat brüt hesaplanmış tutar. İskontolar hariçendir.
        /// </summary>
        public double doviztutar { get; set; }
        /// <summary>
        /// Stoğun satırdaki indirimler düşüldükten sonraki net döviz birim fiyatı.
        /// </summary>
        public double doviznetbirimfiyat { get; set; }
        /// <summary>
        /// Satırdaki stoğun toplam indirim tutarı.
        /// </summary>
        public double dovizindirimtutar { get; set; }
        /// <summary>
        /// Stoğun satırdaki döviz olarak verigi tutarı.
        /// </summary>
        public double dovizvergitutar { get; set; }
        public string satiraciklama { get; set; }
        /// <summary>
        /// Stoğun satırdaki döviz olarak net tutarı. miktar*birimfiyat - iskonto tutarları düşülmüş.
        /// </summary>
        public double doviznettutar { get; set; }
        /// <summary>
        /// Satırdaki miktarın hesaplamalarda TL, Döviz... olarak kullanılması.
        /// </summary>
        public hesaplamayonu hesapyonu { get; set; }
        /// <summary>
        /// Tutarların virgülden sonra ne kadar basamağa yuvarlanacağının belirler.
        /// </summary>
        public int tutarbasamak { get; set; }
        /// <summary>
        /// Satır miktarı ve birim fiyatların virgülden sonra ne kadar basamağa yuvarlanacağının belirler.
        /// </summary>
        public int satirbasamak { get; set; }
        /// <summary>
        /// Hesaplamalarda kullanılan TL karşılığı kur.
        /// </summary>
        public double kurtl { get; set; }
        /// <summary>
        /// Faturadaki sıra numarası.
        /// </summary>
        public int sirano { get; set; }
        /// <summary>
        /// Girilen depo numarası.
        /// </summary>
        public int depono { get; set; }
        public int depono2 { get; set; }
        public stokhar()
        {
            depono = 1;
            depono2 = -1;
        }
        /// <summary>
        /// Sayıyı ayarlar.
        /// </summary>
        /// <param name="sayi">Ayarlanacak sayı.</param>
        /// <param name="basamak">Virgülden sonraki hane sayısı.</param>
        /// <returns></returns>
        private double Cevir(double sayi, int basamak)
        {
            // Math.Round defaults to banker's rounding, so an exact midpoint goes to the even
            // digit: 12.5 at 0 places gives 12, 13.5 gives 14.
            return Math.Round(sayi, basamak);
        }
        /// <summary>
        /// Stok kartındaki bilgileri yükler.
        /// </summary>
        /// <param name="s">Stok kartı</param>
        public void stokekle(stok s)
        {
            /* stok kartındaki bilgiler */
            this.barkod = s.BARKOD;
            // BARKODNO and STOKNO must have values; .Value throws on null.
            this.barkodno = s.BARKODNO.Value;
            this.stokadi = s.ADI;
            this.stokno = s.STOKNO.Value;

            /* ana ekrandaki ayarlar */
            this.hesapyonu = hesaplamayonu.hyTL;
            // The digits are copied now; later changes to genelayar do not reach rows already
            // filled.
            this.tutarbasamak = genelayar.tutarbasamak;
            this.satirbasamak = genelayar.satirbasamak;

            // Starts in TL at rate 1, so TL and currency figures match until a rate is set.
            this.kurtl = 1;
            this.sirano = 0;
            this.stokkod = s.KOD;
            this.satiraciklama = "";
        }

        /// <summary>
        /// Discounts cascade, each rate applying to what remains after the earlier ones. Example:
        /// tutar 100, indirim1 10, indirim2 10 gives 10 and 9, indirimtutar 19, nettutar 81. A zero
        /// rate adds nothing.
        /// </summary>
        private void TLSatirIskontosuHesapla()
        {
            double iskontoToplam = 0;
            iskontoToplam = iskontoToplam + (this.indirim1 * tutar / 100);
            this.indirim1tutar = this.indirim1 * tutar / 100;
            // Each amount is taken before iskontoToplam grows; swapping the pair would base it on
            // a remainder already reduced by itself.
            this.indirim2tutar = this.indirim2 * (tutar - iskontoToplam) / 100;
            iskontoToplam = iskontoToplam + (this.indirim2 * (tutar - iskontoToplam) / 100);
            this.indirim3tutar = this.indirim3 * (tutar - iskontoToplam) / 100;
            iskontoToplam = iskontoToplam + (this.indirim3 * (tutar - iskontoToplam) / 100);
            this.indirim4tutar = this.indirim4 * (tutar - iskontoToplam) / 100;
            iskontoToplam = iskontoToplam + (this.indirim4 * (tutar - iskontoToplam) / 100);
            this.indirim5tutar = this.indirim5 * (tutar - iskontoToplam) / 100;
            iskontoToplam = iskontoToplam + (this.indirim5 * (tutar - iskontoToplam) / 100);
            this.indirim6tutar = this.indirim6 * (tutar - iskontoToplam) / 100;
            iskontoToplam = iskontoToplam + (this.indirim6 * (tutar - iskontoToplam) / 100);
            this.indirim7tutar = this.indirim7 * (tutar - iskontoToplam) / 100;
            iskontoToplam = iskontoToplam + (this.indirim7 * (tutar - iskontoToplam) / 100);
            this.indirim8tutar = this.indirim8 * (tutar - iskontoToplam) / 100;
            iskontoToplam = iskontoToplam + (this.indirim8 * (tutar - iskontoToplam) / 100);
            this.indirimtutar = iskontoToplam;
            // Only the net is rounded; the step amounts and indirimtutar stay unrounded.
            this.nettutar = Cevir(tutar - iskontoToplam, tutarbasamak);
        }

        /// <summary>
        /// Same cascade on doviztutar. The running total stays in currency while the stored step
        /// amounts and indirimtutar are multiplied into TL. Example: doviztutar 100, kurtl 30,
        /// indirim1 10 gives indirim1tutar 300 and dovizindirimtutar 10.
        /// </summary>
        private void DovizSatirIskontosuHesapla()
        {
            double iskontoToplam = 0;
            this.indirim1tutar = this.indirim1 * doviztutar / 100 * kurtl;
            iskontoToplam = iskontoToplam + (this.indirim1 * doviztutar / 100);
            this.indirim2tutar = this.indirim2 * (doviztutar - iskontoToplam) / 100 * kurtl;
            iskontoToplam = iskontoToplam + (this.indirim2 * (doviztutar - iskontoToplam) / 100);
            this.indirim3tutar = this.indirim3 * (doviztutar - iskontoToplam) / 100 * kurtl;
            iskontoToplam = iskontoToplam + (this.indirim3 * (doviztutar - iskontoToplam) / 100);
            this.indirim4tutar = this.indirim4 * (doviztutar - iskontoToplam) / 100 * kurtl;
            iskontoToplam = iskontoToplam + (this.indirim4 * (doviztutar - iskontoToplam) / 100);
            this.indirim5tutar = this.indirim5 * (doviztutar - iskontoToplam) / 100 * kurtl;
            iskontoToplam = iskontoToplam + (this.indirim5 * (doviztutar - iskontoToplam) / 100);
            this.indirim6tutar = this.indirim6 * (doviztutar - iskontoToplam) / 100 * kurtl;
            iskontoToplam = iskontoToplam + (this.indirim6 * (doviztutar - iskontoToplam) / 100);
            this.indirim7tutar = this.indirim7 * (doviztutar - iskontoToplam) / 100 * kurtl;
            iskontoToplam = iskontoToplam + (this.indirim7 * (doviztutar - iskontoToplam) / 100);
            this.indirim8tutar = this.indirim8 * (doviztutar - iskontoToplam) / 100 * kurtl;
            iskontoToplam = iskontoToplam + (this.indirim8 * (doviztutar - iskontoToplam) / 100);
            this.indirimtutar = iskontoToplam * kurtl;
            this.dovizindirimtutar = Cevir(iskontoToplam, 3);
            this.doviznettutar = Cevir(doviztutar - iskontoToplam, tutarbasamak);
        }

        /// <summary>
        /// TL-driven path: the TL amount leads and currency figures are divided by kurtl. Example:
        /// birimfiyat 12.5, miktar 4, kurtl 25 gives tutar 50, doviztutar 2, dovizbirimfiyat 0.5. A
        /// zero miktar or kurtl yields Infinity or NaN, since double division does not throw.
        /// </summary>
        private void TLHesapla()
        {
            tutar = Cevir(birimfiyat * miktar, tutarbasamak);

            // Must follow the rounding of tutar, because the discounts and nettutar are based on
            // it.
            TLSatirIskontosuHesapla();

            doviztutar = Cevir(tutar / kurtl, tutarbasamak);
            dovizbirimfiyat = Cevir(doviztutar / miktar, satirbasamak);
            netbirimfiyat = Cevir(nettutar / miktar, satirbasamak);
            doviznettutar = Cevir(nettutar / kurtl, tutarbasamak);
            doviznetbirimfiyat = Cevir(doviznettutar / miktar, satirbasamak);

            // Works out to nettutar*kdv/100, taken as a positive value and rounded to 3 places
            // whatever tutarbasamak is. Example: nettutar 81, kdv 18 gives 14.58.
            vergitutar = Math.Abs(Cevir(nettutar - (nettutar * (((kdv / 100) + 1))), 3));
            this.dovizvergitutar = Cevir(vergitutar / kurtl, 3);
            this.dovizindirimtutar = Cevir(this.indirimtutar / kurtl, 3);
        }
        /// <summary>
        /// Currency-driven path: dovizbirimfiyat leads and TL follows by multiplying by kurtl.
        /// birimfiyat is recomputed from the rounded tutar, so it can differ slightly from
        /// dovizbirimfiyat*kurtl.
        /// </summary>
        private void DovizHesapla()
        {
            doviztutar = Cevir(dovizbirimfiyat * miktar, tutarbasamak);
            DovizSatirIskontosuHesapla();
            doviznetbirimfiyat = Cevir(doviznettutar / miktar, satirbasamak);

            tutar = Cevir(doviztutar * kurtl, tutarbasamak);
            birimfiyat = Cevir(tutar / miktar, satirbasamak);
            nettutar = Cevir(doviznettutar * kurtl, tutarbasamak);
            netbirimfiyat = Cevir(nettutar / miktar, satirbasamak);

            // VAT is found in currency first; the TL value is that rounded figure times kurtl.
            this.dovizvergitutar = Math.Abs(Cevir(doviznettutar - (doviznettutar * (((kdv / 100) + 1))), 3));
            this.vergitutar = Cevir(this.dovizvergitutar * kurtl, 3);
        }
        /// <summary>
        /// Satırdaki miktarı hesaplar.
        /// </summary>
        public void Hesapla()
        {
            // Any value other than hyDoviz takes the TL path.
            if (hesapyonu == hesaplamayonu.hyDoviz)
            {
                DovizHesapla();
            }
            else
            {
                TLHesapla();
            }
        }
    }
}
