/*
 * Exercises the document's data classes by placing raw records at fixed offsets in Doc or in fresh
 * heap blocks, then calling their list, copy, range and marking routines. MakeMap builds a
 * 6-column by 5-row height map with pit 10, whose buf holds four flag bytes per cell. Marked lists
 * the cells whose chosen flag byte is 1, and Spacing writes the start and step values
 * DocMarkGridPoints reads. Fill and Same share the fields a, b and n: Fill gives b distinct words,
 * and Same reports which of them an Assign call carried into a.
 */
using Xunit;
using static Module1;
using static CRuntime;

public unsafe class EditTests : Start
{
    static byte* New(int n) => (byte*)OperatorNew((uint)n);
    /// <summary>
    /// X reads the double at offset 8, the x coordinate the tests give to AddPoint.
    /// </summary>
    static double X(void* p) => *(double*)((byte*)p + 8);
    /// <summary>
    /// Shared by Fill and Same: the destination, the source and the word count.
    /// </summary>
    int* a, b; int n;

    // 6 x 5, pit 10, heights i % 16 - 3; cell 15 (the only 12) has pn -1.
    CDigitalMap* MakeMap()
    {
        var area = (CCalArea*)((byte*)Doc + 1144);
        // Pit 10 converts the Spacing distances into cells, so 20 is two cells.
        CCalArea_SetPit(area, 10); CCalArea_SetMesh2(area, 6); CCalArea_SetMesh(area, 5);
        var map = (CDigitalMap*)((byte*)Doc + 1288);
        CDigitalMap_SetGtNum(map, 30);
        *(int*)((byte*)map + 44) = 6; // the column count CDigitalMap_GetCellIndex reads
        // 30 cell records of 32 bytes each.
        map->gtbl = (int)New(30 * 32);
        for (int i = 0; i < 30; i++) CCalValue_SetH((CCalValue*)(map->gtbl + i * 32), i % 16 - 3);
        CCalValue_SetPn((CCalValue*)(map->gtbl + 15 * 32), -1);
        CDigitalMap_SetState0(map, 0, 0); // makes buf
        return map;
    }

    /// <summary>
    /// flag is the byte index 0 to 3 within a cell's four bytes. Indices are listed in ascending
    /// order, each followed by a space.
    /// </summary>
    static string Marked(CDigitalMap* map, int flag)
    {
        string s = "";
        for (int i = 0; i < 30; i++) if (*((byte*)map->buf + i * 4 + flag) == 1) s += i + " ";
        return s;
    }

    void Spacing(int f, float col, float row, double rowStep, double colStep) // DocMarkGridPoints's fields
    {
        byte* d = (byte*)Doc + f;
        *(float*)d = col; *(float*)(d + 4) = row; *(double*)(d + 12) = rowStep; *(double*)(d + 20) = colStep;
    }

    [Fact]
    public void EditingTheDocumentsData()
    {
        var line = (CPolyLine*)New(sizeof(CPolyLine));
        var pt = (CPointD*)New(sizeof(CPointD));
        // Writing through (double*)pt + 1 sets x at byte 8, so X later reads 0, 1, 2, 3.
        for (int i = 0; i < 4; i++) { *((double*)pt + 1) = i; CPolyLine_AddPoint(line, pt); }
        var ave = (CAveArea*)((byte*)Doc + 1192);
        CAveArea_AddLine(ave, line);
        __POSITION* lp = CAveArea_GetHeadPosition(ave);
        // The single line comes back first, and the position then becomes null.
        Assert.True(CAveArea_GetNextLine(ave, &lp) == line && lp == null);
        var list = (PointList*)((byte*)line + 4);
        string fwd = "", back = "";
        for (var p = CPolyLine_GetHeadPosition(line); p != null;) fwd += X(PointListGetNext(list, &p));
        // Walking from the tail with GetPrev gives the reverse order, and FindIndex(2) finds the
        // third point, x 2.
        for (var p = CPolyLine_GetTailPosition(line); p != null;) back += X(PointListGetPrev(list, &p));
        Assert.Equal((4, "0123", "3210", 2d), (CPolyLine_GetCount(line), fwd, back, X(PointListGetAt(list, PointListFindIndex(list, 2)))));
        PolyLineTypedList_Destruct((PolyLineList*)((byte*)ave + 4));
        // Destructing the area's list empties it but leaves the line with its four points.
        Assert.Equal((0, 4), (CAveArea_GetCount(ave), CPolyLine_GetCount(line)));

        var sp = (CSokutenZokusei*)New(88);
        CSokutenZokusei_ResetLines(sp);
        string added = "", links = "";
        // Eight lines fit, and the ninth AddLine returns false.
        for (int i = 1; i <= 9; i++) added += CSokutenZokusei_AddLine(sp, i) ? "y" : "n";
        Assert.True(CSokutenZokusei_RemoveLine(sp, 3));
        for (int i = 0; i < 8; i++) links += CSokutenZokusei_GetLine(sp, i) + " ";
        // Removing 3 shifts the later entries down, and the freed slot reads -1. A second removal
        // of 3 finds nothing.
        Assert.Equal(("yyyyyyyyn", 7, "1 2 4 5 6 7 8 -1 ", false), (added, CSokutenZokusei_GetLineCount(sp), links, CSokutenZokusei_RemoveLine(sp, 3)));

        var block = (CBlock*)((byte*)Doc + 1072);
        byte* e = New(5 * 40);
        *(int*)((byte*)block + 4) = 5; *(int*)((byte*)block + 16) = (int)e;
        for (int i = 0; i < 5; i++) CBlockZokusei_SetW((CBlockZokusei*)(e + i * 40), 100 + i);
        // RemoveAt(1) moves elements 2 to 4 down one place and lowers the count to 4.
        CBlock_RemoveAt(block, 1);
        string kept = "";
        for (int i = 0; i < 5; i++) kept += CBlockZokusei_GetW((CBlockZokusei*)(e + i * 40)) + " ";
        Assert.Equal((4, "100 102 103 104 104 "), (CBlock_GetCount(block), kept)); // the last is left

        var map = MakeMap();
        CDigitalMap_CalcKoudoRange(map);
        // Cell 15's height 12 is left out with its pn of -1, so the maximum is 11 and the minimum
        // -3.
        Assert.Equal((-3f, 11f), (CDigitalMap_GetMinKoudo(map), CDigitalMap_GetMaxKoudo(map)));
        Spacing(844, 10, 10, 20, 20); // start cell 1, step 2: rows 1 3, columns 1 3 5
        DocMarkGridPoints(Doc, 0);
        // Rows 1 and 3 times 6 columns, plus columns 1, 3 and 5, give cells 7, 9, 11 and 19, 21,
        // 23.
        Assert.Equal("7 9 11 19 21 23 ", Marked(map, 1));
        Spacing(844, 10, 10, 4, 20);            // under half a cell: no step, nothing marked
        DocMarkGridPoints(Doc, 0);
        // The empty result also shows that the second run cleared the first run's marks.
        Assert.Equal("", Marked(map, 1));
    }

    [Fact]
    public void ListEndsAndIndexBounds()
    {
        var line = (CPolyLine*)New(sizeof(CPolyLine));
        var list = (PointList*)((byte*)line + 4);
        // Head and tail of an empty list throw rather than return null.
        Assert.Throws<Mfc.CInvalidArgException>(() => PointListGetHead(list));
        Assert.Throws<Mfc.CInvalidArgException>(() => PointListGetTail(list));
        var pt = (CPointD*)New(sizeof(CPointD));
        for (int i = 1; i <= 3; i++) { *((double*)pt + 1) = i; CPolyLine_AddPoint(line, pt); }
        Assert.Equal((1d, 3d), (X(PointListGetHead(list)), X(PointListGetTail(list))));
        // Index 3 equals the count and -1 is below zero, so both give null.
        Assert.True(PointListFindIndex(list, 3) == null && PointListFindIndex(list, -1) == null);
    }

    byte* Fill(int words)
    {
        // a is left as allocated, and b gets 0x100 + i so that a copied word is recognisable.
        n = words; a = (int*)New(n * 4); b = (int*)New(n * 4);
        for (int i = 0; i < n; i++) b[i] = 0x100 + i;
        return (byte*)a;
    }

    string Same()
    {
        string s = "";
        // c marks a word that matches the source after the copy, and - marks one that does not.
        for (int i = 0; i < n; i++) s += a[i] == b[i] ? "c" : "-";
        return s;
    }

    [Fact]
    public void RecordCopiesAndRemoval()
    {
        // Each Assign copies a fixed run of words, and the strings show which. For example,
        // CCalValue leaves the first two words and copies words 2 to 7.
        CCalValue_Assign((CCalValue*)Fill(8), (CCalValue*)b); Assert.Equal("--cccccc", Same());
        CBndValue_Assign((CBndValue*)Fill(8), (CBndValue*)b); Assert.Equal("--ccccc-", Same());
        CContPoint_Assign((CContPoint*)Fill(8), (CContPoint*)b); Assert.Equal("--cccc--", Same());
        CContPolyLine_Assign((CContPolyLine*)Fill(8), (CContPolyLine*)b); Assert.Equal("-cccc---", Same());
        CTriLineZokusei_Assign((CTriLineZokusei*)Fill(3), (CTriLineZokusei*)b); Assert.Equal("-cc", Same());
        CBlockZokusei_Assign((CBlockZokusei*)Fill(10), (CBlockZokusei*)b); Assert.Equal("----cccccc", Same());
        CBlkSamZokusei_Assign((CBlkSamZokusei*)Fill(10), (CBlkSamZokusei*)b); Assert.Equal("----cccccc", Same());
        CLineZokusei_Assign((CLineZokusei*)Fill(36), (CLineZokusei*)b); Assert.Equal("----cccc--ccccccc-c-cc--ccccc-ccccc-", Same());
        Fill(22); b[8] = 0; // an empty name: a new string
        CSokutenZokusei_Assign((CSokutenZokusei*)a, (CSokutenZokusei*)b); Assert.Equal("----cccc-ccccccccccccc", Same());

        var sam = (CBlkSam*)((byte*)Doc + 1092);
        byte* e = New(3 * 40);
        *(int*)((byte*)sam + 4) = 3; *(int*)((byte*)sam + 16) = (int)e;
        for (int i = 0; i < 3; i++) CBlkSamZokusei_SetH((CBlkSamZokusei*)(e + i * 40), 100 + i);
        // After RemoveAt(0) the elements are 101, 102. RemoveAt(1) then drops the last by lowering
        // the count, so 102 is still in slot 1.
        CBlkSam_RemoveAt(sam, 0); CBlkSam_RemoveAt(sam, 1);
        Assert.Equal((1, 101d, 102d), (CBlkSam_GetCount(sam), CBlkSamZokusei_GetH((CBlkSamZokusei*)e), CBlkSamZokusei_GetH((CBlkSamZokusei*)(e + 40))));
    }

    [Fact]
    public void ContourBoundsAndBuffers()
    {
        var g = (CContGroup*)New(sizeof(CContGroup));
        CContGroup_SetCountMax(g, 2); CContGroup_Alloc(g); CContGroup_SetCount(g, 1);
        // Indices -1 and 2 are out of range, and index 1 is set while the count is still 1.
        for (int i = -1; i <= 2; i++) { CContGroup_SetLineCount(g, i, 2); CContGroup_SetLineZ(g, i, 10 + i); }
        // Index 1 reads as 0 while the count is 1. The value set earlier appears once the count is
        // 2, so the setter stored it within the allocated maximum of 2.
        Assert.Equal((0, 0d), (CContGroup_GetLineCount(g, 1), CContGroup_GetLineZ(g, 1)));
        CContGroup_SetCount(g, 2);
        Assert.Equal((2, 11d), (CContGroup_GetLineCount(g, 1), CContGroup_GetLineZ(g, 1)));
        CContGroup_AllocLine(g, 1);
        var para = (CContPara*)New(sizeof(CContPara));
        CContPara_SetElseCont(para, 4); CContPara_Alloc(para);
        var hp = (CContHgtPos*)New(sizeof(CContHgtPos));
        CContHgtPos_SetGtNum(hp, 4); CContHgtPos_Alloc(hp);
        var hc = (CHCheckLine*)New(sizeof(CHCheckLine));
        CHCheckLine_SetCount(hc, 4); CHCheckLine_Alloc(hc);
        var sizes = "";
        foreach (int p in new[] { g->player, *(int*)(g->player + 40), para->plclrl, hp->pz, hp->px, hp->py, hc->pbuf1, hc->pbuf2 }) sizes += BlockSize((void*)p) + " ";
        // For 4 elements, 32 bytes is 8 per element and 16 bytes is 4 per element.
        Assert.Equal("48 48 32 32 16 16 16 16 ", sizes);
        CContPara_Free(para); CContHgtPos_Free(hp); CHCheckLine_Free(hc);
        // Each Free zeroes the pointers it releases.
        Assert.Equal(0, para->plclrl | hp->pz | hp->px | hp->py | hc->pbuf1 | hc->pbuf2);
    }

    [Fact]
    public void MapRangesAndPendingKinds()
    {
        var map = (CDigitalMap*)((byte*)Doc + 1288);
        CDigitalMap_CalcKoudoRange(map);
        // On a map with no cells, the range stays 0 to 0.
        Assert.Equal((0f, 0f), (CDigitalMap_GetMinKoudo(map), CDigitalMap_GetMaxKoudo(map)));
        map = MakeMap();
        CDigitalMap_SetCalH(map, 4);
        CCalValue_SetKd((CCalValue*)map->gtbl, 2); CCalValue_SetKd((CCalValue*)(map->gtbl + 32), -1.25f);
        CDigitalMap_CalcKdRange(map);
        // Kd kind 0 gives the raw 2. Kind 1 scales by CalH 4, so -1.25 becomes -5 and 2 becomes 8.
        Assert.Equal((2d, -5d, 8d), (CDigitalMap_GetMaxKd(map, 0), CDigitalMap_GetMinKd(map, 1), CDigitalMap_GetMaxKd(map, 1)));
        for (int kind = 0; kind < 3; kind++)
        {
            *(int*)map->buf = 0x020202; *(int*)(map->buf + 4) = 0x010101; // cell 0 pending, cell 1 set
            // Accept turns the 2 in byte kind into 1, and Reject turns the 2 in byte (kind + 1) %
            // 3 into 0. For kind 0, 0x020202 becomes 0x020001, and cell 1's ones are untouched.
            CDigitalMap_AcceptPending(map, kind);
            CDigitalMap_RejectPending(map, (kind + 1) % 3);
            Assert.Equal((new[] { 0x020001, 0x000102, 0x010200 }[kind], 0x010101), (*(int*)map->buf, *(int*)(map->buf + 4)));
        }
    }

    [Fact]
    public void HobKindsAndBackwardLoops()
    {
        var map = MakeMap();
        // Each sw reads its spacing from a different Doc field and marks a different flag byte.
        int[] field = { 844, 908, 812, 876 }, flag = { 1, 3, 0, 2 };
        for (int sw = 0; sw < 4; sw++)
        {
            // rows 2 4 0 (start 2, step 2); cols 3 0 (start 3, step 24.995 / 10 + 0.501 -> 3)
            Spacing(field[sw], 30, 20, 20, 24.995);
            *(int*)(map->buf + 4) = 0x01010101;
            DocMarkGridPoints(Doc, sw);
            // Rows 0, 2 and 4 times 6, plus columns 0 and 3, give 0 3 12 15 24 27.
            Assert.Equal("0 3 12 15 24 27 ", Marked(map, flag[sw]));
            Assert.Equal(0x01010101 - (1 << 8 * flag[sw]), *(int*)(map->buf + 4)); // cell 1: its flag cleared
        }
    }
}
