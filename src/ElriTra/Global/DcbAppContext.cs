using System.Net.Http.Headers;
using System.Net.Http.Json;

namespace ElriTra.Global
{
    public class DcbAppContext
    {
        /// <summary>
        /// One client for the whole app, so connections are reused instead of opened for each
        /// request.
        /// </summary>
        static readonly HttpClient Http = new HttpClient();

        public static DcbAppContext CurrentContext { get; } = new DcbAppContext();

        // The BrasaTo cloud service.
        public string ApiAddress => Environment.GetEnvironmentVariable("FLCS_API_ADDRESS") ?? "https://www.brasato.com/";

        // Set by a login, sent with every request.
        public string Token { get; set; }

        // GETs path, or POSTs request to it; a refused answer throws with its status, an unreachable cloud without one.
        public async Task<T> ApiRequestAsync<T>(string path, object request = null)
        {
            // A path that starts with a slash drops any path part of ApiAddress and keeps only its
            // host.
            var message = new HttpRequestMessage(request == null ? HttpMethod.Get : HttpMethod.Post, new Uri(new Uri(ApiAddress), path));
            if (request != null)
            {
                message.Content = JsonContent.Create(request);
            }
            if (Token != null)
            {
                message.Headers.Authorization = new AuthenticationHeaderValue("Bearer", Token);
            }
            var response = await Http.SendAsync(message);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadFromJsonAsync<T>();
        }
    }
}
