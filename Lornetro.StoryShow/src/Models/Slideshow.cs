/*
 * Models a slideshow as a name, an ordered collection of photos, a per-photo display time, sort
 * and transition modes, and creation and update dates. Clone makes a new instance and fills it
 * through Duplicate, which copies another show's fields and clones each photo. Only Name and
 * Thumbnail raise change notifications through SetValue.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Windows.Media.Imaging;

using Microsoft.Phone.Controls;

using Lornetro.Core;

namespace Lornetro.StoryShow.Models
{
    public partial class Slideshow : ObservableObject
    {
        public Slideshow()
        {
            Id = Guid.NewGuid();
            Photos = new ObservableCollection<Photo>();
            // Seconds each photo stays on screen. SlideshowPage turns this into a storyboard
            // Duration through TimeSpan.FromSeconds, so the default gives five seconds.
            Duration = 5.0;
        }

        [DataMember]
        public Guid Id { get; set; }

        string name = String.Empty;
        [DataMember]
        public string Name
        {
            get { return name; }
            set { SetValue("Name", ref name, value); }
        }

        [DataMember]
        public ObservableCollection<Photo> Photos { get; set; }

        [DataMember]
        public double Duration { get; set; }

        [DataMember]
        public SortMode SortMode { get; set; }

        [DataMember]
        public TransitionMode TransitionMode { get; set; }

        [DataMember]
        public DateTime CreationDate { get; set; }

        [DataMember]
        public DateTime UpdateDate { get; set; }

        /// <summary>
        /// The thumbnail file name is the show's Id as text, so it follows the Id that Duplicate
        /// copies.
        /// </summary>
        public string ThumbnailFileName
        {
            get { return Id.ToString(); }
        }

        BitmapSource thumbnail;
        public BitmapSource Thumbnail
        {
            get { return thumbnail; }
            set { SetValue("Thumbnail", ref thumbnail, value); }
        }

        public Slideshow Clone()
        {
            var clone = new Slideshow();
            clone.Duplicate(this);
            return clone;
        }

        public void Duplicate(Slideshow model)
        {
            // Copying Id gives a clone the same dictionary key in SlideshowService as its source.
            // Thumbnail is not copied.
            Id = model.Id;
            Name = model.Name;
            Duration = model.Duration;
            SortMode = model.SortMode;
            TransitionMode = model.TransitionMode;

            // Clearing first makes Duplicate replace this show's photos rather than append to
            // them.
            Photos.Clear();
            if (model.Photos != null)
            {
                foreach (var photo in model.Photos)
                {
                    var clone = photo.Clone();
                    // Photo.Clone keeps the source show's reference, so each copied photo is
                    // pointed back at this show.
                    clone.Slideshow = this;
                    Photos.Add(clone);
                }
            }

            CreationDate = model.CreationDate;
            UpdateDate = model.UpdateDate;
        }
    }
}
