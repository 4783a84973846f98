/*
 * Gives typed access to the images in the assembly's UniStdAssist.Properties.Resources resource
 * set. One ResourceManager is created lazily and then shared by every property. Each image
 * property looks its own name up through that manager, passing the Culture setting, and casts the
 * result to Bitmap. No image is cached here, so each property read performs a fresh lookup.
 */
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace UniStdAssist.Properties
{
    /// <summary>
    /// Strongly typed access to Resources.resx: the button and menu images.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager _resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                // Built on the first access only; later calls return the same manager, bound to
                // the assembly that defines this class.
                if (_resourceMan == null)
                    _resourceMan = new ResourceManager("UniStdAssist.Properties.Resources", typeof(Resources).Assembly);
                return _resourceMan;
            }
        }

        /// <summary>
        /// Null by default, in which case the manager looks resources up for the current UI
        /// culture.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// The key strings must match the resource names exactly, since the manager compares names
        /// case-sensitively by default. A name that is missing from the resources makes GetObject
        /// return null, and the cast then yields null rather than throwing.
        /// </summary>
        internal static Bitmap ExportExcel1 { get { return (Bitmap)ResourceManager.GetObject("ExportExcel1", Culture); } }
        internal static Bitmap ExportWord1 { get { return (Bitmap)ResourceManager.GetObject("ExportWord1", Culture); } }
        internal static Bitmap brush_icon_48 { get { return (Bitmap)ResourceManager.GetObject("brush_icon_48", Culture); } }
        internal static Bitmap cloud_icon_48 { get { return (Bitmap)ResourceManager.GetObject("cloud_icon_48", Culture); } }
        internal static Bitmap doc_delete_icon_48 { get { return (Bitmap)ResourceManager.GetObject("doc_delete_icon_48", Culture); } }
        internal static Bitmap doc_empty_icon_48 { get { return (Bitmap)ResourceManager.GetObject("doc_empty_icon_48", Culture); } }
        internal static Bitmap doc_export_icon_48 { get { return (Bitmap)ResourceManager.GetObject("doc_export_icon_48", Culture); } }
        internal static Bitmap doc_import_icon_48 { get { return (Bitmap)ResourceManager.GetObject("doc_import_icon_48", Culture); } }
        internal static Bitmap playback_next_icon_48 { get { return (Bitmap)ResourceManager.GetObject("playback_next_icon_48", Culture); } }
        internal static Bitmap playback_prev_icon_48 { get { return (Bitmap)ResourceManager.GetObject("playback_prev_icon_48", Culture); } }
        internal static Bitmap refresh_icon_48 { get { return (Bitmap)ResourceManager.GetObject("refresh_icon_48", Culture); } }
        internal static Bitmap sq_down_icon_48 { get { return (Bitmap)ResourceManager.GetObject("sq_down_icon_48", Culture); } }
        internal static Bitmap sq_next_icon_48 { get { return (Bitmap)ResourceManager.GetObject("sq_next_icon_48", Culture); } }
        internal static Bitmap sq_prev_icon_48 { get { return (Bitmap)ResourceManager.GetObject("sq_prev_icon_48", Culture); } }
        internal static Bitmap sq_up_icon_48 { get { return (Bitmap)ResourceManager.GetObject("sq_up_icon_48", Culture); } }
        internal static Bitmap folder_arrow_icon_48 { get { return (Bitmap)ResourceManager.GetObject("folder_arrow_icon_48", Culture); } }
        internal static Bitmap folder_icon_48 { get { return (Bitmap)ResourceManager.GetObject("folder_icon_48", Culture); } }
        internal static Bitmap folder_open_icon_48 { get { return (Bitmap)ResourceManager.GetObject("folder_open_icon_48", Culture); } }
        internal static Bitmap refresh_icon_16 { get { return (Bitmap)ResourceManager.GetObject("refresh_icon_16", Culture); } }
    }
}
