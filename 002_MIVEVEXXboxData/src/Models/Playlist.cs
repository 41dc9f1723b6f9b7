/*
 * Json.NET models for the playlist endpoints: a paging envelope holding a list of playlists, each
 * with metadata, an update time, thumbnails and a nested page of videos. Metadata, Thumbnail and
 * VideosRootModel are the video models from the same namespace.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;



namespace MIVEVEX.Xbox.Data.Models
{
    public class PlaylistRootModel
    {
        [JsonProperty(PropertyName = "count")]
        public int Count { get; set; }

        [JsonProperty(PropertyName = "start")]
        public int Start { get; set; }

        /// <summary>
        /// The playlist bodies in UriHelper ask for up to 100 items starting at index 0, so this
        /// flag tells whether results exist beyond that page.
        /// </summary>
        [JsonProperty(PropertyName = "isMore")]
        public bool IsMore { get; set; }

        [JsonProperty(PropertyName = "total")]
        public int Total { get; set; }

        [JsonProperty(PropertyName = "data")]
        public List<Playlist> Data { get; set; }
    }

    public class Playlist
    {
        [JsonProperty(PropertyName = "playlistId")]
        public string PlaylistId { get; set; }

        [JsonProperty(PropertyName = "metadata")]
        public Metadata Metadata { get; set; }

        [JsonProperty(PropertyName = "system")]
        public SystemMetadata System { get; set; }

        [JsonProperty(PropertyName = "thumbnails")]
        public List<Thumbnail> Thumbnails { get; set; }

        [JsonProperty(PropertyName = "videos")]
        public VideosRootModel Videos { get; set; }
    }

    /// <summary>
    /// Holds the 'system' object; UpdatedAt maps the system.updatedAt field that UriHelper's
    /// playlist bodies request.
    /// </summary>
    public class SystemMetadata
    {
        [JsonProperty(PropertyName = "updatedAt")]
        public DateTime UpdatedAt { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
    }
}
