/*
 * Keeps a growable array of selectable pointers in the header a selectableVector points at. The
 * first item is at offset 4, one past the last item at 8, and the end of storage at 12. Each item
 * takes 4 bytes, so counts are byte distances shifted right by 2. The hcu_selectable_vector_
 * functions are the outside interface, and hcu_selectable_vector_init must run first because it
 * zeroes the three addresses. Growing, copying and releasing go through the short-named helpers,
 * with storage bought from @new and given back to delete. Clearing releases the storage but leaves
 * the selectables pointed at untouched.
 */
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module
{
    /// <summary>
    /// Must run before any other call on the vector: aol asks aov for capacity 0, which zeroes
    /// first, last and end and buys no storage, so the vector starts empty.
    /// </summary>
    public static selectableVector* hcu_selectable_vector_init(selectableVector* self)
    {
        aol((std.ds*)self);
        return self;
    }

    /// <summary>
    /// Frees the storage through aow and zeroes the header, so the capacity drops to 0 as well; the
    /// selectables the pointers named stay where they are.
    /// </summary>
    public static void hcu_selectable_vector_clear(selectableVector* self)
        => aoq((std.ds*)self);

    /// <summary>
    /// A negative index becomes a large uint and fails the same test as an index past the end, so
    /// both give null instead of a read outside the items. Example: size 3, index -1 gives
    /// 4294967295 &lt; 3, which is false, so null.
    /// </summary>
    public static selectable* hcu_selectable_vector_at(selectableVector* self, int index)
        => (uint)index < aon((std.ds*)self) ? *(selectable**)aoo((std.ds*)self, (uint)index) : null;

    public static int hcu_selectable_vector_size(selectableVector* self)
        => (int)aon((std.ds*)self);

    public static void aom(std.ds* self) => aow(self);

    /// <summary>
    /// When first is 0, no storage was ever bought and 0 comes back. Otherwise the byte distance
    /// from first to last is shifted right by 2, one unit per 4-byte pointer. Example: first 1000,
    /// last 1012 gives 12 &gt;&gt; 2 = 3.
    /// </summary>
    public static uint aon(std.ds* self)
        => *(int*)((nint)self + 4) == 0 ? 0u : (uint)(*(int*)((nint)self + 8) - *(int*)((nint)self + 4) >> 2);

    public static void aoq(std.ds* self)
        => aow(self);

    /// <summary>
    /// Measures up to the end of storage at offset 12 instead of up to last, so it gives the
    /// capacity; hcu_selectable_vector_add compares this with aon to see when the storage is full.
    /// </summary>
    public static uint aor(std.ds* self)
        => *(int*)((nint)self + 4) == 0 ? 0u : (uint)(*(int*)((nint)self + 12) - *(int*)((nint)self + 4) >> 2);

    public static std.ds.iterator* aos(std.ds* self, std.ds.iterator* result)
    {
        api(result, *(selectable***)((nint)self + 4));
        return result;
    }

    public static std.ds.iterator* aot(std.ds* self, std.ds.iterator* result)
    {
        api(result, *(selectable***)((nint)self + 8));
        return result;
    }

    /// <summary>
    /// Zeroes all three addresses first, so a capacity of 0 (which returns false) and a throw from
    /// apf both leave an empty vector. Otherwise storage for _Capacity pointers is bought and last
    /// starts at first. Example: capacity 5 at 2000 gives first 2000, last 2000, end 2020.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool aov(std.ds* self, uint _Capacity)
    {
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;

        if (_Capacity == 0u) return false;
        if (apc(self) < _Capacity) apf(self);
        else
        {
            *(int*)((nint)self + 4) = (int)aph((std.dr*)self, _Capacity);
            *(int*)((nint)self + 8) = *(int*)((nint)self + 4);
            *(int*)((nint)self + 12) = *(int*)((nint)self + 4) + (int)_Capacity * 4;
        }
        return true;
    }

    /// <summary>
    /// Releases in two steps: apd for the items, which has nothing to do for plain pointers, and
    /// apg for the block. Then it zeroes the header so that later calls start from empty.
    /// </summary>
    public static void aow(std.ds* self)
    {
        // Skipped when first is 0, so for a vector without storage only the zeros are rewritten.
        if (*(int*)((nint)self + 4) != 0)
        {
            apd(self, *(selectable***)((nint)self + 4), *(selectable***)((nint)self + 8));
            // The count passed, (end - first) / 4, is the capacity; apg hands the whole block to
            // delete regardless.
            apg((std.dr*)self, *(selectable***)((nint)self + 4), (uint)(*(int*)((nint)self + 12) - *(int*)((nint)self + 4) >> 2));
        }
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
    }

    /// <summary>
    /// Writes the pointer *_Val into _Count slots from _Ptr and returns _Ptr + _Count × 4, which
    /// the caller stores as the new last. Example: _Ptr 1008 and count 1 return 1012.
    /// </summary>
    public static selectable** aox(std.ds* self, selectable** _Ptr, uint _Count, selectable** _Val)
    {
        app(_Ptr, _Count, _Val, (std.dr*)self);
        return (selectable**)((nint)_Ptr + (int)(_Count * 4u));
    }

    public static std.dt* aoy(std.dt* self, std.dr* _Al)
    {
        aoz((std.dr*)self, _Al);
        return self;
    }

    public static std.dr* aoz(std.dr* self)
        => self;

    public static selectable** apa(std.ds.iterator* self)
        => apl((std.ds.const_iterator*)self);

    public static uint apc(std.ds* self)
        => apm((std.dr*)self);

    public static void apd(std.ds* self, selectable** _First, selectable** _Last)
    {
        apq(_First, _Last, (std.dr*)self);
    }

    public static std.dr* aoz(std.dr* self, std.dr* unused)
        => self;

    public static void apg(std.dr* self, selectable** _Ptr, uint unusedCount)
        => delete(_Ptr);

    /// <summary>
    /// Buys _Count × 4 bytes through apu; the slots hold nothing meaningful until aox or a copy
    /// fills them.
    /// </summary>
    public static selectable** aph(std.dr* self, uint _Count) => apu(_Count, null);

    public static std.ds.iterator* api(std.ds.iterator* self, selectable** _Ptr)
    {
        apn((std.ds.const_iterator*)self, _Ptr);
        return self;
    }

    /// <summary>
    /// Moves the address by _Off items of 4 bytes; a negative _Off moves it back.
    /// </summary>
    public static std.ds.iterator* apj(std.ds.iterator* self, int _Off)
    {
        *(int*)self = *(int*)self + _Off * 4;
        return self;
    }

    public static selectable** apl(std.ds.const_iterator* self)
    {
        return *(selectable***)self;
    }

    /// <summary>
    /// 1073741823 is 4294967295 / 4 rounded down, the most pointers whose byte count still fits in
    /// a uint; the test against 0 always keeps it.
    /// </summary>
    public static uint apm(std.dr* self)
    {
        uint maximum = 1073741823u;
        return 0u < maximum ? maximum : 1u;
    }

    public static std.ds.const_iterator* apn(std.ds.const_iterator* self, selectable** _Ptr)
    {
        *(selectable***)self = _Ptr;
        return self;
    }

    /// <summary>
    /// Distance in items: the byte difference shifted right by 2. Example: 1020 and 1008 give 3.
    /// </summary>
    public static int apo(std.ds.const_iterator* self, std.ds.const_iterator* _Right)
        => *(int*)self - *(int*)_Right >> 2;

    /// <summary>
    /// The tag only picks the overload; apw passes the fill on to apz.
    /// </summary>
    public static void app(selectable** _First, uint _Count, selectable** _Val, std.dr* _Al)
    {
        std._Scalar_ptr_iterator_tag tag = apv(_First, _First);
        apw(_First, _Count, _Val, _Al, tag);
    }

    /// <summary>
    /// The tagged overload it calls has an empty body, since plain pointers have nothing to tear
    /// down.
    /// </summary>
    public static void apq(selectable** _First, selectable** _Last, std.dr* _Al)
    {
        std._Scalar_ptr_iterator_tag tag = apv(_First, _Last);
        apq(_First, _Last, _Al, tag);
    }

    public static selectable** apr(std.ds* self, selectable** _First, selectable** _Last, selectable** _Ptr)
        => apx(_First, _Last, _Ptr, (std.dr*)self);

    /// <summary>
    /// Stores the pointer *_Val into each 4-byte slot from _First up to _Last.
    /// </summary>
    public static void aps(selectable** _First, selectable** _Last, selectable** _Val)
    {
        for (; (nint)_First != (nint)_Last; _First = (selectable**)((nint)_First + 4))
            *(int*)_First = *(int*)_Val;
    }

    public static selectable** apt(selectable** _First, selectable** _Last, selectable** _Dest)
    {
        std._Scalar_ptr_iterator_tag tag = apv(_First, _Dest);
        return apy(_First, _Last, _Dest, tag);
    }

    public static selectable** apu(uint _Count, selectable** unusedHint)
        => (selectable**)@new(_Count * 4u);

    public static std._Scalar_ptr_iterator_tag apv(selectable** unused0, selectable** unused1)
        => new std._Scalar_ptr_iterator_tag();

    public static void apw(selectable** _First, uint _Count, selectable** _Val, std.dr* unusedAllocator, std._Scalar_ptr_iterator_tag unusedTag)
        => apz(_First, _Count, _Val);

    public static void apq(selectable** _First, selectable** _Last, std.dr* _Al, std._Scalar_ptr_iterator_tag unusedTag)
    {
    }

    public static selectable** apx(selectable** _First, selectable** _Last, selectable** _Dest, std.dr* _Al)
    {
        std._Scalar_ptr_iterator_tag tag = apv(_First, _Dest);
        return aqa(_First, _Last, _Dest, _Al, tag);
    }

    /// <summary>
    /// Copies [_First, _Last) so that the copy ends at _Dest and returns where it starts; memmove
    /// allows the ranges to overlap. Example: 3 pointers with _Dest 1020 fill 1008 to 1019, and
    /// 1008 comes back.
    /// </summary>
    public static selectable** apy(selectable** _First, selectable** _Last, selectable** _Dest, std._Scalar_ptr_iterator_tag unusedTag)
    {
        int count = (int)((nint)_Last - (nint)_First >> 2);
        return (selectable**)memmove((void*)((nint)_Dest - count * 4), _First, (uint)(count * 4));
    }

    /// <summary>
    /// The same fill as aps, but counted down by _Count instead of stopping at an end address.
    /// </summary>
    public static void apz(selectable** _First, uint _Count, selectable** _Val)
    {
        for (; 0u < _Count; --_Count, _First = (selectable**)((nint)_First + 4))
            *(int*)_First = *(int*)_Val;
    }

    /// <summary>
    /// Forward copy that returns the end of the destination: 3 pointers copied to 2000 return 2012.
    /// hcu_selectable_vector_add reaches it through apr to move the items into new storage.
    /// </summary>
    public static selectable** aqa(selectable** _First, selectable** _Last, selectable** _Dest, std.dr* unusedAllocator, std._Scalar_ptr_iterator_tag unusedTag)
    {
        uint count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        return (selectable**)((nint)memmove(_Dest, _First, count * 4u) + (int)(count * 4u));
    }

    public static void aol(std.ds* self) => aov(self, 0u);

    /// <summary>
    /// No range test here; hcu_selectable_vector_at checks the index before calling it.
    /// </summary>
    public static selectable** aoo(std.ds* self, uint _Pos)
        => (selectable**)(*(int*)((nint)self + 4) + (int)_Pos * 4);

    /// <summary>
    /// Reached from aov when the asked capacity is above apm's limit; the header has already been
    /// zeroed by then.
    /// </summary>
    public static void apf(std.ds* self) => throw new OutOfMemoryException("vector<selectable*> too long");

    /// <summary>
    /// Adds a pointer after the last; full storage is copied to storage half as large again.
    /// </summary>
    public static void hcu_selectable_vector_add(selectableVector* self, selectable* s)
    {
        std.ds* v = (std.ds*)self;
        // The storage is full when the count equals the capacity, which is also true for a vector
        // with no storage (0 and 0).
        if (aon(v) == aor(v))
        {
            // Grows by half plus one: 0 → 1, 1 → 2, 2 → 4, 4 → 7, 7 → 11, so even an empty vector
            // gets a slot.
            uint capacity = aor(v) + aor(v) / 2u + 1u;
            selectable** storage = aph((std.dr*)v, capacity);
            // The items are copied out before aow runs, because aow frees the old block and zeroes
            // first and last.
            selectable** last = apr(v, *(selectable***)((nint)v + 4), *(selectable***)((nint)v + 8), storage);
            // After this the header is all zeros; the next line points it at the new block, with
            // end at storage + capacity × 4.
            aow(v);
            *(int*)((nint)v + 4) = (int)storage; *(int*)((nint)v + 8) = (int)last; *(int*)((nint)v + 12) = (int)storage + (int)capacity * 4;
        }
        *(int*)((nint)v + 8) = (int)aox(v, *(selectable***)((nint)v + 8), 1u, &s);
    }
}
