/*
 * Fixed-layout structs mirror native objects byte for byte, and the Module1 helpers read and write
 * them through raw pointers. Most helpers are plain getters and setters. Others allocate owned
 * arrays sized from a count field, where a failed allocation ends the process through exit(1), and
 * serialize through a CArchive. On store, serialization writes the scalar fields. On load, it
 * reads the count, allocates, and then walks the same element loop as the store path. Containers
 * keep their element arrays as int addresses and step through them by a fixed stride of 24, 32 or
 * 12 bytes. CDigitalMap also derives height and kd ranges over its cell table, and keeps per-cell
 * state bytes that the accept and reject helpers move from 2 to 1 or to 0.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Count plus the int address of a contiguous block of 24-byte entries, which are serialized one by
/// one as CPointD. Addresses live in int fields, so any buffer stored here must sit below the
/// 32-bit limit.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct CBlkEr
{
    public int pVtbl;  // vtable pointer (4 bytes)
    public int cnt;        // number of entries
    public int pcont;      // pointer to an array of 24-byte entries
}

[StructLayout(LayoutKind.Sequential)]
public struct CBlkXY
{
    public int pVtbl;  // vtable pointer (4 bytes)
    public int cnt;        // number of layers
    public int player;
    public int camera;
    public int pmondai;
}

[StructLayout(LayoutKind.Sequential)]
public struct CMoji
{
    public int cMoji;
    public int cnt;        // number of strings
    public int pn;
}

[StructLayout(LayoutKind.Explicit)]
public struct CCalArea
{
    [FieldOffset(0)] public IntPtr pVtbl;
    [FieldOffset(16)] public double wkdx;
    [FieldOffset(24)] public double wkdy;
    [FieldOffset(32)] public double pit;
    [FieldOffset(40)] public int mesh2;
    [FieldOffset(44)] public int mesh;
}

/// <summary>
/// Only the vtable is declared; the helpers reach the embedded point list by casting the address at
/// offset 4, and the 32-byte size reserves room for it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 32)]
public struct CPolyLine
{
    public int pVtbl;        // vtable pointer; the point list follows at offset 4
}

/// <summary>
/// The line list is embedded at offset 4 and reached by casting. pline is a separate heap buffer
/// with its own alloc and free helpers, so emptying the list does not touch it. cnt is the step
/// that NextWNum adds to wNum.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public struct CAveArea
{
    [FieldOffset(0)] public IntPtr pVtbl;   // the line list follows at offset 4
    [FieldOffset(32)] public int cntNow;
    [FieldOffset(36)] public int wNum;
    [FieldOffset(40)] public int cnt;
    [FieldOffset(44)] public int pline;
}

/// <summary>
/// One 32-byte cell of CDigitalMap's gtbl table. A negative pn excludes the cell from the height
/// range, and kd can be read raw or scaled by a caller-given height.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public struct CCalValue
{
    [FieldOffset(0)] public IntPtr pVtbl;
    [FieldOffset(8)] public float x;
    [FieldOffset(12)] public float y;
    [FieldOffset(16)] public short pn;
    [FieldOffset(20)] public float h;
    [FieldOffset(24)] public float kd;
    [FieldOffset(28)] public float dir;
}

/// <summary>
/// Boundary value whose load path depends on the archive version: only htbl is read for versions up
/// to 3.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public struct CBndValue
{
    [FieldOffset(0)] public IntPtr pVtbl;
    [FieldOffset(8)] public float x;
    [FieldOffset(12)] public float y;
    [FieldOffset(16)] public short pn;
    [FieldOffset(18)] public short htbl;
    [FieldOffset(20)] public float kt;
    [FieldOffset(24)] public float w;
}

/// <summary>
/// gtbl is the address of gtnum cells of 32 bytes each. buf holds four state bytes per cell and is
/// allocated lazily. The koudo and kd range fields are filled by the two Calc helpers, and calh
/// scales kd whenever a caller passes a nonzero sw.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public struct CDigitalMap
{
    [FieldOffset(0)] public IntPtr pVtbl;
    [FieldOffset(4)] public int gtnum;
    [FieldOffset(8)] public int htblnum;
    [FieldOffset(12)] public int strnum;
    [FieldOffset(16)] public double pit;
    [FieldOffset(24)] public int gtbl;               // pointer to CCalValue array (32 bytes each)
    [FieldOffset(28)] public int htbl;
    [FieldOffset(32)] public int strngtbl;           // string table
    [FieldOffset(36)] public int buf;
    [FieldOffset(40)] public int strbuf;
    [FieldOffset(48)] public float minkoudo;
    [FieldOffset(52)] public float maxkoudo;
    [FieldOffset(56)] public float minkd;
    [FieldOffset(60)] public float maxkd;
    [FieldOffset(64)] public double calh;
    [FieldOffset(72)] public int pmoji;
}

/// <summary>
/// clrl1_0..clrl1_3 and clrl2_0..clrl2_3 are each four consecutive doubles 8 bytes apart. The
/// indexed accessors treat them as two small arrays, while plclrl points to a separate heap array
/// of elsecont doubles.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public struct CContPara
{
    [FieldOffset(0)] public IntPtr pVtbl;
    [FieldOffset(8)] public double zh1;
    [FieldOffset(16)] public double zh2;
    [FieldOffset(24)] public double pitch;
    [FieldOffset(32)] public int elsecont;
    [FieldOffset(36)] public int plclrl;             // pointer to double array of elsecont entries
    [FieldOffset(40)] public double clrr1;
    [FieldOffset(48)] public double clrr2;
    [FieldOffset(56)] public double clrl1_0;
    [FieldOffset(64)] public double clrl1_1;
    [FieldOffset(72)] public double clrl1_2;
    [FieldOffset(80)] public double clrl1_3;
    [FieldOffset(88)] public double clrl2_0;
    [FieldOffset(96)] public double clrl2_1;
    [FieldOffset(104)] public double clrl2_2;
    [FieldOffset(112)] public double clrl2_3;
}

/// <summary>
/// pz, px and py are parallel arrays of gtnum entries each: 8-byte values in pz and 4-byte values
/// in px and py.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public struct CContHgtPos
{
    [FieldOffset(0)] public IntPtr pVtbl;
    [FieldOffset(4)] public int gtnum;
    [FieldOffset(8)] public int pz;                  // pointer to double array
    [FieldOffset(12)] public int px;                 // pointer to int array
    [FieldOffset(16)] public int py;                 // pointer to int array
}

[StructLayout(LayoutKind.Explicit)]
public struct CContPoint
{
    [FieldOffset(0)] public IntPtr pVtbl;
    [FieldOffset(8)] public float x;
    [FieldOffset(12)] public float y;
    [FieldOffset(16)] public short atr1;
    [FieldOffset(18)] public short atr2;
    [FieldOffset(20)] public short atr3;
}

/// <summary>
/// 24-byte element of a CContGroup line array. player addresses cnt CContPoint entries of 24 bytes
/// each.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public struct CContPolyLine
{
    [FieldOffset(0)] public IntPtr pVtbl;
    [FieldOffset(4)] public int cnt;
    [FieldOffset(8)] public double z;
    [FieldOffset(16)] public int player;            // pointer to CContPoint array (24 bytes each)
}

/// <summary>
/// cnt counts the lines in use and cntmax counts the lines allocated. Getters check indices against
/// cnt, setters check them against cntmax.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public struct CContGroup
{
    [FieldOffset(0)] public IntPtr pVtbl;
    [FieldOffset(24)] public int cnt;
    [FieldOffset(28)] public int cntmax;
    [FieldOffset(32)] public int wnum;
    [FieldOffset(36)] public int player;            // pointer to CContPolyLine array (24 bytes each)
}

[StructLayout(LayoutKind.Sequential)]
public struct CHCheckPoint
{
    public int pVtbl;
    public int cnt;
}

/// <summary>
/// pbuf1 and pbuf2 are parallel int buffers, each holding cnt entries.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct CHCheckLine
{
    public int pVtbl;
    public int cnt;
    public float z1;
    public float z2;
    public int pbuf1;              // pointer to int array
    public int pbuf2;              // pointer to int array
}

[StructLayout(LayoutKind.Sequential)]
public struct CTriLineZokusei
{
    public int pVtbl;
    public int stpnt;
    public int edpnt;
}

/// <summary>
/// pzokusei addresses cnt CTriLineZokusei records of 12 bytes each, serialized one after another.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct CTriLine
{
    public int pVtbl;
    public int cnt;
    public int pzokusei;           // pointer to CTriLineZokusei array (12 bytes each)
}

internal partial class Module1
{
    internal static unsafe void CBlkEr_SetCount(CBlkEr* a, int cnt)
    {
        a->cnt = cnt;
    }

    /// <summary>
    /// The base object part is serialized first. The count is then written or read, and on load it
    /// must be read before CBlkEr_Alloc sizes pcont from it.
    /// </summary>
    internal static unsafe void CBlkEr_Serialize(CBlkEr* a, CArchive* archive, uint ver)
    {
        CObject_Serialize((CObject*)a, archive);
        if (ArchiveIsStoring(archive) != 0)
        {
            ArchiveWriteInt(archive, a->cnt);
        }
        else
        {
            ArchiveReadInt(archive, &a->cnt);
            CBlkEr_Alloc(a);
        }
        // The same loop runs in both directions, after allocation on load. Entry i sits at pcont +
        // i*24; for example, entry 2 starts 48 bytes in.
        for (int i = 0; i < a->cnt; i++)
        {
            CPointD_Serialize((CPointD*)(a->pcont + i * 24), archive, ver);
        }
    }

    internal static unsafe int CBlkXY_GetCount(CBlkXY* a)
    {
        return a->cnt;
    }

    internal static unsafe void CBlkXY_SetCount(CBlkXY* a, int cnt)
    {
        a->cnt = cnt;
    }

    internal static unsafe int CMoji_GetCount(CMoji* a)
    {
        return a->cnt;
    }

    internal static unsafe void CMoji_SetPn(CMoji* a, int pn)
    {
        a->pn = pn;
    }

    /// <summary>
    /// pit is set to 1 rather than 0, so a reset area has a unit pitch, while the origin and both
    /// mesh counts are cleared.
    /// </summary>
    internal static unsafe void CCalArea_Reset(CCalArea* a)
    {
        a->wkdx = 0d;
        a->wkdy = 0d;
        a->pit = 1d;
        a->mesh2 = 0;
        a->mesh = 0;
    }

    internal static unsafe double CCalArea_GetPit(CCalArea* a)
    {
        return a->pit;
    }

    internal static unsafe int CCalArea_GetMesh2(CCalArea* a)
    {
        return a->mesh2;
    }

    internal static unsafe int CCalArea_GetMesh(CCalArea* a)
    {
        return a->mesh;
    }

    /// <summary>
    /// The CCalArea setters store their arguments without validation and return true in every case.
    /// </summary>
    internal static unsafe bool CCalArea_SetOrigin(CCalArea* a, double x, double y)
    {
        a->wkdx = x;
        a->wkdy = y;
        return true;
    }

    internal static unsafe bool CCalArea_SetPit(CCalArea* a, double pit)
    {
        a->pit = pit;
        return true;
    }

    internal static unsafe bool CCalArea_SetMesh2(CCalArea* a, int ms)
    {
        a->mesh2 = ms;
        return true;
    }

    internal static unsafe bool CCalArea_SetMesh(CCalArea* a, int ms)
    {
        a->mesh = ms;
        return true;
    }

    internal static unsafe void CCalArea_Serialize(CCalArea* a, CArchive* archive, uint ver)
    {
        CObject_Serialize((CObject*)a, archive);
        CPointD_Serialize((CPointD*)((byte*)a + 8), archive, ver);
        if (ArchiveIsStoring(archive) != 0)
        {
            CArchive_Write(archive, a->pit);
            // The value ArchiveWriteInt returns is used as the archive for the second write, so
            // mesh2 is stored before mesh. The load branch reads the two fields in that same
            // order.
            ArchiveWriteInt(ArchiveWriteInt(archive, a->mesh2), a->mesh);
        }
        else
        {
            CArchive_Read(archive, &a->pit);
            ArchiveReadInt(ArchiveReadInt(archive, &a->mesh2), &a->mesh);
        }
    }

    /// <summary>
    /// The emptiness check returns 0 before asking the list for its count. The list lives inside
    /// the object at offset 4.
    /// </summary>
    internal static unsafe int CPolyLine_GetCount(CPolyLine* a)
    {
        PointList* list = (PointList*)((byte*)a + 4);
        if (PointListIsEmpty(list) != 0)
        {
            return 0;
        }
        return PointListGetCount(list);
    }

    internal static unsafe void CPolyLine_AddPoint(CPolyLine* a, CPointD* aPoint)
    {
        PointListAddTail((PointList*)((byte*)a + 4), aPoint);
    }

    internal static unsafe __POSITION* CPolyLine_GetHeadPosition(CPolyLine* a)
    {
        return PointListGetHeadPosition((PointList*)((byte*)a + 4));
    }

    internal static unsafe __POSITION* CPolyLine_GetTailPosition(CPolyLine* a)
    {
        return PointListGetTailPosition((PointList*)((byte*)a + 4));
    }

    internal static unsafe void PolyLineTypedList_Destruct(PolyLineList* a)
    {
        PolyLineTypedListBase_Destruct(a);
    }

    internal static unsafe void PolyLineTypedListBase_Destruct(PolyLineList* a)
    {
        CObList_Destruct((CObList*)a);
    }

    /// <summary>
    /// Only the load path does anything beyond the base serialization. It rebuilds the working
    /// state from the counters already in the object rather than reading fields of its own.
    /// </summary>
    internal static unsafe void CAveArea_Serialize(CAveArea* a, CArchive* archive, uint ver)
    {
        CObject_Serialize((CObject*)a, archive);
        if (ArchiveIsStoring(archive) == 0)
        {
            // Rounds cntNow down to a multiple of cnt and then adds one more cnt. With cntNow 7
            // and cnt 3, this gives 7/3 = 2, times 3 is 6, plus 3 is 9; cntNow 6 also gives 9. A
            // cnt of 0 yields 0 instead of dividing by zero.
            a->wNum = a->cnt == 0 ? 0 : a->cntNow / a->cnt * a->cnt + a->cnt;
            // The order matters. wNum must be computed before CAveArea_Reset zeroes cntNow. The
            // old pline buffer is released before AllocBuffer replaces its address, and then the
            // embedded line list is emptied.
            CAveArea_FreeLine(a);
            CAveArea_AllocBuffer(a);
            CAveArea_RemoveAll(a);
            CAveArea_Reset(a);
        }
    }

    /// <summary>
    /// The embedded list is checked for emptiness first, in which case 0 is returned without asking
    /// it for its count.
    /// </summary>
    internal static unsafe int CAveArea_GetCount(CAveArea* a)
    {
        CObList* list = (CObList*)((byte*)a + 4);
        if (ObListIsEmpty(list) != 0)
        {
            return 0;
        }
        return ObListGetCount(list);
    }

    internal static unsafe void CAveArea_AddLine(CAveArea* a, CPolyLine* pline)
    {
        PolyLineListAddTail((PolyLineList*)((byte*)a + 4), pline);
    }

    /// <summary>
    /// pline is cleared after being passed to ild, so a repeated call, or a later AllocBuffer,
    /// starts from 0.
    /// </summary>
    internal static unsafe void CAveArea_FreeLine(CAveArea* a)
    {
        if (a->pline != 0)
        {
            ild((void*)a->pline);
            a->pline = 0;
        }
    }

    internal static unsafe __POSITION* CAveArea_GetHeadPosition(CAveArea* a)
    {
        return ObListGetHeadPosition((CObList*)((byte*)a + 4));
    }

    /// <summary>
    /// PolyLineListGetNext returns the address of the stored element, which holds the line's
    /// address as an int, so it is dereferenced once before the cast. The call also advances *aPos,
    /// leaving it null after the last line.
    /// </summary>
    internal static unsafe CPolyLine* CAveArea_GetNextLine(CAveArea* a, __POSITION** aPos)
    {
        return (CPolyLine*)*(int*)PolyLineListGetNext((PolyLineList*)((byte*)a + 4), aPos);
    }

    internal static unsafe int CAveArea_GetCntNow(CAveArea* a)
    {
        return a->cntNow;
    }

    internal static unsafe void CAveArea_SetCntNow(CAveArea* a, int cnt)
    {
        a->cntNow = cnt;
    }

    internal static unsafe int CAveArea_GetWNum(CAveArea* a)
    {
        return a->wNum;
    }

    /// <summary>
    /// Moves wNum forward by one window of cnt; for example, wNum 9 with cnt 3 becomes 12.
    /// </summary>
    internal static unsafe void CAveArea_NextWNum(CAveArea* a)
    {
        a->wNum = a->wNum + a->cnt;
    }

    internal static unsafe void CCalValue_SetXY(CCalValue* a, float x, float y)
    {
        a->x = x;
        a->y = y;
    }

    internal static unsafe short CCalValue_GetPn(CCalValue* a)
    {
        return a->pn;
    }

    internal static unsafe void CCalValue_SetPn(CCalValue* a, short pn)
    {
        a->pn = pn;
    }

    internal static unsafe float CCalValue_GetH(CCalValue* a)
    {
        return a->h;
    }

    internal static unsafe void CCalValue_SetH(CCalValue* a, float h)
    {
        a->h = h;
    }

    /// <summary>
    /// With sw 0 the stored kd is returned. Any other sw multiplies it by h; for example, kd 0.5
    /// and h 10 give 5.
    /// </summary>
    internal static unsafe double CCalValue_GetKd(CCalValue* a, int sw, double h)
    {
        if (sw == 0)
        {
            return a->kd;
        }
        return a->kd * h;
    }

    internal static unsafe void CCalValue_SetKd(CCalValue* a, float kd)
    {
        a->kd = kd;
    }

    internal static unsafe float CCalValue_GetDir(CCalValue* a)
    {
        return a->dir;
    }

    internal static unsafe void CCalValue_SetDir(CCalValue* a, float dir)
    {
        a->dir = dir;
    }

    internal static unsafe CCalValue* CCalValue_Assign(CCalValue* a, CCalValue* second)
    {
        CPointF_Assign((CPointF*)((byte*)a + 4), (CPointF*)((byte*)second + 4));
        a->pn = second->pn;
        a->h = second->h;
        a->kd = second->kd;
        a->dir = second->dir;
        return a;
    }

    /// <summary>
    /// The store path writes h, kd and dir unconditionally. The load path always reads h and kd,
    /// but reads dir only for archive versions above 3, leaving dir unchanged for older archives.
    /// </summary>
    internal static unsafe void CCalValue_Serialize(CCalValue* a, CArchive* archive, uint ver)
    {
        CObject_Serialize((CObject*)a, archive);
        if (ArchiveIsStoring(archive) != 0)
        {
            CArchive_Write(archive, a->h);
            CArchive_Write(archive, a->kd);
            CArchive_Write(archive, a->dir);
        }
        else
        {
            CArchive_Read(archive, &a->h);
            CArchive_Read(archive, &a->kd);
            if (ver > 3u)
            {
                CArchive_Read(archive, &a->dir);
            }
        }
    }

    internal static unsafe void CBndValue_SetXY(CBndValue* a, float x, float y)
    {
        a->x = x;
        a->y = y;
    }

    internal static unsafe short CBndValue_GetPn(CBndValue* a)
    {
        return a->pn;
    }

    internal static unsafe void CBndValue_SetPn(CBndValue* a, short pn)
    {
        a->pn = pn;
    }

    internal static unsafe short CBndValue_GetHtbl(CBndValue* a)
    {
        return a->htbl;
    }

    internal static unsafe void CBndValue_SetHtbl(CBndValue* a, short htbl)
    {
        a->htbl = htbl;
    }

    internal static unsafe float CBndValue_GetKt(CBndValue* a)
    {
        return a->kt;
    }

    internal static unsafe void CBndValue_SetKt(CBndValue* a, float kt)
    {
        a->kt = kt;
    }

    internal static unsafe float CBndValue_GetW(CBndValue* a)
    {
        return a->w;
    }

    internal static unsafe void CBndValue_SetW(CBndValue* a, float w)
    {
        a->w = w;
    }

    internal static unsafe CBndValue* CBndValue_Assign(CBndValue* a, CBndValue* second)
    {
        CPointF_Assign((CPointF*)((byte*)a + 4), (CPointF*)((byte*)second + 4));
        a->pn = second->pn;
        a->htbl = second->htbl;
        a->kt = second->kt;
        a->w = second->w;
        return a;
    }

    /// <summary>
    /// Store writes pn and htbl as shorts, then kt and w.
    /// </summary>
    internal static unsafe void CBndValue_Serialize(CBndValue* a, CArchive* archive, uint ver)
    {
        CObject_Serialize((CObject*)a, archive);
        if (ArchiveIsStoring(archive) != 0)
        {
            ArchiveWriteShort(archive, a->pn);
            ArchiveWriteShort(archive, a->htbl);
            CArchive_Write(archive, a->kt);
            CArchive_Write(archive, a->w);
        }
        else
        {
            // Archives of version 3 or lower are read with only htbl, so pn, kt and w keep
            // whatever values they had before the load.
            if (ver > 3u)
            {
                ArchiveReadShort(archive, &a->pn);
            }
            ArchiveReadShort(archive, &a->htbl);
            if (ver > 3u)
            {
                CArchive_Read(archive, &a->kt);
            }
            if (ver > 3u)
            {
                CArchive_Read(archive, &a->w);
            }
        }
    }

    internal static unsafe int CDigitalMap_GetGtNum(CDigitalMap* a)
    {
        return a->gtnum;
    }

    internal static unsafe void CDigitalMap_SetGtNum(CDigitalMap* a, int cnt)
    {
        a->gtnum = cnt;
    }

    internal static unsafe int CDigitalMap_GetHtblNum(CDigitalMap* a)
    {
        return a->htblnum;
    }

    internal static unsafe void CDigitalMap_SetHtblNum(CDigitalMap* a, int cnt)
    {
        a->htblnum = cnt;
    }

    internal static unsafe int CDigitalMap_GetStrNum(CDigitalMap* a)
    {
        return a->strnum;
    }

    internal static unsafe void CDigitalMap_SetStrNum(CDigitalMap* a, int cnt)
    {
        a->strnum = cnt;
    }

    internal static unsafe double CDigitalMap_GetPit(CDigitalMap* a)
    {
        return a->pit;
    }

    internal static unsafe void CDigitalMap_SetPit(CDigitalMap* a, double pit)
    {
        a->pit = pit;
    }

    /// <summary>
    /// Each Free helper passes its buffer to ild only when the field is nonzero, then zeroes the
    /// field so a second call does nothing.
    /// </summary>
    internal static unsafe void CDigitalMap_FreeHtbl(CDigitalMap* a)
    {
        if (a->htbl != 0)
        {
            ild((void*)a->htbl);
            a->htbl = 0;
        }
    }

    internal static unsafe void CDigitalMap_FreeStrngTbl(CDigitalMap* a)
    {
        if (a->strngtbl != 0)
        {
            ild((void*)a->strngtbl);
            a->strngtbl = 0;
        }
    }

    internal static unsafe void CDigitalMap_FreeBuf(CDigitalMap* a)
    {
        if (a->buf != 0)
        {
            ild((void*)a->buf);
            a->buf = 0;
        }
    }

    internal static unsafe void CDigitalMap_FreeStrBuf(CDigitalMap* a)
    {
        if (a->strbuf != 0)
        {
            ild((void*)a->strbuf);
            a->strbuf = 0;
        }
    }

    /// <summary>
    /// Scans every cell of gtbl and keeps the highest and lowest h among cells whose pn is not
    /// negative.
    /// </summary>
    internal static unsafe void CDigitalMap_CalcKoudoRange(CDigitalMap* a)
    {
        // The sentinels start inverted, max at -999999 and min at 999999, so the first counted
        // cell replaces both.
        a->maxkoudo = -999999f;
        a->minkoudo = 999999f;
        for (int i = 0; i < a->gtnum; i++)
        {
            // Cells are 32 bytes apart, so cell i starts at gtbl + i*32; for example, cell 3
            // starts at byte 96.
            CCalValue* value = (CCalValue*)(a->gtbl + i * 32);
            if (CCalValue_GetPn(value) < 0)
            {
                continue;
            }
            if (a->maxkoudo < CCalValue_GetH(value))
            {
                a->maxkoudo = CCalValue_GetH(value);
            }
            if (a->minkoudo > CCalValue_GetH(value))
            {
                a->minkoudo = CCalValue_GetH(value);
            }
        }
        // The bounds remain inverted only when no cell was counted, such as when gtnum is 0 or
        // every pn is negative. Both values then become 0.
        if (a->maxkoudo < a->minkoudo)
        {
            a->maxkoudo = 0f;
            a->minkoudo = 0f;
        }
    }

    /// <summary>
    /// Unlike the height scan, this one includes cells with a negative pn. It reads kd with sw 0,
    /// so calh does not affect the stored range.
    /// </summary>
    internal static unsafe void CDigitalMap_CalcKdRange(CDigitalMap* a)
    {
        // The sentinels are ±99999.9 and are held in doubles until the final store into the float
        // fields.
        double max = -99999.9;
        double min = 99999.9;
        for (int i = 0; i < a->gtnum; i++)
        {
            CCalValue* value = (CCalValue*)(a->gtbl + i * 32);
            if (max < CCalValue_GetKd(value, 0, a->calh))
            {
                max = CCalValue_GetKd(value, 0, a->calh);
            }
            if (min > CCalValue_GetKd(value, 0, a->calh))
            {
                min = CCalValue_GetKd(value, 0, a->calh);
            }
        }
        // An empty table leaves max below min, and both then fall back to 0.
        if (max < min)
        {
            max = 0d;
            min = 0d;
        }
        a->maxkd = (float)max;
        a->minkd = (float)min;
    }

    internal static unsafe float CDigitalMap_GetMinKoudo(CDigitalMap* a)
    {
        return a->minkoudo;
    }

    internal static unsafe float CDigitalMap_GetMaxKoudo(CDigitalMap* a)
    {
        return a->maxkoudo;
    }

    /// <summary>
    /// sw 0 returns the stored minimum. Any other sw scales it by calh; for example, minkd 0.2 with
    /// calh 50 gives 10.
    /// </summary>
    internal static unsafe double CDigitalMap_GetMinKd(CDigitalMap* a, int sw)
    {
        if (sw == 0)
        {
            return a->minkd;
        }
        return a->minkd * a->calh;
    }

    internal static unsafe double CDigitalMap_GetMaxKd(CDigitalMap* a, int sw)
    {
        if (sw == 0)
        {
            return a->maxkd;
        }
        return a->maxkd * a->calh;
    }

    internal static unsafe double CDigitalMap_GetCalH(CDigitalMap* a)
    {
        return a->calh;
    }

    internal static unsafe void CDigitalMap_SetCalH(CDigitalMap* a, double h)
    {
        a->calh = h;
    }

    internal static unsafe void CDigitalMap_SetMinKoudo(CDigitalMap* a, float h)
    {
        a->minkoudo = h;
    }

    internal static unsafe void CDigitalMap_SetMaxKoudo(CDigitalMap* a, float h)
    {
        a->maxkoudo = h;
    }

    internal static unsafe void CDigitalMap_SetMinKd(CDigitalMap* a, float kd)
    {
        a->minkd = kd;
    }

    internal static unsafe void CDigitalMap_SetMaxKd(CDigitalMap* a, float kd)
    {
        a->maxkd = kd;
    }

    internal static unsafe int CDigitalMap_GetMoji(CDigitalMap* a)
    {
        return a->pmoji;
    }

    internal static unsafe void CDigitalMap_SetMoji(CDigitalMap* a, int cnt)
    {
        a->pmoji = cnt;
    }

    /// <summary>
    /// For every cell, a state of 2 in the channel chosen by sw becomes 1. sw 0 and 1 select their
    /// own channels, and any other value selects channel 2. The reads return 0 when buf is
    /// unallocated, so with no states ever written nothing changes.
    /// </summary>
    internal static unsafe void CDigitalMap_AcceptPending(CDigitalMap* a, int sw)
    {
        int count = CDigitalMap_GetGtNum(a);
        for (int i = 0; i < count; i++)
        {
            if (sw == 0)
            {
                if (CDigitalMap_GetState0(a, i) == 2)
                {
                    CDigitalMap_SetState0(a, i, 1);
                }
            }
            else if (sw == 1)
            {
                if (CDigitalMap_GetState1(a, i) == 2)
                {
                    CDigitalMap_SetState1(a, i, 1);
                }
            }
            else
            {
                if (CDigitalMap_GetState2(a, i) == 2)
                {
                    CDigitalMap_SetState2(a, i, 1);
                }
            }
        }
    }

    /// <summary>
    /// Mirror of AcceptPending. State 2 in the selected channel is set to 0 instead of 1, and
    /// states 0 and 1 are left alone.
    /// </summary>
    internal static unsafe void CDigitalMap_RejectPending(CDigitalMap* a, int sw)
    {
        int count = CDigitalMap_GetGtNum(a);
        for (int i = 0; i < count; i++)
        {
            if (sw == 0)
            {
                if (CDigitalMap_GetState0(a, i) == 2)
                {
                    CDigitalMap_SetState0(a, i, 0);
                }
            }
            else if (sw == 1)
            {
                if (CDigitalMap_GetState1(a, i) == 2)
                {
                    CDigitalMap_SetState1(a, i, 0);
                }
            }
            else
            {
                if (CDigitalMap_GetState2(a, i) == 2)
                {
                    CDigitalMap_SetState2(a, i, 0);
                }
            }
        }
    }

    /// <summary>
    /// Nothing is allocated when elsecont is 0 or negative, and plclrl then keeps its current
    /// value.
    /// </summary>
    internal static unsafe void CContPara_Alloc(CContPara* a)
    {
        if (a->elsecont > 0)
        {
            uint count = (uint)a->elsecont;
            // Byte size of elsecont doubles, clamped to uint.MaxValue once the product would
            // overflow. 536870911 * 8 = 4294967288 still fits, while one more element would not.
            uint size = count <= 536870911u ? count * 8u : uint.MaxValue;
            a->plclrl = (int)OperatorNew(size);
            if (a->plclrl == 0)
            {
                exit(1);
            }
        }
    }

    internal static unsafe void CContPara_Free(CContPara* a)
    {
        if (a->plclrl != 0)
        {
            ild((void*)a->plclrl);
            a->plclrl = 0;
        }
    }

    internal static unsafe double CContPara_GetZ1(CContPara* a)
    {
        return a->zh1;
    }

    internal static unsafe double CContPara_GetZ2(CContPara* a)
    {
        return a->zh2;
    }

    internal static unsafe double CContPara_GetPitch(CContPara* a)
    {
        return a->pitch;
    }

    internal static unsafe int CContPara_GetElseCont(CContPara* a)
    {
        return a->elsecont;
    }

    internal static unsafe double* CContPara_GetElseList(CContPara* a)
    {
        return (double*)a->plclrl;
    }

    internal static unsafe double CContPara_GetClrR1(CContPara* a)
    {
        return a->clrr1;
    }

    internal static unsafe double CContPara_GetClrR2(CContPara* a)
    {
        return a->clrr2;
    }

    /// <summary>
    /// Indexes the four doubles that start at clrl1_0, so index 0..3 reaches clrl1_0..clrl1_3. The
    /// index is not checked, so callers must keep it in that range.
    /// </summary>
    internal static unsafe double CContPara_GetClrL1(CContPara* a, int index)
    {
        return (&a->clrl1_0)[index];
    }

    internal static unsafe double CContPara_GetClrL2(CContPara* a, int index)
    {
        return (&a->clrl2_0)[index];
    }

    internal static unsafe void CContPara_SetZ1(CContPara* a, double z1)
    {
        a->zh1 = z1;
    }

    internal static unsafe void CContPara_SetZ2(CContPara* a, double z2)
    {
        a->zh2 = z2;
    }

    internal static unsafe void CContPara_SetPitch(CContPara* a, double pitch)
    {
        a->pitch = pitch;
    }

    internal static unsafe void CContPara_SetElseCont(CContPara* a, int elsecnt)
    {
        a->elsecont = elsecnt;
    }

    internal static unsafe void CContPara_SetClrR1(CContPara* a, double clrr1)
    {
        a->clrr1 = clrr1;
    }

    internal static unsafe void CContPara_SetClrR2(CContPara* a, double clrr2)
    {
        a->clrr2 = clrr2;
    }

    /// <summary>
    /// Writes one of the four consecutive clrl1 doubles by index, which the caller must keep within
    /// 0..3. SetClrL2 does the same for the clrl2 group.
    /// </summary>
    internal static unsafe void CContPara_SetClrL1(CContPara* a, int index, double clrl1)
    {
        (&a->clrl1_0)[index] = clrl1;
    }

    internal static unsafe void CContPara_SetClrL2(CContPara* a, int index, double clrl2)
    {
        (&a->clrl2_0)[index] = clrl2;
    }

    internal static unsafe int CContHgtPos_GetGtNum(CContHgtPos* a)
    {
        return a->gtnum;
    }

    internal static unsafe void CContHgtPos_SetGtNum(CContHgtPos* a, int cnt)
    {
        a->gtnum = cnt;
    }

    /// <summary>
    /// All three arrays are sized from the same gtnum. The process exits if any of the three
    /// allocations returns 0.
    /// </summary>
    internal static unsafe void CContHgtPos_Alloc(CContHgtPos* a)
    {
        if (a->gtnum > 0)
        {
            uint count = (uint)a->gtnum;
            // The clamp thresholds match the element sizes. 536870911 * 8 and 1073741823 * 4 are
            // the largest products that stay within a uint, and any larger count requests
            // uint.MaxValue.
            a->pz = (int)OperatorNew(count <= 536870911u ? count * 8u : uint.MaxValue);
            if (a->pz == 0)
            {
                exit(1);
            }
            count = (uint)a->gtnum;
            a->px = (int)OperatorNew(count <= 1073741823u ? count * 4u : uint.MaxValue);
            if (a->px == 0)
            {
                exit(1);
            }
            count = (uint)a->gtnum;
            a->py = (int)OperatorNew(count <= 1073741823u ? count * 4u : uint.MaxValue);
            if (a->py == 0)
            {
                exit(1);
            }
        }
    }

    /// <summary>
    /// Each of the three buffers is handled on its own, so a partly allocated object, for example
    /// with only pz set, can also be released.
    /// </summary>
    internal static unsafe void CContHgtPos_Free(CContHgtPos* a)
    {
        if (a->pz != 0)
        {
            ild((void*)a->pz);
            a->pz = 0;
        }
        if (a->px != 0)
        {
            ild((void*)a->px);
            a->px = 0;
        }
        if (a->py != 0)
        {
            ild((void*)a->py);
            a->py = 0;
        }
    }

    internal static unsafe CContPoint* CContPoint_Assign(CContPoint* a, CContPoint* second)
    {
        CPointF_Assign((CPointF*)((byte*)a + 4), (CPointF*)((byte*)second + 4));
        a->atr1 = second->atr1;
        a->atr2 = second->atr2;
        a->atr3 = second->atr3;
        return a;
    }

    internal static unsafe void CContPoint_Serialize(CContPoint* a, CArchive* archive, uint ver)
    {
        CObject_Serialize((CObject*)a, archive);
        CPointF_Serialize((CPointF*)((byte*)a + 4), archive, ver);
    }

    internal static unsafe int CContPolyLine_GetCount(CContPolyLine* a)
    {
        return a->cnt;
    }

    internal static unsafe void CContPolyLine_SetCount(CContPolyLine* a, int cnt)
    {
        a->cnt = cnt;
    }

    internal static unsafe double CContPolyLine_GetZ(CContPolyLine* a)
    {
        return a->z;
    }

    internal static unsafe void CContPolyLine_SetZ(CContPolyLine* a, double z)
    {
        a->z = z;
    }

    /// <summary>
    /// The point array's address is copied rather than its contents, so afterwards both lines refer
    /// to the same CContPoint buffer.
    /// </summary>
    internal static unsafe CContPolyLine* CContPolyLine_Assign(CContPolyLine* a, CContPolyLine* second)
    {
        a->cnt = second->cnt;
        a->z = second->z;
        a->player = second->player;
        return a;
    }

    /// <summary>
    /// Load reads cnt and z, then allocates cnt points of 24 bytes before the shared loop
    /// serializes each one. On store, the loop follows the count and z.
    /// </summary>
    internal static unsafe void CContPolyLine_Serialize(CContPolyLine* a, CArchive* archive, uint ver)
    {
        CObject_Serialize((CObject*)a, archive);
        if (ArchiveIsStoring(archive) != 0)
        {
            ArchiveWriteInt(archive, a->cnt);
            CArchive_Write(archive, a->z);
        }
        else
        {
            ArchiveReadInt(archive, &a->cnt);
            CArchive_Read(archive, &a->z);
            CContPolyLine_Alloc(a);
        }
        for (int i = 0; i < a->cnt; i++)
        {
            // Point i starts at player + i*24 and is serialized through its CPointF part at offset
            // 4.
            CContPoint_Serialize((CContPoint*)(a->player + i * 24), archive, ver);
        }
    }

    internal static unsafe int CContGroup_GetCount(CContGroup* a)
    {
        return a->cnt;
    }

    internal static unsafe void CContGroup_SetCount(CContGroup* a, int cnt)
    {
        a->cnt = cnt;
    }

    internal static unsafe int CContGroup_GetCountMax(CContGroup* a)
    {
        return a->cntmax;
    }

    internal static unsafe void CContGroup_SetCountMax(CContGroup* a, int cnt)
    {
        a->cntmax = cnt;
    }

    internal static unsafe void CContGroup_SetWNum(CContGroup* a, int cnt)
    {
        a->wnum = cnt;
    }

    /// <summary>
    /// Reads are limited to the cnt lines in use; an index outside 0..cnt-1 gives 0 rather than
    /// touching memory.
    /// </summary>
    internal static unsafe int CContGroup_GetLineCount(CContGroup* a, int index)
    {
        if (index < 0 || index >= a->cnt)
        {
            return 0;
        }
        return CContPolyLine_GetCount((CContPolyLine*)(a->player + index * 24));
    }

    /// <summary>
    /// Writes are limited by cntmax, the allocated capacity, so a line beyond cnt can be prepared
    /// before cnt is raised. Other indices are ignored.
    /// </summary>
    internal static unsafe void CContGroup_SetLineCount(CContGroup* a, int index, int cnt)
    {
        if (index >= 0 && index < a->cntmax)
        {
            CContPolyLine_SetCount((CContPolyLine*)(a->player + index * 24), cnt);
        }
    }

    /// <summary>
    /// Allocates the point buffer of a single line, using the count already set on that line
    /// through SetLineCount.
    /// </summary>
    internal static unsafe void CContGroup_AllocLine(CContGroup* a, int index)
    {
        if (index >= 0 && index < a->cntmax)
        {
            CContPolyLine_Alloc((CContPolyLine*)(a->player + index * 24));
        }
    }

    /// <summary>
    /// Same bounds as GetLineCount: 0.0 is returned for an index outside the lines in use.
    /// </summary>
    internal static unsafe double CContGroup_GetLineZ(CContGroup* a, int index)
    {
        if (index < 0 || index >= a->cnt)
        {
            return 0d;
        }
        return CContPolyLine_GetZ((CContPolyLine*)(a->player + index * 24));
    }

    internal static unsafe void CContGroup_SetLineZ(CContGroup* a, int index, double z)
    {
        if (index >= 0 && index < a->cntmax)
        {
            CContPolyLine_SetZ((CContPolyLine*)(a->player + index * 24), z);
        }
    }

    /// <summary>
    /// All three counters are written or read in the order cnt, cntmax, wnum. Only cnt lines are
    /// serialized, even when cntmax is larger.
    /// </summary>
    internal static unsafe void CContGroup_Serialize(CContGroup* a, CArchive* archive, uint ver)
    {
        CObject_Serialize((CObject*)a, archive);
        if (ArchiveIsStoring(archive) != 0)
        {
            ArchiveWriteInt(archive, a->cnt);
            ArchiveWriteInt(archive, a->cntmax);
            ArchiveWriteInt(archive, a->wnum);
        }
        else
        {
            ArchiveReadInt(archive, &a->cnt);
            ArchiveReadInt(archive, &a->cntmax);
            ArchiveReadInt(archive, &a->wnum);
            // The loaded counts are normalized before allocation: a negative cnt becomes 0, and
            // cntmax is raised to at least cnt so the buffer covers every serialized line. For
            // example, cnt 5 with cntmax 3 gives cntmax 5.
            if (a->cnt < 0)
            {
                a->cnt = 0;
            }
            if (a->cntmax < a->cnt)
            {
                a->cntmax = a->cnt;
            }
            CContGroup_Alloc(a);
        }
        for (int i = 0; i < a->cnt; i++)
        {
            // Line i starts at player + i*24, and each line then serializes its own points.
            CContPolyLine_Serialize((CContPolyLine*)(a->player + i * 24), archive, ver);
        }
    }

    internal static unsafe int CHCheckPoint_GetCount(CHCheckPoint* a)
    {
        return a->cnt;
    }

    internal static unsafe void CHCheckPoint_SetCount(CHCheckPoint* a, int cnt)
    {
        a->cnt = cnt;
    }

    internal static unsafe int CHCheckLine_GetCount(CHCheckLine* a)
    {
        return a->cnt;
    }

    internal static unsafe void CHCheckLine_SetCount(CHCheckLine* a, int cnt)
    {
        a->cnt = cnt;
    }

    internal static unsafe float CHCheckLine_GetZ1(CHCheckLine* a)
    {
        return a->z1;
    }

    internal static unsafe void CHCheckLine_SetZ1(CHCheckLine* a, float kdh)
    {
        a->z1 = kdh;
    }

    internal static unsafe float CHCheckLine_GetZ2(CHCheckLine* a)
    {
        return a->z2;
    }

    internal static unsafe void CHCheckLine_SetZ2(CHCheckLine* a, float kdh)
    {
        a->z2 = kdh;
    }

    /// <summary>
    /// Both buffers hold cnt ints. A count of 0 or below allocates nothing, and a failed allocation
    /// ends the process.
    /// </summary>
    internal static unsafe void CHCheckLine_Alloc(CHCheckLine* a)
    {
        if (a->cnt > 0)
        {
            uint count = (uint)a->cnt;
            a->pbuf1 = (int)OperatorNew(count <= 1073741823u ? count * 4u : uint.MaxValue);
            if (a->pbuf1 == 0)
            {
                exit(1);
            }
            count = (uint)a->cnt;
            a->pbuf2 = (int)OperatorNew(count <= 1073741823u ? count * 4u : uint.MaxValue);
            if (a->pbuf2 == 0)
            {
                exit(1);
            }
        }
    }

    /// <summary>
    /// The two buffers are checked separately, so one left at 0 does not stop the other from being
    /// released.
    /// </summary>
    internal static unsafe void CHCheckLine_Free(CHCheckLine* a)
    {
        if (a->pbuf1 != 0)
        {
            ild((void*)a->pbuf1);
            a->pbuf1 = 0;
        }
        if (a->pbuf2 != 0)
        {
            ild((void*)a->pbuf2);
            a->pbuf2 = 0;
        }
    }

    internal static unsafe void CTriLineZokusei_Destruct(CTriLineZokusei* a)
    {
        CObject_Destruct((CObject*)a);
    }

    internal static unsafe int CTriLineZokusei_GetStart(CTriLineZokusei* a)
    {
        return a->stpnt;
    }

    internal static unsafe int CTriLineZokusei_GetEnd(CTriLineZokusei* a)
    {
        return a->edpnt;
    }

    internal static unsafe void CTriLineZokusei_SetStart(CTriLineZokusei* a, int st)
    {
        a->stpnt = st;
    }

    internal static unsafe void CTriLineZokusei_SetEnd(CTriLineZokusei* a, int ed)
    {
        a->edpnt = ed;
    }

    internal static unsafe CTriLineZokusei* CTriLineZokusei_Assign(CTriLineZokusei* a, CTriLineZokusei* second)
    {
        a->stpnt = second->stpnt;
        a->edpnt = second->edpnt;
        return a;
    }

    /// <summary>
    /// On store, stpnt and edpnt are written in that order through the chained archive value, and
    /// on load they are read back in the same order.
    /// </summary>
    internal static unsafe void CTriLineZokusei_Serialize(CTriLineZokusei* a, CArchive* archive, uint ver)
    {
        CObject_Serialize((CObject*)a, archive);
        if (ArchiveIsStoring(archive) != 0)
        {
            ArchiveWriteInt(ArchiveWriteInt(archive, a->stpnt), a->edpnt);
        }
        else
        {
            ArchiveReadInt(ArchiveReadInt(archive, &a->stpnt), &a->edpnt);
        }
    }

    internal static unsafe int CTriLine_GetCount(CTriLine* a)
    {
        return a->cnt;
    }

    internal static unsafe void CTriLine_SetCount(CTriLine* a, int cnt)
    {
        a->cnt = cnt;
    }

    internal static unsafe void CTriLine_Serialize(CTriLine* a, CArchive* archive, uint ver)
    {
        CObject_Serialize((CObject*)a, archive);
        if (ArchiveIsStoring(archive) != 0)
        {
            ArchiveWriteInt(archive, a->cnt);
        }
        else
        {
            // The count must be read before CTriLine_Alloc, which sizes pzokusei from it. The loop
            // that follows then fills each 12-byte record.
            ArchiveReadInt(archive, &a->cnt);
            CTriLine_Alloc(a);
        }
        for (int i = 0; i < a->cnt; i++)
        {
            CTriLineZokusei_Serialize((CTriLineZokusei*)(a->pzokusei + i * 12), archive, ver);
        }
    }

    internal static unsafe void CBlkEr_Alloc(CBlkEr* a)
    {
        if (a->cnt > 0)
        {
            uint count = (uint)a->cnt;
            // 24-byte entries. 178956970 * 24 = 4294967280 is the largest product within a uint,
            // and any count above it requests uint.MaxValue.
            a->pcont = (int)OperatorNew(count <= 178956970u ? count * 24u : uint.MaxValue);
            if (a->pcont == 0)
            {
                exit(1);
            }
        }
    }

    /// <summary>
    /// Frees each line's point list and the line itself, then the list's nodes.
    /// </summary>
    internal static unsafe void CAveArea_RemoveAll(CAveArea* a)
    {
        // Lines are taken from the head. Each GetNextLine call advances pos before the current
        // line is released, so the walk never reads a position from a released line.
        __POSITION* pos = CAveArea_GetHeadPosition(a);
        while (pos != null)
        {
            CPolyLine* pline = CAveArea_GetNextLine(a, &pos);
            // The line's own point list sits at offset 4 of the line and is destructed before the
            // line is passed to ild.
            CObList_Destruct((CObList*)((byte*)pline + 4));
            ild(pline);
        }
        // Once every line has been handled, the embedded list's own storage is destructed.
        PolyLineTypedList_Destruct((PolyLineList*)((byte*)a + 4));
    }

    /// <summary>
    /// The line buffer holds one double for each of the cnt lines of a window.
    /// </summary>
    internal static unsafe void CAveArea_AllocBuffer(CAveArea* a)
    {
        // Sizes pline at 8 bytes per entry for cnt entries, with the same overflow clamp as the
        // other double allocations. A cnt of 0 leaves pline at the 0 that FreeLine set.
        if (a->cnt > 0)
        {
            uint count = (uint)a->cnt;
            a->pline = (int)OperatorNew(count <= 536870911u ? count * 8u : uint.MaxValue);
            if (a->pline == 0)
            {
                exit(1);
            }
        }
    }

    internal static unsafe void CAveArea_Reset(CAveArea* a)
    {
        a->cntNow = 0;
    }

    /// <summary>
    /// The four per-cell state flags (0, 1 or 2) are kept in buf, four bytes a cell, made on the
    /// first write.
    /// </summary>
    static unsafe byte* CDigitalMap_States(CDigitalMap* a)
    {
        // buf is allocated only on the first write and only when gtnum is positive. Otherwise the
        // returned pointer is null, so writes require gtnum > 0. Cell i, channel k is byte i*4 +
        // k; for example, cell 3, channel 1 is byte 13.
        if (a->buf == 0 && a->gtnum > 0)
        {
            a->buf = (int)OperatorNew((uint)a->gtnum * 4u);
            if (a->buf == 0)
            {
                exit(1);
            }
        }
        return (byte*)a->buf;
    }

    /// <summary>
    /// The getters return 0 while buf is unallocated and never allocate it, so every state reads as
    /// 0 until the first SetState call.
    /// </summary>
    internal static unsafe int CDigitalMap_GetState0(CDigitalMap* a, int i)
    {
        return a->buf == 0 ? 0 : *((byte*)a->buf + i * 4);
    }

    internal static unsafe int CDigitalMap_GetState1(CDigitalMap* a, int i)
    {
        return a->buf == 0 ? 0 : *((byte*)a->buf + i * 4 + 1);
    }

    internal static unsafe int CDigitalMap_GetState2(CDigitalMap* a, int i)
    {
        return a->buf == 0 ? 0 : *((byte*)a->buf + i * 4 + 2);
    }

    /// <summary>
    /// Each setter goes through CDigitalMap_States, which may allocate buf, and stores the low byte
    /// of state.
    /// </summary>
    internal static unsafe void CDigitalMap_SetState0(CDigitalMap* a, int i, int state)
    {
        *(CDigitalMap_States(a) + i * 4) = (byte)state;
    }

    internal static unsafe void CDigitalMap_SetState1(CDigitalMap* a, int i, int state)
    {
        *(CDigitalMap_States(a) + i * 4 + 1) = (byte)state;
    }

    internal static unsafe void CDigitalMap_SetState2(CDigitalMap* a, int i, int state)
    {
        *(CDigitalMap_States(a) + i * 4 + 2) = (byte)state;
    }

    internal static unsafe void CDigitalMap_SetState3(CDigitalMap* a, int i, int state)
    {
        *(CDigitalMap_States(a) + i * 4 + 3) = (byte)state;
    }

    /// <summary>
    /// The cell of grid point (row, col). The map keeps its column count in the int at offset 44,
    /// between strbuf and minkoudo.
    /// </summary>
    internal static unsafe int CDigitalMap_GetCellIndex(CDigitalMap* a, int row, int col)
    {
        // Row-major index. With 100 columns, row 2 and column 5 give 2*100 + 5 = 205.
        return row * *(int*)((byte*)a + 44) + col;
    }

    /// <summary>
    /// Points are 24 bytes each, so the same 178956970 threshold guards the multiplication. A cnt
    /// of 0 or below leaves player untouched.
    /// </summary>
    internal static unsafe void CContPolyLine_Alloc(CContPolyLine* a)
    {
        if (a->cnt > 0)
        {
            uint count = (uint)a->cnt;
            a->player = (int)OperatorNew(count <= 178956970u ? count * 24u : uint.MaxValue);
            if (a->player == 0)
            {
                exit(1);
            }
        }
    }

    /// <summary>
    /// Room for cntmax lines, the bound that the line setters write to.
    /// </summary>
    internal static unsafe void CContGroup_Alloc(CContGroup* a)
    {
        // Sized by cntmax rather than cnt, so every index that the setters accept falls inside the
        // buffer.
        if (a->cntmax > 0)
        {
            uint count = (uint)a->cntmax;
            a->player = (int)OperatorNew(count <= 178956970u ? count * 24u : uint.MaxValue);
            if (a->player == 0)
            {
                exit(1);
            }
        }
    }

    internal static unsafe void CTriLine_Alloc(CTriLine* a)
    {
        if (a->cnt > 0)
        {
            uint count = (uint)a->cnt;
            // 12-byte records: 357913941 * 12 = 4294967292 is the largest product that fits in a
            // uint, and any larger count requests uint.MaxValue.
            a->pzokusei = (int)OperatorNew(count <= 357913941u ? count * 12u : uint.MaxValue);
            if (a->pzokusei == 0)
            {
                exit(1);
            }
        }
    }

    /// <summary>
    /// pzokusei is zeroed after the call, so CTriLine_Free can be repeated and a later
    /// CTriLine_Alloc starts from 0.
    /// </summary>
    internal static unsafe void CTriLine_Free(CTriLine* a)
    {
        if (a->pzokusei != 0)
        {
            ild((void*)a->pzokusei);
            a->pzokusei = 0;
        }
    }
}
