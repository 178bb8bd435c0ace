// Stand-in declarations of the host's types (MFC, ATL, Win32, the C runtime), each an
// empty struct of its 32-bit size: the program reads and writes them at fixed byte offsets.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)] public struct AFX_MSGMAP { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct AFX_CLASSINIT { }
[StructLayout(LayoutKind.Sequential, Size = 64)] public struct CArchive { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct CObject { }
[StructLayout(LayoutKind.Sequential, Size = 28)] public struct CObList { [StructLayout(LayoutKind.Sequential, Size = 12)] public struct CNode { } }
[StructLayout(LayoutKind.Sequential, Size = 28)] public struct PointList { [StructLayout(LayoutKind.Sequential, Size = 32)] public struct CNode { } }
[StructLayout(LayoutKind.Sequential, Size = 28)] public struct PolyLineList { }
[StructLayout(LayoutKind.Sequential, Size = 32)] public struct CRuntimeClass { }
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct CDataExchange { }
[StructLayout(LayoutKind.Sequential, Size = 128)] public struct CWnd { }
[StructLayout(LayoutKind.Sequential, Size = 216)] public struct CFrameWnd { }
[StructLayout(LayoutKind.Sequential, Size = 216)] public struct CMDIFrameWnd { }
[StructLayout(LayoutKind.Sequential, Size = 216)] public struct CMDIChildWnd { }
[StructLayout(LayoutKind.Sequential, Size = 184)] public struct CControlBar { }
[StructLayout(LayoutKind.Sequential, Size = 184)] public struct CToolBar { }
[StructLayout(LayoutKind.Sequential, Size = 128)] public struct CView { }
[StructLayout(LayoutKind.Sequential, Size = 184)] public struct CScrollView { }
[StructLayout(LayoutKind.Sequential, Size = 80)] public struct CDocument { [StructLayout(LayoutKind.Sequential, Size = 12)] public struct CDocumentAdapter { } }
[StructLayout(LayoutKind.Sequential, Size = 176)] public struct CWinApp { }
[StructLayout(LayoutKind.Sequential, Size = 168)] public struct CDialog { }
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct CDC { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct CGdiObject { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct CPen { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct CBrush { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct CFont { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct CBitmap { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct CMenu { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct CImageList { }
[StructLayout(LayoutKind.Sequential, Size = 128)] public struct CProgressCtrl { }
[StructLayout(LayoutKind.Sequential, Size = 128)] public struct CComboBoxEx { }
[StructLayout(LayoutKind.Sequential, Size = 128)] public struct CEdit { }
[StructLayout(LayoutKind.Sequential, Size = 128)] public struct CButton { }
/// <summary>
/// MFC's CRect derives from tagRECT and carries left, top, right and bottom; this stub declares
/// none of them and keeps only the 16-byte size, so its edges can be reached only as four ints at
/// byte offsets 0, 4, 8 and 12.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct CRect { }
public struct CPoint { public int x, y; }
public struct CSize { public int cx, cy; }
[StructLayout(LayoutKind.Sequential, Size = 64)] public struct CPrintInfo { }
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct CDumpContext { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct CPlex { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct __POSITION { }
public struct tagRECT { public int left, top, right, bottom; }
public struct tagPOINT { public int x, y; }
[StructLayout(LayoutKind.Sequential, Size = 28)] public struct tagMSG { }
[StructLayout(LayoutKind.Sequential, Size = 48)] public struct tagCREATESTRUCTA { }
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct tagVARIANT { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct HWND__ { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct HMENU__ { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct HICON__ { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct HDC__ { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct HKEY__ { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct HINSTANCE__ { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct HBITMAP__ { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct _IMAGELIST { }
[StructLayout(LayoutKind.Sequential, Size = 24)] public struct _RTL_CRITICAL_SECTION { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IUnknown { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct FILE { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct li { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct lu { }

public static class ATL
{
    /// <summary>
    /// ATL's CString holds a pointer to its character data and offers the whole string interface;
    /// this stub is a bare 4-byte block with no members, so its text can only be set and read
    /// through outside helpers.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct CString { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct CSimpleString { }
    [StructLayout(LayoutKind.Sequential, Size = 132)] public struct AnsiTempBuffer { }
    [StructLayout(LayoutKind.Sequential, Size = 132)] public struct WideTempBuffer { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CAtlBaseModule { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct CAtlReleaseManagedClassFactories { }
    [StructLayout(LayoutKind.Sequential, Size = 28)] public struct CAtlStringMgr { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct CAtlTransactionManager { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct CComBSTR { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public struct CComCriticalSection { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct CComVariant { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CFileTimeSpan { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct CHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 20)] public struct CNilStringData { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] public struct CRegKey { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct CStringData { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CTime { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CTimeSpan { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CWin32Heap { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct IAtlStringMgr { }
    [StructLayout(LayoutKind.Sequential, Size = 44)] public struct _ATL_WIN_MODULE70 { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] public struct CSimpleArray { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct js { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct jt { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct CComPtr { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct CComPtrBase { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct ne { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct ni { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct nk { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct nm { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct np { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct nr { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct nt { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct nv { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct nx { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct nz { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct ob { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct od { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct of { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct oh { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct oj { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct ol { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct oo { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct oq { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct ot { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct ov { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct ox { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct oz { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct pb { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct pd { }
}
