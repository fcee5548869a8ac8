using System;
using System.Runtime.Serialization;
using System.Windows.Media.Imaging;
using Lornetro.Core;

namespace Lornetro.StoryShow.Models
{
    /// <summary>
    /// Represents a Photo that is part of a Slideshow.
    /// </summary>
    public partial class Photo : ObservableObject
    {
        /// <summary>
        /// Starts empty rather than null so bindings and serialization see a string for new photos.
        /// </summary>
        private string title = string.Empty;

        public Photo()
        {
            // Each new photo gets a fresh id, which also names its image file through FileName.
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Gets or sets the Slideshow this Photo is a part of.
        /// </summary>
        public Slideshow Slideshow { get; set; }

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Title
        {
            get { return title; }
            set { SetValue("Title", ref title, value); }
        }

        /// <summary>
        /// The photo's image is stored under its id, so two photos with the same id share one file.
        /// </summary>
        public string FileName { get { return Id.ToString(); } }

        public BitmapSource Image { get; set; }

        public Photo Clone()
        {
            var model = new Photo();
            model.Duplicate(this);
            return model;
        }

        /// <summary>
        /// Copies the id too, so a clone refers to the same stored image and compares by id with
        /// the original.
        /// </summary>
        public void Duplicate(Photo model)
        {
            Id = model.Id;
            Slideshow = model.Slideshow;
            Title = model.Title;
            Image = model.Image;
        }
    }
}
