/*
 * Json.NET models for video responses: a paging envelope with a list of videos. Each video carries
 * playback assets, thumbnails, tags, metadata, series info, an m3u link and relations to game
 * records. The JSON names match the field list UriHelper sends in video searches and single-video
 * requests.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MIVEVEX.Xbox.Data.Models
{
    public class VideosRootModel
    {
        [JsonProperty(PropertyName = "count")]
        public int Count { get; set; }

        [JsonProperty(PropertyName = "start")]
        public int Start { get; set; }

        [JsonProperty(PropertyName = "isMore")]
        public bool IsMore { get; set; }

        [JsonProperty(PropertyName = "total")]
        public int Total { get; set; }

        /// <summary>
        /// Count and Total are stored as received; nothing here checks that the length of Data
        /// matches Count.
        /// </summary>
        [JsonProperty(PropertyName = "data")]
        public List<Video> Data { get; set; }
    }

    public class Video
    {
        [JsonProperty(PropertyName = "videoId")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "assets")]
        public List<Asset> Assets { get; set; }

        [JsonProperty(PropertyName = "thumbnails")]
        public List<Thumbnail> Thumbnails { get; set; }

        [JsonProperty(PropertyName = "tags")]
        public List<Tag> Tags { get; set; }

        [JsonProperty(PropertyName = "metadata")]
        public Metadata Metadata { get; set; }

        [JsonProperty(PropertyName = "extra")]
        public Extra Extra { get; set; }

        [JsonProperty(PropertyName = "refs")]
        public Refs Refs { get; set; }

        [JsonProperty(PropertyName = "objectRelations")]
        public List<ObjectRelation> ObjectRelations { get; set; }
    }

    /// <summary>
    /// The C# name says M3U8, but the property binds the JSON field 'm3uUrl', which is requested as
    /// refs.m3uUrl.
    /// </summary>
    public class Refs
    { 
        [JsonProperty(PropertyName = "m3uUrl")]
        public Uri M3U8Url { get; set; }
    }

    public class Tag
    {
        [JsonProperty(PropertyName = "tagType")]
        public string TagType { get; set; }

        [JsonProperty(PropertyName = "displayName")]
        public string DisplayName { get; set; }
    }

    /// <summary>
    /// VideoSeries is the value that GetMoreEpisodesPostData filters on through extra.videoSeries.
    /// </summary>
    public class Extra
    {
        [JsonProperty(PropertyName = "videoSeries")]
        public string VideoSeries { get; set; }

        [JsonProperty(PropertyName = "live")]
        public bool Live { get; set; }
    }

    /// <summary>
    /// One entry of a video's assets list, with its URL, frame size and bitrate; nothing in these
    /// models chooses between entries.
    /// </summary>
    public class Asset
    {
        [JsonProperty(PropertyName = "url")]
        public Uri Url { get; set; }

        [JsonProperty(PropertyName = "height")]
        public int Height { get; set; }

        [JsonProperty(PropertyName = "width")]
        public int Width { get; set; }

        [JsonProperty(PropertyName = "bitrate")]
        public int Bitrate { get; set; }
    }

    /// <summary>
    /// Url is bound as a Uri, while StyleUrl is kept as plain text.
    /// </summary>
    public class Thumbnail
    {
        [JsonProperty(PropertyName = "url")]
        public Uri Url { get; set; }

        [JsonProperty(PropertyName = "styleUrl")]
        public string StyleUrl { get; set; }

    }

    /// <summary>
    /// LegacyId is the value that GetGameRelatedVideosPostData matches through
    /// objectRelations.legacyId.
    /// </summary>
    public class ObjectRelation
    {
        [JsonProperty(PropertyName = "objectName")]
        public string ObjectName { get; set; }

        [JsonProperty(PropertyName = "legacyId")]
        public string LegacyId { get; set; }

        [JsonProperty(PropertyName = "platform")]
        public string Platform { get; set; }

        [JsonProperty(PropertyName = "contentRating")]
        public string ContentRating { get; set; }       
    }

    public class Metadata
    {
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "classification")]
        public string Classification { get; set; }

        /// <summary>
        /// Kept as a string; RatingAdapter.AdaptRating takes a string of this kind and parses it
        /// into a rating code.
        /// </summary>
        [JsonProperty(PropertyName = "ageGate")]
        public string AgeGate { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "duration")]
        public int Duration { get; set; }

        /// <summary>
        /// A missing publishDate leaves the default DateTime value, because the property is not
        /// nullable.
        /// </summary>
        [JsonProperty(PropertyName = "publishDate")]
        public DateTime PublishDate { get; set; }

        [JsonProperty(PropertyName = "url")]
        public Uri Url { get; set; }
    }
}
