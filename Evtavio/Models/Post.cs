using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Evtavio.Models
{
    public class Post
    {
        // The site sends the title as { "rendered": "..." }.
        [JsonProperty("title")]
        JObject RenderedTitle { set => Title = (string)value["rendered"]; }

        [JsonIgnore]
        public string Title { get; set; } = "";
        public string MainImage { get; set; } = "";
        public string ImoNumber { get; set; } = "";
        public string InspectionDate { get; set; } = "";
        public string PortOfInspection { get; set; } = "";
        public string FullReport { get; set; } = "";
        public string DownloadAll { get; set; } = "";
        public List<Gallery> Gallery { get; set; } = new List<Gallery>();
        public List<string> DocumentGalleryTest { get; set; } = new List<string>();
    }

    public class Gallery
    {
        public string Title { get; set; }
        // Null when the category has no photos.
        public List<string> Images { get; set; }
    }
}
