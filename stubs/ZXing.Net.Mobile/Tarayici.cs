// ZXing.Net.Mobile(.Forms) yerine geçen düz stand-in: tarayıcı sayfası kameranın yerini tutar. Cihazın `okut`
// komutu, sayfa tararken OnScanResult'ı o metnin ZXing.Result'ıyla tetikler; görüntü çözülmez.
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public List<BarcodeFormat> PossibleFormats { get; set; }
        public bool UseNativeScanning { get; set; }
        public int DelayBetweenContinuousScans { get; set; }
        public int DelayBetweenAnalyzingFrames { get; set; }
        public bool AutoRotate { get; set; }
    }
}

namespace ZXing.Net.Mobile.Forms
{
    public delegate void ScanResultDelegate(Result result);

    public class ZXingScannerPage : ContentPage
    {
        public ZXingScannerPage(ZXing.Mobile.MobileBarcodeScanningOptions options = null)
        {
            Title = "Barkod Okut";
        }

        public bool IsScanning { get; set; } = true;
        public event ScanResultDelegate OnScanResult;

        internal void Okut(string metin)
        {
            if (IsScanning) OnScanResult?.Invoke(new Result(metin, null, null, BarcodeFormat.All_1D));
        }
    }
}
