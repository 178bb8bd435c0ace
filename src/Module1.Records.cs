/*
 * Gives pointer-level access to native objects whose fields sit at fixed slot offsets. It covers
 * frame-window hooks that rerun layout after a move or resize, small rectangle and point helpers,
 * and the record classes of a document that are loaded and saved through CArchive. Each record
 * class has a base-class getter and an fxc reader that pulls a typed object pointer out of an
 * archive. Several also have Assign and Serialize routines that copy and stream fields at fixed
 * offsets. Embedded points are handled by calling CPointD_Assign or CPointD_Serialize at the byte
 * offset of the point, so record layouts must stay in step with those two routines. The CGamen
 * helpers keep view state in the object and pass it to dcal_cvt to convert between screen and map
 * coordinates.
 */
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// The object pointer plays no part in the lookup, so every CKaku_Idou instance gets the same
    /// map back from CKaku_Idou_GetThisMessageMap.
    /// </summary>
    internal static unsafe AFX_MSGMAP* CKaku_Idou_GetMessageMap(CKaku_Idou* a)
    {
        AFX_MSGMAP* _result = CKaku_Idou_GetThisMessageMap();
        return _result;
    }
    /// <summary>
    /// Takes no object and hands back the runtime class found by MDIFrameWndGetThisClass, with
    /// nothing added or changed.
    /// </summary>
    internal static unsafe CRuntimeClass* fvt()
    {
        CRuntimeClass* _result = MDIFrameWndGetThisClass();
        return _result;
    }
    /// <summary>
    /// As with the CKaku_Idou version, the result comes from MainFrameGetThisMessageMap and is the
    /// same for every CMainFrame.
    /// </summary>
    internal static unsafe AFX_MSGMAP* MainFrameGetMessageMap(CMainFrame* a)
    {
        AFX_MSGMAP* _result = MainFrameGetThisMessageMap();
        return _result;
    }
    /// <summary>
    /// The MDI frame is passed to FrameWndRecalcLayout as a plain CFrameWnd. This relies on the MDI
    /// frame object starting with the frame-window layout.
    /// </summary>
    internal static unsafe void fwa(CMDIFrameWnd* a)
    {
        FrameWndRecalcLayout((CFrameWnd*)a);
    }
    internal static unsafe void fwf(CMainFrame* a)
    {
    }
    /// <summary>
    /// The base move is done before MainFrameUpdateLayout so MainFrameUpdateLayout sees the new position.
    /// </summary>
    internal static unsafe void MainFrameOnMove(CMainFrame* a, int x, int y)
    {
        WndOnMove((CWnd*)a, x, y);
        MainFrameUpdateLayout(a);
    }
    /// <summary>
    /// The base frame is resized first so the sizes MainFrameUpdateLayout reads are already current.
    /// </summary>
    internal static unsafe void MainFrameOnSize(CMainFrame* a, uint nType, int cx, int cy)
    {
        MDIFrameWndOnSize((CMDIFrameWnd*)a, nType, cx, cy);
        MainFrameUpdateLayout(a);
    }
    /// <summary>
    /// Reads the 32-bit value at uint slot 53, which is byte offset 212 of the frame object. The
    /// offset is tied to the native frame layout and moves if that layout changes.
    /// </summary>
    internal static unsafe uint fwl(CFrameWnd* a)
    {
        uint _result = *((uint*)a + 53u);
        return _result;
    }
    /// <summary>
    /// The CRect is treated as a tagRECT, so the four edges land in int slots 0 to 3 in the order
    /// left, top, right, bottom, which is the order RectWidth and RectHeight read.
    /// </summary>
    internal static unsafe void fwm(CRect* a, tagRECT* srcRect)
    {
        CopyRect((tagRECT*)a, srcRect);
    }
    internal static unsafe void WndOnMove(CWnd* a, int x, int y)
    {
        WndDefault(a);
    }
    /// <summary>
    /// Reads int slots 1 and 3 with no normalizing, so a rectangle whose bottom lies above its top
    /// gives a negative height.
    /// </summary>
    internal static unsafe int RectHeight(CRect* a)
    {
        // Height, which is bottom minus top. For the rectangle (10,20,110,70) this gives 50.
        int _result = *((int*)a + 3) - *((int*)a + 1);
        return _result;
    }
    /// <summary>
    /// Reads int slots 0 and 2 with no normalizing, so a left edge greater than the right edge
    /// gives a negative width.
    /// </summary>
    internal static unsafe int RectWidth(CRect* a)
    {
        // Width, which is right minus left. The same rectangle gives 100.
        int _result = *((int*)a + 2) - *(int*)a;
        return _result;
    }
    /// <summary>
    /// Reads the 32-bit value at uint slot 44, which is byte offset 176 of the control bar.
    /// </summary>
    internal static unsafe uint fwq(CControlBar* a)
    {
        uint _result = *((uint*)a + 44u);
        return _result;
    }
    /// <summary>
    /// Shifts both corners by the same amount, so width and height stay the same. For example,
    /// (10,20,110,70) offset by (5,-5) becomes (15,15,115,65).
    /// </summary>
    internal static unsafe void RectOffsetRect(CRect* a, int x, int y)
    {
        OffsetRect((tagRECT*)a, x, y);
    }
    /// <summary>
    /// The handle is read from the object at call time, so the rectangle belongs to whatever window
    /// the object holds at that moment.
    /// </summary>
    internal static unsafe void WndGetWindowRect(CWnd* a, tagRECT* lpRect)
    {
        // Int slot 8 of the CWnd object is passed to GetWindowRect as the window handle.
        GetWindowRect(*((int*)a + 8u), lpRect);
    }
    /// <summary>
    /// Produces the empty rectangle (0,0,0,0), for which RectWidth and RectHeight both give 0. It
    /// returns a so the result can be used inline.
    /// </summary>
    internal static unsafe CRect* RectConstruct(CRect* a)
    {
        *(int*)a = 0;
        *((int*)a + 1) = 0;
        *((int*)a + 2) = 0;
        *((int*)a + 3) = 0;
        return a;
    }
    /// <summary>
    /// Stores x in int slot 0 and y in int slot 1 with no header. This differs from CPointD and
    /// CPointF, whose coordinates start at slot 1.
    /// </summary>
    internal static unsafe CPoint* PointConstruct(CPoint* a, int initX, int initY)
    {
        *(int*)a = initX;
        *((int*)a + 1u) = initY;
        return a;
    }
    /// <summary>
    /// Forwards to the ushort overload. Resource IDs above 65535 are truncated.
    /// </summary>
    internal static unsafe int ToolBarLoadToolBar(CToolBar* a, uint nIDResource)
    {
        int _result = ToolBarLoadToolBar(a, (ushort)nIDResource);
        return _result;
    }
    internal static unsafe void fww()
    {
    }
    /// <summary>
    /// Stores the edges exactly as given. For (0,0,640,480), RectWidth gives 640 and RectHeight
    /// gives 480; passing r smaller than l keeps that order and makes the width negative.
    /// </summary>
    internal static unsafe CRect* RectConstruct(CRect* a, int l, int t, int r, int b)
    {
        *(int*)a = l;
        *((int*)a + 1u) = t;
        *((int*)a + 2u) = r;
        *((int*)a + 3u) = b;
        return a;
    }
    /// <summary>
    /// Every _GetBaseClass method in this file returns the result of iog, so all of these record
    /// classes report one shared base class.
    /// </summary>
    internal static unsafe CRuntimeClass* CPointD_GetBaseClass()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    /// <summary>
    /// Reads an object from the archive, checked against the runtime class given by CPointD_GetThisClass, and stores
    /// the returned pointer into *pOb as a 32-bit int. This layout assumes 32-bit pointers. The
    /// other fxc overloads follow the same pattern, one for each record type.
    /// </summary>
    internal static unsafe CArchive* fxc(CArchive* ar, CPointD** pOb)
    {
        *(int*)pOb = ArchiveReadObject(ar, CPointD_GetThisClass());
        // ar is handed back so reads can be chained, in the same way the Serialize methods chain
        // CArchive_Write and CArchive_Read calls.
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* CPointF_GetBaseClass()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CPointF** pOb)
    {
        *(int*)pOb = ArchiveReadObject(ar, CPointF_GetThisClass());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* CMild_Inf_GetBaseClass()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CMild_Inf** pOb)
    {
        *(int*)pOb = ArchiveReadObject(ar, CMild_Inf_GetThisClass());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* CSokutenZokusei_GetBaseClass()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CSokutenZokusei** pOb)
    {
        *(int*)pOb = ArchiveReadObject(ar, CSokutenZokusei_GetThisClass());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* CSokuten_GetBaseClass()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CSokuten** pOb)
    {
        *(int*)pOb = ArchiveReadObject(ar, CSokuten_GetThisClass());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* CLineZokusei_GetBaseClass()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CLineZokusei** pOb)
    {
        *(int*)pOb = ArchiveReadObject(ar, CLineZokusei_GetThisClass());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* CLine_GetBaseClass()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CLine** pOb)
    {
        *(int*)pOb = ArchiveReadObject(ar, CLine_GetThisClass());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* CBlockZokusei_GetBaseClass()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CBlockZokusei** pOb)
    {
        *(int*)pOb = ArchiveReadObject(ar, CBlockZokusei_GetThisClass());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* CBlock_GetBaseClass()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CBlock** pOb)
    {
        *(int*)pOb = ArchiveReadObject(ar, CBlock_GetThisClass());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* CBlkSamZokusei_GetBaseClass()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CBlkSamZokusei** pOb)
    {
        *(int*)pOb = ArchiveReadObject(ar, CBlkSamZokusei_GetThisClass());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* CBlkSam_GetBaseClass()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CBlkSam** pOb)
    {
        *(int*)pOb = ArchiveReadObject(ar, CBlkSam_GetThisClass());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* CBlkEr_GetBaseClass()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CBlkEr** pOb)
    {
        *(int*)pOb = ArchiveReadObject(ar, CBlkEr_GetThisClass());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* CBlkXY_GetBaseClass()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CBlkXY** pOb)
    {
        *(int*)pOb = ArchiveReadObject(ar, CBlkXY_GetThisClass());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* CMoji_GetBaseClass()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CMoji** pOb)
    {
        *(int*)pOb = ArchiveReadObject(ar, CMoji_GetThisClass());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* CCalArea_GetBaseClass()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CCalArea** pOb)
    {
        *(int*)pOb = ArchiveReadObject(ar, CCalArea_GetThisClass());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* CAveArea_GetBaseClass()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CAveArea** pOb)
    {
        *(int*)pOb = ArchiveReadObject(ar, CAveArea_GetThisClass());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* CCalValue_GetBaseClass()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CCalValue** pOb)
    {
        *(int*)pOb = ArchiveReadObject(ar, CCalValue_GetThisClass());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* CBndValue_GetBaseClass()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CBndValue** pOb)
    {
        *(int*)pOb = ArchiveReadObject(ar, CBndValue_GetThisClass());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* CDigitalMap_GetBaseClass()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CDigitalMap** pOb)
    {
        *(int*)pOb = ArchiveReadObject(ar, CDigitalMap_GetThisClass());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* CContPara_GetBaseClass()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CContPara** pOb)
    {
        *(int*)pOb = ArchiveReadObject(ar, CContPara_GetThisClass());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* CContHgtPos_GetBaseClass()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CContHgtPos** pOb)
    {
        *(int*)pOb = ArchiveReadObject(ar, CContHgtPos_GetThisClass());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* CContPoint_GetBaseClass()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CContPoint** pOb)
    {
        *(int*)pOb = ArchiveReadObject(ar, CContPoint_GetThisClass());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* CContPolyLine_GetBaseClass()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CContPolyLine** pOb)
    {
        *(int*)pOb = ArchiveReadObject(ar, CContPolyLine_GetThisClass());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* CContGroup_GetBaseClass()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CContGroup** pOb)
    {
        *(int*)pOb = ArchiveReadObject(ar, CContGroup_GetThisClass());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* CHCheckPoint_GetBaseClass()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CHCheckPoint** pOb)
    {
        *(int*)pOb = ArchiveReadObject(ar, CHCheckPoint_GetThisClass());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* CHCheckLine_GetBaseClass()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CHCheckLine** pOb)
    {
        *(int*)pOb = ArchiveReadObject(ar, CHCheckLine_GetThisClass());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* CTriLineZokusei_GetBaseClass()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CTriLineZokusei** pOb)
    {
        *(int*)pOb = ArchiveReadObject(ar, CTriLineZokusei_GetThisClass());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* CTriLine_GetBaseClass()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CTriLine** pOb)
    {
        *(int*)pOb = ArchiveReadObject(ar, CTriLine_GetThisClass());
        CArchive* _result = ar;
        return _result;
    }
    /// <summary>
    /// Assignment copies only x and y and not the header in slot 0, so the object identity stays
    /// intact.
    /// </summary>
    internal static unsafe CPointD* CPointD_Assign(CPointD* a, CPointD* second)
    {
        *((double*)a + 1u) = *((double*)second + 1u);
        *((double*)a + 2u) = *((double*)second + 2u);
        // Returning a allows chained assignment. Assigning an object to itself rewrites the same
        // two values and changes nothing.
        CPointD* _result = a;
        return _result;
    }
    /// <summary>
    /// Saves or loads x and y as doubles at slots 1 and 2, after the base CObject. The order must
    /// match in both directions.
    /// </summary>
    internal static unsafe void CPointD_Serialize(CPointD* a, CArchive* archive, uint ver)
    {
        // The CObject part goes first and the two coordinates follow. Record serializers that call
        // this method at the byte offset of an embedded point inherit this exact order.
        CObject_Serialize((CObject*)a, archive);
        if (ArchiveIsStoring(archive) != 0)
        {
            CArchive_Write(CArchive_Write(archive, *((double*)a + 1u)), *((double*)a + 2u));
        }
        else
        {
            // The values are read straight into slots 1 and 2, so a load overwrites any earlier x
            // and y.
            CArchive_Read(CArchive_Read(archive, ((double*)a + 1u)), ((double*)a + 2u));
        }
    }
    /// <summary>
    /// The float bits are copied as uints, so each value passes through unchanged, NaN payloads
    /// included, with no float conversion.
    /// </summary>
    internal static unsafe CPointF* CPointF_Assign(CPointF* a, CPointF* second)
    {
        *((uint*)a + 1u) = *((uint*)second + 1u);
        *((uint*)a + 2u) = *((uint*)second + 2u);
        CPointF* _result = a;
        return _result;
    }
    /// <summary>
    /// Same as CPointD_Serialize, but with float x and y in 4-byte slots 1 and 2.
    /// </summary>
    internal static unsafe void CPointF_Serialize(CPointF* a, CArchive* archive, uint ver)
    {
        CObject_Serialize((CObject*)a, archive);
        if (ArchiveIsStoring(archive) != 0)
        {
            CArchive_Write(CArchive_Write(archive, *((float*)a + 1u)), *((float*)a + 2u));
        }
        else
        {
            CArchive_Read(CArchive_Read(archive, ((float*)a + 1u)), ((float*)a + 2u));
        }
    }
    /// <summary>
    /// Destroys the window behind the CGamen by treating the object as a CWnd and calling
    /// WndDestroy.
    /// </summary>
    internal static unsafe void gcx(CGamen* a)
    {
        WndDestroy((CWnd*)a);
    }
    /// <summary>
    /// The angle sits at double slot 19, byte 152, and gdj reads it as degrees. This getter and its
    /// setter return 0 in every case.
    /// </summary>
    internal static unsafe int CGamen_GetAngle(CGamen* a, double* angle)
    {
        *angle = *((double*)a + 19u);
        int _result = 0;
        return _result;
    }
    internal static unsafe int CGamen_SetAngle(CGamen* a, double angle)
    {
        *((double*)a + 19u) = angle;
        int _result = 0;
        return _result;
    }
    /// <summary>
    /// Reads double slot 20. gdj divides 1 by this value, so a scale of 2 becomes a factor of 0.5
    /// when screen points are converted.
    /// </summary>
    internal static unsafe double CGamen_GetScale(CGamen* a)
    {
        double _result = *((double*)a + 20u);
        return _result;
    }
    internal static unsafe int CGamen_SetScale(CGamen* a, double scl)
    {
        *((double*)a + 20u) = scl;
        int _result = 0;
        return _result;
    }
    /// <summary>
    /// Stores a pair of doubles at slots 16 and 17. gde reads them back, and gdj passes them to
    /// dcal_cvt in the kx, ky position that CGamen_ScreenToMap uses.
    /// </summary>
    internal static unsafe int gdd(CGamen* a, double zx, double zy)
    {
        *((double*)a + 16u) = zx;
        *((double*)a + 17u) = zy;
        int _result = 0;
        return _result;
    }
    /// <summary>
    /// Reads back the pair that gdd stored, through the two out pointers. It returns 0 in every
    /// case.
    /// </summary>
    internal static unsafe int gde(CGamen* a, double* zx, double* zy)
    {
        *zx = *((double*)a + 16u);
        *zy = *((double*)a + 17u);
        int _result = 0;
        return _result;
    }
    /// <summary>
    /// Stores an int pair at int slots 36 and 37. These share bytes 144 to 151 with double slot 18,
    /// so the view state runs double 16, double 17, this int pair, angle 19 and scale 20 without
    /// overlap.
    /// </summary>
    internal static unsafe int gdf(CGamen* a, int zx, int zy)
    {
        *((uint*)a + 36u) = (uint)zx;
        *((uint*)a + 37u) = (uint)zy;
        int _result = 0;
        return _result;
    }
    /// <summary>
    /// Reads back the int pair that gdf stored and widens it to the caller's ints.
    /// </summary>
    internal static unsafe int gdg(CGamen* a, int* gx, int* gy)
    {
        *gx = (int)*((uint*)a + 36u);
        *gy = (int)*((uint*)a + 37u);
        int _result = 0;
        return _result;
    }
    /// <summary>
    /// Screen-to-map conversion. The stored y is flipped against 134217728 (2^27) before dcal_cvt,
    /// so screen y growing downward becomes map y growing upward. The scale is inverted (1 / scl),
    /// which makes this the reverse of CGamen_MapToScreen; scl must be nonzero or the factor becomes infinite.
    /// </summary>
    internal static unsafe int CGamen_ScreenToMap(CGamen* a, double kx, double ky, int gx, int gy, double cs, double sn, double scl, double* mx, double* my)
    {
        *my = 1.34217728e+08 - *my;
        dcal_cvt(*mx, *my, gx, gy, cs, sn, 1 / scl, kx, ky, mx, my);
        int _result = 0;
        return _result;
    }
    /// <summary>
    /// Map-to-screen conversion, the reverse of CGamen_ScreenToMap. dcal_cvt runs first with scl as given, and
    /// only then is y flipped against 2^27. Swapping these two steps would flip the wrong axis.
    /// </summary>
    internal static unsafe int CGamen_MapToScreen(CGamen* a, double kx, double ky, int gx, int gy, double cs, double sn, double scl, double* mx, double* my)
    {
        // Here kx, ky go in the first origin position and gx, gy in the second, which is the
        // reverse of the order CGamen_ScreenToMap uses.
        dcal_cvt(*mx, *my, kx, ky, cs, sn, scl, gx, gy, mx, my);
        *my = 1.34217728e+08 - *my;
        int _result = 0;
        return _result;
    }
    /// <summary>
    /// Converts an integer screen point to map coordinates using the view state stored in the
    /// object. The origin pair at int slots 36 and 37, the angle at double slot 19 and the scale at
    /// double slot 20 are all read live. The angle is negated and turned from degrees to radians,
    /// so with an angle of 90 the cosine is about 0 and the sine is -1. A stored scale of 0 gives
    /// an infinite factor.
    /// </summary>
    internal static unsafe void gdj(CGamen* a, int mx, int my, double* xx, double* yy)
    {
        // A trace with an angle of 0 and a scale of 1: cos is 1, sin is 0 and the factor is 1, so
        // only the y flip and whatever dcal_cvt does with the two origin pairs remain. A screen y
        // of 0 enters dcal_cvt as 134217728. The argument order matches the call in
        // CGamen_ScreenToMap.
        dcal_cvt(mx, 134217728 - my, (int)*((uint*)a + 36u), (int)*((uint*)a + 37u), cos(-*((double*)a + 19u) * 3.141592653589793 / 180.0), sin(-*((double*)a + 19u) * 3.141592653589793 / 180.0), 1 / *((double*)a + 20u), *((double*)a + 16u), *((double*)a + 17u), xx, yy);
    }
    /// <summary>
    /// The number is int slot 9, byte 36, just after the CString at byte 32. It is one of the two
    /// scalars that CSokutenZokusei_Serialize streams after the point.
    /// </summary>
    internal static unsafe int CSokutenZokusei_GetPn(CSokutenZokusei* a)
    {
        int _result = *((int*)a + 9u);
        return _result;
    }
    /// <summary>
    /// Double slot 10 is byte 80, the first 8-byte slot after the link count at int slot 19.
    /// </summary>
    internal static unsafe double CSokutenZokusei_GetH(CSokutenZokusei* a)
    {
        double _result = *((double*)a + 10u);
        return _result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CSokutenZokusei_SetPn(CSokutenZokusei* a, int pn)
    {
        *((int*)a + 9u) = pn;
        bool _result = true;
        return _result;
    }
    /// <summary>
    /// Writes int slot 10, byte 40, which lies between the number at slot 9 and the link list at
    /// slot 11. CSokutenZokusei_Assign copies it, but CSokutenZokusei_Serialize does not stream it.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool gdr(CSokutenZokusei* a, int pm)
    {
        *((int*)a + 10u) = pm;
        bool _result = true;
        return _result;
    }
    /// <summary>
    /// x and y land in double slots 2 and 3. These are slots 1 and 2 of the CPointD embedded at
    /// byte 8, the same values that CPointD_Assign and CPointD_Serialize handle.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CSokutenZokusei_SetXY(CSokutenZokusei* a, double x, double y)
    {
        *((double*)a + 2u) = x;
        *((double*)a + 3u) = y;
        bool _result = true;
        return _result;
    }
    /// <summary>
    /// Writes the same double slot 10 that CSokutenZokusei_GetH reads and CSokutenZokusei_Serialize
    /// streams last.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CSokutenZokusei_SetH(CSokutenZokusei* a, double h)
    {
        *((double*)a + 10u) = h;
        bool _result = true;
        return _result;
    }
    /// <summary>
    /// There is no bounds check. cnt must be from 0 to 7, or the read falls outside the 8-slot list
    /// into the neighbouring fields.
    /// </summary>
    internal static unsafe int CSokutenZokusei_GetLine(CSokutenZokusei* a, int cnt)
    {
        // The count is not consulted. After CSokutenZokusei_ResetLines, positions at or past the
        // count read as -1, because adding and removing keep the unused slots at -1.
        int _result = *((int*)a + cnt + 11);
        return _result;
    }
    /// <summary>
    /// The count at int slot 19 runs from 0 to 8 while the list is changed only through the add,
    /// remove and reset methods here.
    /// </summary>
    internal static unsafe int CSokutenZokusei_GetLineCount(CSokutenZokusei* a)
    {
        int _result = *((int*)a + 19u);
        return _result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CSokutenZokusei_ResetLines(CSokutenZokusei* a)
    {
        *((uint*)a + 19u) = 0u;
        int i;
        for (i = 0; i < 8; i++)
        {
            *((int*)a + i + 11) = -1;
        }
        bool _result = true;
        return _result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CSokutenZokusei_AddLine(CSokutenZokusei* a, int ln)
    {
        bool _result;
        // The link list holds at most 8 entries, in int slots 11 through 18, with the count in
        // slot 19. Once the count reaches 8 the add is refused and false is returned, and nothing
        // is written.
        if (*((int*)a + 19) >= 8)
        {
            _result = false;
        }
        else
        {
            *((int*)a + *((int*)a + 19) + 11) = ln;
            *((int*)a + 19) = *((int*)a + 19) + 1;
            _result = true;
        }
        return _result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CSokutenZokusei_RemoveLine(CSokutenZokusei* a, int ln)
    {
        int i;
        for (i = 0; i < *((int*)a + 19); i++)
        {
            if (*((int*)a + i + 11) == ln)
            {
                int j;
                for (j = i; j < *((int*)a + 19) - 1; j++)
                {
                    *((int*)a + j + 11) = *((int*)a + j + 1 + 11);
                }
                *((int*)a + (*((int*)a + 19) - 1) + 11) = -1;
                *((int*)a + 19) = *((int*)a + 19) - 1;
                return true;
            }
        }
        // false means ln was not in the list, and nothing was changed.
        return false;
    }
    /// <summary>
    /// Copies field by field. The list slots and count are copied whole, so unused entries stay -1
    /// in the copy as well.
    /// </summary>
    internal static unsafe CSokutenZokusei* CSokutenZokusei_Assign(CSokutenZokusei* a, CSokutenZokusei* second)
    {
        // The point is copied through CPointD_Assign, which leaves its header alone, and the name
        // string at byte 32 through StringAssignString. The scalars follow as raw slot copies.
        CPointD_Assign((CPointD*)((byte*)a + 8), (CPointD*)((byte*)second + 8));
        StringAssignString((ATL.CString*)((byte*)a + 32), (ATL.CString*)((byte*)second + 32));
        *((uint*)a + 9u) = *((uint*)second + 9u);
        *((uint*)a + 10u) = *((uint*)second + 10u);
        int i;
        for (i = 0; i < 8; i++)
        {
            *((int*)a + i + 11u) = *((int*)second + i + 11u);
        }
        *((int*)a + 19u) = *((int*)second + 19u);
        *((double*)a + 10u) = *((double*)second + 10u);
        CSokutenZokusei* _result = a;
        return _result;
    }
    /// <summary>
    /// Writing and reading must use the same order: the base object, then the point, then int slot
    /// 9, then double slot 10. Changing that order breaks existing documents.
    /// </summary>
    internal static unsafe void CSokutenZokusei_Serialize(CSokutenZokusei* a, CArchive* archive, uint ver)
    {
        CObject_Serialize((CObject*)a, archive);
        // CObject_Serialize runs twice here, once for the record and once inside CPointD_Serialize
        // for the embedded point. ver is passed on to the point unchanged.
        CPointD_Serialize((CPointD*)((byte*)a + 8), archive, ver);
        if (ArchiveIsStoring(archive) != 0)
        {
            ArchiveWriteInt(archive, *((int*)a + 9));
            CArchive_Write(archive, *((double*)a + 10u));
        }
        else
        {
            // On load, the string at byte 32, int slot 10 and the link list keep whatever they
            // held before, because none of them is in the stream.
            ArchiveReadInt(archive, ((int*)a + 9));
            CArchive_Read(archive, ((double*)a + 10u));
        }
    }
    /// <summary>
    /// CSokuten keeps a count at int slot 1 and a number at slot 2. CLine, CBlock, CBlkSam and
    /// CBlkEr read their counts from the same slot 1.
    /// </summary>
    internal static unsafe int CSokuten_GetCount(CSokuten* a)
    {
        int _result = *((int*)a + 1u);
        return _result;
    }
    internal static unsafe int CSokuten_GetPn(CSokuten* a)
    {
        int _result = *((int*)a + 2u);
        return _result;
    }
    /// <summary>
    /// Only the stored count changes; nothing else in the object is touched. The setters for this
    /// record return true in every case.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CSokuten_SetCount(CSokuten* a, int cnt)
    {
        *((uint*)a + 1u) = (uint)cnt;
        bool _result = true;
        return _result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CSokuten_SetPn(CSokuten* a, int pn)
    {
        *((uint*)a + 2u) = (uint)pn;
        bool _result = true;
        return _result;
    }
    /// <summary>
    /// gfc and gfd read int slots 14 and 15, the values that gfn and gfo write. They follow the
    /// start and end points at bytes 8 and 32 and are the first two ints CLineZokusei_Serialize
    /// streams.
    /// </summary>
    internal static unsafe int gfc(CLineZokusei* a)
    {
        int _result = *((int*)a + 14u);
        return _result;
    }
    internal static unsafe int gfd(CLineZokusei* a)
    {
        int _result = *((int*)a + 15u);
        return _result;
    }
    /// <summary>
    /// The number is int slot 20, byte 80, and the next field at slot 21 is the one
    /// CLineZokusei_GetLs reads.
    /// </summary>
    internal static unsafe int CLineZokusei_GetPn(CLineZokusei* a)
    {
        int _result = *((int*)a + 20u);
        return _result;
    }
    internal static unsafe int CLineZokusei_GetLs(CLineZokusei* a)
    {
        int _result = *((int*)a + 21u);
        return _result;
    }
    /// <summary>
    /// Int slot 28 is byte 112, right after the third embedded point, which runs from byte 88 to
    /// 111.
    /// </summary>
    internal static unsafe int CLineZokusei_GetTbl(CLineZokusei* a)
    {
        int _result = *((int*)a + 28u);
        return _result;
    }
    /// <summary>
    /// Double slot 15 is byte 120. CLineZokusei_GetH reads the next slot, 16, at byte 128.
    /// </summary>
    internal static unsafe double CLineZokusei_GetKt(CLineZokusei* a)
    {
        double _result = *((double*)a + 15u);
        return _result;
    }
    internal static unsafe double CLineZokusei_GetH(CLineZokusei* a)
    {
        double _result = *((double*)a + 16u);
        return _result;
    }
    /// <summary>
    /// Int slot 34 is byte 136, the last field that CLineZokusei_Assign copies and
    /// CLineZokusei_Serialize streams.
    /// </summary>
    internal static unsafe int CLineZokusei_GetFl(CLineZokusei* a)
    {
        int _result = *((int*)a + 34u);
        return _result;
    }
    /// <summary>
    /// Writes double slots 2 and 3, the coordinates of the point embedded at byte 8.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CLineZokusei_SetStartXY(CLineZokusei* a, double x, double y)
    {
        *((double*)a + 2u) = x;
        *((double*)a + 3u) = y;
        bool _result = true;
        return _result;
    }
    /// <summary>
    /// Writes double slots 5 and 6, at bytes 40 and 48. These are the coordinates of the point
    /// embedded at byte 32.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CLineZokusei_SetEndXY(CLineZokusei* a, double x, double y)
    {
        *((double*)a + 5u) = x;
        *((double*)a + 6u) = y;
        bool _result = true;
        return _result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool gfn(CLineZokusei* a, int pn)
    {
        *((int*)a + 14u) = pn;
        bool _result = true;
        return _result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool gfo(CLineZokusei* a, int pn)
    {
        *((int*)a + 15u) = pn;
        bool _result = true;
        return _result;
    }
    /// <summary>
    /// Like every setter of this record, this one stores the value with no range check and returns
    /// true in all cases.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CLineZokusei_SetPn(CLineZokusei* a, int pn)
    {
        *((uint*)a + 20u) = (uint)pn;
        bool _result = true;
        return _result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CLineZokusei_SetLs(CLineZokusei* a, int ls)
    {
        *((uint*)a + 21u) = (uint)ls;
        bool _result = true;
        return _result;
    }
    /// <summary>
    /// Writes double slots 12 and 13, at bytes 96 and 104, which are the coordinates of the third
    /// point embedded at byte 88.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool gfr(CLineZokusei* a, double x, double y)
    {
        *((double*)a + 12u) = x;
        *((double*)a + 13u) = y;
        bool _result = true;
        return _result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CLineZokusei_SetTbl(CLineZokusei* a, int tbl)
    {
        *((int*)a + 28u) = tbl;
        bool _result = true;
        return _result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CLineZokusei_SetKt(CLineZokusei* a, double kt)
    {
        *((double*)a + 15u) = kt;
        bool _result = true;
        return _result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CLineZokusei_SetH(CLineZokusei* a, double h)
    {
        *((double*)a + 16u) = h;
        bool _result = true;
        return _result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CLineZokusei_SetFl(CLineZokusei* a, int fl)
    {
        *((int*)a + 34u) = fl;
        bool _result = true;
        return _result;
    }
    /// <summary>
    /// Copies the three embedded points at byte offsets 8, 32 and 88, and the scalar fields. Int
    /// slots 16 and 18 are copied here but never serialized.
    /// </summary>
    internal static unsafe CLineZokusei* CLineZokusei_Assign(CLineZokusei* a, CLineZokusei* second)
    {
        // Each CPointD_Assign copies only x and y, so the headers of the three embedded points are
        // left as they are.
        CPointD_Assign((CPointD*)((byte*)a + 8), (CPointD*)((byte*)second + 8));
        CPointD_Assign((CPointD*)((byte*)a + 32), (CPointD*)((byte*)second + 32));
        *((int*)a + 14u) = *((int*)second + 14u);
        *((int*)a + 15u) = *((int*)second + 15u);
        *((int*)a + 16u) = *((int*)second + 16u);
        *((int*)a + 18u) = *((int*)second + 18u);
        *((int*)a + 20u) = *((int*)second + 20u);
        *((int*)a + 21u) = *((int*)second + 21u);
        CPointD_Assign((CPointD*)((byte*)a + 88), (CPointD*)((byte*)second + 88));
        *((int*)a + 28u) = *((int*)second + 28u);
        *((double*)a + 15u) = *((double*)second + 15u);
        *((double*)a + 16u) = *((double*)second + 16u);
        *((int*)a + 34u) = *((int*)second + 34u);
        CLineZokusei* _result = a;
        return _result;
    }
    /// <summary>
    /// The save and load branches must list the fields in the same order, int slots 14, 15, 20, 21
    /// and 28, then double slots 15 and 16, then int slot 34. The points copied by CLineZokusei_Assign are not part
    /// of the stream.
    /// </summary>
    internal static unsafe void CLineZokusei_Serialize(CLineZokusei* a, CArchive* archive, uint ver)
    {
        CObject_Serialize((CObject*)a, archive);
        if (ArchiveIsStoring(archive) != 0)
        {
            // The first two writes are chained through the archive that ArchiveWriteInt returns.
            // The rest pass the same archive separately, which gives the same order.
            ArchiveWriteInt(ArchiveWriteInt(archive, *((int*)a + 14u)), *((int*)a + 15u));
            ArchiveWriteInt(archive, *((int*)a + 20u));
            ArchiveWriteInt(archive, *((int*)a + 21u));
            ArchiveWriteInt(archive, *((int*)a + 28u));
            CArchive_Write(archive, *((double*)a + 15u));
            CArchive_Write(archive, *((double*)a + 16u));
            ArchiveWriteInt(archive, *((int*)a + 34u));
        }
        else
        {
            ArchiveReadInt(ArchiveReadInt(archive, ((int*)a + 14u)), ((int*)a + 15u));
            ArchiveReadInt(archive, ((int*)a + 20u));
            ArchiveReadInt(archive, ((int*)a + 21u));
            ArchiveReadInt(archive, ((int*)a + 28u));
            CArchive_Read(archive, ((double*)a + 15u));
            CArchive_Read(archive, ((double*)a + 16u));
            ArchiveReadInt(archive, ((int*)a + 34u));
        }
    }
    /// <summary>
    /// Same slot layout as CSokuten: the count is at int slot 1 and the number at int slot 2.
    /// </summary>
    internal static unsafe int CLine_GetCount(CLine* a)
    {
        int _result = *((int*)a + 1u);
        return _result;
    }
    internal static unsafe int CLine_GetPn(CLine* a)
    {
        int _result = *((int*)a + 2u);
        return _result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CLine_SetPn(CLine* a, int pn)
    {
        *((uint*)a + 2u) = (uint)pn;
        bool _result = true;
        return _result;
    }
    /// <summary>
    /// The width is double slot 4, bytes 32 to 39. It closes the 40-byte element that
    /// CBlock_RemoveAt steps over.
    /// </summary>
    internal static unsafe double CBlockZokusei_GetW(CBlockZokusei* a)
    {
        double _result = *((double*)a + 4u);
        return _result;
    }
    /// <summary>
    /// x and y go into double slots 2 and 3, the coordinates of the point embedded at byte 8.
    /// </summary>
    internal static unsafe void CBlockZokusei_SetXY(CBlockZokusei* a, double x, double y)
    {
        *((double*)a + 2u) = x;
        *((double*)a + 3u) = y;
    }
    internal static unsafe void CBlockZokusei_SetW(CBlockZokusei* a, double w)
    {
        *((double*)a + 4u) = w;
    }
    /// <summary>
    /// Copies the point and the width. In a 40-byte element this covers every byte except the
    /// record header at 0 and the point header at 8.
    /// </summary>
    internal static unsafe CBlockZokusei* CBlockZokusei_Assign(CBlockZokusei* a, CBlockZokusei* second)
    {
        CPointD_Assign((CPointD*)((byte*)a + 8), (CPointD*)((byte*)second + 8));
        *((double*)a + 4u) = *((double*)second + 4u);
        CBlockZokusei* _result = a;
        return _result;
    }
    /// <summary>
    /// Older documents, where ver is 3 or lower, do not contain the width value. When such a
    /// document is loaded the width is left as it was, but saving always writes it.
    /// </summary>
    internal static unsafe void CBlockZokusei_Serialize(CBlockZokusei* a, CArchive* archive, uint ver)
    {
        CObject_Serialize((CObject*)a, archive);
        // The point is read for every ver; only the width depends on the version. With ver 3 the
        // stream holds the CObject part and the point, and with ver 4 the width follows them.
        CPointD_Serialize((CPointD*)((byte*)a + 8), archive, ver);
        if (ArchiveIsStoring(archive) != 0)
        {
            CArchive_Write(archive, *((double*)a + 4u));
        }
        else if (ver > 3)
        {
            CArchive_Read(archive, ((double*)a + 4u));
        }
    }
    internal static unsafe int CBlock_GetCount(CBlock* a)
    {
        int _result = *((int*)a + 1);
        return _result;
    }
    /// <summary>
    /// Writes int slot 2, the same number slot that CSokuten and CLine use.
    /// </summary>
    internal static unsafe void CBlock_SetPn(CBlock* a, int pn)
    {
        *((uint*)a + 2u) = (uint)pn;
    }
    /// <summary>
    /// Removes element index by shifting each later 40-byte element down one with CBlockZokusei_Assign, then reduces
    /// the count. The memory of the last element is left in place. index must be within the count;
    /// with a count of 0 the loop is skipped and the count goes to -1.
    /// </summary>
    internal static unsafe void CBlock_RemoveAt(CBlock* a, int index)
    {
        int i;
        for (i = index; i < *((int*)a + 1) - 1; i++)
        {
            // For example, with a count of 4 and index 1, elements 2 and 3 are copied down into 1
            // and 2 and the count becomes 3, while element 3 keeps its old contents. The array
            // base is the 32-bit value at uint slot 4, and element i starts i*40 bytes past it.
            CBlockZokusei_Assign((CBlockZokusei*)(*((uint*)a + 4u) + i * 40), (CBlockZokusei*)(*((uint*)a + 4u) + (i + 1) * 40));
        }
        *((int*)a + 1) = *((int*)a + 1) - 1;
    }
    /// <summary>
    /// Double slot 4, bytes 32 to 39, closes the 40-byte element, in the same place as the width in
    /// CBlockZokusei.
    /// </summary>
    internal static unsafe double CBlkSamZokusei_GetH(CBlkSamZokusei* a)
    {
        double _result = *((double*)a + 4u);
        return _result;
    }
    internal static unsafe void CBlkSamZokusei_SetXY(CBlkSamZokusei* a, double x, double y)
    {
        *((double*)a + 2u) = x;
        *((double*)a + 3u) = y;
    }
    internal static unsafe void CBlkSamZokusei_SetH(CBlkSamZokusei* a, double h)
    {
        *((double*)a + 4u) = h;
    }
    /// <summary>
    /// Copies x, y and the value at double slot 4, leaving both headers untouched, in the same way
    /// as CBlockZokusei_Assign.
    /// </summary>
    internal static unsafe CBlkSamZokusei* CBlkSamZokusei_Assign(CBlkSamZokusei* a, CBlkSamZokusei* second)
    {
        CPointD_Assign((CPointD*)((byte*)a + 8), (CPointD*)((byte*)second + 8));
        *((double*)a + 4u) = *((double*)second + 4u);
        CBlkSamZokusei* _result = a;
        return _result;
    }
    /// <summary>
    /// Same stream layout as CBlockZokusei_Serialize, except that the double at slot 4 is read
    /// whatever the value of ver.
    /// </summary>
    internal static unsafe void CBlkSamZokusei_Serialize(CBlkSamZokusei* a, CArchive* archive, uint ver)
    {
        CObject_Serialize((CObject*)a, archive);
        CPointD_Serialize((CPointD*)((byte*)a + 8), archive, ver);
        if (ArchiveIsStoring(archive) != 0)
        {
            CArchive_Write(archive, *((double*)a + 4u));
        }
        else
        {
            CArchive_Read(archive, ((double*)a + 4u));
        }
    }
    internal static unsafe int CBlkSam_GetCount(CBlkSam* a)
    {
        int _result = *((int*)a + 1);
        return _result;
    }
    /// <summary>
    /// Writes int slot 2, matching CBlock_SetPn.
    /// </summary>
    internal static unsafe void CBlkSam_SetPn(CBlkSam* a, int pn)
    {
        *((uint*)a + 2u) = (uint)pn;
    }
    /// <summary>
    /// Same rule as CBlock_RemoveAt, for 40-byte CBlkSamZokusei elements copied with CBlkSamZokusei_Assign.
    /// </summary>
    internal static unsafe void CBlkSam_RemoveAt(CBlkSam* a, int index)
    {
        int i;
        for (i = index; i < *((int*)a + 1) - 1; i++)
        {
            // With a count of 1 and index 0 the loop does nothing and the count becomes 0, leaving
            // element 0 in memory unchanged.
            CBlkSamZokusei_Assign((CBlkSamZokusei*)(*((uint*)a + 4u) + i * 40), (CBlkSamZokusei*)(*((uint*)a + 4u) + (i + 1) * 40));
        }
        *((int*)a + 1) = *((int*)a + 1) - 1;
    }
    /// <summary>
    /// Reads int slot 1, the count slot shared by the container records in this file.
    /// </summary>
    internal static unsafe int CBlkEr_GetCount(CBlkEr* a)
    {
        int _result = *((int*)a + 1);
        return _result;
    }
}
