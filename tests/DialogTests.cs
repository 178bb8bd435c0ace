/*
 * Drives the settings dialogs through their data exchange, reading and writing their members by
 * raw byte offset. Each dialog is allocated raw and created with its DoDataExchange routine, and
 * most are then initialised. Controls are found by id through the window handle stored at offset
 * 32. Save pushes control text into the members and returns 0 when a check or parse fails.
 * Handlers such as the change and option routines are called directly, and their effects are read
 * back as members, texts or enabled flags. On turns a row of member control objects into a 0/1
 * string in array order.
 */
using Xunit;
using static Module1;

public unsafe class DialogTests : Start
{
    /// <summary>
    /// Allocates sizeof(T) raw bytes and creates the window with the given exchange routine, passed
    /// as an untyped pointer. Members written into this memory before the init call are what init
    /// shows in the controls, as the Zumen and Sen tests rely on.
    /// </summary>
    static T* New<T>(delegate*<T*, CDataExchange*, void> dx) where T : unmanaged
    {
        T* d = (T*)CRuntime.OperatorNew((uint)sizeof(T));
        Mfc.WndCreate((CWnd*)d, null, 0, (void*)dx);
        return d;
    }
    /// <summary>
    /// Reads the dialog's window handle at offset 32 and looks up the child with the given control
    /// id.
    /// </summary>
    static Win32.Window C(void* d, int id) => Win32.Wnd(Win32.GetDlgItem(*(int*)((byte*)d + 32), id));
    static byte* F(void* d, int offset) => (byte*)d + offset;
    static int Save(void* d) => Mfc.WndUpdateData((CWnd*)d, 1);
    static string Str(void* d, int offset) => new string(Mfc.StringGetString((ATL.CSimpleString*)F(d, offset)));
    /// <summary>
    /// Each offset names a member control object whose own handle sits 32 bytes into it. The result
    /// has one character per offset, 1 for enabled, so position i of an expected string matches
    /// index i of the array.
    /// </summary>
    static string On(void* d, params int[] wrappers)
    {
        string s = "";
        foreach (int w in wrappers) s += Win32.Wnd(*(int*)F(d, w + 32)).Enabled ? "1" : "0";
        return s;
    }
    /// <summary>
    /// Offsets of the Keisan member controls, in the order of the expected strings. For example,
    /// position 7 is 1096, which EnableExtended leaves off, and positions 14 to 16 are 2160, 2288
    /// and 2416, which OnOptionOff turns off.
    /// </summary>
    static readonly int[] KeisanGroup = { 200, 328, 456, 584, 712, 840, 968, 1096, 1224, 1352, 1480, 1608, 1736, 1864, 2160, 2288, 2416 };
    /// <summary>
    /// Zumen member control offsets in On order. Positions 4 to 10 (816 to 1712) are on in the
    /// first radio state and positions 0 to 3 and 10 in the second, so 1712 is on in both.
    /// </summary>
    static readonly int[] ZumenGroup = { 176, 304, 432, 560, 816, 944, 1072, 1200, 1328, 1456, 1712, 1840, 1968, 2096 };

    [Fact]
    public void SettingsDialogsExchangeAndSwitchTheirControls()
    {
        var k = New<CSys_Keisan>(&CSys_Keisan_DoDataExchange);
        Assert.Equal(1, Mfc.DialogOnInitDialog((CDialog*)k));
        C(k, 1016).Text = "12";
        C(k, 1022).Text = "7";
        // The 1022 change handler also reads 1016: its 12 lands at int 2040 beside the 7 at the
        // double 192.
        CSys_Keisan_OnChangeEdit1022(k);
        Assert.Equal(12, *(int*)F(k, 2040));
        Assert.Equal(7d, *(double*)F(k, 192));
        C(k, 1016).Text = "45";
        C(k, 1022).Text = "9";
        // The second call: 45 is beyond 1016's limit, so the save fails after storing 45, and the
        // double at 192 keeps 7 although 1022 now reads 9.
        CSys_Keisan_OnChangeEdit1022(k);
        Assert.Equal(45, *(int*)F(k, 2040));
        Assert.Equal(7, *(int*)F(k, 2084)); // 1022 comes after the failing check of 1016
        Assert.Equal(7d, *(double*)F(k, 192));
        C(k, 1016).Text = "12";
        // Back inside range, EnableBasic leaves the first seven group controls off and the other
        // ten on.
        CSys_Keisan_EnableBasic(k);
        Assert.Equal("00000001111111111", On(k, KeisanGroup));

        var z = New<CSys_Zumen>(&CSys_Zumen_DoDataExchange);
        *(int*)F(z, 2288) = 1;
        *(int*)F(z, 2296) = 1;
        *(int*)F(z, 2316) = 1;
        *(int*)F(z, 2400) = 1;
        // The four members set just before init are pushed into the controls. Check box 1048 shows
        // 1 and every Zumen group control comes up enabled, unlike the all-off state of an unset
        // dialog in the radio test.
        Assert.Equal(1, CSys_Zumen_OnInitDialog(z));
        Assert.Equal(1, C(z, 1048).Check);
        Assert.Equal("11111111111111", On(z, ZumenGroup));

        var u = New<CUserSetDlg>(&CUserSetDlg_DoDataExchange);
        Mfc.DialogOnInitDialog((CDialog*)u);
        C(u, 1002).Text = "ABCDEFGHIJKLM";
        // Thirteen characters are more than the name allows, so the save fails.
        Assert.Equal(0, Save(u));
    }

    [Fact]
    public void KeisanRangeChecksFailOnlyTheSave()
    {
        var k = New<CSys_Keisan>(&CSys_Keisan_DoDataExchange);
        Mfc.DialogOnInitDialog((CDialog*)k);
        // Each row is control id, text and expected save result. 1016 accepts 30 but not 31 or -1,
        // 1020 accepts 999 but not 1000, and 1034 accepts 359.9 but not 360 or -0.1. 1017 rejects
        // 1.5 and 1032 a non-number.
        foreach (var (id, text, ok) in new[] { (1016, "30", 1), (1016, "31", 0), (1016, "-1", 0), (1028, "31", 0), (1020, "999", 1), (1020, "1000", 0), (1034, "359.9", 1), (1034, "360", 0), (1034, "-0.1", 0), (1017, "1.5", 0), (1032, "x", 0) })
        {
            C(k, id).Text = text;
            Assert.Equal(ok, Save(k));
            // Resetting to 0 after each row keeps one row's failure from failing the next row's
            // save.
            C(k, id).Text = "0";
        }
        Assert.Equal(1, Save(k)); // clears the failed values that DDX had already stored
        *(int*)F(k, 2040) = 45;
        // Direction 0 copies members to controls, so the 45 written at 2040 shows in 1016 and the
        // call returns 1.
        Assert.Equal(1, Mfc.WndUpdateData((CWnd*)k, 0));
        Assert.Equal("45", C(k, 1016).Text);
        C(k, 1023).Text = "5";
        CSys_Keisan_OnChangeEdit1023(k); // the failing 45 keeps 184 unchanged
        Assert.Equal(0d, *(double*)F(k, 184));
        C(k, 1016).Text = "3";
        CSys_Keisan_OnChangeEdit1023(k);
        // Once 1016 holds a valid 3, the handler's save succeeds and 5 reaches the double at 184.
        Assert.Equal(5d, *(double*)F(k, 184));
    }

    [Fact]
    public void AFailedParseKeepsTheFieldsAndTextKeepsItsBytes()
    {
        var k = New<CSys_Keisan>(&CSys_Keisan_DoDataExchange);
        *(int*)F(k, 2040) = 17;
        *(double*)F(k, 1992) = 33.5;
        // The values preset at 2040 and 1992 go into the controls here and must come back
        // unchanged after the two failing saves below.
        Mfc.DialogOnInitDialog((CDialog*)k);
        C(k, 1016).Text = "abc";
        // A non-number in 1016 fails the save.
        Assert.Equal(0, Save(k));
        C(k, 1016).Text = "17";
        C(k, 1032).Text = "deg";
        // 1016 is valid again, but the text in 1032 is not a number.
        Assert.Equal(0, Save(k));
        Assert.Equal((17, 33.5), (*(int*)F(k, 2040), *(double*)F(k, 1992)));

        var u = New<CUserSetDlg>(&CUserSetDlg_DoDataExchange);
        byte[] name = { 0x91, 0xAA, 0x97, 0xCA, 0x94, 0xC7, 0 };
        // The name is assigned as raw bytes ending in 0, so the check below can compare bytes
        // rather than decoded text.
        fixed (byte* n = name) Mfc.StringAssign((ATL.CString*)F(u, 1068), (sbyte*)n);
        Mfc.DialogOnInitDialog((CDialog*)u);
        // Clearing the member after init means only the control can give the name back on save.
        Mfc.StringAssign((ATL.CString*)F(u, 1068), null);
        Assert.Equal(1, Save(u));
        sbyte* back = Mfc.StringGetString((ATL.CSimpleString*)F(u, 1068));
        // name[..6] drops the terminating 0 and strlen stops at it, so the comparison covers
        // exactly the stored characters.
        Assert.Equal(name[..6], new System.Span<byte>(back, (int)CRuntime.strlen(back)).ToArray());
    }

    [Fact]
    public void KeisanGroupsSwitchTheirControls()
    {
        var k = New<CSys_Keisan>(&CSys_Keisan_DoDataExchange);
        Mfc.DialogOnInitDialog((CDialog*)k);
        CSys_Keisan_DisableAll(k); // 1224 (1022) and the angle 1864 are not in the group
        Assert.Equal("00000000100001111", On(k, KeisanGroup));
        CSys_Keisan_EnableExtended(k);
        Assert.Equal("11111110111111111", On(k, KeisanGroup));
        // OnOptionOff turns off the last three, 2160, 2288 and 2416, and EnableOptionControls
        // brings them back.
        CSys_Keisan_OnOptionOff(k);
        Assert.Equal("11111110111111000", On(k, KeisanGroup));
        CSys_Keisan_EnableOptionControls(k);
        Assert.Equal("11111110111111111", On(k, KeisanGroup));
        CSys_Keisan_HideAngle(k);
        Assert.False(C(k, 1034).Visible);
        CSys_Keisan_ShowAngle(k);
        // Showing the angle control 1034 again also leaves it enabled.
        Assert.True(C(k, 1034).Visible && C(k, 1034).Enabled);
        C(k, 1022).Text = "1234";
        CSys_Keisan_SelectAllEdit1022(k);
        // Select-all on 1022 spans all four characters of 1234.
        Assert.Equal((0, 4), (C(k, 1022).SelStart, C(k, 1022).SelEnd));
    }

    [Fact]
    public void ZumenGroupsFollowTheirRadiosAndOnlyACheckOfOne()
    {
        var z = New<CSys_Zumen>(&CSys_Zumen_DoDataExchange);
        Assert.Equal(1, CSys_Zumen_OnInitDialog(z));
        // With no members preset, init leaves every Zumen group control and 1058 disabled.
        Assert.Equal("00000000000000", On(z, ZumenGroup));
        Assert.False(C(z, 1058).Enabled);
        *(int*)F(z, 2296) = 1;
        *(int*)F(z, 2340) = 1;
        C(z, 1048).Check = 1;
        C(z, 1068).Check = 2;
        // UpdateControls works from the members 2296 and 2340 and the check states of 1048 and
        // 1068. With 1048 at 1 and 1068 at 2, positions 4 to 10 and 1058 come on.
        CSys_Zumen_UpdateControls(z);
        Assert.Equal("00001111111000", On(z, ZumenGroup));
        Assert.True(C(z, 1058).Enabled);
        *(int*)F(z, 2340) = 2;
        C(z, 1048).Check = 2;
        C(z, 1068).Check = 1;
        // With 2340 at 2, 1048 at 2 and 1068 at 1, the group flips to positions 0 to 3 plus 10,
        // and 1058 goes off.
        CSys_Zumen_UpdateControls(z);
        Assert.Equal("11110000001000", On(z, ZumenGroup));
        Assert.False(C(z, 1058).Enabled);
        C(z, 1020).Text = "360";
        // The angle in 1020 fails at 360, while 359.9 passes and is stored at the double 2224.
        Assert.Equal(0, Save(z));
        C(z, 1020).Text = "359.9";
        Assert.Equal(1, Save(z));
        Assert.Equal(359.9, *(double*)F(z, 2224));
    }

    [Fact]
    public void UserSetNameIsCappedAtTwelveAndInputsSwitchTogether()
    {
        var u = New<CUserSetDlg>(&CUserSetDlg_DoDataExchange);
        Mfc.DialogOnInitDialog((CDialog*)u);
        C(u, 1133).Text = "x";
        C(u, 1002).Text = "ABCDEFGHIJKLM";
        // The save fails on the 13-character name.
        Assert.Equal(0, Save(u));
        Assert.Equal("", Str(u, 1072)); // fields after the name are not read
        C(u, 1002).Text = "ABCDEFGHIJKL";
        Assert.Equal(1, Save(u));
        Assert.Equal("ABCDEFGHIJKL", Str(u, 1068));
        // With the 12-character name the save succeeds and both fields are written.
        Assert.Equal("x", Str(u, 1072));
        int[] inputs = { 168, 296, 424, 552, 680, 808, 936, 1088, 1216 };
        // OnOptionOff leaves only the last input, 1216, enabled, and OnOptionOff2 gives the same
        // result.
        CUserSetDlg_OnOptionOff(u);
        Assert.Equal("000000001", On(u, inputs));
        CUserSetDlg_EnableInputs(u);
        Assert.Equal("111111111", On(u, inputs));
        CUserSetDlg_OnOptionOff2(u);
        Assert.Equal("000000001", On(u, inputs));
        CUserSetDlg_OnDefault(u);
        // OnDefault makes exactly one default call on the dialog window.
        Assert.Equal(1, Win32.Wnd(*(int*)F(u, 32)).DefaultCalls);
    }

    [Fact]
    public void SmallDialogsExchangeTheirFields()
    {
        var s = New<CSen_Edit>(&CSen_Edit_DoDataExchange);
        *(double*)F(s, 176) = 0.25;
        Assert.Equal(1, CSen_Edit_OnInitDialog(s));
        // Init shows the preset 0.25 in 1005 with all four characters selected.
        Assert.Equal(("0.25", 0, 4), (C(s, 1005).Text, C(s, 1005).SelStart, C(s, 1005).SelEnd));
        C(s, 1005).Text = "1.5";
        // 1.5 is rejected by the save.
        Assert.Equal(0, Save(s));

        var st = New<CSen_settei>(&CSen_settei_DoDataExchange);
        *(int*)F(st, 1552) = 3;
        *(int*)F(st, 1552 + 36) = 8;
        *(double*)F(st, 1472 + 8) = 0.5;
        Mfc.DialogOnInitDialog((CDialog*)st);
        // Init selects the preset ints in combos 1076 and 1084 and shows the double at 1480 in
        // 1075.
        Assert.Equal((3, 8, "0.5"), (C(st, 1076).Selection, C(st, 1084).Selection, C(st, 1075).Text));
        // The member control at offset 192 is attached to control 1084.
        Assert.Equal(1084, Win32.Wnd(*(int*)F(st, 192 + 32)).Id);
        C(st, 1074).Text = "1.01";
        // 1.01 in 1074 fails the save.
        Assert.Equal(0, Save(st));
        int list = (int)Win32.ImageList_Create(16, 16);
        *(int*)F(st, 176) = list;
        // Destruct destroys the image list at 176 and zeroes the member, so a second
        // ImageList_Destroy returns 0.
        CSen_settei_Destruct(st);
        Assert.Equal(0, *(int*)F(st, 176));
        Assert.Equal(0, Win32.ImageList_Destroy((_IMAGELIST*)list));

        var c = New<CSys_Color>(&CSys_Color_DoDataExchange);
        short* limits = (short*)F(c, 172);
        (limits[0], limits[1], limits[2], limits[3]) = (3, 1, 4, 2);
        // The four shorts at 172 become the selections of 1093, 1092, 1089 and 1095, in that
        // order.
        Assert.Equal(1, CSys_Color_OnInitDialog(c));
        Assert.Equal((3, 1, 4, 2), (C(c, 1093).Selection, C(c, 1092).Selection, C(c, 1089).Selection, C(c, 1095).Selection));
        Assert.True(*(int*)F(c, 700) != 0 && *(int*)F(c, 700 + 8 * 14) != 0); // bitmaps 173 and 190

        var m = New<CMojiDlg>(&CMojiDlg_DoDataExchange);
        *(int*)F(m, 168) = (int)View;
        sbyte* text = Mfc.NewAnsi("Kaigan");
        // Field 168 gets the view, and the document's CString at 372 gets the text that edit 1119
        // must show after htg.
        Mfc.StringAssign((ATL.CString*)F(Doc, 372), text);
        htg(m);
        Assert.Equal("Kaigan", C(m, 1119).Text);

        var w = New<CWait>(&CWait_DoDataExchange);
        int hwnd = *(int*)F(w, 32);
        // Close destroys the window, so its handle no longer resolves and a later DestroyWindow
        // returns 0.
        CWait_Close(w);
        Assert.Null(Win32.Wnd(hwnd));
        Assert.Equal(0, Mfc.WndDestroyWindow((CDialog*)w));
        var sj = New<CSuishin>(&CSuishin_DoDataExchange);
        int edit = Win32.GetDlgItem(*(int*)F(sj, 32), 1032);
        // Destroying the dialog also destroys its child edit 1032.
        DestroySuishinDialog(sj);
        Assert.Null(Win32.Wnd(edit));
    }
}
