// Stand-in for MFC and the ATL parts it brings: the archive over a byte stream, MFC's
// exceptions, CObject and CObList, runtime classes and class tags, the application and module
// state, CWnd, CDialog and CView base behaviour on top of the Win32 stand-in, DDX and DDV,
// GDI object wrappers, CString (one 4-byte slot pointing at ANSI characters) and the COM
// pointer helpers. Every object the program reaches through an int lives in the low heap.
global using static Mfc;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

public static unsafe class Mfc
{
    public class CException : Exception
    {
        public readonly int Cause;
        public CException(string message, int cause) : base(message) => Cause = cause;
    }

    /// <summary>CArchiveException; Cause is its m_cause (3 endOfFile, 5 badIndex, 6 badClass).</summary>
    public sealed class CArchiveException : CException { public CArchiveException(int cause) : base("archive exception " + cause, cause) { } }
    public sealed class CInvalidArgException : CException { public CInvalidArgException() : base("invalid argument", 0) { } }
    public sealed class CMemoryException : CException { public CMemoryException() : base("out of memory", 0) { } }
    public sealed class COleException : CException { public COleException(int sc) : base("OLE exception 0x" + sc.ToString("X8"), sc) { } }
    public sealed class CUserException : CException { public CUserException(string message) : base(message, 0) { } }
    public sealed class CAtlException : CException { public CAtlException(int hr) : base("ATL exception 0x" + hr.ToString("X8"), hr) { } }

    public static void AfxThrowArchiveException(int cause, sbyte* fileName) => throw new CArchiveException(cause);
    public static void AfxThrowInvalidArgException() => throw new CInvalidArgException();
    public static void AfxThrowMemoryException() => throw new CMemoryException();
    public static void AfxThrowOleException(int sc) => throw new COleException(sc);
    public static void AtlThrowImpl(int hr) => throw new CAtlException(hr);

    // ---- CArchive: the mode word at +24 (bit 1 loading), the file name CString at +20. ----

    sealed class ArchiveState
    {
        public Stream Stream;
        public readonly List<(int Pointer, bool IsClass, uint Schema)> Map = new List<(int, bool, uint)> { (0, false, 0u) };
    }

    static readonly Dictionary<int, ArchiveState> archives = new Dictionary<int, ArchiveState>();

    /// <summary>CArchive's constructor over a stream: loading when load is non-zero.</summary>
    public static CArchive* CArchive_Construct(CArchive* ar, Stream stream, int load)
    {
        *(int*)((byte*)ar + 24) = load != 0 ? 1 : 0;
        StringConstruct((ATL.CString*)((byte*)ar + 20));
        archives[(int)ar] = new ArchiveState { Stream = stream };
        return ar;
    }

    public static void CArchive_Close(CArchive* ar)
    {
        if (archives.Remove((int)ar, out ArchiveState state))
        {
            state.Stream.Flush();
        }
        StringDestruct((ATL.CString*)((byte*)ar + 20));
    }

    static Stream StreamOf(CArchive* ar) => archives[(int)ar].Stream;

    public static uint ArchiveRead(CArchive* ar, void* buffer, uint count) => (uint)StreamOf(ar).Read(new Span<byte>(buffer, (int)count));

    public static void ArchiveWrite(CArchive* ar, void* buffer, uint count) => StreamOf(ar).Write(new ReadOnlySpan<byte>(buffer, (int)count));

    static void ReadExactly(CArchive* ar, void* buffer, uint count)
    {
        if (ArchiveRead(ar, buffer, count) != count)
        {
            throw new CArchiveException(3);
        }
    }

    public static CArchive* ArchiveReadLong(CArchive* ar, int* value)
    {
        ReadExactly(ar, value, 4);
        return ar;
    }

    public static CArchive* ArchiveReadUShort(CArchive* ar, ushort* value)
    {
        ReadExactly(ar, value, 2);
        return ar;
    }

    public static CArchive* CArchive_Read(CArchive* ar, double* value)
    {
        ReadExactly(ar, value, 8);
        return ar;
    }

    public static CArchive* CArchive_Read(CArchive* ar, float* value)
    {
        ReadExactly(ar, value, 4);
        return ar;
    }

    public static CArchive* ArchiveWriteLong(CArchive* ar, int value)
    {
        ArchiveWrite(ar, &value, 4);
        return ar;
    }

    public static CArchive* ArchiveWriteUShort(CArchive* ar, ushort value)
    {
        ArchiveWrite(ar, &value, 2);
        return ar;
    }

    public static CArchive* ArchiveWriteByte(CArchive* ar, byte value)
    {
        ArchiveWrite(ar, &value, 1);
        return ar;
    }

    public static CArchive* CArchive_Write(CArchive* ar, double value)
    {
        ArchiveWrite(ar, &value, 8);
        return ar;
    }

    public static CArchive* CArchive_Write(CArchive* ar, float value)
    {
        ArchiveWrite(ar, &value, 4);
        return ar;
    }

    /// <summary>MFC's string length prefix: a byte below 255, else 0xFF and a word below 0xFFFE,
    /// else 0xFF, 0xFFFF and a double word; a Unicode string is marked first by 0xFF, 0xFFFE.</summary>
    public static void AfxWriteStringLength(CArchive* ar, uint length, int unicode)
    {
        if (unicode != 0)
        {
            ArchiveWriteByte(ar, 0xFF);
            ArchiveWriteUShort(ar, 0xFFFE);
        }
        if (length < 255)
        {
            ArchiveWriteByte(ar, (byte)length);
            return;
        }
        ArchiveWriteByte(ar, 0xFF);
        if (length < 0xFFFE)
        {
            ArchiveWriteUShort(ar, (ushort)length);
            return;
        }
        ArchiveWriteUShort(ar, 0xFFFF);
        ArchiveWriteLong(ar, (int)length);
    }

    /// <summary>CArchive::ReadObject: a null tag, a new class (0xFFFF, schema, name length, name),
    /// a class already seen (0x8000 | index) or an object already read (index). A new object is
    /// created from its runtime class in zeroed memory and loaded with the class's Serialize,
    /// given the stored schema.</summary>
    public static int ArchiveReadObject(CArchive* ar, CRuntimeClass* required)
    {
        ArchiveState state = archives[(int)ar];
        ushort tag;
        ArchiveReadUShort(ar, &tag);
        if (tag == 0)
        {
            return 0;
        }
        int cls;
        uint schema;
        if (tag == 0xFFFF)
        {
            ushort schemaWord, nameLength;
            ArchiveReadUShort(ar, &schemaWord);
            schema = schemaWord;
            ArchiveReadUShort(ar, &nameLength);
            byte[] name = new byte[nameLength];
            fixed (byte* p = name)
            {
                ReadExactly(ar, p, nameLength);
            }
            cls = FindClass(Encoding.ASCII.GetString(name));
            if (cls == 0)
            {
                throw new CArchiveException(6);
            }
            state.Map.Add((cls, true, schema));
        }
        else if ((tag & 0x8000) != 0)
        {
            int index = tag & 0x7FFF;
            if (index >= state.Map.Count || !state.Map[index].IsClass)
            {
                throw new CArchiveException(5);
            }
            (cls, _, schema) = state.Map[index];
        }
        else
        {
            if (tag >= state.Map.Count || state.Map[tag].IsClass)
            {
                throw new CArchiveException(5);
            }
            return state.Map[tag].Pointer;
        }
        if (required != null && !IsDerivedFrom((CRuntimeClass*)cls, required))
        {
            throw new CArchiveException(6);
        }
        int* c = (int*)cls;
        void* obj = OperatorNew((uint)c[1]);
        state.Map.Add(((int)obj, false, 0u));
        var serialize = (delegate*<void*, CArchive*, uint, void>)*(nint*)(c + 6);
        if (serialize != null)
        {
            serialize(obj, ar, schema);
        }
        return (int)obj;
    }

    // ---- Runtime classes: name (ANSI) at +0, size +4, schema +8, base +16, next +20, Serialize +24. ----

    static readonly List<int> classes = new List<int>();

    /// <summary>The runtime class of a serializable class (IMPLEMENT_SERIAL): made once, kept in
    /// slot, and registered so that the archive can find it by name.</summary>
    public static CRuntimeClass* AfxSerialClass(ref int slot, string name, int size, uint schema, void* serialize, CRuntimeClass* baseClass)
    {
        if (slot == 0)
        {
            int* c = (int*)OperatorNew((uint)sizeof(CRuntimeClass));
            c[0] = (int)NewAnsi(name);
            c[1] = size;
            c[2] = (int)schema;
            c[4] = (int)baseClass;
            *(nint*)(c + 6) = (nint)serialize;
            slot = (int)c;
            AfxClassInit((CRuntimeClass*)c);
        }
        return (CRuntimeClass*)slot;
    }

    public static void AfxClassInit(CRuntimeClass* cls)
    {
        if (!classes.Contains((int)cls))
        {
            ((int*)cls)[5] = classes.Count == 0 ? 0 : classes[classes.Count - 1];
            classes.Add((int)cls);
        }
    }

    static int FindClass(string name)
    {
        foreach (int c in classes)
        {
            if (FromAnsi((sbyte*)*(int*)c) == name)
            {
                return c;
            }
        }
        return 0;
    }

    public static bool IsDerivedFrom(CRuntimeClass* cls, CRuntimeClass* baseClass)
    {
        for (int c = (int)cls; c != 0; c = ((int*)c)[4])
        {
            if (c == (int)baseClass)
            {
                return true;
            }
        }
        return false;
    }

    static int objectClass, frameClass, dialogClass, documentClass, scrollViewClass;

    public static CRuntimeClass* iog() => AfxSerialClass(ref objectClass, "CObject", sizeof(CObject), 0xFFFF, null, null);
    public static CRuntimeClass* MDIFrameWndGetThisClass() => AfxSerialClass(ref frameClass, "CMDIFrameWnd", sizeof(CMDIFrameWnd), 0xFFFF, null, iog());
    public static CRuntimeClass* DialogGetThisClass() => AfxSerialClass(ref dialogClass, "CDialog", sizeof(CDialog), 0xFFFF, null, iog());
    public static CRuntimeClass* DocumentGetThisClass() => AfxSerialClass(ref documentClass, "CDocument", sizeof(CDocument), 0xFFFF, null, iog());
    public static CRuntimeClass* ScrollViewGetThisClass() => AfxSerialClass(ref scrollViewClass, "CScrollView", sizeof(CScrollView), 0xFFFF, null, iog());

    static int rootMap;

    /// <summary>CCmdTarget's message map, the root that the program's maps link to: no base, no entries.</summary>
    public static AFX_MSGMAP* CCmdTargetGetThisMessageMap()
    {
        if (rootMap == 0)
        {
            rootMap = (int)OperatorNew(8 + 24);
            ((int*)rootMap)[1] = rootMap + 8;
        }
        return (AFX_MSGMAP*)rootMap;
    }

    // ---- CObject and CObList: head +4, tail +8, count +12; a node's next 0, prev 4, data 8. ----

    /// <summary>CObject::Serialize stores and loads nothing of its own.</summary>
    public static void CObject_Serialize(CObject* obj, CArchive* ar) { }

    /// <summary>CObject's destructor has nothing to release.</summary>
    public static void CObject_Destruct(CObject* obj) { }

    public static __POSITION* ObListAddTail(CObList* list, CObject* element)
    {
        int* l = (int*)list;
        int* node = (int*)OperatorNew((uint)sizeof(CObList.CNode));
        node[1] = l[2];
        node[2] = (int)element;
        if (l[2] != 0)
        {
            *(int*)l[2] = (int)node;
        }
        else
        {
            l[1] = (int)node;
        }
        l[2] = (int)node;
        l[3]++;
        return (__POSITION*)node;
    }

    /// <summary>Frees the nodes (not the objects they point at) and leaves the list empty.</summary>
    public static void CObList_Destruct(CObList* list)
    {
        int* l = (int*)list;
        for (int node = l[1]; node != 0;)
        {
            int next = *(int*)node;
            ild((void*)node);
            node = next;
        }
        l[1] = l[2] = l[3] = 0;
    }

    // ---- The application and the module state: app +0, instance +4, app name +16. ----

    static int moduleState, stringManager;

    public static void iav()
    {
        if (moduleState == 0)
        {
            int* state = (int*)OperatorNew(32);
            state[1] = 0x400000; // the instance handle: a 32-bit program's image base
            state[4] = (int)NewAnsi(Path.GetFileNameWithoutExtension(Environment.ProcessPath ?? "Module1"));
            moduleState = (int)state;
        }
    }

    public static void* AfxGetModuleState()
    {
        iav();
        return (void*)moduleState;
    }

    /// <summary>CWinApp's constructor: the object becomes the current application.</summary>
    public static void WinAppConstruct(CWinApp* app) => *(int*)AfxGetModuleState() = (int)app;

    public static CWinApp* AfxGetApp() => (CWinApp*)*(int*)AfxGetModuleState();

    public static HINSTANCE__* AfxFindResourceHandle(ushort id, int type) => (HINSTANCE__*)((int*)AfxGetModuleState())[1];

    public static ATL.IAtlStringMgr* AfxGetStringManager()
    {
        if (stringManager == 0)
        {
            stringManager = (int)OperatorNew((uint)sizeof(ATL.CAtlStringMgr));
        }
        return (ATL.IAtlStringMgr*)stringManager;
    }

    /// <summary>CWinApp::ExitInstance: the quit code, 0 as the stand-in's loop ends on an empty
    /// queue and no WM_QUIT carries another.</summary>
    public static int WinAppExitInstance(CWinApp* app) => 0;

    // ---- CWnd on the Win32 stand-in: the window handle at +32. ----

    static readonly Dictionary<int, int> wrappers = new Dictionary<int, int>();
    static readonly Dictionary<int, nint> exchanges = new Dictionary<int, nint>();
    static readonly Dictionary<int, int> menuWrappers = new Dictionary<int, int>();
    static readonly Dictionary<int, int> imageListWrappers = new Dictionary<int, int>();

    static int Hwnd(CWnd* wnd) => *(int*)((byte*)wnd + 32);

    /// <summary>CWnd::Create with the class's DoDataExchange (its vtable entry), as far as the
    /// stand-in keeps it: a child of parent with the given id.</summary>
    public static int WndCreate(CWnd* wnd, CWnd* parent, int id, void* doDataExchange)
    {
        int hwnd = CreateWindowA(parent == null ? 0 : Hwnd(parent), id);
        *(int*)((byte*)wnd + 32) = hwnd;
        wrappers[hwnd] = (int)wnd;
        if (doDataExchange != null)
        {
            exchanges[hwnd] = (nint)doDataExchange;
        }
        return 1;
    }

    static void WndDestruct(CWnd* wnd)
    {
        int hwnd = Hwnd(wnd);
        if (hwnd != 0)
        {
            DestroyWindow(hwnd);
            wrappers.Remove(hwnd);
            exchanges.Remove(hwnd);
            *(int*)((byte*)wnd + 32) = 0;
        }
    }

    public static void WndDestroy(CWnd* wnd) => WndDestruct(wnd);

    public static void DialogDestroy(CDialog* dialog) => WndDestruct((CWnd*)dialog);

    public static int WndDestroyWindow(CDialog* dialog)
    {
        if (Wnd(Hwnd((CWnd*)dialog)) == null)
        {
            return 0;
        }
        WndDestruct((CWnd*)dialog);
        return 1;
    }

    /// <summary>CWnd::DoDataExchange exchanges nothing of its own.</summary>
    public static void WndDoDataExchange(CWnd* wnd, CDataExchange* dx) { }

    /// <summary>CWnd::UpdateData: runs the window's DoDataExchange; 0 when a value fails.</summary>
    public static int WndUpdateData(CWnd* wnd, int saveAndValidate)
    {
        if (!exchanges.TryGetValue(Hwnd(wnd), out nint exchange))
        {
            return 0;
        }
        int* dx = stackalloc int[4];
        dx[0] = saveAndValidate;
        dx[1] = (int)wnd;
        try
        {
            ((delegate*<CWnd*, CDataExchange*, void>)exchange)(wnd, (CDataExchange*)dx);
            return 1;
        }
        catch (CUserException e)
        {
            Console.Error.WriteLine(e.Message);
            return 0;
        }
    }

    /// <summary>CDialog::OnInitDialog: moves the fields into the controls.</summary>
    public static int DialogOnInitDialog(CDialog* dialog)
    {
        WndUpdateData((CWnd*)dialog, 0);
        return 1;
    }

    /// <summary>CWnd::Default: the message gets the default window procedure's handling, which
    /// the stand-in counts on the window.</summary>
    public static int WndDefault(CWnd* wnd)
    {
        Win32.Window w = Wnd(Hwnd(wnd));
        if (w != null)
        {
            w.DefaultCalls++;
        }
        return 0;
    }

    public static void WndOnDestroy(CWnd* wnd) => WndDefault(wnd);

    public static int iml(CWnd* wnd, int enable)
    {
        Win32.Window w = Wnd(Hwnd(wnd));
        if (w == null)
        {
            return 0;
        }
        int wasDisabled = w.Enabled ? 0 : 1;
        w.Enabled = enable != 0;
        return wasDisabled;
    }

    public static int WndShowWindow(CWnd* wnd, int show)
    {
        Win32.Window w = Wnd(Hwnd(wnd));
        if (w == null)
        {
            return 0;
        }
        int wasVisible = w.Visible ? 1 : 0;
        w.Visible = show != 0;
        return wasVisible;
    }

    public static void WndSetDlgItemText(CWnd* wnd, int id, sbyte* text) => Wnd(GetDlgItem(Hwnd(wnd), id)).Text = FromAnsi(text);

    public static void WndInvalidateRect(CWnd* wnd, tagRECT* rect, int erase)
    {
        Win32.Window w = Wnd(Hwnd(wnd));
        if (w != null)
        {
            w.Invalidated++;
        }
    }

    /// <summary>CFrameWnd::RecalcLayout: each child window fills the frame's client area.</summary>
    public static void FrameWndRecalcLayout(CFrameWnd* frame)
    {
        int hwnd = Hwnd((CWnd*)frame);
        tagRECT client;
        if (GetClientRect(hwnd, &client) == 0)
        {
            return;
        }
        foreach (var pair in Windows)
        {
            if (pair.Value.Parent == hwnd)
            {
                (pair.Value.X, pair.Value.Y, pair.Value.Width, pair.Value.Height) = (0, 0, client.right, client.bottom);
            }
        }
    }

    /// <summary>CMDIFrameWnd::OnSize: the frame takes its new client size (not when minimised).</summary>
    public static void MDIFrameWndOnSize(CMDIFrameWnd* frame, uint type, int cx, int cy)
    {
        Win32.Window w = Wnd(Hwnd((CWnd*)frame));
        if (w != null && type != 1)
        {
            (w.Width, w.Height) = (cx, cy);
        }
    }

    public static void BaseScrollViewOnSize(CScrollView* view, uint type, int cx, int cy) => MDIFrameWndOnSize((CMDIFrameWnd*)view, type, cx, cy);

    /// <summary>CView::OnPrepareDC: with unknown length (max page 0xFFFF) only page 1 prints.
    /// CPrintInfo keeps the max page at +0, m_bContinuePrinting at +16, m_nCurPage at +20.</summary>
    public static void BaseViewOnPrepareDC(CView* view, CDC* dc, CPrintInfo* info)
    {
        if (info != null)
        {
            int* p = (int*)info;
            p[4] = p[0] != 0xFFFF || p[5] == 1 ? 1 : 0;
        }
    }

    /// <summary>CView::PreCreateWindow: a border style becomes the client edge (style +32, ex-style +44).</summary>
    public static int BaseViewPreCreateWindow(CView* view, tagCREATESTRUCTA* cs)
    {
        uint* style = (uint*)((byte*)cs + 32), exStyle = (uint*)((byte*)cs + 44);
        if ((*style & 0x00800000u) != 0)
        {
            *exStyle |= 0x200u;
            *style &= ~0x00800000u;
        }
        return 1;
    }

    public static CWnd* WndFromHandle(int hwnd)
    {
        if (hwnd == 0)
        {
            return null;
        }
        if (!wrappers.TryGetValue(hwnd, out int wnd))
        {
            wnd = (int)OperatorNew((uint)sizeof(CWnd));
            *(int*)(wnd + 32) = hwnd;
            wrappers[hwnd] = wnd;
        }
        return (CWnd*)wnd;
    }

    public static int MenuAttach(CMenu* menu, int hmenu)
    {
        if (hmenu == 0)
        {
            return 0;
        }
        *(int*)((byte*)menu + 4) = hmenu;
        menuWrappers[hmenu] = (int)menu;
        return 1;
    }

    public static CMenu* MenuFromHandle(int hmenu)
    {
        if (hmenu == 0)
        {
            return null;
        }
        if (!menuWrappers.TryGetValue(hmenu, out int menu))
        {
            menu = (int)OperatorNew((uint)sizeof(CMenu));
            MenuAttach((CMenu*)menu, hmenu);
        }
        return (CMenu*)menu;
    }

    public static void DocumentSetPathName(CDocument* doc, sbyte* path, int addToMru)
    {
        StringAssign((ATL.CString*)((byte*)doc + 36), path);
        string name = Path.GetFileName(FromAnsi(path).Replace('\\', '/'));
        sbyte* title = NewAnsi(name);
        StringAssign((ATL.CString*)((byte*)doc + 32), title);
        free(title);
    }

    // ---- DDX and DDV: pDX keeps m_bSaveAndValidate at +0 and the dialog at +4. ----

    static Win32.Window Control(CDataExchange* dx, int id) => Wnd(GetDlgItem(*(int*)((byte*)*(int*)((byte*)dx + 4) + 32), id));

    static bool Saving(CDataExchange* dx) => *(int*)dx != 0;

    static void Fail(string message) => throw new CUserException(message);

    public static void DDX_Control(CDataExchange* dx, int id, CWnd* control)
    {
        if (Hwnd(control) == 0)
        {
            int hwnd = GetDlgItem(*(int*)((byte*)*(int*)((byte*)dx + 4) + 32), id);
            *(int*)((byte*)control + 32) = hwnd;
            wrappers[hwnd] = (int)control;
        }
    }

    public static void DDX_Text(CDataExchange* dx, int id, int* value)
    {
        Win32.Window c = Control(dx, id);
        if (!Saving(dx))
        {
            c.Text = (*value).ToString(CultureInfo.InvariantCulture);
        }
        else if (int.TryParse(c.Text.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out int parsed))
        {
            *value = parsed;
        }
        else
        {
            Fail("Please enter an integer.");
        }
    }

    public static void DDX_Text(CDataExchange* dx, int id, double* value)
    {
        Win32.Window c = Control(dx, id);
        if (!Saving(dx))
        {
            c.Text = (*value).ToString("G15", CultureInfo.InvariantCulture);
        }
        else if (double.TryParse(c.Text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double parsed))
        {
            *value = parsed;
        }
        else
        {
            Fail("Please enter a number.");
        }
    }

    public static void DDX_Text(CDataExchange* dx, int id, ATL.CString* value)
    {
        Win32.Window c = Control(dx, id);
        if (!Saving(dx))
        {
            c.Text = FromAnsi(StringGetString((ATL.CSimpleString*)value));
            return;
        }
        sbyte* text = NewAnsi(c.Text);
        StringAssign(value, text);
        free(text);
    }

    public static void DDX_Check(CDataExchange* dx, int id, int* value)
    {
        Win32.Window c = Control(dx, id);
        if (Saving(dx))
        {
            *value = c.Check;
        }
        else
        {
            c.Check = *value;
        }
    }

    /// <summary>The radio group that starts at id keeps the index of its checked button (-1 none).</summary>
    public static void DDX_Radio(CDataExchange* dx, int id, int* value)
    {
        Win32.Window c = Control(dx, id);
        if (Saving(dx))
        {
            *value = c.Selection;
        }
        else
        {
            c.Selection = *value;
        }
    }

    public static void DDX_CBIndex(CDataExchange* dx, int id, int* value) => DDX_Radio(dx, id, value);

    public static void DDV_MinMaxInt(CDataExchange* dx, int value, int min, int max)
    {
        if (Saving(dx) && (value < min || value > max))
        {
            Fail($"Please enter an integer between {min} and {max}.");
        }
    }

    public static void DDV_MinMaxDouble(CDataExchange* dx, double* value, double min, double max)
    {
        if (Saving(dx) && (*value < min || *value > max))
        {
            Fail($"Please enter a number between {min} and {max}.");
        }
    }

    public static void DDV_MaxChars(CDataExchange* dx, ATL.CString* value, int count)
    {
        if (Saving(dx) && StringGetLength((ATL.CSimpleString*)value) > count)
        {
            Fail($"Enter no more than {count} characters.");
        }
    }

    // ---- GDI object wrappers: the handle at +4; a CDC keeps its DC at +4 and +8. ----

    public static int GdiObjectAttach(CGdiObject* obj, void* handle)
    {
        if (handle == null)
        {
            return 0;
        }
        *(int*)((byte*)obj + 4) = (int)handle;
        return 1;
    }

    public static int BitmapLoadBitmap(CBitmap* bitmap, uint id) => GdiObjectAttach((CGdiObject*)bitmap, (void*)LoadBitmapA(AfxFindResourceHandle((ushort)id, 2), (ushort)id));

    static readonly Dictionary<int, int> gdiWrappers = new Dictionary<int, int>();

    /// <summary>CDC::SelectGdiObject: the object that was selected before, as a CGdiObject made
    /// from its handle (one kept per handle, CGdiObject::FromHandle); null when there was none.
    /// The objects made for handles that have since been deleted are freed, as MFC frees its
    /// temporary objects.</summary>
    public static CGdiObject* DCSelectGdiObject(int hdc, void* handle)
    {
        int previous = (int)SelectObject(hdc, handle);
        if (previous == 0)
        {
            return null;
        }
        if (!gdiWrappers.TryGetValue(previous, out int obj))
        {
            foreach (int deleted in new List<int>(gdiWrappers.Keys))
            {
                if (!IsGdiObject(deleted))
                {
                    ild((void*)gdiWrappers[deleted]);
                    gdiWrappers.Remove(deleted);
                }
            }
            obj = (int)OperatorNew((uint)sizeof(CGdiObject));
            *(int*)(obj + 4) = previous;
            gdiWrappers[previous] = obj;
        }
        return (CGdiObject*)obj;
    }

    public static int DCAttach(CDC* dc, HDC__* hdc)
    {
        if (hdc == null)
        {
            return 0;
        }
        *(int*)((byte*)dc + 4) = (int)hdc;
        *(int*)((byte*)dc + 8) = (int)hdc;
        return 1;
    }

    public static void DCFillSolidRect(CDC* dc, int x, int y, int cx, int cy, uint color) => FillSolidRect(*(int*)((byte*)dc + 4), x, y, cx, cy, color);

    public static int ImageListDeleteImageList(CImageList* list)
    {
        int handle = *(int*)((byte*)list + 4);
        if (handle == 0)
        {
            return 0;
        }
        imageListWrappers.Remove(handle);
        *(int*)((byte*)list + 4) = 0;
        return ImageList_Destroy((_IMAGELIST*)handle);
    }

    public static CImageList* ImageListFromHandle(_IMAGELIST* handle)
    {
        if (handle == null)
        {
            return null;
        }
        if (!imageListWrappers.TryGetValue((int)handle, out int list))
        {
            list = (int)OperatorNew((uint)sizeof(CImageList));
            *(int*)(list + 4) = (int)handle;
            imageListWrappers[(int)handle] = list;
        }
        return (CImageList*)list;
    }

    // ---- CString: one slot pointing at null-terminated ANSI characters (0 for empty). ----

    public static sbyte* NewAnsi(string text)
    {
        byte[] bytes = Encoding.Latin1.GetBytes(text);
        sbyte* p = (sbyte*)malloc((uint)bytes.Length + 1u);
        for (int i = 0; i < bytes.Length; i++)
        {
            p[i] = (sbyte)bytes[i];
        }
        return p;
    }

    /// <summary>The program's ANSI text, read with the encoding NewAnsi writes, byte for byte.</summary>
    public static string FromAnsi(sbyte* text) => new string(text, 0, (int)strlen(text), Encoding.Latin1);

    static readonly sbyte* empty = (sbyte*)malloc(1);

    public static void StringConstruct(ATL.CString* str) => *(int*)str = 0;

    public static void StringDestruct(ATL.CString* str)
    {
        free((void*)*(int*)str);
        *(int*)str = 0;
    }

    public static sbyte* StringGetString(ATL.CSimpleString* str) => *(int*)str == 0 ? empty : (sbyte*)*(int*)str;

    public static void StringAssign(ATL.CString* str, sbyte* text)
    {
        uint length = text == null ? 0 : strlen(text);
        sbyte* copy = (sbyte*)malloc(length + 1);
        Buffer.MemoryCopy(text == null ? empty : text, copy, length, length);
        free((void*)*(int*)str);
        *(int*)str = (int)copy;
    }

    public static ATL.CString* StringAssignString(ATL.CString* str, ATL.CString* source)
    {
        if (str != source)
        {
            StringAssign(str, StringGetString((ATL.CSimpleString*)source));
        }
        return str;
    }

    public static int StringCompare(ATL.CString* str, sbyte* text)
    {
        sbyte* a = StringGetString((ATL.CSimpleString*)str);
        int i = 0;
        while (a[i] != 0 && a[i] == text[i])
        {
            i++;
        }
        return Math.Sign((byte)a[i] - (byte)text[i]);
    }

    public static int StringGetLength(ATL.CSimpleString* str) => (int)strlen(StringGetString(str));

    // ---- ATL: checked arithmetic, string data, critical sections and COM pointers. ----

    public static uint MultiplyThrow(uint left, uint right)
    {
        uint result;
        int hr = Module1.Multiply(&result, left, right);
        if (hr < 0)
        {
            Module1.ThrowHResult(hr);
        }
        return result;
    }

    /// <summary>CStringData::AddRef: the reference count at +12.</summary>
    public static void StringDataAddRef(ATL.CStringData* data) => ((int*)data)[3]++;

    public static int _AtlInitializeCriticalSectionEx(_RTL_CRITICAL_SECTION* section, uint spinCount, uint flags) => InitializeCriticalSectionEx(section, spinCount, flags);

    /// <summary>An IUnknown stand-in keeps its reference count at +4 and is freed at 0.</summary>
    static void AddRef(int unknown)
    {
        if (unknown != 0)
        {
            ((int*)unknown)[1]++;
        }
    }

    static void Release(int unknown)
    {
        if (unknown != 0 && --((int*)unknown)[1] == 0)
        {
            ild((void*)unknown);
        }
    }

    public static void ComPtrBaseConstruct(ATL.CComPtrBase* ptr, IUnknown* unknown)
    {
        *(int*)ptr = (int)unknown;
        AddRef((int)unknown);
    }

    public static void ComPtrBaseDestruct(ATL.CComPtrBase* ptr) => Release(*(int*)ptr);

    public static void ComPtrAddRef(lu* ptr) => AddRef(*(int*)ptr);

    public static void ComPtrRelease(lu* ptr) => Release(*(int*)ptr);

    public static IUnknown* AtlComPtrAssign(ATL.ne* ptr, IUnknown* unknown)
    {
        int old = *(int*)ptr;
        if (old != (int)unknown)
        {
            AddRef((int)unknown);
            *(int*)ptr = (int)unknown;
            Release(old);
        }
        return unknown;
    }
}
