/*
 * Lets the user take a front-camera photo or pick one from the gallery, then POSTs it as base64
 * JSON to the "Saveimg" endpoint along with the code given to the constructor. Both button
 * handlers follow the same path. They initialize the media plugin, get a file and read it into
 * bytes with GetImageStreamAsBytes. They send the request and record a tracking event only when
 * the response status is "0". Finally they show the bytes in the image control and replace the
 * master-detail page with a Preventivi page whose URL carries the code and the current time. The
 * code and tracker are static, so every instance shares them.
 */
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Newtonsoft.Json;


namespace Nornetix.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class getphoto : ContentPage
    {
        private static IEventTracker eventTracker;
        /// <summary>
        /// Each constructor call overwrites this, and both handlers read it for the request body
        /// and the navigation URL.
        /// </summary>
        private static String kodice = "";
        public getphoto(String code)
		{
            kodice = code;
            InitializeComponent();
            // The tracker is fetched on each construction, and every new page sends
            // "open_getphoto" once.
            eventTracker = DependencyService.Get<IEventTracker>(DependencyFetchTarget.GlobalInstance);
                eventTracker.SendEvent("open_getphoto");
        }

        async void Button_Clicked(object sender, EventArgs e)
        {
            // Initialize is awaited before the capability checks, which read the plugin's state.
            await Plugin.Media.CrossMedia.Current.Initialize();

            if (!Plugin.Media.CrossMedia.Current.IsCameraAvailable || !Plugin.Media.CrossMedia.Current.IsTakePhotoSupported)
            {
                await DisplayAlert("No Camera", ":( No camera available.", "OK");
                return;
            }

            try { 
            // The photo is capped at 2000 pixels on its longer side and compressed at quality 75,
            // using the front camera.
            var file = await Plugin.Media.CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
            {
                SaveToAlbum = true,
                CompressionQuality = 75,
                CustomPhotoSize = 50,
                PhotoSize = Plugin.Media.Abstractions.PhotoSize.MaxWidthHeight,
                MaxWidthHeight = 2000,
                DefaultCamera = Plugin.Media.Abstractions.CameraDevice.Front
            });

                // A null file comes back when no photo was taken; the handler then returns without
                // uploading or navigating.
                if (file != null)
                {
                    byte[] immagine=null;
                    // The upload and event happen here, before the navigation below, so the photo
                    // is sent whether or not the Image ever loads it.
                    using (var stream = file.GetStream())
                        immagine = this.GetImageStreamAsBytes(stream);


                    userLogin userParam;
                    //Impostiamo il corpo del messaggio
                    userParam = new userLogin();
                    userParam.EMail = kodice;
                    // The image bytes travel as base64 in the Password field and the code in
                    // EMail; for example, 3 bytes become 4 characters.
                    userParam.Password = Convert.ToBase64String(immagine);

                    var client = new RestSharp.RestClient();
                    client.BaseUrl = new Uri(AppConfiguration.baseUrl);
                    var request = new RestSharp.RestRequest();
                    request.Resource = "Saveimg";
                    request.AddParameter("application/json", JsonConvert.SerializeObject(userParam), RestSharp.ParameterType.RequestBody);
                    request.Method = RestSharp.Method.POST;
                    var response = await client.ExecuteAsync<userloginResponse>(request);

                    // Data may be null, so the ?. makes a missing or unparsed body count as a
                    // non-"0" status, which only skips the event.
                    if (response.Data?.StatusCode == "0")
                    {
                        eventTracker = DependencyService.Get<IEventTracker>(DependencyFetchTarget.GlobalInstance);
                        eventTracker.SendEvent("photo_added");
                    }
                    // The lambda wraps the same array in a fresh MemoryStream each time the image
                    // source asks for it.
                    image.Source = ImageSource.FromStream(() => new MemoryStream(immagine));
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                // Any exception from capture, reading or upload shows this alert and returns
                // before navigation.
                await DisplayAlert("No Camera", ":( No camera available.", "OK");
                return;
            }

            string dtime = DateTime.Now.ToLongTimeString();
            // The long time string follows an &, for example "...aspx?ABC&10:15:30 AM", so visits
            // in different seconds get different URLs.
            string newpath = AppConfiguration.baseSiteUrl + "/riservata/preventivi/app-scheda-preventivo.aspx?" + kodice + "&" + dtime;
            App.MasterDetail.Detail = new NavigationPage(new Preventivi(newpath));

        }
        async void Button2_Clicked(object sender, EventArgs e)
        {
            await Plugin.Media.CrossMedia.Current.Initialize();

            // Without gallery support, the handler returns with no alert.
            if (!Plugin.Media.CrossMedia.Current.IsPickPhotoSupported)
            {
                return;
            }

            var file = await Plugin.Media.CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
            {
                SaveMetaData = false,
                PhotoSize = Plugin.Media.Abstractions.PhotoSize.MaxWidthHeight,
                MaxWidthHeight = 2000,
                CompressionQuality = 75,
                CustomPhotoSize = 50
            });

            // A null file means nothing was picked, so nothing is uploaded and the page stays.
            if (file == null)
            {
                return;
            }

            byte[] immagine = null;
            using (var stream = file.GetStream())
                immagine = this.GetImageStreamAsBytes(stream);


            userLogin userParam;
            //Impostiamo il corpo del messaggio
            userParam = new userLogin();
            userParam.EMail = kodice;
            userParam.Password = Convert.ToBase64String(immagine);

            var client = new RestSharp.RestClient();
            client.BaseUrl = new Uri(AppConfiguration.baseUrl);
            var request = new RestSharp.RestRequest();
            request.Resource = "Saveimg";
            request.AddParameter("application/json", JsonConvert.SerializeObject(userParam), RestSharp.ParameterType.RequestBody);
            request.Method = RestSharp.Method.POST;
            var response = await client.ExecuteAsync<userloginResponse>(request);

            if (response.Data?.StatusCode == "0")
            {
                eventTracker = DependencyService.Get<IEventTracker>(DependencyFetchTarget.GlobalInstance);
                eventTracker.SendEvent("gallery_added");
            }


            image.Source = ImageSource.FromStream(() => new MemoryStream(immagine));
           
            // Navigation runs after the upload whatever status the server returned.
            string dtime = DateTime.Now.ToLongTimeString();
            string newpath = AppConfiguration.baseSiteUrl + "/riservata/preventivi/app-scheda-preventivo.aspx?" + kodice + "&" + dtime;
            App.MasterDetail.Detail = new NavigationPage(new Preventivi(newpath));

        }

        /// <summary>
        /// Copies the stream into a byte array in 1 MiB chunks until Read returns 0. For example, a
        /// 2.5 MiB stream takes at least three reads, and an empty stream yields an empty array.
        /// The input is not disposed here, because the callers' using blocks do that.
        /// </summary>
        private byte[] GetImageStreamAsBytes(Stream input)
        {
            var buffer = new byte[1024 * 1024];
            using (var ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }

                return ms.ToArray();
            }
        }
    }

}
