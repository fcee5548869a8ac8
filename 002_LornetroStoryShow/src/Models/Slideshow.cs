using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Lornetro.StoryShow.Models
{
    [DataContract(Namespace = "http://schemas.example/Mediaology/2012/05")]
    public class Slideshow
    {
        /// <summary>
        /// One shared serializer serves every call, built once for the Slideshow contract.
        /// </summary>
        static DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(Slideshow));

        public static string Serialize(Slideshow slideshow)
        {
            using (var stream = new System.IO.MemoryStream())
            {
                serializer.WriteObject(stream, slideshow);
                // Decodes exactly the written length, since the stream holds only the JSON just
                // written.
                return Encoding.UTF8.GetString(stream.ToArray(), 0, (int)stream.Length);
            }
        }

        public static Slideshow Deserialize(string json)
        {
            using (var stream = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                // Yields null rather than throwing if the JSON holds some other type.
                return serializer.ReadObject(stream) as Slideshow;
            }
        }

        /// <summary>
        /// Gets or sets the slideshow id.
        /// </summary>
        /// <value>The slideshow id.</value>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the slideshow.
        /// </summary>
        /// <value>The name of the slideshow.</value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the duration of the slideshow, which is how long each photo is to be shown, in seconds.
        /// </summary>
        /// <value>The duration of the slideshow.</value>
        [DataMember]
        public double Duration { get; set; }

        /// <summary>
        /// Gets or sets the photos in the slideshow.
        /// </summary>
        /// <value>The photos in the slideshow.</value>
        [DataMember]
        public ObservableCollection<Photo> Photos { get; set; }

        /// <summary>
        /// Stored as the enum's number, so reordering or inserting members changes what saved shows
        /// load as.
        /// </summary>
        [DataMember]
        public TransitionMode TransitionMode { get; set; }
    }
}
