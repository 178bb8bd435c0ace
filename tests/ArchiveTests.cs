/*
 * Checks that the Serialize routines write records into an archive over a memory stream and read
 * them back. Each round trip builds records on the runtime heap and stores them through an archive
 * made with load flag 0. It then copies or rewinds the stream and reads into fresh records through
 * one made with flag 1. The schema number passed to each Serialize call decides which fields
 * travel. Other tests write streams by hand to see how loading mends bad counts, leaves fields an
 * older schema lacks, fails on a short stream and rebuilds objects from class tags through fxc.
 */
using System.IO;
using System.Text;
using Xunit;
using static Module1;

public unsafe class ArchiveTests
{
    /// <summary>
    /// Records come from the runtime heap so that their addresses fit the int fields, such as
    /// player, that hold them.
    /// </summary>
    static T* New<T>() where T : unmanaged => (T*)CRuntime.OperatorNew((uint)sizeof(T));
    /// <summary>
    /// load 0 makes a storing archive and 1 a loading one; the flag alone sets the direction of
    /// every Serialize call given that archive.
    /// </summary>
    static CArchive* Archive(Stream s, int load) => Mfc.CArchive_Construct(New<CArchive>(), s, load);
    /// <summary>
    /// array is an address held as an int; point records are 24 bytes apart.
    /// </summary>
    static CContPoint* Pt(int array, int i) => (CContPoint*)(array + i * 24);

    [Fact]
    public void RecordsStoredAtSchema4LoadBackEqual()
    {
        var ms = new MemoryStream();
        CArchive* w = Archive(ms, 0);
        CContGroup* g = New<CContGroup>();
        // cntmax 4 is above cnt 2, yet the byte total below counts only two polylines, so lines
        // are written by cnt while cntmax is stored as a plain int.
        g->cnt = 2; g->cntmax = 4; g->wnum = 9;
        CContGroup_Alloc(g);
        // Polyline records sit 24 bytes apart in the block that CContGroup_Alloc hangs on player.
        CContPolyLine* l0 = (CContPolyLine*)g->player, l1 = (CContPolyLine*)(g->player + 24);
        l0->cnt = 3; l0->z = 1.5; CContPolyLine_Alloc(l0);
        l1->cnt = 2; l1->z = -2.0; CContPolyLine_Alloc(l1);
        for (int i = 0; i < 3; i++) { Pt(l0->player, i)->x = i + 0.25f; Pt(l0->player, i)->y = -i; }
        for (int i = 0; i < 2; i++) { Pt(l1->player, i)->x = 10 + i; Pt(l1->player, i)->y = 20 + i; }
        CBndValue* b = New<CBndValue>();
        b->pn = 7; b->htbl = 2; b->kt = 0.5f; b->w = 1.25f;
        CLineZokusei* z = New<CLineZokusei>();
        CLineZokusei_SetStartXY(z, 1, 2); CLineZokusei_SetEndXY(z, 3, 4); gfr(z, 5, 6); gfn(z, 11); gfo(z, 12); CLineZokusei_SetPn(z, 13); CLineZokusei_SetLs(z, 14); CLineZokusei_SetTbl(z, 15); CLineZokusei_SetKt(z, 0.75); CLineZokusei_SetH(z, 2.5); CLineZokusei_SetFl(z, 16);
        *((int*)z + 16) = 99; *((int*)z + 18) = 98;
        CCalArea* c = New<CCalArea>();
        CCalArea_SetOrigin(c, 100, 200); CCalArea_SetPit(c, 5); CCalArea_SetMesh2(c, 40); CCalArea_SetMesh(c, 30);
        ATL.CString* s = (ATL.CString*)CRuntime.OperatorNew(4);
        Mfc.StringAssign(s, Mfc.NewAnsi("Tokyo"));
        CContGroup_Serialize(g, w, 4); CBndValue_Serialize(b, w, 4); CLineZokusei_Serialize(z, w, 4); CCalArea_Serialize(c, w, 4);
        ArchiveWriteString(w, s);
        Mfc.CArchive_Close(w);
        // group 12 + lines (12 + 3 * 8) + (12 + 2 * 8), CBndValue 12, CLineZokusei 40, CCalArea 32, string 1 + 5
        byte[] bytes = ms.ToArray();
        // The parts add up as 12 + 36 + 28 + 12 + 40 + 32 + 6 = 166, so the string's length byte
        // sits at offset 160.
        Assert.Equal(166, bytes.Length);
        // MFC's archive writes a short string as a one-byte length followed by its characters,
        // with no terminator.
        Assert.Equal(new byte[] { 5, (byte)'T', (byte)'o', (byte)'k', (byte)'y', (byte)'o' }, bytes[160..]);

        // The read uses the same schema and the same call order as the write; any other order
        // would misread every field after the first difference.
        CArchive* r = Archive(new MemoryStream(bytes), 1);
        CContGroup* g2 = New<CContGroup>(); CBndValue* b2 = New<CBndValue>(); CLineZokusei* z2 = New<CLineZokusei>(); CCalArea* c2 = New<CCalArea>();
        CContGroup_Serialize(g2, r, 4); CBndValue_Serialize(b2, r, 4); CLineZokusei_Serialize(z2, r, 4); CCalArea_Serialize(c2, r, 4);
        Assert.Equal((2, 4, 9), (g2->cnt, g2->cntmax, g2->wnum));
        CContPolyLine* m0 = (CContPolyLine*)g2->player, m1 = (CContPolyLine*)(g2->player + 24);
        Assert.Equal((3, 1.5, 2, -2.0), (m0->cnt, m0->z, m1->cnt, m1->z));
        // Point 2 of the first line was stored as (2 + 0.25, −2), and the float x comes back
        // exactly.
        Assert.Equal((2.25f, -2f), (Pt(m0->player, 2)->x, Pt(m0->player, 2)->y));
        Assert.Equal((11f, 21f), (Pt(m1->player, 1)->x, Pt(m1->player, 1)->y));
        Assert.Equal((7, 2, 0.5f, 1.25f), (b2->pn, b2->htbl, b2->kt, b2->w));
        Assert.Equal((11, 12, 13, 14, 15, 16), (gfc(z2), gfd(z2), CLineZokusei_GetPn(z2), CLineZokusei_GetLs(z2), CLineZokusei_GetTbl(z2), CLineZokusei_GetFl(z2)));
        Assert.Equal((0.75, 2.5), (CLineZokusei_GetKt(z2), CLineZokusei_GetH(z2)));
        // The ints at byte offsets 64 and 72, set to 99 and 98 before storing, come back as 0, as
        // do the start, end and gfr coordinates checked next, so schema 4 does not carry them.
        Assert.Equal((0, 0), (*((int*)z2 + 16), *((int*)z2 + 18)));
        Assert.Equal((0d, 0d, 0d, 0d, 0d, 0d), (*((double*)z2 + 2), *((double*)z2 + 3), *((double*)z2 + 5), *((double*)z2 + 6), *((double*)z2 + 12), *((double*)z2 + 13)));
        // CCalArea's 32 bytes fit three doubles (origin x, y and pit) plus the two ints mesh2 and
        // mesh.
        Assert.Equal((100d, 200d, 5d, 40, 30), (c2->wkdx, c2->wkdy, c2->pit, c2->mesh2, c2->mesh));
    }

    [Fact]
    public void Version3LeavesTheFieldsItDoesNotHold()
    {
        var ms = new MemoryStream();
        CArchive* w = Archive(ms, 0);
        Mfc.CArchive_Write(w, 1.0); Mfc.CArchive_Write(w, 2.0);      // CBlockZokusei: the point only
        ArchiveWriteShort(w, 6);                                       // CBndValue: htbl only
        Mfc.CArchive_Write(w, 0.5f); Mfc.CArchive_Write(w, 0.25f);    // CCalValue: h and kd
        ms.Position = 0;
        // Schema 3 takes 16 + 2 + 8 = 26 bytes for these three records, which the position check
        // at the end confirms.
        CArchive* r = Archive(ms, 1);
        // W, pn, kt, w and dir are preset to values the stream does not hold, so any of them read
        // at schema 3 would show up as changed.
        CBlockZokusei* k = New<CBlockZokusei>(); CBlockZokusei_SetW(k, 7.5);
        CBndValue* b = New<CBndValue>(); b->pn = 9; b->kt = 3; b->w = 4;
        CCalValue* v = New<CCalValue>(); v->dir = 45;
        CBlockZokusei_Serialize(k, r, 3); CBndValue_Serialize(b, r, 3); CCalValue_Serialize(v, r, 3);
        Assert.Equal((1d, 2d, 7.5), (*((double*)k + 2), *((double*)k + 3), CBlockZokusei_GetW(k)));
        Assert.Equal(((short)9, (short)6, 3f, 4f), (b->pn, b->htbl, b->kt, b->w));
        Assert.Equal((0.5f, 0.25f, 45f), (v->h, v->kd, v->dir));
        Assert.Equal(26, ms.Position);
    }

    [Fact]
    public void ContGroupLoadMendsItsCounts()
    {
        var ms = new MemoryStream();
        CArchive* w = Archive(ms, 0);
        // First group: loading clamps cnt −1 and cntmax −4 to 0 and reads no lines, so only its 12
        // header bytes are consumed.
        ArchiveWriteInt(w, -1); ArchiveWriteInt(w, -4); ArchiveWriteInt(w, 3);
        ArchiveWriteInt(w, 2); ArchiveWriteInt(w, 1); ArchiveWriteInt(w, 0);
        ArchiveWriteInt(w, 0); Mfc.CArchive_Write(w, 1.5);
        ArchiveWriteInt(w, 1); Mfc.CArchive_Write(w, -2.0); Mfc.CArchive_Write(w, 3f); Mfc.CArchive_Write(w, 4f);
        ms.Position = 0;
        CArchive* r = Archive(ms, 1);
        CContGroup* none = New<CContGroup>();
        CContGroup_Serialize(none, r, 4);
        // player stays 0, so an empty group gets no line block.
        Assert.Equal((0, 0, 3, 0), (none->cnt, none->cntmax, none->wnum, none->player));
        Assert.Equal(12, ms.Position);
        CContGroup* two = New<CContGroup>();
        CContGroup_Serialize(two, r, 4);
        Assert.Equal((2, 2), (two->cnt, two->cntmax));
        CContPolyLine* l1 = (CContPolyLine*)(two->player + 24);
        Assert.Equal((1, -2.0, 3f, 4f), (l1->cnt, l1->z, Pt(l1->player, 0)->x, Pt(l1->player, 0)->y));
        Assert.Equal(ms.Length, ms.Position);
    }

    [Fact]
    public void PointsLoadWholeOrThrowEndOfFile()
    {
        // Two 24-byte point records, with x and y as the doubles at byte offsets 8 and 16 of each;
        // each point is written as 24 bytes, 48 in all.
        CPointD* p = (CPointD*)CRuntime.OperatorNew(48);
        *((double*)p + 1) = 1.5; *((double*)p + 2) = -2.5; *((double*)p + 4) = 3.5; *((double*)p + 5) = 4.5;
        var ms = new MemoryStream();
        SerializePoints(Archive(ms, 0), p, 2);
        byte[] bytes = ms.ToArray();
        Assert.Equal(48, bytes.Length);
        CPointD* q = (CPointD*)CRuntime.OperatorNew(48);
        SerializePoints(Archive(new MemoryStream(bytes), 1), q, 2);
        Assert.Equal((1.5, -2.5, 3.5, 4.5), (*((double*)q + 1), *((double*)q + 2), *((double*)q + 4), *((double*)q + 5)));
        // With one byte cut, the second point is short; the read throws cause 3, MFC's end-of-file
        // code, instead of loading part of a point.
        var e = Assert.Throws<Mfc.CArchiveException>(() => SerializePoints(Archive(new MemoryStream(bytes[..47]), 1), q, 2));
        Assert.Equal(3, e.Cause);
    }

    [Fact]
    public void AveAreaLoadSetsWNumAndEmptiesItsLines()
    {
        CAveArea* a = New<CAveArea>();
        // cntNow 7 and the two lines added below give the load something to clear.
        a->cnt = 3; a->cntNow = 7;
        CAveArea_AllocBuffer(a);
        CPointD* pt = New<CPointD>();
        for (int i = 0; i < 2; i++)
        {
            CPolyLine* line = New<CPolyLine>();
            CPolyLine_AddPoint(line, pt);
            CAveArea_AddLine(a, line);
        }
        Assert.Equal(2, CAveArea_GetCount(a));
        // An empty stream raises no end-of-file, so this load reads nothing from the stream. It
        // sets wNum to 9, zeroes cntNow and drops both lines while keeping the buffer that pline
        // points to.
        CAveArea_Serialize(a, Archive(new MemoryStream(), 1), 4);
        Assert.Equal((9, 0, 0), (a->wNum, a->cntNow, CAveArea_GetCount(a)));
        Assert.Equal(0, (int)CAveArea_GetHeadPosition(a));
        Assert.NotEqual(0, a->pline);

        var ms = new MemoryStream();
        CArchive* w = Archive(ms, 0);
        // 0xFFFF marks a new class, followed by its schema 4, the name's length 8 and the name
        // bytes, the way MFC's archive stores a class the first time it appears.
        Mfc.ArchiveWriteUShort(w, 0xFFFF); Mfc.ArchiveWriteUShort(w, 4); Mfc.ArchiveWriteUShort(w, 8);
        fixed (byte* n = Encoding.ASCII.GetBytes("CAveArea")) Mfc.ArchiveWrite(w, n, 8);
        ms.Position = 0;
        // slot is a 32-bit int that fxc fills with the address of the object it creates.
        int slot = 0;
        fxc(Archive(ms, 1), (CAveArea**)&slot);  // made afresh, with no window size yet
        Assert.Equal((0, 0), (((CAveArea*)slot)->wNum, CAveArea_GetCount((CAveArea*)slot)));
    }

    [Fact]
    public void FxcReadsTheSecondObjectByClassIndex()
    {
        var ms = new MemoryStream();
        CArchive* w = Archive(ms, 0);
        CBlkEr* e = New<CBlkEr>();
        // Two 24-byte elements with x and y at offsets 8 and 16; the first object carries (1, 2)
        // and (3, 4).
        e->cnt = 2; CBlkEr_Alloc(e);
        *(double*)(e->pcont + 8) = 1; *(double*)(e->pcont + 16) = 2; *(double*)(e->pcont + 32) = 3; *(double*)(e->pcont + 40) = 4;
        Mfc.ArchiveWriteUShort(w, 0xFFFF); Mfc.ArchiveWriteUShort(w, 4); Mfc.ArchiveWriteUShort(w, 6);
        fixed (byte* n = Encoding.ASCII.GetBytes("CBlkEr")) Mfc.ArchiveWrite(w, n, 6);
        CBlkEr_Serialize(e, w, 4);
        // 0x8001 is a class tag, 0x8000 plus index 1, the index MFC's archive gives the first
        // class it reads, so the second object is built from that class without its name.
        Mfc.ArchiveWriteUShort(w, 0x8001);
        // Only x of element 0 changes; its y stays 2 and comes back in the second object.
        e->cnt = 1; *(double*)(e->pcont + 8) = 5;
        CBlkEr_Serialize(e, w, 4);
        ms.Position = 0;
        CArchive* r = Archive(ms, 1);
        int* slots = (int*)CRuntime.OperatorNew(8);
        // fxc returns the archive, so the calls chain, and each stores a distinct new object in
        // its slot.
        fxc(fxc(r, (CBlkEr**)slots), (CBlkEr**)(slots + 1));
        CBlkEr* first = (CBlkEr*)slots[0], second = (CBlkEr*)slots[1];
        Assert.NotEqual(slots[0], slots[1]);
        Assert.Equal((2, 1d, 2d, 3d, 4d), (first->cnt, *(double*)(first->pcont + 8), *(double*)(first->pcont + 16), *(double*)(first->pcont + 32), *(double*)(first->pcont + 40)));
        Assert.Equal((1, 5d, 2d), (second->cnt, *(double*)(second->pcont + 8), *(double*)(second->pcont + 16)));
        Assert.Equal(ms.Length, ms.Position);
    }
}
