using System.Runtime.InteropServices;

internal partial class Module1
{
    internal static unsafe AFX_MSGMAP* fvo(CKaku_Idou* a)
    {
        AFX_MSGMAP* _result = fvp();
        return _result;
    }
    internal static unsafe CRuntimeClass* fvt()
    {
        CRuntimeClass* _result = inn();
        return _result;
    }
    internal static unsafe AFX_MSGMAP* fvw(CMainFrame* a)
    {
        AFX_MSGMAP* _result = fvx();
        return _result;
    }
    internal static unsafe void fwa(CMDIFrameWnd* a)
    {
        ilj((CFrameWnd*)a);
    }
    internal static unsafe void fwf(CMainFrame* a)
    {
    }
    /// <summary>
    /// The base move is done before fwj so fwj sees the new position.
    /// </summary>
    internal static unsafe void fwh(CMainFrame* a, int x, int y)
    {
        fwn((CWnd*)a, x, y);
        fwj(a);
    }
    /// <summary>
    /// The base frame is resized first so the sizes fwj reads are already current.
    /// </summary>
    internal static unsafe void fwi(CMainFrame* a, uint nType, int cx, int cy)
    {
        imu((CMDIFrameWnd*)a, nType, cx, cy);
        fwj(a);
    }
    internal static unsafe uint fwl(CFrameWnd* a)
    {
        uint _result = *((uint*)a + 53u);
        return _result;
    }
    internal static unsafe void fwm(CRect* a, tagRECT* srcRect)
    {
        CopyRect((tagRECT*)a, srcRect);
    }
    internal static unsafe void fwn(CWnd* a, int x, int y)
    {
        imv(a);
    }
    internal static unsafe int fwo(CRect* a)
    {
        // Height, which is bottom minus top. For the rectangle (10,20,110,70) this gives 50.
        int _result = *((int*)a + 3) - *((int*)a + 1);
        return _result;
    }
    internal static unsafe int fwp(CRect* a)
    {
        // Width, which is right minus left. The same rectangle gives 100.
        int _result = *((int*)a + 2) - *(int*)a;
        return _result;
    }
    internal static unsafe uint fwq(CControlBar* a)
    {
        uint _result = *((uint*)a + 44u);
        return _result;
    }
    internal static unsafe void fwr(CRect* a, int x, int y)
    {
        OffsetRect((tagRECT*)a, x, y);
    }
    internal static unsafe void fws(CWnd* a, tagRECT* lpRect)
    {
        // Int slot 8 of the CWnd object is passed to GetWindowRect as the window handle.
        GetWindowRect(*((int*)a + 8u), lpRect);
    }
    internal static unsafe CRect* fwt(CRect* a)
    {
        *(int*)a = 0;
        *((int*)a + 1) = 0;
        *((int*)a + 2) = 0;
        *((int*)a + 3) = 0;
        return a;
    }
    internal static unsafe CPoint* fwu(CPoint* a, int initX, int initY)
    {
        *(int*)a = initX;
        *((int*)a + 1u) = initY;
        return a;
    }
    /// <summary>
    /// Forwards to the ushort overload. Resource IDs above 65535 are truncated.
    /// </summary>
    internal static unsafe int fwv(CToolBar* a, uint nIDResource)
    {
        int _result = fwv(a, (ushort)nIDResource);
        return _result;
    }
    internal static unsafe void fww()
    {
    }
    internal static unsafe CRect* fwt(CRect* a, int l, int t, int r, int b)
    {
        *(int*)a = l;
        *((int*)a + 1u) = t;
        *((int*)a + 2u) = r;
        *((int*)a + 3u) = b;
        return a;
    }
    internal static unsafe CRuntimeClass* fwy()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    /// <summary>
    /// Reads an object from the archive, checked against the runtime class given by fwz, and stores
    /// the returned pointer into *pOb as a 32-bit int. This layout assumes 32-bit pointers. The
    /// other fxc overloads follow the same pattern, one for each record type.
    /// </summary>
    internal static unsafe CArchive* fxc(CArchive* ar, CPointD** pOb)
    {
        *(int*)pOb = iof(ar, fwz());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* fxe()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CPointF** pOb)
    {
        *(int*)pOb = iof(ar, fxf());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* fxj()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CMild_Inf** pOb)
    {
        *(int*)pOb = iof(ar, fxk());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* fxo()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CSokutenZokusei** pOb)
    {
        *(int*)pOb = iof(ar, fxp());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* fxt()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CSokuten** pOb)
    {
        *(int*)pOb = iof(ar, fxu());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* fxy()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CLineZokusei** pOb)
    {
        *(int*)pOb = iof(ar, fxz());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* fyd()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CLine** pOb)
    {
        *(int*)pOb = iof(ar, fye());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* fyi()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CBlockZokusei** pOb)
    {
        *(int*)pOb = iof(ar, fyj());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* fyn()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CBlock** pOb)
    {
        *(int*)pOb = iof(ar, fyo());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* fys()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CBlkSamZokusei** pOb)
    {
        *(int*)pOb = iof(ar, fyt());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* fyx()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CBlkSam** pOb)
    {
        *(int*)pOb = iof(ar, fyy());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* fzc()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CBlkEr** pOb)
    {
        *(int*)pOb = iof(ar, fzd());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* fzh()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CBlkXY** pOb)
    {
        *(int*)pOb = iof(ar, fzi());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* fzm()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CMoji** pOb)
    {
        *(int*)pOb = iof(ar, fzn());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* fzr()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CCalArea** pOb)
    {
        *(int*)pOb = iof(ar, fzs());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* fzw()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CAveArea** pOb)
    {
        *(int*)pOb = iof(ar, fzx());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* gab()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CCalValue** pOb)
    {
        *(int*)pOb = iof(ar, gac());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* gag()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CBndValue** pOb)
    {
        *(int*)pOb = iof(ar, gah());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* gal()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CDigitalMap** pOb)
    {
        *(int*)pOb = iof(ar, gam());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* gaq()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CContPara** pOb)
    {
        *(int*)pOb = iof(ar, gar());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* gav()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CContHgtPos** pOb)
    {
        *(int*)pOb = iof(ar, gaw());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* gba()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CContPoint** pOb)
    {
        *(int*)pOb = iof(ar, gbb());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* gbf()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CContPolyLine** pOb)
    {
        *(int*)pOb = iof(ar, gbg());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* gbk()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CContGroup** pOb)
    {
        *(int*)pOb = iof(ar, gbl());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* gbp()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CHCheckPoint** pOb)
    {
        *(int*)pOb = iof(ar, gbq());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* gbu()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CHCheckLine** pOb)
    {
        *(int*)pOb = iof(ar, gbv());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* gbz()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CTriLineZokusei** pOb)
    {
        *(int*)pOb = iof(ar, gca());
        CArchive* _result = ar;
        return _result;
    }
    internal static unsafe CRuntimeClass* gce()
    {
        CRuntimeClass* _result = iog();
        return _result;
    }
    internal static unsafe CArchive* fxc(CArchive* ar, CTriLine** pOb)
    {
        *(int*)pOb = iof(ar, gcf());
        CArchive* _result = ar;
        return _result;
    }
    /// <summary>
    /// Assignment copies only x and y and not the header in slot 0, so the object identity stays
    /// intact.
    /// </summary>
    internal static unsafe CPointD* gck(CPointD* a, CPointD* second)
    {
        *((double*)a + 1u) = *((double*)second + 1u);
        *((double*)a + 2u) = *((double*)second + 2u);
        CPointD* _result = a;
        return _result;
    }
    /// <summary>
    /// Saves or loads x and y as doubles at slots 1 and 2, after the base CObject. The order must
    /// match in both directions.
    /// </summary>
    internal static unsafe void gcl(CPointD* a, CArchive* archive, uint ver)
    {
        CObject_Serialize((CObject*)a, archive);
        if (ArchiveIsStoring(archive) != 0)
        {
            CArchive_Write(CArchive_Write(archive, *((double*)a + 1u)), *((double*)a + 2u));
        }
        else
        {
            CArchive_Read(CArchive_Read(archive, ((double*)a + 1u)), ((double*)a + 2u));
        }
    }
    internal static unsafe CPointF* gco(CPointF* a, CPointF* second)
    {
        *((uint*)a + 1u) = *((uint*)second + 1u);
        *((uint*)a + 2u) = *((uint*)second + 2u);
        CPointF* _result = a;
        return _result;
    }
    /// <summary>
    /// Same as gcl, but with float x and y in 4-byte slots 1 and 2.
    /// </summary>
    internal static unsafe void gcp(CPointF* a, CArchive* archive, uint ver)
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
    internal static unsafe void gcx(CGamen* a)
    {
        ilf((CWnd*)a);
    }
    internal static unsafe int gcy(CGamen* a, double* angle)
    {
        *angle = *((double*)a + 19u);
        int _result = 0;
        return _result;
    }
    internal static unsafe int gcz(CGamen* a, double angle)
    {
        *((double*)a + 19u) = angle;
        int _result = 0;
        return _result;
    }
    internal static unsafe double gda(CGamen* a)
    {
        double _result = *((double*)a + 20u);
        return _result;
    }
    internal static unsafe int gdb(CGamen* a, double scl)
    {
        *((double*)a + 20u) = scl;
        int _result = 0;
        return _result;
    }
    internal static unsafe int gdd(CGamen* a, double zx, double zy)
    {
        *((double*)a + 16u) = zx;
        *((double*)a + 17u) = zy;
        int _result = 0;
        return _result;
    }
    internal static unsafe int gde(CGamen* a, double* zx, double* zy)
    {
        *zx = *((double*)a + 16u);
        *zy = *((double*)a + 17u);
        int _result = 0;
        return _result;
    }
    internal static unsafe int gdf(CGamen* a, int zx, int zy)
    {
        *((uint*)a + 36u) = (uint)zx;
        *((uint*)a + 37u) = (uint)zy;
        int _result = 0;
        return _result;
    }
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
    /// which makes this the reverse of gdi; scl must be nonzero or the factor becomes infinite.
    /// </summary>
    internal static unsafe int gdh(CGamen* a, double kx, double ky, int gx, int gy, double cs, double sn, double scl, double* mx, double* my)
    {
        *my = 1.34217728e+08 - *my;
        dcal_cvt(*mx, *my, gx, gy, cs, sn, 1 / scl, kx, ky, mx, my);
        int _result = 0;
        return _result;
    }
    /// <summary>
    /// Map-to-screen conversion, the reverse of gdh. dcal_cvt runs first with scl as given, and
    /// only then is y flipped against 2^27. Swapping these two steps would flip the wrong axis.
    /// </summary>
    internal static unsafe int gdi(CGamen* a, double kx, double ky, int gx, int gy, double cs, double sn, double scl, double* mx, double* my)
    {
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
        dcal_cvt(mx, 134217728 - my, (int)*((uint*)a + 36u), (int)*((uint*)a + 37u), cos(-*((double*)a + 19u) * 3.141592653589793 / 180.0), sin(-*((double*)a + 19u) * 3.141592653589793 / 180.0), 1 / *((double*)a + 20u), *((double*)a + 16u), *((double*)a + 17u), xx, yy);
    }
    internal static unsafe int gdo(CSokutenZokusei* a)
    {
        int _result = *((int*)a + 9u);
        return _result;
    }
    internal static unsafe double gdp(CSokutenZokusei* a)
    {
        double _result = *((double*)a + 10u);
        return _result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool gdq(CSokutenZokusei* a, int pn)
    {
        *((int*)a + 9u) = pn;
        bool _result = true;
        return _result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool gdr(CSokutenZokusei* a, int pm)
    {
        *((int*)a + 10u) = pm;
        bool _result = true;
        return _result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool gds(CSokutenZokusei* a, double x, double y)
    {
        *((double*)a + 2u) = x;
        *((double*)a + 3u) = y;
        bool _result = true;
        return _result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool gdu(CSokutenZokusei* a, double h)
    {
        *((double*)a + 10u) = h;
        bool _result = true;
        return _result;
    }
    /// <summary>
    /// There is no bounds check. cnt must be from 0 to 7, or the read falls outside the 8-slot list
    /// into the neighbouring fields.
    /// </summary>
    internal static unsafe int gdv(CSokutenZokusei* a, int cnt)
    {
        int _result = *((int*)a + cnt + 11);
        return _result;
    }
    internal static unsafe int gdw(CSokutenZokusei* a)
    {
        int _result = *((int*)a + 19u);
        return _result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool gdx(CSokutenZokusei* a)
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
    internal static unsafe bool gdy(CSokutenZokusei* a, int ln)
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
    internal static unsafe bool gdz(CSokutenZokusei* a, int ln)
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
        return false;
    }
    /// <summary>
    /// Copies field by field. The list slots and count are copied whole, so unused entries stay -1
    /// in the copy as well.
    /// </summary>
    internal static unsafe CSokutenZokusei* gea(CSokutenZokusei* a, CSokutenZokusei* second)
    {
        gck((CPointD*)((byte*)a + 8), (CPointD*)((byte*)second + 8));
        imd((ATL.cv*)((byte*)a + 32), (ATL.cv*)((byte*)second + 32));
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
    internal static unsafe void geb(CSokutenZokusei* a, CArchive* archive, uint ver)
    {
        CObject_Serialize((CObject*)a, archive);
        gcl((CPointD*)((byte*)a + 8), archive, ver);
        if (ArchiveIsStoring(archive) != 0)
        {
            ArchiveWriteInt(archive, *((int*)a + 9));
            CArchive_Write(archive, *((double*)a + 10u));
        }
        else
        {
            ArchiveReadInt(archive, ((int*)a + 9));
            CArchive_Read(archive, ((double*)a + 10u));
        }
    }
    internal static unsafe int geg(CSokuten* a)
    {
        int _result = *((int*)a + 1u);
        return _result;
    }
    internal static unsafe int geh(CSokuten* a)
    {
        int _result = *((int*)a + 2u);
        return _result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool gen(CSokuten* a, int cnt)
    {
        *((uint*)a + 1u) = (uint)cnt;
        bool _result = true;
        return _result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool geo(CSokuten* a, int pn)
    {
        *((uint*)a + 2u) = (uint)pn;
        bool _result = true;
        return _result;
    }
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
    internal static unsafe int gfe(CLineZokusei* a)
    {
        int _result = *((int*)a + 20u);
        return _result;
    }
    internal static unsafe int gff(CLineZokusei* a)
    {
        int _result = *((int*)a + 21u);
        return _result;
    }
    internal static unsafe int gfh(CLineZokusei* a)
    {
        int _result = *((int*)a + 28u);
        return _result;
    }
    internal static unsafe double gfi(CLineZokusei* a)
    {
        double _result = *((double*)a + 15u);
        return _result;
    }
    internal static unsafe double gfj(CLineZokusei* a)
    {
        double _result = *((double*)a + 16u);
        return _result;
    }
    internal static unsafe int gfk(CLineZokusei* a)
    {
        int _result = *((int*)a + 34u);
        return _result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool gfl(CLineZokusei* a, double x, double y)
    {
        *((double*)a + 2u) = x;
        *((double*)a + 3u) = y;
        bool _result = true;
        return _result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool gfm(CLineZokusei* a, double x, double y)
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
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool gfp(CLineZokusei* a, int pn)
    {
        *((uint*)a + 20u) = (uint)pn;
        bool _result = true;
        return _result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool gfq(CLineZokusei* a, int ls)
    {
        *((uint*)a + 21u) = (uint)ls;
        bool _result = true;
        return _result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool gfr(CLineZokusei* a, double x, double y)
    {
        *((double*)a + 12u) = x;
        *((double*)a + 13u) = y;
        bool _result = true;
        return _result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool gfs(CLineZokusei* a, int tbl)
    {
        *((int*)a + 28u) = tbl;
        bool _result = true;
        return _result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool gft(CLineZokusei* a, double kt)
    {
        *((double*)a + 15u) = kt;
        bool _result = true;
        return _result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool gfu(CLineZokusei* a, double h)
    {
        *((double*)a + 16u) = h;
        bool _result = true;
        return _result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool gfv(CLineZokusei* a, int fl)
    {
        *((int*)a + 34u) = fl;
        bool _result = true;
        return _result;
    }
    /// <summary>
    /// Copies the three embedded points at byte offsets 8, 32 and 88, and the scalar fields. Int
    /// slots 16 and 18 are copied here but never serialized.
    /// </summary>
    internal static unsafe CLineZokusei* gfw(CLineZokusei* a, CLineZokusei* second)
    {
        gck((CPointD*)((byte*)a + 8), (CPointD*)((byte*)second + 8));
        gck((CPointD*)((byte*)a + 32), (CPointD*)((byte*)second + 32));
        *((int*)a + 14u) = *((int*)second + 14u);
        *((int*)a + 15u) = *((int*)second + 15u);
        *((int*)a + 16u) = *((int*)second + 16u);
        *((int*)a + 18u) = *((int*)second + 18u);
        *((int*)a + 20u) = *((int*)second + 20u);
        *((int*)a + 21u) = *((int*)second + 21u);
        gck((CPointD*)((byte*)a + 88), (CPointD*)((byte*)second + 88));
        *((int*)a + 28u) = *((int*)second + 28u);
        *((double*)a + 15u) = *((double*)second + 15u);
        *((double*)a + 16u) = *((double*)second + 16u);
        *((int*)a + 34u) = *((int*)second + 34u);
        CLineZokusei* _result = a;
        return _result;
    }
    /// <summary>
    /// The save and load branches must list the fields in the same order, int slots 14, 15, 20, 21
    /// and 28, then double slots 15 and 16, then int slot 34. The points copied by gfw are not part
    /// of the stream.
    /// </summary>
    internal static unsafe void gfx(CLineZokusei* a, CArchive* archive, uint ver)
    {
        CObject_Serialize((CObject*)a, archive);
        if (ArchiveIsStoring(archive) != 0)
        {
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
    internal static unsafe int ggl(CLine* a)
    {
        int _result = *((int*)a + 1u);
        return _result;
    }
    internal static unsafe int ggm(CLine* a)
    {
        int _result = *((int*)a + 2u);
        return _result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ggn(CLine* a, int pn)
    {
        *((uint*)a + 2u) = (uint)pn;
        bool _result = true;
        return _result;
    }
    internal static unsafe double ggt(CBlockZokusei* a)
    {
        double _result = *((double*)a + 4u);
        return _result;
    }
    internal static unsafe void ggu(CBlockZokusei* a, double x, double y)
    {
        *((double*)a + 2u) = x;
        *((double*)a + 3u) = y;
    }
    internal static unsafe void ggv(CBlockZokusei* a, double w)
    {
        *((double*)a + 4u) = w;
    }
    internal static unsafe CBlockZokusei* ggw(CBlockZokusei* a, CBlockZokusei* second)
    {
        gck((CPointD*)((byte*)a + 8), (CPointD*)((byte*)second + 8));
        *((double*)a + 4u) = *((double*)second + 4u);
        CBlockZokusei* _result = a;
        return _result;
    }
    /// <summary>
    /// Older documents, where ver is 3 or lower, do not contain the width value. When such a
    /// document is loaded the width is left as it was, but saving always writes it.
    /// </summary>
    internal static unsafe void ggx(CBlockZokusei* a, CArchive* archive, uint ver)
    {
        CObject_Serialize((CObject*)a, archive);
        gcl((CPointD*)((byte*)a + 8), archive, ver);
        if (ArchiveIsStoring(archive) != 0)
        {
            CArchive_Write(archive, *((double*)a + 4u));
        }
        else if (ver > 3)
        {
            CArchive_Read(archive, ((double*)a + 4u));
        }
    }
    internal static unsafe int ghc(CBlock* a)
    {
        int _result = *((int*)a + 1);
        return _result;
    }
    internal static unsafe void ghg(CBlock* a, int pn)
    {
        *((uint*)a + 2u) = (uint)pn;
    }
    /// <summary>
    /// Removes element index by shifting each later 40-byte element down one with ggw, then reduces
    /// the count. The memory of the last element is left in place. index must be within the count;
    /// with a count of 0 the loop is skipped and the count goes to -1.
    /// </summary>
    internal static unsafe void ghj(CBlock* a, int index)
    {
        int i;
        for (i = index; i < *((int*)a + 1) - 1; i++)
        {
            ggw((CBlockZokusei*)(*((uint*)a + 4u) + i * 40), (CBlockZokusei*)(*((uint*)a + 4u) + (i + 1) * 40));
        }
        *((int*)a + 1) = *((int*)a + 1) - 1;
    }
    internal static unsafe double ghp(CBlkSamZokusei* a)
    {
        double _result = *((double*)a + 4u);
        return _result;
    }
    internal static unsafe void ghq(CBlkSamZokusei* a, double x, double y)
    {
        *((double*)a + 2u) = x;
        *((double*)a + 3u) = y;
    }
    internal static unsafe void ghr(CBlkSamZokusei* a, double h)
    {
        *((double*)a + 4u) = h;
    }
    internal static unsafe CBlkSamZokusei* ghs(CBlkSamZokusei* a, CBlkSamZokusei* second)
    {
        gck((CPointD*)((byte*)a + 8), (CPointD*)((byte*)second + 8));
        *((double*)a + 4u) = *((double*)second + 4u);
        CBlkSamZokusei* _result = a;
        return _result;
    }
    internal static unsafe void ght(CBlkSamZokusei* a, CArchive* archive, uint ver)
    {
        CObject_Serialize((CObject*)a, archive);
        gcl((CPointD*)((byte*)a + 8), archive, ver);
        if (ArchiveIsStoring(archive) != 0)
        {
            CArchive_Write(archive, *((double*)a + 4u));
        }
        else
        {
            CArchive_Read(archive, ((double*)a + 4u));
        }
    }
    internal static unsafe int ghy(CBlkSam* a)
    {
        int _result = *((int*)a + 1);
        return _result;
    }
    internal static unsafe void gic(CBlkSam* a, int pn)
    {
        *((uint*)a + 2u) = (uint)pn;
    }
    /// <summary>
    /// Same rule as ghj, for 40-byte CBlkSamZokusei elements copied with ghs.
    /// </summary>
    internal static unsafe void gif(CBlkSam* a, int index)
    {
        int i;
        for (i = index; i < *((int*)a + 1) - 1; i++)
        {
            ghs((CBlkSamZokusei*)(*((uint*)a + 4u) + i * 40), (CBlkSamZokusei*)(*((uint*)a + 4u) + (i + 1) * 40));
        }
        *((int*)a + 1) = *((int*)a + 1) - 1;
    }
    internal static unsafe int gik(CBlkEr* a)
    {
        int _result = *((int*)a + 1);
        return _result;
    }
}
