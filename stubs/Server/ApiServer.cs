// Stand-in for the app's REST API: the calls the app makes, each doing its work on the data it is
// sent. Customers, devices, loaded codes and photos are kept in memory; provinces, resellers and
// the product codes with their points come from data.json beside this file.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Server
{
    public class ApiServer
    {
        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { PropertyNamingPolicy = null };

        readonly Dictionary<string, string> provinces;
        readonly List<JsonObject> resellers;
        readonly Dictionary<string, int> codes;

        public List<JsonObject> Customers { get; } = new List<JsonObject>();

        public List<JsonObject> Devices { get; } = new List<JsonObject>();

        public HashSet<(string HashKey, string Code)> LoadedCodes { get; } = new HashSet<(string, string)>();

        public Dictionary<string, byte[]> Photos { get; } = new Dictionary<string, byte[]>();

        public List<string> PasswordRequests { get; } = new List<string>();

        /// <summary>The address the API answers on, ending in "/".</summary>
        public string Url { get; private set; }

        ApiServer()
        {
            using var stream = typeof(ApiServer).Assembly.GetManifestResourceStream("data.json");
            var data = JsonNode.Parse(stream).AsObject();
            provinces = data["Provinces"].Deserialize<Dictionary<string, string>>();
            resellers = data["Resellers"].AsArray().Select(r => r.AsObject()).ToList();
            codes = data["Codes"].Deserialize<Dictionary<string, int>>();
        }

        /// <summary>Starts the API on a free port of 127.0.0.1.</summary>
        public static ApiServer Start()
        {
            var server = new ApiServer();
            var builder = WebApplication.CreateSlimBuilder();
            // Plain HTTP on a free loopback port, not the https address in AppConfiguration;
            // PhoneHost.Start swaps baseUrl for this one.
            builder.WebHost.UseUrls("http://127.0.0.1:0");
            builder.Logging.ClearProviders();
            var app = builder.Build();
            app.MapPost("/Login", (JsonObject body) => server.Login(body));
            app.MapPost("/AddCustomer", (JsonObject body) => server.AddCustomer(body));
            app.MapPost("/NewPassword", (JsonObject body) => server.NewPassword(body));
            app.MapGet("/GetAllProvince", () => Answer("0", "", server.provinces.Keys.OrderBy(p => p)));
            app.MapGet("/GetRRegProv", () => server.ResellerRegions());
            app.MapPost("/GetResellersByProv", (JsonObject body) =>
                Answer("0", "", server.resellers.Where(r => Text(r, "ResProvince") == Text(body, "Province"))));
            app.MapPost("/ScanCode", (JsonObject body) => server.ScanCode(body));
            app.MapPost("/Device", (JsonObject body) => server.Device(body));
            app.MapPost("/Saveimg", (JsonObject body) => server.SaveImage(body));
            app.Start();
            server.Url = app.Urls.First() + "/";
            return server;
        }

        static IResult Answer(string code, string description, object response = null) =>
            Results.Json(new { StatusCode = code, StatusDescription = description, Response = response }, Json);

        static string Text(JsonObject o, string name) => (string)o[name] ?? "";

        JsonObject Customer(string hashKey) =>
            Customers.FirstOrDefault(c => hashKey != "" && Text(c, "HashKey") == hashKey);

        IResult Login(JsonObject body)
        {
            var customer = Customers.FirstOrDefault(c =>
                Text(c, "EMail") == Text(body, "EMail") && Text(c, "Password") == Text(body, "Password"));
            return customer == null
                ? Answer("1", "E-mail o password non corretti")
                : Answer("0", "", customer);
        }

        IResult AddCustomer(JsonObject body)
        {
            if (Text(body, "FirstName") == "" || Text(body, "EMail") == "" || Text(body, "Password") == "")
                return Answer("1", "Nome, e-mail e password sono obbligatori");
            if (Customers.Any(c => Text(c, "EMail") == Text(body, "EMail")))
                return Answer("2", "L'indirizzo e-mail è già registrato");
            var customer = (JsonObject)body.DeepClone();
            customer["HashKey"] = Guid.NewGuid().ToString("N");
            Customers.Add(customer);
            return Answer("0", "Registrazione completata", Text(customer, "HashKey"));
        }

        IResult NewPassword(JsonObject body)
        {
            if (!Customers.Any(c => Text(c, "EMail") == Text(body, "EMail")))
                return Answer("1", "L'indirizzo e-mail non risulta registrato");
            PasswordRequests.Add(Text(body, "EMail"));
            return Answer("0", "");
        }

        IResult ResellerRegions() => Answer("0", "", resellers
            .Select(r => Text(r, "ResProvince")).Distinct().OrderBy(p => p)
            .Select(p => new { Region = provinces[p], Province = p }));

        IResult ScanCode(JsonObject body)
        {
            var hashKey = Text(body, "HashKey");
            var customer = Customer(hashKey);
            if (customer == null)
                return Answer("1", "Utente inesistente");
            var sent = new[] { Text(body, "BarCode"), Text(body, "QrCode") }.Where(c => c != "").ToList();
            if (sent.Count == 0)
                return Answer("2", "Inserisci o scansiona un codice");
            foreach (var code in sent)
            {
                if (!codes.ContainsKey(code))
                    return Answer("3", $"Il codice {code} non è valido");
                if (LoadedCodes.Contains((hashKey, code)))
                    return Answer("4", $"Il codice {code} è già stato caricato");
            }
            foreach (var code in sent)
                LoadedCodes.Add((hashKey, code));
            return Answer("0", sent.Sum(c => codes[c]).ToString(), customer);
        }

        IResult Device(JsonObject body)
        {
            if (Customer(Text(body, "HashKey")) == null)
                return Answer("1", "Utente inesistente");
            Devices.Add(body);
            return Answer("0", "");
        }

        IResult SaveImage(JsonObject body)
        {
            var photo = new byte[Text(body, "Password").Length];
            if (!Convert.TryFromBase64String(Text(body, "Password"), photo, out var length))
                return Answer("1", "Immagine non valida");
            Photos[Text(body, "EMail")] = photo.Take(length).ToArray();
            return Answer("0", "");
        }
    }
}
