using System;
using System.Runtime.InteropServices;
using System.Security;

[SuppressUnmanagedCodeSecurity]
internal partial class Module
{
    // Native runtime and system functions
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void aqb(std._Lockit* lockit);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe std._Lockit* aqc(std._Lockit* lockit, int kind);
    /// <summary>
    /// Vector storage, heap text blocks and the manager block itself are bought here; vector
    /// storage and the std.d heap text go back through delete.
    /// </summary>
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void* @new(uint size);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void delete(void* block);
    [DllImport("user32.dll")]
    public static extern unsafe int MessageBoxA(HWND__* owner, sbyte* text, sbyte* caption, uint type);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void aqd(std._String_base* target);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void* memcpy(void* destination, void* source, uint count);
    /// <summary>
    /// memcpy needs ranges that do not overlap, while memmove allows overlap; the erase, shift and
    /// self-copy paths below use memmove for that reason.
    /// </summary>
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void* memmove(void* destination, void* source, uint count);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void aqe(std._String_base* target);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void __CxxUnregisterExceptionObject(void* exceptionObject, int result);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void _CxxThrowException(void* exceptionObject, _s__ThrowInfo* throwInfo);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int __CxxRegisterExceptionObject(void* exceptionPointers, void* storage);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern int __CxxQueryExceptionSize();
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int __CxxDetectRethrow(void* exceptionPointers);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int __CxxExceptionFilter(void* exceptionPointers, void* type, int adjectives, void* copyTarget);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void* aqf(uint size, std._DebugHeapTag_t* tag, sbyte* file, int line);
    /// <summary>
    /// rg, ajw, ake and tb release through free rather than through delete.
    /// </summary>
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void free(void* block);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int* _errno();
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe _iobuf* fopen(sbyte* fileName, sbyte* mode);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int fclose(_iobuf* stream);
    [DllImport("shell32.dll")]
    public static extern unsafe HINSTANCE__* ShellExecuteA(HWND__* owner, sbyte* operation, sbyte* file, sbyte* parameters, sbyte* directory, int showCommand);
    [DllImport("kernel32.dll")]
    public static extern unsafe uint GetModuleFileNameA(HINSTANCE__* module, sbyte* fileName, uint size);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int strcmp(sbyte* left, sbyte* right);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe uint strlen(sbyte* text);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void aqg(std.ios_base* stream);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void aqh(std._Mutex* mutex);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe uint fwrite(void* buffer, uint size, uint count, _iobuf* stream);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int fputc(int character, _iobuf* stream);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int ungetc(int character, _iobuf* stream);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int fgetc(_iobuf* stream);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int fgetpos(_iobuf* stream, long* position);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int fseek(_iobuf* stream, int offset, int origin);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int fsetpos(_iobuf* stream, long* position);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int setvbuf(_iobuf* stream, sbyte* buffer, int mode, uint size);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int fflush(_iobuf* stream);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void aqi(void* block);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void* memset(void* destination, int value, uint count);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int memcmp(void* left, void* right, uint count);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void* memchr(void* buffer, int value, uint count);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void aqj(std.ios_base* stream, int state, [MarshalAs(UnmanagedType.U1)] bool reraise);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void aqk(std._Mutex* mutex);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe _iobuf* aql(sbyte* fileName, int mode, int protection);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void* @new(uint size, std._DebugHeapTag_t* tag, sbyte* file, int line);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void delete(void* block, std._DebugHeapTag_t* tag, sbyte* file, int line);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe std.locale* pv(std.locale* locale);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe std._Mutex* aqm(std._Mutex* mutex);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void aqn(std._Mutex* mutex);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe exception* aqo(exception* target);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void aqp(exception* target);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe exception* aqo(exception* target, exception* source);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void aqq(std.ios_base* stream);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void aqr(std.ios_base* stream);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void aqs(std.locale.facet* facet);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe bad_cast* aqt(bad_cast* target, sbyte* message);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe std.locale.facet* aqu(std.locale* locale, uint id);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void aqv(std._Locinfo* info);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe std._Locinfo* aqw(std._Locinfo* info, sbyte* name);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern _Ctypevec _Getctype();
    /// <summary>
    /// Both take the character as an unsigned byte value together with the table at offset 8 of the
    /// ctype object; tc and td pass both.
    /// </summary>
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int _Tolower(int character, _Ctypevec* table);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int _Toupper(int character, _Ctypevec* table);
    [DllImport("msvcr80.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern uint _WinMainCRTStartup();

    // ===== Character and memory helpers =====
    public static unsafe void pn(sbyte* _Left, sbyte* _Right) => *_Left = *_Right;

    /// <summary>
    /// Goes through memcpy, so the two ranges must not overlap; pp is the counterpart that allows
    /// overlap.
    /// </summary>
    public static unsafe sbyte* po(sbyte* _First1, sbyte* _First2, uint _Count)
        => (sbyte*)memcpy(_First1, _First2, _Count);

    /// <summary>
    /// Used where source and destination lie in one buffer, as when qo and qs shift the tail of a
    /// text left.
    /// </summary>
    public static unsafe sbyte* pp(sbyte* _First1, sbyte* _First2, uint _Count)
        => (sbyte*)memmove(_First1, _First2, _Count);

    public static unsafe std.a* pq(std.a* self, std.a* unused) => self;

    /// <summary>
    /// Builds self as a copy of _Right: both are treated as std.ak, and qa first sets self up empty
    /// and then assigns the whole of _Right.
    /// </summary>
    public static unsafe std._DebugHeapString* pr(std._DebugHeapString* self, std._DebugHeapString* _Right)
    { qa((std.ak*)self, (std.ak*)_Right); return self; }

    public static unsafe std._Timevec* ps(std._Timevec* self, std._Timevec* _Right)
    { pt(self, _Right); return self; }

    /// <summary>
    /// Moves the int at offset 0 into self and zeroes it in _Right, so only one object holds the
    /// value afterwards.
    /// </summary>
    public static unsafe std._Timevec* pt(std._Timevec* self, std._Timevec* _Right)
    { *(int*)self = *(int*)_Right; *(int*)_Right = 0; return self; }

    /// <summary>
    /// Copies the implementation address and counts one more holder through pu, so both locale
    /// objects share it; si later gives the count back.
    /// </summary>
    public static unsafe std.locale* pv(std.locale* self, std.locale* _Right)
    { *(int*)self = *(int*)_Right; pu(*(int*)self); return self; }

    /// <summary>
    /// A room's wall vector header sits at offset 8; qn frees its storage and zeroes it.
    /// </summary>
    public static unsafe void pw(room* self) => qc((std.aq*)((nint)self + 8));

    /// <summary>
    /// A feature begins with the same bytes as a room, so its walls are torn down the same way.
    /// </summary>
    public static unsafe void px(feature* self) => pw((room*)self);

    /// <summary>
    /// The size of a std.d text is kept at offset 20.
    /// </summary>
    public static unsafe uint pz(std.d* self) => (uint)*(int*)((nint)self + 20);

    /// <summary>
    /// With _Built true and a new size of 0, qk gives back a heap buffer if there is one and leaves
    /// an empty inline text.
    /// </summary>
    public static unsafe void qb(std.ak* self) => qk(self, true, 0u);

    public static unsafe void qc(std.aq* self) => qn(self);

    public static unsafe std.aj* qd(std.aj* self, std.aj* other) { qi((std.ai*)self, (std.ai*)other); return self; }

    /// <summary>
    /// Assigns at most _Count characters of _Right starting at _Roff. Example: _Right "abcdef"
    /// (size 6), _Roff 2, _Count 10 gives count = min(10, 4) = 4 and the text "cdef".
    /// </summary>
    public static unsafe std.d* qe(std.d* self, std.d* _Right, uint _Roff, uint _Count)
    {
        // An offset past the size goes to the runtime routine aqd before the count is worked out.
        if (pz(_Right) < _Roff) aqd((std._String_base*)self);
        uint count = pz(_Right) - _Roff;
        if (_Count < count) count = _Count;
        // When assigning from itself, the tail past _Roff + count is erased first and then the
        // first _Roff characters, so the positions used in the second erase are still valid.
        // Example: "abcdef", _Roff 2, count 2 becomes "abcd" and then "cd".
        if ((nint)self == (nint)_Right)
        {
            qo(self, _Roff + count, el);
            qo(self, 0u, _Roff);
        }
        else if (qq(self, count, false))
        {
            // Reached only when qq reported a non-empty size with room for it; qp then sets the
            // size and writes the terminating 0.
            po(aqx(self), (sbyte*)((nint)qg(_Right) + (int)_Roff), count);
            qp(self, count);
        }
        return self;
    }

    /// <summary>
    /// With _Built set and heap text (capacity at 24 of 16 or more), the first _Newsize characters
    /// are copied back into the inline buffer at offset 4 and the heap block is freed. Either way
    /// the capacity becomes 15, so the text is inline afterwards. With _Built false it serves as
    /// the constructor of an empty text.
    /// </summary>
    public static unsafe void qf(std.d* self, [MarshalAs(UnmanagedType.U1)] bool _Built, uint _Newsize)
    {
        if (_Built && 16u <= (uint)*(int*)((nint)self + 24))
        {
            sbyte* heap = *(sbyte**)((nint)self + 4);
            // The copy comes before qr frees the block, because heap still points into it; callers
            // pass a _Newsize below 16 so that it fits the inline buffer.
            if (0u < _Newsize)
                po((sbyte*)((nint)self + 4), heap, _Newsize);
            // The block size passed is capacity + 1 for the terminator; qr hands the block to
            // delete regardless.
            qr((std.ai*)self, heap, (uint)(*(int*)((nint)self + 24) + 1));
        }
        *(int*)((nint)self + 24) = 15;
        // Sets the size and writes the terminating 0 into the now-inline buffer.
        qp(self, _Newsize);
    }

    /// <summary>
    /// A capacity of 16 or more means offset 4 holds a heap address; below that, the text itself
    /// starts at offset 4. Example: capacity 15 reads inline, capacity 31 reads the heap block.
    /// </summary>
    public static unsafe sbyte* qg(std.d* self)
        => 16u <= (uint)*(int*)((nint)self + 24) ? *(sbyte**)((nint)self + 4) : (sbyte*)((nint)self + 4);

    public static unsafe std.ar* qh(std.ar* self, std.ai* _Al)
    { qi((std.ai*)self, _Al); return self; }

    public static unsafe std.ai* qi(std.ai* self, std.ai* unused) => self;

    /// <summary>
    /// The same steps as qe on the std.ak layout, with fj as the count meaning "to the end" and qs,
    /// qv and qu in place of qo, qq and qp.
    /// </summary>
    public static unsafe std.ak* qj(std.ak* self, std.ak* _Right, uint _Roff, uint _Count)
    {
        if (qt(_Right) < _Roff) aqd((std._String_base*)self);
        uint count = qt(_Right) - _Roff;
        if (_Count < count) count = _Count;
        // The two erases run in the same order as in qe, tail first and then head.
        if ((nint)self == (nint)_Right)
        {
            qs(self, _Roff + count, fj);
            qs(self, 0u, _Roff);
        }
        else if (qv(self, count, false))
        {
            po(aqy(self), (sbyte*)((nint)ql(_Right) + (int)_Roff), count);
            qu(self, count);
        }
        return self;
    }

    /// <summary>
    /// The same as qf for std.ak; its heap block is released through qw, which calls free.
    /// </summary>
    public static unsafe void qk(std.ak* self, [MarshalAs(UnmanagedType.U1)] bool _Built, uint _Newsize)
    {
        if (_Built && 16u <= (uint)*(int*)((nint)self + 24))
        {
            sbyte* heap = *(sbyte**)((nint)self + 4);
            if (0u < _Newsize)
                po((sbyte*)((nint)self + 4), heap, _Newsize);
            qw((std.aj*)self, heap, (uint)(*(int*)((nint)self + 24) + 1));
        }
        *(int*)((nint)self + 24) = 15;
        qu(self, _Newsize);
    }

    public static unsafe sbyte* ql(std.ak* self)
        => 16u <= (uint)*(int*)((nint)self + 24) ? *(sbyte**)((nint)self + 4) : (sbyte*)((nint)self + 4);

    public static unsafe std.at* qm(std.at* self, std.aj* _Al)
    { qd((std.aj*)self, _Al); return self; }

    /// <summary>
    /// Tears down a wall vector: rh visits each wall, none of which need teardown, qy frees the
    /// storage, and the zeroed header lets a later push or a repeated call start from empty.
    /// </summary>
    public static unsafe void qn(std.aq* self)
    {
        // First at 0 means no storage was ever bought, so nothing is freed.
        if (*(int*)((nint)self + 4) != 0)
        {
            qx(self, *(wall**)((nint)self + 4), *(wall**)((nint)self + 8));
            // The count passed is the capacity in 24-byte walls, (end - first) / 24.
            qy((std.au*)self, *(wall**)((nint)self + 4), (uint)((*(int*)((nint)self + 12) - *(int*)((nint)self + 4)) / 24));
        }
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
    }

    /// <summary>
    /// Erases up to _Count characters from _Off; the count is clipped to what lies after _Off.
    /// Example: "abcdef", _Off 1, _Count 2 moves the 3 bytes "def" down to index 1, giving "adef"
    /// with size 4.
    /// </summary>
    public static unsafe std.d* qo(std.d* self, uint _Off, uint _Count)
    {
        // An offset past the size goes to aqd first.
        if ((uint)*(int*)((nint)self + 20) < _Off) aqd((std._String_base*)self);
        // Clipping means an el count erases everything from _Off to the end.
        if ((uint)(*(int*)((nint)self + 20) - (int)_Off) < _Count) _Count = (uint)*(int*)((nint)self + 20) - _Off;
        if (0u < _Count)
        {
            // The moved length, size - _Off - _Count, is the part after the erased run; pp is used
            // because the ranges overlap.
            pp((sbyte*)((nint)aqx(self) + (int)_Off), (sbyte*)((nint)aqx(self) + (int)_Off + (int)_Count), (uint)*(int*)((nint)self + 20) - _Off - _Count);
            uint newSize = (uint)*(int*)((nint)self + 20) - _Count;
            qp(self, newSize);
        }
        return self;
    }

    /// <summary>
    /// Prepares room for _Newsize characters and returns whether any are to be copied; the caller
    /// copies and sets the size only when it returns true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool qq(std.d* self, uint _Newsize, [MarshalAs(UnmanagedType.U1)] bool _Trim)
    {
        // A size above qz's limit goes to aqe.
        if (qz(self) < _Newsize) aqe((std._String_base*)self);
        // Grows through ra when the capacity is too small, keeping the current characters. Else,
        // when trimming to under 16, the text moves back inline through qf keeping min(_Newsize,
        // size) characters. Else a new size of 0 just empties the text. Otherwise the buffer is
        // left as it is.
        if ((uint)*(int*)((nint)self + 24) < _Newsize) ra(self, _Newsize, (uint)*(int*)((nint)self + 20));
        else if (_Trim && _Newsize < 16u) qf(self, true, _Newsize < (uint)*(int*)((nint)self + 20) ? _Newsize : (uint)*(int*)((nint)self + 20));
        else if (_Newsize == 0u) qp(self, 0u);
        // True for any non-zero size, even when no growing was needed.
        return 0u < _Newsize;
    }

    public static unsafe sbyte* aqx(std.d* self)
        => 16u <= (uint)*(int*)((nint)self + 24) ? *(sbyte**)((nint)self + 4) : (sbyte*)((nint)self + 4);

    public static unsafe void qr(std.ai* self, sbyte* _Ptr, uint unusedCount) => delete(_Ptr);

    public static unsafe std.ak* qs(std.ak* self, uint _Off, uint _Count)
    {
        if ((uint)*(int*)((nint)self + 20) < _Off) aqd((std._String_base*)self);
        if ((uint)(*(int*)((nint)self + 20) - (int)_Off) < _Count) _Count = (uint)*(int*)((nint)self + 20) - _Off;
        if (0u < _Count)
        {
            pp((sbyte*)((nint)aqy(self) + (int)_Off), (sbyte*)((nint)aqy(self) + (int)_Off + (int)_Count), (uint)*(int*)((nint)self + 20) - _Off - _Count);
            uint newSize = (uint)*(int*)((nint)self + 20) - _Count;
            qu(self, newSize);
        }
        return self;
    }

    public static unsafe uint qt(std.ak* self) => (uint)*(int*)((nint)self + 20);

    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool qv(std.ak* self, uint _Newsize, [MarshalAs(UnmanagedType.U1)] bool _Trim)
    {
        if (rb(self) < _Newsize) aqe((std._String_base*)self);
        if ((uint)*(int*)((nint)self + 24) < _Newsize) rc(self, _Newsize, (uint)*(int*)((nint)self + 20));
        else if (_Trim && _Newsize < 16u) qk(self, true, _Newsize < (uint)*(int*)((nint)self + 20) ? _Newsize : (uint)*(int*)((nint)self + 20));
        else if (_Newsize == 0u) qu(self, 0u);
        return 0u < _Newsize;
    }

    public static unsafe sbyte* aqy(std.ak* self)
        => 16u <= (uint)*(int*)((nint)self + 24) ? *(sbyte**)((nint)self + 4) : (sbyte*)((nint)self + 4);

    /// <summary>
    /// Frees through rg and free, unlike qr, which uses delete.
    /// </summary>
    public static unsafe void qw(std.aj* self, sbyte* _Ptr, uint unusedCount) => rg(_Ptr);

    public static unsafe void qx(std.aq* self, wall* _First, wall* _Last) => rh(_First, _Last, (std.au*)self);

    public static unsafe void qy(std.au* self, wall* _Ptr, uint unusedCount) => delete(_Ptr);

    /// <summary>
    /// One less than re's uint.MaxValue, which leaves room for the terminating 0: the limit is
    /// 4294967294.
    /// </summary>
    public static unsafe uint qz(std.d* self)
    {
        // re always returns uint.MaxValue, so the branch that returns 1 is never taken.
        uint maximum = re((std.ai*)self);
        return maximum <= 1u ? 1u : maximum - 1u;
    }

    public static unsafe uint rb(std.ak* self)
    {
        uint maximum = re((std.ai*)self);
        return maximum <= 1u ? 1u : maximum - 1u;
    }

    public static unsafe sbyte* rd(std.ai* self, uint _Count) => ri(_Count, null);

    /// <summary>
    /// The test against 0 always keeps uint.MaxValue.
    /// </summary>
    public static unsafe uint re(std.ai* self) { uint maximum = uint.MaxValue; return 0u < maximum ? maximum : 1u; }

    /// <summary>
    /// A null block is skipped, so callers may pass one freely.
    /// </summary>
    public static unsafe void rg(void* _Ptr) { if (_Ptr != null) free(_Ptr); }

    public static unsafe sbyte* ri(uint _Count, sbyte* unusedHint)
        => (sbyte*)@new(_Count);

    public static unsafe std._Nonscalar_ptr_iterator_tag rj(wall** unused0, wall** unused1)
        => new std._Nonscalar_ptr_iterator_tag();

    /// <summary>
    /// Walks walls in 24-byte steps and calls rk on each; rk ends in rl, whose body is empty, so
    /// walls own nothing that needs teardown.
    /// </summary>
    public static unsafe void rh(wall* _First, wall* _Last, std.au* _Al, std._Nonscalar_ptr_iterator_tag unusedTag)
    {
        while ((nint)_First != (nint)_Last)
        {
            rk(_Al, _First);
            _First = (wall*)((nint)_First + 24);
        }
    }

    public static unsafe void rk(std.au* self, wall* _Ptr) => rl(_Ptr);

    public static unsafe void rl(wall* _Ptr) { }

    /// <summary>
    /// The placement form: the block is already there and its address is returned as is.
    /// </summary>
    public static unsafe void* @new(uint unusedSize, void* _Where) => _Where;

    /// <summary>
    /// The placement form frees nothing, because the block belongs to someone else.
    /// </summary>
    public static unsafe void delete(void* unused0, void* unused1) { }

    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool rm(sbyte* _Left, sbyte* _Right)
        => *_Left == *_Right;

    public static unsafe int rn(sbyte* _First1, sbyte* _First2, uint _Count)
        => memcmp(_First1, _First2, _Count);

    public static unsafe uint ro(sbyte* _First) => strlen(_First);

    /// <summary>
    /// Finds the first byte equal to *_Ch among the _Count bytes from _First, or null; zq uses it
    /// to jump to candidate starts.
    /// </summary>
    public static unsafe sbyte* rp(sbyte* _First, uint _Count, sbyte* _Ch)
        => (sbyte*)memchr(_First, *_Ch, _Count);

    public static unsafe sbyte* pn(sbyte* _First, uint _Count, sbyte _Ch)
        => (sbyte*)memset(_First, _Ch, _Count);

    public static unsafe sbyte rq(int* _Meta) => (sbyte)*_Meta;

    /// <summary>
    /// The byte is returned unsigned, so characters above 127 come out as 128 to 255 instead of
    /// negative values that could be mistaken for -1.
    /// </summary>
    public static unsafe int rr(sbyte* _Ch) => (byte)*_Ch;

    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool rs(int* _Left, int* _Right)
        => *_Left == *_Right;

    /// <summary>
    /// -1 is the end-of-file value; fgetc, fputc and ungetc report failure with the same number,
    /// which tp, tq and tr compare against.
    /// </summary>
    public static int rt() => -1;

    /// <summary>
    /// Returns the value unless it equals -1, and then 0, since rt() == 0 is false. Example: 65
    /// gives 65, and -1 gives 0.
    /// </summary>
    public static unsafe int ru(int* _Meta)
        => *_Meta != rt() ? *_Meta : rt() == 0 ? 1 : 0;

    public static unsafe sbyte* rx(std.logic_error* self)
        => zo((std.d*)((nint)self + 12));

    public static unsafe std._DebugHeapString* pr(std._DebugHeapString* self)
    { qa((std.ak*)self); return self; }

    // ===== Locale =====
    public static unsafe std.locale.id* sd(std.locale.id* self, uint _Val)
    { *(int*)self = (int)_Val; return self; }

    /// <summary>
    /// Gives up one hold on the implementation at offset 0; sf returns it only when the count
    /// reaches 0, and ajs then deletes it.
    /// </summary>
    public static unsafe void si(std.locale* self)
    {
        // A null implementation is skipped, so a locale that never held one can be released.
        if (*(int*)self != 0) ajs(sf(*(int*)self));
    }

    /// <summary>
    /// Returns true for every conversion object, so agr never keeps a converter at offset 60.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool sn(std.codecvt_base* self) => true;

    public static unsafe int so(std.codecvt_base* self) => 1;

    public static unsafe int sp(std.codecvt_base* self) => 1;

    // ===== Character classification =====
    public static unsafe void tb(std.n* self)
    {
        // The int at offset 20 picks how the table at 16 is released: positive goes through free,
        // negative through aqi, and zero releases nothing.
        if (0 < *(int*)((nint)self + 20)) free(*(void**)((nint)self + 16));
        else if (*(int*)((nint)self + 20) < 0) aqi(*(void**)((nint)self + 16));
    }

    /// <summary>
    /// The byte is passed unsigned, so characters above 127 are looked up as 128 to 255.
    /// </summary>
    public static unsafe sbyte tc(std.n* self, sbyte _Ch)
        => (sbyte)_Tolower((byte)_Ch, (_Ctypevec*)((nint)self + 8));

    /// <summary>
    /// Lowers each byte in place and returns _Last, where the loop stops.
    /// </summary>
    public static unsafe sbyte* tc(std.n* self, sbyte* _First, sbyte* _Last)
    {
        while ((nint)_First != (nint)_Last)
        {
            *_First = (sbyte)_Tolower((byte)*_First, (_Ctypevec*)((nint)self + 8));
            _First = (sbyte*)((nint)_First + 1);
        }
        return _First;
    }

    public static unsafe sbyte td(std.n* self, sbyte _Ch)
        => (sbyte)_Toupper((byte)_Ch, (_Ctypevec*)((nint)self + 8));

    public static unsafe sbyte* td(std.n* self, sbyte* _First, sbyte* _Last)
    {
        while ((nint)_First != (nint)_Last)
        {
            *_First = (sbyte)_Toupper((byte)*_First, (_Ctypevec*)((nint)self + 8));
            _First = (sbyte*)((nint)_First + 1);
        }
        return _First;
    }

    public static unsafe sbyte te(std.n* self, sbyte _Byte) => _Byte;

    /// <summary>
    /// Copies the bytes unchanged into _Dest and returns _Last; the conversion leaves every byte as
    /// it is.
    /// </summary>
    public static unsafe sbyte* te(std.n* self, sbyte* _First, sbyte* _Last, sbyte* _Dest)
    {
        memcpy(_Dest, _First, (uint)((nint)_Last - (nint)_First));
        return _Last;
    }

    public static unsafe sbyte tf(std.n* self, sbyte _Ch, sbyte unusedDefault)
        => _Ch;

    /// <summary>
    /// Copies unchanged like te, so the default byte is never needed.
    /// </summary>
    public static unsafe sbyte* tf(std.n* self, sbyte* _First, sbyte* _Last, sbyte unusedDefault, sbyte* _Dest)
    {
        memcpy(_Dest, _First, (uint)((nint)_Last - (nint)_First));
        return _Last;
    }

    // ===== Stream state =====
    public static unsafe int th(std.ios_base* self) => *(int*)((nint)self + 8);

    /// <summary>
    /// True only when the state at offset 8 is exactly 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool ti(std.ios_base* self) => th(self) == 0;

    /// <summary>
    /// True when bit 2 or bit 4 of the state is set; a state of 1 on its own gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool tj(std.ios_base* self)
        => (th(self) & 6) != 0;

    public static unsafe int tk(std.ios_base* self) => *(int*)((nint)self + 16);

    /// <summary>
    /// Copies the locale address at offset 36 into result and counts one more holder through pv.
    /// </summary>
    public static unsafe std.locale* tl(std.ios_base* self, std.locale* result)
    {
        pv(result, *(std.locale**)((nint)self + 36));
        return result;
    }

    public static unsafe void to(std.z.sentry* self) => aac((std.z._Sentry_base*)self);

    /// <summary>
    /// On -1 from fgetc, false comes back and *_Byte keeps its old value.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool tp(sbyte* _Byte, _iobuf* _File)
    {
        int read = fgetc(_File);
        // Only after a good read is the int narrowed to a byte, so a byte value of 255 is never
        // confused with the -1 end mark.
        if (read == -1) return false;
        *_Byte = (sbyte)read;
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool tq(sbyte _Byte, _iobuf* _File)
        => fputc(_Byte, _File) != -1;

    /// <summary>
    /// The byte is passed unsigned, so a stored 0xFF goes back as 255 and not as -1, which ungetc
    /// would refuse.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool tr(sbyte* _Byte, _iobuf* _File)
        => ungetc((byte)*_Byte, _File) != -1;

    // ===== Selectable hierarchy =====
    public static unsafe selectable* hcu_selectable_init(selectable* self) => self;

    /// <summary>
    /// Every selectable starts with its type at offset 0 and its selected byte at 4; the types set
    /// below are 200 point, 201 element, 202 start position, 203 wall node, 204 room, 205 feature
    /// and 206 connection.
    /// </summary>
    public static unsafe int hcu_selectable_get_type(selectable* self) => *(int*)self;

    /// <summary>
    /// Setting the type also clears the selected byte, so a newly tagged object starts unselected.
    /// </summary>
    public static unsafe void hcu_selectable_set_type(selectable* self, int type)
    {
        *(sbyte*)((nint)self + 4) = 0;
        *(int*)self = type;
    }

    /// <summary>
    /// Any non-zero byte counts as selected.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool hcu_selectable_select(selectable* self) => *(byte*)((nint)self + 4) != 0;

    public static unsafe void hcu_selectable_select(selectable* self, [MarshalAs(UnmanagedType.U1)] bool select)
        => *(bool*)((nint)self + 4) = select;

    /// <summary>
    /// Only the type is set; coordinates, room id and id keep whatever the memory held until
    /// hr_point_set writes them.
    /// </summary>
    public static unsafe point* hr_point_init(point* self)
    { hcu_selectable_init((selectable*)self); hcu_selectable_set_type((selectable*)self, 200); return self; }

    /// <summary>
    /// hr_point_get_kind returns -1, hr_element_get_kind 0 and hr_initpos_get_kind 1; none of them
    /// reads a field.
    /// </summary>
    public static unsafe int hr_point_get_kind(point* self) => -1;

    /// <summary>
    /// After the 8-byte selectable header, a point holds x at 8, y at 12, z at 16, angle at 20,
    /// room id at 24 and id at 28, 32 bytes in all.
    /// </summary>
    public static unsafe float hr_point_get_x(point* self) => *(float*)((nint)self + 8);

    public static unsafe void hr_point_set_x(point* self, float xp) => *(float*)((nint)self + 8) = xp;

    public static unsafe float hr_point_get_y(point* self) => *(float*)((nint)self + 12);

    public static unsafe void hr_point_set_y(point* self, float yp) => *(float*)((nint)self + 12) = yp;

    public static unsafe float hr_point_get_z(point* self) => *(float*)((nint)self + 16);

    public static unsafe void hr_point_set_z(point* self, float zp) => *(float*)((nint)self + 16) = zp;

    public static unsafe float hr_point_get_angle(point* self) => *(float*)((nint)self + 20);

    public static unsafe void hr_point_set_angle(point* self, float angle) => *(float*)((nint)self + 20) = angle;

    public static unsafe int hr_point_get_room_id(point* self) => *(int*)((nint)self + 24);

    public static unsafe void hr_point_set_room_id(point* self, int roomID) => *(int*)((nint)self + 24) = roomID;

    /// <summary>
    /// Only hr_point_set_id writes offset 28; hr_point_set and the init functions leave it alone,
    /// and hr_manager_get_id reads it for elements.
    /// </summary>
    public static unsafe uint hr_point_get_id(point* self) => (uint)*(int*)((nint)self + 28);

    public static unsafe void hr_point_set_id(point* self, uint id) => *(int*)((nint)self + 28) = (int)id;

    /// <summary>
    /// Leaves the type, the selected byte and the id at 28 unchanged.
    /// </summary>
    public static unsafe void hr_point_set(point* self, float xp, float yp, float zp, float angle, int roomid)
    {
        *(float*)((nint)self + 8) = xp; *(float*)((nint)self + 12) = yp; *(float*)((nint)self + 16) = zp;
        *(float*)((nint)self + 20) = angle; *(int*)((nint)self + 24) = roomid;
    }

    /// <summary>
    /// Zeroes the same five fields as the other overload; the id at 28 stays as it was.
    /// </summary>
    public static unsafe void hr_point_set(point* self)
    {
        *(float*)((nint)self + 8) = 0f; *(float*)((nint)self + 12) = 0f; *(float*)((nint)self + 16) = 0f;
        *(float*)((nint)self + 20) = 0f; *(int*)((nint)self + 24) = 0;
    }

    /// <summary>
    /// Builds a point, sets its position and then retags it as 201. Order matters: hr_point_init
    /// sets type 200, so hcu_selectable_set_type must come after it.
    /// </summary>
    public static unsafe element* hr_element_init(element* self, float xp, float yp, float zp, float angle, int roomid, int dll, int type)
    {
        hr_point_init((point*)self);
        hr_point_set((point*)self, xp, yp, zp, angle, roomid);
        hcu_selectable_set_type((selectable*)self, 201);
        *(int*)((nint)self + 32) = dll;
        *(int*)((nint)self + 36) = type;
        return self;
    }

    /// <summary>
    /// Offsets 32 and 36 are not written here; hr_read_manager fills them from the Element_Type
    /// line.
    /// </summary>
    public static unsafe element* hr_element_init(element* self)
    {
        hr_point_init((point*)self);
        hr_point_set((point*)self);
        hcu_selectable_set_type((selectable*)self, 201);
        return self;
    }

    public static unsafe int hr_element_get_kind(element* self) => 0;

    public static unsafe void hr_element_set_dll(element* self, int dll) => *(int*)((nint)self + 32) = dll;

    public static unsafe int hr_element_get_dll(element* self) => *(int*)((nint)self + 32);

    public static unsafe void hr_element_set_sprite_set(element* self, int type) => *(int*)((nint)self + 36) = type;

    public static unsafe int hr_element_get_sprite_set(element* self) => *(int*)((nint)self + 36);

    /// <summary>
    /// The player index goes to offset 32, after the 32-byte point part, making a start position 36
    /// bytes.
    /// </summary>
    public static unsafe initpos* hr_initpos_init(initpos* self, float xp, float yp, float zp, float angle, int roomid, int player)
    {
        hr_point_init((point*)self);
        hr_point_set((point*)self, xp, yp, zp, angle, roomid);
        hcu_selectable_set_type((selectable*)self, 202);
        *(int*)((nint)self + 32) = player;
        return self;
    }

    /// <summary>
    /// The player at offset 32 is not written; hr_read_manager sets it from the Team line before
    /// storing the start position.
    /// </summary>
    public static unsafe initpos* hr_initpos_init(initpos* self)
    {
        hr_point_init((point*)self);
        hr_point_set((point*)self);
        hcu_selectable_set_type((selectable*)self, 202);
        return self;
    }

    public static unsafe int hr_initpos_get_kind(initpos* self) => 1;

    public static unsafe void hr_initpos_set_player(initpos* self, int player) => *(int*)((nint)self + 32) = player;

    public static unsafe int hr_initpos_get_player(initpos* self) => *(int*)((nint)self + 32);

    /// <summary>
    /// A wall node is 24 bytes: the header, x at 8, y at 12, dll at 16 and texture at 20, the same
    /// stride the wall vector uses.
    /// </summary>
    public static unsafe wall* hr_room_init_node(wall* self, float xp, float yp, int dll, int tex)
    {
        hcu_selectable_init((selectable*)self);
        hcu_selectable_set_type((selectable*)self, 203);
        *(float*)((nint)self + 8) = xp; *(float*)((nint)self + 12) = yp;
        *(int*)((nint)self + 16) = dll; *(int*)((nint)self + 20) = tex;
        return self;
    }

    public static unsafe float hr_room_get_node_x(wall* self) => *(float*)((nint)self + 8);

    public static unsafe void hr_room_set_node_x(wall* self, float xs) => *(float*)((nint)self + 8) = xs;

    public static unsafe float hr_room_get_node_y(wall* self) => *(float*)((nint)self + 12);

    public static unsafe void hr_room_set_node_y(wall* self, float ys) => *(float*)((nint)self + 12) = ys;

    public static unsafe int hr_room_get_node_dll(wall* self) => *(int*)((nint)self + 16);

    public static unsafe void hr_room_set_node_dll(wall* self, int dll) => *(int*)((nint)self + 16) = dll;

    public static unsafe int hr_room_get_node_texture(wall* self) => *(int*)((nint)self + 20);

    public static unsafe void hr_room_set_node_texture(wall* self, int tex) => *(int*)((nint)self + 20) = tex;

    // ===== Room =====
    public static unsafe wall* hr_room_get_node(room* self, int place)
        => hr_wall_vector_at((std.aq*)((nint)self + 8), (uint)place);

    /// <summary>
    /// The wall vector header sits at offset 8, so its first and last addresses are at 12 and 16 of
    /// the room; the count is (last - first) / 24.
    /// </summary>
    public static unsafe int hr_room_get_node_count(room* self)
        => (int)hr_wall_vector_size((std.aq*)((nint)self + 8));

    /// <summary>
    /// A plain room reports false and a feature reports true (see hr_feature_is_feature).
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool hr_room_is_feature(room* self) => false;

    /// <summary>
    /// Room fields: ceiling 24, ceiling texture 28, ceiling dll 32, floor 36, floor texture 40,
    /// floor dll 44 and id 48, for 52 bytes in all.
    /// </summary>
    public static unsafe float hr_room_get_ceiling(room* self) => *(float*)((nint)self + 24);

    public static unsafe void hr_room_set_ceiling(room* self, float c) => *(float*)((nint)self + 24) = c;

    public static unsafe int hr_room_get_ceiling_texture(room* self) => *(int*)((nint)self + 28);

    public static unsafe void hr_room_set_ceiling_texture(room* self, int ct) => *(int*)((nint)self + 28) = ct;

    public static unsafe int hr_room_get_ceiling_dll(room* self) => *(int*)((nint)self + 32);

    public static unsafe void hr_room_set_ceiling_dll(room* self, int ceilDLL) => *(int*)((nint)self + 32) = ceilDLL;

    public static unsafe float hr_room_get_floor(room* self) => *(float*)((nint)self + 36);

    public static unsafe void hr_room_set_floor(room* self, float f) => *(float*)((nint)self + 36) = f;

    public static unsafe int hr_room_get_floor_texture(room* self) => *(int*)((nint)self + 40);

    public static unsafe void hr_room_set_floor_texture(room* self, int ft) => *(int*)((nint)self + 40) = ft;

    public static unsafe int hr_room_get_floor_dll(room* self) => *(int*)((nint)self + 44);

    public static unsafe void hr_room_set_floor_dll(room* self, int floorDLL) => *(int*)((nint)self + 44) = floorDLL;

    public static unsafe uint hr_room_get_id(room* self) => (uint)*(int*)((nint)self + 48);

    public static unsafe void hr_room_set_id(room* self, uint id) => *(int*)((nint)self + 48) = (int)id;

    /// <summary>
    /// The parameter order differs from the offset order: ceiDLL goes to 32 and ceiTex to 28, and
    /// likewise flDLL to 44 and flTex to 40.
    /// </summary>
    public static unsafe void hr_room_set(room* self, float cei, int ceiDLL, int ceiTex, float fl, int flDLL, int flTex, int id)
    {
        *(float*)((nint)self + 24) = cei; *(int*)((nint)self + 32) = ceiDLL; *(int*)((nint)self + 28) = ceiTex;
        *(float*)((nint)self + 36) = fl; *(int*)((nint)self + 44) = flDLL; *(int*)((nint)self + 40) = flTex;
        *(int*)((nint)self + 48) = id;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool hr_feature_is_feature(feature* self) => true;

    /// <summary>
    /// The parent sits at offset 52, just past the 52-byte room part, which makes a feature 56
    /// bytes.
    /// </summary>
    public static unsafe void hr_feature_set_parent(feature* self, int parent) => *(int*)((nint)self + 52) = parent;

    public static unsafe int hr_feature_get_parent(feature* self) => *(int*)((nint)self + 52);

    // ===== Connection =====
    public static unsafe conn* hr_conn_init(conn* self, uint idrooma, int walla, uint idroomb, int wallb)
    {
        // A connection is 24 bytes: the header, then room id a at 8, wall index a at 12, room id b
        // at 16 and wall index b at 20.
        hcu_selectable_init((selectable*)self);
        hcu_selectable_set_type((selectable*)self, 206);
        *(int*)((nint)self + 8) = (int)idrooma;
        *(int*)((nint)self + 12) = walla;
        *(int*)((nint)self + 16) = (int)idroomb;
        *(int*)((nint)self + 20) = wallb;
        return self;
    }

    public static unsafe uint hr_conn_get_room_a(conn* self) => (uint)*(int*)((nint)self + 8);

    public static unsafe void hr_conn_set_room_a(conn* self, uint idrooma) => *(int*)((nint)self + 8) = (int)idrooma;

    public static unsafe int hr_conn_get_wall_a(conn* self) => *(int*)((nint)self + 12);

    public static unsafe void hr_conn_set_wall_a(conn* self, int walla) => *(int*)((nint)self + 12) = walla;

    public static unsafe uint hr_conn_get_room_b(conn* self) => (uint)*(int*)((nint)self + 16);

    public static unsafe void hr_conn_set_room_b(conn* self, uint idroomb) => *(int*)((nint)self + 16) = (int)idroomb;

    public static unsafe int hr_conn_get_wall_b(conn* self) => *(int*)((nint)self + 20);

    public static unsafe void hr_conn_set_wall_b(conn* self, int wallb) => *(int*)((nint)self + 20) = wallb;

    // ===== Writer and manager =====
    public static unsafe hcuWriter* hcu_writer_init(hcuWriter* self) => self;

    /// <summary>
    /// The writer's C FILE is at offset 0; the manager passes itself as a writer, so offset 0 of
    /// the manager is that file.
    /// </summary>
    public static unsafe void hcu_writer_close(hcuWriter* self) => fclose(*(_iobuf**)self);

    public static unsafe void hr_manager_close(manager* self) => hcu_writer_close((hcuWriter*)self);

    /// <summary>
    /// id is an index into the room vector, not the id at offset 48; no range test is made, so
    /// callers keep it below hr_manager_get_room_count.
    /// </summary>
    public static unsafe room* hr_manager_get_room(manager* self, uint id)
        => hr_room_vector_at((std.bs*)((nint)self + 4), id);

    public static unsafe feature* hr_manager_get_item(manager* self, uint id)
        => hr_feature_vector_at((std.bt*)((nint)self + 20), id);

    public static unsafe element* hr_manager_get_element(manager* self, uint id)
        => hr_element_vector_at((std.bu*)((nint)self + 36), id);

    /// <summary>
    /// Looks up the connection between two rooms by their vector indices. When
    /// hr_manager_find_conn finds none it returns 0, and connection 0 is returned.
    /// </summary>
    public static unsafe conn* hr_manager_get_conn(manager* self, uint roomaid, uint roombid)
        => hr_conn_vector_at((std.bn*)((nint)self + 412), hr_manager_find_conn(self, roomaid, roombid));

    /// <summary>
    /// Ten 36-byte slots from offset 52: player 3 sits at 52 + 108 = 160. The last slot ends at
    /// 412, where the connection vector begins; player is not range-checked.
    /// </summary>
    public static unsafe initpos* hr_manager_get_initpos(manager* self, int player)
        => (initpos*)((nint)self + 52 + player * 36);

    public static unsafe sbyte* hr_manager_get_background(manager* self) => zo((std.d*)((nint)self + 476));

    /// <summary>
    /// zl measures bg with strlen and copies it into the text at 476, so the caller keeps ownership
    /// of bg.
    /// </summary>
    public static unsafe void hr_manager_set_background(manager* self, sbyte* bg) => zl((std.d*)((nint)self + 476), bg);

    public static unsafe sbyte* hr_manager_get_description(manager* self) => zo((std.d*)((nint)self + 448));

    public static unsafe void hr_manager_set_description(manager* self, sbyte* desc) => zl((std.d*)((nint)self + 448), desc);

    public static unsafe uint hr_manager_get_room_count(manager* self) => hr_room_vector_size((std.bs*)((nint)self + 4));

    public static unsafe uint hr_manager_get_item_count(manager* self) => hr_feature_vector_size((std.bt*)((nint)self + 20));

    public static unsafe uint hr_manager_get_element_count(manager* self) => hr_element_vector_size((std.bu*)((nint)self + 36));

    /// <summary>
    /// Finds s among the model's vectors by address and erases it from whichever vector holds it;
    /// the type at offset 0 decides where to look.
    /// </summary>
    public static unsafe void hr_manager_remove(manager* self, selectable* s)
    {
        std.bs* rooms = (std.bs*)((nint)self + 4);
        std.bt* features = (std.bt*)((nint)self + 20);
        std.bu* elements = (std.bu*)((nint)self + 36);
        // Types 201 to 205 map to cases 0 to 4; any other type, such as 200 or 206, matches no
        // case, and nothing is removed.
        switch (hcu_selectable_get_type(s) - 201)
        {
        case 0:  // element
            // Each object sits at one address, so at most one slot matches; once erased, the later
            // items have moved down one place, and s addresses whichever item now fills that slot.
            for (uint e = 0u; e < hr_element_vector_size(elements); e++)
                if ((nint)hr_element_vector_at(elements, e) == (nint)s)
                    hr_manager_erase_element(self, e);
            break;
        // Start positions are fixed slots inside the manager, so there is nothing to erase.
        case 1:  // start position
            break;
        // A node is looked for in every room and then in every feature; a match is erased from
        // that owner's wall vector.
        case 2:  // wall
            for (uint r = 0u; r < hr_room_vector_size(rooms); r++)
                for (int w = 0; w < hr_room_get_node_count(hr_room_vector_at(rooms, r)); w++)
                    if ((nint)hr_room_get_node(hr_room_vector_at(rooms, r), w) == (nint)s)
                        hr_room_erase_node(hr_room_vector_at(rooms, r), w);
            for (uint f = 0u; f < hr_feature_vector_size(features); f++)
                for (int w = 0; w < hr_room_get_node_count((room*)hr_feature_vector_at(features, f)); w++)
                    if ((nint)hr_room_get_node((room*)hr_feature_vector_at(features, f), w) == (nint)s)
                        hr_room_erase_node((room*)hr_feature_vector_at(features, f), w);
            break;
        case 3:  // room
            for (uint r = 0u; r < hr_room_vector_size(rooms); r++)
                if ((nint)hr_room_vector_at(rooms, r) == (nint)s)
                    hr_manager_erase_room(self, r);
            break;
        case 4:  // feature
            for (uint f = 0u; f < hr_feature_vector_size(features); f++)
                if ((nint)hr_feature_vector_at(features, f) == (nint)s)
                    hr_manager_erase_item(self, f);
            break;
        }
    }

    /// <summary>
    /// Returns the point id at 28 for an element, the wall's index within its owner for a node, and
    /// the id at 48 for a room or feature. Start positions, unknown types and objects not found all
    /// give 0, which can also be a real answer.
    /// </summary>
    public static unsafe uint hr_manager_get_id(manager* self, selectable* s)
    {
        std.bs* rooms = (std.bs*)((nint)self + 4);
        std.bt* features = (std.bt*)((nint)self + 20);
        std.bu* elements = (std.bu*)((nint)self + 36);
        switch (hcu_selectable_get_type(s) - 201)
        {
        case 0:
            for (uint e = 0u; e < hr_element_vector_size(elements); e++)
                if ((nint)hr_element_vector_at(elements, e) == (nint)s)
                    return hr_point_get_id((point*)hr_element_vector_at(elements, e));
            break;
        case 1:
            break;
        // For a node, the position within its room's or feature's wall list is returned, not any
        // stored id.
        case 2:
            for (uint r = 0u; r < hr_room_vector_size(rooms); r++)
                for (int w = 0; w < hr_room_get_node_count(hr_room_vector_at(rooms, r)); w++)
                    if ((nint)hr_room_get_node(hr_room_vector_at(rooms, r), w) == (nint)s)
                        return (uint)w;
            for (uint f = 0u; f < hr_feature_vector_size(features); f++)
                for (int w = 0; w < hr_room_get_node_count((room*)hr_feature_vector_at(features, f)); w++)
                    if ((nint)hr_room_get_node((room*)hr_feature_vector_at(features, f), w) == (nint)s)
                        return (uint)w;
            break;
        case 3:
            for (uint r = 0u; r < hr_room_vector_size(rooms); r++)
                if ((nint)hr_room_vector_at(rooms, r) == (nint)s)
                    return hr_room_get_id(hr_room_vector_at(rooms, r));
            break;
        case 4:
            for (uint f = 0u; f < hr_feature_vector_size(features); f++)
                if ((nint)hr_feature_vector_at(features, f) == (nint)s)
                    return hr_room_get_id((room*)hr_feature_vector_at(features, f));
            break;
        }
        return 0u;
    }

    /// <summary>
    /// Compares s with each of the ten start position addresses; any other object, even a point,
    /// gives null.
    /// </summary>
    public static unsafe initpos* hr_manager_find_initpos(manager* self, selectable* s)
    {
        for (int p = 0; p < 10; p++)
            if ((nint)self + 52 + p * 36 == (nint)s)
                return (initpos*)((nint)self + 52 + p * 36);
        return null;
    }

    /// <summary>
    /// The largest x among every node of every room and feature, every element and every start
    /// position.
    /// </summary>
    public static unsafe float hr_manager_get_right_edge(manager* self)
    {
        std.bs* rooms = (std.bs*)((nint)self + 4);
        std.bt* features = (std.bt*)((nint)self + 20);
        std.bu* elements = (std.bu*)((nint)self + 36);
        // Starting at 0 means the result is never below 0: if every x lies between -5 and -1, 0
        // comes back.
        float extreme = 0f;
        for (uint r = 0u; r < hr_room_vector_size(rooms); r++)
            for (int w = 0; w < hr_room_get_node_count(hr_room_vector_at(rooms, r)); w++)
                if (hr_room_get_node_x(hr_room_get_node(hr_room_vector_at(rooms, r), w)) > extreme) extreme = hr_room_get_node_x(hr_room_get_node(hr_room_vector_at(rooms, r), w));
        for (uint f = 0u; f < hr_feature_vector_size(features); f++)
            for (int w = 0; w < hr_room_get_node_count((room*)hr_feature_vector_at(features, f)); w++)
                if (hr_room_get_node_x(hr_room_get_node((room*)hr_feature_vector_at(features, f), w)) > extreme) extreme = hr_room_get_node_x(hr_room_get_node((room*)hr_feature_vector_at(features, f), w));
        for (uint e = 0u; e < hr_element_vector_size(elements); e++)
            if (hr_point_get_x((point*)hr_element_vector_at(elements, e)) > extreme) extreme = hr_point_get_x((point*)hr_element_vector_at(elements, e));
        // All ten start positions take part, including those still at the origin where
        // hr_create_manager put them.
        for (int p = 0; p < 10; p++)
            if (hr_point_get_x((point*)((nint)self + 52 + p * 36)) > extreme) extreme = hr_point_get_x((point*)((nint)self + 52 + p * 36));
        return extreme;
    }

    /// <summary>
    /// The smallest x over the same objects; starting at 0 means it is never above 0.
    /// </summary>
    public static unsafe float hr_manager_get_left_edge(manager* self)
    {
        std.bs* rooms = (std.bs*)((nint)self + 4);
        std.bt* features = (std.bt*)((nint)self + 20);
        std.bu* elements = (std.bu*)((nint)self + 36);
        float extreme = 0f;
        for (uint r = 0u; r < hr_room_vector_size(rooms); r++)
            for (int w = 0; w < hr_room_get_node_count(hr_room_vector_at(rooms, r)); w++)
                if (hr_room_get_node_x(hr_room_get_node(hr_room_vector_at(rooms, r), w)) < extreme) extreme = hr_room_get_node_x(hr_room_get_node(hr_room_vector_at(rooms, r), w));
        for (uint f = 0u; f < hr_feature_vector_size(features); f++)
            for (int w = 0; w < hr_room_get_node_count((room*)hr_feature_vector_at(features, f)); w++)
                if (hr_room_get_node_x(hr_room_get_node((room*)hr_feature_vector_at(features, f), w)) < extreme) extreme = hr_room_get_node_x(hr_room_get_node((room*)hr_feature_vector_at(features, f), w));
        for (uint e = 0u; e < hr_element_vector_size(elements); e++)
            if (hr_point_get_x((point*)hr_element_vector_at(elements, e)) < extreme) extreme = hr_point_get_x((point*)hr_element_vector_at(elements, e));
        for (int p = 0; p < 10; p++)
            if (hr_point_get_x((point*)((nint)self + 52 + p * 36)) < extreme) extreme = hr_point_get_x((point*)((nint)self + 52 + p * 36));
        return extreme;
    }

    /// <summary>
    /// The largest y over nodes, elements and start positions, and never below 0.
    /// </summary>
    public static unsafe float hr_manager_get_top_edge(manager* self)
    {
        std.bs* rooms = (std.bs*)((nint)self + 4);
        std.bt* features = (std.bt*)((nint)self + 20);
        std.bu* elements = (std.bu*)((nint)self + 36);
        float extreme = 0f;
        for (uint r = 0u; r < hr_room_vector_size(rooms); r++)
            for (int w = 0; w < hr_room_get_node_count(hr_room_vector_at(rooms, r)); w++)
                if (hr_room_get_node_y(hr_room_get_node(hr_room_vector_at(rooms, r), w)) > extreme) extreme = hr_room_get_node_y(hr_room_get_node(hr_room_vector_at(rooms, r), w));
        for (uint f = 0u; f < hr_feature_vector_size(features); f++)
            for (int w = 0; w < hr_room_get_node_count((room*)hr_feature_vector_at(features, f)); w++)
                if (hr_room_get_node_y(hr_room_get_node((room*)hr_feature_vector_at(features, f), w)) > extreme) extreme = hr_room_get_node_y(hr_room_get_node((room*)hr_feature_vector_at(features, f), w));
        for (uint e = 0u; e < hr_element_vector_size(elements); e++)
            if (hr_point_get_y((point*)hr_element_vector_at(elements, e)) > extreme) extreme = hr_point_get_y((point*)hr_element_vector_at(elements, e));
        for (int p = 0; p < 10; p++)
            if (hr_point_get_y((point*)((nint)self + 52 + p * 36)) > extreme) extreme = hr_point_get_y((point*)((nint)self + 52 + p * 36));
        return extreme;
    }

    /// <summary>
    /// The smallest y over the same objects, and never above 0.
    /// </summary>
    public static unsafe float hr_manager_get_bottom_edge(manager* self)
    {
        std.bs* rooms = (std.bs*)((nint)self + 4);
        std.bt* features = (std.bt*)((nint)self + 20);
        std.bu* elements = (std.bu*)((nint)self + 36);
        float extreme = 0f;
        for (uint r = 0u; r < hr_room_vector_size(rooms); r++)
            for (int w = 0; w < hr_room_get_node_count(hr_room_vector_at(rooms, r)); w++)
                if (hr_room_get_node_y(hr_room_get_node(hr_room_vector_at(rooms, r), w)) < extreme) extreme = hr_room_get_node_y(hr_room_get_node(hr_room_vector_at(rooms, r), w));
        for (uint f = 0u; f < hr_feature_vector_size(features); f++)
            for (int w = 0; w < hr_room_get_node_count((room*)hr_feature_vector_at(features, f)); w++)
                if (hr_room_get_node_y(hr_room_get_node((room*)hr_feature_vector_at(features, f), w)) < extreme) extreme = hr_room_get_node_y(hr_room_get_node((room*)hr_feature_vector_at(features, f), w));
        for (uint e = 0u; e < hr_element_vector_size(elements); e++)
            if (hr_point_get_y((point*)hr_element_vector_at(elements, e)) < extreme) extreme = hr_point_get_y((point*)hr_element_vector_at(elements, e));
        for (int p = 0; p < 10; p++)
            if (hr_point_get_y((point*)((nint)self + 52 + p * 36)) < extreme) extreme = hr_point_get_y((point*)((nint)self + 52 + p * 36));
        return extreme;
    }

    /// <summary>
    /// Uses the floor (offset 36) of rooms and features and z of elements and start positions;
    /// ceilings are not read, and the result is never below 0.
    /// </summary>
    public static unsafe float hr_manager_get_highest(manager* self)
    {
        std.bs* rooms = (std.bs*)((nint)self + 4);
        std.bt* features = (std.bt*)((nint)self + 20);
        std.bu* elements = (std.bu*)((nint)self + 36);
        float extreme = 0f;
        for (uint r = 0u; r < hr_room_vector_size(rooms); r++)
            if (hr_room_get_floor(hr_room_vector_at(rooms, r)) > extreme) extreme = hr_room_get_floor(hr_room_vector_at(rooms, r));
        for (uint f = 0u; f < hr_feature_vector_size(features); f++)
            if (hr_room_get_floor((room*)hr_feature_vector_at(features, f)) > extreme) extreme = hr_room_get_floor((room*)hr_feature_vector_at(features, f));
        for (uint e = 0u; e < hr_element_vector_size(elements); e++)
            if (hr_point_get_z((point*)hr_element_vector_at(elements, e)) > extreme) extreme = hr_point_get_z((point*)hr_element_vector_at(elements, e));
        for (int p = 0; p < 10; p++)
            if (hr_point_get_z((point*)((nint)self + 52 + p * 36)) > extreme) extreme = hr_point_get_z((point*)((nint)self + 52 + p * 36));
        return extreme;
    }

    /// <summary>
    /// The smallest of the same floors and z values, and never above 0.
    /// </summary>
    public static unsafe float hr_manager_get_lowest(manager* self)
    {
        std.bs* rooms = (std.bs*)((nint)self + 4);
        std.bt* features = (std.bt*)((nint)self + 20);
        std.bu* elements = (std.bu*)((nint)self + 36);
        float extreme = 0f;
        for (uint r = 0u; r < hr_room_vector_size(rooms); r++)
            if (hr_room_get_floor(hr_room_vector_at(rooms, r)) < extreme) extreme = hr_room_get_floor(hr_room_vector_at(rooms, r));
        for (uint f = 0u; f < hr_feature_vector_size(features); f++)
            if (hr_room_get_floor((room*)hr_feature_vector_at(features, f)) < extreme) extreme = hr_room_get_floor((room*)hr_feature_vector_at(features, f));
        for (uint e = 0u; e < hr_element_vector_size(elements); e++)
            if (hr_point_get_z((point*)hr_element_vector_at(elements, e)) < extreme) extreme = hr_point_get_z((point*)hr_element_vector_at(elements, e));
        for (int p = 0; p < 10; p++)
            if (hr_point_get_z((point*)((nint)self + 52 + p * 36)) < extreme) extreme = hr_point_get_z((point*)((nint)self + 52 + p * 36));
        return extreme;
    }

    /// <summary>
    /// rooma and roomb are vector indices, turned into the ids at offset 48 before comparing; a
    /// connection matches in either direction, and 0 means none was found.
    /// </summary>
    public static unsafe uint hr_manager_find_conn(manager* self, uint rooma, uint roomb)
    {
        std.bs* rooms = (std.bs*)((nint)self + 4);
        std.bn* connections = (std.bn*)((nint)self + 412);
        // Starts at 1, skipping the placeholder in slot 0. Example: a stored connection (7, wall
        // 2, 3, wall 0) is found for rooms with ids 3 and 7 given in either order.
        for (uint i = 1u; i < hr_conn_vector_size(connections); i++)
            if ((hr_conn_get_room_a(hr_conn_vector_at(connections, i)) == hr_room_get_id(hr_room_vector_at(rooms, rooma)) &&
                 hr_conn_get_room_b(hr_conn_vector_at(connections, i)) == hr_room_get_id(hr_room_vector_at(rooms, roomb))) ||
                (hr_conn_get_room_a(hr_conn_vector_at(connections, i)) == hr_room_get_id(hr_room_vector_at(rooms, roomb)) &&
                 hr_conn_get_room_b(hr_conn_vector_at(connections, i)) == hr_room_get_id(hr_room_vector_at(rooms, rooma))))
                return i;
        return 0u;
    }

    // ===== Parsing of saved fields =====
    public static unsafe void yy(std.cf* self)
    { ach((std.cf*)((nint)self + 104)); zv((std.ao*)((nint)self + 104)); }

    /// <summary>
    /// "Parent=" is 7 characters, so Remove(0, 7) leaves the number: "Parent=5" gives 5.
    /// </summary>
    public static unsafe feature* hr_read_parent(feature* f, string g)
    { g = g.Remove(0, 7); hr_feature_set_parent(f, int.Parse(g)); return f; }

    /// <summary>
    /// "Section=" is 8 characters: "Section=2" gives room id 2.
    /// </summary>
    public static unsafe element* hr_read_section(element* e, string f)
    { f = f.Remove(0, 8); hr_point_set_room_id((point*)e, int.Parse(f)); return e; }

    public static unsafe initpos* hr_read_section(initpos* i, string f)
    { f = f.Remove(0, 8); hr_point_set_room_id((point*)i, int.Parse(f)); return i; }

    /// <summary>
    /// hr_write_manager writes "Orientation = ", 14 characters; removing 13 leaves a leading space,
    /// which double.Parse accepts by default: "Orientation = 90" gives 90.
    /// </summary>
    public static unsafe element* hr_read_orientation(element* e, string f)
    { f = f.Remove(0, 13); hr_point_set_angle((point*)e, (float)double.Parse(f)); return e; }

    public static unsafe initpos* hr_read_orientation(initpos* i, string f)
    { f = f.Remove(0, 13); hr_point_set_angle((point*)i, (float)double.Parse(f)); return i; }

    /// <summary>
    /// "Team =" is 6 characters, so "Team = 3" leaves " 3", which int.Parse reads as 3 since
    /// leading white space is allowed.
    /// </summary>
    public static unsafe initpos* hr_read_team(initpos* i, string f)
    { f = f.Remove(0, 6); hr_initpos_set_player(i, int.Parse(f)); return i; }

    // ===== Strings =====
    public static unsafe void zk(std.d* self) => qf(self, true, 0u);

    /// <summary>
    /// Assigns the whole of _Right through qe with offset 0 and count el.
    /// </summary>
    public static unsafe std.d* zl(std.d* self, std.d* _Right) => qe(self, _Right);

    public static unsafe std.d* zl(std.d* self, sbyte* _Ptr) => qe(self, _Ptr);

    /// <summary>
    /// Appends the whole of _Right through adf.
    /// </summary>
    public static unsafe std.d* zm(std.d* self, std.d* _Right) => adf(self, _Right);

    public static unsafe std.d* zm(std.d* self, sbyte* _Ptr) => adf(self, _Ptr);

    public static unsafe sbyte* zn(std.d* self, uint _Off)
        => (sbyte*)((nint)aqx(self) + (int)_Off);

    public static unsafe sbyte* zo(std.d* self) => qg(self);

    /// <summary>
    /// The needle's length comes from strlen, so _Ptr must end in a 0.
    /// </summary>
    public static unsafe uint zq(std.d* self, sbyte* _Ptr, uint _Off)
        => zq(self, _Ptr, _Off, ro(_Ptr));

    /// <summary>
    /// The reverse search, with the needle's length taken from strlen.
    /// </summary>
    public static unsafe uint zr(std.d* self, sbyte* _Ptr, uint _Off)
        => zr(self, _Ptr, _Off, ro(_Ptr));

    /// <summary>
    /// result is built anew as the substring through py, which sets it up empty before assigning.
    /// </summary>
    public static unsafe std.d* zs(std.d* self, std.d* result, uint _Off, uint _Count)
    { py(result, self, _Off, _Count); return result; }

    // ===== Stream base =====
    public static unsafe void zw(std.ao* self, int _State, [MarshalAs(UnmanagedType.U1)] bool _Except)
    { if (_State != 0) adk(self, th((std.ios_base*)self) | _State, _Except); }

    /// <summary>
    /// The stream buffer address is kept at offset 40.
    /// </summary>
    public static unsafe std.ap* zx(std.ao* self)
        => *(std.ap**)((nint)self + 40);

    /// <summary>
    /// The sentry's ok flag is the byte at offset 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool aab(std.z.sentry* self)
        => *(byte*)((nint)self + 4) != 0;

    // ===== Stream buffer defaults =====
    public static unsafe int aag(std.ap* self, int unused) => rt();
    /// <summary>
    /// aag, aah and aaj report -1 (rt) and aai and aaq report 0; aan and aao give a position built
    /// by ags from _BADOFF, and aap and aar change nothing.
    /// </summary>
    public static unsafe int aah(std.ap* self, int unused) => rt();
    public static unsafe int aai(std.ap* self) => 0;
    public static unsafe int aaj(std.ap* self) => rt();
    public static unsafe std.an* aan(std.ap* self, std.an* result, int unused0, int unused1, int unused2)
    { ags(result, _BADOFF); return result; }
    public static unsafe std.an* aao(std.ap* self, std.an* result, std.an unused0, int unused1)
    { ags(result, _BADOFF); return result; }
    public static unsafe std.ap* aap(std.ap* self, sbyte* unused0, int unused1) => self;
    public static unsafe int aaq(std.ap* self) => 0;
    public static unsafe void aar(std.ap* self, std.locale* unused) { }

    // ===== Vectors =====
    public static unsafe std.aq.iterator* aat(std.aq* self, std.aq.iterator* result)
    { afu(result, *(wall**)((nint)self + 4)); return result; }

    /// <summary>
    /// First at 0 means no storage and a count of 0; otherwise the byte distance divided by the
    /// 24-byte wall size.
    /// </summary>
    public static unsafe uint hr_wall_vector_size(std.aq* self)
        => *(int*)((nint)self + 4) == 0 ? 0u : (uint)((*(int*)((nint)self + 8) - *(int*)((nint)self + 4)) / 24);

    public static unsafe void aba(std.bs* self) => aep(self);

    public static unsafe std.bs.iterator* abb(std.bs* self, std.bs.iterator* result)
    { afy(result, *(room**)((nint)self + 4)); return result; }

    /// <summary>
    /// The same count with the 52-byte room size.
    /// </summary>
    public static unsafe uint hr_room_vector_size(std.bs* self)
        => *(int*)((nint)self + 4) == 0 ? 0u : (uint)((*(int*)((nint)self + 8) - *(int*)((nint)self + 4)) / 52);

    public static unsafe void abh(std.bt* self) => aey(self);

    public static unsafe std.bt.iterator* abi(std.bt* self, std.bt.iterator* result)
    { agb(result, *(feature**)((nint)self + 4)); return result; }

    /// <summary>
    /// The same count with the 56-byte feature size.
    /// </summary>
    public static unsafe uint hr_feature_vector_size(std.bt* self)
        => *(int*)((nint)self + 4) == 0 ? 0u : (uint)((*(int*)((nint)self + 8) - *(int*)((nint)self + 4)) / 56);

    public static unsafe void abo(std.bu* self) => afh(self);

    public static unsafe std.bu.iterator* abp(std.bu* self, std.bu.iterator* result)
    { age(result, *(element**)((nint)self + 4)); return result; }

    /// <summary>
    /// The same count with the 40-byte element size.
    /// </summary>
    public static unsafe uint hr_element_vector_size(std.bu* self)
        => *(int*)((nint)self + 4) == 0 ? 0u : (uint)((*(int*)((nint)self + 8) - *(int*)((nint)self + 4)) / 40);

    public static unsafe void abv(std.bn* self) => afq(self);

    public static unsafe std.bn.iterator* abw(std.bn* self, std.bn.iterator* result)
    { agh(result, *(conn**)((nint)self + 4)); return result; }

    /// <summary>
    /// The same count with the 24-byte connection size.
    /// </summary>
    public static unsafe uint hr_conn_vector_size(std.bn* self)
        => *(int*)((nint)self + 4) == 0 ? 0u : (uint)((*(int*)((nint)self + 8) - *(int*)((nint)self + 4)) / 24);

    // ===== File streams =====
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool aci(std.cf* self)
        => agn((std.cn*)((nint)self + 12));

    /// <summary>
    /// Works only with a file open at offset 88; a setvbuf result of 0 returns the buffer itself,
    /// and any other case returns null.
    /// </summary>
    public static unsafe std.ap* acr(std.cn* self, sbyte* _Buffer, int _Count)
    {
        if (*(int*)((nint)self + 88) != 0)
        {
            // A null buffer with a count of 0 asks for mode 4 (_IONBF in the C runtime, no
            // buffering); anything else asks for mode 0 with the caller's buffer and size.
            int mode = (_Buffer == null && _Count == 0) ? 4 : 0;
            if (setvbuf(*(_iobuf**)((nint)self + 88), _Buffer, mode, (uint)_Count) == 0)
                return (std.ap*)self;
        }
        return null;
    }

    /// <summary>
    /// Fetches the conversion facet with id 0 from _Loc through akf; agr then decides what to keep
    /// at offset 60.
    /// </summary>
    public static unsafe void act(std.cn* self, std.locale* _Loc)
    { agr(self, akf(_Loc)); }

    public static unsafe std.aj* qd(std.aj* self)
    { qi((std.ai*)self); return self; }

    /// <summary>
    /// adb, adc and ade first tear down the part at their given offset and then run the ios_base
    /// teardown on it through zv.
    /// </summary>
    public static unsafe void adb(std.t* self) { zt((std.t*)((nint)self + 4)); zv((std.ao*)((nint)self + 4)); }
    public static unsafe void adc(std.z* self) { zy((std.z*)((nint)self + 8)); zv((std.ao*)((nint)self + 8)); }
    public static unsafe void ade(std.cm* self) { acj((std.cm*)((nint)self + 12)); zv((std.ao*)((nint)self + 12)); }

    // ===== String operations =====
    public static unsafe std.d* adf(std.d* self, std.d* _Right) => adf(self, _Right, 0u, el);
    /// <summary>
    /// Appends a 0-terminated text, its length measured with strlen.
    /// </summary>
    public static unsafe std.d* adf(std.d* self, sbyte* _Ptr) => adf(self, _Ptr, ro(_Ptr));

    /// <summary>
    /// Appends _Count copies of _Ch after the current end.
    /// </summary>
    public static unsafe std.d* adf(std.d* self, uint _Count, sbyte _Ch)
    {
        // Rejects a count that would bring the size up to el. Example: at size 10 the free span is
        // 4294967285, and a count that large or larger goes to aqe.
        if ((uint)((int)el - *(int*)((nint)self + 20)) <= _Count) aqe((std._String_base*)self);
        if (0u < _Count)
        {
            uint newSize = (uint)*(int*)((nint)self + 20) + _Count;
            if (qq(self, newSize, false))
            {
                // Fills from the old end, which qq kept when it grew the buffer, and then qp sets
                // the new size and writes the terminator.
                pn((sbyte*)((nint)aqx(self) + *(int*)((nint)self + 20)), _Count, _Ch);
                qp(self, newSize);
            }
        }
        return self;
    }

    public static unsafe std.d* qe(std.d* self, std.d* _Right) => qe(self, _Right, 0u, el);

    public static unsafe std.d* qe(std.d* self, sbyte* _Ptr) => qe(self, _Ptr, ro(_Ptr));

    public static unsafe std.d.iterator* adg(std.d* self, std.d.iterator* result)
    { aiy(result, aqx(self)); return result; }

    /// <summary>
    /// Finds the first place at or after _Off where _Count bytes match _Ptr, or returns el.
    /// Example: "abcabd" searching for "abd": memchr finds 'a' at 0 but the compare fails; memchr
    /// then finds 'a' at 3, the compare matches, and 3 comes back.
    /// </summary>
    public static unsafe uint zq(std.d* self, sbyte* _Ptr, uint _Off, uint _Count)
    {
        uint size = (uint)*(int*)((nint)self + 20);
        // An empty needle is found at _Off itself, as long as _Off does not pass the size.
        if (_Count == 0u && _Off <= size) return _Off;
        if (_Off < size)
        {
            uint remaining = size - _Off;
            if (_Count <= remaining)
            {
                // remaining becomes the number of starts where the whole needle still fits: size 6
                // and needle 3 leave 4 starts, 0 to 3.
                remaining -= _Count - 1u;
                sbyte* scan = (sbyte*)((nint)qg(self) + (int)_Off);
                sbyte* hit;
                while ((hit = rp(scan, remaining, _Ptr)) != null)
                {
                    if (rn(hit, _Ptr, _Count) == 0)
                        return (uint)((nint)hit - (nint)qg(self));
                    // Skips past the rejected hit: the starts before and at the hit are
                    // subtracted, and scanning resumes one byte later.
                    remaining = (uint)((int)remaining - ((nint)hit - (nint)scan + 1));
                    scan = (sbyte*)((nint)hit + 1);
                }
            }
        }
        // el stands for "not found".
        return (uint)el;
    }

    /// <summary>
    /// Searches backward for the last place at or before _Off where _Count bytes match _Ptr.
    /// Example: "abab" searching for "ab" from el starts at min(el, 2) = 2, matches there, and
    /// returns 2.
    /// </summary>
    public static unsafe uint zr(std.d* self, sbyte* _Ptr, uint _Off, uint _Count)
    {
        uint size = (uint)*(int*)((nint)self + 20);
        // An empty needle is found at _Off, clipped to the size.
        if (_Count == 0u)
            return _Off < size ? _Off : size;
        if (_Count <= size)
        {
            // The start is clipped to size - _Count, so the compare never reads past the end.
            uint start = _Off < size - _Count ? _Off : size - _Count;
            sbyte* scan = (sbyte*)((nint)qg(self) + (int)start);
            while (true)
            {
                if (rm(scan, _Ptr) && rn(scan, _Ptr, _Count) == 0)
                    return (uint)((nint)scan - (nint)qg(self));
                // The test comes before stepping back, so position 0 is checked and the scan never
                // moves in front of the text.
                if ((nint)scan == (nint)qg(self)) break;
                scan = (sbyte*)((nint)scan - 1);
            }
        }
        return (uint)el;
    }

    public static unsafe std.ai* qi(std.ai* self) => self;

    /// <summary>
    /// The same as adf's fill overload, for std.ak, with fj as the limit.
    /// </summary>
    public static unsafe std.ak* adh(std.ak* self, uint _Count, sbyte _Ch)
    {
        if ((uint)((int)fj - *(int*)((nint)self + 20)) <= _Count) aqe((std._String_base*)self);
        if (0u < _Count)
        {
            uint newSize = (uint)*(int*)((nint)self + 20) + _Count;
            if (qv(self, newSize, false))
            {
                pn((sbyte*)((nint)aqy(self) + *(int*)((nint)self + 20)), _Count, _Ch);
                qu(self, newSize);
            }
        }
        return self;
    }

    public static unsafe std.ak.iterator* adi(std.ak* self, std.ak.iterator* result)
    { ajd(result, aqy(self)); return result; }

    public static unsafe sbyte* adj(std.ak* self, uint _Off)
        => (sbyte*)((nint)aqy(self) + (int)_Off);

    /// <summary>
    /// Hands the state to the runtime's aqj along with _Except.
    /// </summary>
    public static unsafe void adk(std.ao* self, int _State, [MarshalAs(UnmanagedType.U1)] bool _Except)
    {
        int state;
        // Without a stream buffer at offset 40, bit 4 is always added to the state given.
        if (*(int*)((nint)self + 40) == 0) state = _State | 4;
        else state = _State;
        aqj((std.ios_base*)self, state, _Except);
    }

    public static unsafe void adr(std.ap* self) => aqk((std._Mutex*)((nint)self + 4));

    // wall vector
    public static unsafe uint aed(std.aq* self)
        => *(int*)((nint)self + 4) == 0 ? 0u : (uint)((*(int*)((nint)self + 12) - *(int*)((nint)self + 4)) / 24);

    public static unsafe std.aq.const_iterator* aat(std.aq* self, std.aq.const_iterator* result)
    { aij(result, *(wall**)((nint)self + 4)); return result; }

    public static unsafe std.aq.iterator* aee(std.aq* self, std.aq.iterator* result)
    { afu(result, *(wall**)((nint)self + 8)); return result; }

    public static unsafe std.aq.const_iterator* aee(std.aq* self, std.aq.const_iterator* result)
    { aij(result, *(wall**)((nint)self + 8)); return result; }

    /// <summary>
    /// Zeroes the three addresses first, so a capacity of 0 (false) or a throw from ahn leaves an
    /// empty vector. Otherwise storage for _Capacity walls is bought and last starts at first.
    /// Example: capacity 3 at 5000 gives end 5072.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool aef(std.aq* self, uint _Capacity)
    {
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
        if (_Capacity == 0u) return false;
        if (ahm(self) < _Capacity) ahn(self);
        else
        {
            *(int*)((nint)self + 4) = (int)aho((std.au*)self, _Capacity);
            *(int*)((nint)self + 8) = *(int*)((nint)self + 4);
            *(int*)((nint)self + 12) = *(int*)((nint)self + 4) + (int)_Capacity * 24;
        }
        return true;
    }

    /// <summary>
    /// Fills _Count wall slots with copies of *_Val through akj and returns the address after them,
    /// which the caller stores as last.
    /// </summary>
    public static unsafe wall* aeh(std.aq* self, wall* _Ptr, uint _Count, wall* _Val)
    {
        akj(_Ptr, _Count, _Val, (std.au*)self);
        return (wall*)((nint)_Ptr + (int)(_Count * 24u));
    }

    public static unsafe std.co* aei(std.co* self, std.au* _Al)
    { aej((std.au*)self, _Al); return self; }

    public static unsafe std.au* aej(std.au* self) => self;

    public static unsafe std.au* aej(std.au* self, std.au* unused) => self;

    // room vector
    public static unsafe uint aek(std.bs* self)
        => *(int*)((nint)self + 4) == 0 ? 0u : (uint)((*(int*)((nint)self + 12) - *(int*)((nint)self + 4)) / 52);

    /// <summary>
    /// The end address at offset 8, wrapped in an iterator.
    /// </summary>
    public static unsafe std.bs.iterator* ael(std.bs* self, std.bs.iterator* result)
    { afy(result, *(room**)((nint)self + 8)); return result; }

    /// <summary>
    /// The same setup as aef with 52-byte rooms and ahr as the thrower.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool aen(std.bs* self, uint _Capacity)
    {
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
        if (_Capacity == 0u) return false;
        if (ahp(self) < _Capacity) ahr(self);
        else
        {
            *(int*)((nint)self + 4) = (int)aht((std.ci*)self, _Capacity);
            *(int*)((nint)self + 8) = *(int*)((nint)self + 4);
            *(int*)((nint)self + 12) = *(int*)((nint)self + 4) + (int)_Capacity * 52;
        }
        return true;
    }

    /// <summary>
    /// Destroying a room tears down its wall vector: akk ends in any with flags 0, which calls pw
    /// and frees that room's wall storage.
    /// </summary>
    public static unsafe void aeo(std.bs* self, room* _First, room* _Last)
    { akk(_First, _Last, (std.ci*)self); }

    /// <summary>
    /// Rooms are torn down before the block is freed, so each room's wall storage is given back
    /// too.
    /// </summary>
    public static unsafe void aep(std.bs* self)
    {
        if (*(int*)((nint)self + 4) != 0)
        {
            aeo(self, *(room**)((nint)self + 4), *(room**)((nint)self + 8));
            ahs((std.ci*)self, *(room**)((nint)self + 4), (uint)((*(int*)((nint)self + 12) - *(int*)((nint)self + 4)) / 52));
        }
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
    }

    /// <summary>
    /// Each copy goes through akl and anq, which gives it its own wall storage instead of sharing
    /// the source's.
    /// </summary>
    public static unsafe room* aeq(std.bs* self, room* _Ptr, uint _Count, room* _Val)
    {
        akl(_Ptr, _Count, _Val, (std.ci*)self);
        return (room*)((nint)_Ptr + (int)(_Count * 52u));
    }

    public static unsafe std.cp* aer(std.cp* self, std.ci* _Al)
    { aes((std.ci*)self, _Al); return self; }

    public static unsafe std.ci* aes(std.ci* self) => self;

    // feature vector
    public static unsafe uint aet(std.bt* self)
        => *(int*)((nint)self + 4) == 0 ? 0u : (uint)((*(int*)((nint)self + 12) - *(int*)((nint)self + 4)) / 56);

    /// <summary>
    /// The end address at offset 8, wrapped in an iterator.
    /// </summary>
    public static unsafe std.bt.iterator* aeu(std.bt* self, std.bt.iterator* result)
    { agb(result, *(feature**)((nint)self + 8)); return result; }

    /// <summary>
    /// The same setup as aef with 56-byte features and ahw as the thrower.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool aew(std.bt* self, uint _Capacity)
    {
        *(int*)((nint)self + 4) = 0; *(int*)((nint)self + 8) = 0; *(int*)((nint)self + 12) = 0;
        if (_Capacity == 0u) return false;
        if (ahu(self) < _Capacity) ahw(self);
        else
        {
            *(int*)((nint)self + 4) = (int)ahy((std.cj*)self, _Capacity);
            *(int*)((nint)self + 8) = *(int*)((nint)self + 4);
            *(int*)((nint)self + 12) = *(int*)((nint)self + 4) + (int)_Capacity * 56;
        }
        return true;
    }

    /// <summary>
    /// Each feature's walls are torn down through akm, ana, ant and anz, which calls px.
    /// </summary>
    public static unsafe void aex(std.bt* self, feature* _First, feature* _Last)
    { akm(_First, _Last, (std.cj*)self); }

    public static unsafe void aey(std.bt* self)
    {
        if (*(int*)((nint)self + 4) != 0)
        {
            aex(self, *(feature**)((nint)self + 4), *(feature**)((nint)self + 8));
            ahx((std.cj*)self, *(feature**)((nint)self + 4), (uint)((*(int*)((nint)self + 12) - *(int*)((nint)self + 4)) / 56));
        }
        *(int*)((nint)self + 4) = 0; *(int*)((nint)self + 8) = 0; *(int*)((nint)self + 12) = 0;
    }

    /// <summary>
    /// Copies through akn and ans, so each feature gets its own walls and the parent at offset 52.
    /// </summary>
    public static unsafe feature* aez(std.bt* self, feature* _Ptr, uint _Count, feature* _Val)
    {
        akn(_Ptr, _Count, _Val, (std.cj*)self);
        return (feature*)((nint)_Ptr + (int)(_Count * 56u));
    }

    public static unsafe std.cq* afa(std.cq* self, std.cj* _Al)
    { afb((std.cj*)self, _Al); return self; }

    public static unsafe std.cj* afb(std.cj* self) => self;

    // element vector
    public static unsafe uint afc(std.bu* self)
        => *(int*)((nint)self + 4) == 0 ? 0u : (uint)((*(int*)((nint)self + 12) - *(int*)((nint)self + 4)) / 40);

    public static unsafe std.bu.iterator* afd(std.bu* self, std.bu.iterator* result)
    { age(result, *(element**)((nint)self + 8)); return result; }

    /// <summary>
    /// The same setup as aef with 40-byte elements and aib as the thrower.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool aff(std.bu* self, uint _Capacity)
    {
        *(int*)((nint)self + 4) = 0; *(int*)((nint)self + 8) = 0; *(int*)((nint)self + 12) = 0;
        if (_Capacity == 0u) return false;
        if (ahz(self) < _Capacity) aib(self);
        else
        {
            *(int*)((nint)self + 4) = (int)aid((std.ck*)self, _Capacity);
            *(int*)((nint)self + 8) = *(int*)((nint)self + 4);
            *(int*)((nint)self + 12) = *(int*)((nint)self + 4) + (int)_Capacity * 40;
        }
        return true;
    }

    /// <summary>
    /// The per-element teardown, anv, has an empty body, since elements own nothing.
    /// </summary>
    public static unsafe void afg(std.bu* self, element* _First, element* _Last)
    { ako(_First, _Last, (std.ck*)self); }

    public static unsafe void afh(std.bu* self)
    {
        if (*(int*)((nint)self + 4) != 0)
        {
            afg(self, *(element**)((nint)self + 4), *(element**)((nint)self + 8));
            aic((std.ck*)self, *(element**)((nint)self + 4), (uint)((*(int*)((nint)self + 12) - *(int*)((nint)self + 4)) / 40));
        }
        *(int*)((nint)self + 4) = 0; *(int*)((nint)self + 8) = 0; *(int*)((nint)self + 12) = 0;
    }

    /// <summary>
    /// Elements are copied as 40 plain bytes each, through anu.
    /// </summary>
    public static unsafe element* afi(std.bu* self, element* _Ptr, uint _Count, element* _Val)
    {
        akp(_Ptr, _Count, _Val, (std.ck*)self);
        return (element*)((nint)_Ptr + (int)(_Count * 40u));
    }

    public static unsafe std.cr* afj(std.cr* self, std.ck* _Al)
    { afk((std.ck*)self, _Al); return self; }

    public static unsafe std.ck* afk(std.ck* self) => self;

    // connection vector
    public static unsafe uint afl(std.bn* self)
        => *(int*)((nint)self + 4) == 0 ? 0u : (uint)((*(int*)((nint)self + 12) - *(int*)((nint)self + 4)) / 24);

    public static unsafe std.bn.const_iterator* abw(std.bn* self, std.bn.const_iterator* result)
    { aiw(result, *(conn**)((nint)self + 4)); return result; }

    public static unsafe std.bn.iterator* afm(std.bn* self, std.bn.iterator* result)
    { agh(result, *(conn**)((nint)self + 8)); return result; }

    public static unsafe std.bn.const_iterator* afm(std.bn* self, std.bn.const_iterator* result)
    { aiw(result, *(conn**)((nint)self + 8)); return result; }

    /// <summary>
    /// The same setup as aef with 24-byte connections and aig as the thrower.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool afo(std.bn* self, uint _Capacity)
    {
        *(int*)((nint)self + 4) = 0; *(int*)((nint)self + 8) = 0; *(int*)((nint)self + 12) = 0;
        if (_Capacity == 0u) return false;
        if (aie(self) < _Capacity) aig(self);
        else
        {
            *(int*)((nint)self + 4) = (int)aii((std.cl*)self, _Capacity);
            *(int*)((nint)self + 8) = *(int*)((nint)self + 4);
            *(int*)((nint)self + 12) = *(int*)((nint)self + 4) + (int)_Capacity * 24;
        }
        return true;
    }

    /// <summary>
    /// The per-connection teardown, anx, has an empty body.
    /// </summary>
    public static unsafe void afp(std.bn* self, conn* _First, conn* _Last)
    { akq(_First, _Last, (std.cl*)self); }

    public static unsafe void afq(std.bn* self)
    {
        if (*(int*)((nint)self + 4) != 0)
        {
            afp(self, *(conn**)((nint)self + 4), *(conn**)((nint)self + 8));
            aih((std.cl*)self, *(conn**)((nint)self + 4), (uint)((*(int*)((nint)self + 12) - *(int*)((nint)self + 4)) / 24));
        }
        *(int*)((nint)self + 4) = 0; *(int*)((nint)self + 8) = 0; *(int*)((nint)self + 12) = 0;
    }

    /// <summary>
    /// Connections are copied as 24 plain bytes each, through anw.
    /// </summary>
    public static unsafe conn* afr(std.bn* self, conn* _Ptr, uint _Count, conn* _Val)
    {
        akr(_Ptr, _Count, _Val, (std.cl*)self);
        return (conn*)((nint)_Ptr + (int)(_Count * 24u));
    }

    public static unsafe std.cs* afs(std.cs* self, std.cl* _Al)
    { aft((std.cl*)self, _Al); return self; }

    public static unsafe std.cl* aft(std.cl* self) => self;

    public static unsafe std.cl* aft(std.cl* self, std.cl* unused) => self;

    // ===== Iterators =====
    public static unsafe std.aq.iterator* afu(std.aq.iterator* self, wall* _Ptr) { aij((std.aq.const_iterator*)self, _Ptr); return self; }
    public static unsafe wall* afv(std.aq.iterator* self) => aik((std.aq.const_iterator*)self);
    /// <summary>
    /// Moves by _Off walls of 24 bytes; the room, feature, element and connection forms below step
    /// by 52, 56, 40 and 24.
    /// </summary>
    public static unsafe std.aq.iterator* afw(std.aq.iterator* self, int _Off)
    { *(int*)self = *(int*)self + _Off * 24; return self; }

    public static unsafe std.bs.iterator* afy(std.bs.iterator* self, room* _Ptr)
    { ain((std.bs.const_iterator*)self, _Ptr); return self; }
    public static unsafe room* afz(std.bs.iterator* self) => aio((std.bs.const_iterator*)self);
    public static unsafe std.bs.iterator* aga(std.bs.iterator* self, int _Off)
    { *(int*)self = *(int*)self + _Off * 52; return self; }

    public static unsafe std.bt.iterator* agb(std.bt.iterator* self, feature* _Ptr)
    { aiq((std.bt.const_iterator*)self, _Ptr); return self; }
    public static unsafe feature* agc(std.bt.iterator* self) => air((std.bt.const_iterator*)self);
    public static unsafe std.bt.iterator* agd(std.bt.iterator* self, int _Off)
    { *(int*)self = *(int*)self + _Off * 56; return self; }

    public static unsafe std.bu.iterator* age(std.bu.iterator* self, element* _Ptr)
    { ait((std.bu.const_iterator*)self, _Ptr); return self; }
    public static unsafe element* agf(std.bu.iterator* self) => aiu((std.bu.const_iterator*)self);
    public static unsafe std.bu.iterator* agg(std.bu.iterator* self, int _Off)
    { *(int*)self = *(int*)self + _Off * 40; return self; }

    public static unsafe std.bn.iterator* agh(std.bn.iterator* self, conn* _Ptr)
    { aiw((std.bn.const_iterator*)self, _Ptr); return self; }
    public static unsafe conn* agi(std.bn.iterator* self) => aix((std.bn.const_iterator*)self);
    public static unsafe std.bn.iterator* agj(std.bn.iterator* self, int _Off)
    { *(int*)self = *(int*)self + _Off * 24; return self; }

    public static unsafe sbyte* agk(std.d.iterator* self) => aiz((std.d.const_iterator*)self);

    /// <summary>
    /// The buffer counts as open when a FILE address is stored at offset 88.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool agn(std.cn* self)
        => *(int*)((nint)self + 88) != 0;

    // ===== File positions =====
    public static unsafe std.an* ags(std.an* self, int _Off)
    { *(int*)self = _Off; *(long*)((nint)self + 8) = _Fpz; *(int*)((nint)self + 16) = lq; return self; }

    /// <summary>
    /// Stores a 0 offset, the file position at 8 and the conversion state at 16.
    /// </summary>
    public static unsafe std.an* ags(std.an* self, int _State, long _Fileposition)
    { *(int*)self = 0; *(long*)((nint)self + 8) = _Fileposition; *(int*)((nint)self + 16) = _State; return self; }

    public static unsafe int agt(std.an* self) => *(int*)((nint)self + 16);

    public static unsafe long agu(std.an* self) => *(long*)((nint)self + 8);

    /// <summary>
    /// The offset plus the low 32 bits of the file position: offset 5 and position 100 give 105.
    /// </summary>
    public static unsafe int agv(std.an* self)
        => *(int*)self + (int)*(long*)((nint)self + 8);

    // ===== Code conversion =====
    public static unsafe int agz(std.cu* self, int* unusedState, sbyte* _First1, sbyte* unusedLast1,
        sbyte** _Mid1, sbyte* _First2, sbyte* unusedLast2, sbyte** _Mid2)
    { *_Mid1 = _First1; *_Mid2 = _First2; return 3; }

    /// <summary>
    /// Like agz, it consumes and produces nothing: both mids are set to their firsts, and 3 (noconv
    /// in codecvt_base's result order) comes back.
    /// </summary>
    public static unsafe int aha(std.cu* self, int* unusedState, sbyte* _First1, sbyte* unusedLast1,
        sbyte** _Mid1, sbyte* _First2, sbyte* unusedLast2, sbyte** _Mid2)
    { *_Mid1 = _First1; *_Mid2 = _First2; return 3; }

    /// <summary>
    /// Also returns 3 without writing anything.
    /// </summary>
    public static unsafe int ahb(std.cu* self, int* unusedState, sbyte* unusedFirst,
        sbyte* unusedLast, sbyte** unusedMid)
    { return 3; }

    /// <summary>
    /// The smaller of _Count and the bytes between _First1 and _Last1: 10 bytes available and a
    /// count of 4 give 4.
    /// </summary>
    public static unsafe int ahc(std.cu* self, int* unusedState, sbyte* _First1, sbyte* _Last1, uint _Count)
    {
        nint available = (nint)_Last1 - (nint)_First1;
        return _Count < (nuint)available ? (int)_Count : (int)available;
    }

    public static unsafe sbyte* ahd(std.ak.iterator* self) => ajc((std.ak.const_iterator*)self);

    /// <summary>
    /// Appends at most _Count characters of _Right starting at _Roff. Example: "ab" plus "xyz" with
    /// _Roff 1 and _Count el gives "abyz".
    /// </summary>
    public static unsafe std.d* adf(std.d* self, std.d* _Right, uint _Roff, uint _Count)
    {
        // An offset past _Right's size goes to aqd.
        if (pz(_Right) < _Roff) aqd((std._String_base*)self);
        uint count = pz(_Right) - _Roff;
        if (count < _Count) _Count = count;
        // Checked after clipping, so the growth limit applies to the count actually appended.
        if ((uint)((int)el - *(int*)((nint)self + 20)) <= _Count) aqe((std._String_base*)self);
        if (0u < _Count)
        {
            count = (uint)*(int*)((nint)self + 20) + _Count;
            if (qq(self, count, false))
            {
                po((sbyte*)((nint)aqx(self) + *(int*)((nint)self + 20)), (sbyte*)((nint)qg(_Right) + (int)_Roff), _Count);
                qp(self, count);
            }
        }
        return self;
    }

    /// <summary>
    /// Replaces the text with _Count copies of _Ch; a count of el is rejected through aqe first.
    /// </summary>
    public static unsafe std.d* qe(std.d* self, uint _Count, sbyte _Ch)
    {
        // Only the exact value el is caught here; qq checks the size against qz next.
        if (_Count == el) aqe((std._String_base*)self);
        if (qq(self, _Count, false))
        {
            pn(aqx(self), _Count, _Ch);
            qp(self, _Count);
        }
        return self;
    }

    /// <summary>
    /// The tied stream address is kept at offset 44.
    /// </summary>
    public static unsafe std.t* ahg(std.ao* self) => *(std.t**)((nint)self + 44);

    /// <summary>
    /// Copies the locale address at offset 56 and counts a holder through pv.
    /// </summary>
    public static unsafe std.locale* ahj(std.ap* self, std.locale* result)
    { pv(result, *(std.locale**)((nint)self + 56)); return result; }

    public static unsafe void ahk(std.ap* self) => aqn((std._Mutex*)((nint)self + 4));

    /// <summary>
    /// Points each of the six indirection fields (16, 20, 32, 36, 48, 52) at a slot inside this
    /// object, so the buffer works before any file is attached; aja later repoints them into a
    /// FILE.
    /// </summary>
    public static unsafe void ahl(std.ap* self)
    {
        *(int*)((nint)self + 16) = (int)((nint)self + 8);
        *(int*)((nint)self + 20) = (int)((nint)self + 12);
        *(int*)((nint)self + 32) = (int)((nint)self + 24);
        *(int*)((nint)self + 36) = (int)((nint)self + 28);
        *(int*)((nint)self + 48) = (int)((nint)self + 40);
        *(int*)((nint)self + 52) = (int)((nint)self + 44);
        // Only after those fields are set can ajg and adx write through them to clear both areas.
        ajg(self, 0, 0);
        adx(self, 0, 0, 0);
    }

    /// <summary>
    /// The limit for walls comes from ajh.
    /// </summary>
    public static unsafe uint ahm(std.aq* self) => ajh((std.au*)self);

    public static unsafe wall* aho(std.au* self, uint _Count) => aks(_Count, null);

    public static unsafe uint ahp(std.bs* self) => aji((std.ci*)self);

    public static unsafe std.ci* aes(std.ci* self, std.ci* unused) => self;

    public static unsafe void ahs(std.ci* self, room* _Ptr, uint unusedCount) => delete(_Ptr);

    public static unsafe room* aht(std.ci* self, uint _Count) => akw(_Count, null);

    public static unsafe uint ahu(std.bt* self) => ajj((std.cj*)self);

    public static unsafe std.cj* afb(std.cj* self, std.cj* unused) => self;

    public static unsafe void ahx(std.cj* self, feature* _Ptr, uint unusedCount) => delete(_Ptr);

    public static unsafe feature* ahy(std.cj* self, uint _Count) => ala(_Count, null);

    public static unsafe uint ahz(std.bu* self) => ajk((std.ck*)self);

    public static unsafe std.ck* afk(std.ck* self, std.ck* unused) => self;

    public static unsafe void aic(std.ck* self, element* _Ptr, uint unusedCount) => delete(_Ptr);

    public static unsafe element* aid(std.ck* self, uint _Count) => ale(_Count, null);

    public static unsafe uint aie(std.bn* self) => ajl((std.cl*)self);

    public static unsafe void aih(std.cl* self, conn* _Ptr, uint unusedCount) => delete(_Ptr);

    public static unsafe conn* aii(std.cl* self, uint _Count) => ali(_Count, null);

    /// <summary>
    /// Addresses are stored in the iterator as 4-byte ints.
    /// </summary>
    public static unsafe std.aq.const_iterator* aij(std.aq.const_iterator* self, wall* _Ptr)
    { *(int*)self = (int)_Ptr; return self; }

    public static unsafe wall* aik(std.aq.const_iterator* self) => *(wall**)self;

    /// <summary>
    /// The distance in walls: addresses 72 bytes apart give 3.
    /// </summary>
    public static unsafe int ail(std.aq.const_iterator* self, std.aq.const_iterator* _Right)
        => (*(int*)self - *(int*)_Right) / 24;

    public static unsafe std.bs.const_iterator* ain(std.bs.const_iterator* self, room* _Ptr)
    { *(int*)self = (int)_Ptr; return self; }

    public static unsafe room* aio(std.bs.const_iterator* self) => *(room**)self;

    public static unsafe std.bt.const_iterator* aiq(std.bt.const_iterator* self, feature* _Ptr)
    { *(int*)self = (int)_Ptr; return self; }

    public static unsafe feature* air(std.bt.const_iterator* self) => *(feature**)self;

    public static unsafe std.bu.const_iterator* ait(std.bu.const_iterator* self, element* _Ptr)
    { *(int*)self = (int)_Ptr; return self; }

    public static unsafe element* aiu(std.bu.const_iterator* self) => *(element**)self;

    public static unsafe std.bn.const_iterator* aiw(std.bn.const_iterator* self, conn* _Ptr)
    { *(int*)self = (int)_Ptr; return self; }

    public static unsafe conn* aix(std.bn.const_iterator* self) => *(conn**)self;

    public static unsafe std.d.iterator* aiy(std.d.iterator* self, sbyte* _Ptr)
    { ajq((std.d.const_iterator*)self, _Ptr); return self; }
    public static unsafe sbyte* aiz(std.d.const_iterator* self) => *(sbyte**)self;

    /// <summary>
    /// Sets up a file stream buffer over _File: the flag at 84 is set when _Which is 1, the buffer
    /// fields are reset, and then offsets 88, 80, 64 and 60 are filled.
    /// </summary>
    public static unsafe void aja(std.cn* self, _iobuf* _File, int _Which)
    {
        *(bool*)((nint)self + 84) = _Which == 1;
        *(sbyte*)((nint)self + 76) = 0;
        ahl((std.ap*)self);
        // With a file given, the get and put areas both use the FILE's own fields at 8 (first), 0
        // (next) and 4 (count), so reads and writes move the runtime's buffer directly.
        if (_File != null)
        {
            sbyte** bufferBase = (sbyte**)((nint)_File + 8);
            sbyte** bufferNext = (sbyte**)_File;
            int* bufferCount = (int*)((nint)_File + 4);
            ahl((std.ap*)self, bufferBase, bufferNext, bufferCount, bufferBase, bufferNext, bufferCount);
        }
        *(int*)((nint)self + 88) = (int)_File;
        *(int*)((nint)self + 80) = kq;
        *(int*)((nint)self + 64) = kq;
        *(int*)((nint)self + 60) = 0;
    }

    public static unsafe sbyte* ajc(std.ak.const_iterator* self) => *(sbyte**)self;
    public static unsafe std.ak.iterator* ajd(std.ak.iterator* self, sbyte* _Ptr)
    { ajr((std.ak.const_iterator*)self, _Ptr); return self; }

    /// <summary>
    /// True when _Ptr falls inside [text, text + size). Example: text at 1000 with size 5 gives
    /// true for 1004 and false for 1005; qe and adf use it to catch text taken from itself.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool aje(std.d* self, sbyte* _Ptr)
        => !((nuint)_Ptr < (nuint)aqx(self) || (nuint)((nint)aqx(self) + *(int*)((nint)self + 20)) <= (nuint)_Ptr);

    /// <summary>
    /// Sets up the ios part: runtime setup through aqr, the buffer at 40, no tie at 44, and a fill
    /// of character 32 through adl at 48.
    /// </summary>
    public static unsafe void ajf(std.ao* self, std.ap* _Strbuf, [MarshalAs(UnmanagedType.U1)] bool _Isstd)
    {
        aqr((std.ios_base*)self);
        *(int*)((nint)self + 40) = (int)_Strbuf;
        *(int*)((nint)self + 44) = 0;
        *(sbyte*)((nint)self + 48) = adl(self, 32);
        // With no buffer, the state gets bit 4 at once, so ti reports false.
        if (*(int*)((nint)self + 40) == 0) zw(self, 4, false);
        // Standard streams are registered through aqq; any other stream has offset 4 zeroed
        // instead.
        if (_Isstd) aqq((std.ios_base*)self);
        else *(int*)((nint)self + 4) = 0;
    }

    /// <summary>
    /// Get area: first at 16, next at 32, count at 48; put area: first at 20, next at 36, count at
    /// 52. The parameters arrive in get-then-put order.
    /// </summary>
    public static unsafe void ahl(std.ap* self, sbyte** _Gf, sbyte** _Gn, int* _Gc, sbyte** _Pf, sbyte** _Pn, int* _Pc)
    {
        *(int*)((nint)self + 16) = (int)_Gf;
        *(int*)((nint)self + 20) = (int)_Pf;
        *(int*)((nint)self + 32) = (int)_Gn;
        *(int*)((nint)self + 36) = (int)_Pn;
        *(int*)((nint)self + 48) = (int)_Gc;
        *(int*)((nint)self + 52) = (int)_Pc;
    }

    // ===== Allocator limits =====
    public static unsafe uint ajh(std.au* self)
    { uint maximum = 178956970u; return 0u < maximum ? maximum : 1u; }

    /// <summary>
    /// Each limit is 4294967295 divided by the item size, rounded down: 178956970 for 24-byte walls
    /// and connections, 82595524 for 52-byte rooms, 76695844 for 56-byte features, 107374182 for
    /// 40-byte elements. A count times its size therefore stays within a uint.
    /// </summary>
    public static unsafe uint aji(std.ci* self)
    { uint maximum = 82595524u; return 0u < maximum ? maximum : 1u; }

    public static unsafe uint ajj(std.cj* self)
    { uint maximum = 76695844u; return 0u < maximum ? maximum : 1u; }

    public static unsafe uint ajk(std.ck* self)
    { uint maximum = 107374182u; return 0u < maximum ? maximum : 1u; }

    public static unsafe uint ajl(std.cl* self)
    { uint maximum = 178956970u; return 0u < maximum ? maximum : 1u; }

    // ===== Iterator distances =====
    public static unsafe int ajm(std.bs.const_iterator* self, std.bs.const_iterator* _Right)
        => (*(int*)self - *(int*)_Right) / 52;
    /// <summary>
    /// Distances in items for features (56 bytes), elements (40) and connections (24), alongside
    /// ajm's 52 for rooms.
    /// </summary>
    public static unsafe int ajn(std.bt.const_iterator* self, std.bt.const_iterator* _Right)
        => (*(int*)self - *(int*)_Right) / 56;
    public static unsafe int ajo(std.bu.const_iterator* self, std.bu.const_iterator* _Right)
        => (*(int*)self - *(int*)_Right) / 40;
    public static unsafe int ajp(std.bn.const_iterator* self, std.bn.const_iterator* _Right)
        => (*(int*)self - *(int*)_Right) / 24;

    public static unsafe std.d.const_iterator* ajq(std.d.const_iterator* self, sbyte* _Ptr)
    { *(int*)self = (int)_Ptr; return self; }

    public static unsafe std.ak.const_iterator* ajr(std.ak.const_iterator* self, sbyte* _Ptr)
    { *(int*)self = (int)_Ptr; return self; }

    /// <summary>
    /// True when amv reports that the two texts differ.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool ajv(std.d* _Left, sbyte* _Right)
        => !alt(_Left, _Right);

    // ===== Destruction and copying =====
    public static unsafe void ajw(std.locale* _Ptr)
    {
        // alj is called with flags 0, so it tears down without deleting, and the block is then
        // released through free.
        if (_Ptr != null) { alj(_Ptr, 0u); free(_Ptr); }
    }

    /// <summary>
    /// Copy-constructs the walls between two iterators at _Ptr and returns the end, through alu.
    /// </summary>
    public static unsafe wall* ajx(std.aq* self, std.aq.const_iterator _First, std.aq.const_iterator _Last, wall* _Ptr)
        => alu(_First, _Last, _Ptr, (std.au*)self);

    public static unsafe conn* akc(std.bn* self, std.bn.const_iterator _First, std.bn.const_iterator _Last, conn* _Ptr)
        => amc(_First, _Last, _Ptr, (std.cl*)self);

    public static unsafe void ake(std._DebugHeapString* _Ptr)
    {
        if (_Ptr != null) { alk(_Ptr, 0u); free(_Ptr); }
    }

    /// <summary>
    /// Copy-constructs the walls [_First, _Last) at _Ptr and returns the end; push_wall and alo use
    /// it to fill fresh slots.
    /// </summary>
    public static unsafe wall* akg(std.aq* self, wall* _First, wall* _Last, wall* _Ptr)
        => amg(_First, _Last, _Ptr, (std.au*)self);

    /// <summary>
    /// Buys _Count × 24 bytes; akw, ala, ale and ali do the same with 52, 56, 40 and 24.
    /// </summary>
    public static unsafe wall* aks(uint _Count, wall* unusedHint)
        => (wall*)@new(_Count * 24u);

    public static unsafe room* akt(std.bs* self, room* _First, room* _Last, room* _Ptr)
        => amn(_First, _Last, _Ptr, (std.ci*)self);

    /// <summary>
    /// Assigns *_Val to every room in the range through all, so each one gets its own copy of the
    /// walls.
    /// </summary>
    public static unsafe void aku(room* _First, room* _Last, room* _Val)
    {
        while ((nint)_First != (nint)_Last)
        {
            all(_First, _Val);
            _First = (room*)((nint)_First + 52);
        }
    }

    public static unsafe room* akw(uint _Count, room* unusedHint)
        => (room*)@new(_Count * 52u);

    public static unsafe feature* akx(std.bt* self, feature* _First, feature* _Last, feature* _Ptr)
        => amp(_First, _Last, _Ptr, (std.cj*)self);

    public static unsafe void aky(feature* _First, feature* _Last, feature* _Val)
    {
        while ((nint)_First != (nint)_Last)
        {
            alm(_First, _Val);
            _First = (feature*)((nint)_First + 56);
        }
    }

    public static unsafe feature* ala(uint _Count, feature* unusedHint)
        => (feature*)@new(_Count * 56u);

    public static unsafe element* alb(std.bu* self, element* _First, element* _Last, element* _Ptr)
        => amr(_First, _Last, _Ptr, (std.ck*)self);

    public static unsafe element* ale(uint _Count, element* unusedHint)
        => (element*)@new(_Count * 40u);

    public static unsafe conn* alf(std.bn* self, conn* _First, conn* _Last, conn* _Ptr)
        => amt(_First, _Last, _Ptr, (std.cl*)self);

    public static unsafe conn* ali(uint _Count, conn* unusedHint)
        => (conn*)@new(_Count * 24u);

    /// <summary>
    /// Bit 1 of flags decides whether the block itself is deleted after si; ajw passes 0 and frees
    /// the block on its own.
    /// </summary>
    public static unsafe void* alj(std.locale* self, uint flags)
    {
        si(self);
        if ((flags & 1u) != 0u) delete(self);
        return self;
    }

    public static unsafe void* alk(std._DebugHeapString* self, uint flags)
    {
        aln(self);
        if ((flags & 1u) != 0u) delete(self);
        return self;
    }

    /// <summary>
    /// Assigns the room part through all, which copies the walls, and then copies the parent at
    /// offset 52.
    /// </summary>
    public static unsafe feature* alm(feature* self, feature* source)
    {
        all((room*)self, (room*)source);
        *(int*)((nint)self + 52) = *(int*)((nint)source + 52);
        return self;
    }

    public static unsafe void aln(std._DebugHeapString* self)
    { qb((std.ak*)self); }

    /// <summary>
    /// Replaces the walls in self with copies of those in _Right while keeping self's storage where
    /// it can; nothing happens when both are the same vector.
    /// </summary>
    public static unsafe std.aq* alo(std.aq* self, std.aq* _Right)
    {
        if ((nint)self != (nint)_Right)
        {
            // An empty source frees self's storage through alq instead of just setting last to
            // first.
            if (hr_wall_vector_size(_Right) == 0u)
                alq(self);
            else if (hr_wall_vector_size(_Right) <= hr_wall_vector_size(self))
            {
                // When the source has no more walls than self, they are copied over the first
                // slots, the leftover slots are torn down, and last moves back. Example: 5 walls
                // assigned 2 gives last = first + 48.
                wall* copiedEnd = ajy(*(wall**)((nint)_Right + 4), *(wall**)((nint)_Right + 8), *(wall**)((nint)self + 4));
                qx(self, copiedEnd, *(wall**)((nint)self + 8));
                *(int*)((nint)self + 8) = *(int*)((nint)self + 4) + (int)hr_wall_vector_size(_Right) * 24;
            }
            else if (hr_wall_vector_size(_Right) <= aed(self))
            {
                // When the source is longer but fits the capacity, the first size(self) walls are
                // copied over the existing slots and the rest are constructed after them. Example:
                // self with 2 walls and capacity 4, source with 3: middle is source first + 48,
                // two are copied over and one is constructed, and last becomes first + 72.
                wall* middle = (wall*)(*(int*)((nint)_Right + 4) + (int)(hr_wall_vector_size(self) * 24u));
                ajy(*(wall**)((nint)_Right + 4), middle, *(wall**)((nint)self + 4));
                *(int*)((nint)self + 8) = (int)akg(self, middle, *(wall**)((nint)_Right + 8), *(wall**)((nint)self + 8));
            }
            else
            {
                // Otherwise the old storage is freed and exactly size(_Right) slots are bought
                // before copying.
                if (*(int*)((nint)self + 4) != 0)
                {
                    qx(self, *(wall**)((nint)self + 4), *(wall**)((nint)self + 8));
                    qy((std.au*)self, *(wall**)((nint)self + 4), (uint)((*(int*)((nint)self + 12) - *(int*)((nint)self + 4)) / 24));
                }
                // aef zeroes the header and buys storage; it returns false only for size 0, which
                // the first branch already handled.
                if (aef(self, hr_wall_vector_size(_Right)))
                    *(int*)((nint)self + 8) = (int)akg(self, *(wall**)((nint)_Right + 4), *(wall**)((nint)_Right + 8), *(wall**)((nint)self + 4));
            }
        }
        return self;
    }

    public static unsafe void alq(std.aq* self) => qn(self);

    public static unsafe void als(std.cu* self, std._Locinfo* _Lobj) { }

    /// <summary>
    /// Equal when the full compare in amv returns 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool alt(std.d* _Left, sbyte* _Right)
        => amv(_Left, _Right) == 0;

    public static unsafe std._Nonscalar_ptr_iterator_tag alw(room** unused0, room** unused1)
        => new std._Nonscalar_ptr_iterator_tag();

    /// <summary>
    /// Assigns each room in order onto the slot at _Dest through all, so walls are copied and each
    /// room keeps its own storage; returns the end of the destination.
    /// </summary>
    public static unsafe room* alx(room* _First, room* _Last, room* _Dest, std._Nonscalar_ptr_iterator_tag unusedTag)
    {
        while ((nint)_First != (nint)_Last)
        {
            all(_Dest, _First);
            _Dest = (room*)((nint)_Dest + 52);
            _First = (room*)((nint)_First + 52);
        }
        return _Dest;
    }

    public static unsafe std._Nonscalar_ptr_iterator_tag aly(feature** unused0, feature** unused1)
        => new std._Nonscalar_ptr_iterator_tag();

    /// <summary>
    /// The feature form of alx, assigning through alm.
    /// </summary>
    public static unsafe feature* alz(feature* _First, feature* _Last, feature* _Dest, std._Nonscalar_ptr_iterator_tag unusedTag)
    {
        while ((nint)_First != (nint)_Last)
        {
            alm(_Dest, _First);
            _Dest = (feature*)((nint)_Dest + 56);
            _First = (feature*)((nint)_First + 56);
        }
        return _Dest;
    }

    public static unsafe std._Nonscalar_ptr_iterator_tag ama(element** unused0, element** unused1)
        => new std._Nonscalar_ptr_iterator_tag();

    public static unsafe std._Nonscalar_ptr_iterator_tag amd(conn** unused0, conn** unused1)
        => new std._Nonscalar_ptr_iterator_tag();

    /// <summary>
    /// Each room is destroyed through amy, anr and any with flags 0, which frees its walls but not
    /// the room's own bytes inside the vector's block.
    /// </summary>
    public static unsafe void akk(room* _First, room* _Last, std.ci* _Al, std._Nonscalar_ptr_iterator_tag unusedTag)
    {
        while ((nint)_First != (nint)_Last)
        {
            amy(_Al, _First);
            _First = (room*)((nint)_First + 52);
        }
    }

    public static unsafe void akm(feature* _First, feature* _Last, std.cj* _Al, std._Nonscalar_ptr_iterator_tag unusedTag)
    {
        while ((nint)_First != (nint)_Last)
        {
            ana(_Al, _First);
            _First = (feature*)((nint)_First + 56);
        }
    }

    /// <summary>
    /// Visits each element, but the teardown it calls has an empty body.
    /// </summary>
    public static unsafe void ako(element* _First, element* _Last, std.ck* _Al, std._Nonscalar_ptr_iterator_tag unusedTag)
    {
        while ((nint)_First != (nint)_Last)
        {
            anc(_Al, _First);
            _First = (element*)((nint)_First + 40);
        }
    }

    public static unsafe void akq(conn* _First, conn* _Last, std.cl* _Al, std._Nonscalar_ptr_iterator_tag unusedTag)
    {
        while ((nint)_First != (nint)_Last)
        {
            anf(_Al, _First);
            _First = (conn*)((nint)_First + 24);
        }
    }

    /// <summary>
    /// Works backward from both ends, so a destination after _First that overlaps the source is
    /// handled; returns where the destination starts.
    /// </summary>
    public static unsafe room* amo(room* _First, room* _Last, room* _Dest, std._Nonscalar_ptr_iterator_tag unusedTag)
    {
        while ((nint)_First != (nint)_Last)
        {
            _Last = (room*)((nint)_Last - 52);
            _Dest = (room*)((nint)_Dest - 52);
            all(_Dest, _Last);
        }
        return _Dest;
    }

    public static unsafe feature* amq(feature* _First, feature* _Last, feature* _Dest, std._Nonscalar_ptr_iterator_tag unusedTag)
    {
        while ((nint)_First != (nint)_Last)
        {
            _Last = (feature*)((nint)_Last - 56);
            _Dest = (feature*)((nint)_Dest - 56);
            alm(_Dest, _Last);
        }
        return _Dest;
    }

    /// <summary>
    /// Compares the whole text with a 0-terminated string, measured by strlen.
    /// </summary>
    public static unsafe int amv(std.d* self, sbyte* _Ptr)
        => amv(self, 0u, (uint)*(int*)((nint)self + 20), _Ptr, ro(_Ptr));

    public static unsafe void amw(std.au* self, wall* _Ptr, wall* _Val) => anp(_Ptr, _Val);

    /// <summary>
    /// Room construction goes through anq, which clears the target's wall header before assigning.
    /// </summary>
    public static unsafe void amx(std.ci* self, room* _Ptr, room* _Val) => anq(_Ptr, _Val);

    public static unsafe void amy(std.ci* self, room* _Ptr) => anr(_Ptr);

    public static unsafe void amz(std.cj* self, feature* _Ptr, feature* _Val) => ans(_Ptr, _Val);

    public static unsafe void ana(std.cj* self, feature* _Ptr) => ant(_Ptr);

    public static unsafe void anb(std.ck* self, element* _Ptr, element* _Val) => anu(_Ptr, _Val);

    public static unsafe void anc(std.ck* self, element* _Ptr) => anv(_Ptr);

    public static unsafe void ane(std.cl* self, conn* _Ptr, conn* _Val) => anw(_Ptr, _Val);

    public static unsafe void anf(std.cl* self, conn* _Ptr) => anx(_Ptr);

    /// <summary>
    /// Compares _N0 characters from _Off with _Count characters of _Ptr, in the sign convention of
    /// memcmp.
    /// </summary>
    public static unsafe int amv(std.d* self, uint _Off, uint _N0, sbyte* _Ptr, uint _Count)
    {
        // An offset past the size goes to aqd.
        if ((uint)*(int*)((nint)self + 20) < _Off) aqd((std._String_base*)self);
        if ((uint)(*(int*)((nint)self + 20) - (int)_Off) < _N0) _N0 = (uint)*(int*)((nint)self + 20) - _Off;
        int compared;
        // Only the shorter length is compared byte by byte; an empty span counts as equal so far.
        if (_N0 != 0u)
            compared = rn((sbyte*)((nint)qg(self) + (int)_Off), _Ptr, _N0 < _Count ? _N0 : _Count);
        else compared = 0;
        // Equal prefixes are decided by length. Example: "abc" against "abcd" compares 3 bytes,
        // gets 0, and since 3 < 4 returns -1.
        return compared != 0 ? compared : (_N0 < _Count ? -1 : (_N0 != _Count ? 1 : 0));
    }

    public static unsafe std._Nonscalar_ptr_iterator_tag ang(std.aq.const_iterator* unused0, wall** unused1)
        => new std._Nonscalar_ptr_iterator_tag();

    public static unsafe std._Nonscalar_ptr_iterator_tag ani(std.bn.const_iterator* unused0, conn** unused1)
        => new std._Nonscalar_ptr_iterator_tag();

    /// <summary>
    /// Flags 0 tear down the walls without deleting the room, which lives inside the vector's
    /// block.
    /// </summary>
    public static unsafe void anr(room* _Ptr) { any(_Ptr, 0u); }

    public static unsafe void ant(feature* _Ptr) { anz(_Ptr, 0u); }

    /// <summary>
    /// anv and anx have empty bodies: elements and connections own nothing.
    /// </summary>
    public static unsafe void anv(element* _Ptr) { }

    public static unsafe void anx(conn* _Ptr) { }

    /// <summary>
    /// Bit 1 of flags deletes the room block after its walls are torn down; vectors always pass 0.
    /// </summary>
    public static unsafe void* any(room* self, uint flags)
    {
        pw(self);
        if ((flags & 1u) != 0u) delete(self);
        return self;
    }

    public static unsafe void* anz(feature* self, uint flags)
    {
        px(self);
        if ((flags & 1u) != 0u) delete(self);
        return self;
    }

    /// <summary>
    /// Steps by one 24-byte wall; aoc does the same for connections.
    /// </summary>
    public static unsafe std.aq.const_iterator* aoa(std.aq.const_iterator* self)
    { *(int*)self = *(int*)self + 24; return self; }

    /// <summary>
    /// The loop test for alu: keep going while the addresses differ.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool aob(std.aq.const_iterator* self, std.aq.const_iterator* _Right)
        => !aoe(self, _Right);

    public static unsafe std.bn.const_iterator* aoc(std.bn.const_iterator* self)
    { *(int*)self = *(int*)self + 24; return self; }

    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool aod(std.bn.const_iterator* self, std.bn.const_iterator* _Right)
        => !aof(self, _Right);

    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool aoe(std.aq.const_iterator* self, std.aq.const_iterator* _Right)
        => *(int*)self == *(int*)_Right;

    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool aof(std.bn.const_iterator* self, std.bn.const_iterator* _Right)
        => *(int*)self == *(int*)_Right;

    // ===== Entry point =====
    public static unsafe int WinMain(HINSTANCE__* hInstance, HINSTANCE__* hPrevInstance, sbyte* lpCmdLine, int nCmdShow)
    {
        hcuGui gui = new hcuGui();
        // Runs the message loop for the window and returns only after it closes.
        System.Windows.Forms.Application.Run(gui);
        return 0;
    }

    /// <summary>
    /// Appends one character through the fill form of adf.
    /// </summary>
    public static unsafe std.d* zm(std.d* self, sbyte _Ch) => adf(self, 1u, _Ch);

    // ===== Constants =====
    /// <summary>
    /// npos of the two string types: the largest size, and "to the end" as a count.
    /// </summary>
    public static uint el = uint.MaxValue;
    public static uint fj = uint.MaxValue;

    /// <summary>
    /// The initial conversion state of a file buffer and of a file position.
    /// </summary>
    public static int kq = 0;
    public static int lq = 0;

    /// <summary>
    /// The offset of a failed position; aan and aao build their results from it through ags.
    /// </summary>
    public const int _BADOFF = -1;
    /// <summary>
    /// The zero file position that ags stores when built from an offset alone.
    /// </summary>
    public static long _Fpz = 0L;

    // ===== Element access: first + index × stride =====
    public static unsafe wall* hr_wall_vector_at(std.aq* self, uint _Pos) => (wall*)(*(int*)((nint)self + 4) + (int)_Pos * 24);

    /// <summary>
    /// No range test: with first at 1000, position 2 gives 1104 even when there are only 2 rooms.
    /// </summary>
    public static unsafe room* hr_room_vector_at(std.bs* self, uint _Pos) => (room*)(*(int*)((nint)self + 4) + (int)_Pos * 52);

    public static unsafe feature* hr_feature_vector_at(std.bt* self, uint _Pos) => (feature*)(*(int*)((nint)self + 4) + (int)_Pos * 56);

    public static unsafe element* hr_element_vector_at(std.bu* self, uint _Pos) => (element*)(*(int*)((nint)self + 4) + (int)_Pos * 40);

    public static unsafe conn* hr_conn_vector_at(std.bn* self, uint _Pos) => (conn*)(*(int*)((nint)self + 4) + (int)_Pos * 24);

    // ===== Erase: later items move down one place and the last is destroyed =====
    public static unsafe void hr_room_erase_node(room* self, int place)
    {
        // The walls' header is at offset 8 of the room, so its last address is at walls + 8.
        std.aq* walls = (std.aq*)((nint)self + 8);
        // Moves the walls after place down by one slot and returns the new end. Example: 5 walls,
        // place 1: the 72 bytes of walls 2 to 4 move to slots 1 to 3, and the end becomes slot 4.
        wall* end = ajy((wall*)((nint)hr_room_get_node(self, place) + 24), *(wall**)((nint)walls + 8), hr_room_get_node(self, place));
        // Runs the per-wall teardown over the single leftover slot before last is pulled back.
        qx(walls, end, *(wall**)((nint)walls + 8));
        *(int*)((nint)walls + 8) = (int)end;
    }

    /// <summary>
    /// Erases room id (a vector index) and moves the later rooms down.
    /// </summary>
    public static unsafe void hr_manager_erase_room(manager* self, uint id)
    {
        std.bs* rooms = (std.bs*)((nint)self + 4);
        // The rooms are assigned one by one through all rather than moved as bytes; a byte move
        // would leave two slots holding the same wall storage, and the teardown on the next line
        // would free it.
        room* end = alx((room*)((nint)hr_room_vector_at(rooms, id) + 52), *(room**)((nint)rooms + 8), hr_room_vector_at(rooms, id), new std._Nonscalar_ptr_iterator_tag());
        // Tears down the leftover last slot, freeing the wall storage it still owns, before last
        // moves back one room.
        aeo(rooms, end, *(room**)((nint)rooms + 8));
        *(int*)((nint)rooms + 8) = (int)end;
    }

    public static unsafe void hr_manager_erase_item(manager* self, uint id)
    {
        std.bt* features = (std.bt*)((nint)self + 20);
        feature* end = alz((feature*)((nint)hr_feature_vector_at(features, id) + 56), *(feature**)((nint)features + 8), hr_feature_vector_at(features, id), new std._Nonscalar_ptr_iterator_tag());
        aex(features, end, *(feature**)((nint)features + 8));
        *(int*)((nint)features + 8) = (int)end;
    }

    /// <summary>
    /// Elements own nothing, so they are moved as plain bytes instead of being assigned one by one.
    /// </summary>
    public static unsafe void hr_manager_erase_element(manager* self, uint id)
    {
        std.bu* elements = (std.bu*)((nint)self + 36);
        element* first = hr_element_vector_at(elements, id);
        // The moved length runs from the item after the erased one up to last. Example: 4 elements
        // at 1000, erasing index 1, moves 80 bytes from 1080 to 1040.
        memmove(first, (void*)((nint)first + 40), (uint)(*(int*)((nint)elements + 8) - (int)first - 40));
        *(int*)((nint)elements + 8) -= 40;
        // last is pulled back first, and the slot just past it is then torn down; for the example
        // above last goes from 1160 to 1120.
        afg(elements, *(element**)((nint)elements + 8), (element*)(*(int*)((nint)elements + 8) + 40));
    }

    // ===== Copy and construct =====
    /// <summary>
    /// Room assignment: the header, the walls (through alo) and the fields from 24 to 52.
    /// </summary>
    public static unsafe room* all(room* self, room* _Right)
    {
        *(long*)self = *(long*)_Right;
        // alo replaces self's walls with copies instead of taking _Right's storage, so both rooms
        // keep their own.
        alo((std.aq*)((nint)self + 8), (std.aq*)((nint)_Right + 8));
        memmove((void*)((nint)self + 24), (void*)((nint)_Right + 24), 28u);
        return self;
    }

    /// <summary>
    /// Assigns the walls [_First, _Last) to the slots from _Dest on and returns the end; the ranges
    /// may overlap.
    /// </summary>
    public static unsafe wall* ajy(wall* _First, wall* _Last, wall* _Dest)
        => (wall*)((nint)memmove(_Dest, _First, (uint)((nint)_Last - (nint)_First)) + ((nint)_Last - (nint)_First));

    /// <summary>
    /// Writes a copy of *_Val into each of _Count wall slots; walls copy as 24 plain bytes.
    /// </summary>
    public static unsafe void akj(wall* _First, uint _Count, wall* _Val, std.au* _Al)
    { for (; 0u < _Count; --_Count, _First = (wall*)((nint)_First + 24)) amw(_Al, _First, _Val); }

    /// <summary>
    /// Each of the _Count rooms is built through amx and anq, so each gets its own wall storage.
    /// </summary>
    public static unsafe void akl(room* _First, uint _Count, room* _Val, std.ci* _Al)
    { for (; 0u < _Count; --_Count, _First = (room*)((nint)_First + 52)) amx(_Al, _First, _Val); }

    public static unsafe void akn(feature* _First, uint _Count, feature* _Val, std.cj* _Al)
    { for (; 0u < _Count; --_Count, _First = (feature*)((nint)_First + 56)) amz(_Al, _First, _Val); }

    public static unsafe void akp(element* _First, uint _Count, element* _Val, std.ck* _Al)
    { for (; 0u < _Count; --_Count, _First = (element*)((nint)_First + 40)) anb(_Al, _First, _Val); }

    public static unsafe void akr(conn* _First, uint _Count, conn* _Val, std.cl* _Al)
    { for (; 0u < _Count; --_Count, _First = (conn*)((nint)_First + 24)) ane(_Al, _First, _Val); }

    /// <summary>
    /// Copy-constructs walls from iterator positions; each step copies 24 bytes through amw.
    /// </summary>
    public static unsafe wall* alu(std.aq.const_iterator _First, std.aq.const_iterator _Last, wall* _Dest, std.au* _Al)
    {
        for (; aob(&_First, &_Last); aoa(&_First), _Dest = (wall*)((nint)_Dest + 24)) amw(_Al, _Dest, aik(&_First));
        return _Dest;
    }

    public static unsafe conn* amc(std.bn.const_iterator _First, std.bn.const_iterator _Last, conn* _Dest, std.cl* _Al)
    {
        for (; aod(&_First, &_Last); aoc(&_First), _Dest = (conn*)((nint)_Dest + 24)) ane(_Al, _Dest, aix(&_First));
        return _Dest;
    }

    /// <summary>
    /// Each wall is copied as 24 bytes through amw; returns the address after the last copy.
    /// </summary>
    public static unsafe wall* amg(wall* _First, wall* _Last, wall* _Dest, std.au* _Al)
    {
        for (; (nint)_First != (nint)_Last; _First = (wall*)((nint)_First + 24), _Dest = (wall*)((nint)_Dest + 24)) amw(_Al, _Dest, _First);
        return _Dest;
    }

    /// <summary>
    /// Rooms are copy-constructed through amx, which makes deep copies; returns the end.
    /// </summary>
    public static unsafe room* amn(room* _First, room* _Last, room* _Dest, std.ci* _Al)
    {
        for (; (nint)_First != (nint)_Last; _First = (room*)((nint)_First + 52), _Dest = (room*)((nint)_Dest + 52)) amx(_Al, _Dest, _First);
        return _Dest;
    }

    public static unsafe feature* amp(feature* _First, feature* _Last, feature* _Dest, std.cj* _Al)
    {
        for (; (nint)_First != (nint)_Last; _First = (feature*)((nint)_First + 56), _Dest = (feature*)((nint)_Dest + 56)) amz(_Al, _Dest, _First);
        return _Dest;
    }

    public static unsafe element* amr(element* _First, element* _Last, element* _Dest, std.ck* _Al)
    {
        for (; (nint)_First != (nint)_Last; _First = (element*)((nint)_First + 40), _Dest = (element*)((nint)_Dest + 40)) anb(_Al, _Dest, _First);
        return _Dest;
    }

    public static unsafe conn* amt(conn* _First, conn* _Last, conn* _Dest, std.cl* _Al)
    {
        for (; (nint)_First != (nint)_Last; _First = (conn*)((nint)_First + 24), _Dest = (conn*)((nint)_Dest + 24)) ane(_Al, _Dest, _First);
        return _Dest;
    }

    /// <summary>
    /// Walls hold no addresses, so a 24-byte copy is a full copy.
    /// </summary>
    public static unsafe void anp(wall* _Ptr, wall* _Val) => memmove(_Ptr, _Val, 24u);

    /// <summary>
    /// A room's copy starts with an empty wall vector, so the assignment gives it its own walls.
    /// </summary>
    public static unsafe void anq(room* _Ptr, room* _Val)
    { memset((void*)((nint)_Ptr + 8), 0, 16u); all(_Ptr, _Val); }

    /// <summary>
    /// The same as anq for features: the wall header is cleared and then alm assigns walls and
    /// parent.
    /// </summary>
    public static unsafe void ans(feature* _Ptr, feature* _Val)
    { memset((void*)((nint)_Ptr + 8), 0, 16u); alm(_Ptr, _Val); }

    /// <summary>
    /// Elements are 40 plain bytes.
    /// </summary>
    public static unsafe void anu(element* _Ptr, element* _Val) => memmove(_Ptr, _Val, 40u);

    public static unsafe void anw(conn* _Ptr, conn* _Val) => memmove(_Ptr, _Val, 24u);

    /// <summary>
    /// Each of these overloads builds the tag and calls the tagged loop; the tag carries no data.
    /// </summary>
    public static unsafe void rh(wall* _First, wall* _Last, std.au* _Al) => rh(_First, _Last, _Al, rj(&_First, &_Last));

    public static unsafe void akk(room* _First, room* _Last, std.ci* _Al) => akk(_First, _Last, _Al, alw(&_First, &_Last));

    public static unsafe void akm(feature* _First, feature* _Last, std.cj* _Al) => akm(_First, _Last, _Al, aly(&_First, &_Last));

    public static unsafe void ako(element* _First, element* _Last, std.ck* _Al) => ako(_First, _Last, _Al, ama(&_First, &_Last));

    public static unsafe void akq(conn* _First, conn* _Last, std.cl* _Al) => akq(_First, _Last, _Al, amd(&_First, &_Last));

    // ===== Strings =====
    /// <summary>
    /// Sets the size and writes the terminating 0 after the text.
    /// </summary>
    public static unsafe void qp(std.d* self, uint _Newsize)
    { *(int*)((nint)self + 20) = (int)_Newsize; *(sbyte*)((nint)aqx(self) + (int)_Newsize) = 0; }

    /// <summary>
    /// The terminator is written at _Newsize, so the caller must already have room for _Newsize + 1
    /// bytes; qp for std.d asks the same.
    /// </summary>
    public static unsafe void qu(std.ak* self, uint _Newsize)
    { *(int*)((nint)self + 20) = (int)_Newsize; *(sbyte*)((nint)aqy(self) + (int)_Newsize) = 0; }

    /// <summary>
    /// Moves the text to a heap block that holds at least _Newsize characters, keeping the first
    /// _Oldlen of them.
    /// </summary>
    public static unsafe void ra(std.d* self, uint _Newsize, uint _Oldlen)
    {
        // Rounds up so the low four bits are set: a request for 20 gives 31.
        uint capacity = _Newsize | 15u;
        // At least half as much again as the old capacity: with 47 held and 50 requested, 50 | 15
        // = 63 loses to 70.
        if (capacity < (uint)*(int*)((nint)self + 24) * 3u / 2u) capacity = (uint)*(int*)((nint)self + 24) * 3u / 2u;
        // The extra byte holds the terminating 0.
        sbyte* text = rd((std.ai*)self, capacity + 1u);
        // The old text is copied before anything else changes, while aqx still points at the old
        // storage.
        po(text, aqx(self), _Oldlen);
        // Only heap text (capacity 16 or more) is freed; the inline buffer is part of the object
        // itself.
        if (16u <= (uint)*(int*)((nint)self + 24)) qr((std.ai*)self, aqx(self), (uint)*(int*)((nint)self + 24) + 1u);
        *(int*)((nint)self + 4) = (int)text;
        *(int*)((nint)self + 24) = (int)capacity;
        // The size is set to _Oldlen; callers write the new characters afterwards and set the
        // final size.
        qp(self, _Oldlen);
    }

    /// <summary>
    /// The same growth for std.ak; the old heap block goes back through qw and free.
    /// </summary>
    public static unsafe void rc(std.ak* self, uint _Newsize, uint _Oldlen)
    {
        uint capacity = _Newsize | 15u;
        if (capacity < (uint)*(int*)((nint)self + 24) * 3u / 2u) capacity = (uint)*(int*)((nint)self + 24) * 3u / 2u;
        sbyte* text = rd((std.ai*)self, capacity + 1u);
        po(text, aqy(self), _Oldlen);
        if (16u <= (uint)*(int*)((nint)self + 24)) qw((std.aj*)self, aqy(self), (uint)*(int*)((nint)self + 24) + 1u);
        *(int*)((nint)self + 4) = (int)text;
        *(int*)((nint)self + 24) = (int)capacity;
        qu(self, _Oldlen);
    }

    /// <summary>
    /// Constructs the string as the substring of _Right from _Roff, at most _Count characters.
    /// </summary>
    public static unsafe std.d* py(std.d* self, std.d* _Right, uint _Roff, uint _Count)
    { qf(self, false, 0u); return qe(self, _Right, _Roff, _Count); }

    /// <summary>
    /// Sets up an empty inline text through qk with _Built false.
    /// </summary>
    public static unsafe std.ak* qa(std.ak* self)
    { qk(self, false, 0u); return self; }

    /// <summary>
    /// Starts empty, then assigns all of _Right from offset 0.
    /// </summary>
    public static unsafe std.ak* qa(std.ak* self, std.ak* _Right)
    { qk(self, false, 0u); return qj(self, _Right, 0u, fj); }

    /// <summary>
    /// Assigns _Count characters from _Ptr, which may lie inside this string's own text.
    /// </summary>
    public static unsafe std.d* qe(std.d* self, sbyte* _Ptr, uint _Count)
    {
        // Text that lies inside this string is turned into an offset and handled by the substring
        // form, because qq may move the text to a new block and free the old one before the copy.
        if (aje(self, _Ptr)) return qe(self, self, (uint)((nint)_Ptr - (nint)aqx(self)), _Count);
        // qq grows the buffer if needed and returns false for a count of 0, which leaves the text
        // empty.
        if (qq(self, _Count, false))
        {
            po(aqx(self), _Ptr, _Count);
            qp(self, _Count);
        }
        return self;
    }

    /// <summary>
    /// Appends _Count characters from _Ptr, which may lie inside this string's own text.
    /// </summary>
    public static unsafe std.d* adf(std.d* self, sbyte* _Ptr, uint _Count)
    {
        // Rerouted for the same reason as in qe: growing may free the block that _Ptr points into.
        if (aje(self, _Ptr)) return adf(self, self, (uint)((nint)_Ptr - (nint)aqx(self)), _Count);
        if ((uint)((int)el - *(int*)((nint)self + 20)) <= _Count) aqe((std._String_base*)self);
        if (0u < _Count)
        {
            uint newSize = (uint)*(int*)((nint)self + 20) + _Count;
            if (qq(self, newSize, false))
            {
                po((sbyte*)((nint)aqx(self) + *(int*)((nint)self + 20)), _Ptr, _Count);
                qp(self, newSize);
            }
        }
        return self;
    }

    // ===== Vector too long =====
    public static unsafe void ahn(std.aq* self) => throw new OutOfMemoryException("vector<wall> too long");

    /// <summary>
    /// Each thrower runs when a capacity above its limit is requested; the setup functions zero the
    /// header before calling it, so the vector is left empty.
    /// </summary>
    public static unsafe void ahr(std.bs* self) => throw new OutOfMemoryException("vector<room> too long");

    public static unsafe void ahw(std.bt* self) => throw new OutOfMemoryException("vector<feature> too long");

    public static unsafe void aib(std.bu* self) => throw new OutOfMemoryException("vector<element> too long");

    public static unsafe void aig(std.bn* self) => throw new OutOfMemoryException("vector<conn> too long");

    // ===== Stream and locale internals =====
    // The model reads and writes through C FILEs, so the iostream members below are never reached;
    // each has the plain form its callers imply.
    public static unsafe void aac(std.z._Sentry_base* self) { }

    public static unsafe void ach(std.cf* self) { }

    public static unsafe void acj(std.cm* self) { }

    public static unsafe void zt(std.t* self) { }

    public static unsafe void zy(std.z* self) { }

    /// <summary>
    /// The ios_base teardown is the runtime's aqg.
    /// </summary>
    public static unsafe void zv(std.ao* self) => aqg((std.ios_base*)self);

    /// <summary>
    /// Returns the byte unchanged; ajf uses it for the fill character 32.
    /// </summary>
    public static unsafe sbyte adl(std.ao* self, int _Byte) => (sbyte)_Byte;

    /// <summary>
    /// Sets the get area: first, next, and the count left from next to last.
    /// </summary>
    public static unsafe void adx(std.ap* self, int _First, int _Next, int _Last)
    { **(int**)((nint)self + 16) = _First; **(int**)((nint)self + 32) = _Next; **(int**)((nint)self + 48) = _Last - _Next; }

    /// <summary>
    /// Sets the put area: first, next (the same), and the count from first to last.
    /// </summary>
    public static unsafe void ajg(std.ap* self, int _First, int _Last)
    { **(int**)((nint)self + 20) = _First; **(int**)((nint)self + 36) = _First; **(int**)((nint)self + 52) = _Last - _First; }

    /// <summary>
    /// Asks the runtime's aqu for the facet with id 0 of the locale.
    /// </summary>
    public static unsafe std.cu* akf(std.locale* _Loc) => (std.cu*)aqu(_Loc, 0u);

    /// <summary>
    /// A conversion that never changes bytes is not kept, as aja's 0 at offset 60.
    /// </summary>
    public static unsafe void agr(std.cn* self, std.cu* _Newcvt)
        => *(int*)((nint)self + 60) = sn((std.codecvt_base*)_Newcvt) ? 0 : (int)_Newcvt;

    /// <summary>
    /// Counts one more holder of a locale implementation, whose count sits after its table pointer.
    /// </summary>
    public static unsafe void pu(int _Ptr) { if (_Ptr != 0) ++*(int*)((nint)_Ptr + 4); }

    /// <summary>
    /// Counts one holder less and returns the implementation once nothing holds it.
    /// </summary>
    public static unsafe std.locale.facet* sf(int _Ptr)
        => --*(int*)((nint)_Ptr + 4) == 0 ? (std.locale.facet*)_Ptr : null;

    /// <summary>
    /// A null facet is skipped.
    /// </summary>
    public static unsafe void ajs(std.locale.facet* _Ptr) { if (_Ptr != null) delete(_Ptr); }

    // ===== Vector growth: one more item at the end =====
    // When the storage is full, the items are copied to storage half as large again and the old
    // storage is torn down; then the new item is constructed after the last.
    public static unsafe wall* push_wall(std.aq* self, wall* _Val)
    {
        // Full when the count equals the capacity, which includes a vector with no storage at all.
        if (hr_wall_vector_size(self) == aed(self))
        {
            // Grows by half plus one: capacity 4 becomes 7, and 0 becomes 1.
            uint capacity = aed(self) + aed(self) / 2u + 1u;
            wall* storage = aho((std.au*)self, capacity);
            // The walls are copied into the new block before qn frees the old one, because qn also
            // zeroes first and last.
            wall* last = akg(self, *(wall**)((nint)self + 4), *(wall**)((nint)self + 8), storage);
            // After this the header is zero; the next line points it at the new block.
            qn(self);
            *(int*)((nint)self + 4) = (int)storage; *(int*)((nint)self + 8) = (int)last; *(int*)((nint)self + 12) = (int)storage + (int)capacity * 24;
        }
        *(int*)((nint)self + 8) = (int)aeh(self, *(wall**)((nint)self + 8), 1u, _Val);
        // The address of the stored copy, valid until the next growth moves the storage.
        return (wall*)(*(int*)((nint)self + 8) - 24);
    }

    /// <summary>
    /// Growth works as in push_wall, but rooms copy deeply, so the old rooms are torn down only
    /// after the new ones have their own walls.
    /// </summary>
    public static unsafe room* push_room(std.bs* self, room* _Val)
    {
        if (hr_room_vector_size(self) == aek(self))
        {
            uint capacity = aek(self) + aek(self) / 2u + 1u;
            room* storage = aht((std.ci*)self, capacity);
            // akt builds each room in the new block with its own copy of the walls.
            room* last = akt(self, *(room**)((nint)self + 4), *(room**)((nint)self + 8), storage);
            // aep then frees the old rooms' wall storage and the old block; the copies hold none
            // of it.
            aep(self);
            *(int*)((nint)self + 4) = (int)storage; *(int*)((nint)self + 8) = (int)last; *(int*)((nint)self + 12) = (int)storage + (int)capacity * 52;
        }
        *(int*)((nint)self + 8) = (int)aeq(self, *(room**)((nint)self + 8), 1u, _Val);
        return (room*)(*(int*)((nint)self + 8) - 52);
    }

    /// <summary>
    /// The same growth for features, with 56-byte items copied through akx.
    /// </summary>
    public static unsafe feature* push_feature(std.bt* self, feature* _Val)
    {
        if (hr_feature_vector_size(self) == aet(self))
        {
            uint capacity = aet(self) + aet(self) / 2u + 1u;
            feature* storage = ahy((std.cj*)self, capacity);
            feature* last = akx(self, *(feature**)((nint)self + 4), *(feature**)((nint)self + 8), storage);
            aey(self);
            *(int*)((nint)self + 4) = (int)storage; *(int*)((nint)self + 8) = (int)last; *(int*)((nint)self + 12) = (int)storage + (int)capacity * 56;
        }
        *(int*)((nint)self + 8) = (int)aez(self, *(feature**)((nint)self + 8), 1u, _Val);
        return (feature*)(*(int*)((nint)self + 8) - 56);
    }

    /// <summary>
    /// The same growth for elements, copied as 40-byte blocks.
    /// </summary>
    public static unsafe element* push_element(std.bu* self, element* _Val)
    {
        if (hr_element_vector_size(self) == afc(self))
        {
            uint capacity = afc(self) + afc(self) / 2u + 1u;
            element* storage = aid((std.ck*)self, capacity);
            element* last = alb(self, *(element**)((nint)self + 4), *(element**)((nint)self + 8), storage);
            // Tears down the old elements, which does nothing per item, and frees the old block.
            afh(self);
            *(int*)((nint)self + 4) = (int)storage; *(int*)((nint)self + 8) = (int)last; *(int*)((nint)self + 12) = (int)storage + (int)capacity * 40;
        }
        *(int*)((nint)self + 8) = (int)afi(self, *(element**)((nint)self + 8), 1u, _Val);
        return (element*)(*(int*)((nint)self + 8) - 40);
    }

    /// <summary>
    /// The same growth for connections, copied as 24-byte blocks.
    /// </summary>
    public static unsafe conn* push_conn(std.bn* self, conn* _Val)
    {
        if (hr_conn_vector_size(self) == afl(self))
        {
            uint capacity = afl(self) + afl(self) / 2u + 1u;
            conn* storage = aii((std.cl*)self, capacity);
            conn* last = alf(self, *(conn**)((nint)self + 4), *(conn**)((nint)self + 8), storage);
            afq(self);
            *(int*)((nint)self + 4) = (int)storage; *(int*)((nint)self + 8) = (int)last; *(int*)((nint)self + 12) = (int)storage + (int)capacity * 24;
        }
        *(int*)((nint)self + 8) = (int)afr(self, *(conn**)((nint)self + 8), 1u, _Val);
        return (conn*)(*(int*)((nint)self + 8) - 24);
    }

    // ===== Track editing =====
    /// <summary>
    /// A new, empty track: no rooms, features, elements or connections, the ten start positions
    /// for players 0 to 9 at the origin, and an empty description and background.
    /// </summary>
    public static unsafe manager* hr_create_manager()
    {
        // 504 bytes: file 0, rooms 4, features 20, elements 36, start positions 52 to 411,
        // connections 412, description 448 and background 476, each text 28 bytes.
        manager* self = (manager*)@new(504u);
        *(int*)self = 0;
        // A capacity of 0 makes each setup return false with all three addresses zeroed and no
        // storage bought.
        aen((std.bs*)((nint)self + 4), 0u);
        aew((std.bt*)((nint)self + 20), 0u);
        aff((std.bu*)((nint)self + 36), 0u);
        afo((std.bn*)((nint)self + 412), 0u);
        // Each start position gets type 202, the origin, room 0 and player p; its id at 28 is not
        // set.
        for (int p = 0; p < 10; p++)
            hr_initpos_init(hr_manager_get_initpos(self, p), 0f, 0f, 0f, 0f, 0, p);
        // qf with _Built false sets up an empty inline text: capacity 15, size 0.
        qf((std.d*)((nint)self + 448), false, 0u);
        qf((std.d*)((nint)self + 476), false, 0u);
        return self;
    }

    /// <summary>
    /// Rooms and features share one run of ids; the next free one is one past the largest.
    /// </summary>
    public static unsafe uint hr_manager_next_id(manager* self)
    {
        // Example: room ids 0 and 4 and feature id 2 give 5; with no rooms or features the answer
        // is 0.
        uint id = 0u;
        for (uint r = 0u; r < hr_manager_get_room_count(self); r++)
            if (hr_room_get_id(hr_manager_get_room(self, r)) >= id) id = hr_room_get_id(hr_manager_get_room(self, r)) + 1u;
        for (uint f = 0u; f < hr_manager_get_item_count(self); f++)
            if (hr_room_get_id((room*)hr_manager_get_item(self, f)) >= id) id = hr_room_get_id((room*)hr_manager_get_item(self, f)) + 1u;
        return id;
    }

    /// <summary>
    /// Adds a room with no nodes, the next free id, a floor at 0 and a ceiling at 3.
    /// </summary>
    public static unsafe room* hr_manager_add_room(manager* self)
    {
        // A stack room in which only the header, the wall header and the fields from 24 on are
        // set; push_room stores a copy of it.
        room r;
        // Writes type 204 and clears the selected byte.
        hcu_selectable_set_type((selectable*)&r, 204);
        // Zeroes the wall header, so the room starts with no storage and alo inside the copy sees
        // an empty source.
        memset((void*)((nint)(&r) + 8), 0, 16u);
        // In hr_room_set's order the ceiling comes first: ceiling 3, floor 0, and the dlls and
        // textures 0.
        hr_room_set(&r, 3f, 0, 0, 0f, 0, 0, (int)hr_manager_next_id(self));
        // Returns the stored room, which stays valid until the next growth of the room vector.
        return push_room((std.bs*)((nint)self + 4), &r);
    }

    /// <summary>
    /// Adds a feature of the room with id parent, made as a room is.
    /// </summary>
    public static unsafe feature* hr_manager_add_item(manager* self, int parent)
    {
        // Built like the room in hr_manager_add_room, with type 205 and a parent at 52.
        feature f;
        hcu_selectable_set_type((selectable*)&f, 205);
        memset((void*)((nint)(&f) + 8), 0, 16u);
        hr_room_set((room*)&f, 3f, 0, 0, 0f, 0, 0, (int)hr_manager_next_id(self));
        // parent is stored as given; hr_read_manager passes 0 and sets the real value from the
        // Parent line.
        hr_feature_set_parent(&f, parent);
        return push_feature((std.bt*)((nint)self + 20), &f);
    }

    /// <summary>
    /// The node gets type 203 and dll and texture 0, and a copy is placed at the end of the room's
    /// wall list.
    /// </summary>
    public static unsafe wall* hr_room_add_node(room* self, float x, float y)
    {
        wall w;
        // w lives on the stack and push_wall copies its 24 bytes.
        hr_room_init_node(&w, x, y, 0, 0);
        return push_wall((std.aq*)((nint)self + 8), &w);
    }

    /// <summary>
    /// The element gets z, angle, dll and sprite set 0 in roomid; its id at 28 is not set.
    /// </summary>
    public static unsafe element* hr_manager_add_element(manager* self, float x, float y, int roomid)
    {
        element e;
        // hr_element_init places the point, then retags it 201 and stores dll and sprite set.
        hr_element_init(&e, x, y, 0f, 0f, roomid, 0, 0);
        return hr_manager_copy_element(self, &e);
    }

    /// <summary>
    /// Stores a 40-byte copy of *e, so e can be a stack value.
    /// </summary>
    public static unsafe element* hr_manager_copy_element(manager* self, element* e)
        => push_element((std.bu*)((nint)self + 36), e);

    /// <summary>
    /// Keeps the present z and angle while moving to (x, y) in roomid.
    /// </summary>
    public static unsafe void hr_point_place(point* self, float x, float y, int roomid)
        => hr_point_set(self, x, y, hr_point_get_z(self), hr_point_get_angle(self), roomid);

    /// <summary>
    /// The id of the room whose walls enclose (x, y), or -1 when none does: a line from the point
    /// to the right crosses the walls of the room that holds it an odd number of times.
    /// </summary>
    public static unsafe int hr_manager_find_room(manager* self, float x, float y)
    {
        // Rooms are tried in vector order and the first one that encloses the point wins; features
        // are not tested.
        for (uint r = 0u; r < hr_manager_get_room_count(self); r++)
        {
            room* rm = hr_manager_get_room(self, r);
            bool inside = false;
            // A room with no nodes skips the loop and never counts as inside.
            int count = hr_room_get_node_count(rm);
            // j trails i, starting at the last node, so each pair (j, i) is one wall edge,
            // including the one that closes the outline.
            for (int i = 0, j = count - 1; i < count; j = i++)
            {
                wall* a = hr_room_get_node(rm, i), b = hr_room_get_node(rm, j);
                // The edge must straddle the line y, which also keeps the divisor from being 0.
                // Example: square (0,0), (4,0), (4,4), (0,4) and point (1, 2): the left edge
                // crosses at x 0, which is not right of 1; the right edge crosses at x 4, which
                // is, so the point is inside.
                if ((hr_room_get_node_y(a) > y) != (hr_room_get_node_y(b) > y) &&
                    x < (hr_room_get_node_x(b) - hr_room_get_node_x(a)) * (y - hr_room_get_node_y(a)) / (hr_room_get_node_y(b) - hr_room_get_node_y(a)) + hr_room_get_node_x(a))
                    inside = !inside;
            }
            // Returns the room's id at offset 48, not its index.
            if (inside) return (int)hr_room_get_id(rm);
        }
        return -1;
    }

    /// <summary>
    /// Puts in sv every node of every room and feature, every element and every start position.
    /// </summary>
    public static unsafe void hcu_manager_every(manager* self, selectableVector* sv)
    {
        // Rooms and features share one index: indices below the room count are rooms, and the rest
        // are features shifted by that count.
        for (uint r = 0u; r < hr_manager_get_room_count(self) + hr_manager_get_item_count(self); r++)
        {
            room* rm = r < hr_manager_get_room_count(self) ? hr_manager_get_room(self, r) : (room*)hr_manager_get_item(self, r - hr_manager_get_room_count(self));
            for (int w = 0; w < hr_room_get_node_count(rm); w++)
                hcu_selectable_vector_add(sv, (selectable*)hr_room_get_node(rm, w));
        }
        for (uint e = 0u; e < hr_manager_get_element_count(self); e++)
            hcu_selectable_vector_add(sv, (selectable*)hr_manager_get_element(self, e));
        // All ten start positions are always included.
        for (int p = 0; p < 10; p++)
            hcu_selectable_vector_add(sv, (selectable*)hr_manager_get_initpos(self, p));
    }

    /// <summary>
    /// Clears sv and puts in it every selected object; with all set, every object is selected
    /// first.
    /// </summary>
    public static unsafe void hcu_manager_collect(manager* self, selectableVector* sv, [MarshalAs(UnmanagedType.U1)] bool all)
    {
        // every is a stack vector; the init zeroes it, so it starts empty.
        selectableVector every;
        hcu_selectable_vector_init(&every);
        hcu_manager_every(self, &every);
        // Clearing frees sv's storage before it is refilled.
        hcu_selectable_vector_clear(sv);
        for (int i = 0; i < hcu_selectable_vector_size(&every); i++)
        {
            // With all set, the selected byte is written on the model objects themselves, so they
            // stay selected after the call.
            if (all) hcu_selectable_select(hcu_selectable_vector_at(&every, i), true);
            // Only addresses are stored; sv points into the model's vectors and is invalidated
            // when those grow.
            if (hcu_selectable_select(hcu_selectable_vector_at(&every, i))) hcu_selectable_vector_add(sv, hcu_selectable_vector_at(&every, i));
        }
        // Frees every's storage; the objects it listed are untouched.
        hcu_selectable_vector_clear(&every);
    }

    /// <summary>
    /// The object nearest (x, y) within reach, or null when nothing is that close; with nodesOnly
    /// set, only nodes count.
    /// </summary>
    public static unsafe selectable* hcu_manager_find(manager* self, float x, float y, float reach, [MarshalAs(UnmanagedType.U1)] bool nodesOnly)
    {
        // Collects every candidate through hcu_manager_every and frees that vector before
        // returning.
        selectableVector every;
        selectable* nearest = null;
        hcu_selectable_vector_init(&every);
        hcu_manager_every(self, &every);
        for (int i = 0; i < hcu_selectable_vector_size(&every); i++)
        {
            selectable* s = hcu_selectable_vector_at(&every, i);
            // The straight-line distance between (x, y) and the object's position.
            float d = (float)Math.Sqrt(Math.Pow(hcu_selectable_x(s) - x, 2) + Math.Pow(hcu_selectable_y(s) - y, 2));
            // reach shrinks to the best distance so far, and the test is strict, so on a tie the
            // earlier object wins, in every's order of nodes, elements and start positions.
            // Example: reach 5, distances 3 then 3 keep the first.
            if (d < reach && (!nodesOnly || hcu_selectable_get_type(s) == 203)) { reach = d; nearest = s; }
        }
        hcu_selectable_vector_clear(&every);
        return nearest;
    }

    /// <summary>
    /// Position of a node (type 203) or of a point.
    /// </summary>
    public static unsafe float hcu_selectable_x(selectable* self)
        => hcu_selectable_get_type(self) == 203 ? hr_room_get_node_x((wall*)self) : hr_point_get_x((point*)self);

    /// <summary>
    /// Same choice as hcu_selectable_x, reading y at offset 12 in both layouts.
    /// </summary>
    public static unsafe float hcu_selectable_y(selectable* self)
        => hcu_selectable_get_type(self) == 203 ? hr_room_get_node_y((wall*)self) : hr_point_get_y((point*)self);

    /// <summary>
    /// Type 203 moves through the node accessors; any other type moves through the point offsets 8
    /// and 12.
    /// </summary>
    public static unsafe void hcu_selectable_move(selectable* self, float dx, float dy)
    {
        if (hcu_selectable_get_type(self) == 203) { hr_room_set_node_x((wall*)self, hr_room_get_node_x((wall*)self) + dx); hr_room_set_node_y((wall*)self, hr_room_get_node_y((wall*)self) + dy); }
        else { hr_point_set_x((point*)self, hr_point_get_x((point*)self) + dx); hr_point_set_y((point*)self, hr_point_get_y((point*)self) + dy); }
    }

    // ===== Track text =====
    /// <summary>
    /// The track text: a header, each room and feature with its walls, the connection list (but
    /// the placeholder connection 0), the ten start positions and the elements. Numbers follow the
    /// current culture, as the parse helpers read them.
    /// </summary>
    public static unsafe string hr_write_manager(manager* self)
    {
        // Each line ends with Environment.NewLine from AppendLine.
        System.Text.StringBuilder text = new System.Text.StringBuilder();
        // Both texts are read up to their terminating 0.
        text.AppendLine("[Header]").AppendLine("Description=" + new string(hr_manager_get_description(self))).AppendLine("Background=" + new string(hr_manager_get_background(self)));
        for (uint r = 0u; r < hr_manager_get_room_count(self) + hr_manager_get_item_count(self); r++)
        {
            // Rooms come first and then features, in the same shared index as hcu_manager_every.
            bool isRoom = r < hr_manager_get_room_count(self);
            room* rm = isRoom ? hr_manager_get_room(self, r) : (room*)hr_manager_get_item(self, r - hr_manager_get_room_count(self));
            text.AppendLine(isRoom ? "[Room]" : "[Feature]").AppendLine("Id=" + hr_room_get_id(rm));
            // Only features carry a Parent line, which hr_read_manager reads through
            // hr_read_parent.
            if (!isRoom) text.AppendLine("Parent=" + hr_feature_get_parent((feature*)rm));
            // Each line holds height, dll and texture in that order, matching values[0] to
            // values[2] in hr_read_manager.
            text.AppendLine("Floor=" + hr_room_get_floor(rm) + ", " + hr_room_get_floor_dll(rm) + ", " + hr_room_get_floor_texture(rm)).AppendLine("Ceiling=" + hr_room_get_ceiling(rm) + ", " + hr_room_get_ceiling_dll(rm) + ", " + hr_room_get_ceiling_texture(rm));
            // Each wall line holds x, y, dll and texture, matching the four values hr_read_manager
            // reads.
            for (int w = 0; w < hr_room_get_node_count(rm); w++)
                text.AppendLine("Wall=" + hr_room_get_node_x(hr_room_get_node(rm, w)) + ", " + hr_room_get_node_y(hr_room_get_node(rm, w)) + ", " + hr_room_get_node_dll(hr_room_get_node(rm, w)) + ", " + hr_room_get_node_texture(hr_room_get_node(rm, w)));
        }
        text.AppendLine("[Connection_List]");
        // Starts at 1, so the placeholder in slot 0 is not written; hr_read_manager pushes a new
        // one when it meets [Connection_List].
        for (uint c = 1u; c < hr_conn_vector_size((std.bn*)((nint)self + 412)); c++)
        {
            conn* cn = hr_conn_vector_at((std.bn*)((nint)self + 412), c);
            // Four values separated by ", " with no key: hr_read_manager takes any line with
            // exactly four such values as a connection.
            text.AppendLine(hr_conn_get_room_a(cn) + ", " + hr_conn_get_wall_a(cn) + ", " + hr_conn_get_room_b(cn) + ", " + hr_conn_get_wall_b(cn));
        }
        // The first ten indices are the start positions and the rest are elements shifted by 10.
        for (uint i = 0u; i < 10u + hr_manager_get_element_count(self); i++)
        {
            point* pt = i < 10u ? (point*)hr_manager_get_initpos(self, (int)i) : (point*)hr_manager_get_element(self, i - 10u);
            text.AppendLine(i < 10u ? "[Initial_Position]" : "[Free_Element]").AppendLine("Section=" + hr_point_get_room_id(pt));
            // "Orientation = " has spaces around the =, which hr_read_orientation allows for by
            // removing 13 characters and letting the parse skip the space.
            text.AppendLine("Position=" + hr_point_get_x(pt) + ", " + hr_point_get_y(pt) + ", " + hr_point_get_z(pt)).AppendLine("Orientation = " + hr_point_get_angle(pt));
            // Team ends a start position and Element_Type ends an element; hr_read_manager stores
            // each object when it reaches that line.
            text.AppendLine(i < 10u ? "Team = " + hr_initpos_get_player((initpos*)pt) : "Element_Type=" + hr_element_get_dll((element*)pt) + ", " + hr_element_get_sprite_set((element*)pt));
        }
        return text.ToString();
    }

    /// <summary>
    /// Reads a track text into a new manager; null when the lines are not a track text.
    /// </summary>
    public static unsafe manager* hr_read_manager(string[] lines)
    {
        // The first line must read [Header] after trimming, or null comes back before anything is
        // built.
        if (lines.Length == 0 || lines[0].Trim() != "[Header]") return null;
        // The manager is built before parsing begins; rooms, features and connections are added as
        // their lines arrive.
        manager* self = hr_create_manager();
        room* rm = null;
        element e;
        initpos ip;
        conn c;
        // pt tells which of ip and e the Section, Position and Orientation lines fill. A start
        // position is copied into its player's slot only on its Team line, and an element is added
        // only on its Element_Type line, so those lines must come last in each block, as
        // hr_write_manager writes them.
        point* pt = (point*)&ip;
        try
        {
            foreach (string raw in lines)
            {
                string line = raw.TrimEnd('\r');
                // The key is the text before the first '=', trimmed: "Floor=0, 1, 2" gives key
                // "Floor" and values "0", "1" and "2".
                string key = line.Split('=')[0].Trim();
                // With no '=', IndexOf returns -1 and the whole line is split: "3, 0, 7, 2" has
                // key "3, 0, 7, 2" and four values.
                string[] values = line.Substring(line.IndexOf('=') + 1).Split(new string[] { ", " }, StringSplitOptions.None);
                // Section headers are matched as whole lines; [Feature] gets parent 0 until its
                // Parent line, [Connection_List] pushes connection 0, and [Initial_Position] and
                // [Free_Element] reset ip or e and point pt at it.
                if (line == "[Room]") rm = hr_manager_add_room(self);
                else if (line == "[Feature]") rm = (room*)hr_manager_add_item(self, 0);
                else if (line == "[Connection_List]") { hr_conn_init(&c, 0u, 0, 0u, 0); push_conn((std.bn*)((nint)self + 412), &c); }
                else if (line == "[Initial_Position]") { hr_initpos_init(&ip); pt = (point*)&ip; }
                else if (line == "[Free_Element]") { hr_element_init(&e); pt = (point*)&e; }
                else if (key == "Description" || key == "Background")
                {
                    // The setters copy from a 0-terminated ANSI text, so the block can be freed
                    // right after.
                    IntPtr ansi = Marshal.StringToHGlobalAnsi(values[0]);
                    if (key == "Description") hr_manager_set_description(self, (sbyte*)ansi); else hr_manager_set_background(self, (sbyte*)ansi);
                    Marshal.FreeHGlobal(ansi);
                }
                else if (key == "Id") hr_room_set_id(rm, uint.Parse(values[0]));
                else if (key == "Parent") hr_read_parent((feature*)rm, line);
                else if (key == "Floor") { hr_room_set_floor(rm, float.Parse(values[0])); hr_room_set_floor_dll(rm, int.Parse(values[1])); hr_room_set_floor_texture(rm, int.Parse(values[2])); }
                else if (key == "Ceiling") { hr_room_set_ceiling(rm, float.Parse(values[0])); hr_room_set_ceiling_dll(rm, int.Parse(values[1])); hr_room_set_ceiling_texture(rm, int.Parse(values[2])); }
                else if (key == "Wall")
                {
                    // Walls are added in file order to the room or feature last opened, and their
                    // order defines the outline.
                    wall* w = hr_room_add_node(rm, float.Parse(values[0]), float.Parse(values[1]));
                    hr_room_set_node_dll(w, int.Parse(values[2])); hr_room_set_node_texture(w, int.Parse(values[3]));
                }
                else if (key == "Section" && pt == (point*)&ip) hr_read_section(&ip, line);
                else if (key == "Section") hr_read_section(&e, line);
                else if (key == "Position") { hr_point_set_x(pt, float.Parse(values[0])); hr_point_set_y(pt, float.Parse(values[1])); hr_point_set_z(pt, float.Parse(values[2])); }
                else if (key == "Orientation" && pt == (point*)&ip) hr_read_orientation(&ip, line);
                else if (key == "Orientation") hr_read_orientation(&e, line);
                else if (key == "Team") { hr_read_team(&ip, line); memmove(hr_manager_get_initpos(self, hr_initpos_get_player(&ip)), &ip, 36u); }
                else if (key == "Element_Type") { hr_element_set_dll(&e, int.Parse(values[0])); hr_element_set_sprite_set(&e, int.Parse(values[1])); hr_manager_copy_element(self, &e); }
                else if (values.Length == 4)
                {
                    // Any other line with exactly four ", "-separated values becomes a connection:
                    // room a, wall a, room b, wall b.
                    hr_conn_init(&c, uint.Parse(values[0]), int.Parse(values[1]), uint.Parse(values[2]), int.Parse(values[3]));
                    push_conn((std.bn*)((nint)self + 412), &c);
                }
            }
        }
        catch (Exception)
        {
            // Any parse or format failure gives null.
            return null;
        }
        return self;
    }

    /// <summary>
    /// Writes the track text to the file name through the manager's writer.
    /// </summary>
    public static unsafe void hr_save_manager(manager* self, sbyte* name)
    {
        // The text is encoded with Encoding.Default before writing.
        byte[] text = System.Text.Encoding.Default.GetBytes(hr_write_manager(self));
        // A 0-terminated "wb": binary mode, so the line ends go out exactly as AppendLine made
        // them.
        byte[] mode = { (byte)'w', (byte)'b', 0 };
        // The FILE address goes into offset 0, the same slot hcu_writer_close reads.
        fixed (byte* m = mode) *(int*)self = (int)fopen(name, (sbyte*)m);
        // fopen returns null when the file cannot be opened, and that is turned into an
        // IOException.
        if (*(int*)self == 0) throw new System.IO.IOException("Cannot write " + new string(name));
        fixed (byte* t = text) fwrite(t, 1u, (uint)text.Length, *(_iobuf**)self);
        // Closing flushes the bytes to the file.
        hcu_writer_close((hcuWriter*)self);
    }

    /// <summary>
    /// Frees the connection list and zeroes its header, including connection 0; hr_organize_manager
    /// appends to whatever list exists, so this comes first when rebuilding.
    /// </summary>
    public static unsafe void hr_unlink_manager(manager* self) => afq((std.bn*)((nint)self + 412));

    /// <summary>
    /// Rebuilds the connection list: the placeholder connection 0, then one connection for each
    /// wall that two rooms share, where wall i of one runs between the same two nodes as wall j of
    /// the other, reversed.
    /// </summary>
    public static unsafe void hr_organize_manager(manager* self)
    {
        // Connection 0 is pushed first, so the found connections start at index 1, where
        // hr_manager_find_conn and hr_write_manager begin.
        conn c;
        hr_conn_init(&c, 0u, 0, 0u, 0);
        push_conn((std.bn*)((nint)self + 412), &c);
        // Each pair of rooms is visited once, with a before b; features are not included.
        for (uint a = 0u; a < hr_manager_get_room_count(self); a++)
            for (uint b = a + 1u; b < hr_manager_get_room_count(self); b++)
            {
                room* ra = hr_manager_get_room(self, a), rb = hr_manager_get_room(self, b);
                int na = hr_room_get_node_count(ra), nb = hr_room_get_node_count(rb);
                // Wall i of ra runs from node i to node i + 1, wrapping; it matches wall j of rb
                // when its ends are rb's nodes j + 1 and j. Example: ra (0,0), (4,0), (4,4), (0,4)
                // and rb (4,4), (4,0), (8,0), (8,4) match with i = 1 and j = 0.
                for (int i = 0; i < na; i++)
                    for (int j = 0; j < nb; j++)
                        if (same_node(hr_room_get_node(ra, i), hr_room_get_node(rb, (j + 1) % nb)) && same_node(hr_room_get_node(ra, (i + 1) % na), hr_room_get_node(rb, j)))
                        {
                            // The connection stores room ids, not vector indices, alongside the
                            // two wall indices.
                            hr_conn_init(&c, hr_room_get_id(ra), i, hr_room_get_id(rb), j);
                            push_conn((std.bn*)((nint)self + 412), &c);
                        }
            }
    }

    /// <summary>
    /// Exact float equality: shared nodes must hold identical coordinates.
    /// </summary>
    private static unsafe bool same_node(wall* a, wall* b)
        => hr_room_get_node_x(a) == hr_room_get_node_x(b) && hr_room_get_node_y(a) == hr_room_get_node_y(b);

    /// <summary>
    /// A program of the game's, by its bare file name: on Windows in this program's folder, else
    /// found on PATH.
    /// </summary>
    public static string hr_program(string name)
        => Environment.OSVersion.Platform == PlatformID.Win32NT ? System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".exe") : name;

    /// <summary>
    /// Writes the track text to a temporary file, runs the game's track compiler on it and shows
    /// what the compiler printed.
    /// </summary>
    public static unsafe void hr_compile_manager(manager* self, sbyte* compilename)
    {
        // GetTempFileName creates an empty file and returns its path; hr_save_manager's "wb" open
        // truncates it.
        string source = System.IO.Path.GetTempFileName();
        IntPtr ansi = Marshal.StringToHGlobalAnsi(source);
        hr_save_manager(self, (sbyte*)ansi);
        Marshal.FreeHGlobal(ansi);
        // The output name goes first and the track text file second, each in quotes so spaces
        // survive; hr_program finds the compiler.
        System.Diagnostics.ProcessStartInfo start = new System.Diagnostics.ProcessStartInfo(hr_program("TrackCompiler"), "\"" + new string(compilename) + "\" \"" + source + "\"");
        // UseShellExecute must be false for the output redirection below.
        start.UseShellExecute = false;
        start.RedirectStandardOutput = true;
        start.RedirectStandardError = true;
        start.CreateNoWindow = true;
        string printed;
        using (System.Diagnostics.Process compiler = System.Diagnostics.Process.Start(start))
        {
            // Standard output is read to its end, then standard error, and the two are joined in
            // that order before WaitForExit.
            printed = compiler.StandardOutput.ReadToEnd() + compiler.StandardError.ReadToEnd();
            compiler.WaitForExit();
        }
        // The temporary file is removed only after the compiler has exited.
        System.IO.File.Delete(source);
        System.Windows.Forms.MessageBox.Show(printed, "Compile Track");
    }

    /// <summary>
    /// Windows Forms needs the single-threaded apartment that STAThread gives the main thread; Main
    /// passes null handles and a show value of 1.
    /// </summary>
    [STAThread]
    public static unsafe int Main() => WinMain(null, null, null, 1);
}
