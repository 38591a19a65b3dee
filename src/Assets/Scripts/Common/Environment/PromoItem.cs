/*
 * Holds one promoted app's data, built either from explicit values or from an XML element, and
 * keeps a local image file for it inside GameManager.FILE_PATH. Both constructors resolve FilePath
 * the same way, so an image id that would land outside that directory leaves FilePath null.
 * DownloadImage fetches ImageLink to FilePath in the background, and the completion handler caches
 * the bytes. GetImage serves the cache first, then the file on disk.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Xml.Linq;

namespace Assets.Scripts.Common.Environment
{
    public class PromoItem
    {
        /// <summary>
        /// Filled only by DownloadImageCompleted; GetImage returns it in preference to reading the
        /// disk.
        /// </summary>
        byte[] _image;

        public PromoItem(string appName, string packageName, string imageId, string imageLink, bool enabled, string holderId)
        {
            AppName = appName;
            PackageName = packageName;
            ImageLink = imageLink;
            Enabled = enabled;
            HolderId = holderId;
            ImageId = imageId;
            FilePath = ResolveFilePath(ImageId);
        }

        /// <summary>
        /// A missing "enabled" or "name" attribute throws NullReferenceException, and Boolean.Parse
        /// throws FormatException for anything other than true/false in any letter case. Unknown
        /// child elements are ignored. Missing ones leave their property null, and a repeated one
        /// keeps its last value.
        /// </summary>
        public PromoItem(XElement element)
        {
            Enabled = Boolean.Parse(element.Attribute("enabled").Value);
            AppName = element.Attribute("name").Value;

            var elements = element.Elements();
            foreach (var el in elements)
            {
                if (el.Name == "imageLink")
                {
                    ImageLink = el.Value;
                }
                else if (el.Name == "imageId")
                {
                    ImageId = el.Value;
                }
                else if (el.Name == "packageName")
                {
                    PackageName = el.Value;
                }
                else if (el.Name == "holderId")
                {
                    HolderId = el.Value;
                }
            }

            FilePath = ResolveFilePath(ImageId);
        }

        /// <summary>
        /// Returns the candidate path only when its full form lies inside the data directory. For
        /// example, "a.png" is kept, while "../a.png" resolves outside and yields null. Any
        /// exception also yields null, including invalid path characters or a null FILE_PATH. The
        /// comparison is ordinal, so letter case matters.
        /// </summary>
        private static string ResolveFilePath(string imageId)
        {
            var candidate = GameManager.FILE_PATH + "/" + imageId;
            try
            {
                // The trailing separator stops a sibling directory that shares the prefix, such as
                // "data2" beside "data", from passing the StartsWith test.
                var basePath = Path.GetFullPath(GameManager.FILE_PATH.FullName)
                    .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                var fullPath = Path.GetFullPath(candidate);
                return fullPath.StartsWith(basePath, StringComparison.Ordinal) ? candidate : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public String AppName { get; private set; }

        public String PackageName { get; private set; }

        public String ImageLink { get; private set; }

        public Boolean Enabled { get; private set; }

        public String HolderId { get; private set; }

        public String ImageId { get; private set; }

        public String FilePath { get; private set; }

        /// <summary>
        /// Does nothing when no safe file path could be resolved or the image link is missing or
        /// not an absolute address. The download runs in the background, so the image is not
        /// available as soon as this returns.
        /// </summary>
        public void DownloadImage()
        {
            Uri link;
            if (FilePath == null || !Uri.TryCreate(ImageLink, UriKind.Absolute, out link))
            {
                return;
            }
            var webClient = new WebClient();

            webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(DownloadImageCompleted);
            webClient.DownloadFileAsync(link, FilePath);
        }

        /// <summary>
        /// Disposes the client that raised the event, then caches whatever file now exists so later
        /// GetImage calls skip the disk.
        /// </summary>
        void DownloadImageCompleted(object sender, AsyncCompletedEventArgs e)
        {
            ((WebClient)sender).Dispose();
            if (File.Exists(FilePath))
            {
                _image = File.ReadAllBytes(FilePath);
            }
        }

        /// <summary>
        /// Order: cached bytes, then the file on disk, then null. A null FilePath makes File.Exists
        /// false, so the result is null.
        /// </summary>
        public byte[] GetImage()
        {
            if (_image != null)
            {
                return _image;
            }
            if (File.Exists(FilePath))
            {
                // This read is not stored in _image, so every call without a cache reads the file
                // again.
                return File.ReadAllBytes(FilePath);
            }

            return _image;
        }
    }
}
