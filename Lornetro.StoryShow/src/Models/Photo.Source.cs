/*
 * Adds three members to the partial Photo data contract, each serialized with it: a media-library
 * flag, a media id and a path.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Media.Imaging;

namespace Lornetro.StoryShow.Models
{
    [DataContract(Namespace = "http://schemas.example/Mediaology/2012/05")]
    public partial class Photo
    {
        [DataMember]
        public bool IsInMediaLibrary { get; set; }
        [DataMember]
        public Guid MediaId { get; set; }
        [DataMember]
        public string Path { get; set; }
    }
}
