/*
 * Json.NET models for a game record that arrives nested as games, then game, plus computed
 * properties for display. Three custom converters read the boxart, publishers/developers and
 * genres values. Each of these values holds either one object or an array inside an extra wrapper
 * object. The converters walk the reader by hand and either add a single item to the list the Game
 * constructor created or replace that list with the deserialized array. The display helpers then
 * read the first entry of those lists.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
namespace MIVEVEX.Data.Models
{
    /// <summary>
    /// Root of the response: the game object sits two levels down, first under 'games' and then
    /// under 'game'.
    /// </summary>
    public class GamesRootModel
    {
        [JsonProperty(PropertyName = "games")]
        public GameWrapper GameWrapper { get; set; }
    }

    [JsonObject]
    public class GameWrapper
    {
        [JsonProperty(PropertyName = "game")]
        public Game Game { get; set; }
    }

    [JsonObject]
    public class Game
    {
        /// <summary>
        /// The lists are created here because the converters add a lone item to the list they
        /// receive as existingValue, and Publisher and Developer read Count without a null check.
        /// Platform is created so that PlatformGenre has an object to read.
        /// </summary>
        public Game()
        {
            Genres = new List<Genre>();
            Platform = new Platform();
            BoxArt = new List<ImageFile>();
            Publishers = new List<GameCompany>();
            Developers = new List<GameCompany>();
        }

        [JsonProperty(PropertyName = "@id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "@url")]
        public Uri Url { get; set; }

        [JsonProperty(PropertyName = "boxart")]
        [JsonConverter(typeof(BoxartConverter))]
        public List<ImageFile> BoxArt { get; set; }

        [JsonProperty(PropertyName = "cheatsUrl")]
        public Uri CheatsUrl { get; set; }

        [JsonProperty(PropertyName = "communityRatingAvg")]
        public string CommunityRatingAvg { get; set; }

        [JsonProperty(PropertyName = "communityRatingCount")]
        public int CommunityRatingCount { get; set; }

        [JsonProperty(PropertyName = "contentRating")]
        public ContentRating ContentRating { get; set; }

        [JsonProperty(PropertyName = "editorsChoice")]
        public bool EditorsChoice { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "shortDescription")]
        public string ShortDescription { get; set; }

        [JsonProperty(PropertyName = "developers")]
        [JsonConverter(typeof(PubDevConverter))]
        public List<GameCompany> Developers { get; set; }

        [JsonProperty(PropertyName = "editorialRating")]
        public double EditorialRating { get; set; }

        [JsonProperty(PropertyName = "editorialRatingText")]
        public string EditorialRatingText { get; set; }

        [JsonProperty(PropertyName = "expectedReleaseDate")]
        public string ExpectedReleaseDate { get; set; }

        [JsonProperty(PropertyName = "faqsUrl")]
        public Uri FaqsUrl { get; set; }

        [JsonProperty(PropertyName = "genres")]
        [JsonConverter(typeof(GenreConverter))]
        public List<Genre> Genres { get; set; }

        [JsonProperty(PropertyName = "msrp")]
        public MSRP MSRP { get; set; }

        [JsonProperty(PropertyName = "@name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "platform")]
        public Platform Platform { get; set; }

        [JsonProperty(PropertyName = "previewDate")]
        public DateTime PreviewDate { get; set; }

        [JsonProperty(PropertyName = "previewId")]
        public string PreviewId { get; set; }

        [JsonProperty(PropertyName = "publishers")]
        [JsonConverter(typeof(PubDevConverter))]
        public List<GameCompany> Publishers { get; set; }

        [JsonProperty(PropertyName = "releaseDate")]
        public DateTime ReleaseDate { get; set; }

        [JsonProperty(PropertyName = "reviewId")]
        public string ReviewId { get; set; }

        /// <summary>
        /// HTML-decodes the raw name, so 'Tom &amp;amp; Jerry' becomes 'Tom &amp; Jerry'.
        /// </summary>
        public string NameDecoded
        {
            get
            {
                return System.Net.HttpUtility.HtmlDecode(Name);
            }
        }

        /// <summary>
        /// Only checks that FaqsUrl is present; the returned link is built from Id on a fixed
        /// mobile host and does not use FaqsUrl's value.
        /// </summary>
        public Uri MobileFaqsUrl
        {
            get
            {
                if (FaqsUrl != null)
                {
                    return new Uri(string.Format("http://m.mivevex.com/walkthroughs/games/{0}", Id), UriKind.Absolute);
                }

                return null;
            }
        }

        /// <summary>
        /// Follows the same rule as MobileFaqsUrl, but is keyed on CheatsUrl and uses the cheats
        /// path.
        /// </summary>
        public Uri MobileCheatsUrl
        {
            get
            {
                if (CheatsUrl != null)
                {
                    return new Uri(string.Format("http://m.mivevex.com/cheats/games/{0}", Id), UriKind.Absolute);
                }

                return null;
            }
        }

        /// <summary>
        /// Only the first genre is shown; an empty or null list gives an empty string, not null.
        /// </summary>
        public string Genre
        {
            get
            {
                if (Genres != null && Genres.Count > 0)
                {
                    return Genres[0].Name;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Only the first publisher counts; an empty list gives null, so callers must check for
        /// null before reading Name. Developer works the same way.
        /// </summary>
        public GameCompany Publisher
        {
            get
            {
                if (Publishers.Count > 0)
                {
                    return Publishers[0];
                }

                return null;
            }
        }

        public GameCompany Developer
        {
            get
            {
                if (Developers.Count > 0)
                {
                    return Developers[0];
                }

                return null;
            }
        }

        /// <summary>
        /// Example: ShortName 'X360' with first genre 'Shooter' gives 'X360 | Shooter'; with no
        /// genres, only the short name is returned.
        /// </summary>
        public string PlatformGenre
        {
            get
            {
                if (Genres != null && Genres.Count > 0)
                {
                    return string.Format("{0} | {1}", this.Platform.ShortName, Genres[0].Name);
                }

                return Platform.ShortName;
            }
        }
    }

    [JsonObject]
    public class ContentRating
    {
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "rating")]
        public string Rating { get; set; }
    }

    [JsonObject]
    public class Platform
    {
        [JsonProperty(PropertyName = "@name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "@shortName")]
        public string ShortName { get; set; }
    }

    [JsonObject]
    public class ImageFile
    {
        [JsonProperty(PropertyName = "@height")]
        public int Height { get; set; }

        [JsonProperty(PropertyName = "@width")]
        public int Width { get; set; }

        [JsonProperty(PropertyName = "@url")]
        public Uri Url { get; set; }
    }

    [JsonObject]
    public class MSRP
    {
        [JsonProperty(PropertyName = "price")]
        public double Price { get; set; }

        [JsonProperty(PropertyName = "unit")]
        public string Unit { get; set; }

        /// <summary>
        /// Joins the symbol and the price with no space, so unit 'GBP' and price 39.99 give
        /// '£39.99'; the price is formatted with the current culture's number format.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}{1}", UnitFormatted, Price);
        }

        /// <summary>
        /// Only the exact, case-sensitive 'GBP' maps to '£'; every other unit, including null,
        /// shows '$'.
        /// </summary>
        public string UnitFormatted
        {
            get
            {
                if (!"GBP".Equals(Unit))
                {
                    return "$";
                }
                else
                {
                    return "£";
                }
            }
        }
    }

    [JsonObject]
    public class GameCompany
    {
        [JsonProperty(PropertyName = "@id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "@name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "@url")]
        public Uri Url { get; set; }

    }

    [JsonObject]
    public class Genre
    {
        [JsonProperty(PropertyName = "@name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// Reads a boxart value that holds either one image object or an image array under a single
    /// inner property, and returns a list of images.
    /// </summary>
    public class BoxartConverter : JsonConverter
    {
        public override bool CanConvert(System.Type objectType)
        {
            return true;
        }

        /// <summary>
        /// Entered on the value's opening token. The first Read moves to the inner property name
        /// and the second to that property's value. The existing list is returned unchanged if the
        /// first Read reaches the end of input.
        /// </summary>
        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            var retVal = existingValue as List<ImageFile>;
            
            if (!reader.Read())
                return retVal;

            // get to the first value
            reader.Read();
            
            var currentToken = reader.TokenType;
            // A lone object is added to the list the constructor made; any other token is read as
            // an array and replaces that list. Example: an inner array of two images yields a new
            // two-item list.
            if (currentToken == JsonToken.StartObject)
            {
                // single object
                retVal.Add(serializer.Deserialize<ImageFile>(reader));
            }
            else
            {
                // array
                retVal = serializer.Deserialize<List<ImageFile>>(reader);
            }

            // read off the end
            reader.Read();

            // The extra Read leaves the reader on the wrapper's closing token, because Json.NET
            // expects a converter to stop on the last token of its value.
            return retVal;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
        }
    }

    /// <summary>
    /// Walks the reader the same way as BoxartConverter for publisher and developer lists, but
    /// reads only an object or an array; any other token leaves the existing list as it was.
    /// </summary>
    public class PubDevConverter : JsonConverter
    {
        public override bool CanConvert(System.Type objectType)
        {
            return true;
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            var retVal = existingValue as List<GameCompany>;

            if (!reader.Read())
                return retVal;

            // get to the first value
            reader.Read();

            var currentToken = reader.TokenType;
            if (currentToken == JsonToken.StartObject)
            {
                // single object
                retVal.Add(serializer.Deserialize<GameCompany>(reader));
            }
            else if (currentToken == JsonToken.StartArray)
            {
                // array
                retVal = serializer.Deserialize<List<GameCompany>>(reader);
            }

            // read off the end
            reader.Read();

            return retVal;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
        }
    }

    /// <summary>
    /// Works like PubDevConverter, but first allows one leading property ahead of 'genre' in the
    /// wrapper.
    /// </summary>
    public class GenreConverter : JsonConverter
    {
        public override bool CanConvert(System.Type objectType)
        {
            return true;
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            var retVal = existingValue as List<Genre>;

            if (!reader.Read())
                return retVal;

            // If the first property is not 'genre', two more Reads skip its value and land on the
            // next property name; this assumes the skipped value is a single token. Example:
            // {"x":"y","genre":[...]} stops on 'genre', and the shared Read below then moves to
            // its array.
            if (reader.TokenType != JsonToken.PropertyName || !reader.Value.Equals("genre"))
            {
                reader.Read();
                reader.Read();
            }

            // get to the first value
            reader.Read();

            var currentToken = reader.TokenType;
            if (currentToken == JsonToken.StartObject)
            {
                // single object
                retVal.Add(serializer.Deserialize<Genre>(reader));
            }
            else if (currentToken == JsonToken.StartArray)
            {
                // array
                retVal = serializer.Deserialize<List<Genre>>(reader);
            }

            // read off the end
            reader.Read();

            return retVal;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
        }
    }
}
