/*
 * Declares a COM text-range interface: a caller points the range at an element's text with
 * moveToElementText, then highlights that text with select.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
namespace mshtml
{
    /// <summary>
    /// TypeIdentifier lets the runtime match this local interface to the COM type by its GUID.
    /// </summary>
    [ComImport, Guid("3050F220-98B5-11CF-BB82-00AA00BDCE0B"), TypeIdentifier]
    public interface IHTMLTxtRange
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1024)]
        void select();
        [DispId(1001), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void moveToElementText([MarshalAs(UnmanagedType.Interface), In] IHTMLElement element);
    }
}
