/*
 * Loads this app's ApplicationSettings from an XML file in the data directory. When the device is
 * online, a fresh copy is first downloaded in the background. Offline, it parses whatever copy is
 * already there. Only the application element whose id equals the package name is used. A missing
 * or unreadable file gives default settings instead. Settings stays null until LoadSetting has
 * run, which after a download happens in the completion callback.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Xml.Linq;
using UnityEngine;
using Application = UnityEngine.Application;

namespace Assets.Scripts.Common.Environment
{
    public class PromoSettingsProvider
    {
        private const string FILE_LINK = "http://promo-settings.example/_ld/0/4_settings.xml";
        private readonly String _packageName;
        private ApplicationSettings _settings;
        private readonly String filePath;

        public Boolean IsSettingsLoaded;
        /// <summary>
        /// True only after a download was started; LoadSetting uses it to decide whether to fetch
        /// promo images as well.
        /// </summary>
        private bool internetAvaliable = false;

        public PromoSettingsProvider(String packageName)
        {
            _packageName = packageName;
            filePath = GameManager.FILE_PATH + "/settings.xml";
        }

        public ApplicationSettings Settings
        {
            get
            {
                return _settings;
            }
        }

        public void DownloadSettingFile()
        {
            // Only carrier data and local network reachability count as online.
            if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
            {
                internetAvaliable = true;
                var webClient = new WebClient();

                webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(DownloadFileCompleted);
                webClient.DownloadFileAsync(new Uri(FILE_LINK), filePath);
            }
            else
            {
                LoadSetting();
            }
        }


        /// <summary>
        /// The event args are not examined, so LoadSetting runs on success, error or cancellation
        /// alike and reads whatever file is on disk.
        /// </summary>
        void DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            ((WebClient)sender).Dispose();
            LoadSetting();
        }

        /// <summary>
        /// With no matching id, Settings keeps its previous value (null at first) and
        /// IsSettingsLoaded stays false. Any exception, including a missing "id" attribute,
        /// malformed XML or a failure in DownloadImages, replaces Settings with the defaults.
        /// </summary>
        public void LoadSetting()
        {
            if (File.Exists(filePath))
            {
                try
                {
                    XDocument document = XDocument.Parse(File.ReadAllText(filePath));
                    var applications = document.Descendants("application");
                    foreach (var application in applications)
                    {
                        if (application.Attribute("id").Value.Equals(_packageName))
                        {
                            _settings = new ApplicationSettings(application);
                            if (internetAvaliable)
                            {
                                DownloadImages();
                            }
                            IsSettingsLoaded = true;
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                    SetDefaultSettings();
                }
            }
            else
            {
                SetDefaultSettings();
            }
        }

        public void DownloadImages()
        {
            Settings.DownloadImages();
        }

        /// <summary>
        /// Gives AdMob and an empty promo list; IsSettingsLoaded is left unchanged.
        /// </summary>
        public void SetDefaultSettings()
        {
            _settings = new ApplicationSettings()
                            {
                                AdNetwork = AdNetworks.GoogleAdMob,
                                PromoItems = new System.Collections.Generic.List<PromoItem>()
                            };
        }
    }
}
