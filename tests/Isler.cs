/*
 * End-to-end xUnit scenarios build one Uygulama per using block, pass command strings to K or
 * credentials to Giris, and assert on the strings those calls return. The scenarios cover
 * settings, login, permissions, order scanning, customer accounts, document entry and collections.
 * Where persistence across restarts matters, the klasor path is kept from the first block and
 * passed to a second constructor call, so saved settings, remembered logins and unsaved drafts can
 * be read back. Server loss is forced mid-scenario with sunucu.Durdur or SunucuBoz before the
 * expected error text is checked. Several tests read or set the static genelayar fields directly,
 * notably kayitlimi, to get past license checks.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using SelviVio.model;
using Xunit;

namespace SelviVio.Testler
{
    // Her iş, kullanıcının yapacağı gibi konsol cihazından: menü, ayarlar, giriş, yetki, sipariş okutma,
    // cariler, hareket girişi ve tahsilat.
    public class Isler
    {
        /// <summary>
        /// Expected text after sunucu.Durdur. Matching the full message keeps these assertions from
        /// passing on some other error that also starts with "! Hata:".
        /// </summary>
        const string kopuk = "! Hata: Connection refused";

        /// <summary>
        /// Uses the "N2" standard format in the current culture: two decimals with group
        /// separators, so 1080 becomes "1,080.00" under en-US. Expected amounts built here
        /// therefore follow the culture the tests run under.
        /// </summary>
        static string N(double d)
        {
            return d.ToString("N2");
        }

        /// <summary>
        /// Deserializes fatura.json from the instance folder with Json.NET. File.ReadAllText throws
        /// if the file is absent, so call this only where a draft must exist.
        /// </summary>
        static hareket.fatura Taslak(Uygulama u)
        {
            return JsonConvert.DeserializeObject<hareket.fatura>(File.ReadAllText(Path.Combine(u.klasor, "fatura.json")));
        }

        [Fact]
        public void J1_acilis_menuyu_gosterir_ayar_dosyasini_yukler()
        {
            // A fresh temp folder is seeded with ayar.json before construction, so the two values
            // below can only come from reading that file at startup.
            var klasor = Directory.CreateTempSubdirectory("selvivio").FullName;
            File.WriteAllText(Path.Combine(klasor, "ayar.json"), "{\"satirbasamak\":3,\"barkodayraci\":\"/\"}");
            using (var u = new Uygulama(false, klasor))
            {
                Assert.Contains("araçlar: [Giriş]", u.ekran);
                Assert.Contains("ListViewMenu: 6 satır", u.ekran);
                // Each entry of the static menudata.menulist must appear on the opening screen,
                // alongside the six-row count above.
                foreach (var m in menudata.menulist) Assert.Contains(m.adi, u.ekran);
                // genelayar is static. xUnit runs the tests of one class one after another, so
                // these checks see what this instance's startup left there.
                Assert.Equal(3, genelayar.satirbasamak);
                Assert.Equal("/", genelayar.barkodayraci);
            }
        }

        [Fact]
        public void J2_ayarlar_kaydedilir_ve_yeniden_acilista_gorunur()
        {
            string klasor;
            using (var u = new Uygulama(false))
            {
                // The settings form is filled with a one-character separator and numeric fields,
                // which pass the validations tested in the next method.
                u.K("sec ListViewMenu 5", "yaz txtbarkodayrac /", "yaz txtsatirbasamak 3", "yaz txttahsilatsira 7", "isaretle stokmiktaruayari");
                Assert.Contains("! Bilgi: Kayıt Yapıldı", u.K("bas kaydettus"));
                // Dismissing the save notice with evet leads back to the home heading.
                Assert.Contains("=== SelviVio ===", u.K("evet"));
                klasor = u.klasor;
            }
            // Reusing the same folder means the values below must be read back from the ayar.json
            // written by the first instance.
            using (var u = new Uygulama(false, klasor))
            {
                var e = u.K("sec ListViewMenu 5");
                Assert.Contains("txtbarkodayrac: \"/\"", e);
                Assert.Contains("txtsatirbasamak: \"3\"", e);
                Assert.Contains("txttahsilatsira: \"7\"", e);
                Assert.Contains("stokmiktaruayari: [x]", e);
            }
        }

        [Fact]
        public void J2_bos_url_ayrac_ve_sayi_olmayan_alan_reddedilir()
        {
            using (var u = new Uygulama(false))
            {
                // Snapshot taken before any save attempt. Every attempt below is rejected, so the
                // file text must still equal it at the end.
                string once = File.ReadAllText(Path.Combine(u.klasor, "ayar.json"));
                Assert.Contains("URL Boş olamaz !", u.K("sec ListViewMenu 5", "yaz txturl", "bas kaydettus"));
                // The URL is filled first so the empty-URL check no longer fires; only then is the
                // two-letter separator "ab" rejected.
                Assert.Contains("Lütfen 1 Harf Kullanın", u.K("evet", "yaz txturl http://127.0.0.1:9/istek/", "yaz txtbarkodayrac ab", "bas kaydettus"));
                Assert.Contains("Barkod Ayracı Boş Olamaz", u.K("evet", "yaz txtbarkodayrac", "bas kaydettus"));
                // With a valid one-character separator, the non-numeric digit count is now the
                // only failing field.
                Assert.Contains("Lütfen Geçerli Bir Sayı Giriniz", u.K("evet", "yaz txtbarkodayrac *", "yaz txtsatirbasamak x", "bas kaydettus"));
                Assert.Contains("=== Ayarlar ===", u.K("evet"));
                Assert.Equal(once, File.ReadAllText(Path.Combine(u.klasor, "ayar.json")));
            }
        }

        [Fact]
        public void J3_demo_giris_korunan_sayfalari_acar_ve_hatirlanir()
        {
            string klasor;
            using (var u = new Uygulama(false))
            {
                // Before login, menu index 2 shows the login page.
                Assert.Contains("=== Giriş ===", u.K("sec ListViewMenu 2"));
                // Demo credentials with hatirla checked; reaching the home heading means login
                // succeeded.
                Assert.Contains("=== SelviVio ===", u.K("yaz txtkullanici demo", "yaz txtsifre demo", "isaretle hatirla", "bas giristus"));
                // After login, the same menu index opens the customer list instead of the login
                // page.
                Assert.Contains("=== Cari Listesi ===", u.K("sec ListViewMenu 2"));
                // Searching "x" returns four rows from the demo data.
                Assert.Contains("ListViewCariler: 4 satır", u.K("yaz txtara x", "gir txtara"));
                klasor = u.klasor;
            }
            using (var u = new Uygulama(false, klasor))
            {
                var e = u.K("bas Giriş");
                Assert.Contains("txtkullanici: \"demo\"", e);
                // The four-character password is shown as four asterisks.
                Assert.Contains("txtsifre: \"****\"", e);
                Assert.Contains("hatirla: [x]", e);
            }
        }

        [Fact]
        public void J3_sunucuyla_giris_yanlis_sifre_ve_ulasilamayan_sunucu()
        {
            using (var u = new Uygulama())
            {
                Assert.Contains("Kullanıcı adı veya şifresi Hatalı", u.Giris("ahmet", "yanlis"));
                // Only the password is retyped after dismissing the error, so the username typed
                // by Giris must still be in place.
                Assert.Contains("=== SelviVio ===", u.K("evet", "yaz txtsifre 1234", "bas giristus"));
                Assert.True(genelayar.girildimi);
                // Depots arrive in server order, MERKEZ before ŞUBE.
                Assert.Equal(new[] { "MERKEZ", "ŞUBE" }, genelayar.kullanici.depolar.Select(d => d.depokod));
                // kayitlimi is 0 after this login, which is why the save scenarios below set it to
                // 1 by hand.
                Assert.Equal(0, genelayar.kullanici.kayitlimi);
            }
            using (var u = new Uygulama(false))
            {
                // The same valid credentials fail on an instance built with false. The page stays
                // on login and girildimi stays false.
                var e = u.Giris("ahmet", "1234");
                Assert.Contains("=== Giriş ===", e);
                Assert.Contains("! Hata:", e);
                Assert.False(genelayar.girildimi);
            }
        }

        [Fact]
        public void J4_yetkisi_olmayan_bolum_acilmaz()
        {
            using (var u = new Uygulama())
            {
                u.Giris("ayse", "abcd");
                // The refused section leaves the user on the home page.
                var e = u.K("sec ListViewMenu 4");
                Assert.Contains("Bu bölüme girme yetkiniz yok", e);
                Assert.Contains("=== SelviVio ===", e);
                // The customer list itself is still allowed; only adding with "+" is refused, and
                // the list page stays open.
                Assert.Contains("=== Cari Listesi ===", u.K("evet", "sec ListViewMenu 2"));
                e = u.K("bas +");
                Assert.Contains("Bu bölüme girme yetkiniz yok", e);
                Assert.Contains("=== Cari Listesi ===", e);
            }
        }

        [Fact]
        public void J5_sevk_ve_kabul_edilecek_siparisler_listelenir()
        {
            using (var u = new Uygulama())
            {
                u.Giris("ahmet", "1234");
                // Menu index 0 lists two orders for this user; the row text is code, customer and
                // date.
                var e = u.K("sec ListViewMenu 0", "bas Listele");
                Assert.Contains("ListViewSiparisler: 2 satır", e);
                Assert.Contains("SS-1001 | ANADOLU OTO YEDEK PARÇA | 05.12.2026", e);
                // After geri, menu index 1 lists the single order awaiting acceptance.
                e = u.K("geri", "sec ListViewMenu 1", "bas Listele");
                Assert.Contains("Kabul Edilecek Siparişler", e);
                Assert.Contains("ListViewSiparisler: 1 satır", e);
                Assert.Contains("VS-2001 | BALKAN İTHALAT", e);
            }
            using (var u = new Uygulama(false))
            {
                u.Giris("demo", "demo");
                // The demo data supplies its own order row.
                Assert.Contains("AS-206713042 | ÖRNEK CARİ 01 | 16.12.2015", u.K("sec ListViewMenu 0", "bas Listele"));
            }
        }

        [Fact]
        public void J6_siparis_okutulur_ve_irsaliye_olusur()
        {
            using (var u = new Uygulama())
            {
                u.Giris("ahmet", "1234");
                var e = u.K("sec ListViewMenu 0", "bas Listele", "sec ListViewSiparisler 0");
                Assert.Contains("8690000000101 | FREN BALATASI ÖN | Kalan: 4 | Okutulan: 0", e);
                // A "2*" prefix scans two units, so Okutulan goes from 0 to 2.
                Assert.Contains("Okutulan: 2", u.K("yaz txtbarkod 2*8690000000101", "gir txtbarkod"));
                // Three more would make 5 against Kalan 4, so the scan is refused.
                Assert.Contains("Adet Fazla", u.K("yaz txtbarkod 3*8690000000101", "gir txtbarkod"));
                Assert.Contains("Bu Siparişte Yok", u.K("evet", "yaz txtbarkod 999", "gir txtbarkod"));
                // The echoed input is upper-cased, showing "ab*999" as "AB*999".
                Assert.Contains("AB*999 /  Bu Siparişte Yok", u.K("evet", "yaz txtbarkod ab*999", "gir txtbarkod"));
                // A prefix with no barcode, sent through barkodbutton, opens the Barkod Okut page.
                // The okut command then supplies the barcode, giving one unit of YAĞ FİLTRESİ.
                Assert.Contains("=== Barkod Okut ===", u.K("evet", "yaz txtbarkod 1*", "bas barkodbutton"));
                e = u.K("okut 8690000000118");
                Assert.Contains("FREN BALATASI ÖN | Kalan: 4 | Okutulan: 2", e);
                Assert.Contains("YAĞ FİLTRESİ | Kalan: 2 | Okutulan: 1", e);
                Assert.Contains("Kayıt için lisans alınız!", u.K("bas btnirsaliye"));

                // Setting the static field directly is what lets the delivery-note step pass the
                // license check.
                genelayar.kullanici.kayitlimi = 1;
                // A partial scan first warns about missing lines, then asks for confirmation, then
                // creates the note, each step dismissed with evet.
                Assert.Contains("Eksik Satırlar var", u.K("evet", "bas btnirsaliye"));
                Assert.Contains("İrsaliye Oluşturmak İstiyor musunuz", u.K("evet"));
                Assert.Contains("İrsaliye Oluşturuldu", u.K("evet"));
                // After creation, Kalan drops by what was scanned (4−2=2, 2−1=1) and Okutulan
                // resets to 0.
                e = u.K("evet", "bas Listele", "sec ListViewSiparisler 0");
                Assert.Contains("FREN BALATASI ÖN | Kalan: 2 | Okutulan: 0", e);
                Assert.Contains("YAĞ FİLTRESİ | Kalan: 1 | Okutulan: 0", e);
                // Scanning exactly the remainder, the unprefixed barcode counting one unit, skips
                // the missing-lines warning.
                e = u.K("yaz txtbarkod 2*8690000000101", "gir txtbarkod", "yaz txtbarkod 8690000000118", "gir txtbarkod", "bas btnirsaliye");
                Assert.Contains("İrsaliye Oluşturmak İstiyor musunuz", e);
                Assert.Contains("İrsaliye Oluşturuldu", u.K("evet"));
                // The fully shipped order leaves the list, so two rows become one.
                e = u.K("evet", "bas Listele");
                Assert.Contains("ListViewSiparisler: 1 satır", e);
                Assert.DoesNotContain("SS-1001", e);
                // The remaining order with nothing scanned has nothing to send.
                Assert.Contains("Gönderilecek Bir şey Yok !", u.K("sec ListViewSiparisler 0", "bas btnirsaliye"));

                u.sunucu.Durdur();
                // Once stopped, reopening the order fails. With no lines loaded, a known barcode
                // is then reported as not in the order.
                Assert.Contains(kopuk, u.K("evet", "geri", "sec ListViewSiparisler 0"));
                Assert.Contains("Bu Siparişte Yok", u.K("evet", "yaz txtbarkod 8690000000118", "gir txtbarkod"));
            }
        }

        [Fact]
        public void J7_cari_aranir_ve_secilen_cari_geri_verilir()
        {
            using (var u = new Uygulama())
            {
                u.Giris("ahmet", "1234");
                // Searching "e" returns two customers.
                var e = u.K("sec ListViewMenu 2", "yaz txtara e", "gir txtara");
                Assert.Contains("ListViewCariler: 2 satır", e);
                Assert.Contains("C001 | ANADOLU OTO YEDEK PARÇA", e);
                Assert.Contains("C002 | EGE MOTOR TİCARET", e);
                // The Durum context item opens a page titled with the customer's name.
                Assert.Contains("=== EGE MOTOR TİCARET ===", u.K("menu ListViewCariler 1 Durum"));
                // bascarikod opens the customer picker from the entry page. Searching, selecting
                // row 0 and pressing Seç fills the code and name fields there.
                e = u.K("geri", "geri", "sec ListViewMenu 3", "bas bascarikod", "yaz txtara ege", "gir txtara", "sec ListViewCariler 0", "bas Seç");
                Assert.Contains("txtcarikod: \"C002\"", e);
                Assert.Contains("txtcariadi: \"EGE MOTOR TİCARET\"", e);
            }
        }

        [Fact]
        public void J8_J9_ekstre_fatura_detayi_siparisler_ve_siparis_detayi()
        {
            using (var u = new Uygulama())
            {
                u.Giris("ahmet", "1234");
                var e = u.K("sec ListViewMenu 2", "yaz txtara C001", "gir txtara", "menu ListViewCariler 0 Ekstre");
                // Balance runs down the rows: 1080 debit, then 1000 credit leaves 80.
                Assert.Contains("CE-90 | Borç: " + N(1080) + " | Alacak: " + N(0) + " | Bakiye: " + N(1080) + " B", e);
                Assert.Contains("T-5 | Borç: " + N(0) + " | Alacak: " + N(1000) + " | Bakiye: " + N(80) + " B", e);
                // Detay on row 0 opens invoice CE-90, whose grand total matches the 1080 debit.
                e = u.K("menu listviewekstre 0 Detay");
                Assert.Contains("Satış Faturası  EvrakNo: CE-90", e);
                Assert.Contains("FREN BALATASI ÖN", e);
                Assert.Contains("Genel Toplam: " + N(1080), e);
                e = u.K("geri", "geri", "menu ListViewCariler 0 Siparişler");
                // The order row shows code, status, an empty field and the amount.
                Assert.Contains("SS-1001 | Açık |  | Tutar: " + N(3120), e);
                e = u.K("menu listviewekstre 0 Detay");
                Assert.Contains("listviewekstre: 2 satır", e);
                // A tax total of 520 within 3120 leaves 2600 before tax.
                Assert.Contains("Vergi Toplam: " + N(520), e);
                Assert.Contains("Genel Toplam: " + N(3120), e);
            }
        }

        [Fact]
        public void J8_J9_J13_sunucu_koparsa_ya_da_okunamayan_cevap_verirse_sayfalar_hatayi_gosterir()
        {
            using (var u = new Uygulama())
            {
                u.Giris("ahmet", "1234");
                u.K("sec ListViewMenu 2", "yaz txtara C001", "gir txtara", "menu ListViewCariler 0 Ekstre");
                // The statement is loaded before stopping, so only the following requests fail.
                u.sunucu.Durdur();
                var e = u.K("menu listviewekstre 0 Detay");
                Assert.Contains(kopuk, e);
                // The error page must not also contain the çalışıyor text.
                Assert.DoesNotContain("çalışıyor", e);
                Assert.Contains(kopuk, u.K("evet", "geri", "geri", "menu ListViewCariler 0 Siparişler"));
                Assert.Contains(kopuk, u.K("evet", "geri", "menu ListViewCariler 0 Ekstre"));
            }
            using (var u = new Uygulama())
            {
                u.Giris("ahmet", "1234");
                u.K("sec ListViewMenu 2", "yaz txtara C001", "gir txtara", "menu ListViewCariler 0 Siparişler");
                u.sunucu.Durdur();
                // The order detail request fails the same way as the invoice detail.
                Assert.Contains(kopuk, u.K("menu listviewekstre 0 Detay"));
            }
            using (var u = new Uygulama())
            {
                u.Giris("ahmet", "1234");
                // The stock list is reached through document entry for C001, then a search for
                // "balata".
                u.K("sec ListViewMenu 3", "yaz txtcarikod C001", "gir txtcarikod", "bas İleri", "bas tusbarkod", "yaz txtara balata", "gir txtara");
                u.sunucu.Durdur();
                Assert.Contains(kopuk, u.K("menu ListViewStoklar 0 Hareketler"));
                Assert.Contains(kopuk, u.K("evet", "geri", "menu ListViewStoklar 0 Fiyatlar"));
            }
            using (var u = new Uygulama())
            {
                u.Giris("ahmet", "1234");
                u.K("sec ListViewMenu 2", "yaz txtara C001", "gir txtara", "menu ListViewCariler 0 Ekstre");
                // SunucuBoz makes responses unparseable; "Unexpected character" is the start of
                // the Json.NET reader error.
                u.SunucuBoz();
                var e = u.K("menu listviewekstre 0 Detay");
                Assert.Contains("! Hata: Unexpected character", e);
                Assert.DoesNotContain("çalışıyor", e);
                Assert.Contains("! Hata: Unexpected character", u.K("evet", "geri", "geri", "menu ListViewCariler 0 Siparişler"));
            }
        }

        [Fact]
        public void J10_yeni_cari_kaydedilir_ve_bulunur()
        {
            using (var u = new Uygulama())
            {
                u.Giris("ahmet", "1234");
                var e = u.K("sec ListViewMenu 2", "bas +");
                // The starred item in each picker is the one preselected on a new customer form.
                Assert.Contains("Picker sehir: ANKARA | BURSA | *İSTANBUL* | İZMİR", e);
                Assert.Contains("Picker satici: *AHMET YILMAZ* | AYŞE KAYA | MEHMET DEMİR", e);
                // Saving with an empty name is refused before any confirmation.
                Assert.Contains("Cari Adı Boş Olamaz", u.K("bas kaydettusu"));
                Assert.Contains("Kayıt Yapmak İstiyor musunuz", u.K("evet", "yaz adi YENİ MÜŞTERİ", "sec sehir İZMİR", "bas kaydettusu"));
                Assert.Contains("Kayıt Yapıldı !", u.K("evet"));
                e = u.K("evet", "yaz txtara yeni", "gir txtara");
                Assert.Contains("ListViewCariler: 1 satır", e);
                // The row shows the name and the chosen city after a slash.
                Assert.Contains("YENİ MÜŞTERİ | /İZMİR", e);

                u.K("bas +", "yaz adi İKİNCİ MÜŞTERİ");
                u.sunucu.Durdur();
                // The failed save is reported after confirming.
                Assert.Contains("Hata Oluştu", u.K("bas kaydettusu", "evet"));
                e = u.K("evet");
                // Dismissing the failure stays on the Yeni Cari form with the typed name kept.
                Assert.Contains("=== Yeni Cari ===", e);
                Assert.Contains("adi: \"İKİNCİ MÜŞTERİ\"", e);
            }
        }

        [Fact]
        public void J11_cari_kodu_adi_dovizi_ve_kurlari_getirir()
        {
            using (var u = new Uygulama())
            {
                u.Giris("ahmet", "1234");
                // The date is set before the lookup. The lower-case code c002 still finds C002,
                // whose currency $ is preselected.
                var e = u.K("sec ListViewMenu 3", "tarih ptarih 05.12.2026", "yaz txtcarikod c002", "gir txtcarikod");
                Assert.Contains("txtcariadi: \"EGE MOTOR TİCARET\"", e);
                Assert.Contains("Picker comislemdovizi: TL | *$* | €", e);
                // Concatenating a double formats it in the current culture, so the expected
                // decimal separator matches N-style culture handling.
                Assert.Contains("txtdolar: \"" + 42.3 + "\"", e);
                Assert.Contains("txteur: \"" + 49.1 + "\"", e);
                // An emptied rate field blocks moving on with İleri.
                Assert.Contains("Lütfen Geçerli Bir Sayı Giriniz", u.K("yaz txtdolar", "bas İleri"));
                Assert.Contains("=== Hareket ===", u.K("evet"));
                // An unknown code reports that no customer was found.
                Assert.Contains("Aranan Cari Bulunamadı !", u.K("yaz txtcarikod X9", "gir txtcarikod"));
            }
        }

        [Fact]
        public void J11_yetkisi_olmayan_hareket_turu_reddedilir()
        {
            using (var u = new Uygulama())
            {
                u.Giris("ayse", "abcd");
                // ayse may not enter purchase invoices; the user stays on the Hareket page.
                var e = u.K("sec ListViewMenu 3", "yaz txtcarikod C001", "gir txtcarikod", "sec comistelemturu Alış Faturası", "bas İleri");
                Assert.Contains("Bu bölüme girme yetkiniz yok", e);
                Assert.Contains("=== Hareket ===", e);
                Assert.Contains("=== Hareket Girişi ===", u.K("evet", "sec comistelemturu Satış Faturası", "bas İleri"));
                // This user's depono is 2.
                Assert.Equal(2, genelayar.kullanici.depono);
            }
        }

        [Fact]
        public void J11_J14_kaydedilemeyen_hareket_sunulur_ve_devam_edilir()
        {
            string klasor;
            using (var u = new Uygulama())
            {
                u.Giris("ahmet", "1234");
                // A two-unit line is entered, then btnirsaliye leads to the save page before the
                // server is stopped.
                u.K("sec ListViewMenu 3", "yaz txtcarikod C001", "gir txtcarikod", "bas İleri", "yaz txtbarkod 2*8690000000101", "gir txtbarkod", "bas btnirsaliye");
                genelayar.kullanici.kayitlimi = 1;
                u.sunucu.Durdur();
                // The save fails after confirmation, leaving the draft in klasor for the next
                // instance.
                Assert.Contains("Hata Oluştu", u.K("bas tusileri", "evet"));
                klasor = u.klasor;
            }
            using (var u = new Uygulama(true, klasor))
            {
                u.Giris("ahmet", "1234");
                // Opening entry in the same folder finds the unsaved invoice and offers to restore
                // it.
                Assert.Contains("Kayıt Yapılmamış Fatura Bulundu", u.K("sec ListViewMenu 3"));
                var e = u.K("evet");
                Assert.Contains("=== Hareket Girişi ===", e);
                // The restored line keeps 2 × 500 = 1000.
                Assert.Contains("8690000000101 | 2 x " + N(500) + " = " + N(1000), e);
                Assert.Contains("Satır: 1", e);
            }
            using (var u = new Uygulama(true, klasor))
            {
                u.Giris("ahmet", "1234");
                u.sunucu.Durdur();
                // With the server stopped, accepting the restore reports the connection error.
                // After dismissing it, the draft line is still shown.
                Assert.Contains(kopuk, u.K("sec ListViewMenu 3", "evet"));
                Assert.Contains("8690000000101 | 2 x " + N(500) + " = " + N(1000), u.K("evet"));
            }
        }

        [Fact]
        public void J12_satirlar_indirimler_silme_aciklama_ve_taslak()
        {
            using (var u = new Uygulama())
            {
                u.Giris("ahmet", "1234");
                var e = u.K("sec ListViewMenu 3", "yaz txtcarikod C001", "gir txtcarikod", "bas İleri", "yaz txtbarkod 3*8690000000101", "gir txtbarkod");
                // 3 × 500 = 1500 with a 10% line discount leaves 1350. The total of 1620 is 1350 ×
                // 1.2.
                Assert.Contains("3 x " + N(500) + " = " + N(1500) + " | İsk %+10", e);
                Assert.Contains("alt_tltutar: TL: " + N(1620), e);
                Assert.Contains("Aranan Stok Bulunamadı !", u.K("yaz txtbarkod YOK", "gir txtbarkod"));

                // tusbarkod opens the stock search. tusartir on row 0 raises that row's quantity
                // to 2.
                e = u.K("evet", "bas tusbarkod", "yaz txtara fil", "gir txtara", "bas ListViewStoklar 0 tusartir");
                Assert.Contains("editadet=\"2\"", e);
                Assert.Contains("♪ ses çalındı", u.K("bas ListViewStoklar 0 tussepetekle"));
                e = u.K("geri");
                // The filter line adds 432 to the total (2052 − 1620).
                Assert.Contains("2 x " + N(200) + " = " + N(400), e);
                Assert.Contains("alt_tltutar: TL: " + N(2052), e);

                // A 5% second discount on 1350 is 67.5.
                Assert.Contains("stindirim2: \"" + N(67.5) + "\"", u.K("menu ListSatirlar 0 Satır İndirimleri", "yaz sindirim2 5", "gir sindirim2"));
                Assert.Contains("Lütfen Geçerli Bir Sayı Giriniz", u.K("yaz sindirim3", "gir sindirim3"));
                Assert.Contains("alt_tltutar: TL: " + N(1971), u.K("evet", "geri"));
                Assert.Equal(5, Taslak(u).satirlar[0].indirim2);
                Assert.Contains("Lütfen Geçerli Bir Sayı Giriniz", u.K("bas Dip İşlemleri", "yaz gindirim2 x", "gir gindirim2"));
                // A 2% document discount takes 1971 to 1931.58 (1971 × 0.98). It is stored as
                // indirim5 on every draft line.
                Assert.Contains("alt_tltutar: TL: " + N(1931.58), u.K("evet", "yaz gindirim2 0", "yaz gindirim1 2", "gir gindirim1", "geri"));
                Assert.All(Taslak(u).satirlar, s => Assert.Equal(2, s.indirim5));
                Assert.Contains("lblgeneltoplam: " + N(1931.58), u.K("bas Toplamlar"));

                Assert.Contains("Bu Satır Silinsinmi", u.K("geri", "menu ListSatirlar 0 Sil"));
                e = u.K("evet", "evet");
                Assert.Contains("ListSatirlar: 1 satır", e);
                // Only the filter line remains: 432 × 0.98 = 423.36, and the draft shrinks to one
                // line.
                Assert.Contains("alt_tltutar: TL: " + N(423.36), e);
                Assert.Single(Taslak(u).satirlar);

                u.K("menu ListSatirlar 0 Satır Açıklama", "cevap not1", "yaz txtbarkod 8690000000125", "gir txtbarkod");
                var taslak = Taslak(u);
                // The description stays on its own line; the new line has an empty one.
                Assert.Equal(new[] { "not1", "" }, taslak.satirlar.Select(s => s.satiraciklama));
            }
        }

        [Fact]
        public void J12_demo_stokekle_fiyat_listesinden_fiyat_alir()
        {
            using (var u = new Uygulama(false))
            {
                u.Giris("demo", "demo");
                // An empty barcode in demo mode opens Stok Ekle with two price rows.
                var e = u.K("sec ListViewMenu 3", "gir txtcarikod", "bas İleri", "gir txtbarkod");
                Assert.Contains("=== Stok Ekle ===", e);
                Assert.Contains("ListFiyatlar: 2 satır", e);
                e = u.K("sec ListFiyatlar 0");
                // Selecting price row 0 fills the TL price, compared through culture-formatted
                // concatenation.
                Assert.Contains("txttlfiyat: \"" + 101.69 + "\"", e);
                e = u.K("yaz txtmiktar 2", "bas tusekle");
                Assert.Contains("=== Hareket Girişi ===", e);
                // 2 × 101.69 = 203.38.
                Assert.Contains("2 x " + N(101.69) + " = " + N(203.38), e);
                // The demo flow writes no draft file.
                Assert.False(File.Exists(Path.Combine(u.klasor, "fatura.json")));
            }
        }

        [Fact]
        public void J13_stok_resmi_hareketleri_ve_diger_bilgileri()
        {
            using (var u = new Uygulama())
            {
                u.Giris("ahmet", "1234");
                var e = u.K("sec ListViewMenu 3", "yaz txtcarikod C001", "gir txtcarikod", "bas İleri", "bas tusbarkod", "yaz txtara balata", "gir txtara");
                Assert.Contains("ListViewStoklar: 1 satır", e);
                // The pattern accepts any port, and the trailing newline stops a longer id such as
                // 100 from matching.
                Assert.Matches("Image resim: http://127.0.0.1:[0-9]+/istek/resim.ashx\\?id=10\n", u.K("menu ListViewStoklar 0 Resim"));
                e = u.K("geri", "menu ListViewStoklar 0 Hareketler");
                Assert.Contains("=== S010 ===", e);
                Assert.Contains("EvrakNo: CE-90 | ANADOLU OTO YEDEK PARÇA", e);
                e = u.K("geri", "menu ListViewStoklar 0 Fiyatlar");
                // The stock details list the remaining quantity per depot and price lines with
                // currency.
                Assert.Contains("Kalan MERKEZ : 38", e);
                Assert.Contains("SATIŞ Fiyatı 2 : " + N(12) + " USD KDV HARİÇ", e);
            }
        }

        [Fact]
        public void J14_hareket_lisansla_kaydedilir()
        {
            using (var u = new Uygulama())
            {
                u.Giris("ahmet", "1234");
                var e = u.K("sec ListViewMenu 3", "yaz txtcarikod C001", "gir txtcarikod", "bas İleri", "yaz txtbarkod 2*8690000000101", "gir txtbarkod", "bas btnirsaliye");
                // The next sequence number gives CE-1, and the user's salesperson is preselected.
                Assert.Contains("txtevrakserisira: \"CE-1\"", e);
                Assert.Contains("comsaticilar: *AHMET YILMAZ*", e);
                Assert.Contains("Kayıt için lisans alınız!", u.K("yaz txtbelgeno B-7", "bas tusileri"));

                genelayar.kullanici.kayitlimi = 1;
                Assert.Contains("Kayıt Yapmak İstiyor musunuz", u.K("evet", "bas tusileri"));
                Assert.Contains("Kayıt Yapıldı", u.K("evet"));
                Assert.Contains("=== SelviVio ===", u.K("evet"));
                // A successful save removes the draft file.
                Assert.False(File.Exists(Path.Combine(u.klasor, "fatura.json")));
                // Using CE-1 moves the exit document counter to 2.
                Assert.Equal(2, genelayar.cikisevraksira);
                e = u.K("sec ListViewMenu 2", "yaz txtara C001", "gir txtara", "menu ListViewCariler 0 Ekstre");
                Assert.Contains("Satış Faturası | CE-1 | Borç: " + N(1080), e);
                // The new 1080 debit on top of the earlier 80 balance gives 1160.
                Assert.Contains("Bakiye: " + N(1160) + " B", e);
            }
        }

        [Fact]
        public void J15_tahsilat_nakit_cek_kredi_karti()
        {
            using (var u = new Uygulama())
            {
                u.Giris("ahmet", "1234");
                // The license check comes before any field validation.
                Assert.Contains("Kayıt için lisans alınız!", u.K("sec ListViewMenu 4", "bas tuskaydet"));
                genelayar.kullanici.kayitlimi = 1;
                // The checks then fire in order: amount first, then customer.
                Assert.Contains("Lütfen Geçerli Bir Sayı Giriniz !", u.K("evet", "bas tuskaydet"));
                Assert.Contains("Lütfen Bir Cari Seçiniz !", u.K("evet", "yaz txttltutar 100", "bas tuskaydet"));
                var e = u.K("evet", "yaz txtcarikod C002", "gir txtcarikod");
                Assert.Contains("txtcariadi: \"EGE MOTOR TİCARET\"", e);
                // The first cash box is preselected for the found customer.
                Assert.Contains("Picker comkasa: *MERKEZ KASA* | ŞUBE KASA", e);
                // An unknown code after a valid one clears the selection, so saving again asks for
                // a customer.
                Assert.Contains("Lütfen Bir Cari Seçiniz !", u.K("yaz txtcarikod X9", "gir txtcarikod", "evet", "bas tuskaydet"));
                u.K("evet", "yaz txtcarikod C002", "gir txtcarikod");

                // Choosing Çek shows the bank picker.
                Assert.Contains("Picker combankaadi: *AKBANK*", u.K("sec comcinsi Çek"));
                Assert.Contains("ŞubeNo Boş Olamaz !", u.K("bas tuskaydet"));
                // Leaving the check details with geri still requires them on save.
                Assert.Contains("Lütfen Çek Bilgilerini Giriniz !", u.K("evet", "geri", "bas tuskaydet"));
                // Switching to Nakit and back to Çek, filling every check field and saving leaves
                // the page on Tahsilat Giriş.
                e = u.K("evet", "sec comcinsi Nakit", "sec comcinsi Çek", "yaz txtsubeadi MERKEZ", "yaz txtsubeno 1", "yaz txthesapno 2", "yaz txtcekno 3", "yaz txtkeside İZMİR", "bas tuskaydet");
                Assert.Contains("=== Tahsilat Giriş ===", e);

                e = u.K("sec comcinsi Kredi Kartı");
                // Each card type and bank sets its own deduction rate; AKBANK also sets a 45-day
                // term.
                Assert.Contains("txtkesinti: \"" + 1.8 + "\"", e);
                e = u.K("sec combankaadi AKBANK");
                Assert.Contains("txtkesinti: \"" + 2.1 + "\"", e);
                Assert.Contains("txtvadegun: \"45\"", e);
                Assert.Contains("=== Tahsilat Giriş ===", u.K("bas tuskaydet"));

                // Back to cash with a fixed date, the save goes through confirmation.
                Assert.Contains("Kayıt Yapmak İstiyor musunuz", u.K("sec comcinsi Nakit", "tarih dateTimePicker1 03.12.2026", "bas tuskaydet"));
                Assert.Contains("Kayıt Yapıldı !", u.K("evet"));
                Assert.Contains("=== SelviVio ===", u.K("evet"));
                // Using T-1 moves the collection counter to 2.
                Assert.Equal(2, genelayar.tahsilatsira);
                e = u.K("sec ListViewMenu 2", "yaz txtara C002", "gir txtara", "menu ListViewCariler 0 Ekstre");
                // The collection appears on C002's statement as a 100 credit on the chosen date.
                Assert.Contains("03.12.2026 | Tahsilat (Nakit) | T-1 | Borç: " + N(0) + " | Alacak: " + N(100), e);
            }
        }
    }
}
