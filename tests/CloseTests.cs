/*
 * Checks how the document frees what it owns, and how the frame, controls, menus, image lists,
 * rects and application flags behave through the Win32 class. The memory tests fill the shared
 * document's fields at fixed byte offsets with blocks from the runtime heap. They then compare
 * CRuntime.HeapBlockCount before and after the free calls, so the count returns to its start only
 * if every added block is freed. The window tests reach each object's handle at byte offset 32 and
 * ask Win32 for sizes, read-only state, menu items and default-procedure calls.
 */
using System.IO;
using Xunit;
using static Module1;

public unsafe class CloseTests : Start
{
    static byte* At(void* p, int offset) => (byte*)p + offset;
    /// <summary>
    /// Addresses are handled as 32-bit ints, the form in which the document's pointer fields hold
    /// them.
    /// </summary>
    static int New(uint size) => (int)CRuntime.OperatorNew(size);
    static sbyte* Ansi(string s) => Mfc.NewAnsi(s);
    static string Str(void* s) => new string(Mfc.StringGetString((ATL.CSimpleString*)s));
    /// <summary>
    /// Window objects keep their handle at byte offset 32; W looks that handle up in the Win32
    /// class.
    /// </summary>
    static Win32.Window W(void* wnd) => Win32.Wnd(*(int*)At(wnd, 32));
    /// <summary>
    /// The frame is found as the parent window of the view's handle.
    /// </summary>
    CMainFrame* Frame => (CMainFrame*)Mfc.WndFromHandle(Win32.GetParent(*(int*)At(View, 32)));

    static void Text(int slot, string text)
    {
        // Freeing the temporary text keeps it out of the block counts, which reckon one block per
        // assigned string.
        sbyte* s = Ansi(text);
        Mfc.StringAssign((ATL.CString*)slot, s);
        CRuntime.free(s);
    }

    static T* Control<T>(int parent, int id) where T : unmanaged
    {
        T* c = (T*)New((uint)sizeof(T));
        *(int*)At(c, 32) = Win32.CreateWindowA(parent, id);
        return c;
    }

    // Ten tables of count slots, each record made by its constructor where it has one;
    // Ltype's, Layer's and Vkanji's records hold a string.
    static void Tables(CMild_WinDoc* doc, int count)
    {
        *(int*)At(doc, 1944) = count;
        // DocFreeDrawingTables frees nothing while the count at offset 1944 is 0, as the next test
        // shows; each table is count 4-byte pointers.
        uint size = (uint)count * 4;
        (Ltype, Layer, Dline, Plline, Aploff) = (New(size), New(size), New(size), New(size), New(size));
        (Delips, Gcir, Arohd, Vkanji, Jun) = (New(size), New(size), New(size), New(size), New(size));
        // Each row holds ten records, three of them with a string. With count n that is 10 arrays
        // + 10n records + 3n strings + 2 buffers: 51 blocks for n = 3 and 25 for n = 1.
        for (int i = 0; i < count; i++)
        {
            *(int*)(Ltype + i * 4) = New(28);
            Text(*(int*)(Ltype + i * 4) + 24, "dash");
            *(int*)(Layer + i * 4) = New(20);
            Text(*(int*)(Layer + i * 4) + 16, "sea");
            *(int*)(Dline + i * 4) = (int)CDline_Construct((CDline*)New(40));
            *(int*)(Plline + i * 4) = (int)CPlline_Construct((CPlline*)New(32));
            *(int*)(Aploff + i * 4) = (int)CAploff_Construct((CAploff*)New(32));
            *(int*)(Delips + i * 4) = (int)CDelips_Construct((CDelips*)New(64));
            *(int*)(Gcir + i * 4) = (int)CGcir_Construct((CGcir*)New(56));
            *(int*)(Arohd + i * 4) = (int)CArohd_Construct((CArohd*)New(56));
            *(int*)(Vkanji + i * 4) = New(56);
            Text(*(int*)(Vkanji + i * 4) + 32, "note");
            *(int*)(Jun + i * 4) = (int)CJun_Construct((CJun*)New(8));
        }
        *(int*)At(doc, 1948) = New(40);
        *(int*)At(doc, 2024) = New(40);
    }

    [Fact]
    public void ClosesTheDocumentAndWorksTheFrameAndHelpers()
    {
        CMild_WinDoc* doc = Doc;
        // held is the baseline that the three free calls below must bring the count back to.
        int held = CRuntime.HeapBlockCount;
        Text((int)At(doc, 372), "Bay survey");
        *(int*)At(doc, 980) = 2;
        *(int*)At(doc, 992) = New(2 * 88);
        // Two 88-byte records at 992, counted by the 2 at 980, each with a string at its byte 32.
        Text(*(int*)At(doc, 992) + 32, "P1");
        Text(*(int*)At(doc, 992) + 120, "P2");
        *(int*)At(doc, 1052) = 1;
        *(int*)At(doc, 1064) = New(144);
        *(int*)At(doc, 1076) = 1;
        *(int*)At(doc, 1088) = New(40);
        // The area inside the document at offset 1192 gets a buffer for 2 lines and one line of
        // two points; the point block p is freed at once and is not in the count.
        CAveArea* area = (CAveArea*)At(doc, 1192);
        area->cnt = 2;
        CAveArea_AllocBuffer(area);
        CPolyLine* line = (CPolyLine*)New(32);
        CPointD* p = (CPointD*)New(24);
        CPolyLine_AddPoint(line, p);
        CPolyLine_AddPoint(line, p);
        CRuntime.free(p);
        CAveArea_AddLine(area, line);
        Tables(doc, 3);
        // These seven blocks and the CTriLine buffer below are the 7 + 1 that DocResetCheckData
        // frees.
        for (int offset = 1912; offset <= 1936; offset += 4)
        {
            *(int*)At(doc, offset) = New(16);
        }
        *(int*)At(doc, 1820) = 4;
        CTriLine_Alloc((CTriLine*)At(doc, 1816));
        *(float*)At(doc, 1892) = 1.5f;
        // members 11, tables 51 (10 arrays, 30 records, 9 strings, 2 buffers), DocResetCheckData's 7 + 1
        Assert.Equal(held + 70, CRuntime.HeapBlockCount);
        // DocDestroyMembers frees the 11 member blocks and leaves the tables and check data for
        // the later calls.
        DocDestroyMembers(doc);
        Assert.Equal(held + 59, CRuntime.HeapBlockCount);
        DocFreeDrawingTables(doc);
        DocResetCheckData(doc);
        DocResetCheckData(doc);
        Assert.Equal(held, CRuntime.HeapBlockCount);
        // The count at 980, the pointer at 992, the float at 1892 and the triangle count at 1820
        // are all cleared along with their blocks.
        Assert.Equal((0, 0, 0f, 0), (*(int*)At(doc, 980), *(int*)At(doc, 992), *(float*)At(doc, 1892), *(int*)At(doc, 1820)));

        // Type 0 is a plain resize; afterwards the view fills the whole 640 by 480 client area.
        MainFrameOnSize(Frame, 0u, 640, 480);
        tagRECT r;
        WndGetClientRect((CWnd*)View, &r);
        Assert.Equal((0, 0, 640, 480), (r.left, r.top, r.right, r.bottom));

        // Range 0 to 200, step 10. StepIt returns the position before the step, so the third call
        // gives 20 and leaves 30; OffsetPos likewise returns 30 and leaves 35.
        CProgressCtrl* bar = Control<CProgressCtrl>(0, 1079);
        ProgressCtrlSetRange32(bar, 0, 200);
        ProgressCtrlSetStep(bar, 10);
        ProgressCtrlStepIt(bar);
        ProgressCtrlStepIt(bar);
        Assert.Equal(20, ProgressCtrlStepIt(bar));
        Assert.Equal(30, ProgressCtrlOffsetPos(bar, 5));
        Assert.Equal(35, ProgressCtrlGetPos(bar));
        ProgressCtrlSetStep(bar, 390);                          // past the high end and below the low end: wraps
        ProgressCtrlStepIt(bar);
        // 35 + 390 = 425 comes back as 425 − 2 · 200 = 25, and below, 25 − 40 = −15 comes back as
        // −15 + 200 = 185, so the position wraps within the 200-wide range.
        Assert.Equal(25, ProgressCtrlGetPos(bar));
        ProgressCtrlSetStep(bar, -40);
        ProgressCtrlStepIt(bar);
        Assert.Equal(185, ProgressCtrlGetPos(bar));

        CRect* rect = (CRect*)New(16);
        int* e = (int*)rect;
        // Edges are left, top, right, bottom: height 70 − 20 = 50, width 110 − 10 = 100.
        RectConstruct(rect, 10, 20, 110, 70);
        Assert.Equal((50, 100), (RectHeight(rect), RectWidth(rect)));
        RectOffsetRect(rect, 5, -5);
        Assert.Equal((15, 15, 115, 65), (e[0], e[1], e[2], e[3]));
        RectConstruct(rect, 110, 70, 10, 20);
        RectNormalizeRect(rect);
        Assert.Equal((10, 20, 110, 70), (e[0], e[1], e[2], e[3]));
    }

    [Fact]
    public void TheDrawingTablesAreFreedOnlyWhileCounted()
    {
        int held = CRuntime.HeapBlockCount;
        Tables(Doc, 1); // 10 arrays, 10 records, 3 strings, 2 buffers
        *(int*)At(Doc, 1944) = 0;
        // With the count at 0 all 25 blocks are still held; set back to 1, it lets them all be
        // freed.
        DocFreeDrawingTables(Doc);
        Assert.Equal(held + 25, CRuntime.HeapBlockCount);
        *(int*)At(Doc, 1944) = 1;
        DocFreeDrawingTables(Doc);
        Assert.Equal(held, CRuntime.HeapBlockCount);
    }

    [Fact]
    public void PathsTitlesCopiesAndThePlotFile()
    {
        // The full path is also copied into the document's string at offset 1940, and the title
        // becomes the file name alone.
        DocSetPathName(Doc, Ansi("C:\\data\\bay.mld"), 1);
        Assert.Equal("C:\\data\\bay.mld", Str(At(Doc, 1940)));
        Assert.Equal("C:\\data\\bay.mld", Str(DocumentGetPathName((CDocument*)Doc)));
        Assert.Equal("bay.mld", Str(DocumentGetTitle((CDocument*)Doc)));

        string dir = Directory.CreateTempSubdirectory().FullName, name = Path.Combine(dir, "a.mld");
        File.WriteAllText(name, "xyz");
        sbyte* from = Ansi(name), to = Ansi(name + "2");
        // With the last argument 1, the first copy succeeds and a second fails with 80,
        // ERROR_FILE_EXISTS. Then 2 is file not found, 3 path not found for a missing folder, and
        // 5 access denied when the target is a directory.
        Assert.Equal(1, CopyFile(from, to, 1));
        Assert.Equal((0, 80u), (CopyFile(from, to, 1), Win32.GetLastError()));
        Assert.Equal((0, 2u), (CopyFile(Ansi(name + "x"), to, 0), Win32.GetLastError()));
        Assert.Equal((0, 3u), (CopyFile(from, Ansi(Path.Combine(dir, "none", "b.mld")), 0), Win32.GetLastError()));
        Assert.Equal((0, 5u), (CopyFile(from, Ansi(dir), 0), Win32.GetLastError()));

        // p_df is a global FILE pointer; p_close closes it and returns 0, and CRuntime.fclose then
        // gives −1 for it.
        p_df = CRuntime.fopen(to, Ansi("w"));
        Assert.Equal(0, p_close());
        Assert.Equal(-1, CRuntime.fclose(p_df));
        Directory.Delete(dir, true);
    }

    [Fact]
    public void TheFrameLaysOutAfterItsBase()
    {
        CMainFrame* frame = Frame;
        MainFrameOnSize(frame, 0u, 640, 480);
        MainFrameOnSize(frame, 1u, 20, 10); // minimised: kept
        Assert.Equal((640, 480), (W(View).Width, W(View).Height));
        // The frame is moved by hand and then told of it; the view's window rect follows it to 30,
        // 40 at 300 by 200.
        Win32.MoveWindow(*(int*)At(frame, 32), 30, 40, 300, 200, 0);
        MainFrameOnMove(frame, 30, 40);
        tagRECT r;
        WndGetWindowRect((CWnd*)View, &r);
        Assert.Equal((30, 40, 330, 240), (r.left, r.top, r.right, r.bottom));
        CWnd* w = (CWnd*)frame;
        CPoint pt = default; // 8 handlers + MainFrameOnMove's move
        hlw(w, 0, pt); hly(w, 0, pt); hlz(w, 0, pt); WndOnNcMouseMove(w, 0, pt); hmg(w, 0, pt); hne(w); hnf(w, null); WndOnMove(w, 1, 2);
        Assert.Equal(9, W(frame).DefaultCalls);
    }

    [Fact]
    public void RectsNormaliseEachAxisAndHoldHalfOpen()
    {
        CRect* rect = (CRect*)New(16);
        int* e = (int*)rect;
        // Each axis is swapped on its own: here left and right are reversed, and next top and
        // bottom.
        RectConstruct(rect, 110, 20, 10, 70);
        RectNormalizeRect(rect);
        Assert.Equal((10, 20, 110, 70), (e[0], e[1], e[2], e[3]));
        RectConstruct(rect, 10, 70, 110, 20);
        RectNormalizeRect(rect);
        Assert.Equal((10, 20, 110, 70), (e[0], e[1], e[2], e[3]));
        // Left and top edges are inside, right and bottom outside: (10, 20) is contained, while
        // (110, 69) is not because x = 110 is the right edge.
        Assert.Equal((1, 0), (RectContainsPoint(rect, new tagPOINT { x = 10, y = 20 }), RectContainsPoint(rect, new tagPOINT { x = 110, y = 69 })));
    }

    [Fact]
    public void ControlsAnswerThroughTheirHandles()
    {
        CButton* button = Control<CButton>(0, 5);
        // Posting only queues the message, so the button is not yet read-only; dispatching the
        // queue below applies it.
        Assert.Equal(1, CWnd_PostMessage((CWnd*)button, 207u, 1u, 0)); // EM_SETREADONLY, posted
        Assert.False(Win32.Wnd(*(int*)At(button, 32)).ReadOnly);
        tagMSG* msg = (tagMSG*)New(28);
        while (Win32.GetMessageA(msg, null, 0u, 0u) != 0)
        {
            DispatchMessage(msg);
        }
        Assert.True(Win32.Wnd(*(int*)At(button, 32)).ReadOnly);
        Win32.DestroyWindow(*(int*)At(button, 32));
        // Once the window is destroyed, posting to it gives 0; GetSafeHwnd accepts a null object
        // and returns null.
        Assert.Equal(0, CWnd_PostMessage((CWnd*)button, 207u, 0u, 0));
        Assert.True(CWnd_GetSafeHwnd(null) == null);

        // The MDI child is a window under the frame with id 7; maximise and restore show in
        // WndIsZoomed.
        CMDIChildWnd* child = Control<CMDIChildWnd>(*(int*)At(Frame, 32), 7);
        MDIChildWndMDIMaximize(child);
        Assert.Equal(1, WndIsZoomed((CWnd*)child));
        MDIChildWndMDIRestore(child);
        Assert.Equal(0, WndIsZoomed((CWnd*)child));
    }

    [Fact]
    public void MenusAndImageListsKeepTheirItems()
    {
        CMenu* menu = (CMenu*)New(8);
        // Menu resource 128 is loaded, and in its first submenu the item with id 200 is replaced
        // by id 201 labelled Item, chosen by command since the flags are 0.
        Assert.Equal(1, MenuLoadMenu(menu, 128));
        CMenu* sub = MenuGetSubMenu(menu, 0);
        Assert.Equal(1, MenuModifyMenu(sub, 200, 0, 201, Ansi("Item")));
        Assert.Equal((201u, "Item", 0u), Win32.MenuItems((int)MenuGetSafeHmenu(sub)).Items[0]);
        // EnableMenuItem returns the earlier state: 0 while enabled, 1 after graying, and −1, read
        // as uint.MaxValue, for an id the menu lacks.
        Assert.Equal((0u, 1u, uint.MaxValue), (MenuEnableMenuItem(sub, 201, 1), MenuEnableMenuItem(sub, 201, 0), MenuEnableMenuItem(sub, 202, 0)));
        Assert.Single(Win32.MenuItems((int)MenuGetSafeHmenu(sub)).Items);
        // 0x400 is MF_BYPOSITION; the single item goes at the first delete, and the second finds
        // none.
        Assert.Equal((1, 0), (MenuDeleteItem(sub, 0, 0x400), MenuDeleteItem(sub, 0, 0x400)));

        // The image list's handle is placed by hand at byte offset 4 of the CImageList.
        CImageList* list = (CImageList*)New(8);
        *(int*)At(list, 4) = (int)Win32.ImageList_Create(16, 16);
        CBitmap* bitmap = (CBitmap*)New(8);
        Mfc.BitmapLoadBitmap(bitmap, 173);
        // Add returns the new image's index, 0 with the magenta mask and 1 without; a bitmap never
        // loaded gives −1.
        Assert.Equal((0, 1, -1), (ImageListAdd(list, bitmap, 0xFF00FF), ImageListAdd(list, bitmap, 0), ImageListAdd(list, (CBitmap*)New(8), 0)));
        CComboBoxEx* combo = Control<CComboBoxEx>(0, 8);
        // SetImageList returns the list set before it: null the first time, then the one just set
        // when it is replaced by null.
        Assert.True(ComboBoxExSetImageList(combo, list) == null && ImageListGetSafeHandle(ComboBoxExSetImageList(combo, null)) == ImageListGetSafeHandle(list) && ImageListGetSafeHandle(null) == null);
    }

    [Fact]
    public void RestartQueriesReadOneBitEach()
    {
        CWinApp* app = (CWinApp*)App;
        *(int*)At(app, 172) = 0x2A; // restore, interval, recovery
        // 0x2A = 0x20 + 0x08 + 0x02; each query returns its own bit's value rather than 1, and the
        // reopen, autosave-at-restart and restart-manager bits are clear.
        Assert.Equal((32, 0, 8, 0, 2, 0), (RestoreAutosavedFilesAtRestart(app), ReopenPreviousFilesAtRestart(app),
            SupportsAutosaveAtInterval(app), SupportsAutosaveAtRestart(app), SupportsApplicationRecovery(app), SupportsRestartManager(app)));
        *(int*)At(app, 172) = 0;
    }
}
