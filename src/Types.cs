/*
 * Gives the program typed pointers (manager*, room*, wall* and the rest) into unmanaged memory
 * without exposing any bytes to C#. Because no struct here declares a field, C# code cannot read
 * or write inside one; it can only pass pointers to Module's functions. The Size in each
 * StructLayout alone sets sizeof(T). That value governs how far T* moves under ++ or indexing, and
 * how many bytes a local of type T reserves. A native call that writes through &local relies on
 * that Size being large enough.
 */
using System.Runtime.InteropServices;

// Native types. The model keeps them in unmanaged memory and reaches every field through Module's
// offset functions, so each is a plain struct of its native size with no fields.

[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct selectable { }
/// <summary>
/// The tests cast element* and initpos* to point* and pass them to hr_point_ functions. Such a cast
/// changes no memory. It only changes which pointer type, and so which Module function signature,
/// the value matches.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 32)] internal struct point { }
/// <summary>
/// Unsafe C# converts any pointer type to any other with an explicit cast. Casting element* to
/// selectable* therefore compiles, and the compiler checks nothing, since there are no fields to
/// compare.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 40)] internal struct element { }
[StructLayout(LayoutKind.Sequential, Size = 36)] internal struct initpos { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct wall { }
/// <summary>
/// The tests cast a feature pointer from hr_manager_get_item to room*. Room is 52 bytes and feature
/// 56, so indexing or incrementing such a pointer would stride by room's size, not feature's.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 52)] internal struct room { }
[StructLayout(LayoutKind.Sequential, Size = 56)] internal struct feature { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct conn { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct hcuWriter { }
/// <summary>
/// In the tests every manager* comes from hr_create_manager or hr_read_manager. These 504 bytes
/// matter only where code takes sizeof(manager) or does arithmetic on a manager*.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 504)] internal struct manager { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct selectableVector { }

/// <summary>
/// These four-byte types are distinct from one another. A pointer to one cannot be passed where
/// another is expected without an explicit cast, even though the sizes match.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct HWND__ { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct HINSTANCE__ { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct HBITMAP__ { }
[StructLayout(LayoutKind.Sequential, Size = 32)] internal struct _iobuf { }
[StructLayout(LayoutKind.Sequential, Size = 12)] internal struct exception { }
[StructLayout(LayoutKind.Sequential, Size = 12)] internal struct bad_cast { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct _s__ThrowInfo { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct _Ctypevec { }

namespace std
{
    // Strings: text inline from +4 (or a heap pointer there), size +20, capacity +24.
    [StructLayout(LayoutKind.Sequential, Size = 28)] internal struct d
    {
        /// <summary>
        /// A nested struct declaration is a type, not a field. The iterator types add no bytes to
        /// d, whose 28 bytes come only from its own attribute.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct iterator { }
        [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct const_iterator { }
    }
    /// <summary>
    /// ak has the same size and nested types as d but is a separate type. An ak* and a d* do not
    /// convert implicitly, so functions taking one reject the other at compile time.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)] internal struct ak
    {
        [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct iterator { }
        [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct const_iterator { }
    }
    /// <summary>
    /// This type is also 28 bytes and likewise stays separate from d and ak for overload and
    /// pointer checks.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)] internal struct _DebugHeapString { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _String_base { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ar { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct at { }

    // Vectors: first +4, last +8, end of storage +12.
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct aq
    {
        /// <summary>
        /// As with d, these nested iterators live inside aq only by name. aq's 16 bytes come from
        /// its own attribute.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct iterator { }
        [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct const_iterator { }
    }
    /// <summary>
    /// bs, bt, bu, bn and ds each share aq's 16 bytes and nested iterator names. As distinct types,
    /// each one's iterator is a different type from aq.iterator.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct bs
    {
        [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct iterator { }
        [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct const_iterator { }
    }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct bt
    {
        [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct iterator { }
        [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct const_iterator { }
    }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct bu
    {
        [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct iterator { }
        [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct const_iterator { }
    }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct bn
    {
        [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct iterator { }
        [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct const_iterator { }
    }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct ds
    {
        [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct iterator { }
        [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct const_iterator { }
    }
    /// <summary>
    /// Each of these six is four bytes and distinct. A local of one reserves exactly four bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct co { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct cp { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct cq { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct cr { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct cs { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct dt { }

    // Allocators and iterator tags hold nothing.
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct a { }
    /// <summary>
    /// Size = 1 is also what C# gives any empty struct, so these declarations add only a distinct
    /// type name.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct ai { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct aj { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct au { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct ci { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct cj { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct ck { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct cl { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct dr { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Nonscalar_ptr_iterator_tag { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Scalar_ptr_iterator_tag { }

    // Streams and locales.
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct an { }
    [StructLayout(LayoutKind.Sequential, Size = 40)] internal struct ios_base { }
    [StructLayout(LayoutKind.Sequential, Size = 52)] internal struct ao { }
    [StructLayout(LayoutKind.Sequential, Size = 60)] internal struct ap { }
    [StructLayout(LayoutKind.Sequential, Size = 92)] internal struct cn { }
    [StructLayout(LayoutKind.Sequential, Size = 156)] internal struct cf { }
    [StructLayout(LayoutKind.Sequential, Size = 64)] internal struct cm { }
    [StructLayout(LayoutKind.Sequential, Size = 56)] internal struct t { }
    /// <summary>
    /// The nested sentry and _Sentry_base add nothing to z. Its 60 bytes come from its attribute
    /// alone.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 60)] internal struct z
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct sentry { }
        [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _Sentry_base { }
    }
    /// <summary>
    /// locale itself is four bytes; its nested id and facet are separate types with their own sizes
    /// (4 and 8).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct locale
    {
        [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct id { }
        [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct facet { }
    }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct n { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct cu { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct codecvt_base { }
    [StructLayout(LayoutKind.Sequential, Size = 40)] internal struct logic_error { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _Lockit { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _Mutex { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _DebugHeapTag_t { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _Locinfo { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _Timevec { }
}
