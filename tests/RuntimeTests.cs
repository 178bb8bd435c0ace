/*
 * Checks the runtime and ATL-style helpers against blocks taken from the runtime's own heap, so
 * that block counts and block sizes can show what each helper allocated and freed. Objects are
 * built by hand as raw ints, shorts and bytes at fixed offsets, passed to the helpers, and then
 * read back. Each test makes its own objects and shares only the heap and the Win32 registries,
 * such as the list of unregistered classes.
 */
using System.IO;
using Xunit;
using static Module1;

/// <summary>The runtime helpers (temp buffers, lists, ATL helpers), on low-heap objects.</summary>
public unsafe class RuntimeTests : Start
{
    /// <summary>
    /// Overflow is the code that the checked arithmetic and the temp buffers report. InvalidArg is
    /// what module init and term return for a null or wrongly sized module.
    /// </summary>
    const int Overflow = unchecked((int)0x80070216), InvalidArg = unchecked((int)0x80070057);
    /// <summary>
    /// Memory comes from CRuntime.OperatorNew so that HeapBlockCount and BlockSize can see it. The
    /// result is an int* so that fields can be set by index.
    /// </summary>
    static int* N(uint n) => (int*)CRuntime.OperatorNew(n);

    /// <summary>
    /// Copies only the low byte of each char into an 8-byte buffer, so it is meant for short ASCII
    /// text such as the three-letter strings here.
    /// </summary>
    static ATL.CString* Str(string s)
    {
        var str = (ATL.CString*)N(4);
        sbyte* t = (sbyte*)N(8);
        for (int i = 0; i < s.Length; i++) t[i] = (sbyte)s[i];
        Mfc.StringAssign(str, t);
        return str;
    }

    [Fact]
    public void AStringAndAFlagAreStoredWithTheirLengthPrefix()
    {
        var stream = new MemoryStream();
        var ar = (CArchive*)N((uint)sizeof(CArchive));
        // Mode 0 makes a storing archive, which the next assert confirms through ArchiveIsLoading.
        Mfc.CArchive_Construct(ar, stream, 0);
        ATL.CString* name = Str("abc");
        Assert.Equal(0, ArchiveIsLoading(ar));
        // ArchiveWriteString returns the archive so the bool write can be chained. The expected
        // bytes are the length 3, then 97, 98 and 99 for "abc", then 1 for true.
        ArchiveWriteBool(ArchiveWriteString(ar, name), true);
        Assert.Equal(new byte[] { 3, 97, 98, 99, 1 }, stream.ToArray());
        // Two distinct CStrings holding the same text compare equal, so the comparison looks at
        // content and not at pointers.
        Assert.True(StringEquals(name, Mfc.StringGetString((ATL.CSimpleString*)Str("abc"))));
        // The app name is the int at byte 16 of the module state.
        Assert.Equal((int)((int*)Mfc.AfxGetModuleState())[4], (int)AfxGetAppName());
    }

    [Fact]
    public void TempBuffersStayInlineUpTo128BytesAndFreeOnlyTheHeap()
    {
        var a = (ATL.AnsiTempBuffer*)N((uint)sizeof(ATL.AnsiTempBuffer));
        var w = (ATL.WideTempBuffer*)N((uint)sizeof(ATL.WideTempBuffer));
        int blocks = CRuntime.HeapBlockCount;
        // 128 bytes still fit the inline storage, which starts 4 bytes into the buffer object. 64
        // wide chars are also 128 bytes.
        Assert.Equal((int)a + 4, (int)AnsiTempBufferPointer(AnsiTempBufferInit(a, 128)));
        AnsiTempBufferRelease(a);
        Assert.Equal((int)w + 4, (int)WideTempBufferPointer(WideTempBufferInit(w, 64)));
        WideTempBufferRelease(w);
        // Releasing inline storage frees nothing, so the block count is unchanged.
        Assert.Equal(blocks, CRuntime.HeapBlockCount);
        // One byte or one wide char past the limit moves each buffer to the heap, which adds one
        // block each.
        AnsiTempBufferInit(a, 129);
        WideTempBufferInit(w, 65);
        Assert.Equal(blocks + 2, CRuntime.HeapBlockCount);
        Assert.Equal(144u, CRuntime.BlockSize(WideTempBufferPointer(w)));   // 130 bytes, in 16s
        AnsiTempBufferRelease(a);
        WideTempBufferRelease(w);
        Assert.Equal(blocks, CRuntime.HeapBlockCount);
        // If release did not free the heap block, 300 buffers of 1 MiB or more would pile up and
        // exhaust the heap.
        for (uint i = 0; i < 300; i++)         // 300 MiB in all, a block of a new size each time
        {
            AnsiTempBufferInit(a, (1u << 20) + i * 16);
            AnsiTempBufferRelease(a);
        }
        // A request for 0x20000000 bytes fails with CMemoryException, and the buffer's pointer
        // field at offset 0 is left 0.
        Assert.Throws<Mfc.CMemoryException>(() => AnsiTempBufferInit(a, 0x20000000u));
        Assert.Equal(0, *(int*)a);
        // 0x80000000 wide chars times 2 bytes does not fit in 32 bits. The size check reports
        // Overflow through COleException.
        Assert.Equal(Overflow, Assert.Throws<Mfc.COleException>(() => WideTempBufferInit(w, 0x80000000u)).Cause);
    }

    [Fact]
    public void CheckedArithmeticLeavesTheResultOnOverflow()
    {
        // A value whose high bit is already set passes through unchanged. 0x12345 keeps only its
        // low 16 bits, 0x2345, under the 0x8007 prefix.
        Assert.Equal(0, HRESULT_FROM_WIN32(0));
        Assert.Equal(unchecked((int)0x80004005), HRESULT_FROM_WIN32(0x80004005));
        Assert.Equal(unchecked((int)0x80072345), HRESULT_FROM_WIN32(0x12345));
        uint r = 7;
        // Each of these three overflowing calls leaves r at 7.
        Assert.Equal(Overflow, Multiply(&r, 65536, 65536));
        Assert.Equal(Overflow, ibu(&r, uint.MaxValue, 1));
        Assert.Equal(Overflow, ics(&r, 1, uint.MaxValue));
        Assert.Equal(7u, r);
        // 65535 × 65537 = 0xFFFFFFFF, which fits exactly, so the call succeeds and writes the
        // product.
        Assert.Equal(0, Multiply(&r, 65535, 65537));
        Assert.Equal(uint.MaxValue, r);
        Assert.Equal(Overflow, hws(&r, 65536, 65536));
        Assert.Equal(uint.MaxValue, r);
        int s = 7;
        Assert.Equal(Overflow, AtlAddInt(&s, int.MaxValue, 1));
        Assert.Equal(7, s);
        Assert.Equal(0, AtlAddInt(&s, 100, -30));
        Assert.Equal(70, s);
        // 13 rounds up to the next multiple of 8, which is 16. A value that is already aligned
        // stays the same.
        Assert.Equal(16, AtlAlignUp(13, 8));
        Assert.Equal(16, AtlAlignUp(16, 8));
        // 0x8007000E becomes CMemoryException. Any other failure becomes COleException carrying
        // the code as Cause.
        Assert.Throws<Mfc.CMemoryException>(() => ThrowHResult(unchecked((int)0x8007000E)));
        Assert.Equal(unchecked((int)0x80004005), Assert.Throws<Mfc.COleException>(() => ThrowHResult(unchecked((int)0x80004005))).Cause);
        Assert.Equal(3000000u, Mfc.MultiplyThrow(1000, 3000));
    }

    [Fact]
    public void StringsCompareAndTimeSpansCountSeconds()
    {
        ATL.CString* abc = Str("abc"), abd = Str("abd");
        sbyte* d = Mfc.StringGetString((ATL.CSimpleString*)abd);
        Assert.False(StringEquals(abc, d));
        Assert.True(StringNotEquals(abc, d));
        Assert.False(StringNotEquals(abc, Mfc.StringGetString((ATL.CSimpleString*)abc)));
        Assert.True(StringEqualsString(abc, Str("abc")));
        Assert.False(StringEqualsString(abc, abd));
        Assert.True(StringNotEqualsString(abc, abd));
        Assert.False(StringNotEqualsString(abc, Str("abc")));
        var span = (ATL.CTimeSpan*)N(8);
        TimeSpanInit(span, 1, 2, 3, 4);
        // 1 day, 2 h, 3 min, 4 s = 86400 + 7200 + 180 + 4 = 93784 seconds.
        Assert.Equal(93784L, TimeSpanGetTotalSeconds(span));
        Assert.Equal(1L, TimeSpanGetDays(span));
        // 172799 s is one second short of two days, so GetDays truncates to 1.
        TimeSpanInit(span, 172799L);
        Assert.Equal(1L, TimeSpanGetDays(span));
        var copy = (ATL.CFileTimeSpan*)N(8);
        // The copy takes the 8-byte count unchanged.
        FileTimeSpanCopyConstruct(copy, (ATL.CFileTimeSpan*)span);
        Assert.Equal(172799L, *(long*)copy);
        var time = (ATL.CTime*)N(8);
        long now = CRuntime._time64(null), t = 0;
        // The captured time must fall between two _time64 readings. CrtTime both returns the time
        // and stores it in t.
        TimeInitNow(time);
        long later = CrtTime(&t);
        Assert.InRange(*(long*)time, now, later);
        Assert.Equal(later, t);
    }

    [Fact]
    public void ComCopiesHandlesAndKeysMoveOrCopyAsAtlDoes()
    {
        var src = (ATL.CComBSTR*)N(4);
        var dst = (ATL.CComBSTR*)N(4);
        // Copying a null BSTR gives a null.
        Assert.Equal(0, *(int*)ComBSTRCopyConstruct(dst, src));
        *(int*)src = (int)Win32.SysAllocStringByteLen(null, 0);
        // An empty but non-null BSTR is copied to a new non-null string whose length is 0.
        Assert.NotEqual(0, *(int*)ComBSTRCopyConstruct(dst, src));
        Assert.Equal(0u, Win32.SysStringByteLen((char*)*(int*)dst));
        // A BSTR's byte length sits in the 4 bytes before its pointer. This block fakes a length
        // so large that the copy's allocation fails with 0x8007000E.
        int* forged = N(8);
        forged[0] = 0x20000000;            // a byte count the heap cannot give
        *(int*)src = (int)(forged + 1);
        Assert.Equal(unchecked((int)0x8007000E), Assert.Throws<Mfc.CAtlException>(() => ComBSTRCopyConstruct(dst, src)).Cause);

        var v1 = (ATL.CComVariant*)N(16);
        var v2 = (ATL.CComVariant*)N(16);
        *(short*)v1 = 8;
        ((int*)v1)[2] = (int)Win32.SysAllocStringByteLen((sbyte*)forged, 3);
        ComVariantCopyConstruct(v2, v1);
        Assert.Equal(8, *(short*)v2);
        Assert.NotEqual(((int*)v1)[2], ((int*)v2)[2]);
        Assert.Equal(3u, Win32.SysStringByteLen((char*)((int*)v2)[2]));
        *(short*)v1 = 22;                  // VT_INT
        ((int*)v1)[2] = -17;
        ComVariantCopyConstruct(v2, v1);
        Assert.Equal(-17, ((int*)v2)[2]);
        *(short*)v1 = 15;
        Assert.Equal(unchecked((int)0x80020008), Assert.Throws<Mfc.CAtlException>(() => ComVariantCopyConstruct(v2, v1)).Cause);
        Assert.Equal(10, *(short*)v2);
        Assert.Equal(unchecked((int)0x80020008), ((int*)v2)[2]);

        var h1 = (ATL.CHandle*)N(4);
        var h2 = (ATL.CHandle*)N(4);
        *(int*)h1 = 0x1234;
        // Copying a CHandle moves it, so the source is zeroed.
        HandleCopyConstruct(h2, h1);
        Assert.Equal(0x1234, *(int*)h2);
        Assert.Equal(0, *(int*)h1);

        int* k1 = N(12), k2 = N(12);
        k1[0] = 0x1001; k1[1] = 0x100; k1[2] = 0x4444; k2[1] = 5;
        // All three key fields move and the source is cleared. The 5 already in k2[1] is
        // overwritten.
        RegKeyConstruct((ATL.CRegKey*)k2, (ATL.CRegKey*)k1);
        Assert.Equal(new[] { 0x1001, 0x100, 0x4444, 0, 0, 0 }, new[] { k2[0], k2[1], k2[2], k1[0], k1[1], k1[2] });

        int* u1 = N(8), u2 = N(8);
        // u1 and u2 stand in for COM objects whose reference count is at index 1 and starts at 1.
        u1[1] = u2[1] = 1;
        int* cp = N(4), lp = N(4), jt = N(4);
        *lp = (int)u1;
        ComPtrAssign((ATL.js*)cp, (ATL.js*)lp);
        // Assigning the same pointer a second time adds no second reference, so u1 ends at 2, not
        // 3.
        ComPtrAssign((ATL.js*)cp, (ATL.js*)lp);
        Assert.Equal(2, u1[1]);
        *lp = (int)u2;
        // Reassigning to u2 releases u1 back to 1 and adds a reference to u2.
        ComPtrAssign((ATL.js*)cp, (ATL.js*)lp);
        Assert.Equal((1, 2), (u1[1], u2[1]));
        // Two copy constructions into jt each add a reference, which takes u2 to 4.
        ComPtrCopyConstruct((ATL.jt*)jt, (ATL.jt*)lp);
        ComPtrCopyConstruct((li*)jt, (li*)lp);
        Assert.Equal(4, u2[1]);
        // The three calls that follow take u2 from 4 down to 1. The final icw on lp drops the last
        // reference, and u2's block is freed.
        icw((lu*)jt);
        ComPtrDestruct((ATL.CComPtr*)jt);
        ComPtrDestruct((ATL.CComPtr*)cp);
        Assert.Equal(1, u2[1]);
        icw((lu*)lp);
        Assert.Equal(0u, CRuntime.BlockSize(u2));
    }

    [Fact]
    public void ModuleAtomsSectionsAndHeapFollowTheirRules()
    {
        int* m = N(44);
        // A null module, or one whose size field is not 44, is rejected.
        Assert.Equal(InvalidArg, AtlWinModuleInit(null));
        Assert.Equal(InvalidArg, AtlWinModuleInit((ATL._ATL_WIN_MODULE70*)m));
        m[0] = 44; m[7] = 0x999;
        Assert.Equal(0, AtlWinModuleInit((ATL._ATL_WIN_MODULE70*)m));
        // Init sets m[1] to 1 and m[2] to -1, and clears m[7].
        Assert.Equal((1, -1, 0), (m[1], m[2], m[7]));
        // The atom array at m + 8 holds the data pointer, the count (2) and the capacity (4).
        var atoms = (ATL.CSimpleArray*)(m + 8);
        ushort* arr = (ushort*)N(8);
        arr[0] = 0xC001; arr[1] = 0xC002;
        m[8] = (int)arr; m[9] = 2; m[10] = 4;
        Assert.Equal(0xC002, *SimpleArrayGetAt(atoms, 1));
        // Index 2, equal to the count, and index -1 both raise a structured exception. The test
        // checks its code in one case and its flags in the other.
        Assert.Equal(0xC000008Cu, Assert.Throws<Win32.StructuredException>(() => SimpleArrayGetAt(atoms, 2)).Code);
        Assert.Equal(1u, Assert.Throws<Win32.StructuredException>(() => SimpleArrayGetAt(atoms, -1)).Flags);
        Assert.Equal(InvalidArg, AtlWinModuleTerm(null, null));
        m[0] = 48;
        // Term also checks the size field: 48 is rejected.
        Assert.Equal(InvalidArg, AtlWinModuleTerm((ATL._ATL_WIN_MODULE70*)m, null));
        m[0] = 44;
        int un = Win32.UnregisteredClasses.Count;
        // Term unregisters each atom in order, frees the array and zeroes the checked fields. A
        // second term succeeds and unregisters nothing more.
        Assert.Equal(0, AtlWinModuleTerm((ATL._ATL_WIN_MODULE70*)m, null));
        Assert.Equal(new[] { 0xC001, 0xC002 }, Win32.UnregisteredClasses.GetRange(un, 2));
        Assert.Equal(0u, CRuntime.BlockSize(arr));
        Assert.Equal(new[] { 0, 0, 0, 0, 0, 0 }, new[] { m[0], m[1], m[2], m[8], m[9], m[10] });
        Assert.Equal(0, AtlWinModuleTerm((ATL._ATL_WIN_MODULE70*)m, null));
        Assert.Equal(un + 2, Win32.UnregisteredClasses.Count);

        int* heap = N(8);
        // With a zero heap handle, allocation returns null.
        Assert.True(Win32HeapAllocate((ATL.CWin32Heap*)heap, 10) == null);
        heap[1] = 0x1000;
        void* p = Win32HeapAllocate((ATL.CWin32Heap*)heap, 10);
        Assert.Equal(10u, Win32HeapGetSize((ATL.CWin32Heap*)heap, p));
        Win32HeapFree((ATL.CWin32Heap*)heap, p);
        // Freeing null is accepted. The 10-byte block from above has already been freed.
        Win32HeapFree((ATL.CWin32Heap*)heap, null);
        Assert.Equal(0u, CRuntime.BlockSize(p));

        int* module = N(28);               // instance and resource handles; an adapter's handle, a neighbour
        module[1] = module[2] = 0x400000;
        (module[5], module[6]) = (0x5A5A, 0x401234);
        // The instance handle comes from module[1]. The adapter at module + 3 returns module[5],
        // not its neighbour module[6].
        Assert.Equal((0x400000L, 0x5A5AL), ((long)BaseModuleGetModuleInstance((ATL.CAtlBaseModule*)module), (long)DocumentAdapterGetHandle((CDocument.CDocumentAdapter*)(module + 3))));

        int* mgr = N(28);
        // The nil string lives 8 bytes into the manager, and getting it also sets the int at byte
        // 20 to 1.
        Assert.Equal((int)mgr + 8, (int)AtlStringMgrGetNilString((ATL.CAtlStringMgr*)mgr));
        Assert.Equal(1, mgr[5]);
    }
}
