/*
 * With no fields, each struct's Size is all it carries, so sizeof(T) yields that byte count, and
 * changing it changes how much OperatorNew hands out, which malloc rounds up to a multiple of 16.
 */
using System.Runtime.InteropServices;

// The program's own classes, declared with the size the code reaches into: an object is
// created by OperatorNew((uint)sizeof(T)) and read at fixed byte offsets.
[StructLayout(LayoutKind.Sequential, Size = 176)] public struct CMild_WinApp { }
[StructLayout(LayoutKind.Sequential, Size = 216)] public struct CMainFrame { }
/// <summary>
/// 2032 bytes end exactly after the edit-target int at 2028, so DocSetEditTarget writes the block's
/// last 4 bytes; any smaller size would put that slot outside the allocation.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 2032)] public struct CMild_WinDoc { }
/// <summary>
/// The dash phase at 880 and the page count at 892 lie within these 968 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 968)] public struct CMild_WinView { }
[StructLayout(LayoutKind.Sequential, Size = 168)] public struct CGamen { }
[StructLayout(LayoutKind.Sequential, Size = 168)] public struct CKaku_Idou { }
[StructLayout(LayoutKind.Sequential, Size = 64)] public struct CTablet { }
[StructLayout(LayoutKind.Sequential, Size = 760)] public struct CMild_Inf { }
/// <summary>
/// Each 20-byte list keeps its count at 4 and its element array pointer at 16, the two fields
/// FreeElements clears.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 20)] public struct CSokuten { }
/// <summary>
/// Must match SokutenZokuseiSize: SokutenFindNearest steps through the array in 88-byte strides and
/// reads x at 16 and y at 24.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 88)] public struct CSokutenZokusei { }
[StructLayout(LayoutKind.Sequential, Size = 20)] public struct CLine { }
/// <summary>
/// Must match LineZokuseiSize, the stride LineFind uses; a change has to be made in both places.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 144)] public struct CLineZokusei { }
[StructLayout(LayoutKind.Sequential, Size = 20)] public struct CBlock { }
[StructLayout(LayoutKind.Sequential, Size = 40)] public struct CBlockZokusei { }
[StructLayout(LayoutKind.Sequential, Size = 20)] public struct CBlkSam { }
[StructLayout(LayoutKind.Sequential, Size = 40)] public struct CBlkSamZokusei { }
/// <summary>
/// x and y are the doubles at 8 and 16, as ViewDrawAveAreaLine reads them, so the 24 bytes end with
/// y.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)] public struct CPointD { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct CPointF { }
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct CPointPF { }
/// <summary>
/// ViewDrawDashedLine reads the dash length as the double at 0 and the gap length as the double at
/// 8; either being zero or less makes it draw solid.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 28)] public struct CLtype { }
[StructLayout(LayoutKind.Sequential, Size = 20)] public struct CLayer { }
[StructLayout(LayoutKind.Sequential, Size = 40)] public struct CDline { }
[StructLayout(LayoutKind.Sequential, Size = 32)] public struct CPlline { }
[StructLayout(LayoutKind.Sequential, Size = 32)] public struct CAploff { }
[StructLayout(LayoutKind.Sequential, Size = 64)] public struct CDelips { }
[StructLayout(LayoutKind.Sequential, Size = 56)] public struct CGcir { }
[StructLayout(LayoutKind.Sequential, Size = 56)] public struct CArohd { }
[StructLayout(LayoutKind.Sequential, Size = 56)] public struct CVkanji { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct CJun { }
[StructLayout(LayoutKind.Sequential, Size = 168)] public struct CAboutDlg { }
[StructLayout(LayoutKind.Sequential, Size = 168)] public struct CSplshDlg { }
[StructLayout(LayoutKind.Sequential, Size = 168)] public struct CWait { }
[StructLayout(LayoutKind.Sequential, Size = 184)] public struct CSen_Edit { }
[StructLayout(LayoutKind.Sequential, Size = 1592)] public struct CSen_settei { }
[StructLayout(LayoutKind.Sequential, Size = 816)] public struct CSys_Color { }
[StructLayout(LayoutKind.Sequential, Size = 184)] public struct CSys_Jikan { }
[StructLayout(LayoutKind.Sequential, Size = 2544)] public struct CSys_Keisan { }
/// <summary>
/// EnableByCheck reads check fields at offsets from 2308 up to 2404, all inside these 2432 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 2432)] public struct CSys_Zumen { }
[StructLayout(LayoutKind.Sequential, Size = 184)] public struct CSuishin { }
[StructLayout(LayoutKind.Sequential, Size = 184)] public struct CSuishin2 { }
[StructLayout(LayoutKind.Sequential, Size = 320)] public struct CMojiDlg { }
[StructLayout(LayoutKind.Sequential, Size = 304)] public struct CPrgrsDlg { }
[StructLayout(LayoutKind.Sequential, Size = 440)] public struct CTen_idou { }
[StructLayout(LayoutKind.Sequential, Size = 448)] public struct CTen_Tuika { }
[StructLayout(LayoutKind.Sequential, Size = 200)] public struct CToolDlg { }
[StructLayout(LayoutKind.Sequential, Size = 1344)] public struct CUserSetDlg { }
[StructLayout(LayoutKind.Sequential, Size = 176)] public struct Czahyou_jiku { }

/// <summary>One row of ViewGetHeightColor's height-band table: the band's lower and upper height.</summary>
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct HeightBand { }
