// Şirket sunucusunun yerine geçen küçük sunucu: 127.0.0.1 üzerinde /istek/NAME.ashx isteklerini, yanındaki
// veri.json'un uydurma verilerinden hesaplayarak cevaplar. Kaydedilenler (cari, hareket, tahsilat, sevk) bellekte
// tutulur ve sonraki cevapları değiştirir. Lisans vermez: her giriş cevabında kayitlimi 0'dır.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace sunucu
{
    public class Sunucu
    {
        class Yetkisiz : Exception { }

        static readonly byte[] bosresim = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");
        readonly JObject veri;
        readonly HttpListener dinleyici = new HttpListener();

        public Sunucu(int port)
        {
            veri = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "veri.json")));
            dinleyici.Prefixes.Add("http://127.0.0.1:" + port + "/istek/");
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 1001;
            new Sunucu(port).Baslat();
            Console.WriteLine("SelviVio sunucusu: http://127.0.0.1:" + port + "/istek/");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Baslat()
        {
            dinleyici.Start();
            Task.Run(async () =>
            {
                while (dinleyici.IsListening)
                {
                    HttpListenerContext istek;
                    try { istek = await dinleyici.GetContextAsync(); }
                    catch (Exception) { return; }
                    _ = Task.Run(() => Cevapla(istek));
                }
            });
        }

        public void Durdur()
        {
            dinleyici.Close();
        }

        void Cevapla(HttpListenerContext c)
        {
            string ad = c.Request.Url.AbsolutePath.Substring("/istek/".Length);
            byte[] cevap;
            c.Response.ContentType = "application/json; charset=utf-8";
            try
            {
                if (ad == "resim.ashx")
                {
                    c.Response.ContentType = "image/png";
                    cevap = bosresim;
                }
                else
                {
                    string govde = new StreamReader(c.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    lock (veri) cevap = Encoding.UTF8.GetBytes(Isle(ad, govde));
                }
            }
            catch (Yetkisiz)
            {
                c.Response.StatusCode = 401;
                c.Response.StatusDescription = "Yetkisiz Kullanici";
                cevap = new byte[0];
            }
            catch (KeyNotFoundException)
            {
                c.Response.StatusCode = 404;
                cevap = new byte[0];
            }
            c.Response.OutputStream.Write(cevap, 0, cevap.Length);
            c.Response.Close();
        }

        JArray Liste(string ad)
        {
            return (JArray)veri[ad];
        }

        static string Json(object o)
        {
            return JsonConvert.SerializeObject(o);
        }

        string Isle(string ad, string govde)
        {
            switch (ad)
            {
                case "turler.ashx": case "saticilar.ashx": case "sehirler.ashx": case "carianagruplar.ashx": case "cariozelgruplar.ashx":
                    return string.Join(";", Liste(ad.Replace(".ashx", "")));
                case "genelbankalistesi.ashx": return string.Join(";", Liste("genelbankalar"));
                case "kasa.ashx": return Json(Liste("kasalar"));
                case "bankalar.ashx": return Json(Liste("bankalar"));
                case "kullinicisaticiadi.ashx":
                    return (string)Liste("kullanicilar").FirstOrDefault(k => (string)k["adi"] == govde.Trim())?["saticiadi"] ?? "";
            }
            var j = JObject.Parse(govde);
            if (ad == "kullanici.ashx") return Giris(j);
            if (ad == "yetki.ashx")
            {
                var k = Kullanici(j);
                return k != null && k["bolumler"].Any(b => (string)b == (string)j["bolum"]) ? "1" : "0";
            }
            var kullanici = Kullanici(j["kullanici"]) ?? throw new Yetkisiz();
            switch (ad)
            {
                case "caribul.ashx": return CariBul((string)j["ara"], (bool)j["serbestara"]);
                case "kur.ashx": return Json(Kur((DateTime)j["tarih"]));
                case "carikaydet.ashx": return CariKaydet((JObject)j["cari"]);
                case "barkodbul.ashx": return BarkodBul((string)j["ara"], (bool)j["serbestara"], (int)j["carino"], (int)j["kullanici"]["depono"]);
                case "stokekstre.ashx": return StokEkstre((int)j["stokno"]);
                case "stokdigerbilgiler.ashx": return StokDigerBilgiler((int)j["stokno"]);
                case "ekstre.ashx": return Json(Ekstre((int)j["carino"]));
                case "faturadetay.ashx": return FaturaDetay((long)j["sirano"]);
                case "siparislistesi.ashx": return SiparisListesi((int)j["carino"]);
                case "siparisdetaygetir.ashx": return SiparisDetay((long)j["sirano"]);
                case "siparisbaslik.ashx": return SiparisBaslik((int)j["siparisturu"]);
                case "okutmasatir.ashx": return OkutmaSatir((long)j["idno"]);
                case "siparisal.ashx": return SiparisAl((JArray)j["satirlar"]);
                case "faturakaydet.ashx": return Kaydet("faturalar", "fatura", (JObject)j["fatura"], ((JObject)j["fatura"])["Baslik"]["cari"], ((JArray)j["fatura"]["satirlar"]).Count > 0 ? null : "Faturada satır yok");
                case "tahsilatkaydet.ashx": return Kaydet("tahsilatlar", "tahsilat", (JObject)j["tahsilat"], j["tahsilat"]["cari"], (double)j["tahsilat"]["tltutar"] > 0 ? null : "Tutar sıfırdan büyük olmalı");
            }
            throw new KeyNotFoundException(ad);
        }

        JToken Kullanici(JToken k)
        {
            return Liste("kullanicilar").FirstOrDefault(u => (string)u["adi"] == (string)k?["adi"] && (string)u["sifre"] == (string)k?["sifre"]);
        }

        string Giris(JObject j)
        {
            var k = Kullanici(j);
            if (k == null) return Json(new { sonuc = "0" });
            return Json(new
            {
                sonuc = "1", adi = k["adi"], sifre = k["sifre"], depokod = k["depokod"], alisfiyati = 1, ok = 1, faturaseri = "", irsaliyeseri = "",
                depolar = Liste("depolar").Where(d => k["depolar"].Any(n => (int)n == (int)d["depono"])),
                depono = k["depono"], eksisatis = k["eksisatis"], satici = false, kayitlimi = 0
            });
        }

        JToken Cari(JToken carino)
        {
            return Liste("cariler").FirstOrDefault(c => (int?)c["CARINO"] == (int?)carino);
        }

        // Türkçe büyük harf: i -> İ, ı -> I; aramalar harf büyüklüğüne bakmaz.
        static string Buyuk(string s)
        {
            return (s ?? "").Replace('i', 'İ').Replace('ı', 'I').ToUpperInvariant();
        }

        static bool Icerir(JToken t, string alan, string ara)
        {
            return Buyuk((string)t[alan]).Contains(Buyuk(ara));
        }

        JObject CariVer(JToken c)
        {
            var sonuc = (JObject)c.DeepClone();
            var ekstre = Ekstre((int)c["CARINO"]);
            double borc = ekstre.Sum(e => (double)e["borc"]), alacak = ekstre.Sum(e => (double)e["alacak"]);
            string durum = borc > alacak ? "B" : borc < alacak ? "A" : " ";
            sonuc["TLBORC"] = borc;
            sonuc["TLALACAK"] = alacak;
            sonuc["B_TLBAKIYE"] = sonuc["TLBAKIYE"] = Math.Round(Math.Abs(borc - alacak), 2);
            sonuc["DURUM"] = sonuc["TLD"] = durum;
            return sonuc;
        }

        string CariBul(string ara, bool serbestara)
        {
            var cariler = Liste("cariler");
            if (serbestara)
                return Json(cariler.Where(c => Icerir(c, "KOD", ara) || Icerir(c, "ADI", ara)).Select(CariVer));
            var cari = cariler.FirstOrDefault(c => Buyuk((string)c["KOD"]) == Buyuk(ara));
            return cari == null ? "{\"CARINO\": null}" : Json(CariVer(cari));
        }

        string CariKaydet(JObject cari)
        {
            if (string.IsNullOrWhiteSpace((string)cari["ADI"])) return "Cari Adı Boş Olamaz";
            if (Liste("cariler").Any(c => (string)c["KOD"] == (string)cari["KOD"])) return "Bu Kod Kullanılıyor: " + cari["KOD"];
            cari["CARINO"] = Liste("cariler").Max(c => (int)c["CARINO"]) + 1;
            Liste("cariler").Add(cari);
            return "1";
        }

        JToken Kur(DateTime tarih)
        {
            var kurlar = Liste("kurlar").OrderBy(k => (DateTime)k["tarih"]).ToList();
            var kur = kurlar.LastOrDefault(k => (DateTime)k["tarih"] <= tarih.Date) ?? kurlar.First();
            return new JObject { ["USD"] = kur["USD"], ["EUR"] = kur["EUR"] };
        }

        double KurTL(string kur)
        {
            var k = Kur(DateTime.Today);
            return kur == "USD" ? (double)k["USD"] : kur == "EUR" ? (double)k["EUR"] : 1;
        }

        IEnumerable<JToken> FaturaSatirlari()
        {
            return Liste("faturalar").SelectMany(f => f["fatura"]["satirlar"].Select(s => s));
        }

        // Depodaki miktar: açılış miktarı, satışlarla eksilir, alışlarla artar.
        double Kalan(JToken stok, int depono)
        {
            double kalan = (double?)stok["miktarlar"][depono.ToString()] ?? 0;
            foreach (var f in Liste("faturalar"))
                foreach (var s in f["fatura"]["satirlar"].Where(s => (int)s["stokno"] == (int)stok["STOKNO"] && (int)s["depono"] == depono))
                    kalan += (bool)f["fatura"]["satismi"] ? -(double)s["miktar"] : (double)s["miktar"];
            return kalan;
        }

        JObject StokVer(JToken stok, JToken cari, int depono)
        {
            var s = (JObject)stok.DeepClone();
            s.Remove("miktarlar");
            s["KALAN"] = s["depokalan"] = Kalan(stok, depono);
            int fiyatno = (int?)cari?["FIYATNO"] ?? 1;
            var f = stok["fiyatlar"].FirstOrDefault(x => (int)x["fiyatno"] == fiyatno && (string)x["cins"] == "SATIŞ")
                ?? stok["fiyatlar"].First(x => (string)x["cins"] == "SATIŞ");
            double kdv = (double)stok["KDV"], ind1 = (double?)cari?["INDIRIMORAN"] ?? 0;
            double fiyat = (double)f["fiyat"] * KurTL((string)f["kur"]);
            if ((string)f["kdv"] == "DAHİL") fiyat = fiyat / (1 + kdv / 100);
            fiyat = Math.Round(fiyat, 2);
            double net = Math.Round(fiyat * (1 - ind1 / 100), 2);
            s["fiyatlistesi"] = new JObject
            {
                ["fiyat"] = fiyat, ["ind1"] = ind1, ["ind2"] = 0, ["ind3"] = 0, ["ind4"] = 0, ["netfiyat"] = net,
                ["kdvdahil"] = Math.Round(net * (1 + kdv / 100), 2), ["varmi"] = true, ["kampanyalifiyat"] = 0
            };
            return s;
        }

        string BarkodBul(string ara, bool serbestara, int carino, int depono)
        {
            var cari = Cari(carino);
            var stoklar = Liste("stoklar");
            if (serbestara)
                return Json(stoklar.Where(s => Icerir(s, "KOD", ara) || Icerir(s, "ADI", ara) || Icerir(s, "BARKOD", ara)).Select(s => StokVer(s, cari, depono)));
            var stok = stoklar.FirstOrDefault(s => Buyuk((string)s["BARKOD"]) == Buyuk(ara));
            return stok == null ? "{\"STOKNO\": null}" : Json(StokVer(stok, cari, depono));
        }

        static string Indirimler(JToken s)
        {
            var oranlar = Enumerable.Range(1, 8).Select(i => (double?)s["indirim" + i] ?? 0).Where(o => o > 0).ToList();
            return oranlar.Count == 0 ? "" : "İsk %" + string.Join("+", oranlar);
        }

        static string Evrak(JToken baslik)
        {
            return baslik["evrakseri"] + "-" + baslik["evraksira"];
        }

        string StokEkstre(int stokno)
        {
            var satirlar = new JArray();
            foreach (var f in Liste("faturalar").Select(x => x["fatura"]))
                foreach (var s in f["satirlar"].Where(s => (int)s["stokno"] == stokno))
                {
                    double miktar = (double)s["miktar"], net = (double)s["nettutar"], vergi = (double)s["vergitutar"];
                    var cari = Cari(f["Baslik"]["cari"]["CARINO"]);
                    var satir = new JObject
                    {
                        ["TARIH"] = f["Baslik"]["tarih"], ["TIPI"] = f["Baslik"]["turadi"], ["EVRAKNO"] = Evrak(f["Baslik"]), ["SIRANO"] = s["sirano"],
                        ["MIKTAR"] = miktar, ["BIRIMFIYATI"] = s["birimfiyat"], ["TUTAR"] = s["tutar"], ["NETBIRIMFIYAT"] = Math.Round(net / miktar, 2),
                        ["NETTUTAR"] = net, ["VERGITUTAR"] = vergi, ["INDIRIMTOPLAM"] = s["indirimtutar"], ["CARIKOD"] = cari?["KOD"], ["CARIADI"] = cari?["ADI"],
                        ["kdvlitutar"] = net + vergi, ["indirimyazi"] = Indirimler(s)
                    };
                    for (int i = 1; i <= 8; i++) satir["INDIRIM" + i] = s["indirim" + i] ?? 0;
                    satirlar.Add(satir);
                }
            return Json(satirlar);
        }

        string StokDigerBilgiler(int barkodno)
        {
            var s = Liste("stoklar").First(x => (int)x["BARKODNO"] == barkodno);
            var satirlar = new List<object>
            {
                new { adi = "Kod", deger = s["KOD"] }, new { adi = "Adı", deger = s["ADI"] }, new { adi = "Barkod", deger = s["BARKOD"] },
                new { adi = "Birim", deger = s["BIRIM"] }, new { adi = "KDV %", deger = s["KDV"] }
            };
            satirlar.AddRange(Liste("depolar").Select(d => new { adi = "Kalan " + d["depokod"], deger = (JToken)Kalan(s, (int)d["depono"]) }));
            satirlar.AddRange(s["fiyatlar"].Select(f => new { adi = f["cins"] + " Fiyatı " + f["fiyatno"], deger = (JToken)(((double)f["fiyat"]).ToString("N2") + " " + f["kur"] + " KDV " + f["kdv"]) }));
            return Json(satirlar);
        }

        // Carinin hareketleri tarih sırasıyla: faturalar borç (alışlar alacak), tahsilatlar alacak, yürüyen bakiye.
        List<JObject> Ekstre(int carino)
        {
            var satirlar = new List<JObject>();
            foreach (var f in Liste("faturalar").Where(x => (int?)x["fatura"]["Baslik"]["cari"]["CARINO"] == carino))
            {
                var b = f["fatura"]["Baslik"];
                double tutar = (double)f["fatura"]["Dip"]["geneltoplam"];
                bool satis = (bool)f["fatura"]["satismi"];
                satirlar.Add(new JObject { ["tarih"] = b["tarih"], ["turadi"] = b["turadi"], ["evrak"] = Evrak(b), ["borc"] = satis ? tutar : 0, ["alacak"] = satis ? 0 : tutar, ["idno"] = f["idno"], ["fatura"] = 1 });
            }
            foreach (var t in Liste("tahsilatlar").Where(x => (int?)x["tahsilat"]["cari"]["CARINO"] == carino))
            {
                var h = t["tahsilat"];
                satirlar.Add(new JObject { ["tarih"] = h["tarih"], ["turadi"] = "Tahsilat (" + h["cins"] + ")", ["evrak"] = Evrak(h), ["borc"] = 0, ["alacak"] = h["tltutar"], ["idno"] = t["idno"], ["tahsilat"] = 1 });
            }
            satirlar = satirlar.OrderBy(s => (DateTime)s["tarih"]).ToList();
            double bakiye = 0;
            foreach (var s in satirlar)
            {
                bakiye = Math.Round(bakiye + (double)s["borc"] - (double)s["alacak"], 2);
                s["carino"] = carino;
                s["bakiye"] = bakiye;
                s["d"] = bakiye > 0 ? "B" : bakiye < 0 ? "A" : " ";
                s["bakiyeli"] = Math.Abs(bakiye).ToString("N2") + " " + s["d"];
            }
            return satirlar;
        }

        // Fatura ve sipariş detayının bir satırı (model.faturasatir ve model.siparisDETAYsatir aynı adları taşır).
        static JObject DetaySatir(JToken stok, double miktar, double fiyat, double tutar, double indirim, double kdv, string indirimler)
        {
            double net = tutar - indirim, vergi = Math.Round(net * kdv / 100, 2);
            return new JObject
            {
                ["STOKADI"] = stok["ADI"], ["BARKOD"] = stok["BARKOD"], ["FINISHKOD"] = stok["KOD"], ["MIKTAR"] = miktar, ["KDV"] = (int)kdv,
                ["STOKHAR_TLBIRIMFIYATI"] = fiyat, ["STOKHAR_TLTUTAR"] = tutar, ["STOKHAR_TOPLAMINDIRIM"] = indirim, ["tumindirimler"] = indirimler,
                ["STOKHAR_NETTLBIRIMFIYATI"] = Math.Round(net / miktar, 2), ["STOKHAR_NETTLTUTAR"] = net, ["STOKHAR_TLVERGI"] = vergi, ["kdvlitutar"] = net + vergi
            };
        }

        static JObject DetayBaslik(string turadi, string evrakno, JToken tarih, int vade, string satici, IList<JObject> satirlar)
        {
            double toplam = satirlar.Sum(s => (double)s["STOKHAR_TLTUTAR"]), net = satirlar.Sum(s => (double)s["STOKHAR_NETTLTUTAR"]), vergi = satirlar.Sum(s => (double)s["STOKHAR_TLVERGI"]);
            return new JObject
            {
                ["tarih"] = tarih, ["vade"] = ((DateTime)tarih).AddDays(vade), ["turadi"] = turadi, ["evrakno"] = evrakno, ["satici"] = satici,
                ["toplam"] = toplam, ["indirimtoplam"] = toplam - net, ["araatoplam"] = net, ["vergitoplam"] = vergi, ["geneltoplam"] = net + vergi
            };
        }

        JToken Stok(JToken stokno)
        {
            return Liste("stoklar").First(s => (int)s["STOKNO"] == (int)stokno);
        }

        string FaturaDetay(long idno)
        {
            var f = Liste("faturalar").First(x => (long)x["idno"] == idno)["fatura"];
            var b = f["Baslik"];
            var satirlar = f["satirlar"].Select(s => DetaySatir(Stok(s["stokno"]), (double)s["miktar"], (double)s["birimfiyat"], (double)s["tutar"], (double)s["indirimtutar"], (double)s["kdv"], Indirimler(s))).ToList();
            return Json(new { baslik = DetayBaslik((string)b["turadi"], Evrak(b), b["tarih"], (int?)Cari(b["cari"]["CARINO"])?["VADE"] ?? 0, (string)b["saticiadi"], satirlar), satirlar });
        }

        static double SiparisKalan(JToken s)
        {
            return (double)s["MIKTAR"] - (double)s["FATURAEDILEN"];
        }

        JToken Siparis(long idno)
        {
            return Liste("siparisler").First(x => (long)x["IDNO"] == idno);
        }

        static string SiparisTuru(JToken o)
        {
            return (int)o["TUR"] == 14 ? "Alınan Sipariş" : "Verilen Sipariş";
        }

        List<JObject> SiparisSatirlari(JToken o)
        {
            return o["satirlar"].Select(s => new { s, stok = Stok(s["STOKNO"]) })
                .Select(x => DetaySatir(x.stok, (double)x.s["MIKTAR"], (double)x.s["FIYAT"], (double)x.s["MIKTAR"] * (double)x.s["FIYAT"], 0, (double)x.stok["KDV"], "")).ToList();
        }

        string SiparisListesi(int carino)
        {
            var cari = Cari(carino);
            return Json(Liste("siparisler").Where(o => (int)o["CARINO"] == carino).Select(o => new
            {
                CARIKOD = cari["KOD"], TARIH = o["TARIH"], TURADI = SiparisTuru(o), EVRAKSERI = o["EVRAKSERI"], TIPI = o["TUR"], DEPOKOD = o["DEPOKOD"],
                KURSIMGE = "TL", CARIADI = cari["ADI"], EVRAKSIRA = o["EVRAKSIRA"], IDNO = o["IDNO"], EVRAK = o["EVRAKSERI"] + "-" + o["EVRAKSIRA"],
                TLTUTAR = SiparisSatirlari(o).Sum(s => (double)s["kdvlitutar"]), DURUM = o["satirlar"].Any(s => SiparisKalan(s) > 0) ? "Açık" : "Kapandı", CARINO = carino
            }));
        }

        string SiparisDetay(long idno)
        {
            var o = Siparis(idno);
            var satirlar = SiparisSatirlari(o);
            var cari = Cari(o["CARINO"]);
            return Json(new { baslik = DetayBaslik(SiparisTuru(o), o["EVRAKSERI"] + "-" + o["EVRAKSIRA"], o["TARIH"], (int)cari["VADE"], (string)cari["SATICIADI"], satirlar), satirlar });
        }

        string SiparisBaslik(int turu)
        {
            return Json(Liste("siparisler").Where(o => (int)o["TUR"] == turu && o["satirlar"].Any(s => SiparisKalan(s) > 0)).Select(o => new
            {
                tarih = o["TARIH"], evrak = o["EVRAKSERI"] + "-" + o["EVRAKSIRA"], cariadi = Cari(o["CARINO"])["ADI"], carino = o["CARINO"], depokod = o["DEPOKOD"],
                idno = o["IDNO"], evrakseri = o["EVRAKSERI"], evraksira = o["EVRAKSIRA"], carikod = Cari(o["CARINO"])["KOD"]
            }));
        }

        string OkutmaSatir(long idno)
        {
            var o = Siparis(idno);
            return Json(o["satirlar"].Select(s => new { s, stok = Stok(s["STOKNO"]) }).Select(x => new
            {
                OKUTULAN = 0, NOSU = x.s["NOSU"], TARIH = o["TARIH"], TUR = o["TUR"], MIKTAR = x.s["MIKTAR"], BARKOD = x.stok["BARKOD"], ADI = x.stok["ADI"],
                BARKODNO = x.stok["BARKODNO"], STOKNO = x.s["STOKNO"], KALAN = SiparisKalan(x.s), FATURAEDILEN = x.s["FATURAEDILEN"], IDNO = o["IDNO"]
            }));
        }

        // Okutulanlar siparişin kalanını düşürür; kalandan fazlası hiç işlenmeden geri çevrilir.
        string SiparisAl(JArray satirlar)
        {
            var eslesen = satirlar.Select(g => new { g, s = Siparis((long)g["IDNO"])["satirlar"].First(s => (int)s["NOSU"] == (int)g["NOSU"]) }).ToList();
            var fazla = eslesen.FirstOrDefault(e => (double)e.g["OKUTULAN"] > SiparisKalan(e.s));
            if (fazla != null) return "Adet Fazla: " + fazla.g["BARKOD"];
            foreach (var e in eslesen) e.s["FATURAEDILEN"] = (double)e.s["FATURAEDILEN"] + (double)e.g["OKUTULAN"];
            return "1";
        }

        string Kaydet(string liste, string alan, JObject kayit, JToken cari, string red)
        {
            if (red != null) return red;
            if (Cari(cari?["CARINO"]) == null) return "Cari Bulunamadı";
            long idno = Liste("faturalar").Concat(Liste("tahsilatlar")).Max(x => (long)x["idno"]) + 1;
            Liste(liste).Add(new JObject { ["idno"] = idno, [alan] = kayit });
            return "1";
        }
    }
}
