/*
 * Wraps the app's HTTP calls to one backend at AppDetail.ApiUrl and turns the JSON replies into
 * model objects. The cached read methods share one flow. Offline, they return the text last stored
 * in MonkeyCache's Barrel, or an empty default if none was stored. Online, they reuse an unexpired
 * entry or fetch, store the raw JSON and deserialize it with Newtonsoft.Json, returning the empty
 * default on any exception. Methods taking an ID record the last ID in Xamarin.Essentials
 * Preferences, so a cache key shared by all IDs is refetched when the ID changes. Most write
 * methods post JSON or multipart content, leave the server's reply in ResultMessage.Message and
 * return whether the status was a success. Login stores the "userId" preference that most URLs
 * embed, and SignOut blanks it.
 */
using MonkeyCache.FileStore;
using MyCoffeeApp.Models;
using QuanoTra.Models;
using Newtonsoft.Json;
using Refit;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using xamarinchatsr.Models;

using MyCoffeeApp.Shared.Models;
namespace MyCoffeeApp.Services
{
    /// <summary>
    /// Static holder for every backend call. Apart from the static constructor there is no setup
    /// step, but most methods read Preferences and AppDetail values at call time, so those must
    /// already be set.
    /// </summary>
    public static class ApiService
    {
/// <summary>
/// Runs once, before the class is first used, and builds the shared client that only the demo
/// methods at the end use. Any exception while building it is swallowed. In that case client stays
/// null, and GetAsync, AddCoffee and RemoveCoffee would throw when they touch it.
/// </summary>
static ApiService()
{
    ApiService.random = new Random();
    try
    {

                    var httpClientHandler = new HttpClientHandler();
                    // SecurityProtocol is a process-wide ServicePointManager setting, not a
                    // property of this handler. Limiting it to TLS 1.1 and 1.2 applies to every
                    // connection that follows it. Each request method below assigns the same value
                    // again before it creates its own client.
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

             

ApiService.client = new HttpClient(httpClientHandler);
                // BaseAddress lets the demo methods pass relative paths such as "api/Coffee".
                // Every other method builds an absolute URL from AppDetail.ApiUrl and does not use
                // this client at all.
                ApiService.client.BaseAddress = new Uri(AppDetail.ApiUrl);
    }
    catch
    {
    }
}
        /// <summary>
        /// Shared client created by the static constructor. Only GetAsync, AddCoffee and
        /// RemoveCoffee read it. The other methods declare a local named client or httpClient,
        /// which shadows this field inside their using blocks.
        /// </summary>
        static HttpClient client;

        /// <summary>
        /// Supplies the random Id that AddCoffee gives each new coffee. It is created in the static
        /// constructor before the try block, so it exists even if the client could not be built.
        /// </summary>
        static Random random;


        /// <summary>
        /// Fetches /Register and returns it as a TblApplicationUser, cached for one minute under
        /// "DortaToGetGovernorate". A fresh, empty TblApplicationUser is returned when the device
        /// is offline with nothing cached, or when any step throws; the exception is not passed on.
        /// </summary>
        public static async Task<TblApplicationUser> GetGovernorate()
        {
            TblApplicationUser _RegisterModel = new TblApplicationUser();
            try
            {


                // These values are fixed. mins feeds TimeSpan.FromMinutes below, giving a
                // one-minute entry. forceRefresh is always false here, so when the device is
                // online an unexpired entry is always reused.
                var mins = 1;
                var forceRefresh = false;


				var json = string.Empty;
				// Offline path: only the cache can answer. A null or blank entry means nothing
				// usable was stored, so the empty model is returned without trying a request.
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					json = Barrel.Current.Get<string>("DortaToGetGovernorate");
					if (string.IsNullOrWhiteSpace(json))
					{
						return _RegisterModel;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToGetGovernorate"))
				{
					// Online with an unexpired entry: the cached text is reused and no request is
					// sent.
					json = Barrel.Current.Get<string>("DortaToGetGovernorate");
				}

				// json is blank here only when the device is online and the entry was expired or
				// missing, because an offline call with a blank entry has already returned. An
				// offline call with a non-blank entry skips this block and uses the cached text
				// even if it has expired.
				if (string.IsNullOrWhiteSpace(json))
				{
                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    // This local client shadows the static field. The request goes out on a new client and
    // handler, and both are disposed when the block ends.
    using (var client = new HttpClient(httpClientHandler))
    {
					json = await client.GetStringAsync($"{AppDetail.ApiUrl}/Register");

                    }
}
					// The raw JSON text is cached rather than the object, so the offline path and
					// later calls can deserialize it again. The entry expires one minute after
					// this write.
					Barrel.Current.Add<string>("DortaToGetGovernorate", json, TimeSpan.FromMinutes(mins));
				}               
                // Deserializes either the cached text or the text just fetched. Malformed JSON
                // throws here and is handled by the catch below.
                return JsonConvert.DeserializeObject<TblApplicationUser>(json);
            }
            catch(Exception ex)
            {

                // Network errors, a non-success status (GetStringAsync throws on one) and JSON
                // errors all end here. The empty model goes back and the exception is neither
                // logged nor rethrown.
                return _RegisterModel;
}

}

/// <summary>
/// Posts the registration model as UTF-8 JSON to /FatherStudent/FatherStudentRegister. Returns true
/// only for a 2xx status. Either way the reply body is left in ResultMessage.Message for the caller
/// to show. There is no try/catch, so network errors reach the caller as exceptions.
/// </summary>
public static async Task<bool> RegisterUser(RegisterFatherModel register)
        {
            using(var httpClientHandler = new HttpClientHandler())
            {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var httpClient = new HttpClient(httpClientHandler))
    {

// The whole model is serialized with default Newtonsoft settings, so property names go out as
// declared on RegisterFatherModel.
var json = JsonConvert.SerializeObject(register);

StringContent stringContent = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync($"{AppDetail.ApiUrl}/FatherStudent/FatherStudentRegister", stringContent);

           // ResultMessage.Message is shared static state. Each posting method overwrites it with
           // its latest reply, so it has to be read right after the call that set it, before
           // another request replaces it.
           ResultMessage.Message = response.Content.ReadAsStringAsync().Result;
                 // IsSuccessStatusCode covers 200 to 299. Any other status, for example 400 for a
                 // rejected registration, gives false, and the body stored above carries the
                 // server's explanation.
                 if (!response.IsSuccessStatusCode)
            {
                return false;
            }
            return true; }
}
            }

        /// <summary>
        /// Posts the credentials to /FatherStudent/FatherStudentLogin. On a 2xx status the body is
        /// parsed as a Token, and its fields are copied into Preferences, which is how the later
        /// calls learn who is signed in. On failure nothing is stored, false is returned and the
        /// server text stays in ResultMessage.Message.
        /// </summary>
        public static async Task<bool> Login(QuanoTra.Models.LoginModel login)
        {
            using(var httpClientHandler = new HttpClientHandler())
            {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var httpClient = new HttpClient(httpClientHandler))
    {

var json = JsonConvert.SerializeObject(login);

StringContent stringContent = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync($"{AppDetail.ApiUrl}/FatherStudent/FatherStudentLogin", stringContent);

           ResultMessage.Message = response.Content.ReadAsStringAsync().Result;
                 if (!response.IsSuccessStatusCode)
            {
                return false;
            }

            // This is the same body already placed in ResultMessage.Message, now parsed as a
            // Token. If it is not valid Token JSON, the exception reaches the caller, because
            // there is no catch.
            var datajson = await response.Content.ReadAsStringAsync();
                    var result = JsonConvert.DeserializeObject<Token>(datajson);

         
          // Most URLs in this class append Preferences "userId", so every request after login
          // depends on this write. SignOut later resets it to an empty string.
          Preferences.Set("userId", result.user_Id);

// Stores the ToString() text of result.logged, so anyone reading "StudentLogged" gets a string
// back rather than the original value type.
Preferences.Set("StudentLogged", result.logged.ToString());  
          // The chat pages read the user's names and the teacher to write to from these keys.
          Preferences.Set("userName", result.user_Name);
          Preferences.Set("FullNam", result.full_Name);
          Preferences.Set("TeacherID", result.teacherID);
          


            return true; }
}
            }
        /// <summary>
        /// Loads the signed-in user's profile from /FatherStudent/Get/{userId}, sending the stored
        /// device info and app version as query values. It follows the same cache flow as
        /// GetGovernorate, under "DortaToGetProfile", but the entry lasts one second and the
        /// request sits behind a second connectivity check.
        /// </summary>
        public static async Task<TblApplicationUser> GetProfile()
        {
            TblApplicationUser _TblApplicationUser = new TblApplicationUser();
            try
            {


                var mins = 1;
                var forceRefresh = false;

			
				var json = string.Empty;
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					json = Barrel.Current.Get<string>("DortaToGetProfile");
					if (string.IsNullOrWhiteSpace(json))
					{
						return _TblApplicationUser;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToGetProfile"))
				{
					json = Barrel.Current.Get<string>("DortaToGetProfile");
				}

				if (string.IsNullOrWhiteSpace(json))
				{
                    // Connectivity is read a second time here. If it no longer reports Internet,
                    // json stays blank and no request is sent.
                    if (Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var client = new HttpClient(httpClientHandler))
    {
					// userId, DeviInfo and currentVersion come from Preferences and are inserted
					// as read. Any key never set becomes an empty string, giving URLs such as
					// "/Get/?MobileType=&AppVersion=".
					json = await client.GetStringAsync($"{AppDetail.ApiUrl}/FatherStudent/Get/" + Preferences.Get("userId", string.Empty) + "" + "?MobileType=" + Preferences.Get("DeviInfo", string.Empty) + "&AppVersion=" + Preferences.Get("currentVersion", string.Empty) + "");

                    }
}
                  
                     }
					// This write sits outside the inner connectivity check, so it runs whenever
					// json was blank on entry and stores whatever json holds at this point. With
					// mins = 1, TimeSpan.FromSeconds gives a one-second lifetime, so online calls
					// made more than a second apart refetch.
					Barrel.Current.Add<string>("DortaToGetProfile", json, TimeSpan.FromSeconds(mins));
				}               
                return JsonConvert.DeserializeObject<TblApplicationUser>(json);
            }
            catch(Exception ex)
            {

                return _TblApplicationUser;
}

}
/// <summary>
/// Returns the student groups linked to the phone number kept in Preferences "FatherFhone", cached
/// for one minute under "DortaToGetStudentData". An empty list comes back when the device is
/// offline with no cache, or on any failure.
/// </summary>
public static async Task<List<TblFatherStudentGroup>> GetStudentData()
        {
            List<TblFatherStudentGroup> TblLocalStudent = new List<TblFatherStudentGroup>();
            try
            {


                var mins = 1;
                var forceRefresh = false;


				var json = string.Empty;
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					json = Barrel.Current.Get<string>("DortaToGetStudentData");
					if (string.IsNullOrWhiteSpace(json))
					{
						return TblLocalStudent;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToGetStudentData"))
				{
					json = Barrel.Current.Get<string>("DortaToGetStudentData");
				}

				if (string.IsNullOrWhiteSpace(json))
				{
                    if (Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var client = new HttpClient(httpClientHandler))
    {
					// The phone number is read from Preferences at call time. If "FatherFhone" was
					// never set, the query ends in "?Phone=" with no value after it.
					json = await client.GetStringAsync($"{AppDetail.ApiUrl}/FatherStudent/FatherStudentGetData?Phone=" + Preferences.Get("FatherFhone", string.Empty) + "");

                    }
}
                  
                     }
					Barrel.Current.Add<string>("DortaToGetStudentData", json, TimeSpan.FromMinutes(mins));
				}               
                return JsonConvert.DeserializeObject<List<TblFatherStudentGroup>>(json);
            }
            catch(Exception ex)
            {

                return TblLocalStudent;
}

}
        /// <summary>
        /// Posts the edited user as JSON to /FatherStudent/PostEdit/{userId}. Returns whether the
        /// status was 2xx and leaves the reply in ResultMessage.Message. The "DortaToGetProfile"
        /// entry is not cleared here, though with its one-second lifetime the next online
        /// GetProfile soon refetches.
        /// </summary>
        public static async Task<bool> EdietProfile(TblApplicationUser Ediet)
        {
            using(var httpClientHandler = new HttpClientHandler())
            {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var httpClient = new HttpClient(httpClientHandler))
    {

             var json = JsonConvert.SerializeObject(Ediet);

            StringContent stringContent = new StringContent(json, Encoding.UTF8, "application/json");

            // The target ID comes from Preferences, not from the Ediet object. Whatever ID the
            // model carries, the edit is sent for the signed-in user.
            var response = await httpClient.PostAsync(AppDetail.ApiUrl + "/FatherStudent/PostEdit/" + Preferences.Get("userId", string.Empty) + "", stringContent);

                 ResultMessage.Message = response.Content.ReadAsStringAsync().Result;


            if (!response.IsSuccessStatusCode)
            {
                return false;
            }
            return true;}
}
        }

        /// <summary>
        /// Sends caller-built multipart content, unchanged, to /Student_Profile/PostImage/{userId}.
        /// The caller builds the form parts; this method only posts them, records the reply in
        /// ResultMessage.Message and reports a 2xx status as true.
        /// </summary>
        public static async Task<bool> UploadImage(MultipartFormDataContent content)
        {
            using(var httpClientHandler = new HttpClientHandler())
            {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var httpClient = new HttpClient(httpClientHandler))
    {


            var response = await httpClient.PostAsync($"{AppDetail.ApiUrl}/Student_Profile/PostImage/" + Preferences.Get("userId", string.Empty) + "", content);

                 ResultMessage.Message = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode)
            {
                return false;
            }
            return true;}
}
        }

        /// <summary>
        /// Same flow as EdietProfile, but the target is /FatherStudent/PostChangePassword/{userId}.
        /// Every property of the TblApplicationUser is serialized into the body, so the caller
        /// fills in the fields the change needs.
        /// </summary>
        public static async Task<bool> EdietPassword(TblApplicationUser Ediet)
        {
            using(var httpClientHandler = new HttpClientHandler())
            {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var httpClient = new HttpClient(httpClientHandler))
    {

             var json = JsonConvert.SerializeObject(Ediet);

            StringContent stringContent = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync(AppDetail.ApiUrl + "/FatherStudent/PostChangePassword/" + Preferences.Get("userId", string.Empty) + "", stringContent);

                 ResultMessage.Message = response.Content.ReadAsStringAsync().Result;


            if (!response.IsSuccessStatusCode)
            {
                return false;
            }
            return true;}
}
        }

        /// <summary>
        /// Tells the server the current user is signing out, by posting to /LoginFather/SignOut
        /// with the userId as StudentID. The local "userId" is blanked only after a 2xx reply. On
        /// failure it stays set and false is returned.
        /// </summary>
        public static async Task<bool> SignOut()
        {
            using(var httpClientHandler = new HttpClientHandler())
            {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var httpClient = new HttpClient(httpClientHandler))
    {
             // The body is a default LoginModel serialized to JSON; the identity travels only in
             // the query string.
             var json = JsonConvert.SerializeObject(new QuanoTra.Models.LoginModel());

            StringContent stringContent = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync($"{AppDetail.ApiUrl}/LoginFather/SignOut?StudentID=" + Preferences.Get("userId", string.Empty) + "", stringContent);

                 ResultMessage.Message = response.Content.ReadAsStringAsync().Result;


            if (!response.IsSuccessStatusCode)
            {
                return false;
            }


                // Blanking userId makes later URLs carry an empty ID. The other preferences Login
                // wrote, and every Barrel entry, are left unchanged by this method.
                Preferences.Set("userId",string.Empty);

            return true; }
}
        }
          /// <summary>
          /// Fetches one TblAdvice from /Student_Advice/GetAdvice under "DortaToGetAdvice". The URL
          /// carries no user or stage, and the entry lasts one second. An empty TblAdvice is
          /// returned offline with no cache, or on failure.
          /// </summary>
          public static async Task<TblAdvice> GetAdvice()
        {
            TblAdvice _TblAdvice = new TblAdvice();
            try
            {



                var mins = 1;
                var forceRefresh = false;

			
				var json = string.Empty;
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					json = Barrel.Current.Get<string>("DortaToGetAdvice");
					if (string.IsNullOrWhiteSpace(json))
					{
						return _TblAdvice;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToGetAdvice"))
				{
					json = Barrel.Current.Get<string>("DortaToGetAdvice");
				}

				if (string.IsNullOrWhiteSpace(json))
				{
                     if (Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {

                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var client = new HttpClient(httpClientHandler))
    {
					json = await client.GetStringAsync(AppDetail.ApiUrl + "/Student_Advice/GetAdvice");

                    }
}
                    }
					// TimeSpan.FromSeconds(1): the cached advice can be reused online for one
					// second, and it stays readable offline until it is replaced.
					Barrel.Current.Add<string>("DortaToGetAdvice", json, TimeSpan.FromSeconds(mins));
				}               
                return JsonConvert.DeserializeObject<TblAdvice>(json);
            }
            catch(Exception ex)
            {

                return _TblAdvice;
}

}
        /// <summary>
        /// Returns the student's notifications for the current AppDetail.StageID, cached for one
        /// second under "DortaToGetnewNotification". Offline with no cache, or after any failure,
        /// the result is an empty list.
        /// </summary>
        public static async Task<List<TblNotifyStudent>> GetnewNotification()
        {
            List<TblNotifyStudent> _TblNotifyStudent = new List<TblNotifyStudent>();
            try
            {


                var mins = 1;
                var forceRefresh = false;

			
				var json = string.Empty;
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					json = Barrel.Current.Get<string>("DortaToGetnewNotification");
					if (string.IsNullOrWhiteSpace(json))
					{
						return _TblNotifyStudent;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToGetnewNotification"))
				{
					json = Barrel.Current.Get<string>("DortaToGetnewNotification");
				}

				if (string.IsNullOrWhiteSpace(json))
				{
                     if (Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {

                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var client = new HttpClient(httpClientHandler))
    {
					// The user ID and AppDetail.StageID are both read when the URL is built, so a
					// change to either is picked up by the next request that actually goes out.
					json = await client.GetStringAsync(AppDetail.ApiUrl + $"/StudentNotification/GetStudentNotification/{Preferences.Get("userId", string.Empty)}?StageID={AppDetail.StageID}");

                    }
}
                    }
					Barrel.Current.Add<string>("DortaToGetnewNotification", json, TimeSpan.FromSeconds(mins));
				}               
                return JsonConvert.DeserializeObject<List<TblNotifyStudent>>(json);
            }
            catch(Exception ex)
            {

                return _TblNotifyStudent;
}

}
           /// <summary>
           /// Loads every notification for the user from /StudentNotification/SeeAll/{userId}. It
           /// uses the same offline-first flow under the key "DortaToSeeAll", with a one-second
           /// lifetime.
           /// </summary>
           public static async Task<List<TblNotifyStudent>> SeeAll()
        {
            List<TblNotifyStudent> _TblNotifyStudent = new List<TblNotifyStudent>();
            try
            {


                var mins = 1;
                var forceRefresh = false;

			
				var json = string.Empty;
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					json = Barrel.Current.Get<string>("DortaToSeeAll");
					if (string.IsNullOrWhiteSpace(json))
					{
						return _TblNotifyStudent;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToSeeAll"))
				{
					json = Barrel.Current.Get<string>("DortaToSeeAll");
				}

				// The blank check and the connectivity check share one condition here, so the
				// cache write below happens only when a request was actually attempted.
				if (string.IsNullOrWhiteSpace(json) && Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
				{
                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var client = new HttpClient(httpClientHandler))
    {
					json = await client.GetStringAsync(AppDetail.ApiUrl + "/StudentNotification/SeeAll/" + Preferences.Get("userId", string.Empty) + "");

                    }
}
					// Entry lifetime is one second, since FromSeconds receives mins = 1.
					Barrel.Current.Add<string>("DortaToSeeAll", json, TimeSpan.FromSeconds(mins));
				}               
                return JsonConvert.DeserializeObject<List<TblNotifyStudent>>(json);
            }
            catch(Exception ex)
            {

                return _TblNotifyStudent;
}

}

     /// <summary>
     /// Calls /StudentNotification/ReadAll/{userId} with GET and returns the list the server sends
     /// back. There is no try/catch and no Barrel use, so a non-success status makes GetStringAsync
     /// throw HttpRequestException to the caller.
     /// </summary>
     public static async Task<List<TblNotifyStudent>> ReadAllNotification()
        {
            using(var httpClientHandler = new HttpClientHandler())
            {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var httpClient = new HttpClient(httpClientHandler))
    {


            var response = await httpClient.GetStringAsync(AppDetail.ApiUrl + "/StudentNotification/ReadAll/" + Preferences.Get("userId", string.Empty) + "");
            return JsonConvert.DeserializeObject<List<TblNotifyStudent>>(response);}
}
}
/// <summary>
/// Fetches chat notifications from /StudentNotification/GetStudentChat/{userId}, cached for one
/// second under "DortaToGetnewChatNotification". Offline with no cache, or on failure, it returns
/// an empty list.
/// </summary>
public static async Task<List<Chat>> GetnewChatNotification()
        {
            List<Chat> _Chat = new List<Chat>();
            try
            {

                var mins = 1;
                var forceRefresh = false;

			
				var json = string.Empty;
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					json = Barrel.Current.Get<string>("DortaToGetnewChatNotification");
					if (string.IsNullOrWhiteSpace(json))
					{
						return _Chat;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToGetnewChatNotification"))
				{
					json = Barrel.Current.Get<string>("DortaToGetnewChatNotification");
				}

				// The combined condition means a blank entry is neither fetched nor written back
				// when connectivity is lost between the two checks.
				if (string.IsNullOrWhiteSpace(json) && Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
				{
                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var client = new HttpClient(httpClientHandler))
    {
					json = await client.GetStringAsync(AppDetail.ApiUrl + "/StudentNotification/GetStudentChat/" + Preferences.Get("userId", string.Empty) + "");

                    }
}
					Barrel.Current.Add<string>("DortaToGetnewChatNotification", json, TimeSpan.FromSeconds(mins));
				}               
                return JsonConvert.DeserializeObject<List<Chat>>(json);
            }
            catch(Exception ex)
            {

                return _Chat;
}

}
        /// <summary>
        /// Loads the student's chat messages from /ChatStudent/GetStudentChat/{userId} under
        /// "DortaToGetAllChatMessage", with a one-second lifetime. The path differs from
        /// GetnewChatNotification's only in its controller segment, and each method keeps its own
        /// cache key.
        /// </summary>
        public static async Task<List<Chat>> GetAllChatMessage()
        {
            List<Chat> _Chat = new List<Chat>();
            try
            {

                var mins = 1;
                var forceRefresh = false;

			
				var json = string.Empty;
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					json = Barrel.Current.Get<string>("DortaToGetAllChatMessage");
					if (string.IsNullOrWhiteSpace(json))
					{
						return _Chat;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToGetAllChatMessage"))
				{
					json = Barrel.Current.Get<string>("DortaToGetAllChatMessage");
				}

				if (string.IsNullOrWhiteSpace(json))
				{
                    if (Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {

                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var client = new HttpClient(httpClientHandler))
    {
					json = await client.GetStringAsync(AppDetail.ApiUrl + "/ChatStudent/GetStudentChat/" + Preferences.Get("userId", string.Empty) + "");

                    }
}
                    }
					// As in GetProfile, this write sits outside the inner connectivity check, so
					// it runs whenever json was blank on entry.
					Barrel.Current.Add<string>("DortaToGetAllChatMessage", json, TimeSpan.FromSeconds(mins));
				}               
                return JsonConvert.DeserializeObject<List<Chat>>(json);
            }
            catch(Exception ex)
            {

                return _Chat;
}

}
        /// <summary>
        /// Posts one chat message to /ChatStudent/SaveMessage. On a 2xx status the reply is parsed
        /// as a Token, and ResultMessage.Message is replaced with its ChatStudentID value, so
        /// callers read that value there instead of the raw body. On failure the raw body stays.
        /// </summary>
        public static async Task<bool> SaveStudentMessage(Chat chat)
        {
            using(var httpClientHandler = new HttpClientHandler())
            {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var httpClient = new HttpClient(httpClientHandler))
    {
             var datajson = JsonConvert.SerializeObject(chat);

            StringContent stringContent = new StringContent(datajson, Encoding.UTF8, "application/json");
             var response = await httpClient.PostAsync(AppDetail.ApiUrl + "/ChatStudent/SaveMessage", stringContent);

             ResultMessage.Message = response.Content.ReadAsStringAsync().Result;

        if(!response.IsSuccessStatusCode)
        {
        return false;
        }

            var json = await response.Content.ReadAsStringAsync();
            // If a success body is not valid Token JSON, this throws. There is no catch, so the
            // exception reaches the caller after ResultMessage.Message already holds the raw text.
            var result = JsonConvert.DeserializeObject<Token>(json);

// This second assignment replaces the raw body written just above. After a successful save,
// ResultMessage.Message holds only the ChatStudentID value.
ResultMessage.Message = result.ChatStudentID;


                       return true;}
}
        }

    /// <summary>
    /// Posts the chat object as JSON to /ChatStudent/Delete/{MessageID}. The path carries MessageID
    /// and the body carries the whole chat object. Returns whether the status was 2xx, with the
    /// reply left in ResultMessage.Message.
    /// </summary>
    public static async Task<bool> DeleteStudentMessage(int MessageID, Chat chat)
        {
            using(var httpClientHandler = new HttpClientHandler())
            {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var httpClient = new HttpClient(httpClientHandler))
    {
             var datajson = JsonConvert.SerializeObject(chat);

            StringContent stringContent = new StringContent(datajson, Encoding.UTF8, "application/json");
             var response = await httpClient.PostAsync(AppDetail.ApiUrl + $"/ChatStudent/Delete/{MessageID}", stringContent);

             ResultMessage.Message = response.Content.ReadAsStringAsync().Result;
        if (!response.IsSuccessStatusCode)
            {
                return false;
            }
            return true; }
}
        }
        /// <summary>
        /// Posts the chat object to /ChatStudent/Read/{userId}, records the reply in
        /// ResultMessage.Message and returns whether the status was 2xx. Nothing is cached or
        /// cleared.
        /// </summary>
        public static async Task<bool> SeeStudentMessage(Chat chat)
        {
            using(var httpClientHandler = new HttpClientHandler())
            {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var httpClient = new HttpClient(httpClientHandler))
    {
             var datajson = JsonConvert.SerializeObject(chat);

            StringContent stringContent = new StringContent(datajson, Encoding.UTF8, "application/json");
             var response = await httpClient.PostAsync(AppDetail.ApiUrl + "/ChatStudent/Read/" + Preferences.Get("userId", string.Empty) + "", stringContent);

             ResultMessage.Message = response.Content.ReadAsStringAsync().Result;

        if (!response.IsSuccessStatusCode)
            {
                return false;
            }
            return true; }
}
        }

        #region "GetStageChat"
/// <summary>
/// GET /StudentNotification/GetStageChat with the user and AppDetail.StageID in the query,
/// deserialized into ChatStageCount items. There is no cache and no catch, so request and JSON
/// errors reach the caller.
/// </summary>
public static async Task<List<ChatStageCount>> GetnewChatStageNotification()
        {
            using(var httpClientHandler = new HttpClientHandler())
            {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var httpClient = new HttpClient(httpClientHandler))
    {

            var response = await httpClient.GetStringAsync(AppDetail.ApiUrl
                   + $"/StudentNotification/GetStageChat?StudentID={Preferences.Get("userId", string.Empty)}&StageID={AppDetail.StageID}");
            return JsonConvert.DeserializeObject<List<ChatStageCount>>(response);
        }
}
}
/// <summary>
/// Loads stage chat messages for AppDetail.StageID and the user directly from the server on every
/// call. There is no Barrel entry, and errors are not caught.
/// </summary>
public static async Task<List<TblChatStage>> GetStageChat()
        {
            using(var httpClientHandler = new HttpClientHandler())
            {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var httpClient = new HttpClient(httpClientHandler))
    {

            var response = await httpClient.GetStringAsync(AppDetail.ApiUrl + $"/ChatStage/GetStageChat?StageID={AppDetail.StageID}&StudentID={Preferences.Get("userId", string.Empty)}");
            return JsonConvert.DeserializeObject<List<TblChatStage>>(response);}
}
}

/// <summary>
/// Stage-chat counterpart of SaveStudentMessage. It posts to /ChatStage/SaveMessage and, after a
/// 2xx status, replaces ResultMessage.Message with the Token's ChatStageID as text.
/// </summary>
public static async Task<bool> SaveMessage(TblChatStage chat)
        {
            using(var httpClientHandler = new HttpClientHandler())
            {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var httpClient = new HttpClient(httpClientHandler))
    {

                var datajson = JsonConvert.SerializeObject(chat);

            StringContent stringContent = new StringContent(datajson, Encoding.UTF8, "application/json");
             var response = await httpClient.PostAsync(AppDetail.ApiUrl + "/ChatStage/SaveMessage", stringContent);

             ResultMessage.Message = response.Content.ReadAsStringAsync().Result;

        if(!response.IsSuccessStatusCode)
        {
        return false;
        }

        var json = await response.Content.ReadAsStringAsync();
            var result = JsonConvert.DeserializeObject<Token>(json);

            // ResultMessage.Message receives strings throughout this class, so ChatStageID is
            // converted with ToString() before it is stored.
            ResultMessage.Message = result.ChatStageID.ToString();

                       return true;}
}
        }
          /// <summary>
          /// Posts the stage-chat object to /ChatStage/Delete/{MessageID}. The path ID and the JSON
          /// body go together in one request. The reply is left in ResultMessage.Message, and a 2xx
          /// status gives true.
          /// </summary>
          public static async Task<bool> DeleteStageChat(int MessageID, TblChatStage chat)
        {
            using(var httpClientHandler = new HttpClientHandler())
            {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var httpClient = new HttpClient(httpClientHandler))
    {
             var datajson = JsonConvert.SerializeObject(chat);

            StringContent stringContent = new StringContent(datajson, Encoding.UTF8, "application/json");
             var response = await httpClient.PostAsync(AppDetail.ApiUrl + $"/ChatStage/Delete/{MessageID}", stringContent);

             ResultMessage.Message = response.Content.ReadAsStringAsync().Result;

        if (!response.IsSuccessStatusCode)
            {
                return false;
            }
            return true; }
}
        }


        /// <summary>
        /// Posts caller-built multipart content to /ChatStage/SaveUrl for the current user and
        /// AppDetail.StageID. On success, the reply's ChatStageID and ChatUrl are stored in
        /// AppDetail's static fields, which is how the caller gets them back. ResultMessage.Message
        /// keeps the raw body.
        /// </summary>
        public static async Task<bool> UploadStageChat(MultipartFormDataContent content)
        {
            using(var httpClientHandler = new HttpClientHandler())
            {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var httpClient = new HttpClient(httpClientHandler))
    {


            var response = await httpClient.PostAsync(AppDetail.ApiUrl
                    + $"/ChatStage/SaveUrl?StudentID={Preferences.Get("userId", string.Empty)}&StageID={AppDetail.StageID}", content);

                 ResultMessage.Message = response.Content.ReadAsStringAsync().Result;

            if (!response.IsSuccessStatusCode)
            {
                return false;
            }

             
            var json = await response.Content.ReadAsStringAsync();
            var result = JsonConvert.DeserializeObject<Token>(json);

                  // These writes happen only after a 2xx status and a Token parse that did not
                  // throw. After a failure, AppDetail keeps whatever ChatStageID and ChatUrl it
                  // held before.
                  AppDetail.ChatStageID=result.ChatStageID;
            AppDetail.ChatUrl=result.ChatUrl;
                  

            return true;}
}
        }
        /// <summary>
        /// Posts the stage-chat object to /ChatStage/Read, with AppDetail.StageID and the user ID
        /// in the query. Returns whether the status was 2xx.
        /// </summary>
        public static async Task<bool> ReadStageMessage(TblChatStage chat)
        {
            using(var httpClientHandler = new HttpClientHandler())
            {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var httpClient = new HttpClient(httpClientHandler))
    {
             var datajson = JsonConvert.SerializeObject(chat);

            StringContent stringContent = new StringContent(datajson, Encoding.UTF8, "application/json");
             var response = await httpClient.PostAsync(AppDetail.ApiUrl 
                    + $"/ChatStage/Read?StageID={AppDetail.StageID}&StudentID={Preferences.Get("userId", string.Empty)}", stringContent);

             ResultMessage.Message = response.Content.ReadAsStringAsync().Result;

        if (!response.IsSuccessStatusCode)
            {
                return false;
            }
            return true; }
}
        }
#endregion
        /// <summary>
        /// Loads the monthly lecture list from /Student_Lecture/GetLectureMonth for the current
        /// stage and user, cached for one second under "DortaToGetAllVedios". Returns an empty list
        /// when offline without cache, or on failure.
        /// </summary>
        public static async Task<List<TblLecture>> GetAllVedios()
        {
            List<TblLecture> _TblLecture = new List<TblLecture>();
            try
            {



                var mins = 1;
                var forceRefresh = false;


				var json = string.Empty;
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					json = Barrel.Current.Get<string>("DortaToGetAllVedios");
					if (string.IsNullOrWhiteSpace(json))
					{
						return _TblLecture;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToGetAllVedios"))
				{
					json = Barrel.Current.Get<string>("DortaToGetAllVedios");
				}

				if (string.IsNullOrWhiteSpace(json))
				{
                     if (Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {

                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var client = new HttpClient(httpClientHandler))
    {
					json = await client.GetStringAsync(AppDetail.ApiUrl + $"/Student_Lecture/GetLectureMonth?StageID={AppDetail.StageID}&StudentID={Preferences.Get("userId", string.Empty)}");

                    }
}
                    }
					// This write sits outside the inner connectivity check. Its lifetime is one
					// second, since FromSeconds receives mins = 1.
					Barrel.Current.Add<string>("DortaToGetAllVedios", json, TimeSpan.FromSeconds(mins));
				}               
                return JsonConvert.DeserializeObject<List<TblLecture>>(json);
            }
            catch(Exception ex)
            {

                return _TblLecture;
}

}
        /// <summary>
        /// Same flow as GetAllVedios, but for course lectures from
        /// /Student_Lecture/GetLectureCourse. It uses its own key, "DortaToGetAllCourceVedios",
        /// with a one-second lifetime.
        /// </summary>
        public static async Task<List<TblLecture>> GetAllCourceVedios()
        {
            List<TblLecture> _TblLecture = new List<TblLecture>();
            try
            {



                var mins = 1;
                var forceRefresh = false;


				var json = string.Empty;
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					json = Barrel.Current.Get<string>("DortaToGetAllCourceVedios");
					if (string.IsNullOrWhiteSpace(json))
					{
						return _TblLecture;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToGetAllCourceVedios"))
				{
					json = Barrel.Current.Get<string>("DortaToGetAllCourceVedios");
				}

				if (string.IsNullOrWhiteSpace(json))
				{
                     if (Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {

                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var client = new HttpClient(httpClientHandler))
    {
					json = await client.GetStringAsync(AppDetail.ApiUrl + $"/Student_Lecture/GetLectureCourse?StageID={AppDetail.StageID}&StudentID={Preferences.Get("userId", string.Empty)}");

                    }
}
                    }
					Barrel.Current.Add<string>("DortaToGetAllCourceVedios", json, TimeSpan.FromSeconds(mins));
				}               
                return JsonConvert.DeserializeObject<List<TblLecture>>(json);
            }
            catch(Exception ex)
            {

                return _TblLecture;
}

}
         /// <summary>
         /// Loads the videos of one lecture. Every lecture shares the single
         /// "DortaToGetAllVediosLink" entry, so the preference "GetAllVediosLinkLectureID" records
         /// which lecture's ID was last requested. Returns an empty list offline with no usable
         /// cache, or on failure.
         /// </summary>
         public static async Task<List<TblLectureVideo>> GetAllVediosLink(int LectureID, int CourseID)
        {
            List<TblLectureVideo> _TblLectureVideo = new List<TblLectureVideo>();
            try
            {

            var forceRefresh = false;
var GetAllVediosLinkLectureID = Preferences.Get("GetAllVediosLinkLectureID", string.Empty);
// Sets forceRefresh. A blank stored ID (first call, or cleared by the catch) or a different ID
// means the cached entry may hold another lecture's videos, so the new ID is stored and the cache
// is skipped. Example: the last call was for lecture 3 and this call is for 8. "3" differs from
// "8", so the preference becomes "8" and a fresh request is made. A second call with 8 matches,
// and an unexpired entry is reused.
if (Preferences.Get("GetAllVediosLinkLectureID", string.Empty) == string.Empty)
{
Preferences.Set("GetAllVediosLinkLectureID", LectureID.ToString());
forceRefresh = true;
}
else if (Preferences.Get("GetAllVediosLinkLectureID", string.Empty) == LectureID.ToString())
{
forceRefresh = false;
}
else
{
Preferences.Set("GetAllVediosLinkLectureID", LectureID.ToString());
forceRefresh = true;
}

                var mins = 1;


				var json = string.Empty;
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					json = Barrel.Current.Get<string>("DortaToGetAllVediosLink");
					// Offline with forceRefresh set, the cached text may belong to another
					// lecture, so an empty list is returned instead of possibly mismatched videos.
					if (string.IsNullOrWhiteSpace(json) || forceRefresh)
					{
						return _TblLectureVideo;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToGetAllVediosLink"))
				{
					json = Barrel.Current.Get<string>("DortaToGetAllVediosLink");
				}

				if (string.IsNullOrWhiteSpace(json))
				{
                     if (Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {

                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var client = new HttpClient(httpClientHandler))
    {
					json = await client.GetStringAsync(AppDetail.ApiUrl + $"/Student_Lecture/GetLectureVideo?LectureID={LectureID}&StudentID={Preferences.Get("userId", string.Empty)}");

                    }
}
                    }
					// One-second lifetime (FromSeconds with mins = 1) for the shared entry.
					Barrel.Current.Add<string>("DortaToGetAllVediosLink", json, TimeSpan.FromSeconds(mins));
				}               
                return JsonConvert.DeserializeObject<List<TblLectureVideo>>(json);
            }
            catch(Exception ex)
            {

                // Blanking the stored ID makes the next call refresh, because a blank preference
                // always sets forceRefresh. Otherwise the preference could name a lecture whose
                // data never reached the cache.
                Preferences.Set("GetAllVediosLinkLectureID", string.Empty);
                return _TblLectureVideo;
}

}
        /// <summary>
        /// Loads the files attached to one lecture from /Student_Lecture/GetLectureFile. It uses
        /// the same lecture-ID guard as GetAllVediosLink, but with its own preference and a
        /// one-minute entry under "DortaToGetLectureFile".
        /// </summary>
        public static async Task<List<TblLectureFile>> GetLectureFile(int LectureID)
        {
            List<TblLectureFile> _TblLectureFile = new List<TblLectureFile>();
            try
            {

            var forceRefresh = false;
var LectureFileLectureID = Preferences.Get("GetLectureFileLectureID", string.Empty);
// The stored lecture ID ties the shared "DortaToGetLectureFile" entry to one lecture. A different
// ID skips the cache.
if (Preferences.Get("GetLectureFileLectureID", string.Empty) == string.Empty)
{
Preferences.Set("GetLectureFileLectureID", LectureID.ToString());
forceRefresh = true;
}
else if (Preferences.Get("GetLectureFileLectureID", string.Empty) == LectureID.ToString())
{
forceRefresh = false;
}
else
{
Preferences.Set("GetLectureFileLectureID", LectureID.ToString());
forceRefresh = true;
}
                var mins = 1;


				var json = string.Empty;
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					json = Barrel.Current.Get<string>("DortaToGetLectureFile");
					// With forceRefresh set, the cached files may belong to another lecture, so
					// the offline path returns an empty list even when cached text exists.
					if (string.IsNullOrWhiteSpace(json) || forceRefresh)
					{
						return _TblLectureFile;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToGetLectureFile"))
				{
					json = Barrel.Current.Get<string>("DortaToGetLectureFile");
				}

				if (string.IsNullOrWhiteSpace(json))
				{
                     if (Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {

                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var client = new HttpClient(httpClientHandler))
    {


              
					// Only LectureID goes into the query. Unlike most lecture calls, no StudentID
					// is sent, so the result depends only on the lecture.
					json = await client.GetStringAsync(AppDetail.ApiUrl + $"/Student_Lecture/GetLectureFile?LectureID={LectureID}");

                    }
}
                    }
					// Here mins feeds FromMinutes, so this entry lives one minute, unlike the
					// one-second video entry.
					Barrel.Current.Add<string>("DortaToGetLectureFile", json, TimeSpan.FromMinutes(mins));
				}               
                return JsonConvert.DeserializeObject<List<TblLectureFile>>(json);
            }
            catch(Exception ex)
            {

                // Clearing the preference makes the next call refresh instead of trusting a cache
                // entry that may not match.
                Preferences.Set("GetLectureFileLectureID", string.Empty);
                return _TblLectureFile;
}

}
          /// <summary>
          /// Posts the lecture object as JSON to /Student_Lecture/LectureVideoView, with the user
          /// and VideoID in the query. It returns only whether the status was 2xx.
          /// ResultMessage.Message is not updated and no cache entry is cleared.
          /// </summary>
          public static async Task<bool> VedioShow(TblLectureComing allVedios, int VideoID)
        {
            using(var httpClientHandler = new HttpClientHandler())
            {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var httpClient = new HttpClient(httpClientHandler))
    {


             var json = JsonConvert.SerializeObject(allVedios);

            StringContent stringContent = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync(AppDetail.ApiUrl + $"/Student_Lecture/LectureVideoView?StudentID={Preferences.Get("userId", string.Empty)}&VideoID={VideoID}", stringContent);

            // The response body is never read, so a failure leaves no server text anywhere for the
            // caller to show.
            if (!response.IsSuccessStatusCode)
            {
                return false;
            }
            return true; }
}
        }
        /// <summary>
        /// Free lecture videos for AppDetail.StageID and the user, from
        /// /Student_Lecture/GetLectureFree. There is no ID guard, and forceRefresh stays false. The
        /// entry, "DortaToGetAllVediosFree", lives one minute.
        /// </summary>
        public static async Task<List<TblLectureVideo>> GetAllVediosFree()
        {
            List<TblLectureVideo> _TblLectureVideo = new List<TblLectureVideo>();
            try
            {

           var forceRefresh = false;

                var mins = 1;


				var json = string.Empty;
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					json = Barrel.Current.Get<string>("DortaToGetAllVediosFree");
					if (string.IsNullOrWhiteSpace(json))
					{
						return _TblLectureVideo;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToGetAllVediosFree"))
				{
					json = Barrel.Current.Get<string>("DortaToGetAllVediosFree");
				}

				if (string.IsNullOrWhiteSpace(json))
				{
                     if (Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {

                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var client = new HttpClient(httpClientHandler))
    {
					json = await client.GetStringAsync(AppDetail.ApiUrl + $"/Student_Lecture/GetLectureFree?StageID={AppDetail.StageID}&StudentID={Preferences.Get("userId", string.Empty)}");

                    }
}
                    }
					Barrel.Current.Add<string>("DortaToGetAllVediosFree", json, TimeSpan.FromMinutes(mins));
				}               
                return JsonConvert.DeserializeObject<List<TblLectureVideo>>(json);
            }
            catch(Exception ex)
            {

                return _TblLectureVideo;
}

}
        /// <summary>
        /// Questions for one lecture exam. The int argument goes out as the LectureID query value.
        /// The last ID is tracked in "GetLectureExamQuestionLectureExameID", so the shared
        /// "DortaToGetLectureExamQuestion" entry is refetched when the ID changes. The entry lasts
        /// one minute.
        /// </summary>
        public static async Task<List<TblLectureExamQuestion>> GetLectureExamQuestion(int LectureExameID)
        {
            List<TblLectureExamQuestion> _TblLectureExamQuestion = new List<TblLectureExamQuestion>();
            try
            {

            var forceRefresh = false;
var GetLectureExamQuestionLectureExameID = Preferences.Get("GetLectureExamQuestionLectureExameID", string.Empty);
// Same three-way check as in GetAllVediosLink. A blank stored ID, or one that differs, is replaced
// by this exam's ID and sets forceRefresh. Only an exact string match, such as "12" against 12,
// allows the cached entry to be reused.
if (Preferences.Get("GetLectureExamQuestionLectureExameID", string.Empty) == string.Empty)
{
Preferences.Set("GetLectureExamQuestionLectureExameID", LectureExameID.ToString());
forceRefresh = true;
}
else if (Preferences.Get("GetLectureExamQuestionLectureExameID", string.Empty) == LectureExameID.ToString())
{
forceRefresh = false;
}
else
{
Preferences.Set("GetLectureExamQuestionLectureExameID", LectureExameID.ToString());
forceRefresh = true;
}

                var mins = 1;


				var json = string.Empty;
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					json = Barrel.Current.Get<string>("DortaToGetLectureExamQuestion");
					// Offline, a changed exam ID gives an empty list rather than questions cached
					// for another exam.
					if (string.IsNullOrWhiteSpace(json) || forceRefresh)
					{
						return _TblLectureExamQuestion;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToGetLectureExamQuestion"))
				{
					json = Barrel.Current.Get<string>("DortaToGetLectureExamQuestion");
				}

				if (string.IsNullOrWhiteSpace(json))
				{
                     if (Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {

                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var client = new HttpClient(httpClientHandler))
    {
					// The exam ID is sent under the LectureID parameter name, next to the
					// signed-in StudentID.
					json = await client.GetStringAsync(AppDetail.ApiUrl + $"/Student_Lecture/GetExamQuestion?StudentID={Preferences.Get("userId", string.Empty)}&LectureID={LectureExameID}");

                    }
}
                    }
					Barrel.Current.Add<string>("DortaToGetLectureExamQuestion", json, TimeSpan.FromMinutes(mins));
				}               
                return JsonConvert.DeserializeObject<List<TblLectureExamQuestion>>(json);
            }
            catch(Exception ex)
            {

                // Clearing the stored ID forces the next call to fetch again.
                Preferences.Set("GetLectureExamQuestionLectureExameID", string.Empty);
                return _TblLectureExamQuestion;
}

}
        /// <summary>
        /// The student's saved answers for a lecture exam, from /Student_Lecture/ExamStudentAnswer.
        /// The ID is guarded through "GetLectureExamStudentAnswerExameID", and the entry under
        /// "DortaToGetLectureExamStudentAnswer" lasts one minute.
        /// </summary>
        public static async Task<List<TblLectureExamAnswer>> GetLectureExamStudentAnswer(int ExameID)
        {
            List<TblLectureExamAnswer> _TblLectureExamAnswer = new List<TblLectureExamAnswer>();
            try
            {
            var forceRefresh = false;

var GetLectureExamStudentAnswerExameID = Preferences.Get("GetLectureExamStudentAnswerExameID", string.Empty);
if (Preferences.Get("GetLectureExamStudentAnswerExameID", string.Empty) == string.Empty)
{
Preferences.Set("GetLectureExamStudentAnswerExameID", ExameID.ToString());
forceRefresh = true;
}
else if (Preferences.Get("GetLectureExamStudentAnswerExameID", string.Empty) == ExameID.ToString())
{
forceRefresh = false;
}
else
{
Preferences.Set("GetLectureExamStudentAnswerExameID", ExameID.ToString());
forceRefresh = true;
}
                var mins = 1;


				var json = string.Empty;
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					json = Barrel.Current.Get<string>("DortaToGetLectureExamStudentAnswer");
					if (string.IsNullOrWhiteSpace(json) || forceRefresh)
					{
						return _TblLectureExamAnswer;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToGetLectureExamStudentAnswer"))
				{
					json = Barrel.Current.Get<string>("DortaToGetLectureExamStudentAnswer");
				}

				if (string.IsNullOrWhiteSpace(json))
				{
                     if (Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {

                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var client = new HttpClient(httpClientHandler))
    {
					json = await client.GetStringAsync(AppDetail.ApiUrl + $"/Student_Lecture/ExamStudentAnswer?StudentID={Preferences.Get("userId", string.Empty)}&LectureID={ExameID}");

                    }
}
                    }
					// One-minute lifetime. Answers fetched before a SaveLectureExam stay here
					// until the entry expires or the exam ID changes.
					Barrel.Current.Add<string>("DortaToGetLectureExamStudentAnswer", json, TimeSpan.FromMinutes(mins));
				}               
                return JsonConvert.DeserializeObject<List<TblLectureExamAnswer>>(json);
            }
            catch(Exception ex)
            {

                // Clearing the stored ID forces the next call to fetch again instead of trusting
                // the shared entry.
                Preferences.Set("GetLectureExamStudentAnswerExameID", string.Empty);
                return _TblLectureExamAnswer;
}

}
        /// <summary>
        /// Serializes the whole collection as one JSON array and posts it to
        /// /Student_Lecture/StudentAnswer in a single request. Returns whether the status was 2xx,
        /// with the reply in ResultMessage.Message. The "DortaToGetLectureExamStudentAnswer" entry
        /// is not touched.
        /// </summary>
        public static async Task<bool> SaveLectureExam(ObservableCollection<TblLectureExamAnswer> ExamAnswer)
        {
            using(var httpClientHandler = new HttpClientHandler())
            {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var httpClient = new HttpClient(httpClientHandler))
    {

             var json = JsonConvert.SerializeObject(ExamAnswer);

            StringContent stringContent = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync(AppDetail.ApiUrl + $"/Student_Lecture/StudentAnswer", stringContent);

                 ResultMessage.Message = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode)
            {
                return false;
            }


            return true; }
}
        }

        /// <summary>
        /// Monthly exams for the current stage and user, from /Student_Exam/GetExamMonth. They are
        /// cached for one second under "DortaToGetAllExame", with an empty list offline without
        /// cache or on failure.
        /// </summary>
        public static async Task<List<TblExam>> GetAllExame()
        {
            List<TblExam> _TblExam = new List<TblExam>();
            try
            {

                var mins = 1;
                var forceRefresh = false;


				var json = string.Empty;
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					json = Barrel.Current.Get<string>("DortaToGetAllExame");
					if (string.IsNullOrWhiteSpace(json))
					{
						return _TblExam;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToGetAllExame"))
				{
					json = Barrel.Current.Get<string>("DortaToGetAllExame");
				}

				if (string.IsNullOrWhiteSpace(json))
				{
                     if (Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {

                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var client = new HttpClient(httpClientHandler))
    {
					json = await client.GetStringAsync(AppDetail.ApiUrl + $"/Student_Exam/GetExamMonth?StageID={AppDetail.StageID}&StudentID={Preferences.Get("userId", string.Empty)}");

                    }
}
                    }
					// One-second lifetime; this write sits outside the inner connectivity check.
					Barrel.Current.Add<string>("DortaToGetAllExame", json, TimeSpan.FromSeconds(mins));
				}               
                return JsonConvert.DeserializeObject<List<TblExam>>(json);
            }
            catch(Exception ex)
            {

                return _TblExam;
}

}
        /// <summary>
        /// Course exams from /Student_Exam/GetExamCourse, following GetAllExame's flow under the
        /// key "DortaToGetExamCourse" with a one-second lifetime.
        /// </summary>
        public static async Task<List<TblExam>> GetExamCourse()
        {
            List<TblExam> _TblExam = new List<TblExam>();
            try
            {

                var mins = 1;
                var forceRefresh = false;


				var json = string.Empty;
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					json = Barrel.Current.Get<string>("DortaToGetExamCourse");
					if (string.IsNullOrWhiteSpace(json))
					{
						return _TblExam;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToGetExamCourse"))
				{
					json = Barrel.Current.Get<string>("DortaToGetExamCourse");
				}

				if (string.IsNullOrWhiteSpace(json))
				{
                     if (Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {

                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var client = new HttpClient(httpClientHandler))
    {
					json = await client.GetStringAsync(AppDetail.ApiUrl + $"/Student_Exam/GetExamCourse?StageID={AppDetail.StageID}&StudentID={Preferences.Get("userId", string.Empty)}");

                    }
}
                    }
					Barrel.Current.Add<string>("DortaToGetExamCourse", json, TimeSpan.FromSeconds(mins));
				}               
                return JsonConvert.DeserializeObject<List<TblExam>>(json);
            }
            catch(Exception ex)
            {

                return _TblExam;
}

}
        /// <summary>
        /// Questions for one exam, from /Student_Exam/GetExamQuestion. The exam ID is tracked in
        /// "GetExamQuestionExameID", and entries live one second.
        /// </summary>
        public static async Task<List<TblExamQuestion>> GetExamQuestion(int ExameID)
        {
            List<TblExamQuestion> _TblExamQuestion = new List<TblExamQuestion>();
            try
            {
            var forceRefresh = false;
var GetExamQuestionExameID = Preferences.Get("GetExamQuestionExameID", string.Empty);
// Switching exam IDs skips the shared "DortaToGetExamQuestion" entry.
if (Preferences.Get("GetExamQuestionExameID", string.Empty) == string.Empty)
{
Preferences.Set("GetExamQuestionExameID", ExameID.ToString());
forceRefresh = true;
}
else if (Preferences.Get("GetExamQuestionExameID", string.Empty) == ExameID.ToString())
{
forceRefresh = false;
}
else
{
Preferences.Set("GetExamQuestionExameID", ExameID.ToString());
forceRefresh = true;
}
                var mins = 1;


				var json = string.Empty;
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					json = Barrel.Current.Get<string>("DortaToGetExamQuestion");
					// Offline, a changed exam ID returns an empty list, because the shared entry
					// may hold another exam's questions.
					if (string.IsNullOrWhiteSpace(json) || forceRefresh)
					{
						return _TblExamQuestion;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToGetExamQuestion"))
				{
					json = Barrel.Current.Get<string>("DortaToGetExamQuestion");
				}

				if (string.IsNullOrWhiteSpace(json))
				{
                     if (Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {

                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var client = new HttpClient(httpClientHandler))
    {
					// The exam ID goes out as ExamID here, unlike the lecture variant, which sends
					// it as LectureID.
					json = await client.GetStringAsync(AppDetail.ApiUrl + $"/Student_Exam/GetExamQuestion?StudentID={Preferences.Get("userId", string.Empty)}&ExamID={ExameID}");

                    }
}
                    }
					// One-second lifetime for the shared question entry.
					Barrel.Current.Add<string>("DortaToGetExamQuestion", json, TimeSpan.FromSeconds(mins));
				}               
                return JsonConvert.DeserializeObject<List<TblExamQuestion>>(json);
            }
            catch(Exception ex)
            {

                // Blanking the stored ID guarantees that the next call refreshes.
                Preferences.Set("GetExamQuestionExameID", string.Empty);
                return _TblExamQuestion;
}

}
        /// <summary>
        /// The student's answers for one exam, from /Student_Exam/ExamStudentAnswer. The ID is
        /// guarded through "GetExamStudentAnswerExameID", and the entry lasts one minute.
        /// </summary>
        public static async Task<List<TblExamAnswer>> GetExamStudentAnswer(int ExameID)
        {
            List<TblExamAnswer> _TblExamAnswer = new List<TblExamAnswer>();
            try
            {
            var forceRefresh = false;

var GetExamStudentAnswerExameID = Preferences.Get("GetExamStudentAnswerExameID", string.Empty);
// Switching exam IDs skips the shared "DortaToGetExamStudentAnswer" entry.
if (Preferences.Get("GetExamStudentAnswerExameID", string.Empty) == string.Empty)
{
Preferences.Set("GetExamStudentAnswerExameID", ExameID.ToString());
forceRefresh = true;
}
else if (Preferences.Get("GetExamStudentAnswerExameID", string.Empty) == ExameID.ToString())
{
forceRefresh = false;
}
else
{
Preferences.Set("GetExamStudentAnswerExameID", ExameID.ToString());
forceRefresh = true;
}
                var mins = 1;


				var json = string.Empty;
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					json = Barrel.Current.Get<string>("DortaToGetExamStudentAnswer");
					if (string.IsNullOrWhiteSpace(json) || forceRefresh)
					{
						return _TblExamAnswer;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToGetExamStudentAnswer"))
				{
					json = Barrel.Current.Get<string>("DortaToGetExamStudentAnswer");
				}

				if (string.IsNullOrWhiteSpace(json))
				{
                     if (Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {

                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var client = new HttpClient(httpClientHandler))
    {
					json = await client.GetStringAsync(AppDetail.ApiUrl + $"/Student_Exam/ExamStudentAnswer?StudentID={Preferences.Get("userId", string.Empty)}&ExamID={ExameID}");

                    }
}
                    }
					// One-minute lifetime, set through FromMinutes.
					Barrel.Current.Add<string>("DortaToGetExamStudentAnswer", json, TimeSpan.FromMinutes(mins));
				}               
                return JsonConvert.DeserializeObject<List<TblExamAnswer>>(json);
            }
            catch(Exception ex)
            {

                // Blanking the stored ID forces the next call to fetch again.
                Preferences.Set("GetExamStudentAnswerExameID", string.Empty);
                return _TblExamAnswer;
}

}
        /// <summary>
        /// Posts the whole answer collection as one JSON array to /Student_Exam/StudentAnswer. The
        /// reply goes into ResultMessage.Message, and a 2xx status gives true. The
        /// "DortaToGetExamStudentAnswer" entry is not touched.
        /// </summary>
        public static async Task<bool> SaveExam(ObservableCollection<TblExamAnswer> ExamAnswer)
        {
            using(var httpClientHandler = new HttpClientHandler())
            {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var httpClient = new HttpClient(httpClientHandler))
    {

             var json = JsonConvert.SerializeObject(ExamAnswer);

            StringContent stringContent = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync(AppDetail.ApiUrl + $"/Student_Exam/StudentAnswer", stringContent);

                 ResultMessage.Message = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode)
            {
                return false;
            }


            return true; }
}
        }

        /// <summary>
        /// Free exams for the user and AppDetail.StageID, from /Student_Exam/GetExamFree. They are
        /// cached for one second under "DortaToGetAllExameFree", with no ID guard.
        /// </summary>
        public static async Task<List<TblExam>> GetAllExameFree()
        {
            List<TblExam> _TblExam = new List<TblExam>();
            try
            {

                var mins = 1;
                var forceRefresh = false;


				var json = string.Empty;
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					json = Barrel.Current.Get<string>("DortaToGetAllExameFree");
					if (string.IsNullOrWhiteSpace(json))
					{
						return _TblExam;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToGetAllExameFree"))
				{
					json = Barrel.Current.Get<string>("DortaToGetAllExameFree");
				}

				if (string.IsNullOrWhiteSpace(json))
				{
                     if (Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {

                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var client = new HttpClient(httpClientHandler))
    {
					json = await client.GetStringAsync(AppDetail.ApiUrl + $"/Student_Exam/GetExamFree?StudentID={Preferences.Get("userId", string.Empty)}&StageID={AppDetail.StageID}");

                    }
}
                    }
					Barrel.Current.Add<string>("DortaToGetAllExameFree", json, TimeSpan.FromSeconds(mins));
				}               
                return JsonConvert.DeserializeObject<List<TblExam>>(json);
            }
            catch(Exception ex)
            {

                return _TblExam;
}

}
        #region "NoteBook"
        /// <summary>
        /// Notebook units for AppDetail.StageID only; the URL carries no user ID. They are cached
        /// for one second under "DortaToGetUnitoteBook", with an empty list offline without cache
        /// or on failure.
        /// </summary>
        public static async Task<List<TblUnits>> GetUnitoteBook()
        {
            List<TblUnits> _TblUnits = new List<TblUnits>();
            try
            {


                var mins = 1;
                var forceRefresh = false;


				var json = string.Empty;
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					json = Barrel.Current.Get<string>("DortaToGetUnitoteBook");
					if (string.IsNullOrWhiteSpace(json))
					{
						return _TblUnits;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToGetUnitoteBook"))
				{
					json = Barrel.Current.Get<string>("DortaToGetUnitoteBook");
				}

				// A single combined condition: the fetch and the cache write happen only when the
				// entry is blank and the device is online.
				if (string.IsNullOrWhiteSpace(json) && Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
				{
                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var client = new HttpClient(httpClientHandler))
    {
					json = await client.GetStringAsync(AppDetail.ApiUrl + $"/Student_NoteBook/GetUnitNoteBook?StageID={AppDetail.StageID}");

                    }
}
					Barrel.Current.Add<string>("DortaToGetUnitoteBook", json, TimeSpan.FromSeconds(mins));
				}               
                return JsonConvert.DeserializeObject<List<TblUnits>>(json);
            }
            catch(Exception ex)
            {

                return _TblUnits;
}

}
        /// <summary>
        /// The stage's notebooks for the signed-in user, from /Student_NoteBook/GetNoteBookStage.
        /// They are cached for one second under "DortaToGetNoteBook".
        /// </summary>
        public static async Task<List<TblNoteBook>> GetNoteBook()
        {
            List<TblNoteBook> _TblNoteBook = new List<TblNoteBook>();
            try
            {


                var mins = 1;
                var forceRefresh = false;


				var json = string.Empty;
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					json = Barrel.Current.Get<string>("DortaToGetNoteBook");
					if (string.IsNullOrWhiteSpace(json))
					{
						return _TblNoteBook;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToGetNoteBook"))
				{
					json = Barrel.Current.Get<string>("DortaToGetNoteBook");
				}

				if (string.IsNullOrWhiteSpace(json) && Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
				{
                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var client = new HttpClient(httpClientHandler))
    {
					json = await client.GetStringAsync(AppDetail.ApiUrl + $"/Student_NoteBook/GetNoteBookStage?StudentID={Preferences.Get("userId", string.Empty)}&StageID={AppDetail.StageID}");

                    }
}
					Barrel.Current.Add<string>("DortaToGetNoteBook", json, TimeSpan.FromSeconds(mins));
				}               
                return JsonConvert.DeserializeObject<List<TblNoteBook>>(json);
            }
            catch(Exception ex)
            {

                return _TblNoteBook;
}

}
        /// <summary>
        /// Notebooks within one unit. The unit ID is tracked in "GetNoteBookUnitID", so the shared
        /// "DortaToGetNoteBookUnit" entry is refetched when the unit changes. Entries live one
        /// second.
        /// </summary>
        public static async Task<List<TblNoteBook>> GetNoteBookUnit(int UnitID)
        {
            List<TblNoteBook> _TblNoteBook = new List<TblNoteBook>();
            try
            {

            var forceRefresh = false;
var GetNoteBookUnitID = Preferences.Get("GetNoteBookUnitID", string.Empty);
// A blank or different stored unit ID is replaced by this unit and sets forceRefresh. Only an
// exact match lets an unexpired entry be reused.
if (Preferences.Get("GetNoteBookUnitID", string.Empty) == string.Empty)
{
Preferences.Set("GetNoteBookUnitID", UnitID.ToString());
forceRefresh = true;
}
else if (Preferences.Get("GetNoteBookUnitID", string.Empty) == UnitID.ToString())
{
forceRefresh = false;
}
else
{
Preferences.Set("GetNoteBookUnitID", UnitID.ToString());
forceRefresh = true;
}
                var mins = 1;


				var json = string.Empty;
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					json = Barrel.Current.Get<string>("DortaToGetNoteBookUnit");
					// Offline, a changed unit gives an empty list rather than another unit's
					// notebooks.
					if (string.IsNullOrWhiteSpace(json) || forceRefresh)
					{
						return _TblNoteBook;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToGetNoteBookUnit"))
				{
					json = Barrel.Current.Get<string>("DortaToGetNoteBookUnit");
				}

				if (string.IsNullOrWhiteSpace(json) && Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
				{
                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var client = new HttpClient(httpClientHandler))
    {
					json = await client.GetStringAsync(AppDetail.ApiUrl + $"/Student_NoteBook/GetNoteBookUnit?StudentID={Preferences.Get("userId", string.Empty)}&UnitID={UnitID}");

                    }
}
					Barrel.Current.Add<string>("DortaToGetNoteBookUnit", json, TimeSpan.FromSeconds(mins));
				}               
                return JsonConvert.DeserializeObject<List<TblNoteBook>>(json);
            }
            catch(Exception ex)
            {

                // Clearing the stored unit ID means the next call always refreshes.
                Preferences.Set("GetNoteBookUnitID", string.Empty);
                return _TblNoteBook;
}

}
        /// <summary>
        /// Details of one notebook by NoteBookID, under the single key "DortaToGetDetailNoteBook"
        /// with a one-second lifetime. Unlike GetNoteBookUnit, no preference records which notebook
        /// the entry holds, and forceRefresh stays false.
        /// </summary>
        public static async Task<List<TblNoteBookDetail>> GetDetailNoteBook(int NoteBookID)
        {
            List<TblNoteBookDetail> _TblNoteBookDetail = new List<TblNoteBookDetail>();
            try
            {


                var mins = 1;
                var forceRefresh = false;


				var json = string.Empty;
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					json = Barrel.Current.Get<string>("DortaToGetDetailNoteBook");
					if (string.IsNullOrWhiteSpace(json))
					{
						return _TblNoteBookDetail;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToGetDetailNoteBook"))
				{
					json = Barrel.Current.Get<string>("DortaToGetDetailNoteBook");
				}

				if (string.IsNullOrWhiteSpace(json) && Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
				{
                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var client = new HttpClient(httpClientHandler))
    {
					json = await client.GetStringAsync(AppDetail.ApiUrl + $"/Student_NoteBook/GetNoteBookDetail?NoteBookID={NoteBookID}");

                    }
}
					Barrel.Current.Add<string>("DortaToGetDetailNoteBook", json, TimeSpan.FromSeconds(mins));
				}               
                return JsonConvert.DeserializeObject<List<TblNoteBookDetail>>(json);
            }
            catch(Exception ex)
            {

                return _TblNoteBookDetail;
}

}

        #endregion

        #region "Question"

        /// <summary>
        /// Question-bank units for the stage and user, from /Student_BankQuestion/GetUnit. They are
        /// cached for one minute under "DortaToGetUnit".
        /// </summary>
        public static async Task<List<TblUnits>> GetUnit()
        {
            List<TblUnits> _TblUnits = new List<TblUnits>();
            try
            {

                var mins = 1;
                var forceRefresh = false;


				var json = string.Empty;
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					json = Barrel.Current.Get<string>("DortaToGetUnit");
					if (string.IsNullOrWhiteSpace(json))
					{
						return _TblUnits;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToGetUnit"))
				{
					json = Barrel.Current.Get<string>("DortaToGetUnit");
				}

				if (string.IsNullOrWhiteSpace(json) && Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
				{
                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var client = new HttpClient(httpClientHandler))
    {
					json = await client.GetStringAsync(AppDetail.ApiUrl + $"/Student_BankQuestion/GetUnit?StageID={AppDetail.StageID}&StudentID={Preferences.Get("userId", string.Empty)}");

                    }
}
					Barrel.Current.Add<string>("DortaToGetUnit", json, TimeSpan.FromMinutes(mins));
				}               
                return JsonConvert.DeserializeObject<List<TblUnits>>(json);
            }
            catch(Exception ex)
            {

                return _TblUnits;
}

}

        /// <summary>
        /// Lessons of one unit, from /Student_BankQuestion/GetLesson. The unit ID is tracked in
        /// "GetLessonUnitID", and the "DortaToGetLesson" entry lasts one minute.
        /// </summary>
        public static async Task<List<TblLesson>> GetLesson(int UnitID)
        {
            List<TblLesson> _TblLesson = new List<TblLesson>();
            try
            {

            var forceRefresh = false;
var GetLessonUnitID = Preferences.Get("GetLessonUnitID", string.Empty);
// A changed unit ID forces a refetch of the shared "DortaToGetLesson" entry.
if (Preferences.Get("GetLessonUnitID", string.Empty) == string.Empty)
{
Preferences.Set("GetLessonUnitID", UnitID.ToString());
forceRefresh = true;
}
else if (Preferences.Get("GetLessonUnitID", string.Empty) == UnitID.ToString())
{
forceRefresh = false;
}
else
{
Preferences.Set("GetLessonUnitID", UnitID.ToString());
forceRefresh = true;
}
                var mins = 1;


				var json = string.Empty;
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					json = Barrel.Current.Get<string>("DortaToGetLesson");
					// Offline, a changed unit ID gives an empty list rather than lessons cached
					// for another unit.
					if (string.IsNullOrWhiteSpace(json) || forceRefresh)
					{
						return _TblLesson;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToGetLesson"))
				{
					json = Barrel.Current.Get<string>("DortaToGetLesson");
				}

				if (string.IsNullOrWhiteSpace(json) && Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
				{
                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var client = new HttpClient(httpClientHandler))
    {
					// Only UnitID is sent; no student ID is part of this query.
					json = await client.GetStringAsync(AppDetail.ApiUrl + $"/Student_BankQuestion/GetLesson?UnitID={UnitID}");

                    }
}
					Barrel.Current.Add<string>("DortaToGetLesson", json, TimeSpan.FromMinutes(mins));
				}               
                return JsonConvert.DeserializeObject<List<TblLesson>>(json);
            }
            catch(Exception ex)
            {

                // Clearing the stored unit ID forces the next call to refresh.
                Preferences.Set("GetLessonUnitID", string.Empty);
                return _TblLesson;
}

}
/// <summary>
/// Question counts for a unit and lesson, from /Student_BankQuestion/GetQuestionCount. It has the
/// same shape as GetDetailNoteBook: one cache key, "DortaToGetQuestionCount", no ID tracking and a
/// one-second lifetime.
/// </summary>
public static async Task<List<TblQuestionCount>> GetQuestionCount(int UnitID,int LessonID)
        {
            List<TblQuestionCount> _TblQuestionCount = new List<TblQuestionCount>();
            try
            {

 var forceRefresh = false;
               

                var mins = 1;


				var json = string.Empty;
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					json = Barrel.Current.Get<string>("DortaToGetQuestionCount");
					if (string.IsNullOrWhiteSpace(json))
					{
						return _TblQuestionCount;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToGetQuestionCount"))
				{
					json = Barrel.Current.Get<string>("DortaToGetQuestionCount");
				}

				if (string.IsNullOrWhiteSpace(json) && Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
				{
                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var client = new HttpClient(httpClientHandler))
    {
					json = await client.GetStringAsync(AppDetail.ApiUrl + $"/Student_BankQuestion/GetQuestionCount?UnitID={UnitID}&LessonID={LessonID}&StudentID={Preferences.Get("userId", string.Empty)}");

                    }
}
					Barrel.Current.Add<string>("DortaToGetQuestionCount", json, TimeSpan.FromSeconds(mins));
				}               
                return JsonConvert.DeserializeObject<List<TblQuestionCount>>(json);
            }
            catch(Exception ex)
            {

                return _TblQuestionCount;
}

}

/// <summary>
/// New bank questions for a unit and lesson. Both IDs are tracked in their own preferences, and the
/// shared "DortaToGetQuestionNew" entry lasts one second.
/// </summary>
public static async Task<List<TblQuestion>> GetQuestionNew(int UnitID,int LessonID)
        {
            List<TblQuestion> _TblQuestion = new List<TblQuestion>();
            try
            {

            var forceRefresh = false;
var GetQuestionNewUnitID = Preferences.Get("GetQuestionNewUnitID", string.Empty);
var GetQuestionNewLessonID = Preferences.Get("GetQuestionNewLessonID", string.Empty);
// Both stored IDs must match the arguments before the cache is reused. Example: stored unit "2"
// and lesson "5", and a call with (2, 6). The lesson check fails, so both preferences are
// rewritten to "2" and "6" and the cache is skipped.
if ((Preferences.Get("GetQuestionNewLessonID", string.Empty) == string.Empty) && (Preferences.Get("GetQuestionNewUnitID", string.Empty) == string.Empty))
{
Preferences.Set("GetQuestionNewLessonID", LessonID.ToString());
Preferences.Set("GetQuestionNewUnitID", UnitID.ToString());
forceRefresh = true;
}
else if ((Preferences.Get("GetQuestionNewLessonID", string.Empty) == LessonID.ToString()) && (Preferences.Get("GetQuestionNewUnitID", string.Empty) == UnitID.ToString()))
{
forceRefresh = false;
}
else
{
Preferences.Set("GetQuestionNewLessonID", LessonID.ToString());
Preferences.Set("GetQuestionNewUnitID", UnitID.ToString());
forceRefresh = true;
}

                var mins = 1;


				var json = string.Empty;
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					json = Barrel.Current.Get<string>("DortaToGetQuestionNew");
					// Offline, a changed unit or lesson returns an empty list rather than
					// questions cached for another pair.
					if (string.IsNullOrWhiteSpace(json) || forceRefresh)
					{
						return _TblQuestion;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToGetQuestionNew"))
				{
					json = Barrel.Current.Get<string>("DortaToGetQuestionNew");
				}

				if (string.IsNullOrWhiteSpace(json) && Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
				{
                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var client = new HttpClient(httpClientHandler))
    {
					json = await client.GetStringAsync(AppDetail.ApiUrl + $"/Student_BankQuestion/GetQuestionNew?StudentID={Preferences.Get("userId", string.Empty)}&UnitID={UnitID}&LessonID={LessonID}");

                    }
}
					Barrel.Current.Add<string>("DortaToGetQuestionNew", json, TimeSpan.FromSeconds(mins));
				}               
                return JsonConvert.DeserializeObject<List<TblQuestion>>(json);
            }
            catch(Exception ex)
            {

                // Only the lesson preference is blanked, and that is enough to force the next
                // refresh. With the unit still set, the both-blank branch fails. A blank lesson
                // never equals LessonID.ToString(), so the else branch stores both IDs and sets
                // forceRefresh.
                Preferences.Set("GetQuestionNewLessonID", string.Empty);
                return _TblQuestion;
}

}


        #endregion


        /// <summary>
        /// Posts a single bank answer as JSON to /Student_BankQuestion/StudentAnswer. Returns
        /// whether the status was 2xx and leaves the reply in ResultMessage.Message.
        /// </summary>
        public static async Task<bool> SaveQuestionAnswer(TblBankAnswer QuestionAnswer)
        {
            using(var httpClientHandler = new HttpClientHandler())
            {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var httpClient = new HttpClient(httpClientHandler))
    {

             var json = JsonConvert.SerializeObject(QuestionAnswer);

            StringContent stringContent = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync(AppDetail.ApiUrl + $"/Student_BankQuestion/StudentAnswer", stringContent);

                 ResultMessage.Message = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode)
            {
                return false;
            }


            return true; }
}
        }

        /// <summary>
        /// Overload of GetExamStudentAnswer that takes a unit and a lesson. It returns
        /// question-bank answers from /Student_BankQuestion/ExamStudentAnswer, with a one-minute
        /// entry. The unit/lesson pair is tracked exactly as in GetQuestionNew.
        /// </summary>
        public static async Task<List<TblBankQuestionAnswer>> GetExamStudentAnswer(int UnitID,int LessonID)
        {
            List<TblBankQuestionAnswer> _TblBankQuestionAnswer = new List<TblBankQuestionAnswer>();
            try
            {

           var forceRefresh = false;

var GetExamStudentAnswerUnitID = Preferences.Get("GetExamStudentAnswerUnitID", string.Empty);
var GetExamStudentAnswerLessonID = Preferences.Get("GetExamStudentAnswerLessonID", string.Empty);
// A cache hit needs both the stored lesson and the stored unit to match. Any mismatch rewrites
// both and forces a fetch.
if ((Preferences.Get("GetExamStudentAnswerLessonID", string.Empty) == string.Empty) && (Preferences.Get("GetExamStudentAnswerUnitID", string.Empty) == string.Empty))
{
Preferences.Set("GetExamStudentAnswerLessonID", LessonID.ToString());
Preferences.Set("GetExamStudentAnswerUnitID", UnitID.ToString());
forceRefresh = true;
}
else if ((Preferences.Get("GetExamStudentAnswerLessonID", string.Empty) == LessonID.ToString()) && (Preferences.Get("GetExamStudentAnswerUnitID", string.Empty) == UnitID.ToString()))
{
forceRefresh = false;
}
else
{
Preferences.Set("GetExamStudentAnswerLessonID", LessonID.ToString());
Preferences.Set("GetExamStudentAnswerUnitID", UnitID.ToString());
forceRefresh = true;
}

                var mins = 1;


				var json = string.Empty;
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					// This key differs from "DortaToGetExamStudentAnswer", which the single-ID
					// overload uses. Bank answers and exam answers therefore never overwrite each
					// other's entry. The preference keys above differ in the same way.
					json = Barrel.Current.Get<string>("DortaToGetBankExamStudentAnswer");
					if (string.IsNullOrWhiteSpace(json) || forceRefresh)
					{
						return _TblBankQuestionAnswer;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToGetBankExamStudentAnswer"))
				{
					json = Barrel.Current.Get<string>("DortaToGetBankExamStudentAnswer");
				}

				if (string.IsNullOrWhiteSpace(json) && Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
				{
                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var client = new HttpClient(httpClientHandler))
    {
					json = await client.GetStringAsync(AppDetail.ApiUrl + $"/Student_BankQuestion/ExamStudentAnswer?StudentID={Preferences.Get("userId", string.Empty)}&UnitID={UnitID}&LessonID={LessonID}");

                    }
}
					Barrel.Current.Add<string>("DortaToGetBankExamStudentAnswer", json, TimeSpan.FromMinutes(mins));
				}               
                return JsonConvert.DeserializeObject<List<TblBankQuestionAnswer>>(json);
            }
            catch(Exception ex)
            {

                // As in GetQuestionNew, blanking the lesson alone sends the next call to the else
                // branch and forces a refresh.
                Preferences.Set("GetExamStudentAnswerLessonID", string.Empty);
                return _TblBankQuestionAnswer;
}

}

        /// <summary>
        /// Report of the student's lecture views for one month. The month ID is tracked in
        /// "GetReportStudentLectureViewMonthID", and the entry lasts one minute. When nothing can
        /// be loaded, an empty ReportStudentLectureView object is returned rather than a list.
        /// </summary>
        public static async Task<ReportStudentLectureView> GetReportStudentLectureView(int MonthID)
        {
            ReportStudentLectureView _ReportStudentLectureView = new ReportStudentLectureView();
            try
            {
           var forceRefresh = false;
var GetReportStudentLectureViewMonthID = Preferences.Get("GetReportStudentLectureViewMonthID", string.Empty);
if (Preferences.Get("GetReportStudentLectureViewMonthID", string.Empty) == string.Empty)
{
Preferences.Set("GetReportStudentLectureViewMonthID", MonthID.ToString());
forceRefresh = true;
}
else if (Preferences.Get("GetReportStudentLectureViewMonthID", string.Empty) == MonthID.ToString())
{
forceRefresh = false;
}
else
{
Preferences.Set("GetReportStudentLectureViewMonthID", MonthID.ToString());
forceRefresh = true;
}
                var mins = 1;


				var json = string.Empty;
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					json = Barrel.Current.Get<string>("DortaToGetReportStudentLectureView");
					// Offline, a changed month returns the empty report instead of a report cached
					// for another month.
					if (string.IsNullOrWhiteSpace(json) || forceRefresh)
					{
						return _ReportStudentLectureView;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToGetReportStudentLectureView"))
				{
					json = Barrel.Current.Get<string>("DortaToGetReportStudentLectureView");
				}

				if (string.IsNullOrWhiteSpace(json) && Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
				{
                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var client = new HttpClient(httpClientHandler))
    {
					// The query also carries AppDetail.StageID and AppDetail.StudentCenter, read
					// at call time. The user ID is sent under the parameter name id.
					json = await client.GetStringAsync(AppDetail.ApiUrl + $"/Student_Report/LectureView?id={Preferences.Get("userId", string.Empty)}&MonthID={MonthID}&StageID={AppDetail.StageID}&StudentCenter={AppDetail.StudentCenter}");

                    }
}
					Barrel.Current.Add<string>("DortaToGetReportStudentLectureView", json, TimeSpan.FromMinutes(mins));
				}               
                return JsonConvert.DeserializeObject<ReportStudentLectureView>(json);
            }
            catch(Exception ex)
            {

                // Clearing the stored month ID forces the next call to fetch again.
                Preferences.Set("GetReportStudentLectureViewMonthID", string.Empty);
                return _ReportStudentLectureView;
}

}
     
         /// <summary>
         /// Exam report for one month, built like GetReportStudentLectureView but against
         /// /Student_Report/Exam. Its key is "DortaToGetExam" and its entry lasts one minute.
         /// </summary>
         public static async Task<ReportStudentExam> GetExam(int MonthID)
        {
            ReportStudentExam _ReportStudentExam = new ReportStudentExam();
            try
            {
           var forceRefresh = false;
var GetExamMonthID = Preferences.Get("GetExamMonthID", string.Empty);
// A different month forces a refetch of the shared "DortaToGetExam" entry.
if (Preferences.Get("GetExamMonthID", string.Empty) == string.Empty)
{
Preferences.Set("GetExamMonthID", MonthID.ToString());
forceRefresh = true;
}
else if (Preferences.Get("GetExamMonthID", string.Empty) == MonthID.ToString())
{
forceRefresh = false;
}
else
{
Preferences.Set("GetExamMonthID", MonthID.ToString());
forceRefresh = true;
}

                var mins = 1;


				var json = string.Empty;
				if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					json = Barrel.Current.Get<string>("DortaToGetExam");
					if (string.IsNullOrWhiteSpace(json) || forceRefresh)
					{
						return _ReportStudentExam;
					}
				}
				else if (!forceRefresh && !Barrel.Current.IsExpired("DortaToGetExam"))
				{
					json = Barrel.Current.Get<string>("DortaToGetExam");
				}

				if (string.IsNullOrWhiteSpace(json) && Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
				{
                    using(var httpClientHandler = new HttpClientHandler())
                    {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var client = new HttpClient(httpClientHandler))
    {
					json = await client.GetStringAsync(AppDetail.ApiUrl + $"/Student_Report/Exam?id={Preferences.Get("userId", string.Empty)}&MonthID={MonthID}&StageID={AppDetail.StageID}&StudentCenter={AppDetail.StudentCenter}");

                    }
}
					Barrel.Current.Add<string>("DortaToGetExam", json, TimeSpan.FromMinutes(mins));
				}               
                return JsonConvert.DeserializeObject<ReportStudentExam>(json);
            }
            catch(Exception ex)
            {

                // Blanking the stored month ID guarantees that the next call refreshes.
                Preferences.Set("GetExamMonthID", string.Empty);
                return _ReportStudentExam;
}

}




        /// <summary>
        /// Fetches the subject data from /FatherStudent/FatherStudentGetSubject with no parameters
        /// and no cache. Errors propagate to the caller.
        /// </summary>
        public static async Task<TblFatherSubject> FatherStudentGetSubject()
        {
            using(var httpClientHandler = new HttpClientHandler())
            {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var httpClient = new HttpClient(httpClientHandler))
    {

            var response = await httpClient.GetStringAsync(AppDetail.ApiUrl  
                   + $"/FatherStudent/FatherStudentGetSubject");
            return JsonConvert.DeserializeObject<TblFatherSubject>(response);
        }
}
}
       /// <summary>
       /// The URL orders its values StudentID, SubjectID, Month, while the method takes MonthID,
       /// SubjectID, StudentID. Callers passing by position must follow the method's order. Nothing
       /// is cached and nothing is caught.
       /// </summary>
       public static async Task<List<TblFatherStudentComing>> FatherStudentGetComing(int MonthID,int SubjectID,int StudentID)
        {
            using(var httpClientHandler = new HttpClientHandler())
            {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var httpClient = new HttpClient(httpClientHandler))
    {

            var response = await httpClient.GetStringAsync(AppDetail.ApiUrl  
                   + $"/FatherStudent/FatherStudentGetComing?StudentID={StudentID}&SubjectID={SubjectID}&Month={MonthID}");
            return JsonConvert.DeserializeObject<List<TblFatherStudentComing>>(response);
        }
}
}
        /// <summary>
        /// Exam records for a student, subject and month, from /FatherStudent/FatherStudentExamGet.
        /// It uses the same parameter mapping as FatherStudentGetComing and likewise has no cache
        /// or catch.
        /// </summary>
        public static async Task<List<TblFatherStudentStageExamStudent>> FatherStudentExamGet(int MonthID,int SubjectID,int StudentID)
        {
            using(var httpClientHandler = new HttpClientHandler())
            {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var httpClient = new HttpClient(httpClientHandler))
    {

            var response = await httpClient.GetStringAsync(AppDetail.ApiUrl  
                   + $"/FatherStudent/FatherStudentExamGet?StudentID={StudentID}&SubjectID={SubjectID}&Month={MonthID}");
            return JsonConvert.DeserializeObject<List<TblFatherStudentStageExamStudent>>(response);
        }
}
}
/// <summary>
/// Notebook payment records. The caller passes StageID explicitly, rather than the method reading
/// AppDetail.StageID. Errors propagate to the caller.
/// </summary>
public static async Task<List<TblFatherStudentPaymentNoteBook>> FatherStudentPaymentNoteBookGet(int MonthID,int SubjectID,int StudentID,int StageID)
        {
            using(var httpClientHandler = new HttpClientHandler())
            {
                    ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

    using (var httpClient = new HttpClient(httpClientHandler))
    {

            var response = await httpClient.GetStringAsync(AppDetail.ApiUrl  
                   + $"/FatherStudent/FatherStudentPaymentNoteBookGet?StudentID={StudentID}&SubjectID={SubjectID}&Month={MonthID}&StageID={StageID}");
            return JsonConvert.DeserializeObject<List<TblFatherStudentPaymentNoteBook>>(response);
        }
}
}
#region "Demo"
        /// <summary>
        /// Demo read through the generic GetAsync helper. It asks for the relative path
        /// "api/Coffee", cached under "getcoffee" with the default one-minute lifetime.
        /// </summary>
        public static Task<IEnumerable<MyCoffeeApp.Shared.Models.Coffee>> GetCoffee()
        {
            return GetAsync<IEnumerable<MyCoffeeApp.Shared.Models.Coffee>>("api/Coffee", "getcoffee");
        }

        /// <summary>
        /// Generic cached GET on the shared static client. It reads the cache when offline, reuses
        /// an unexpired entry when online unless forceRefresh is set, and otherwise fetches and
        /// caches the text for mins minutes.
        /// </summary>
        static async Task<T> GetAsync<T>(string url, string key, int mins = 1, bool forceRefresh = false)
        {
            var json = string.Empty;
            // Offline, the entry is read whether or not it has expired. There is no early return,
            // so a blank entry still leads to a request below.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                //If no connection get from offline cache
                json = Barrel.Current.Get<string>(key);
            }
            else if (!forceRefresh && !Barrel.Current.IsExpired(key))
            {
                json = Barrel.Current.Get<string>(key);
            }

            try
            {
                if (string.IsNullOrWhiteSpace(json))
                {
                    // Uses the shared static client, so url is resolved against the BaseAddress
                    // set in the static constructor.
                    json = await client.GetStringAsync(url);
                    // The lifetime here really is in minutes, because mins is passed to
                    // FromMinutes.
                    Barrel.Current.Add(key, json, TimeSpan.FromMinutes(mins));
                }
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (Exception ex)
            {
                // The exception is rethrown, so unlike the cached reads above, this helper passes
                // failures to the caller instead of returning an empty value.
                throw ex;
            }
        }
        /// <summary>
        /// Demo write: builds a Coffee with a fixed image name and a random Id, then posts it to
        /// "api/Coffee" on the shared client. No value is returned to the caller.
        /// </summary>
        public static async Task AddCoffee(string name, string roaster)
        {
            string Image = "coffeebag.png";

            // The Id comes from random.Next(0, 10000), an integer from 0 to 9999. Nothing here
            // checks it against Ids already in use.
            var coffee = new MyCoffeeApp.Shared.Models.Coffee()
            {
                Name = name,
                Roaster = roaster,
                Image = Image,
                Id = random.Next(0, 10000)
            };
            var json = JsonConvert.SerializeObject(coffee);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            // The status is checked, but its branch is empty. The caller gets no result, and only
            // exceptions thrown by PostAsync reach it.
            var result = await client.PostAsync($"api/Coffee", content);
            if (result.IsSuccessStatusCode)
            {

            }
        }

        /// <summary>
        /// Demo delete of one coffee by Id through the shared client, at "api/Coffee/{id}". As in
        /// AddCoffee, the outcome is not passed back to the caller.
        /// </summary>
        public static async Task RemoveCoffee(int id)
        {
            var result = await client.DeleteAsync($"api/Coffee/{id}");

            if (result.IsSuccessStatusCode)
            {

            }

        }
        #endregion
    }
}
