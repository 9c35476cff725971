/*
 * Unit tests that fix the arithmetic of a stock line (stokhar.Hesapla), the document footer that
 * sums lines (dip.Hesapla), the Util lookups and the per-type document counters of ayar. Satir
 * builds every line with rate 2 and two rounding digits, so each expected foreign amount is the TL
 * amount halved. The counter test opens an Uygulama without a server, so the counters start fresh
 * in a temporary folder.
 */
using System.Collections.Generic;
using SelviVio.hareket;
using SelviVio.model;
using Xunit;

namespace SelviVio.Testler
{
    // İşlerin dayandığı kurallar: satır ve belge hesabı, Util, evrak numarası artışı.
    public class Kurallar
    {
        /// <summary>
        /// Unused discount slots stay zero; more than eight rates make CopyTo throw.
        /// </summary>
        static stokhar Satir(double miktar, double fiyat, double kdv, params double[] indirimler)
        {
            var s = new stokhar { miktar = miktar, birimfiyat = fiyat, kdv = kdv, kurtl = 2, tutarbasamak = 2, satirbasamak = 2 };
            var oranlar = new double[8];
            indirimler.CopyTo(oranlar, 0);
            s.indirim1 = oranlar[0]; s.indirim2 = oranlar[1]; s.indirim3 = oranlar[2]; s.indirim4 = oranlar[3];
            s.indirim5 = oranlar[4]; s.indirim6 = oranlar[5]; s.indirim7 = oranlar[6]; s.indirim8 = oranlar[7];
            return s;
        }

        [Fact]
        public void Satir_indirimleri_sirayla_kalan_tutara_uygulanir_kdv_net_tutardan_hesaplanir()
        {
            // Rates 10, 5 and 50 in the eighth slot: 300 less 30 leaves 270, less 13.5 leaves
            // 256.5, less 128.25 leaves the net of 128.25. VAT is 20% of that, 25.65, and the net
            // halved is 64.125, which is expected as 64.12.
            var s = Satir(3, 100, 20, 10, 5, 0, 0, 0, 0, 0, 50);
            s.Hesapla();
            Assert.Equal(300, s.tutar);
            Assert.Equal(30, s.indirim1tutar, 6);
            Assert.Equal(13.5, s.indirim2tutar, 6);
            Assert.Equal(128.25, s.indirim8tutar, 6);
            Assert.Equal(171.75, s.indirimtutar, 6);
            Assert.Equal(128.25, s.nettutar);
            Assert.Equal(42.75, s.netbirimfiyat);
            Assert.Equal(25.65, s.vergitutar);
            Assert.Equal(150, s.doviztutar);
            Assert.Equal(64.12, s.doviznettutar);
        }

        [Fact]
        public void Tutarlar_ayarlardaki_basamaga_yuvarlanir()
        {
            // 3 × 0.3333 = 0.9999 rounds to 1.000 at three digits. 3 × 0.3349 = 1.0047 rounds to
            // 1.00 at two, and halving that gives the foreign 0.5.
            var s = Satir(3, 0.3333, 0);
            s.tutarbasamak = 3;
            s.Hesapla();
            Assert.Equal(1.0, s.tutar);
            s.tutarbasamak = 2;
            s.birimfiyat = 0.3349;
            s.Hesapla();
            Assert.Equal(1.0, s.tutar);
            Assert.Equal(0.5, s.doviztutar);
        }

        [Fact]
        public void Doviz_yonunde_tl_tutarlar_kurdan_cikar_kdv_ve_indirimler_tl_yonundeki_gibi()
        {
            // Here dovizbirimfiyat is the base: 2 × 10 = 20, less 10% gives 18, with 3.6 VAT. Each
            // TL figure is its foreign value times rate 30, for example 540 and 108.
            var s = Satir(2, 0, 20, 10);
            s.hesapyonu = hesaplamayonu.hyDoviz;
            s.dovizbirimfiyat = 10;
            s.kurtl = 30;
            s.Hesapla();
            Assert.Equal(20, s.doviztutar);
            Assert.Equal(18, s.doviznettutar);
            Assert.Equal(600, s.tutar);
            Assert.Equal(300, s.birimfiyat);
            Assert.Equal(540, s.nettutar);
            Assert.Equal(60, s.indirim1tutar, 6);
            Assert.Equal(2, s.dovizindirimtutar, 6);
            Assert.Equal(3.6, s.dovizvergitutar, 6);
            Assert.Equal(108, s.vergitutar, 6);
        }

        [Fact]
        public void Belge_toplamlari_satirlardan_doviz_toplamlari_ilk_satirin_kurundan()
        {
            // The footer uses the global digit setting. The lines give 300 less 30 with 54 VAT,
            // and 50 with 5 VAT, so net is 320, VAT is 59, the total is 379, and the foreign
            // figures are these halved.
            genelayar.tutarbasamak = 2;
            var d = new dip();
            d.Hesapla(new List<stokhar> { Satir(3, 100, 20, 10), Satir(1, 50, 10) });
            Assert.Equal(350, d.aratoplam);
            Assert.Equal(30, d.indirimtoplam);
            Assert.Equal(320, d.nettutar);
            Assert.Equal(59, d.vergitutar);
            Assert.Equal(379, d.geneltoplam);
            Assert.Equal(4, d.toplamadet);
            Assert.Equal(189.5, d.dovizgeneltoplam);
            Assert.Equal(160, d.doviznettutar);
        }

        [Fact]
        public void Util_kur_depo_satis_ve_bicim()
        {
            Assert.Equal(1, Util.KurNo("TL"));
            Assert.Equal(2, Util.KurNo("$"));
            Assert.Equal(2, Util.KurNo("USD"));
            Assert.Equal(3, Util.KurNo("€"));
            Assert.Equal(1, Util.KurNo("GBP"));
            // A code with no match yields 0.
            genelayar.kullanici = new gkullanici { depolar = new List<depo> { new depo(), new depo { depono = 7, depokod = "ŞUBE" } } };
            Assert.Equal(7, Util.DepoNo("ŞUBE"));
            Assert.Equal(0, Util.DepoNo("YOK"));
            Assert.True(Util.SatisMi("Alış İade Faturası"));
            Assert.True(Util.SatisMi("Depo Transfer Fişi"));
            Assert.False(Util.SatisMi("Alış Faturası"));
            Assert.False(Util.SatisMi("Satış İade Faturası"));
            Assert.Equal(1234.5.ToString("N3"), Util.Formatla(1234.5, 3));
        }

        [Fact]
        public void Evrak_numarasi_turune_gore_artar()
        {
            using (new Uygulama(sunuculu: false))
            {
                var a = new ayar();
                a.EvrakArtir("Satış İrsaliyesi");
                a.EvrakArtir("Alış Faturası");
                a.EvrakArtir("Alış Faturası");
                a.EvrakArtir("Tahsilat");
                a.EvrakArtir("Siparis Alis");
                Assert.Equal(new[] { 2, 3, 2, 2 }, new[] { genelayar.cikisevraksira, genelayar.girisevraksira, genelayar.tahsilatsira, genelayar.siparissira });
                // A new ayar that loads 3 shows that EvrakArtir saved the counter, not just the
                // static field.
                var yeni = new ayar();
                yeni.Yukle();
                Assert.Equal(3, yeni.girisevraksira);
            }
        }
    }
}
