/*
 * Declares the COM document, element and selection interfaces that lead to a text range. A
 * document's selection property yields a selection object, and its createRange returns an
 * IDispatch object that can be cast to IHTMLTxtRange.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
namespace mshtml
{
    [ComImport, Guid("626FC520-A41E-11CF-A731-00A0C9082637"), TypeIdentifier]
    public interface IHTMLDocument
    {
    }
    /// <summary>
    /// Declared without members, so it serves as an opaque type, here passed to moveToElementText.
    /// </summary>
    [ComImport, Guid("3050F1FF-98B5-11CF-BB82-00AA00BDCE0B"), TypeIdentifier]
    public interface IHTMLElement
    {
    }
    [ComImport, Guid("332C4425-26CB-11D0-B483-00C04FD90119"), TypeIdentifier]
    public interface IHTMLDocument2 : IHTMLDocument
    {
        [DispId(1017)]
        IHTMLSelectionObject selection { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1017)][return: MarshalAs(UnmanagedType.Interface)] get; }
    }
    [ComImport, Guid("3050F25A-98B5-11CF-BB82-00AA00BDCE0B"), TypeIdentifier]
    public interface IHTMLSelectionObject
    {
        /// <summary>
        /// The result is typed as object because it is marshalled as IDispatch, so callers cast it
        /// before use.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1001)][return: MarshalAs(UnmanagedType.IDispatch)]
        object createRange();
    }
}
