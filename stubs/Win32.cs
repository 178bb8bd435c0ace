// Stand-in for the Win32 API: windows as small int handles that keep their parent, id, text,
// enabled and visible state, check, selection, size and a progress bar's range, step and
// position; menus and cursors; a message queue; rectangle arithmetic; GDI as a recording
// renderer (a device context keeps, in order, what is drawn on it, with the pen, brush or
// colour in use; no pixels are made); and the kernel and OLE calls the program makes.
global using static Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

public static unsafe class Win32
{
    public sealed class Window
    {
        public int Parent, Id, Check, Selection = -1, SelStart, SelEnd, Width, Height, X, Y;
        public int RangeLow, RangeHigh = 100, Step = 10, Position, Invalidated, DefaultCalls, ImageList;
        public bool Enabled = true, Visible, ReadOnly, Zoomed, AcceptsFiles;
        public string Text = "";
    }

    public sealed class Menu
    {
        public readonly List<(uint Id, string Text, uint State)> Items = new List<(uint, string, uint)>();
        public readonly Dictionary<int, int> SubMenus = new Dictionary<int, int>();
    }

    /// <summary>One thing drawn on a device context: its kind, its device coordinates, and the
    /// pen colour, brush colour or pixel colour that it was drawn with.</summary>
    public sealed record Drawn(string Kind, int[] Points, uint Pen, uint Brush);

    sealed class Gdi
    {
        public string Kind;
        public int Style, Width, Height;
        public uint Color;
        public int Pen, Brush, Bitmap;
        public readonly List<Drawn> Record = new List<Drawn>();
    }

    public static readonly Dictionary<int, Window> Windows = new Dictionary<int, Window>();
    static readonly Dictionary<int, Menu> menus = new Dictionary<int, Menu>();
    static readonly Dictionary<int, Gdi> CGamen_MapToScreen = new Dictionary<int, Gdi>();
    static readonly Dictionary<ushort, int> cursors = new Dictionary<ushort, int>();
    static readonly Dictionary<int, int> imageLists = new Dictionary<int, int>();
    static readonly Queue<(int Hwnd, uint Message, uint WParam, int LParam)> queue = new Queue<(int, uint, uint, int)>();
    public static readonly List<int> UnregisteredClasses = new List<int>();
    static int nextHandle = 1, currentCursor, lastError;

    static Gdi Object(int handle) => CGamen_MapToScreen.TryGetValue(handle, out Gdi o) ? o : null;

    static int NewGdi(Gdi o)
    {
        CGamen_MapToScreen[nextHandle] = o;
        return nextHandle++;
    }

    /// <summary>Makes a window (the part of CreateWindow that the stand-in keeps).</summary>
    public static int CreateWindowA(int parent, int id)
    {
        Windows[nextHandle] = new Window { Parent = parent, Id = id, Visible = true };
        return nextHandle++;
    }

    public static int DestroyWindow(int hwnd)
    {
        if (!Windows.Remove(hwnd))
        {
            return 0;
        }
        foreach (var child in new List<int>(Windows.Keys))
        {
            if (Windows.TryGetValue(child, out Window w) && w.Parent == hwnd)
            {
                DestroyWindow(child);
            }
        }
        return 1;
    }

    /// <summary>The child of a dialog with the given id; made on first use, since the dialog
    /// templates are not part of the program's source.</summary>
    public static int GetDlgItem(int parent, int id)
    {
        foreach (var pair in Windows)
        {
            if (pair.Value.Parent == parent && pair.Value.Id == id)
            {
                return pair.Key;
            }
        }
        return CreateWindowA(parent, id);
    }

    public static Window Wnd(int hwnd) => Windows.TryGetValue(hwnd, out Window w) ? w : null;

    public static int SendMessage(HWND__* hwnd, uint message, uint wParam, int lParam) => SendMessage((int)hwnd, message, wParam, lParam);

    /// <summary>Answers the messages the program sends: progress bar (PBM_*), edit (EM_SETSEL,
    /// EM_SCROLLCARET, EM_SETREADONLY), button (BM_GETCHECK), combo box (CB_SETCURSEL,
    /// CBEM_SETIMAGELIST) and MDI (WM_MDIRESTORE, WM_MDIMAXIMIZE).</summary>
    public static int SendMessage(int hwnd, uint message, uint wParam, int lParam)
    {
        Window w = Wnd(hwnd);
        if (w == null)
        {
            return 0;
        }
        int previous;
        // CBEM_SETIMAGELIST: PBM_SETPOS shares the number but carries no lParam, so an image list
        // given or held marks a combo box
        if (message == 0x402 && (imageLists.ContainsKey(lParam) || w.ImageList != 0))
        {
            previous = w.ImageList;
            w.ImageList = lParam;
            return previous;
        }
        switch (message)
        {
            case 177: // EM_SETSEL
                w.SelStart = (int)wParam;
                w.SelEnd = lParam < 0 ? w.Text.Length : lParam;
                return 0;
            case 183: // EM_SCROLLCARET
                return 1;
            case 207: // EM_SETREADONLY
                w.ReadOnly = wParam != 0;
                return 1;
            case 240: // BM_GETCHECK
                return w.Check;
            case 334: // CB_SETCURSEL
                // Any index is stored and returned, since the stub holds no list items; a real
                // combo box answers CB_ERR for an index past its last item.
                w.Selection = (int)wParam;
                return w.Selection;
            case 547: // WM_MDIRESTORE
                if (Wnd((int)wParam) != null)
                {
                    Wnd((int)wParam).Zoomed = false;
                }
                return 0;
            case 549: // WM_MDIMAXIMIZE
                if (Wnd((int)wParam) != null)
                {
                    Wnd((int)wParam).Zoomed = true;
                }
                return 0;
            case 1026: // PBM_SETPOS
                previous = w.Position;
                w.Position = Math.Clamp((int)wParam, w.RangeLow, w.RangeHigh);
                return previous;
            case 1027: // PBM_DELTAPOS
                previous = w.Position;
                w.Position = Math.Clamp(w.Position + (int)wParam, w.RangeLow, w.RangeHigh);
                return previous;
            case 1028: // PBM_SETSTEP
                previous = w.Step;
                w.Step = (int)wParam;
                return previous;
            case 1029: // PBM_STEPIT: past either end the position wraps round the range
                previous = w.Position;
                w.Position += w.Step;
                if (w.RangeLow == w.RangeHigh)
                {
                    w.Position = w.RangeLow;
                }
                else if (w.Position > w.RangeHigh)
                {
                    w.Position = (w.Position - w.RangeLow) % (w.RangeHigh - w.RangeLow) + w.RangeLow;
                }
                else if (w.Position < w.RangeLow)
                {
                    w.Position = (w.Position - w.RangeLow) % (w.RangeHigh - w.RangeLow) + w.RangeHigh;
                }
                return previous;
            case 1030: // PBM_SETRANGE32
                previous = (w.RangeLow & 0xFFFF) | (w.RangeHigh << 16);
                w.RangeLow = (int)wParam;
                w.RangeHigh = lParam;
                w.Position = Math.Clamp(w.Position, w.RangeLow, w.RangeHigh);
                return previous;
            case 1032: // PBM_GETPOS
                return w.Position;
        }
        return 0;
    }

    public static int PostMessageA(int hwnd, uint message, uint wParam, int lParam)
    {
        if (hwnd != 0 && Wnd(hwnd) == null)
        {
            return 0;
        }
        queue.Enqueue((hwnd, message, wParam, lParam));
        return 1;
    }

    /// <summary>Takes the next posted message; 0 once the queue is empty, as there is no user
    /// to wait for.</summary>
    public static int GetMessageA(tagMSG* msg, HWND__* hwnd, uint first, uint last)
    {
        // The window and message-range filters are ignored, unlike Win32, where GetMessage takes
        // only matching messages and yields 0 only for WM_QUIT.
        if (!queue.TryDequeue(out var m))
        {
            return 0;
        }
        int* slots = (int*)msg;
        slots[0] = m.Hwnd;
        slots[1] = (int)m.Message;
        slots[2] = (int)m.WParam;
        slots[3] = m.LParam;
        return 1;
    }

    public static int DispatchMessageA(tagMSG* msg)
    {
        int* slots = (int*)msg;
        // A posted message goes straight to the stub's SendMessage rather than to the window
        // procedure that DispatchMessage would call.
        return SendMessage(slots[0], (uint)slots[1], (uint)slots[2], slots[3]);
    }

    public static int MoveWindow(int hwnd, int x, int y, int width, int height, int repaint)
    {
        Window w = Wnd(hwnd);
        if (w == null)
        {
            return 0;
        }
        (w.X, w.Y, w.Width, w.Height) = (x, y, width, height);
        if (repaint != 0)
        {
            w.Invalidated++;
        }
        return 1;
    }

    public static int GetWindowRect(int hwnd, tagRECT* rect)
    {
        Window w = Wnd(hwnd);
        if (w == null)
        {
            return 0;
        }
        int x = w.X, y = w.Y;
        for (Window p = Wnd(w.Parent); p != null; p = Wnd(p.Parent))
        {
            x += p.X;
            y += p.Y;
        }
        *rect = new tagRECT { left = x, top = y, right = x + w.Width, bottom = y + w.Height };
        return 1;
    }

    public static int GetClientRect(int hwnd, tagRECT* rect)
    {
        Window w = Wnd(hwnd);
        if (w == null)
        {
            return 0;
        }
        *rect = new tagRECT { right = w.Width, bottom = w.Height };
        return 1;
    }

    public static int GetParent(int hwnd) => Wnd(hwnd)?.Parent ?? 0;

    public static int IsZoomed(int hwnd) => Wnd(hwnd)?.Zoomed == true ? 1 : 0;

    public static int UpdateWindow(HWND__* hwnd)
    {
        Window w = Wnd((int)hwnd);
        if (w == null)
        {
            return 0;
        }
        w.Invalidated = 0;
        return 1;
    }

    public static void DragAcceptFiles(HWND__* hwnd, int accept)
    {
        Window w = Wnd((int)hwnd);
        if (w != null)
        {
            w.AcceptsFiles = accept != 0;
        }
    }

    /// <summary>Shows the message on standard error, as the desktop box cannot be; answers IDOK.</summary>
    public static int MessageBoxA(HWND__* hwnd, sbyte* text, sbyte* caption, uint type)
    {
        Console.Error.WriteLine((caption == null ? "" : FromAnsi(caption) + ": ") + FromAnsi(text));
        return 1;
    }

    public static int UnregisterClassA(sbyte* className, HINSTANCE__* instance)
    {
        // Always succeeds and records the name pointer's value, while Win32 fails when the class
        // is not registered.
        UnregisteredClasses.Add((int)className);
        return 1;
    }

    static Menu MenuOf(int hmenu) => menus.TryGetValue(hmenu, out Menu m) ? m : null;

    static int NewMenu()
    {
        menus[nextHandle] = new Menu();
        return nextHandle++;
    }

    /// <summary>The index of an item, by position (MF_BYPOSITION) or by command id, made on first
    /// use by id when it is modified, since the menu resources are not part of the source.</summary>
    static int ItemIndex(Menu m, uint item, uint flags, bool make = true)
    {
        if ((flags & 0x400) != 0)
        {
            return item < m.Items.Count ? (int)item : -1;
        }
        int index = m.Items.FindIndex(i => i.Id == item);
        if (index < 0 && make)
        {
            m.Items.Add((item, "", 0u));
            index = m.Items.Count - 1;
        }
        return index;
    }

    /// <summary>
    /// The resource id is ignored and an empty menu is made on each call; Win32 loads the menu
    /// resource with its items.
    /// </summary>
    public static int LoadMenuW(HINSTANCE__* instance, ushort id) => NewMenu();

    public static int GetSubMenu(int hmenu, int position)
    {
        Menu m = MenuOf(hmenu);
        if (m == null || position < 0)
        {
            return 0;
        }
        if (!m.SubMenus.TryGetValue(position, out int sub))
        {
            // A submenu that does not exist yet is made on demand, whereas Win32's GetSubMenu
            // returns 0 when that position holds no popup.
            m.SubMenus[position] = sub = NewMenu();
        }
        return sub;
    }

    static readonly Dictionary<int, int> systemMenus = new Dictionary<int, int>();

    public static int GetSystemMenu(int hwnd, int revert)
    {
        if (Wnd(hwnd) == null)
        {
            return 0;
        }
        if (revert != 0 || !systemMenus.TryGetValue(hwnd, out int hmenu))
        {
            systemMenus[hwnd] = hmenu = NewMenu();
        }
        return revert != 0 ? 0 : hmenu;
    }

    /// <summary>Returns the item's previous state (MF_ENABLED 0, MF_GRAYED 1, MF_DISABLED 2).</summary>
    public static int EnableMenuItem(int hmenu, uint item, uint enable)
    {
        Menu m = MenuOf(hmenu);
        int index = m == null ? -1 : ItemIndex(m, item, enable, false);
        if (index < 0)
        {
            return -1;
        }
        var it = m.Items[index];
        m.Items[index] = (it.Id, it.Text, enable & 3u);
        return (int)(it.State & 3u);
    }

    public static int ModifyMenuA(int hmenu, uint position, uint flags, uint newId, sbyte* text)
    {
        Menu m = MenuOf(hmenu);
        int index = m == null ? -1 : ItemIndex(m, position, flags);
        if (index < 0)
        {
            return 0;
        }
        m.Items[index] = (newId, text == null ? "" : FromAnsi(text), flags & 3u);
        return 1;
    }

    public static int DeleteMenu(HMENU__* hmenu, uint position, uint flags)
    {
        Menu m = MenuOf((int)hmenu);
        int index = m == null ? -1 : ItemIndex(m, position, flags, false);
        if (index < 0)
        {
            return 0;
        }
        m.Items.RemoveAt(index);
        return 1;
    }

    public static Menu MenuItems(int hmenu) => MenuOf(hmenu);

    public static int DrawMenuBar(HWND__* hwnd) => Wnd((int)hwnd) == null ? 0 : 1;

    public static HICON__* LoadCursorW(HINSTANCE__* instance, ushort id)
    {
        if (!cursors.TryGetValue(id, out int handle))
        {
            cursors[id] = handle = NewGdi(new Gdi { Kind = "cursor", Style = id });
        }
        return (HICON__*)handle;
    }

    public static HICON__* SetCursor(HICON__* cursor)
    {
        int previous = currentCursor;
        currentCursor = (int)cursor;
        return (HICON__*)previous;
    }

    /// <summary>The resource id of the cursor shown, or 0.</summary>
    public static int CursorId => Object(currentCursor)?.Style ?? 0;

    public static int ImageList_AddMasked(_IMAGELIST* list, HBITMAP__* bitmap, uint mask)
    {
        if (!imageLists.ContainsKey((int)list) || Object((int)bitmap) == null)
        {
            return -1;
        }
        // One image is added per call and the mask colour is ignored; Win32 adds as many images as
        // fit across the bitmap's width and returns the first one's index.
        return imageLists[(int)list]++;
    }

    public static _IMAGELIST* ImageList_Create(int cx, int cy)
    {
        int handle = NewGdi(new Gdi { Kind = "imagelist", Width = cx, Height = cy });
        imageLists[handle] = 0;
        return (_IMAGELIST*)handle;
    }

    public static int ImageList_Destroy(_IMAGELIST* list)
    {
        imageLists.Remove((int)list);
        return CGamen_MapToScreen.Remove((int)list) ? 1 : 0;
    }

    public static int CopyRect(tagRECT* dest, tagRECT* source)
    {
        *dest = *source;
        return 1;
    }

    public static int OffsetRect(tagRECT* rect, int dx, int dy)
    {
        rect->left += dx;
        rect->right += dx;
        rect->top += dy;
        rect->bottom += dy;
        return 1;
    }

    public static int PtInRect(tagRECT* rect, tagPOINT point) =>
        point.x >= rect->left && point.x < rect->right && point.y >= rect->top && point.y < rect->bottom ? 1 : 0;

    public static int CreatePen(int style, int width, uint color) => NewGdi(new Gdi { Kind = "pen", Style = style, Width = width, Color = color });

    public static int CreateSolidBrush(uint color) => NewGdi(new Gdi { Kind = "brush", Color = color });

    public static int CreateFontA(int height, int width, int escapement, int orientation, int weight, byte italic, byte underline, byte strikeOut, byte charSet, byte outPrecision, byte clipPrecision, byte quality, byte pitchAndFamily, sbyte* face) =>
        NewGdi(new Gdi { Kind = "font", Width = width, Height = height, Style = escapement });

    public static int CreateCompatibleBitmap(int hdc, int width, int height) =>
        Object(hdc) == null ? 0 : NewGdi(new Gdi { Kind = "bitmap", Width = width, Height = height });

    /// <summary>A bitmap resource; its size is not known without the resource file.</summary>
    public static int LoadBitmapA(HINSTANCE__* instance, ushort id) => NewGdi(new Gdi { Kind = "bitmap", Style = id });

    /// <summary>The default objects a new device context holds: a black pen, a white brush and a
    /// one-pixel bitmap.</summary>
    static readonly int defaultPen = NewGdi(new Gdi { Kind = "pen", Width = 1 }), defaultBrush = NewGdi(new Gdi { Kind = "brush", Color = 0xFFFFFFu }),
        defaultBitmap = NewGdi(new Gdi { Kind = "bitmap", Width = 1, Height = 1 });

    /// <summary>A memory device context; a null source makes one like the screen.</summary>
    public static HDC__* CreateCompatibleDC(HDC__* source) =>
        (HDC__*)NewGdi(new Gdi { Kind = "dc", Width = 1024, Height = 768, Pen = defaultPen, Brush = defaultBrush, Bitmap = defaultBitmap });

    public static bool IsGdiObject(int handle) => CGamen_MapToScreen.ContainsKey(handle);

    public static int DeleteObject(void* handle) => CGamen_MapToScreen.Remove((int)handle) ? 1 : 0;

    /// <summary>Selects a pen, brush or bitmap into a DC and returns the one it replaces.</summary>
    public static void* SelectObject(int hdc, void* handle)
    {
        Gdi dc = Object(hdc), o = Object((int)handle);
        if (dc == null || o == null)
        {
            return null;
        }
        int previous;
        switch (o.Kind)
        {
            case "pen":
                previous = dc.Pen;
                dc.Pen = (int)handle;
                break;
            case "brush":
                previous = dc.Brush;
                dc.Brush = (int)handle;
                break;
            case "bitmap":
                previous = dc.Bitmap;
                dc.Bitmap = (int)handle;
                break;
            // A font or any other kind gives null here, while Win32's SelectObject also selects a
            // font and returns the font it replaces.
            default:
                return null;
        }
        return (void*)previous;
    }

    /// <summary>What has been drawn on a DC, in order.</summary>
    public static List<Drawn> DrawnOn(int hdc) => Object(hdc)?.Record;

    static int Draw(int hdc, string kind, uint? color, params int[] points)
    {
        Gdi dc = Object(hdc);
        if (dc == null)
        {
            return 0;
        }
        uint pen = color ?? Object(dc.Pen)?.Color ?? 0u;
        uint brush = color ?? Object(dc.Brush)?.Color ?? 0xFFFFFFu;
        dc.Record.Add(new Drawn(kind, points, pen, brush));
        return 1;
    }

    /// <summary>
    /// The raster operation is neither applied nor recorded, so each blit is kept the same way
    /// whatever the rop says.
    /// </summary>
    public static int BitBlt(int hdc, int x, int y, int width, int height, HDC__* source, int xSource, int ySource, uint rop) =>
        Object((int)source) == null ? 0 : Draw(hdc, "bitblt", null, x, y, width, height, xSource, ySource);

    public static int PatBlt(int hdc, int x, int y, int width, int height, uint rop) => Draw(hdc, "patblt", null, x, y, width, height);

    public static int Polygon(int hdc, tagPOINT* points, int count)
    {
        int[] coords = new int[count * 2];
        for (int i = 0; i < count; i++)
        {
            coords[2 * i] = points[i].x;
            coords[2 * i + 1] = points[i].y;
        }
        return count < 2 ? 0 : Draw(hdc, "polygon", null, coords);
    }

    public static int Rectangle(int hdc, int left, int top, int right, int bottom) => Draw(hdc, "rectangle", null, left, top, right, bottom);

    public static int Arc(int hdc, int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4) => Draw(hdc, "arc", null, x1, y1, x2, y2, x3, y3, x4, y4);

    public static int Chord(int hdc, int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4) => Draw(hdc, "chord", null, x1, y1, x2, y2, x3, y3, x4, y4);

    public static uint SetPixel(int hdc, int x, int y, uint color) => Draw(hdc, "pixel", color, x, y) == 0 ? uint.MaxValue : color;

    public static int SetPixelV(int hdc, int x, int y, uint color) => Draw(hdc, "pixel", color, x, y);

    public static int FillSolidRect(int hdc, int x, int y, int width, int height, uint color) => Draw(hdc, "fill", color, x, y, width, height);

    /// <summary>HORZRES (8) and VERTRES (10) give the DC's size, LOGPIXELSX (88) and LOGPIXELSY (90) 96.</summary>
    public static int GetDeviceCaps(int hdc, int index)
    {
        Gdi dc = Object(hdc);
        if (dc == null)
        {
            return 0;
        }
        switch (index)
        {
            case 8: return dc.Width;
            case 10: return dc.Height;
            case 88:
            case 90: return 96;
        }
        return 0;
    }

    /// <summary>
    /// Only HeapFree and CopyFileA set this value, and all threads share it, unlike Win32's
    /// per-thread last error, which most failing calls set.
    /// </summary>
    public static uint GetLastError() => (uint)lastError;

    public sealed class StructuredException : Exception
    {
        public readonly uint Code, Flags;
        public StructuredException(uint code, uint flags) : base("exception 0x" + code.ToString("X8")) => (Code, Flags) = (code, flags);
    }

    /// <summary>
    /// Throws a .NET exception instead of raising a structured exception, so the arguments are
    /// dropped and no handler can continue execution after it.
    /// </summary>
    public static void RaiseException(uint code, uint flags, uint argumentCount, uint* arguments) => throw new StructuredException(code, flags);

    /// <summary>Marks the section initialised (LockCount -1 at +4, as Windows keeps it).</summary>
    public static int InitializeCriticalSectionEx(_RTL_CRITICAL_SECTION* section, uint spinCount, uint flags)
    {
        int* slots = (int*)section;
        slots[0] = 1;
        slots[1] = -1;
        slots[5] = (int)spinCount;
        return 1;
    }

    public static void DeleteCriticalSection(_RTL_CRITICAL_SECTION* section) => new Span<byte>(section, sizeof(_RTL_CRITICAL_SECTION)).Clear();

    static readonly Dictionary<int, uint> heapSizes = new Dictionary<int, uint>();

    /// <summary>A process heap handle is any non-zero value; blocks come from the C heap, and
    /// each keeps the size asked for, which HeapSize answers.</summary>
    public static void* HeapAlloc(void* heap, uint flags, uint bytes)
    {
        // The flags are ignored, so HEAP_ZERO_MEMORY does not clear the block as Win32 would.
        void* p = heap == null ? null : malloc(bytes);
        if (p != null)
        {
            heapSizes[(int)p] = bytes;
        }
        return p;
    }

    public static int HeapFree(void* heap, uint flags, void* p)
    {
        if (heap == null || BlockSize(p) == 0)
        {
            lastError = 87; // ERROR_INVALID_PARAMETER
            return 0;
        }
        heapSizes.Remove((int)p);
        free(p);
        return 1;
    }

    public static uint HeapSize(void* heap, uint flags, void* p) => heap == null || BlockSize(p) == 0 || !heapSizes.TryGetValue((int)p, out uint size) ? uint.MaxValue : size;

    public static int CopyFileA(sbyte* existing, sbyte* newName, int failIfExists)
    {
        try
        {
            File.Copy(FromAnsi(existing), FromAnsi(newName), failIfExists == 0);
            return 1;
        }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
        {
            // ERROR_ACCESS_DENIED, ERROR_PATH_NOT_FOUND, ERROR_FILE_EXISTS, ERROR_FILE_NOT_FOUND
            lastError = e is UnauthorizedAccessException ? 5 : e is DirectoryNotFoundException ? 3 : File.Exists(FromAnsi(existing)) ? 80 : 2;
            return 0;
        }
    }

    /// <summary>A BSTR: a 4-byte byte count, then the bytes and a wide terminator.</summary>
    public static char* SysAllocStringByteLen(sbyte* source, uint length)
    {
        byte* block = (byte*)malloc(length + 6u);
        if (block == null)
        {
            return null;
        }
        *(uint*)block = length;
        if (source != null)
        {
            Buffer.MemoryCopy(source, block + 4, length, length);
        }
        return (char*)(block + 4);
    }

    public static uint SysStringByteLen(char* bstr) => bstr == null ? 0u : *(uint*)((byte*)bstr - 4);

    /// <summary>Copies a VARIANT, giving a BSTR its own copy; an unknown type gives
    /// DISP_E_BADVARTYPE and leaves the target alone.</summary>
    public static int VariantCopy(tagVARIANT* dest, tagVARIANT* source)
    {
        short vt = *(short*)source;
        if (vt is < 0 or 15 or > 23 and not 36 and not 0x4000)
        {
            return unchecked((int)0x80020008);
        }
        *dest = *source;
        // Only a BSTR gets its own copy; unlike OLE's VariantCopy, the target is not cleared first
        // and interface pointers are not AddRef'd.
        if (vt == 8)
        {
            char* bstr = (char*)*(int*)((byte*)source + 8);
            *(int*)((byte*)dest + 8) = (int)SysAllocStringByteLen((sbyte*)bstr, SysStringByteLen(bstr));
        }
        return 0;
    }
}
