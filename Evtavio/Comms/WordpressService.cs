using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Evtavio.Models;

namespace Evtavio.Comms
{
    /// <summary>
    /// Reads the inspections from the WordPress site: a token login, then the posts behind it.
    /// </summary>
    public class WordpressService
    {
        public static WordpressService Instance { get; } = new WordpressService();

        // The site's address, such as http://127.0.0.1:8080, set by the host before the login.
        public string SiteUrl { get; set; }

        readonly HttpClient client = new HttpClient();
        readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new DefaultContractResolver { NamingStrategy = new SnakeCaseNamingStrategy() },
            NullValueHandling = NullValueHandling.Ignore
        };
        User user;

        // Returns null when the site refuses the username and password.
        public async Task<User> LoginAsync(string username, string password)
        {
            var form = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                { "username", username },
                { "password", password }
            });
            var response = await client.PostAsync(SiteUrl + "/wp-json/jwt-auth/v1/token", form);
            user = response.IsSuccessStatusCode ? await Read<User>(response) : null;
            return user;
        }

        public async Task<List<Post>> GetPostsAsync()
        {
            var request = new HttpRequestMessage(HttpMethod.Get, SiteUrl + "/wp-json/wp/v2/posts");
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", user.Token);
            var response = await client.SendAsync(request);
            response.EnsureSuccessStatusCode();
            return await Read<List<Post>>(response);
        }

        async Task<T> Read<T>(HttpResponseMessage response)
        {
            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync(), settings);
        }
    }
}
