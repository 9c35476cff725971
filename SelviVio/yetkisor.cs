/*
 * Serializes the three constructor values as a yetki object, posts them to yetki.ashx, and keeps
 * the reply in sonuc. The reply follows postdata.Yap: the body on success, an empty string on
 * transport failure, or "0" on an error status.
 */
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace SelviVio
{
    public class yetkisor
    {
        readonly postdata p = new postdata();
        public model.yetki yetki { get; set; } = new model.yetki();
        public string sonuc { get; set; } = "";
        string json = "";
        public yetkisor(string _adi, string _sifre, string _bolum)
        {
            this.yetki.adi = _adi;
            this.yetki.bolum = _bolum;
            this.yetki.sifre = _sifre;
        }
        public async Task<string> Yap()
        {
            json = JsonConvert.SerializeObject(this.yetki);
            this.sonuc = await p.Yap("yetki.ashx", json);
            return this.sonuc;
        }
    }
}
