/*
 * Posts a JSON string to genelayar.url joined with a handler name, using the shared client, and
 * returns the response body as text. Failures are reported through hata and hatamesaj instead of
 * by throwing.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace SelviVio
{
    public class postdata
    {
        public string istek { get; set; }
        public string data { get; set; }
        public string sonuc { get; set; }
        public postdata()
        {
            hata = false;
            hatamesaj = "";
        }
        public bool hata { get; set; }
        public string hatamesaj { get; set; }
        public async Task<string> Yap(string _istek, string _data)
        {
            this.istek = _istek;
            this.data = _data;
            this.hata = false;
            var belgeler = string.Empty;
            var client = genelayar.client;
            // The handler name is appended to the base address as plain text, so for "yetki.ashx"
            // the URL is the base text followed directly by that name.
            var url = new Uri(genelayar.url + this.istek);
            var content = new StringContent((this.data), Encoding.UTF8, "application/json");
            HttpResponseMessage result = null;
            try
            {
                result = await client.PostAsync(url, content);
            }
            catch (Exception exx)
            {
                this.hata = true;
                this.hatamesaj = exx.Message;
                // A transport failure returns an empty string, while a non-success status below
                // returns "0", so callers can tell the two cases apart by the result as well as by
                // hata.
                return belgeler;
            }
            if (result.IsSuccessStatusCode)
            {
                belgeler = await result.Content.ReadAsStringAsync();
            }
            else
            {
                this.hata = true;
                this.hatamesaj = result.ReasonPhrase;
                belgeler = "0";
            }
            return belgeler;
        }
    }
}
