using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Assets.Scripts.Common.Environment
{
    /// <summary>
    /// One application's settings: its ad network and the apps it promotes.
    /// </summary>
    public class ApplicationSettings
    {
        public AdNetworks AdNetwork { get; set; }

        public List<PromoItem> PromoItems { get; set; }

        public ApplicationSettings()
        {
        }

        /// <summary>
        /// Reads an application element: its adNetwork attribute and its promoItem children.
        /// </summary>
        public ApplicationSettings(XElement application)
        {
            AdNetwork = (AdNetworks)Enum.Parse(typeof(AdNetworks), application.Attribute("adNetwork").Value);
            PromoItems = application.Elements("promoItem").Select(e => new PromoItem(e)).ToList();
        }

        /// <summary>
        /// Fetches the images of the enabled apps into the data folder.
        /// </summary>
        public void DownloadImages()
        {
            foreach (var item in PromoItems.Where(i => i.Enabled))
            {
                item.DownloadImage();
            }
        }
    }
}
