/*
 * Supplies small operations for the view and document objects by reading and writing fields at
 * fixed byte offsets of raw pointers. Mode setters store a mode code at view offset 352, some only
 * when document fields allow it, while window, menu, device-context and progress wrappers read a
 * native handle from a fixed offset and forward it to a Win32 call. Drawing flows from arcs,
 * circles and ellipses into a run of points passed to ViewPlotPoint, which keeps the first and
 * previous points on the view and joins them with ViewDrawLine. Other routines map drawing units
 * to device units, pick colors, mark grid cells in the digital map, and hand document-owned
 * pointer slots to ild.
 */
using System;

internal partial class Module1
{
    /// <summary>
    /// Sets the view mode and sets the document flag at offset 592 once. The redraw then runs
    /// only the first time.
    /// </summary>
    internal static unsafe void ViewEnterMode122(CMild_WinView* view)
    {
        var doc = ViewGetDocument(view);
        *(int*)((byte*)view + 352) = 122;
        // The mode is written before this test, so every call switches to mode 122 even when the
        // flag is already set and no redraw happens.
        if (*(int*)((byte*)doc + 592) == 0)
        {
            *(int*)((byte*)doc + 592) = 1;
            WndInvalidateRect((CWnd*)view, null, 1);
        }
    }

    internal static unsafe void ViewEnterMode96(CMild_WinView* view)
    {
        var doc = ViewGetDocument(view);
        // Mode 96 is entered only when the document field at offset 456 is nonzero; otherwise the
        // view keeps its old mode and the field at 468 is left unchanged.
        if (*(int*)((byte*)doc + 456) == 0)
        {
            return;
        }
        *(int*)((byte*)view + 352) = 96;
        *(int*)((byte*)view + 468) = -1;
    }

    internal static unsafe void ViewEnterMode98(CMild_WinView* view)
    {
        var doc = ViewGetDocument(view);
        // Same guard as mode 96; both modes reset view offset 468 to -1, while modes 65, 66 and 68
        // reset offset 472 instead.
        if (*(int*)((byte*)doc + 456) == 0)
        {
            return;
        }
        *(int*)((byte*)view + 352) = 98;
        *(int*)((byte*)view + 468) = -1;
    }

    /// <summary>
    /// Unlike the guarded modes, 65, 66 and 68 need no document state: each writes its code and
    /// sets view offset 472 to -1.
    /// </summary>
    internal static unsafe void ViewEnterMode65(CMild_WinView* view)
    {
        *(int*)((byte*)view + 352) = 65;
        *(int*)((byte*)view + 472) = -1;
    }

    internal static unsafe void ViewEnterMode66(CMild_WinView* view)
    {
        *(int*)((byte*)view + 352) = 66;
        *(int*)((byte*)view + 472) = -1;
    }

    internal static unsafe void ViewEnterMode68(CMild_WinView* view)
    {
        *(int*)((byte*)view + 352) = 68;
        *(int*)((byte*)view + 472) = -1;
    }

    internal static unsafe void hkk(CMild_WinView* view)
    {
        var doc = ViewGetDocument(view);
        // When the int at document offset 228 is 1 or less, ViewSetResult gets 0 and the value at
        // offset 340; from 2 up it gets the value at 344 instead.
        if (*(int*)((byte*)doc + 228) <= 1)
        {
            ViewSetResult(view, 0, *(int*)((byte*)doc + 340));
        }
        else
        {
            ViewSetResult(view, 0, *(int*)((byte*)doc + 344));
        }
    }

    internal static unsafe void hkl(CMild_WinView* view)
    {
        var doc = ViewGetDocument(view);
        // Only an exact value of 1 at offset 228 leads to the call; 0, 2 or any other value
        // returns without touching the view.
        if (*(int*)((byte*)doc + 228) != 1)
        {
            return;
        }
        ViewSetResult(view, 1, 1);
    }

    internal static unsafe void ViewEnterMode105(CMild_WinView* view)
    {
        var doc = ViewGetDocument(view);
        // Both guards must pass: at least 2 at document offset 492, and a non-empty group picked
        // from 40-byte entries starting at offset 1736 by the index at 488, so index 3 reads the
        // group at 1736 + 120 = 1856.
        if (*(int*)((byte*)doc + 492) < 2)
        {
            return;
        }
        if (CContGroup_GetCount((CContGroup*)((byte*)doc + 1736 + *(int*)((byte*)doc + 488) * 40)) <= 0)
        {
            return;
        }
        *(int*)((byte*)view + 352) = 105;
    }

    internal static unsafe void ViewEnterMode106(CMild_WinView* view)
    {
        var doc = ViewGetDocument(view);
        // Same two guards as mode 105; when either fails the view keeps its previous mode.
        if (*(int*)((byte*)doc + 492) < 2)
        {
            return;
        }
        if (CContGroup_GetCount((CContGroup*)((byte*)doc + 1736 + *(int*)((byte*)doc + 488) * 40)) <= 0)
        {
            return;
        }
        *(int*)((byte*)view + 352) = 106;
    }

    internal static unsafe void ViewEnterMode107(CMild_WinView* view)
    {
        var doc = ViewGetDocument(view);
        // Same two guards as mode 105, differing only in the mode code written.
        if (*(int*)((byte*)doc + 492) < 2)
        {
            return;
        }
        if (CContGroup_GetCount((CContGroup*)((byte*)doc + 1736 + *(int*)((byte*)doc + 488) * 40)) <= 0)
        {
            return;
        }
        *(int*)((byte*)view + 352) = 107;
    }

    internal static unsafe void ViewAcceptPending(CMild_WinView* view)
    {
        var doc = ViewGetDocument(view);
        DocAcceptPending(doc);
    }

    internal static unsafe void ViewRejectPending(CMild_WinView* view)
    {
        var doc = ViewGetDocument(view);
        DocRejectPending(doc);
    }

    internal static unsafe int DispatchMessage(tagMSG* lpMsg)
    {
        var result = DispatchMessageA(lpMsg);
        return result;
    }

    internal static unsafe int ProgressCtrlStepIt(CProgressCtrl* progress)
    {
        // The native window handle sits at offset 32 of the progress wrapper; every progress
        // helper sends one message to it, and all but ProgressCtrlSetRange32 return SendMessage's
        // result.
        var result = SendMessage(*(int*)((byte*)progress + 32), 1029u, 0u, 0);
        return result;
    }

    internal static unsafe int ProgressCtrlGetPos(CProgressCtrl* progress)
    {
        var result = SendMessage(*(int*)((byte*)progress + 32), 1032u, 0u, 0);
        return result;
    }

    internal static unsafe int ProgressCtrlSetStep(CProgressCtrl* progress, int nStep)
    {
        // nStep is cast to the unsigned wParam, so a negative step keeps its bit pattern.
        var result = SendMessage(*(int*)((byte*)progress + 32), 1028u, (uint)nStep, 0);
        return result;
    }

    internal static unsafe int hlu(CProgressCtrl* progress, int nPos)
    {
        var result = SendMessage(*(int*)((byte*)progress + 32), 1026u, (uint)nPos, 0);
        return result;
    }

    internal static unsafe void ProgressCtrlSetRange32(CProgressCtrl* progress, int nLower, int nUpper)
    {
        // The lower bound goes in wParam and the upper bound in lParam, and the result is
        // discarded.
        SendMessage(*(int*)((byte*)progress + 32), 1030u, (uint)nLower, nUpper);
    }

    internal static unsafe void hlw(CWnd* wnd, uint nFlags, CPoint point)
    {
        // The flags and point are ignored and the call falls through to WndDefault, as in hly,
        // hlz, hmg, WndOnNcMouseMove, hne and hnf.
        WndDefault(wnd);
    }

    internal static unsafe void WndGetClientRect(CWnd* wnd, tagRECT* lpRect)
    {
        // Offset 32 holds the window handle, the same slot the progress, zoom, parent and
        // system-menu helpers read.
        GetClientRect(*(int*)((byte*)wnd + 32), lpRect);
    }

    internal static unsafe void hly(CWnd* wnd, uint nFlags, CPoint point)
    {
        WndDefault(wnd);
    }

    internal static unsafe void hlz(CWnd* wnd, uint nFlags, CPoint point)
    {
        WndDefault(wnd);
    }

    internal static unsafe tagRECT* hma(CRect* rect)
    {
        // Returns the same address reinterpreted, so writes through the result change the CRect
        // itself.
        var result = (tagRECT*)rect;
        return result;
    }

    internal static unsafe int MenuModifyMenu(CMenu* menu, uint nPosition, uint nFlags, uint nIDNewItem, sbyte* lpszNewItem)
    {
        // Menu wrappers keep their native handle at offset 4, not at 32 as window wrappers do.
        var result = ModifyMenuA(*(int*)((byte*)menu + 4), nPosition, nFlags, nIDNewItem, lpszNewItem);
        return result;
    }

    internal static unsafe CMenu* MenuGetSubMenu(CMenu* menu, int nPos)
    {
        // The CMenu returned comes from MenuFromHandle's lookup of the submenu handle, not from
        // menu itself.
        var result = MenuFromHandle(GetSubMenu(*(int*)((byte*)menu + 4), nPos));
        return result;
    }

    internal static unsafe int MenuLoadMenu(CMenu* menu, uint nIDResource)
    {
        // The same resource id both finds the module through AfxFindResourceHandle with type 4 and
        // names the menu to load there; the loaded handle is attached to menu and the attach
        // result returned.
        var result = MenuAttach(menu, LoadMenuW(AfxFindResourceHandle((ushort)nIDResource, 4), (ushort)nIDResource));
        return result;
    }

    internal static unsafe void WndOnNcMouseMove(CWnd* wnd, uint nHitTest, CPoint point)
    {
        WndDefault(wnd);
    }

    internal static unsafe HICON__* WinAppLoadCursor(CWinApp* app, uint nIDResource)
    {
        // Same lookup-then-load pattern as MenuLoadMenu, with resource type 12 and no attach step.
        var result = LoadCursorW(AfxFindResourceHandle((ushort)nIDResource, 12), (ushort)nIDResource);
        return result;
    }

    internal static unsafe void hmg(CWnd* wnd, uint nFlags, CPoint point)
    {
        WndDefault(wnd);
    }

    internal static unsafe void RectNormalizeRect(CRect* rect)
    {
        int swap;
        // Left (offset 0) and right (offset 8) are swapped when out of order, then top (4) and
        // bottom (12); for example (10, 5, 2, 8) becomes (2, 5, 10, 8).
        if (*(int*)rect > *(int*)((byte*)rect + 8))
        {
            swap = *(int*)rect;
            *(int*)rect = *(int*)((byte*)rect + 8);
            *(int*)((byte*)rect + 8) = swap;
        }

        // Equal edges count as ordered, so an empty rectangle is left as it is.
        if (*(int*)((byte*)rect + 4) <= *(int*)((byte*)rect + 12))
        {
            return;
        }
        swap = *(int*)((byte*)rect + 4);
        *(int*)((byte*)rect + 4) = *(int*)((byte*)rect + 12);
        *(int*)((byte*)rect + 12) = swap;
    }

    internal static unsafe int hmi(CDC* dc, int x, int y, int nWidth, int nHeight, uint dwRop)
    {
        // Device-context wrappers keep the drawing handle at offset 4.
        var result = PatBlt(*(int*)((byte*)dc + 4), x, y, nWidth, nHeight, dwRop);
        return result;
    }

    internal static unsafe void MDIChildWndMDIMaximize(CMDIChildWnd* frame)
    {
        // The message goes to the parent window with this frame's handle as wParam;
        // MDIChildWndMDIRestore takes the same path with message 547.
        SendMessage(*(int*)((byte*)WndGetParent((CWnd*)frame) + 32), 549u, (uint)*(int*)((byte*)frame + 32), 0);
    }

    internal static unsafe int WndIsZoomed(CWnd* wnd)
    {
        var result = IsZoomed(*(int*)((byte*)wnd + 32));
        return result;
    }

    /// <summary>
    /// A null menu gives a null handle instead of dereferencing it. GdiObjectGetSafeHandle and DCGetSafeHdc follow the same
    /// rule.
    /// </summary>
    internal static unsafe HMENU__* MenuGetSafeHmenu(CMenu* menu)
    {
        int handle;
        if (menu == null)
        {
            handle = 0;
        }
        else
        {
            handle = *(int*)((byte*)menu + 4);
        }

        var result = (HMENU__*)handle;
        return result;
    }

    internal static unsafe uint MenuEnableMenuItem(CMenu* menu, uint nIDEnableItem, uint nEnable)
    {
        var result = (uint)EnableMenuItem(*(int*)((byte*)menu + 4), nIDEnableItem, nEnable);
        return result;
    }

    internal static unsafe CMenu* hmo(CWnd* wnd, int bRevert)
    {
        var result = MenuFromHandle(GetSystemMenu(*(int*)((byte*)wnd + 32), bRevert));
        return result;
    }

    internal static unsafe CWnd* WndGetParent(CWnd* wnd)
    {
        // GetParent's handle is wrapped by WndFromHandle, whose result MDIChildWndMDIMaximize and
        // MDIChildWndMDIRestore then read at offset 32.
        var result = WndFromHandle(GetParent(*(int*)((byte*)wnd + 32)));
        return result;
    }

    internal static unsafe void MDIChildWndMDIRestore(CMDIChildWnd* frame)
    {
        SendMessage(*(int*)((byte*)WndGetParent((CWnd*)frame) + 32), 547u, (uint)*(int*)((byte*)frame + 32), 0);
    }

    internal static unsafe CSize* hmr(CSize* size, int initCX, int initCY)
    {
        *(int*)size = initCX;
        *(int*)((byte*)size + 4) = initCY;
        // Returns the same pointer it filled, so the call can stand inside an expression.
        return size;
    }

    internal static unsafe int hmt(CDC* dc, int x, int y, int nWidth, int nHeight, CDC* pSrcDC, int xSrc, int ySrc,
        uint dwRop)
    {
        // The source context goes through DCGetSafeHdc, so a null pSrcDC passes a 0 handle to
        // BitBlt, while dc is read directly.
        var result = BitBlt(*(int*)((byte*)dc + 4), x, y, nWidth, nHeight, DCGetSafeHdc(pSrcDC), xSrc, ySrc, dwRop);
        return result;
    }

    internal static unsafe void* GdiObjectGetSafeHandle(CGdiObject* gdiObject)
    {
        int handle;
        if (gdiObject == null)
        {
            handle = 0;
        }
        else
        {
            handle = *(int*)((byte*)gdiObject + 4);
        }

        var result = (void*)handle;
        return result;
    }

    internal static unsafe CBitmap* DCSelectObject(CDC* dc, CBitmap* pBitmap)
    {
        // A null pBitmap yields a 0 handle through GdiObjectGetSafeHandle; whatever
        // DCSelectGdiObject returns is cast to a CBitmap pointer.
        var result = (CBitmap*)DCSelectGdiObject(*(int*)((byte*)dc + 4), GdiObjectGetSafeHandle((CGdiObject*)pBitmap));
        return result;
    }

    internal static unsafe int BitmapCreateCompatibleBitmap(CBitmap* bitmap, CDC* pDC, int nWidth, int nHeight)
    {
        // The new bitmap is made compatible with pDC's handle at offset 4 and attached to bitmap,
        // and the attach result is returned.
        var result = GdiObjectAttach((CGdiObject*)bitmap, (void*)CreateCompatibleBitmap(*(int*)((byte*)pDC + 4), nWidth, nHeight));
        return result;
    }

    internal static unsafe HDC__* DCGetSafeHdc(CDC* dc)
    {
        int handle;
        if (dc == null)
        {
            handle = 0;
        }
        else
        {
            handle = *(int*)((byte*)dc + 4);
        }

        var result = (HDC__*)handle;
        return result;
    }

    internal static unsafe int DCCreateCompatibleDC(CDC* dc, CDC* pDC)
    {
        // A null pDC gives a 0 handle to CreateCompatibleDC; the new context is attached to dc.
        var result = DCAttach(dc, CreateCompatibleDC(DCGetSafeHdc(pDC)));
        return result;
    }

    internal static unsafe int DCGetDeviceCaps(CDC* dc, int nIndex)
    {
        // Reads the handle at offset 8, not the offset 4 that the drawing calls use.
        var result = GetDeviceCaps(*(int*)((byte*)dc + 8), nIndex);
        return result;
    }

    internal static unsafe int hna(CDC* dc)
    {
        var result = *(int*)((byte*)dc + 12);
        return result;
    }

    internal static unsafe void hne(CWnd* wnd)
    {
        WndDefault(wnd);
    }

    internal static unsafe void hnf(CWnd* wnd, CWnd* pWnd)
    {
        WndDefault(wnd);
    }

    internal static unsafe double DocGetDirectionAngle(CMild_WinDoc* doc)
    {
        double angle;
        // The selector at offset 292 forms the base angle: 0 uses the value at 296 alone, 1 adds
        // 180, the value at 240 and the value at 296, and any other value adds 180 and 240 but
        // subtracts 296.
        if (*(int*)((byte*)doc + 292) == 0)
        {
            angle = *(double*)((byte*)doc + 296);
        }
        else if (*(int*)((byte*)doc + 292) == 1)
        {
            angle = 180 + *(double*)((byte*)doc + 240) + *(double*)((byte*)doc + 296);
        }
        else
        {
            angle = 180 + *(double*)((byte*)doc + 240) - *(double*)((byte*)doc + 296);
        }

        // With selector 1, 240 = 10 and 296 = 30, the base is 180 + 10 + 30 = 220, and the
        // 90-degree shift gives 310.
        angle = 90 + angle;
        while (true)
        {
            // The tolerances leave values from -1e-6 up to 359.99999 unchanged; 360 exceeds the
            // upper bound and becomes 0, 450 becomes 90, and -30 becomes 330.
            if (angle < -1.0E-06)
            {
                angle += 360;
            }
            else
            {
                break;
            }
        }

        while (true)
        {
            if (angle > 359.99999)
            {
                angle -= 360;
            }
            else
            {
                break;
            }
        }

        var result = angle;
        return result;
    }

    internal static unsafe void DocResetCheckData(CMild_WinDoc* doc)
    {
        // Both heights of the check line at offset 1884 are zeroed and the triangle line at 1816
        // is emptied before the pointer slots are handled.
        CHCheckLine_SetZ1((CHCheckLine*)((byte*)doc + 1884), 0f);
        CHCheckLine_SetZ2((CHCheckLine*)((byte*)doc + 1884), 0f);
        CTriLine_Free((CTriLine*)((byte*)doc + 1816));
        CTriLine_SetCount((CTriLine*)((byte*)doc + 1816), 0);
        // Each of the seven slots from offset 1912 to 1936 is passed to ild only when nonzero and
        // then set to 0, so a second reset skips them; the int at 1908 is cleared last.
        if (*(int*)((byte*)doc + 1920) != 0)
        {
            ild((void*)*(int*)((byte*)doc + 1920));
            *(int*)((byte*)doc + 1920) = 0;
        }

        if (*(int*)((byte*)doc + 1924) != 0)
        {
            ild((void*)*(int*)((byte*)doc + 1924));
            *(int*)((byte*)doc + 1924) = 0;
        }

        if (*(int*)((byte*)doc + 1928) != 0)
        {
            ild((void*)*(int*)((byte*)doc + 1928));
            *(int*)((byte*)doc + 1928) = 0;
        }

        if (*(int*)((byte*)doc + 1932) != 0)
        {
            ild((void*)*(int*)((byte*)doc + 1932));
            *(int*)((byte*)doc + 1932) = 0;
        }

        if (*(int*)((byte*)doc + 1936) != 0)
        {
            ild((void*)*(int*)((byte*)doc + 1936));
            *(int*)((byte*)doc + 1936) = 0;
        }

        if (*(int*)((byte*)doc + 1912) != 0)
        {
            ild((void*)*(int*)((byte*)doc + 1912));
            *(int*)((byte*)doc + 1912) = 0;
        }

        if (*(int*)((byte*)doc + 1916) != 0)
        {
            ild((void*)*(int*)((byte*)doc + 1916));
            *(int*)((byte*)doc + 1916) = 0;
        }

        *(int*)((byte*)doc + 1908) = 0;
    }

    internal static unsafe void DocMarkGridPoints(CMild_WinDoc* doc, int sw)
    {
        var area = (CCalArea*)((byte*)doc + 1144);
        var map = (CDigitalMap*)((byte*)doc + DocMapOffset);
        // Mesh2 supplies the column count and Mesh the row count, and the pitch is the cell size
        // that turns offsets and spacings into whole cells.
        int colCount = CCalArea_GetMesh2(area);
        int rowCount = CCalArea_GetMesh(area);
        double cellSize = CCalArea_GetPit(area);
        int cellTotal = CDigitalMap_GetGtNum(map);
        int startRow, startCol, rowStep, colStep;
        // A sw of 0, 1 or 2 picks its own flag setter and offset fields. Any other value falls
        // through to the last branch. The chosen kind's flag is cleared to 0 in every cell before
        // the chosen grid points are set to 1.
        if (sw == 0)
        {
            for (var i = 0; i < cellTotal; ++i)
            {
                CDigitalMap_SetState1(map, i, 0);
            }

            // Adding 0.501 before Floor rounds to the nearest cell; with a cell size of 2, an
            // offset of 5 gives floor(3.001) = 3 and a spacing of 10 gives a step of 5.
            startRow = (int)Math.Floor(*(float*)((byte*)doc + 848) / cellSize + 0.501);
            startCol = (int)Math.Floor(*(float*)((byte*)doc + 844) / cellSize + 0.501);
            // A spacing under about half a cell rounds to a step of 0, and then nothing is marked.
            rowStep = (int)Math.Floor(*(double*)((byte*)doc + 856) / cellSize + 0.501);
            colStep = (int)Math.Floor(*(double*)((byte*)doc + 864) / cellSize + 0.501);
        }
        else if (sw == 1)
        {
            for (var i = 0; i < cellTotal; ++i)
            {
                CDigitalMap_SetState3(map, i, 0);
            }

            startRow = (int)Math.Floor(*(float*)((byte*)doc + 912) / cellSize + 0.501);
            startCol = (int)Math.Floor(*(float*)((byte*)doc + 908) / cellSize + 0.501);
            rowStep = (int)Math.Floor(*(double*)((byte*)doc + 920) / cellSize + 0.501);
            colStep = (int)Math.Floor(*(double*)((byte*)doc + 928) / cellSize + 0.501);
        }
        else if (sw == 2)
        {
            for (var i = 0; i < cellTotal; ++i)
            {
                CDigitalMap_SetState0(map, i, 0);
            }

            startRow = (int)Math.Floor(*(float*)((byte*)doc + 816) / cellSize + 0.501);
            startCol = (int)Math.Floor(*(float*)((byte*)doc + 812) / cellSize + 0.501);
            rowStep = (int)Math.Floor(*(double*)((byte*)doc + 824) / cellSize + 0.501);
            colStep = (int)Math.Floor(*(double*)((byte*)doc + 832) / cellSize + 0.501);
        }
        else
        {
            for (var i = 0; i < cellTotal; ++i)
            {
                CDigitalMap_SetState2(map, i, 0);
            }

            startRow = (int)Math.Floor(*(float*)((byte*)doc + 880) / cellSize + 0.501);
            startCol = (int)Math.Floor(*(float*)((byte*)doc + 876) / cellSize + 0.501);
            rowStep = (int)Math.Floor(*(double*)((byte*)doc + 888) / cellSize + 0.501);
            colStep = (int)Math.Floor(*(double*)((byte*)doc + 896) / cellSize + 0.501);
        }

        // A step of 0 or less would never move the loops below, so the method stops after the
        // clearing pass.
        if (rowStep <= 0 || colStep <= 0)
        {
            return;
        }

        // Rows are walked up from startRow here and down from startRow - rowStep in the second
        // outer loop, so the marked rows form one lattice through startRow; with 20 rows, start 3
        // and step 5 they are 3, 8, 13 and 18.
        for (var row = startRow; row < rowCount; row += rowStep)
        {
            for (var col = startCol; col < colCount; col += colStep)
            {
                // The map turns a row and column into the flat cell index the state setters take.
                var cell = CDigitalMap_GetCellIndex(map, row, col);
                if (sw == 0)
                {
                    CDigitalMap_SetState1(map, cell, 1);
                }
                else if (sw == 1)
                {
                    CDigitalMap_SetState3(map, cell, 1);
                }
                else if (sw == 2)
                {
                    CDigitalMap_SetState0(map, cell, 1);
                }
                else
                {
                    CDigitalMap_SetState2(map, cell, 1);
                }
            }

            // Columns below startCol are reached by stepping back from startCol - colStep, so
            // startCol is not marked twice.
            for (var col = startCol - colStep; col >= 0; col -= colStep)
            {
                var cell = CDigitalMap_GetCellIndex(map, row, col);
                if (sw == 0)
                {
                    CDigitalMap_SetState1(map, cell, 1);
                }
                else if (sw == 1)
                {
                    CDigitalMap_SetState3(map, cell, 1);
                }
                else if (sw == 2)
                {
                    CDigitalMap_SetState0(map, cell, 1);
                }
                else
                {
                    CDigitalMap_SetState2(map, cell, 1);
                }
            }
        }

        // This pass repeats both column walks for the rows below startRow, down to row 0.
        for (var row = startRow - rowStep; row >= 0; row -= rowStep)
        {
            for (var col = startCol; col < colCount; col += colStep)
            {
                var cell = CDigitalMap_GetCellIndex(map, row, col);
                if (sw == 0)
                {
                    CDigitalMap_SetState1(map, cell, 1);
                }
                else if (sw == 1)
                {
                    CDigitalMap_SetState3(map, cell, 1);
                }
                else if (sw == 2)
                {
                    CDigitalMap_SetState0(map, cell, 1);
                }
                else
                {
                    CDigitalMap_SetState2(map, cell, 1);
                }
            }

            for (var col = startCol - colStep; col >= 0; col -= colStep)
            {
                var cell = CDigitalMap_GetCellIndex(map, row, col);
                if (sw == 0)
                {
                    CDigitalMap_SetState1(map, cell, 1);
                }
                else if (sw == 1)
                {
                    CDigitalMap_SetState3(map, cell, 1);
                }
                else if (sw == 2)
                {
                    CDigitalMap_SetState0(map, cell, 1);
                }
                else
                {
                    CDigitalMap_SetState2(map, cell, 1);
                }
            }
        }
    }

    internal static unsafe int ProgressCtrlOffsetPos(CProgressCtrl* progress, int nPos)
    {
        var result = SendMessage(*(int*)((byte*)progress + 32), 1027u, (uint)nPos, 0);
        return result;
    }

    internal static unsafe long CrtTime(long* _Time)
    {
        // _time64 returns the current time in seconds as a 64-bit value and also stores it through
        // _Time when that pointer is non-null.
        var result = _time64(_Time);
        return result;
    }

    internal static unsafe CPoint* PointConstruct(CPoint* point)
    {
        *(int*)point = 0;
        *(int*)((byte*)point + 4) = 0;
        return point;
    }

    internal static unsafe double ViewToDeviceX(CMild_WinView* view, double dat)
    {
        // A drawing coordinate is scaled by the factor at view offset 776; how computes the same
        // product.
        var result = dat * *(double*)((byte*)view + 776);
        return result;
    }

    internal static unsafe double how(CMild_WinView* view, double dat)
    {
        var result = dat * *(double*)((byte*)view + 776);
        return result;
    }

    internal static unsafe double ViewToDeviceY(CMild_WinView* view, double dat)
    {
        // Y is scaled by the factor at 784 and flipped against the int at 772, so larger drawing
        // values move up on the device; with 772 = 600, a factor of 2 and dat = 100 the result is
        // 400.
        var result = *(int*)((byte*)view + 772) - dat * *(double*)((byte*)view + 784);
        return result;
    }

    internal static unsafe uint ViewGetColor(CMild_WinView* view, int clno)
    {
        uint color;
        // When the int at 728 is at most 2 and the flag at 732 is set, every clno yields 0;
        // otherwise the listed codes map to fixed values, and any unlisted code also yields 0, the
        // same as code 7.
        if (*(int*)((byte*)view + 728) <= 2 && *(int*)((byte*)view + 732) != 0)
        {
            color = 0;
        }
        else if (clno == 1)
        {
            color = 255;
        }
        else if (clno == 2)
        {
            color = 65535;
        }
        else if (clno == 3)
        {
            color = 65280;
        }
        else if (clno == 4)
        {
            color = 16776960;
        }
        else if (clno == 5)
        {
            color = 16711680;
        }
        else if (clno == 6)
        {
            color = 16711935;
        }
        else if (clno == 7)
        {
            color = 0;
        }
        else if (clno == 8)
        {
            color = 8421504;
        }
        else if (clno == 9)
        {
            color = 12632256;
        }
        else if (clno == 23)
        {
            color = 4227264;
        }
        else if (clno == 30)
        {
            color = 33023;
        }
        else if (clno == 83)
        {
            color = 8437888;
        }
        else if (clno == 150)
        {
            color = 16744448;
        }
        else if (clno == 190)
        {
            color = 16728192;
        }
        else if (clno == 222)
        {
            color = 8388800;
        }
        else if (clno == 255)
        {
            color = 16777215;
        }
        else
        {
            color = 0;
        }

        return color;
    }

    internal static unsafe int hoz(CMild_WinView* view, int pno, int maxcnt)
    {
        int result;
        // Indices outside 0 to maxcnt - 1 fall back to 0; with maxcnt 5, pno 5 and pno -1 both
        // give 0, and a maxcnt of 0 or less gives 0 for every pno.
        if (pno < 0 || pno >= maxcnt)
        {
            result = 0;
        }
        else
        {
            result = pno;
        }

        return result;
    }

    internal static unsafe int hpa(CMild_WinView* view, int pno, int maxcnt)
    {
        int result;
        // Same range rule as hoz.
        if (pno < 0 || pno >= maxcnt)
        {
            result = 0;
        }
        else
        {
            result = pno;
        }

        return result;
    }

    /// <summary>
    /// The flag at offset 856 chooses between the two line drawers, ViewDrawSolidLine and ViewDrawDashedLine.
    /// </summary>
    internal static unsafe void ViewDrawLine(CMild_WinView* view, double xa, double ya, double xb, double yb, int page, int lyno,
        int ltno, CDC* pDC)
    {
        if (*(int*)((byte*)view + ViewPenStyleOffset) == 0)
        {
            ViewDrawSolidLine(view, xa, ya, xb, yb, page, lyno, ltno, pDC);
        }
        else
        {
            ViewDrawDashedLine(view, xa, ya, xb, yb, page, lyno, ltno, pDC);
        }
    }

    internal static unsafe int ViewPlotPoint(CMild_WinView* view, double xa, double ya, int psw, int csw, int page, int lyno,
        int ltno, CDC* pDC)
    {
        // psw 0 calls ViewBeginFigure and keeps the point at offsets 824 and 832 as the figure's
        // first point, without drawing anything.
        if (psw == 0)
        {
            ViewBeginFigure(view, page, ltno);
            *(double*)((byte*)view + 824) = xa;
            *(double*)((byte*)view + 832) = ya;
        }
        else
        {
            // Any nonzero psw draws from the previous point at 840 and 848, so a figure must open
            // with psw 0 or this line starts wherever the last figure ended.
            ViewDrawLine(view, *(double*)((byte*)view + 840), *(double*)((byte*)view + 848), xa, ya, page, lyno, ltno, pDC);
            if (psw == 2)
            {
                // With psw 2 and csw 1 the figure is closed back to its first point; after psw 2
                // the pen-style flag is reset to 0, so later lines go to ViewDrawSolidLine until
                // the flag is set again.
                if (csw == 1)
                {
                    ViewDrawLine(view, xa, ya, *(double*)((byte*)view + 824), *(double*)((byte*)view + 832), page, lyno, ltno, pDC);
                }

                *(int*)((byte*)view + ViewPenStyleOffset) = 0;
            }
        }

        *(double*)((byte*)view + 840) = xa;
        *(double*)((byte*)view + 848) = ya;
        // Every point becomes the previous point for the next call, and the result is always 0.
        var result = 0;
        return result;
    }

    internal static unsafe int ViewDrawArc(CMild_WinView* view, double xs, double ys, double xc, double yc, double xe, double ye,
        int ic, int page, int lyno, int ltno, CDC* pDC)
    {
        var endAngle = 0.0;
        var startAngle = 0.0;
        var degree = 0.017453292519943295;
        // For any ic other than 1 the endpoints are swapped, so the arc is always swept from start
        // to end in increasing angle.
        if (ic != 1)
        {
            var tempX = xs;
            var tempY = ys;
            xs = xe;
            ys = ye;
            xe = tempX;
            ye = tempY;
        }

        var startRadius = Math.Sqrt((xs - xc) * (xs - xc) + (ys - yc) * (ys - yc));
        var endRadius = Math.Sqrt((xe - xc) * (xe - xc) + (ye - yc) * (ye - yc));
        // The two endpoint distances can differ slightly, so their mean is used as the radius.
        var radius = (startRadius + endRadius) / 2;
        // An endpoint within 0.001 of the centre on both axes keeps an angle of 0 instead of
        // taking atan2 of a near-zero vector.
        if (Math.Abs(xs - xc) > 0.001 || Math.Abs(ys - yc) > 0.001)
        {
            // Dividing by the degree constant turns atan2's radians into degrees between -180 and
            // 180.
            startAngle = Math.Atan2(ys - yc, xs - xc) / degree;
        }

        if (Math.Abs(xe - xc) > 0.001 || Math.Abs(ye - yc) > 0.001)
        {
            endAngle = Math.Atan2(ye - yc, xe - xc) / degree;
        }

        // Both angles are moved into 0 to 360 before they are compared.
        if (startAngle < 0)
        {
            startAngle += 360;
        }

        if (endAngle < 0)
        {
            endAngle += 360;
        }

        // End is pushed past start so the sweep is positive: start 350 and end 10 become 350 and
        // 370, a 20-degree arc.
        if (startAngle >= endAngle)
        {
            endAngle += 360;
        }

        // Coincident endpoints are drawn as a whole circle starting at angle 0 rather than at the
        // start angle.
        if (Math.Abs(xs - xe) < 1.0E-06 && Math.Abs(ys - ye) < 1.0E-06)
        {
            ViewDrawCircleArc(view, xc, yc, radius, 0, 360, page, lyno, ltno, pDC);
        }
        else
        {
            ViewDrawCircleArc(view, xc, yc, radius, startAngle, endAngle, page, lyno, ltno, pDC);
        }

        var result = 0;
        return result;
    }

    internal static unsafe int ViewDrawCircleArc(CMild_WinView* view, double xx, double yy, double rr, double ta, double tb, int page,
        int lyno, int ltno, CDC* pDC)
    {
        // A circle is drawn as an unrotated ellipse with equal radii.
        ViewDrawEllipse(view, xx, yy, rr, rr, 0, ta, tb, page, lyno, ltno, pDC);
        var result = 0;
        return result;
    }

    internal static unsafe int ViewDrawEllipse(CMild_WinView* view, double xa, double ya, double radiusX, double radiusY,
        double rotation, double startAngle, double endAngle, int page, int lyno, int ltno, CDC* pDC)
    {
        var degree = 0.017453292519943278;
        // An end angle below start gets 360 added, so a sweep from 300 to 60 runs through 0 as 300
        // to 420.
        if (endAngle < startAngle)
        {
            endAngle += 360;
        }

        var rotationRad = rotation * degree;
        var startRad = startAngle * degree;
        var endRad = endAngle * degree;
        // Segments grow with sweep and radiusX at ten per unit of arc length, with at least 8; a
        // full circle of radius 1 gives 2π × 10 = 62.8, truncated to 62.
        var segments = (int)(Math.Abs(endRad - startRad) * radiusX * 10);
        if (segments < 8)
        {
            segments = 8;
        }

        var step = (endRad - startRad) / segments;
        int closed;
        // A sweep of 360 degrees within 1e-6 counts as closed. It then emits one fewer point, and
        // the pen state in ViewPlotPoint joins the last point back to the first.
        if (Math.Abs(endAngle - startAngle) > 359.999999 && Math.Abs(endAngle - startAngle) < 360.000001)
        {
            closed = 1;
        }
        else
        {
            closed = 0;
        }

        int pointCount;
        // With 62 segments an open arc emits 63 points, the last exactly at endRad, while a closed
        // one emits 62.
        if (closed == 1)
        {
            pointCount = segments;
        }
        else
        {
            pointCount = segments + 1;
        }

        for (var index = 0; index < pointCount; ++index)
        {
            var localX = radiusX * Math.Cos(step * index + startRad);
            var localY = radiusY * Math.Sin(step * index + startRad);
            // The point on the axis-aligned ellipse is rotated by rotationRad about the centre
            // (xa, ya) with the usual rotation matrix.
            var x = xa + localX * Math.Cos(rotationRad) - localY * Math.Sin(rotationRad);
            var y = ya + localY * Math.Cos(rotationRad) + localX * Math.Sin(rotationRad);
            // The first point moves the pen (psw 0), middle points draw (psw 1), and the last
            // point draws and ends the figure (psw 2). The order matters because ViewPlotPoint keeps the
            // previous and first points on the view.
            if (index == 0)
            {
                ViewPlotPoint(view, x, y, 0, closed, page, lyno, ltno, pDC);
            }
            else if (index == pointCount - 1)
            {
                ViewPlotPoint(view, x, y, 2, closed, page, lyno, ltno, pDC);
            }
            else
            {
                ViewPlotPoint(view, x, y, 1, closed, page, lyno, ltno, pDC);
            }
        }

        var result = 0;
        return result;
    }

    internal static unsafe int ViewDrawArrow(CMild_WinView* view, double xa, double ya, double xb, double yb, double al, double aw,
        int ic, int page, int lyno, int ltno, CDC* pDC)
    {
        // dirX and dirY become the unit vector from start to end; each head point lies al back
        // from its tip along that vector and aw/2 to one side.
        var dirX = xb - xa;
        var dirY = yb - ya;
        var length = Math.Sqrt(dirX * dirX + dirY * dirY);
        dirX /= length;
        dirY /= length;
        var startLeftX = xa + dirX * al + dirY * aw / 2;
        var startLeftY = ya + dirY * al - dirX * aw / 2;
        var startRightX = xa + dirX * al - dirY * aw / 2;
        var startRightY = ya + dirY * al + dirX * aw / 2;
        var endLeftX = xb - dirX * al + dirY * aw / 2;
        var endLeftY = yb - dirY * al - dirX * aw / 2;
        var endRightX = xb - dirX * al - dirY * aw / 2;
        var endRightY = yb - dirY * al + dirX * aw / 2;
        // ic picks the parts: above 19 adds a head at the start, above 9 adds the shaft, and the
        // end head is always drawn, so ic 5 draws only the end head and ic 15 the shaft and end
        // head.
        if (ic > 19)
        {
            // Each head line runs from its side point into the tip.
            ViewDrawLine(view, startLeftX, startLeftY, xa, ya, page, lyno, ltno, pDC);
            ViewDrawLine(view, startRightX, startRightY, xa, ya, page, lyno, ltno, pDC);
        }

        if (ic > 9)
        {
            ViewDrawLine(view, xa, ya, xb, yb, page, lyno, ltno, pDC);
        }

        ViewDrawLine(view, endLeftX, endLeftY, xb, yb, page, lyno, ltno, pDC);
        ViewDrawLine(view, endRightX, endRightY, xb, yb, page, lyno, ltno, pDC);
        var result = 0;
        return result;
    }

    internal static unsafe void DocFreeDrawingTables(CMild_WinDoc* doc)
    {
        // count bounds every table walk below; at 0 or less the method returns before any table,
        // element or document slot reaches ild.
        var count = *(int*)((byte*)doc + DocDrawCountOffset);
        if (count <= 0)
        {
            return;
        }

        for (var i = 0; i < count; ++i)
        {
            // Each table is read as an array of 4-byte pointers, so element i sits at i * 4; null
            // elements are skipped.
            var ltype = (CLtype*)*(int*)((byte*)Ltype + i * 4);
            if (ltype != null)
            {
                CLtype_DeletingDestruct(ltype, 3u);
            }
        }

        for (var i = 0; i < count; ++i)
        {
            var layer = (CLayer*)*(int*)((byte*)Layer + i * 4);
            if (layer != null)
            {
                CLayer_DeletingDestruct(layer, 3u);
            }
        }

        for (var i = 0; i < count; ++i)
        {
            var dline = (CDline*)*(int*)((byte*)Dline + i * 4);
            if (dline != null)
            {
                CDline_DeletingDestruct(dline, 3u);
            }
        }

        for (var i = 0; i < count; ++i)
        {
            var plline = (CPlline*)*(int*)((byte*)Plline + i * 4);
            if (plline != null)
            {
                CPlline_DeletingDestruct(plline, 3u);
            }
        }

        for (var i = 0; i < count; ++i)
        {
            var aploff = (CAploff*)*(int*)((byte*)Aploff + i * 4);
            if (aploff != null)
            {
                CAploff_DeletingDestruct(aploff, 3u);
            }
        }

        for (var i = 0; i < count; ++i)
        {
            var delips = (CDelips*)*(int*)((byte*)Delips + i * 4);
            if (delips != null)
            {
                CDelips_DeletingDestruct(delips, 3u);
            }
        }

        for (var i = 0; i < count; ++i)
        {
            var gcir = (CGcir*)*(int*)((byte*)Gcir + i * 4);
            if (gcir != null)
            {
                CGcir_DeletingDestruct(gcir, 3u);
            }
        }

        for (var i = 0; i < count; ++i)
        {
            var arohd = (CArohd*)*(int*)((byte*)Arohd + i * 4);
            if (arohd != null)
            {
                CArohd_DeletingDestruct(arohd, 3u);
            }
        }

        for (var i = 0; i < count; ++i)
        {
            var vkanji = (CVkanji*)*(int*)((byte*)Vkanji + i * 4);
            if (vkanji != null)
            {
                CVkanji_DeletingDestruct(vkanji, 3u);
            }
        }

        for (var i = 0; i < count; ++i)
        {
            var jun = (CJun*)*(int*)((byte*)Jun + i * 4);
            if (jun != null)
            {
                CJun_DeletingDestruct(jun, 3u);
            }
        }

        // The ten table arrays go to ild only after all their elements are destroyed, followed by
        // the twenty document slots from offset 1948 to 2024.
        ild((void*)Ltype);
        ild((void*)Layer);
        ild((void*)Dline);
        ild((void*)Plline);
        ild((void*)Aploff);
        ild((void*)Delips);
        ild((void*)Gcir);
        ild((void*)Arohd);
        ild((void*)Vkanji);
        ild((void*)Jun);
        ild((void*)*(int*)((byte*)doc + 1948));
        ild((void*)*(int*)((byte*)doc + 1952));
        ild((void*)*(int*)((byte*)doc + 1956));
        ild((void*)*(int*)((byte*)doc + 1960));
        ild((void*)*(int*)((byte*)doc + 1964));
        ild((void*)*(int*)((byte*)doc + 1968));
        ild((void*)*(int*)((byte*)doc + 1972));
        ild((void*)*(int*)((byte*)doc + 1976));
        ild((void*)*(int*)((byte*)doc + 1980));
        ild((void*)*(int*)((byte*)doc + 1984));
        ild((void*)*(int*)((byte*)doc + 1988));
        ild((void*)*(int*)((byte*)doc + 1992));
        ild((void*)*(int*)((byte*)doc + 1996));
        ild((void*)*(int*)((byte*)doc + 2000));
        ild((void*)*(int*)((byte*)doc + 2004));
        ild((void*)*(int*)((byte*)doc + 2008));
        ild((void*)*(int*)((byte*)doc + 2012));
        ild((void*)*(int*)((byte*)doc + 2016));
        ild((void*)*(int*)((byte*)doc + 2020));
        ild((void*)*(int*)((byte*)doc + 2024));
    }

    internal static unsafe CLtype* CLtype_Assign(CLtype* target, CLtype* source)
    {
        *(double*)target = *(double*)source;
        *(double*)((byte*)target + 8) = *(double*)((byte*)source + 8);
        *(int*)((byte*)target + 16) = *(int*)((byte*)source + 16);
        *(int*)((byte*)target + 20) = *(int*)((byte*)source + 20);
        // The numeric fields are copied directly, but the string at offset 24 is assigned through
        // StringAssignString rather than copied as raw memory.
        StringAssignString((ATL.CString*)((byte*)target + 24), (ATL.CString*)((byte*)source + 24));
        // Returns target so assignments can be chained.
        return target;
    }
}
