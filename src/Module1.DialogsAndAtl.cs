/*
 * Lays out and updates native object memory through raw pointers at fixed byte offsets. It covers
 * constructors for small drawing records, MFC dialog data-exchange routines that bind control IDs
 * to fields, and thin wrappers over ATL and Win32 pieces: time spans, BSTR, VARIANT, critical
 * sections, heaps, registry keys, simple arrays and checked arithmetic. Two geometry routines
 * place the text of a dimension line and give its angle. Apart from the memory each caller passes
 * in, the only shared state touched is the globals p_df and ejj. Pointers are stored and read as
 * 32-bit ints, so every offset and cast has to match the native layout exactly.
 */
using System;

internal unsafe partial class Module1
{
    /// <summary>
    /// Writes six doubles at offsets 0 to 40, then two ints at 48 and 52, so the record needs at
    /// least 56 bytes. It returns the same pointer so callers can use it like a constructor result.
    /// </summary>
    internal static unsafe CGcir* CGcir_Construct(CGcir* circle, double XS, double YS, double XC, double YC, double XE, double YE, int IC, int PNO)
    {
        double* coords = (double*)circle;
        coords[0] = XS;
        coords[1] = YS;
        coords[2] = XC;
        coords[3] = YC;
        coords[4] = XE;
        coords[5] = YE;
        // The ints start at 48 because six 8-byte doubles come first (6 × 8 = 48).
        int* tail = (int*)((byte*)circle + 48);
        tail[0] = IC;
        tail[1] = PNO;
        return circle;
    }

    /// <summary>
    /// Nothing is released here because every field is a plain value.
    /// </summary>
    internal static unsafe void CGcir_Destruct(CGcir* circle)
    {
    }

    /// <summary>
    /// Zeroes the same 56-byte layout that the overload below fills, so both overloads must change
    /// together if the layout moves.
    /// </summary>
    internal static unsafe CArohd* CArohd_Construct(CArohd* arrow)
    {
        double* coords = (double*)arrow;
        coords[0] = 0d;
        coords[1] = 0d;
        coords[2] = 0d;
        coords[3] = 0d;
        coords[4] = 0d;
        coords[5] = 0d;
        int* tail = (int*)((byte*)arrow + 48);
        tail[0] = 0;
        tail[1] = 0;
        return arrow;
    }

    /// <summary>
    /// Same layout as the circle record: two points, then AL and AW, then IC and PNO at offset 48.
    /// </summary>
    internal static unsafe CArohd* CArohd_Construct(CArohd* arrow, double XA, double YA, double XB, double YB, double AL, double AW, int IC, int PNO)
    {
        double* coords = (double*)arrow;
        coords[0] = XA;
        coords[1] = YA;
        coords[2] = XB;
        coords[3] = YB;
        coords[4] = AL;
        coords[5] = AW;
        int* tail = (int*)((byte*)arrow + 48);
        tail[0] = IC;
        tail[1] = PNO;
        return arrow;
    }

    internal static unsafe void CArohd_Destruct(CArohd* arrow)
    {
    }

    /// <summary>
    /// Only the string at offset 32 is destroyed; nothing else in the record is released here.
    /// </summary>
    internal static unsafe void CVkanji_Destruct(CVkanji* text)
    {
        StringDestruct((ATL.CString*)((byte*)text + 32));
    }

    /// <summary>
    /// The record is two ints, kind at offset 0 and number at offset 4, both zeroed here.
    /// </summary>
    internal static unsafe CJun* CJun_Construct(CJun* order)
    {
        int* fields = (int*)order;
        fields[0] = 0;
        fields[1] = 0;
        return order;
    }

    internal static unsafe CJun* CJun_Construct(CJun* order, int CMDKIND, int CMDNUM)
    {
        int* fields = (int*)order;
        fields[0] = CMDKIND;
        fields[1] = CMDNUM;
        return order;
    }

    internal static unsafe void CJun_Destruct(CJun* order)
    {
    }

    //******************************************
    //      寸法線の文字中心を求める
    //******************************************
    internal static unsafe int p_cntdrw(double xa, double ya, double xb, double yb, double dat, int idt, int ndt, double hight, double dl, double* xk, double* yk, double* rd)
    {
        double th1, th2, res, rr, cda, length;
        int lg, ifg;

        // With idt == 1, the character count lg is estimated from the value itself; any other idt
        // takes ndt directly as the count.
        if (idt == 1)
        {
            // ifg adds one character when the value is negative or has decimals (ndt > 0), both of
            // which lengthen the printed text.
            ifg = 0;
            //   正負を求める
            if (dat < 0d)
            {
                ifg = 1;
            }
            if (ndt > 0)
            {
                ifg = 1;
            }
            cda = fabs(dat);                                      //  寸法値絶対値
            // Magnitudes below 1 are clamped to 1 so the logarithm below gets a positive argument.
            // For example, 0.3 is treated as 1, giving log10(1.1) + 2 ≈ 2.04.
            if (cda < 1d)
            {
                cda = 1d;
            }
            //  有効桁数
            cda = log10(floor(cda + 0.5) + 0.1) + 2d;
            // A negative ndt takes one more off the count before it is added below.
            if (ndt < 0)
            {
                cda = cda - 1d;
            }
            // Trace for dat = 123.4, ndt = 1: ifg = 1, floor(123.9) = 123, log10(123.1) + 2 ≈
            // 4.09, floor gives 4, so lg = 4 + 1 + 1 = 6.
            lg = (int)floor(cda) + ndt + ifg;                     // 有効桁数
        }
        else
        {
            lg = ndt;                                             // ミニマム 有効桁数
        }
        // length is the segment length from A to B, used to centre the text along it.
        length = sqrt((xa - xb) * (xa - xb) + (ya - yb) * (ya - yb));

        // 文字列長を求める 全角文字
        res = (length - hight * lg) / 2d;

        // res is the offset along the line where text of width hight × lg starts so that it sits
        // centred. Example: length 100, hight 3, lg 6 gives (100 − 18) / 2 = 41.
        th1 = 0d;
        th2 = 0d;

        // For a degenerate segment (both deltas within 0.001), th1 stays 0 and the text runs along
        // the x axis.
        if (fabs(xa - xb) > 0.001 || fabs(ya - yb) > 0.001)
        {
            th1 = atan2(yb - ya, xb - xa);
        }
        // th2 is the angle of the local point (res along, dl across) relative to the line. rr is
        // that point's distance from A, and adding th1 rotates it into drawing coordinates.
        if (fabs(dl) > 0.001 || fabs(res) > 0.001)
        {
            th2 = atan2(dl, res);
        }
        rr = sqrt(dl * dl + res * res);

        *xk = xa + rr * cos(th2 + th1);
        *yk = ya + rr * sin(th2 + th1);

        *rd = th1 * 180d / Math.PI;

        // Always returns 0; the results are written through xk and yk (text point) and rd (line
        // angle in degrees).
        return 0;
    }

    //******************************************
    //      寸法線の文字中心を求める
    //******************************************
    internal static unsafe int y_cntdrw(double xa, double ya, double xb, double yb, int sw, int ndt, double hight, double dl, double* xk, double* yk, double* rd)
    {
        double th1, th2, res, rr;
        int lg = ndt;

        // sw == 0 places the point hight along the line from A. Otherwise it goes hight × (ndt +
        // 1) back from B. For example, hight 2.5 and ndt 3 put it 10 units before B.
        if (sw == 0)
        {
            res = hight;
        }
        else
        {
            res = -hight * (lg + 1);
        }

        th1 = 0d;
        th2 = 0d;
        // Same guards as p_cntdrw: a zero-length line keeps th1 at 0, and a zero local offset
        // keeps th2 at 0.
        if (fabs(xa - xb) > 0.001 || fabs(ya - yb) > 0.001)
        {
            th1 = atan2(yb - ya, xb - xa);
        }
        if (fabs(dl) > 0.001 || fabs(res) > 0.001)
        {
            th2 = atan2(dl, res);
        }
        rr = sqrt(dl * dl + res * res);

        // The origin must match the sign choice above: a positive offset from A, or a negative
        // offset from B.
        if (sw == 0)
        {
            *xk = xa + rr * cos(th2 + th1);
            *yk = ya + rr * sin(th2 + th1);
        }
        else
        {
            *xk = xb + rr * cos(th2 + th1);
            *yk = yb + rr * sin(th2 + th1);
        }

        *rd = th1 * 180d / Math.PI;

        // Always returns 0; the results come back through the three pointers.
        return 0;
    }

    /// <summary>
    /// Closes the global stream p_df and always returns 0.
    /// </summary>
    internal static unsafe int p_close()
    {
        fclose(p_df);
        return 0;
    }

    /// <summary>
    /// The base exchange runs first, then dialog control 1079 is bound to the control object
    /// embedded at offset 176.
    /// </summary>
    internal static unsafe void CPrgrsDlg_DoDataExchange(CPrgrsDlg* dialog, CDataExchange* pDX)
    {
        WndDoDataExchange((CWnd*)dialog, pDX);
        DDX_Control(pDX, 1079, (CWnd*)((byte*)dialog + 176));
    }

    /// <summary>
    /// Returns the class's static map; the instance pointer is not used.
    /// </summary>
    internal static unsafe AFX_MSGMAP* CPrgrsDlg_GetMessageMap(CPrgrsDlg* dialog)
    {
        return CPrgrsDlg_GetThisMessageMap();
    }

    /// <summary>
    /// Returns the MFC application string manager.
    /// </summary>
    internal static unsafe ATL.IAtlStringMgr* hus()
    {
        return AfxGetStringManager();
    }

    /// <summary>
    /// Passes eight codes to HaspLogIn and returns its result unchanged.
    /// </summary>
    internal static int key_login()
    {
        // dongle access codes (placeholders)
        const int HaspCode1 = 0;
        const int HaspCode2 = 0;
        const int HaspCode3 = 0;
        const int HaspCode4 = 0;
        const int HaspCode5 = 0;
        const int HaspCode6 = 0;
        const int HaspCode7 = 0;
        const int HaspCode8 = 0;

        return HaspLogIn(HaspCode1, HaspCode2, HaspCode3, HaspCode4, HaspCode5, HaspCode6, HaspCode7, HaspCode8);
    }

    /// <summary>
    /// Reads the 32-bit pointer stored at offset 16 of the module state and returns it as a narrow
    /// string.
    /// </summary>
    internal static unsafe sbyte* AfxGetAppName()
    {
        return (sbyte*)*(int*)((byte*)AfxGetModuleState() + 16);
    }

    /// <summary>
    /// The span is one 64-bit count of seconds. Integer division truncates toward zero, so −90000 s
    /// gives −1 day.
    /// </summary>
    internal static unsafe long TimeSpanGetDays(ATL.CTimeSpan* span)
    {
        // seconds per day
        return *(long*)span / 86400L;
    }

    /// <summary>
    /// Stores the raw seconds count with no validation.
    /// </summary>
    internal static unsafe ATL.CTimeSpan* TimeSpanInit(ATL.CTimeSpan* span, long time)
    {
        *(long*)span = time;
        return span;
    }

    /// <summary>
    /// Sets the 64-bit time value to zero and returns the same pointer.
    /// </summary>
    internal static unsafe ATL.CTime* hcv(ATL.CTime* time)
    {
        *(long*)time = 0L;
        return time;
    }

    /// <summary>
    /// The strings are equal only when StringCompare returns 0, so its comparison rules decide case
    /// handling.
    /// </summary>
    internal static unsafe bool StringEqualsString(ATL.CString* str1, ATL.CString* str2)
    {
        return StringCompare(str1, StringGetString((ATL.CSimpleString*)str2)) == 0;
    }

    /// <summary>
    /// lDays × 24L promotes the arithmetic to long, so large day counts don't overflow int.
    /// Example: 1 d 2 h 3 min 4 s gives 4 + (3 + 26 × 60) × 60 = 93784.
    /// </summary>
    internal static unsafe ATL.CTimeSpan* TimeSpanInit(ATL.CTimeSpan* span, int lDays, int nHours, int nMins, int nSecs)
    {
        *(long*)span = nSecs + (nMins + (nHours + lDays * 24L) * 60L) * 60L;
        return span;
    }

    internal static unsafe long TimeSpanGetTotalSeconds(ATL.CTimeSpan* span)
    {
        // Returns the stored value as is; it can be negative.
        return *(long*)span;
    }

    /// <summary>
    /// Edit 1005 is bound to the double at offset 176. DDV_MinMaxDouble enforces 0 to 1 inclusive,
    /// and only when the dialog saves data.
    /// </summary>
    internal static unsafe void CSen_Edit_DoDataExchange(CSen_Edit* dialog, CDataExchange* pDX)
    {
        WndDoDataExchange((CWnd*)dialog, pDX);
        double* senDouble = (double*)((byte*)dialog + 176);
        DDX_Text(pDX, 1005, senDouble);
        DDV_MinMaxDouble(pDX, senDouble, 0d, 1d);
    }

    internal static unsafe AFX_MSGMAP* CSen_Edit_GetMessageMap(CSen_Edit* dialog)
    {
        return CSen_Edit_GetThisMessageMap();
    }

    /// <summary>
    /// The base init runs the data exchange first, so the edit is bound before its text is
    /// selected. Returning 1 lets the system set the default focus.
    /// </summary>
    internal static unsafe int CSen_Edit_OnInitDialog(CSen_Edit* dialog)
    {
        DialogOnInitDialog((CDialog*)dialog);
        CSen_Edit_SelectAllEdit1005(dialog);
        return 1;
    }

    internal static unsafe void CSen_settei_DoDataExchange(CSen_settei* dialog, CDataExchange* pDX)
    {
        // The layout is ten 128-byte control objects from 192, then ten doubles from 1472 (192 +
        // 10 × 128), then ten ints from 1552 (1472 + 10 × 8). The three arrays sit back to back,
        // so resizing any one shifts the others.
        byte* fields = (byte*)dialog;
        WndDoDataExchange((CWnd*)dialog, pDX);

        int[] comboIds = { 1084, 1083, 1082, 1081, 1080, 1079, 1078, 1077, 1085, 1076 };
        for (int i = 0; i < comboIds.Length; i++)
        {
            DDX_Control(pDX, comboIds[i], (CWnd*)(fields + 192 + 128 * i));
        }

        // Each edit value is range-checked to 0 to 1 inclusive when saving.
        int[] editIds = { 1066, 1075, 1067, 1068, 1069, 1070, 1071, 1072, 1073, 1074 };
        for (int i = 0; i < editIds.Length; i++)
        {
            double* value = (double*)(fields + 1472 + 8 * i);
            DDX_Text(pDX, editIds[i], value);
            DDV_MinMaxDouble(pDX, value, 0d, 1d);
        }

        // These IDs are comboIds in reverse order, so the selection index for the control at slot
        // i is stored at slot 9 − i.
        int[] selectionIds = { 1076, 1085, 1077, 1078, 1079, 1080, 1081, 1082, 1083, 1084 };
        for (int i = 0; i < selectionIds.Length; i++)
        {
            DDX_CBIndex(pDX, selectionIds[i], (int*)(fields + 1552 + 4 * i));
        }
    }

    internal static unsafe AFX_MSGMAP* CSen_settei_GetMessageMap(CSen_settei* dialog)
    {
        return CSen_settei_GetThisMessageMap();
    }

    /// <summary>
    /// Runs the window destroy handling, then deletes the image list at offset 172.
    /// </summary>
    internal static unsafe void CSen_settei_Destruct(CSen_settei* dialog)
    {
        WndOnDestroy((CWnd*)dialog);
        ImageListDeleteImageList((CImageList*)((byte*)dialog + 172));
    }

    /// <summary>
    /// A null list gives a null handle; otherwise the handle is read from offset 4.
    /// </summary>
    internal static unsafe _IMAGELIST* ImageListGetSafeHandle(CImageList* imageList)
    {
        if (imageList == null)
        {
            return null;
        }
        return (_IMAGELIST*)*(int*)((byte*)imageList + 4);
    }

    /// <summary>
    /// Sends CBEM_SETIMAGELIST to the window handle stored at offset 32, with the new list's handle
    /// as lParam. The previous list comes back wrapped; a null pImageList passes a null handle.
    /// </summary>
    internal static unsafe CImageList* ComboBoxExSetImageList(CComboBoxEx* comboBox, CImageList* pImageList)
    {
        const uint CBEM_SETIMAGELIST = 0x0402;
        HWND__* hWnd = (HWND__*)*(int*)((byte*)comboBox + 32);
        return ImageListFromHandle((_IMAGELIST*)SendMessage(hWnd, CBEM_SETIMAGELIST, 0u, (int)ImageListGetSafeHandle(pImageList)));
    }

    /// <summary>
    /// Adds the bitmap, treating pixels of colour crMask as transparent, and returns
    /// ImageList_AddMasked's result (the first new index, or −1).
    /// </summary>
    internal static unsafe int ImageListAdd(CImageList* imageList, CBitmap* pbmImage, uint crMask)
    {
        return ImageList_AddMasked((_IMAGELIST*)*(int*)((byte*)imageList + 4), (HBITMAP__*)GdiObjectGetSafeHandle((CGdiObject*)pbmImage), crMask);
    }

    internal static unsafe void CSplshDlg_DoDataExchange(CSplshDlg* dialog, CDataExchange* pDX)
    {
        WndDoDataExchange((CWnd*)dialog, pDX);
    }

    internal static unsafe AFX_MSGMAP* CSplshDlg_GetMessageMap(CSplshDlg* dialog)
    {
        return CSplshDlg_GetThisMessageMap();
    }

    /// <summary>
    /// Multiplies in 64 bits, then checks against uint.MaxValue. Example: 70000 × 70000 = 4.9e9
    /// overflows, returns the ERROR_ARITHMETIC_OVERFLOW HRESULT, and leaves *piResult untouched.
    /// </summary>
    internal static unsafe int hws(uint* piResult, uint iLeft, uint iRight)
    {
        ulong iResultTemp = iLeft * (ulong)iRight;

        if (iResultTemp > uint.MaxValue)
        {
            // ERROR_ARITHMETIC_OVERFLOW
            return HRESULT_FROM_WIN32(534u);
        }

        *piResult = (uint)iResultTemp;
        return 0;
    }

    /// <summary>
    /// Raises the exception with no arguments attached.
    /// </summary>
    internal static unsafe void AtlRaiseException(uint dwExceptionCode, uint dwExceptionFlags)
    {
        RaiseException(dwExceptionCode, dwExceptionFlags, 0u, null);
    }

    /// <summary>
    /// Zeroes the 24 bytes of the section. This does not initialize it, so ComCriticalSectionInit
    /// must still run before use.
    /// </summary>
    internal static unsafe ATL.CComCriticalSection* hxr(ATL.CComCriticalSection* section)
    {
        memset(section, 0, 24u);
        return section;
    }

    internal static unsafe void hxs(ATL.CComCriticalSection* section)
    {
    }

    /// <summary>
    /// Returns 0 on success; on failure the Win32 error from GetLastError is converted to an
    /// HRESULT.
    /// </summary>
    internal static unsafe int ComCriticalSectionInit(ATL.CComCriticalSection* section)
    {
        int hr = 0;
        if (_AtlInitializeCriticalSectionEx((_RTL_CRITICAL_SECTION*)section, 0u, 0u) == 0)
        {
            hr = HRESULT_FROM_WIN32(GetLastError());
        }
        return hr;
    }

    /// <summary>
    /// Must follow a successful ComCriticalSectionInit on the same section; it always returns 0.
    /// </summary>
    internal static unsafe int ComCriticalSectionTerm(ATL.CComCriticalSection* section)
    {
        DeleteCriticalSection((_RTL_CRITICAL_SECTION*)section);
        return 0;
    }

    /// <summary>
    /// The instance handle is the 32-bit value at offset 4.
    /// </summary>
    internal static unsafe HINSTANCE__* BaseModuleGetModuleInstance(ATL.CAtlBaseModule* module)
    {
        return (HINSTANCE__*)*(int*)((byte*)module + 4);
    }

    /// <summary>
    /// Allocates from the heap handle at offset 4 with no flags, so a failure comes back as null
    /// rather than an exception.
    /// </summary>
    internal static unsafe void* Win32HeapAllocate(ATL.CWin32Heap* heap, uint nBytes)
    {
        return HeapAlloc((void*)*(int*)((byte*)heap + 4), 0u, nBytes);
    }

    /// <summary>
    /// A null pointer is skipped so that callers can free unconditionally.
    /// </summary>
    internal static unsafe void Win32HeapFree(ATL.CWin32Heap* heap, void* p)
    {
        if (p != null)
        {
            HeapFree((void*)*(int*)((byte*)heap + 4), 0u, p);
        }
    }

    internal static unsafe uint Win32HeapGetSize(ATL.CWin32Heap* heap, void* p)
    {
        return HeapSize((void*)*(int*)((byte*)heap + 4), 0u, p);
    }

    /// <summary>
    /// Reads the interface pointer stored at the start of lp and hands it to AtlComPtrAssign, which
    /// does the reference counting, then returns target.
    /// </summary>
    internal static unsafe ATL.js* ComPtrAssign(ATL.js* target, ATL.js* lp)
    {
        AtlComPtrAssign((ATL.ne*)target, (IUnknown*)*(int*)lp);
        return target;
    }

    /// <summary>
    /// Copy-constructs target from the interface pointer held at the start of lp.
    /// </summary>
    internal static unsafe ATL.jt* ComPtrCopyConstruct(ATL.jt* target, ATL.jt* lp)
    {
        ComPtrConstruct((ATL.CComPtr*)target, (IUnknown*)*(int*)lp);
        return target;
    }

    internal static unsafe void ComPtrDestruct(ATL.CComPtr* target)
    {
        ComPtrBaseDestruct((ATL.CComPtrBase*)target);
    }

    /// <summary>
    /// A null source gives a null target without error. A non-null source that produces a null copy
    /// means allocation failed, so E_OUTOFMEMORY is thrown.
    /// </summary>
    internal static unsafe ATL.CComBSTR* ComBSTRCopyConstruct(ATL.CComBSTR* target, ATL.CComBSTR* src)
    {
        *(int*)target = (int)ComBSTRCopy(src);
        if (!ComBSTRIsNull(src) && ComBSTRIsNull(target))
        {
            // E_OUTOFMEMORY
            AtlThrowImpl(unchecked((int)0x8007000E));
        }
        return target;
    }

    /// <summary>
    /// Copies by byte length, so the exact byte count of the source string is kept. A null source
    /// returns null with no allocation.
    /// </summary>
    internal static unsafe char* ComBSTRCopy(ATL.CComBSTR* bstr)
    {
        if (ComBSTRIsNull(bstr))
        {
            return null;
        }

        char* str = (char*)*(int*)bstr;
        if (str != null)
        {
            return SysAllocStringByteLen((sbyte*)str, SysStringByteLen(str));
        }
        return SysAllocStringByteLen(null, 0u);
    }

    /// <summary>
    /// The BSTR pointer is the 32-bit value at offset 0.
    /// </summary>
    internal static unsafe bool ComBSTRIsNull(ATL.CComBSTR* bstr)
    {
        return (char*)*(int*)bstr == null;
    }

    /// <summary>
    /// Setting the type to VT_EMPTY first matters because VariantCopy clears the destination before
    /// copying, and this keeps it from treating uninitialized memory as a variant to free.
    /// </summary>
    internal static unsafe ATL.CComVariant* ComVariantCopyConstruct(ATL.CComVariant* target, ATL.CComVariant* varSrc)
    {
        // VT_EMPTY
        *(short*)target = 0;
        ComVariantInternalCopy(target, (tagVARIANT*)varSrc);
        return target;
    }

    internal static unsafe int ComVariantCopy(ATL.CComVariant* target, tagVARIANT* pSrc)
    {
        return VariantCopy((tagVARIANT*)target, pSrc);
    }

    /// <summary>
    /// On failure the target is left as VT_ERROR carrying the HRESULT at offset 8, and then the
    /// HRESULT is thrown.
    /// </summary>
    internal static unsafe void ComVariantInternalCopy(ATL.CComVariant* target, tagVARIANT* pSrc)
    {
        int hr = ComVariantCopy(target, pSrc);

        if (hr < 0)
        {
            // VT_ERROR
            *(short*)target = 10;
            *(int*)((byte*)target + 8) = hr;

            AtlThrowImpl(hr);
        }
    }

    /// <summary>
    /// Sets up the shared empty-string record: no manager, zero lengths, and a reference count of
    /// 2. The two shorts at offset 16 are the empty string's terminator.
    /// </summary>
    internal static unsafe ATL.CNilStringData* hzt(ATL.CNilStringData* data)
    {
        int* header = (int*)data;
        header[0] = 0;          // string manager
        header[3] = 2;          // reference count
        header[1] = 0;          // data length
        header[2] = 0;          // allocated length
        short* nil = (short*)((byte*)data + 16);
        nil[0] = 0;
        nil[1] = 0;
        return data;
    }

    /// <summary>
    /// Stores the manager pointer in the first field of the record.
    /// </summary>
    internal static unsafe void hzu(ATL.CNilStringData* data, ATL.IAtlStringMgr* pMgr)
    {
        *(int*)data = (int)pMgr;
    }

    /// <summary>
    /// Copies the single 64-bit value.
    /// </summary>
    internal static unsafe ATL.CFileTimeSpan* FileTimeSpanCopyConstruct(ATL.CFileTimeSpan* target, ATL.CFileTimeSpan* span)
    {
        *(long*)target = *(long*)span;
        return target;
    }

    /// <summary>
    /// Always returns 0.
    /// </summary>
    internal static int _AfxInitManaged()
    {
        return 0;
    }

    /// <summary>
    /// Only constructs the string member at offset 20 of target, then returns target.
    /// </summary>
    internal static unsafe CArchive* hzw(CArchive* target, CArchive* arSrc)
    {
        StringConstruct((ATL.CString*)((byte*)target + 20));
        return target;
    }

    /// <summary>
    /// Returns target unchanged.
    /// </summary>
    internal static unsafe CDumpContext* hzx(CDumpContext* target, CDumpContext* dcSrc)
    {
        return target;
    }

    /// <summary>
    /// Moves ownership: HandleDetach clears the source's handle and target takes it, so only one
    /// object holds the handle afterwards.
    /// </summary>
    internal static unsafe ATL.CHandle* HandleCopyConstruct(ATL.CHandle* target, ATL.CHandle* h)
    {
        *(int*)target = 0;
        HandleAttach(target, HandleDetach(h));
        return target;
    }

    internal static unsafe void HandleAttach(ATL.CHandle* handle, void* h)
    {
        *(int*)handle = (int)h;
    }

    /// <summary>
    /// Returns the handle and zeroes the field; from then on the caller owns the handle.
    /// </summary>
    internal static unsafe void* HandleDetach(ATL.CHandle* handle)
    {
        void* h = (void*)*(int*)handle;
        *(int*)handle = 0;
        return h;
    }

    /// <summary>
    /// Returns the pointer unchanged.
    /// </summary>
    internal static unsafe ATL.CAtlReleaseManagedClassFactories* iak(ATL.CAtlReleaseManagedClassFactories* factories)
    {
        return factories;
    }

    /// <summary>
    /// The target handle is cleared before the move so that no stale value survives.
    /// </summary>
    internal static unsafe ATL.CRegKey* RegKeyConstruct(ATL.CRegKey* target, ATL.CRegKey* key)
    {
        *(int*)target = 0;

        uint samWOW64 = *(uint*)((byte*)key + 4);
        ATL.CAtlTransactionManager* transactionManager = (ATL.CAtlTransactionManager*)*(int*)((byte*)key + 8);

        // samWOW64 and the transaction manager are read before RegKeyDetach clears them on the source and
        // RegKeyAttach zeroes them on the target, then written back, so the move keeps both.
        RegKeyAttach(target, RegKeyDetach(key));

        *(uint*)((byte*)target + 4) = samWOW64;
        *(int*)((byte*)target + 8) = (int)transactionManager;
        return target;
    }

    /// <summary>
    /// Clears all three fields along with the handle. This object no longer refers to the key, and
    /// the caller becomes responsible for it.
    /// </summary>
    internal static unsafe HKEY__* RegKeyDetach(ATL.CRegKey* key)
    {
        HKEY__* hKey = (HKEY__*)*(int*)key;

        *(int*)key = 0;
        *(int*)((byte*)key + 4) = 0;
        *(int*)((byte*)key + 8) = 0;
        return hKey;
    }

    /// <summary>
    /// Overwrites the handle without closing any previous one, so the target must not already hold
    /// an open key.
    /// </summary>
    internal static unsafe void RegKeyAttach(ATL.CRegKey* key, HKEY__* hKey)
    {
        *(int*)key = (int)hKey;
        *(int*)((byte*)key + 4) = 0;
        *(int*)((byte*)key + 8) = 0;
    }

    /// <summary>
    /// A size field of 0 means the module is already terminated, so it returns success; any size
    /// other than 44 is rejected. Resetting the size to 0 at the end makes a second call a no-op.
    /// </summary>
    internal static unsafe int AtlWinModuleTerm(ATL._ATL_WIN_MODULE70* pWinModule, HINSTANCE__* hInst)
    {
        // E_INVALIDARG
        const int InvalidArg = unchecked((int)0x80070057);

        if (pWinModule == null)
        {
            return InvalidArg;
        }

        int cbSize = *(int*)pWinModule;
        if (cbSize == 0)
        {
            return 0;
        }
        if (cbSize != 44)
        {
            return InvalidArg;
        }

        ATL.CSimpleArray* atoms = (ATL.CSimpleArray*)((byte*)pWinModule + 32);
        // The size is re-read on every pass; SimpleArrayGetAt raises a noncontinuable exception
        // for any index outside it.
        for (int iAtom = 0; iAtom < SimpleArrayGetSize(atoms); iAtom++)
        {
            // Each element is a 16-bit class atom, passed in place of a class-name pointer.
            UnregisterClassA((sbyte*)*SimpleArrayGetAt(atoms, iAtom), hInst);
        }

        SimpleArrayRemoveAll(atoms);

        ComCriticalSectionTerm((ATL.CComCriticalSection*)((byte*)pWinModule + 4));

        *(int*)pWinModule = 0;

        return 0;
    }

    /// <summary>
    /// The size field must already be 44. The int at offset 28 is zeroed, then the section at
    /// offset 4 is initialized and its HRESULT is returned.
    /// </summary>
    internal static unsafe int AtlWinModuleInit(ATL._ATL_WIN_MODULE70* pWinModule)
    {
        // E_INVALIDARG
        const int InvalidArg = unchecked((int)0x80070057);

        if (pWinModule == null)
        {
            return InvalidArg;
        }
        if (*(int*)pWinModule != 44)
        {
            return InvalidArg;
        }

        *(int*)((byte*)pWinModule + 28) = 0;

        return ComCriticalSectionInit((ATL.CComCriticalSection*)((byte*)pWinModule + 4));
    }

    /// <summary>
    /// The empty string data lives at offset 8 inside the manager. AddRef gives the caller its own
    /// reference to release later.
    /// </summary>
    internal static unsafe ATL.CStringData* AtlStringMgrGetNilString(ATL.CAtlStringMgr* manager)
    {
        ATL.CStringData* nil = (ATL.CStringData*)((byte*)manager + 8);
        StringDataAddRef(nil);
        return nil;
    }

    /// <summary>
    /// Returns the same address cast to the interface type.
    /// </summary>
    internal static unsafe ATL.IAtlStringMgr* iba(ATL.CAtlStringMgr* manager)
    {
        return (ATL.IAtlStringMgr*)manager;
    }

    /// <summary>
    /// Calls iav and always returns true.
    /// </summary>
    internal static unsafe bool ibb()
    {
        iav();
        return true;
    }

    /// <summary>
    /// Stores ibb's result, which is always true, in ejj.
    /// </summary>
    internal static void ibf()
    {
        ejj = ibb();
    }

    internal static unsafe li* ComPtrCopyConstruct(li* target, li* cp)
    {
        ComPtrBaseCopyConstruct((lu*)target, (lu*)cp);
        return target;
    }

    /// <summary>
    /// Copies the interface pointer, then AddRefs it so that source and target each hold a
    /// reference.
    /// </summary>
    internal static unsafe lu* ComPtrBaseCopyConstruct(lu* target, lu* cp)
    {
        *(int*)target = *(int*)cp;
        ComPtrAddRef(target);
        return target;
    }

    /// <summary>
    /// The index must be in [0, size), with the size at offset 4. The element address is the data
    /// pointer plus nIndex × 2 bytes.
    /// </summary>
    internal static unsafe ushort* SimpleArrayGetAt(ATL.CSimpleArray* array, int nIndex)
    {
        // EXCEPTION_ARRAY_BOUNDS_EXCEEDED, EXCEPTION_NONCONTINUABLE
        if (nIndex < 0 || nIndex >= *(int*)((byte*)array + 4))
        {
            AtlRaiseException(0xC000008Cu, 1u);
        }
        return (ushort*)*(int*)array + nIndex;
    }

    /// <summary>
    /// Frees the buffer and zeroes size and capacity. A second call finds a null buffer and only
    /// re-zeroes the counts.
    /// </summary>
    internal static unsafe void SimpleArrayRemoveAll(ATL.CSimpleArray* array)
    {
        if ((void*)*(int*)array != null)
        {
            free((void*)*(int*)array);
            *(int*)array = 0;
        }
        *(int*)((byte*)array + 4) = 0;
        *(int*)((byte*)array + 8) = 0;
    }

    internal static unsafe int SimpleArrayGetSize(ATL.CSimpleArray* array)
    {
        return *(int*)((byte*)array + 4);
    }

    /// <summary>
    /// Data pointer, size and capacity all start at zero.
    /// </summary>
    internal static unsafe ATL.CSimpleArray* SimpleArrayConstruct(ATL.CSimpleArray* array)
    {
        int* fields = (int*)array;
        fields[0] = 0;
        fields[1] = 0;
        fields[2] = 0;
        return array;
    }

    internal static unsafe ATL.CComPtr* ComPtrConstruct(ATL.CComPtr* target, IUnknown* lp)
    {
        ComPtrBaseConstruct((ATL.CComPtrBase*)target, lp);
        return target;
    }

    /// <summary>
    /// The check runs before the add so the sum never wraps. Example: tLeft = 4294967290, tRight =
    /// 10 gives MaxValue − tLeft = 5 &lt; 10, so an error is returned and *ptResult is unchanged.
    /// </summary>
    internal static unsafe int ibu(uint* ptResult, uint tLeft, uint tRight)
    {
        if (uint.MaxValue - tLeft < tRight)
        {
            // ERROR_ARITHMETIC_OVERFLOW
            return HRESULT_FROM_WIN32(534u);
        }

        *ptResult = tLeft + tRight;
        return 0;
    }

    /// <summary>
    /// Ignores the name and returns the pointer unchanged; each same-shaped function down to icr
    /// does the same.
    /// </summary>
    internal static unsafe ATL.ni* ibv(ATL.ni* category, sbyte* pszCategoryName)
    {
        return category;
    }

    internal static unsafe ATL.nk* ibw(ATL.nk* category, sbyte* pszCategoryName)
    {
        return category;
    }

    internal static unsafe ATL.nm* ibx(ATL.nm* category, sbyte* pszCategoryName)
    {
        return category;
    }

    internal static unsafe ATL.np* iby(ATL.np* category, sbyte* pszCategoryName)
    {
        return category;
    }

    internal static unsafe ATL.nr* ibz(ATL.nr* category, sbyte* pszCategoryName)
    {
        return category;
    }

    internal static unsafe ATL.nt* ica(ATL.nt* category, sbyte* pszCategoryName)
    {
        return category;
    }

    internal static unsafe ATL.nv* icb(ATL.nv* category, sbyte* pszCategoryName)
    {
        return category;
    }

    internal static unsafe ATL.nx* icc(ATL.nx* category, sbyte* pszCategoryName)
    {
        return category;
    }

    internal static unsafe ATL.nz* icd(ATL.nz* category, sbyte* pszCategoryName)
    {
        return category;
    }

    internal static unsafe ATL.ob* ice(ATL.ob* category, sbyte* pszCategoryName)
    {
        return category;
    }

    internal static unsafe ATL.od* icf(ATL.od* category, sbyte* pszCategoryName)
    {
        return category;
    }

    internal static unsafe ATL.of* icg(ATL.of* category, sbyte* pszCategoryName)
    {
        return category;
    }

    internal static unsafe ATL.oh* ich(ATL.oh* category, sbyte* pszCategoryName)
    {
        return category;
    }

    internal static unsafe ATL.oj* ici(ATL.oj* category, sbyte* pszCategoryName)
    {
        return category;
    }

    internal static unsafe ATL.ol* icj(ATL.ol* category, sbyte* pszCategoryName)
    {
        return category;
    }

    internal static unsafe ATL.oo* ick(ATL.oo* category, sbyte* pszCategoryName)
    {
        return category;
    }

    internal static unsafe ATL.oq* icl(ATL.oq* category, sbyte* pszCategoryName)
    {
        return category;
    }

    internal static unsafe ATL.ot* icm(ATL.ot* category, sbyte* pszCategoryName)
    {
        return category;
    }

    internal static unsafe ATL.ov* icn(ATL.ov* category, sbyte* pszCategoryName)
    {
        return category;
    }

    internal static unsafe ATL.ox* ico(ATL.ox* category, sbyte* pszCategoryName)
    {
        return category;
    }

    internal static unsafe ATL.oz* icp(ATL.oz* category, sbyte* pszCategoryName)
    {
        return category;
    }

    internal static unsafe ATL.pb* icq(ATL.pb* category, sbyte* pszCategoryName)
    {
        return category;
    }

    internal static unsafe ATL.pd* icr(ATL.pd* category, sbyte* pszCategoryName)
    {
        return category;
    }

    /// <summary>
    /// Same checked unsigned add as ibu.
    /// </summary>
    internal static unsafe int ics(uint* ptResult, uint tLeft, uint tRight)
    {
        if (uint.MaxValue - tLeft < tRight)
        {
            // ERROR_ARITHMETIC_OVERFLOW
            return HRESULT_FROM_WIN32(534u);
        }

        *ptResult = tLeft + tRight;
        return 0;
    }

    /// <summary>
    /// Returns the overflow HRESULT when int.MaxValue − tLeft &lt; tRight; on that path *ptResult
    /// is left unchanged.
    /// </summary>
    internal static unsafe int AtlAddInt(int* ptResult, int tLeft, int tRight)
    {
        if (int.MaxValue - tLeft < tRight)
        {
            // ERROR_ARITHMETIC_OVERFLOW
            return HRESULT_FROM_WIN32(534u);
        }

        *ptResult = tLeft + tRight;
        return 0;
    }

    /// <summary>
    /// Destruction is just RemoveAll: the buffer is freed and the counts are zeroed.
    /// </summary>
    internal static unsafe void SimpleArrayDestruct(ATL.CSimpleArray* array)
    {
        SimpleArrayRemoveAll(array);
    }

    /// <summary>
    /// nAlign must be a power of two for the mask to work. Example: n = 13, nAlign = 8 gives mask 7
    /// and (20 &amp; ~7) = 16.
    /// </summary>
    internal static int AtlAlignUp(int n, uint nAlign)
    {
        int mask = (int)nAlign - 1;
        return (n + mask) & ~mask;
    }

    /// <summary>
    /// Releases the held interface through ComPtrRelease.
    /// </summary>
    internal static unsafe void icw(lu* target)
    {
        ComPtrRelease(target);
    }

    /// <summary>
    /// Binds edit 1032 to the double at offset 176, with no range check here.
    /// </summary>
    internal static unsafe void CSuishin_DoDataExchange(CSuishin* dialog, CDataExchange* pDX)
    {
        WndDoDataExchange((CWnd*)dialog, pDX);
        DDX_Text(pDX, 1032, (double*)((byte*)dialog + 176));
    }

    internal static unsafe AFX_MSGMAP* CSuishin_GetMessageMap(CSuishin* dialog)
    {
        return CSuishin_GetThisMessageMap();
    }

    /// <summary>
    /// The base init binds the edit before its text is selected; returning 1 leaves focus to the
    /// system.
    /// </summary>
    internal static unsafe int CSuishin_OnInitDialog(CSuishin* dialog)
    {
        DialogOnInitDialog((CDialog*)dialog);
        CSuishin_SelectAllEdit1032(dialog);
        return 1;
    }

    /// <summary>
    /// Returns CDialog's runtime class.
    /// </summary>
    internal static unsafe CRuntimeClass* ide()
    {
        return DialogGetThisClass();
    }

    /// <summary>
    /// Same layout and binding as CSuishin.
    /// </summary>
    internal static unsafe void CSuishin2_DoDataExchange(CSuishin2* dialog, CDataExchange* pDX)
    {
        WndDoDataExchange((CWnd*)dialog, pDX);
        DDX_Text(pDX, 1032, (double*)((byte*)dialog + 176));
    }

    internal static unsafe AFX_MSGMAP* CSuishin2_GetMessageMap(CSuishin2* dialog)
    {
        return CSuishin2_GetThisMessageMap();
    }

    internal static unsafe int CSuishin2_OnInitDialog(CSuishin2* dialog)
    {
        DialogOnInitDialog((CDialog*)dialog);
        CSuishin2_SelectAllEdit1032(dialog);
        return 1;
    }

    /// <summary>
    /// Four control objects spaced 128 bytes apart from offset 184 end at 696, where the bitmap
    /// objects begin.
    /// </summary>
    internal static unsafe void CSys_Color_DoDataExchange(CSys_Color* dialog, CDataExchange* pDX)
    {
        byte* fields = (byte*)dialog;
        WndDoDataExchange((CWnd*)dialog, pDX);
        DDX_Control(pDX, 1093, (CWnd*)(fields + 184));
        DDX_Control(pDX, 1092, (CWnd*)(fields + 312));
        DDX_Control(pDX, 1089, (CWnd*)(fields + 440));
        DDX_Control(pDX, 1095, (CWnd*)(fields + 568));
    }

    internal static unsafe AFX_MSGMAP* CSys_Color_GetMessageMap(CSys_Color* dialog)
    {
        return CSys_Color_GetThisMessageMap();
    }

    /// <summary>
    /// The base init runs DoDataExchange first, so the combos are bound before they are selected
    /// below.
    /// </summary>
    internal static unsafe int CSys_Color_OnInitDialog(CSys_Color* dialog)
    {
        byte* fields = (byte*)dialog;
        DialogOnInitDialog((CDialog*)dialog);

        // Loads the bitmap resources into the bitmap objects.
        uint[] bitmapIds = { 173u, 174u, 178u, 179u, 180u, 181u, 182u, 183u, 184u, 185u, 186u, 187u, 188u, 189u, 190u };
        for (int i = 0; i < bitmapIds.Length; i++)
        {
            // Fifteen bitmap objects, 8 bytes apart, fill offsets 696 to 808.
            BitmapLoadBitmap((CBitmap*)(fields + 696 + 8 * i), bitmapIds[i]);
        }

        // Four 16-bit values at offsets 172 to 178, one for each combo in the order bound in
        // DoDataExchange.
        short* limits = (short*)(fields + 172);
        CSys_Color_SelectCombo1093(dialog, limits[0]);
        CSys_Color_SelectCombo1092(dialog, limits[1]);
        CSys_Color_SelectCombo1089(dialog, limits[2]);
        CSys_Color_SelectCombo1095(dialog, limits[3]);

        return 1;
    }

    /// <summary>
    /// Edit 1028 is bound to the int at offset 176, and the selection index of combo 1107 to the
    /// int at offset 180.
    /// </summary>
    internal static unsafe void CSys_Jikan_DoDataExchange(CSys_Jikan* dialog, CDataExchange* pDX)
    {
        WndDoDataExchange((CWnd*)dialog, pDX);
        DDX_Text(pDX, 1028, (int*)((byte*)dialog + 176));
        DDX_CBIndex(pDX, 1107, (int*)((byte*)dialog + 180));
    }

    /// <summary>
    /// Returns the class's static map; the instance pointer is not used.
    /// </summary>
    internal static unsafe AFX_MSGMAP* CSys_Jikan_GetMessageMap(CSys_Jikan* dialog)
    {
        return CSys_Jikan_GetThisMessageMap();
    }
}
