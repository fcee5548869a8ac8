using System;
using System.Runtime.Serialization;
using System.Windows.Media.Imaging;

namespace Lornetro.StoryShow.Models
{
    [DataContract(Namespace = "http://schemas.example/Mediaology/2012/05")]
    public class Photo
    {
        public string FileName
        {
            // Library photos are named by their media id as 32 hex digits without dashes; others
            // use the stored path.
            get { return IsInMediaLibrary ? MediaId.ToString("N") : Path; }
        }

        /// <summary>
        /// Not a data member, so the bitmap is never serialized and must be loaded again after
        /// deserializing.
        /// </summary>
        public WriteableBitmap Image { get; set; }

        [DataMember]
        public bool IsInMediaLibrary { get; set; }
        [DataMember]
        public Guid Id { get; set; }
        [DataMember]
        public Guid MediaId { get; set; }
        [DataMember]
        public string Path { get; set; }
    }
}
