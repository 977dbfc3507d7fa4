/*
 * Holds four recent-file slots, a maximized flag and a window rectangle, and derives where the
 * settings file lives from the per-user application data folder. The recent-file setters turn null
 * into an empty string, so those getters never return null. The bounds start as Rectangle.Empty
 * until a value is assigned.
 */
namespace ELDENIA.Arena.UI.Visualization
{
    using System;
    using System.Drawing;
    using System.IO;

    /// <summary>
    /// Per-user editor settings (recent files and window placement), read and written as XML by
    /// OptFile.ReadConfigFile and OptFile.WriteConfigFile.
    /// </summary>
    public class ConfigSettings
    {
        /// <summary>
        /// All four slots start empty, and a null assigned later is stored as empty.
        /// </summary>
        private string m_RecentFile1 = "";
        private string m_RecentFile2 = "";
        private string m_RecentFile3 = "";
        private string m_RecentFile4 = "";
        private bool m_WindowMaximized;
        /// <summary>
        /// Stays empty (all zero) until assigned; the setter stores any rectangle as given, with no
        /// check against the screen.
        /// </summary>
        private Rectangle m_WindowBounds = Rectangle.Empty;

        /// <summary>
        /// Folder in the user's application data that holds the settings file.
        /// </summary>
        public static string ConfigFileDirectory
        {
            get
            {
                // ApplicationData is the per-user roaming folder; the two fixed subfolders are
                // only combined into a path here, not created.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    "ELDENIA", "OptimizationPlugin");
            }
        }

        public static string ConfigFilePath
        {
            // Recomputed on each read from ConfigFileDirectory, so the file path always lies
            // inside that folder.
            get { return Path.Combine(ConfigFileDirectory, "OptConfig.xml"); }
        }

        public string RecentFile1
        {
            get { return m_RecentFile1; }
            set { m_RecentFile1 = value ?? ""; }
        }

        public string RecentFile2
        {
            get { return m_RecentFile2; }
            set { m_RecentFile2 = value ?? ""; }
        }

        public string RecentFile3
        {
            get { return m_RecentFile3; }
            set { m_RecentFile3 = value ?? ""; }
        }

        public string RecentFile4
        {
            get { return m_RecentFile4; }
            set { m_RecentFile4 = value ?? ""; }
        }

        public bool WindowMaximized
        {
            get { return m_WindowMaximized; }
            set { m_WindowMaximized = value; }
        }

        public Rectangle WindowBounds
        {
            get { return m_WindowBounds; }
            set { m_WindowBounds = value; }
        }
    }
}
