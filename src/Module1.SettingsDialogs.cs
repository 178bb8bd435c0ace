/*
 * Binds the controls and stored values of several MFC dialogs to each other, and switches groups
 * of controls between two states. Every dialog object is reached through a raw pointer: each bound
 * control sits at a fixed byte offset inside the dialog, and the window handle sits at offset 32
 * inside each control. The DoDataExchange functions feed those offsets to the DDX/DDV routines.
 * UpdateData, the enable helpers and the SendMessage wrappers then read and act on those same
 * slots. Any change to a dialog's layout must keep every offset here in step with it.
 */
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
	/// <summary>
	/// Control members are 128 bytes apart, so offsets 200 to 1864 hold fourteen controls and the
	/// values start at 1992. Some IDs (1016 to 1020, 1022, 1028, 1029, 1034) are bound twice, once
	/// as a control object and once for its value.
	/// </summary>
	internal static void CSys_Keisan_DoDataExchange(CSys_Keisan* dialog, CDataExchange* pDX)
	{
		WndDoDataExchange((CWnd*)dialog, pDX);
		// DDX_Control attaches the dialog item with ID 1118 to the CWnd member at offset 200, so
		// later calls through that offset act on the live window.
		DDX_Control(pDX, 1118, (CWnd*)((byte*)dialog + 200));
		DDX_Control(pDX, 1117, (CWnd*)((byte*)dialog + 328));
		DDX_Control(pDX, 1116, (CWnd*)((byte*)dialog + 456));
		DDX_Control(pDX, 1066, (CWnd*)((byte*)dialog + 584));
		DDX_Control(pDX, 1029, (CWnd*)((byte*)dialog + 712));
		DDX_Control(pDX, 1115, (CWnd*)((byte*)dialog + 840));
		DDX_Control(pDX, 1028, (CWnd*)((byte*)dialog + 968));
		DDX_Control(pDX, 1020, (CWnd*)((byte*)dialog + 1096));
		DDX_Control(pDX, 1022, (CWnd*)((byte*)dialog + 1224));
		DDX_Control(pDX, 1019, (CWnd*)((byte*)dialog + 1352));
		DDX_Control(pDX, 1018, (CWnd*)((byte*)dialog + 1480));
		DDX_Control(pDX, 1017, (CWnd*)((byte*)dialog + 1608));
		DDX_Control(pDX, 1016, (CWnd*)((byte*)dialog + 1736));
		DDX_Control(pDX, 1034, (CWnd*)((byte*)dialog + 1864));
		DDX_Text(pDX, 1032, (double*)((byte*)dialog + 1992));
		DDX_Text(pDX, 1033, (double*)((byte*)dialog + 2000));
		// DDX_Radio stores the zero-based index of the checked button in the group that starts at
		// ID 1012. For example, if the second button is checked, offset 2008 gets 1.
		DDX_Radio(pDX, 1012, (int*)((byte*)dialog + 2008));
		DDX_Text(pDX, 1015, (double*)((byte*)dialog + 2016));
		DDX_Text(pDX, 1011, (ATL.CString*)((byte*)dialog + 2024));
		DDX_Text(pDX, 1027, (double*)((byte*)dialog + 2032));
		DDX_Text(pDX, 1016, (int*)((byte*)dialog + 2040));
		// MFC applies a DDV check to the control exchanged just before it, so it must stay
		// directly after the DDX_Text for ID 1016. When saving, a value outside 0 to 30 fails
		// validation and the exchange stops.
		DDV_MinMaxInt(pDX, *(int*)((byte*)dialog + 2040), 0, 30);
		DDX_Text(pDX, 1017, (int*)((byte*)dialog + 2044));
		DDX_Text(pDX, 1018, (double*)((byte*)dialog + 2048));
		DDX_Text(pDX, 1019, (double*)((byte*)dialog + 2056));
		DDX_Text(pDX, 1024, (double*)((byte*)dialog + 2064));
		DDX_Text(pDX, 1025, (double*)((byte*)dialog + 2072));
		DDX_Text(pDX, 1023, (int*)((byte*)dialog + 2080));
		DDX_Text(pDX, 1022, (int*)((byte*)dialog + 2084));
		DDX_Text(pDX, 1021, (double*)((byte*)dialog + 2088));
		DDX_Radio(pDX, 1026, (int*)((byte*)dialog + 2096));
		DDX_Text(pDX, 1009, (double*)((byte*)dialog + 2104));
		DDX_Text(pDX, 1008, (double*)((byte*)dialog + 2112));
		DDX_Text(pDX, 1036, (double*)((byte*)dialog + 2120));
		DDX_Text(pDX, 1020, (int*)((byte*)dialog + 2128));
		// Same ordering rule as above: the 0 to 999 range applies to the int bound to ID 1020 at
		// offset 2128.
		DDV_MinMaxInt(pDX, *(int*)((byte*)dialog + 2128), 0, 999);
		DDX_Text(pDX, 1028, (int*)((byte*)dialog + 2132));
		DDV_MinMaxInt(pDX, *(int*)((byte*)dialog + 2132), 0, 30);
		DDX_Check(pDX, 1114, (int*)((byte*)dialog + 2136));
		DDX_Radio(pDX, 1029, (int*)((byte*)dialog + 2140));
		DDX_Radio(pDX, 1030, (int*)((byte*)dialog + 2144));
		DDX_Radio(pDX, 1035, (int*)((byte*)dialog + 2148));
		DDX_Text(pDX, 1034, (double*)((byte*)dialog + 2152));
		// The angle value bound to ID 1034 must lie between 0 and 359.9 inclusive, so 360 is
		// rejected.
		DDV_MinMaxDouble(pDX, (double*)((byte*)dialog + 2152), 0d, 359.9);
		// Three more controls are bound after the values; the option helpers below use them at
		// offsets 2160, 2288 and 2416.
		DDX_Control(pDX, 1122, (CWnd*)((byte*)dialog + 2160));
		DDX_Control(pDX, 1030, (CWnd*)((byte*)dialog + 2288));
		DDX_Control(pDX, 1031, (CWnd*)((byte*)dialog + 2416));
	}

	/// <summary>
	/// Returns the static message map for this dialog type; the dialog argument is not used.
	/// </summary>
	internal static AFX_MSGMAP* CSys_Keisan_GetMessageMap(CSys_Keisan* dialog)
	{
		AFX_MSGMAP* result = CSys_Keisan_GetThisMessageMap();
		return result;
	}

	/// <summary>
	/// Calls CSys_Keisan_ReadControls first, then passes 0 to iml for all twelve controls from
	/// offset 200 to 1736.
	/// </summary>
	internal static void CSys_Keisan_DisableAll(CSys_Keisan* dialog)
	{
		CSys_Keisan_ReadControls(dialog);
		iml((CWnd*)((byte*)dialog + 1736), 0);
		iml((CWnd*)((byte*)dialog + 1608), 0);
		iml((CWnd*)((byte*)dialog + 1480), 0);
		iml((CWnd*)((byte*)dialog + 1352), 0);
		iml((CWnd*)((byte*)dialog + 1096), 0);
		iml((CWnd*)((byte*)dialog + 968), 0);
		iml((CWnd*)((byte*)dialog + 840), 0);
		iml((CWnd*)((byte*)dialog + 712), 0);
		iml((CWnd*)((byte*)dialog + 584), 0);
		iml((CWnd*)((byte*)dialog + 456), 0);
		iml((CWnd*)((byte*)dialog + 328), 0);
		iml((CWnd*)((byte*)dialog + 200), 0);
	}

	/// <summary>
	/// The first five controls (offsets 1736 down to 1096) get 1 and the remaining seven get 0.
	/// EnableExtended gives the control at 1096 (ID 1020) 0 instead, so it and the 968 to 200 group
	/// never share the same flag.
	/// </summary>
	internal static void CSys_Keisan_EnableBasic(CSys_Keisan* dialog)
	{
		CSys_Keisan_ReadControls(dialog);
		iml((CWnd*)((byte*)dialog + 1736), 1);
		iml((CWnd*)((byte*)dialog + 1608), 1);
		iml((CWnd*)((byte*)dialog + 1480), 1);
		iml((CWnd*)((byte*)dialog + 1352), 1);
		iml((CWnd*)((byte*)dialog + 1096), 1);
		iml((CWnd*)((byte*)dialog + 968), 0);
		iml((CWnd*)((byte*)dialog + 840), 0);
		iml((CWnd*)((byte*)dialog + 712), 0);
		iml((CWnd*)((byte*)dialog + 584), 0);
		iml((CWnd*)((byte*)dialog + 456), 0);
		iml((CWnd*)((byte*)dialog + 328), 0);
		iml((CWnd*)((byte*)dialog + 200), 0);
	}

	/// <summary>
	/// Like EnableBasic, except the flags are reversed for offset 1096 and for the seven controls
	/// from 968 to 200.
	/// </summary>
	internal static void CSys_Keisan_EnableExtended(CSys_Keisan* dialog)
	{
		CSys_Keisan_ReadControls(dialog);
		iml((CWnd*)((byte*)dialog + 1736), 1);
		iml((CWnd*)((byte*)dialog + 1608), 1);
		iml((CWnd*)((byte*)dialog + 1480), 1);
		iml((CWnd*)((byte*)dialog + 1352), 1);
		iml((CWnd*)((byte*)dialog + 1096), 0);
		iml((CWnd*)((byte*)dialog + 968), 1);
		iml((CWnd*)((byte*)dialog + 840), 1);
		iml((CWnd*)((byte*)dialog + 712), 1);
		iml((CWnd*)((byte*)dialog + 584), 1);
		iml((CWnd*)((byte*)dialog + 456), 1);
		iml((CWnd*)((byte*)dialog + 328), 1);
		iml((CWnd*)((byte*)dialog + 200), 1);
	}

	/// <summary>
	/// Passes 1 to iml for the three controls bound last in DoDataExchange (IDs 1122, 1030, 1031).
	/// </summary>
	internal static void CSys_Keisan_EnableOptionControls(CSys_Keisan* dialog)
	{
		iml((CWnd*)((byte*)dialog + 2160), 1);
		iml((CWnd*)((byte*)dialog + 2288), 1);
		iml((CWnd*)((byte*)dialog + 2416), 1);
	}

	internal static void CSys_Keisan_DisableOptionControls(CSys_Keisan* dialog)
	{
		iml((CWnd*)((byte*)dialog + 2160), 0);
		iml((CWnd*)((byte*)dialog + 2288), 0);
		iml((CWnd*)((byte*)dialog + 2416), 0);
	}

	/// <summary>
	/// Does nothing beyond DisableOptionControls; the controls' stored values are left as they are.
	/// </summary>
	internal static void CSys_Keisan_OnOptionOff(CSys_Keisan* dialog)
	{
		CSys_Keisan_DisableOptionControls(dialog);
	}

	/// <summary>
	/// Win32 ShowWindow with 0 (SW_HIDE) hides the control at offset 1864, the one bound to ID
	/// 1034. Its value at offset 2152 stays in place.
	/// </summary>
	internal static void CSys_Keisan_HideAngle(CSys_Keisan* dialog)
	{
		WndShowWindow((CWnd*)((byte*)dialog + 1864), 0);
	}

	internal static void CSys_Keisan_ShowAngle(CSys_Keisan* dialog)
	{
		// ShowWindow with 5 (SW_SHOW) makes the same control visible again.
		WndShowWindow((CWnd*)((byte*)dialog + 1864), 5);
	}

	internal static void CSys_Keisan_Refresh(CSys_Keisan* dialog)
	{
		CSys_Keisan_ReadControls(dialog);
	}

	/// <summary>
	/// UpdateData(TRUE) copies every control into its member, so a failed validation anywhere in
	/// the dialog also blocks this update.
	/// </summary>
	internal static void CSys_Keisan_OnChangeEdit1022(CSys_Keisan* dialog)
	{
		// Bails out when WndUpdateData returns zero, leaving the cached double at offset 192 unchanged.
		if (WndUpdateData((CWnd*)dialog, 1) == 0)
		{
			return;
		}
		*(double*)((byte*)dialog + 192) = *(int*)((byte*)dialog + 2084);
	}

	/// <summary>
	/// Same pattern as the 1022 handler. The int bound to ID 1023 (offset 2080) is widened into the
	/// double at offset 184, so 12 becomes 12.0.
	/// </summary>
	internal static void CSys_Keisan_OnChangeEdit1023(CSys_Keisan* dialog)
	{
		if (WndUpdateData((CWnd*)dialog, 1) == 0)
		{
			return;
		}
		*(double*)((byte*)dialog + 184) = *(int*)((byte*)dialog + 2080);
	}

	internal static void CSys_Keisan_SelectAllEdit1022(CSys_Keisan* dialog)
	{
		// A start of 0 and an end of -1 select all the text in the edit bound to ID 1022. Passing
		// bNoScroll as 0 also scrolls the caret into view.
		CEdit_SetSel((CEdit*)((byte*)dialog + 1224), 0, -1, 0);
	}

	internal static void CEdit_SetSel(CEdit* edit, int nStartChar, int nEndChar, int bNoScroll)
	{
		// Sends EM_SETSEL (177) to the handle stored at offset 32, with the start in wParam and
		// the end in lParam. The int to uint cast keeps the bit pattern, so -1 passes through
		// unchanged.
		SendMessage(*(int*)((byte*)edit + 32), 177u, (uint)nStartChar, nEndChar);
		// EM_SCROLLCARET (183) is sent only when scrolling has not been suppressed.
		if (bNoScroll == 0)
		{
			SendMessage(*(int*)((byte*)edit + 32), 183u, 0u, 0);
		}
	}

	/// <summary>
	/// Sixteen controls sit 128 bytes apart from offset 176 to 2096, and values run from 2224 to
	/// 2424. DDX_CBIndex stores a combo box's selected index rather than its text.
	/// </summary>
	internal static void CSys_Zumen_DoDataExchange(CSys_Zumen* dialog, CDataExchange* pDX)
	{
		WndDoDataExchange((CWnd*)dialog, pDX);
		DDX_Control(pDX, 1022, (CWnd*)((byte*)dialog + 176));
		DDX_Control(pDX, 1021, (CWnd*)((byte*)dialog + 304));
		DDX_Control(pDX, 1070, (CWnd*)((byte*)dialog + 432));
		DDX_Control(pDX, 1071, (CWnd*)((byte*)dialog + 560));
		DDX_Control(pDX, 1068, (CWnd*)((byte*)dialog + 688));
		DDX_Control(pDX, 1016, (CWnd*)((byte*)dialog + 816));
		DDX_Control(pDX, 1052, (CWnd*)((byte*)dialog + 944));
		DDX_Control(pDX, 1015, (CWnd*)((byte*)dialog + 1072));
		DDX_Control(pDX, 1050, (CWnd*)((byte*)dialog + 1200));
		DDX_Control(pDX, 1051, (CWnd*)((byte*)dialog + 1328));
		DDX_Control(pDX, 1049, (CWnd*)((byte*)dialog + 1456));
		DDX_Control(pDX, 1048, (CWnd*)((byte*)dialog + 1584));
		DDX_Control(pDX, 1062, (CWnd*)((byte*)dialog + 1712));
		DDX_Control(pDX, 1006, (CWnd*)((byte*)dialog + 1840));
		DDX_Control(pDX, 1044, (CWnd*)((byte*)dialog + 1968));
		DDX_Control(pDX, 1043, (CWnd*)((byte*)dialog + 2096));
		DDX_Text(pDX, 1020, (double*)((byte*)dialog + 2224));
		// Must stay right after the DDX_Text for ID 1020. When saving, values outside 0 to 359.9
		// fail validation.
		DDV_MinMaxDouble(pDX, (double*)((byte*)dialog + 2224), 0d, 359.9);
		DDX_Text(pDX, 1014, (int*)((byte*)dialog + 2232));
		// The CString member is only 4 bytes wide, so the next int starts at 2240.
		DDX_Text(pDX, 1038, (ATL.CString*)((byte*)dialog + 2236));
		DDX_CBIndex(pDX, 1040, (int*)((byte*)dialog + 2240));
		DDX_CBIndex(pDX, 1039, (int*)((byte*)dialog + 2244));
		DDX_Text(pDX, 1008, (int*)((byte*)dialog + 2248));
		DDX_Text(pDX, 1010, (int*)((byte*)dialog + 2252));
		DDX_Text(pDX, 1009, (int*)((byte*)dialog + 2256));
		DDX_Text(pDX, 1041, (int*)((byte*)dialog + 2260));
		DDX_Text(pDX, 1011, (int*)((byte*)dialog + 2264));
		DDX_Text(pDX, 1012, (double*)((byte*)dialog + 2272));
		DDX_Text(pDX, 1013, (double*)((byte*)dialog + 2280));
		DDX_Radio(pDX, 1042, (int*)((byte*)dialog + 2288));
		DDX_Radio(pDX, 1044, (int*)((byte*)dialog + 2292));
		DDX_Radio(pDX, 1061, (int*)((byte*)dialog + 2296));
		DDX_CBIndex(pDX, 1062, (int*)((byte*)dialog + 2300));
		DDX_Radio(pDX, 1045, (int*)((byte*)dialog + 2304));
		DDX_Check(pDX, 1046, (int*)((byte*)dialog + 2308));
		DDX_Check(pDX, 1047, (int*)((byte*)dialog + 2312));
		DDX_Check(pDX, 1048, (int*)((byte*)dialog + 2316));
		DDX_Check(pDX, 1054, (int*)((byte*)dialog + 2320));
		DDX_Check(pDX, 1053, (int*)((byte*)dialog + 2324));
		DDX_Radio(pDX, 1050, (int*)((byte*)dialog + 2328));
		DDX_Radio(pDX, 1052, (int*)((byte*)dialog + 2332));
		DDX_Radio(pDX, 1070, (int*)((byte*)dialog + 2336));
		DDX_Check(pDX, 1055, (int*)((byte*)dialog + 2340));
		DDX_Check(pDX, 1056, (int*)((byte*)dialog + 2344));
		DDX_Radio(pDX, 1075, (int*)((byte*)dialog + 2348));
		DDX_Text(pDX, 1058, (double*)((byte*)dialog + 2352));
		DDX_Text(pDX, 1059, (double*)((byte*)dialog + 2360));
		DDX_Text(pDX, 1060, (double*)((byte*)dialog + 2368));
		DDX_Radio(pDX, 1064, (int*)((byte*)dialog + 2376));
		DDX_Check(pDX, 1065, (int*)((byte*)dialog + 2380));
		DDX_Text(pDX, 1066, (double*)((byte*)dialog + 2384));
		DDX_Check(pDX, 1057, (int*)((byte*)dialog + 2392));
		DDX_Check(pDX, 1067, (int*)((byte*)dialog + 2396));
		DDX_Check(pDX, 1068, (int*)((byte*)dialog + 2400));
		DDX_Check(pDX, 1069, (int*)((byte*)dialog + 2404));
		DDX_Text(pDX, 1072, (double*)((byte*)dialog + 2408));
		DDX_Text(pDX, 1073, (double*)((byte*)dialog + 2416));
		DDX_Text(pDX, 1074, (double*)((byte*)dialog + 2424));
	}

	internal static AFX_MSGMAP* CSys_Zumen_GetMessageMap(CSys_Zumen* dialog)
	{
		AFX_MSGMAP* result = CSys_Zumen_GetThisMessageMap();
		return result;
	}

	internal static int CSys_Zumen_OnInitDialog(CSys_Zumen* dialog)
	{
		DialogOnInitDialog((CDialog*)dialog);
		// The enabled states come from values loaded by the base init, so this update must follow
		// DialogOnInitDialog.
		CSys_Zumen_UpdateControls(dialog);
		// Returning nonzero from dialog initialisation lets Windows put the focus on the first
		// control.
		int result = 1;
		return result;
	}

	/// <summary>
	/// The two radio tests read the stored member values, so they reflect the last data exchange.
	/// The two UpdateGroup calls read the buttons' live check state instead.
	/// </summary>
	internal static void CSys_Zumen_UpdateControls(CSys_Zumen* dialog)
	{
		CSys_Zumen_UpdateEdit1058(dialog);
		CSys_Zumen_UpdateEdit1059(dialog);
		CSys_Zumen_UpdateEdit1060(dialog);
		// Index 0 in the radio group starting at 1042 selects the first button, and that case
		// passes 0 to iml for the three controls of group 1043.
		if (*(int*)((byte*)dialog + 2288) == 0)
		{
			CSys_Zumen_DisableGroup1043(dialog);
		}
		else
		{
			CSys_Zumen_EnableGroup1043(dialog);
		}
		// Likewise, index 0 in the radio group starting at 1061 disables only the combo box at
		// offset 1712 (ID 1062).
		if (*(int*)((byte*)dialog + 2296) == 0)
		{
			CSys_Zumen_DisableCombo1062(dialog);
		}
		else
		{
			CSys_Zumen_EnableCombo1062(dialog);
		}
		CSys_Zumen_UpdateGroup1048(dialog);
		CSys_Zumen_UpdateGroup1068(dialog);
		CSys_Zumen_UpdateEdit1066(dialog);
		CSys_Zumen_UpdateEdit1072(dialog);
		CSys_Zumen_UpdateEdit1073(dialog);
		CSys_Zumen_UpdateEdit1074(dialog);
		CSys_Zumen_UpdateEdit1012(dialog);
		CSys_Zumen_UpdateEdit1013(dialog);
		CSys_Zumen_UpdateEdit1014(dialog);
	}

	/// <summary>
	/// Passes 0 to iml for the controls bound to IDs 1043, 1044 and 1006.
	/// </summary>
	internal static void CSys_Zumen_DisableGroup1043(CSys_Zumen* dialog)
	{
		iml((CWnd*)((byte*)dialog + 2096), 0);
		iml((CWnd*)((byte*)dialog + 1968), 0);
		iml((CWnd*)((byte*)dialog + 1840), 0);
	}

	internal static void CSys_Zumen_EnableGroup1043(CSys_Zumen* dialog)
	{
		iml((CWnd*)((byte*)dialog + 2096), 1);
		iml((CWnd*)((byte*)dialog + 1968), 1);
		iml((CWnd*)((byte*)dialog + 1840), 1);
	}

	internal static void CSys_Zumen_DisableCombo1062(CSys_Zumen* dialog)
	{
		iml((CWnd*)((byte*)dialog + 1712), 0);
	}

	internal static void CSys_Zumen_EnableCombo1062(CSys_Zumen* dialog)
	{
		iml((CWnd*)((byte*)dialog + 1712), 1);
	}

	/// <summary>
	/// Only a result of exactly 1 (BST_CHECKED) from the checkbox bound to ID 1048 gives its six
	/// dependent controls 1. An unchecked (0) or indeterminate (2) box gives them 0.
	/// </summary>
	internal static void CSys_Zumen_UpdateGroup1048(CSys_Zumen* dialog)
	{
		if (CButton_GetCheck((CButton*)((byte*)dialog + 1584)) == 1)
		{
			iml((CWnd*)((byte*)dialog + 1456), 1);
			iml((CWnd*)((byte*)dialog + 1200), 1);
			iml((CWnd*)((byte*)dialog + 1072), 1);
			iml((CWnd*)((byte*)dialog + 1328), 1);
			iml((CWnd*)((byte*)dialog + 944), 1);
			iml((CWnd*)((byte*)dialog + 816), 1);
		}
		else
		{
			iml((CWnd*)((byte*)dialog + 1456), 0);
			iml((CWnd*)((byte*)dialog + 1200), 0);
			iml((CWnd*)((byte*)dialog + 1072), 0);
			iml((CWnd*)((byte*)dialog + 1328), 0);
			iml((CWnd*)((byte*)dialog + 944), 0);
			iml((CWnd*)((byte*)dialog + 816), 0);
		}
	}

	internal static void CSys_Zumen_UpdateGroup1068(CSys_Zumen* dialog)
	{
		// Same rule for the button bound to ID 1068 and the four controls at offsets 560 down to
		// 176.
		if (CButton_GetCheck((CButton*)((byte*)dialog + 688)) == 1)
		{
			iml((CWnd*)((byte*)dialog + 560), 1);
			iml((CWnd*)((byte*)dialog + 432), 1);
			iml((CWnd*)((byte*)dialog + 304), 1);
			iml((CWnd*)((byte*)dialog + 176), 1);
		}
		else
		{
			iml((CWnd*)((byte*)dialog + 560), 0);
			iml((CWnd*)((byte*)dialog + 432), 0);
			iml((CWnd*)((byte*)dialog + 304), 0);
			iml((CWnd*)((byte*)dialog + 176), 0);
		}
	}

	internal static int CButton_GetCheck(CButton* button)
	{
		// Sends BM_GETCHECK (240) with both parameters zero and returns the button state
		// unchanged.
		int result = SendMessage(*(int*)((byte*)button + 32), 240u, 0u, 0);
		return result;
	}

	internal static void CTen_idou_DoDataExchange(CTen_idou* dialog, CDataExchange* pDX)
	{
		WndDoDataExchange((CWnd*)dialog, pDX);
		// Binds dialog item ID 2 as a control at offset 176. The edit with ID 1005 is bound both
		// as a control and as the double at offset 432.
		DDX_Control(pDX, 2, (CWnd*)((byte*)dialog + 176));
		DDX_Control(pDX, 1005, (CWnd*)((byte*)dialog + 304));
		DDX_Text(pDX, 1005, (double*)((byte*)dialog + 432));
	}

	internal static AFX_MSGMAP* CTen_idou_GetMessageMap(CTen_idou* dialog)
	{
		AFX_MSGMAP* result = CTen_idou_GetThisMessageMap();
		return result;
	}

	internal static int CWnd_PostMessage(CWnd* window, uint message, uint wParam, int lParam)
	{
		// PostMessageA queues the message and returns at once without waiting for it to be
		// handled. Its nonzero-on-success result is passed back.
		int result = PostMessageA(*(int*)((byte*)window + 32), message, wParam, lParam);
		return result;
	}

	internal static HWND__* CWnd_GetSafeHwnd(CWnd* window)
	{
		int handle;
		// A null window yields a null handle instead of reading offset 32 through a null pointer.
		if (window == null)
		{
			handle = 0;
		}
		else
		{
			handle = *(int*)((byte*)window + 32);
		}
		HWND__* result = (HWND__*)handle;
		return result;
	}

	internal static int CEdit_SetReadOnly(CEdit* edit, int bReadOnly)
	{
		// Sends EM_SETREADONLY (207); any nonzero bReadOnly sets the read-only style and 0 clears
		// it.
		int result = SendMessage(*(int*)((byte*)edit + 32), 207u, (uint)bReadOnly, 0);
		return result;
	}

	/// <summary>
	/// Each edit, IDs 1006 and 1005, is bound twice: once as a control and once as a double, at
	/// offsets 432 and 440.
	/// </summary>
	internal static void CTen_Tuika_DoDataExchange(CTen_Tuika* dialog, CDataExchange* pDX)
	{
		WndDoDataExchange((CWnd*)dialog, pDX);
		DDX_Control(pDX, 1006, (CWnd*)((byte*)dialog + 176));
		DDX_Control(pDX, 1005, (CWnd*)((byte*)dialog + 304));
		DDX_Text(pDX, 1005, (double*)((byte*)dialog + 432));
		DDX_Text(pDX, 1006, (double*)((byte*)dialog + 440));
	}

	internal static AFX_MSGMAP* CTen_Tuika_GetMessageMap(CTen_Tuika* dialog)
	{
		AFX_MSGMAP* result = CTen_Tuika_GetThisMessageMap();
		return result;
	}

	internal static CRuntimeClass* GetRuntimeClassInfo()
	{
		// Returns whatever DialogGetThisClass returns and takes no dialog pointer.
		CRuntimeClass* result = DialogGetThisClass();
		return result;
	}

	internal static void CToolDlg_DoDataExchange(CToolDlg* dialog, CDataExchange* pDX)
	{
		WndDoDataExchange((CWnd*)dialog, pDX);
		// Eight checkbox states are stored as ints 4 bytes apart, from offset 168 to 196.
		DDX_Check(pDX, 1123, (int*)((byte*)dialog + 168));
		DDX_Check(pDX, 1127, (int*)((byte*)dialog + 172));
		DDX_Check(pDX, 1128, (int*)((byte*)dialog + 176));
		DDX_Check(pDX, 1129, (int*)((byte*)dialog + 180));
		DDX_Check(pDX, 1130, (int*)((byte*)dialog + 184));
		DDX_Check(pDX, 1133, (int*)((byte*)dialog + 188));
		DDX_Check(pDX, 1134, (int*)((byte*)dialog + 192));
		DDX_Check(pDX, 1135, (int*)((byte*)dialog + 196));
	}

	internal static AFX_MSGMAP* CToolDlg_GetMessageMap(CToolDlg* dialog)
	{
		AFX_MSGMAP* result = CToolDlg_GetThisMessageMap();
		return result;
	}

	internal static void CUserSetDlg_DoDataExchange(CUserSetDlg* dialog, CDataExchange* pDX)
	{
		WndDoDataExchange((CWnd*)dialog, pDX);
		DDX_Control(pDX, 1135, (CWnd*)((byte*)dialog + 168));
		DDX_Control(pDX, 1131, (CWnd*)((byte*)dialog + 296));
		DDX_Control(pDX, 1133, (CWnd*)((byte*)dialog + 424));
		DDX_Control(pDX, 1134, (CWnd*)((byte*)dialog + 552));
		DDX_Control(pDX, 1130, (CWnd*)((byte*)dialog + 680));
		DDX_Control(pDX, 1132, (CWnd*)((byte*)dialog + 808));
		DDX_Control(pDX, 1129, (CWnd*)((byte*)dialog + 936));
		DDX_Radio(pDX, 1003, (int*)((byte*)dialog + 1064));
		DDX_Text(pDX, 1002, (ATL.CString*)((byte*)dialog + 1068));
		// Must follow the DDX_Text for ID 1002. When saving, more than 12 characters fails
		// validation.
		DDV_MaxChars(pDX, (ATL.CString*)((byte*)dialog + 1068), 12);
		// IDs 1133, 1131 and 1135 also appear as controls above, so those edits have both a
		// control member and a string member.
		DDX_Text(pDX, 1133, (ATL.CString*)((byte*)dialog + 1072));
		DDX_Text(pDX, 1131, (ATL.CString*)((byte*)dialog + 1076));
		DDX_Text(pDX, 1135, (ATL.CString*)((byte*)dialog + 1080));
		DDX_Text(pDX, 1137, (ATL.CString*)((byte*)dialog + 1084));
		DDX_Control(pDX, 1136, (CWnd*)((byte*)dialog + 1088));
		DDX_Control(pDX, 1138, (CWnd*)((byte*)dialog + 1216));
	}

	internal static AFX_MSGMAP* CUserSetDlg_GetMessageMap(CUserSetDlg* dialog)
	{
		AFX_MSGMAP* result = CUserSetDlg_GetThisMessageMap();
		return result;
	}

	/// <summary>
	/// Covers seven of the nine bound controls plus offset 1088 (ID 1136). The control at 1216 (ID
	/// 1138) is not included.
	/// </summary>
	internal static void CUserSetDlg_DisableInputs(CUserSetDlg* dialog)
	{
		iml((CWnd*)((byte*)dialog + 936), 0);
		iml((CWnd*)((byte*)dialog + 680), 0);
		iml((CWnd*)((byte*)dialog + 296), 0);
		iml((CWnd*)((byte*)dialog + 808), 0);
		iml((CWnd*)((byte*)dialog + 424), 0);
		iml((CWnd*)((byte*)dialog + 552), 0);
		iml((CWnd*)((byte*)dialog + 168), 0);
		iml((CWnd*)((byte*)dialog + 1088), 0);
	}

	internal static void CUserSetDlg_OnOptionOff(CUserSetDlg* dialog)
	{
		CUserSetDlg_DisableInputs(dialog);
	}

	/// <summary>
	/// Uses the same eight offsets as DisableInputs, passing 1 to iml for each.
	/// </summary>
	internal static void CUserSetDlg_EnableInputs(CUserSetDlg* dialog)
	{
		iml((CWnd*)((byte*)dialog + 936), 1);
		iml((CWnd*)((byte*)dialog + 680), 1);
		iml((CWnd*)((byte*)dialog + 296), 1);
		iml((CWnd*)((byte*)dialog + 808), 1);
		iml((CWnd*)((byte*)dialog + 424), 1);
		iml((CWnd*)((byte*)dialog + 552), 1);
		iml((CWnd*)((byte*)dialog + 168), 1);
		iml((CWnd*)((byte*)dialog + 1088), 1);
	}

	/// <summary>
	/// Both option-off handlers lead to the same DisableInputs call.
	/// </summary>
	internal static void CUserSetDlg_OnOptionOff2(CUserSetDlg* dialog)
	{
		CUserSetDlg_DisableInputs(dialog);
	}

	internal static void CUserSetDlg_OnDefault(CUserSetDlg* dialog)
	{
		// Passes the dialog to hne as a CWnd and does nothing else.
		hne((CWnd*)dialog);
	}

	/// <summary>
	/// The bool return value is marshalled as a single byte.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool StringNotEqualsString(ATL.CString* str1, ATL.CString* str2)
	{
		int num;
		// The result is true when StringCompare returns nonzero, that is, when the strings differ.
		if (StringCompare(str1, StringGetString((ATL.CSimpleString*)str2)) != 0)
		{
			num = 1;
		}
		else
		{
			num = 0;
		}
		bool result = num != 0;
		return result;
	}

	/// <summary>
	/// Maps sw from 0 to 8 onto fixed integers, for example 2 gives 255 and 7 gives 16777215. Any
	/// other sw, negative or above 8, falls through and returns 0, the same as sw 0.
	/// </summary>
	internal static int ddsp_chclr(int sw)
	{
		int result = 0;
		switch (sw)
		{
		case 0:
			result = 0;
			break;
		case 1:
			result = 16711680;
			break;
		case 2:
			result = 255;
			break;
		case 3:
			result = 16711935;
			break;
		case 4:
			result = 65280;
			break;
		case 5:
			result = 16776960;
			break;
		case 6:
			result = 65535;
			break;
		case 7:
			result = 16777215;
			break;
		case 8:
			result = 12632256;
			break;
		}
		int result2 = result;
		return result2;
	}

	/// <summary>
	/// Fills a square centred on (gx, gy) with clr.
	/// </summary>
	internal static void d_fillrect(int gx, int gy, int size, uint clr, [MarshalAs(UnmanagedType.U1)] bool sw, CDC* pDC)
	{
		if (sw)
		{
			// When sw is true the square is half size. Integer division truncates, so size 5
			// becomes 2.
			size /= 2;
		}
		// The half-width is truncated too, so odd sizes sit one pixel toward the lower-right. For
		// size 10 the rectangle starts at gx-5 and is 10 wide; for size 5 it starts at gx-2 and
		// reaches gx+3.
		int num = size / 2;
		DCFillSolidRect(pDC, gx - num, gy - num, size, size, clr);
	}

	internal static void CWait_Close(CWait* dialog)
	{
		// Destroys the dialog's window through WndDestroyWindow.
		WndDestroyWindow((CDialog*)dialog);
	}

	/// <summary>
	/// Only the base exchange runs, because this dialog has no bound controls or values.
	/// </summary>
	internal static void CWait_DoDataExchange(CWait* dialog, CDataExchange* pDX)
	{
		WndDoDataExchange((CWnd*)dialog, pDX);
	}

	internal static AFX_MSGMAP* CWait_GetMessageMap(CWait* dialog)
	{
		AFX_MSGMAP* result = CWait_GetThisMessageMap();
		return result;
	}

	internal static void Czahyou_jiku_DoDataExchange(Czahyou_jiku* dialog, CDataExchange* pDX)
	{
		WndDoDataExchange((CWnd*)dialog, pDX);
		// The zero-based index of the checked button in the group starting at 1003 goes into the
		// int at offset 172.
		DDX_Radio(pDX, 1003, (int*)((byte*)dialog + 172));
	}

	internal static AFX_MSGMAP* Czahyou_jiku_GetMessageMap(Czahyou_jiku* dialog)
	{
		AFX_MSGMAP* result = Czahyou_jiku_GetThisMessageMap();
		return result;
	}
}
