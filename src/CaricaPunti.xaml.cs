/*
 * Xamarin.Forms page that fills two text fields by camera scan and posts both codes to a REST
 * service. The constructor logs a tracking event and sizes the scan buttons from the screen
 * height. Each scan handler pushes a ZXing scanner page, and its first result is written into the
 * matching field. SendCodes reads the stored user JSON, sends the codes with its HashKey, and on
 * success replaces the stored user data with the server's response.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RestSharp;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Nornetix.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CaricaPunti : ContentPage
    {
        /// <summary>
        /// Static, so all instances share it; each new page reassigns it.
        /// </summary>
        static IEventTracker eventTracker;

        public CaricaPunti()
        {
            InitializeComponent();

            eventTracker = DependencyService.Get<IEventTracker>();
            eventTracker.SendEvent("caricamento_punti");

            var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
            // Scales 90 against a 1334-pixel reference height: on a 2668-pixel screen this gives
            // 180 pixels.
            var height = mainDisplayInfo.Height * 90 / 1334;
            var qrHeight = mainDisplayInfo.Height * 90 / 1334;

            // Doubles the value and divides by Density to get layout units: with 180 pixels and
            // density 2, the result is 180.
            height = (height * 2) / mainDisplayInfo.Density;
            qrHeight = (qrHeight * 2) / mainDisplayInfo.Density;

            btnBarcode.HeightRequest = height; 
            btnQRcode.HeightRequest = qrHeight;
        }

        /// <summary>
        /// Accepts only EAN-13 and EAN-8 symbols.
        /// </summary>
        private async void BarcodeClicked(object sender, EventArgs e) 
        {
            var options = new ZXing.Mobile.MobileBarcodeScanningOptions();
            options.PossibleFormats = new List<ZXing.BarcodeFormat>
            {
                ZXing.BarcodeFormat.EAN_13,
                ZXing.BarcodeFormat.EAN_8
            };

            var scanPage = new ZXing.Net.Mobile.Forms.ZXingScannerPage(options);
            scanPage.OnScanResult += (result) => {
                 // Stop analysis until we navigate away so we don't keep reading barcodes
                 scanPage.IsScanning = false;

                // The scan callback may run off the UI thread, so the pop and the text update are
                // marshalled to the main thread.
                Device.BeginInvokeOnMainThread(() => {
                    Navigation.PopAsync();
                    txtBarCode.Text = result.Text;
                });

             };
 
             await Navigation.PushAsync(scanPage);
        }


        /// <summary>
        /// Same flow as BarcodeClicked, but reads only QR codes and fills txtQRCode.
        /// </summary>
        private async void QRcodeClicked(object sender, EventArgs e) 
        {
            var options = new ZXing.Mobile.MobileBarcodeScanningOptions();
            options.PossibleFormats = new List<ZXing.BarcodeFormat>
            {
                ZXing.BarcodeFormat.QR_CODE
            };

            var scanPage = new ZXing.Net.Mobile.Forms.ZXingScannerPage(options);
            scanPage.OnScanResult += (result) => {
                 // Stop analysis until we navigate away so we don't keep reading barcodes
                 scanPage.IsScanning = false;

                Device.BeginInvokeOnMainThread(() => {
                    Navigation.PopAsync();
                    txtQRCode.Text = result.Text;
                });

             };
 
             await Navigation.PushAsync(scanPage);
        }

        private async void SendCodes(object sender, EventArgs e) 
        {
            // If no userInfo is stored, or its HashKey is empty, the method returns without any
            // message.
            if (Application.Current.Properties.ContainsKey("userInfo")) 
            {
                string info = Application.Current.Properties["userInfo"] as string;
                AppConfiguration.currentUser = JsonConvert.DeserializeObject<userInfo>(info);

                if (AppConfiguration.currentUser.HashKey.Length > 0) 
                {
                    ScanCode regData = new ScanCode();
                    regData.BarCode = txtBarCode.Text;
                    regData.QrCode = txtQRCode.Text;
                    regData.HashKey = AppConfiguration.currentUser.HashKey;

                    RestClient client = new RestClient();
                    client.BaseUrl = new Uri(AppConfiguration.baseUrl);
                    RestRequest Request = new RestRequest();
                    Request.Resource = "ScanCode";
                    // The JSON of ScanCode is the raw request body, posted to baseUrl plus
                    // "ScanCode".
                    Request.AddParameter("application/json", JsonConvert.SerializeObject(regData), ParameterType.RequestBody);
                    Request.Method = Method.POST;

                    var resp = await client.ExecuteAsync<userloginResponse>(Request);

                    // Data is null when the request or deserialization fails, so the transport
                    // error message is shown instead.
                    if (resp.Data == null)
                    {
                        await DisplayAlert("Errore", resp.ErrorMessage, "OK");
                        return;
                    }
                    // Only the string "0" counts as success.
                    if (resp.Data.StatusCode != "0") 
                    {
                        await DisplayAlert("Errore", resp.Data.StatusDescription, "OK");
                    } 
                    else 
                    {
                        // Persisting the response means later reads of userInfo, including the
                        // HashKey check above, use the server's returned user.
                        Application.Current.Properties["userInfo"] = JsonConvert.SerializeObject(resp.Data.Response);
                        await Application.Current.SavePropertiesAsync();

                        await Navigation.PushModalAsync(new NavigationPage(new CaricaPuntiSuccess(resp.Data.StatusDescription)));
                    } 
                } 
            }
        }
    }
}
