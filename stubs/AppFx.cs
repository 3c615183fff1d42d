// Stand-in for the maker's shared application framework (DVDVideoSoft.AppFx), which can't be had
// here: only the members that PrerequisiteCheck.Main calls, doing their real work.

#region

using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

#endregion

namespace DVDVideoSoft.AppFx
{
    /// <summary>
    /// The base form of the program's windows.
    /// </summary>
    public class DvsMain : Form
    {
        #region Protected Data

        protected readonly LocalizationManager locMgr = new LocalizationManager();

        #endregion

        #region Protected Properties

        /// <summary>
        /// The screen's horizontal resolution in dots per inch.
        /// </summary>
        protected float dpiX
        {
            get
            {
                using (Graphics l_Graphics = CreateGraphics())
                {
                    return l_Graphics.DpiX;
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Chooses the culture that the string and form resources load in.
    /// </summary>
    public class LocalizationManager
    {
        /// <summary>
        /// Sets the UI culture of this thread and of every thread started later; a null name
        /// stands for the system's own UI culture.
        /// </summary>
        public void ApplyCultureForAll(string a_CultureName)
        {
            CultureInfo l_Culture = a_CultureName == null
                ? CultureInfo.InstalledUICulture
                : CultureInfo.GetCultureInfo(a_CultureName);
            Thread.CurrentThread.CurrentUICulture = l_Culture;
            CultureInfo.DefaultThreadCurrentUICulture = l_Culture;
        }
    }
}
