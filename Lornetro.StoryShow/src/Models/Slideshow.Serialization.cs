/*
 * Converts a Slideshow to and from JSON text through one shared DataContractJsonSerializer,
 * passing the data as UTF-8 bytes in a MemoryStream in both directions.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Lornetro.StoryShow.Models
{
    [DataContract(Namespace = "http://schemas.example/Mediaology/2012/05")]
    public partial class Slideshow
    {
        static DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(Slideshow));

        public static string Serialize(Slideshow slideshow)
        {
            using (var stream = new System.IO.MemoryStream())
            {
                serializer.WriteObject(stream, slideshow);
                return Encoding.UTF8.GetString(stream.ToArray(), 0, (int)stream.Length);
            }
        }

        public static Slideshow Deserialize(string json)
        {
            using (var stream = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                // The as cast yields null instead of throwing when the root object read is not a
                // Slideshow, while malformed JSON makes ReadObject throw.
                return serializer.ReadObject(stream) as Slideshow;
            }
        }
    }
}
