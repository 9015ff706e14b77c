/*
 * Unpacks the assembly's embedded files into a per-user folder under local application data and
 * turns file names into paths, URIs, bitmaps and Image controls in that folder. Initialize, or
 * Initialize1 (which only checks a fixed folder), must run first. Both set the static folder path
 * and the shared initialized flag, and the lookup helpers combine names with that folder without
 * checking it. The helpers log failures and return an empty string or null instead of throwing, so
 * callers must handle those values.
 */
using Common.Logging;
using System;
using System.Reflection;
using System.Windows.Controls;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using System.Windows.Media.Imaging;
using System.IO;
using System.IO.Compression;

namespace Bentley.Connect.Advisor.UI
{
    public class ResourceProvider
    {
        private static readonly ILog Logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Holds the folder path, ending in a backslash. It is null until Initialize or Initialize1
        /// sets it, and it stays set even when Initialize fails afterwards.
        /// </summary>
        private static string m_directoryResources;
        /// <summary>
        /// Shared by Initialize and Initialize1: once either succeeds, both return true without
        /// doing any work.
        /// </summary>
        private static bool m_isInitialized = false;

        #region Public Properties
        public static string GetResourcesPath
        {
            get { return m_directoryResources; }
        }
        public static string GetHtmlResourcesPath
        {
            get { return "file:///" + m_directoryResources.Replace("\\", "/"); }
        }
        #endregion

        #region Enumerands
        /// <summary>
        /// Each of these names is relative to the resource folder and is meant for the
        /// GetResources... and Get...FromFileName helpers. A name resolves to a real file only if
        /// Initialize wrote a file of that name, either directly or by extracting a zip.
        /// </summary>
        public static readonly string FileNameKnowledgeMap = "kmap.png";
        public static readonly string FileNameArrowDown = "down-arrow.png";
        public static readonly string FileNameArrowUp = "up-arrow.png";
        public static readonly string FileNameCalendar = "icon-calendar.svg";
        public static readonly string FileNameClock = "icon-pending.svg";
        public static readonly string FileNameUser = "icon-user.svg";
        public static readonly string FileNameExpert1 = "TEMP_Expert_1.png";
        public static readonly string FileNameExpert2 = "TEMP_Expert_2.png";
        public static readonly string FileNameExpert3 = "TEMP_Expert_3.png";
        public static readonly string FileNameFeed = "Feed40x40.png";
        public static readonly string FileNameLearn = "Learn40x40.png";
        public static readonly string FileNameLoading = "loading.gif";
        public static readonly string FileNameYouTube40 = "YouTube40x40.png";
        public static readonly string FileNameYouTube = "YouTubeIcon.png";
        public static readonly string FileNameStatusGood = "StatusGood_Subicon.ico";
        public static readonly string FileNameStatusInactive = "StatusInactive_Subicon.ico";
        public static readonly string FileNameUpItem = "UpItem.ico";
        public static readonly string FileNameDownItem = "DownItem.ico";
        public static readonly string FileNameExpandVideo = "icon-video-expand.png";
        public static readonly string FileNameCollapseVideo = "icon-video-collapse.png";
        public static readonly string FileNameExpand = "icon-expand.svg";
        public static readonly string FileNameCollapse = "icon-collapse.svg";
        public static readonly string FileNameArrowExpand = "icon-chevron_right.svg";
        public static readonly string FileNameArrowCollapse = "icon-chevron_down.svg";
        public static readonly string FileNameBentley = "Bentley.ico";
        public static readonly string FileNameCommunities = "BCommunities.ico";
        public static readonly string FileNameConnectAdvisor = "Connect.png";
        public static readonly string FileNameConnectAdvisorIcon = "ConnectAdvisor.ico";
        public static readonly string FileNameBlog = "TEMP_Blog.png";
        public static readonly string FileNameForum = "TEMP_Forum.PNG";
        public static readonly string FileNameIdeas = "TEMP_Ideas.PNG";
        public static readonly string FileNameMedia = "TEMP_Media.PNG";
        public static readonly string FileNameWiki = "TEMP_Wiki.PNG";
        public static readonly string FileNameCalendarOverlay = "TEMP_Calendar.png";
        public static readonly string FileNameAutodesk = "Autodesk.ico";
        public static readonly string FileNameClose = "icon-close.png";
        public static readonly string FileNameOnboardingImage1 = "onboarding-image-1.PNG";
        public static readonly string FileNameOnboardingImage2 = "onboarding-image-2.PNG";
        public static readonly string FileNameOnboardingImage3 = "onboarding-image-3.PNG";
        public static readonly string FileNameOnboardingImage4 = "onboarding-image-4.PNG";
        public static readonly string FileNameOnboardingImage5 = "onboarding-image-5.PNG";
        public static readonly string FileNameOnboardingVideo1 = "onboarding-video-1.mp4";
        public static readonly string FileNameChevronLeft = "icon-chevron_left.png";
        public static readonly string FileNameChevronRight = "icon-chevron_right.png";
        /// <summary>
        /// Used by the About box image.
        /// </summary>
        public static readonly string FileNameConnectAdvisorInfo = "Connect_Advisor_CONNECTEdition_Icon.png";
        public static readonly string FileNameOnlineDoc = "documentation.png";
        public static readonly string FileNameFileImage = "document.png";
        public static readonly string FileNameChmIcon = "chm_icon.png";
        public static readonly string FileNamePdfIcon = "pdf_icon.png";
        public static readonly string FileNameHandsOnIcon = "TEMP_Handson.png";
        public static readonly string FileNameAssessmentIcon = "TEMP_Assessment.png";
        public static readonly string FileNameLectureIcon = "TEMP_Lecture.png";
        public static readonly string FileNameTick = "tick.png";
        public static readonly string FileNameYammerIcon = "Yammer.png";
        public static readonly string FileNameSharePointIcon = "SharePointIcon.png";
        public static readonly string FileNameDefaultSharePointIcon = "DefaultSharepointIcon.png";
        public static readonly string FileNameGeneralTabLoading = "loading_General.gif";
        public static readonly string FileNameContextualTabLoading = "loading_Contextual.gif";
        public static readonly string FileNameFavoritesTabLoading = "loading_Favorites.gif";
        public static readonly string FileNameLearnPersonalTabLoading = "loading_LearnPersonal.gif";
        public static readonly string FileNameAzureLogo = "Azure-Logo.png";
        public static readonly string FileNameFailed = "failed.png";
        public static readonly string FileNameSuccess = "success.png";
        public static readonly string FileNamePending = "pending.png";
        public static readonly string FileNameWarning = "warning.png";
        public static readonly string FileNameDownload = "icon-download.svg";
        public static readonly string FileNameLoadingDots = "loading-dots.gif";
        public static readonly string FileNameLink = "link.svg";
        public static readonly string FileNameWordIcon = "word.svg";
        public static readonly string FileNamePPTIcon = "ppt.svg";
        public static readonly string FileNameConnectIcon = "connect.png";
        #endregion

        #region public Methods
        /// <summary>
        /// Returns true at once if already initialized. Otherwise it builds the folder from
        /// LocalApplicationData, the path and version constants and "\Resources\". It then writes
        /// each embedded resource there, unpacks zips and copies the master V8i product list from
        /// the assembly's folder. Any exception is logged and returns false with the flag still
        /// unset, so a later call starts over and overwrites files already written.
        /// </summary>
        public static bool Initialize()
        {
            try
            {
                if (m_isInitialized)
                    return true;

                var directoryLocal = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                m_directoryResources = directoryLocal + Bentley.Connect.SmartAdvisor.UI.Properties.Constants.AdvisoryServicePath + Bentley.Connect.SmartAdvisor.UI.Properties.Constants.AdvisoryServiceVersion + @"\Resources\";
                if (!Directory.Exists(m_directoryResources))
                {
                    Directory.CreateDirectory(m_directoryResources);
                }

                Assembly assembly = Assembly.GetExecutingAssembly();
                foreach (var resourceName in assembly.GetManifestResourceNames())
                {
                    // Names ending in ".resources" are compiled resource tables rather than files,
                    // so they are skipped.
                    if (resourceName.EndsWith(".resources") == false)
                    {
                        // Strips the "<assembly name>.Resources." prefix, e.g.
                        // "Asm.Resources.kmap.png" becomes "kmap.png" in the folder. Replace
                        // removes every occurrence of the prefix, and a name without it is kept
                        // whole.
                        var handlespacedirective = assembly.GetName().Name + ".Resources.";
                        var localFile = m_directoryResources + resourceName.Replace(handlespacedirective, "");
                        // File.Create overwrites an existing file, so each run refreshes the
                        // copies.
                        using (var file = File.Create(localFile))
                            assembly.GetManifestResourceStream(resourceName).CopyTo(file);

                        if (resourceName.EndsWith(".zip"))
                        {
                            // Replace drops every ".zip" in the path, e.g.
                            // ...\Resources\videos.zip gives ...\Resources\videos.
                            // ExtractToDirectory throws when a target file already exists, so that
                            // folder from an earlier run is removed first. Entries the zip places
                            // elsewhere in the resource folder are not cleared.
                            string zipOutputPath = localFile.Replace(".zip", "");
                            if (Directory.Exists(zipOutputPath))
                                Directory.Delete(zipOutputPath, true);

                            // Entries are extracted into the resource folder itself rather than
                            // into zipOutputPath, and the zip is deleted afterwards.
                            ZipFile.ExtractToDirectory(localFile, m_directoryResources);
                            File.Delete(localFile);
                        }
                    }
                }

                // Takes the folder of the executing assembly's file from CodeBase as a local path.
                var m_currentAssemblyPath = System.IO.Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);

                var sourceConnectStudioV8iProductListLocation = m_currentAssemblyPath + "\\" + Bentley.Connect.SmartAdvisor.UI.Properties.Constants.MasterV8iProductListPath;
                var destConnectStudioV8iProductListLocation = directoryLocal + Bentley.Connect.SmartAdvisor.UI.Properties.Constants.AdvisoryServicePath + Bentley.Connect.SmartAdvisor.UI.Properties.Constants.AdvisoryServiceVersion;
                destConnectStudioV8iProductListLocation = destConnectStudioV8iProductListLocation + "\\" + Bentley.Connect.SmartAdvisor.UI.Properties.Constants.MasterV8iProductListPath;
                // Overwrites any earlier copy. A missing source file throws here and makes
                // Initialize return false after all resources have already been written.
                System.IO.File.Copy(sourceConnectStudioV8iProductListLocation, destConnectStudioV8iProductListLocation, true);

                m_isInitialized = true;
                return true;
            }
            catch (Exception e)
            {
                Logger.Error("ResourceProvider Initialize", e);
                return false;
            }
        }

        /// <summary>
        /// Sets the folder to a fixed path instead of the constants and extracts nothing. It
        /// throws, rather than returning false, if that folder does not exist, and leaves the flag
        /// unset so a later call checks again.
        /// </summary>
        public static bool Initialize1()
        {
            try
            {
                if (m_isInitialized)
                    return true;

                var directoryLocal = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                m_directoryResources = directoryLocal + "\\Bentley\\AdvisoryService\\v0.8\\Resources\\";

                if (!Directory.Exists(m_directoryResources))
                {
                    throw new System.Exception("Resources not present :" + m_directoryResources);
                }

                m_isInitialized = true;
                return true;
            }
            catch (Exception)
            {
                // Rethrowing with a bare throw keeps the original stack trace, so callers see the
                // exception as if there were no catch.
                throw;

            }
        }
        /// <summary>
        /// Get Local file address
        /// </summary>
        /// <param name="fileName">File Name</param>
        /// <returns>Address</returns>
        public static string GetResourcesPathFromFileName(string fileName)
        {
            var address = string.Empty;
            try
            {
                // Path.Combine returns fileName unchanged when it is rooted and throws on a null
                // folder or name. In that case the error is logged and an empty string is
                // returned.
                address = Path.Combine(m_directoryResources, fileName);
            }
            catch (Exception e)
            {
                Logger.Error("ResourceProvider GetResourcesPathFromFileName", e);
            }

            return address;
        }

        /// <summary>
        /// Return URI of the file in local file system
        /// </summary>
        /// <param name="fileName">File Name</param>
        /// <returns>URI</returns>
        public static Uri GetResourcesUriFromFileName(string fileName)
        {
            System.Uri src = null;
            try
            {
                // RelativeOrAbsolute makes a rooted path an absolute file URI and accepts anything
                // else as a relative URI. If construction still throws, the error is logged and
                // null is returned.
                src = new System.Uri(GetResourcesPathFromFileName(fileName), UriKind.RelativeOrAbsolute);
            }
            catch (Exception e)
            {
                Logger.Error("ResourceProvider GetResourcesUriFromFileName", e);
            }
            return src;
        }

        /// <summary>
        /// Return bitmap image of the file in local file system
        /// </summary>
        /// <param name="fileName">File Name</param>
        /// <returns>Bitmap image</returns>
        public static BitmapImage GetBitmapImageFromFileName(string fileName)
        {
            BitmapImage image = null;
            try
            {
                // Any exception while creating the bitmap is logged and null is returned.
                image = new BitmapImage(GetResourcesUriFromFileName(fileName));
            }
            catch (Exception e)
            {
                Logger.Error("ResourceProvider GetBitmapImageFromFileName", e);
            }
            return image;
        }

        /// <summary>
        /// Return Image of the file in local file system
        /// </summary>
        /// <param name="fileName">Nmae of the file</param>
        /// <returns>Image</returns>
        public static Image GetImageFromFileName(string fileName)
        {
            Image image = null;
            try
            {
                // The Image is created even when the bitmap is null, so callers can get an Image
                // with no Source instead of null.
                image = new Image
                {
                    Source = GetBitmapImageFromFileName(fileName)
                };
            }
            catch (Exception e)
            {
                Logger.Error("ResourceProvider GetImageFromFileName", e);
            }
            return image;
        }
        #endregion
    }
}
