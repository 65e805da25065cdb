// Stand-in for the ZXing.Net.Mobile.Forms scanner: a page that scans while IsScanning, reporting a
// code of one of the formats it was asked for. Deliver is the camera's part: the host hands it the
// code that was read.
using System.Collections.Generic;
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public List<BarcodeFormat> PossibleFormats { get; set; }
    }
}

namespace ZXing.Net.Mobile.Forms
{
    public delegate void ScanResultDelegate(Result result);

    public class ZXingScannerPage : ContentPage
    {
        readonly MobileBarcodeScanningOptions options;

        public ZXingScannerPage(MobileBarcodeScanningOptions options)
        {
            this.options = options;
        }

        public bool IsScanning { get; set; } = true;

        public event ScanResultDelegate OnScanResult;

        public void Deliver(Result result)
        {
            if (IsScanning && options.PossibleFormats.Contains(result.BarcodeFormat))
                OnScanResult?.Invoke(result);
        }
    }
}
