/*
 * Drives the view's handlers by writing raw fields of the view and document at byte offsets,
 * calling a handler, and reading the fields back. The same checks also read the window's redraw
 * and default-handler counters and the current cursor id. V+352 is the current mode, and V+440 and
 * V+444 are the two selection slots the picking code fills. Fill gives the document three survey
 * points and two horizontal lines, which the picking tests measure against.
 */
using Xunit;
using static Module1;

public unsafe class ViewTests : Start
{
    byte* V => (byte*)View;
    byte* D => (byte*)Doc;
    /// <summary>
    /// Looks up the simulated window by the handle stored at byte 32 of the view.
    /// </summary>
    Win32.Window W => Win32.Wnd(*(int*)(V + 32));

    /// <summary>Survey points (0,0) (10,5) (20,0); lines (0,0)-(10,0) and (0,10)-(10,10).</summary>
    void Fill()
    {
        // Each point record is 88 bytes, with x at 16 and y at 24. The count goes at D+980 and the
        // array pointer at D+992.
        int pts = (int)CRuntime.OperatorNew(3 * 88);
        double[] p = { 0, 0, 10, 5, 20, 0 };
        for (int i = 0; i < 3; i++)
        {
            *(double*)(pts + i * 88 + 16) = p[2 * i];
            *(double*)(pts + i * 88 + 24) = p[2 * i + 1];
        }
        *(int*)(D + 976 + 4) = 3;
        *(int*)(D + 976 + 16) = pts;
        int lines = (int)CRuntime.OperatorNew(2 * 144);
        for (int i = 0; i < 2; i++)
        {
            *(double*)(lines + i * 144 + 16) = 0;
            *(double*)(lines + i * 144 + 24) = 10 * i;
            *(double*)(lines + i * 144 + 40) = 10;
            *(double*)(lines + i * 144 + 48) = 10 * i;
        }
        *(int*)(D + 1048 + 4) = 2;
        *(int*)(D + 1048 + 16) = lines;
    }

    [Fact]
    public void PicksPointsAndLinesAndSwitchesModes()
    {
        Fill();
        // (10.3, 5.4) is nearest point 1, so slot V+440 gets 1 and the mode becomes 3.
        PickSurveyPoint(View, 10.3, 5.4);
        Assert.Equal(3, *(int*)(V + 352));
        Assert.Equal(1, *(int*)(V + 440));
        Assert.Equal(-9.99999999999e+08, *(double*)(V + 488));
        Assert.Equal(-9.99999999999e+08, *(double*)(V + 496));

        *(int*)(V + 440) = -1;
        // 20 units from either line, this pick does not hit, so nothing is redrawn.
        PickLine(View, 5, 30, 0);
        Assert.Equal(0, W.Invalidated);
        // The sw 0 pick of the upper line fills V+440 with 1, and the sw 1 pick of the lower line
        // fills V+444 with 0. Each hit redraws once.
        PickLine(View, 4, 9.5, 0);
        PickLine(View, 4, 0.2, 1);
        Assert.Equal(1, *(int*)(V + 440));
        Assert.Equal(0, *(int*)(V + 444));
        Assert.Equal(-1, *(int*)(V + 360));
        Assert.Equal(2, W.Invalidated);

        *(int*)(D + 2028) = 5;
        // Mode 50 clears both slots and sets D+2028 back to 0.
        ViewEnterMode50(View);
        Assert.Equal(-1, *(int*)(V + 440));
        Assert.Equal(-1, *(int*)(V + 444));
        Assert.Equal(0, *(int*)(D + 2028));
        ViewEnterMode10(View);
        ViewEnterMode20(View);
        Assert.Equal(20, *(int*)(V + 352));
        // After modes 10 and 20, V+356 still holds the earlier 50.
        Assert.Equal(50, *(int*)(V + 356));
        Assert.Equal(1, ViewOnSetCursor(View, null, 1, 512));
        Assert.Equal(135, Win32.CursorId);
    }

    [Fact]
    public void PickingRules()
    {
        // no survey points: mode and selection stay
        *(int*)(V + 352) = 7;
        PickSurveyPoint(View, 1, 1);
        Assert.Equal(7, *(int*)(V + 352));
        Assert.Equal(-1, *(int*)(V + 440));

        Fill();
        // far from every point the nearest is still taken
        PickSurveyPoint(View, 100, 100);
        Assert.Equal(2, *(int*)(V + 440));

        // a foot past the end of a segment is no hit, with either sw
        *(int*)(V + 440) = -1;
        PickLine(View, 10.5, 0, 1);
        PickLine(View, -0.5, 0, 0);
        Assert.Equal(-1, *(int*)(V + 440));
        Assert.Equal(-1, *(int*)(V + 444));

        // SelectAtPoint: only within 1 of a point; two slots, the oldest gives way
        SelectAtPoint(View, 19.5, 0.5);
        SelectAtPoint(View, 0.2, 0.1);
        Assert.Equal(2, *(int*)(V + 440));
        Assert.Equal(0, *(int*)(V + 444));
        // A third hit drops the oldest slot: 0 moves to the first slot and point 1 fills the
        // second.
        SelectAtPoint(View, 10, 5);
        Assert.Equal(0, *(int*)(V + 440));
        Assert.Equal(1, *(int*)(V + 444));
        // (10, 3) is 2 from point 1, so the selection stays and V+888 is -1. Only the three hits
        // redrew.
        SelectAtPoint(View, 10, 3);
        Assert.Equal(-1, *(int*)(V + 888));
        Assert.Equal(0, *(int*)(V + 440));
        Assert.Equal(1, *(int*)(V + 444));
        Assert.Equal(3, W.Invalidated);
    }

    [Fact]
    public void EditModesAndTheirGuards()
    {
        *(int*)(V + 352) = 60;
        // Leaving mode 60 through modes 15 and 10 keeps 60 in V+356.
        ViewEnterMode15(View);
        ViewEnterMode10(View);
        Assert.Equal(10, *(int*)(V + 352));
        Assert.Equal(60, *(int*)(V + 356));

        *(int*)(V + 468) = 5;
        // Mode 96 does not change the mode here. Once D+456 is 1, mode 98 is entered and resets
        // V+468 to -1.
        ViewEnterMode96(View);
        Assert.Equal(10, *(int*)(V + 352));
        *(int*)(D + 456) = 1;
        ViewEnterMode98(View);
        Assert.Equal(98, *(int*)(V + 352));
        Assert.Equal(-1, *(int*)(V + 468));

        // Mode 105 is refused, and so is mode 106 even with D+492 = 2 and D+488 = 1. Mode 107 is
        // entered once the int at D+1800 is 3.
        ViewEnterMode105(View);
        Assert.Equal(98, *(int*)(V + 352));
        *(int*)(D + 492) = 2;
        *(int*)(D + 488) = 1;
        ViewEnterMode106(View);
        Assert.Equal(98, *(int*)(V + 352));
        *(int*)(D + 1736 + 40 + 24) = 3;
        ViewEnterMode107(View);
        Assert.Equal(107, *(int*)(V + 352));

        // Mode 70 sets D+2028 to 7, and mode 71 sets it to 6.
        ViewEnterMode70(View);
        Assert.Equal(7, *(int*)(D + 2028));
        ViewEnterMode71(View);
        Assert.Equal(6, *(int*)(D + 2028));

        *(int*)(V + 440) = 4;
        *(int*)(V + 460) = 4;
        *(int*)(V + 464) = 4;
        // Modes 60 and 75 keep the first selection slot but reset V+460 and V+464 to -1.
        ViewEnterMode60(View);
        ViewEnterMode75(View);
        Assert.Equal(4, *(int*)(V + 440));
        Assert.Equal(-1, *(int*)(V + 460));
        Assert.Equal(-1, *(int*)(V + 464));
    }

    [Fact]
    public void DisplayTogglesRotationAndRedraws()
    {
        ViewToggleDisplayFlag3(View);
        Assert.Equal(1, D[223]);
        ViewToggleDisplayFlag3(View);
        Assert.Equal(0, D[223]);

        // Each of the three mode calls redraws once, and the last mode entered stands.
        ViewEnterMode121(View);
        ViewEnterMode121(View);
        ViewEnterMode122(View);
        Assert.Equal(122, *(int*)(V + 352));
        Assert.Equal(3, W.Invalidated);

        *(double*)(D + 304) = 0.5;
        *(double*)(D + 432) = 0.25;
        // D+440 takes the old D+432 (0.25). D+432 becomes minus D+304, which is -0.5, and is
        // copied into the screen at V+336. The mode becomes 80.
        ViewToggleRotation(View);
        Assert.Equal(0.25, *(double*)(D + 440));
        Assert.Equal(-0.5, *(double*)(D + 432));
        Assert.Equal(-0.5, *(double*)(V + 184 + 152));
        Assert.Equal(80, *(int*)(V + 352));
        *(int*)(D + 352) = 1;
        *(double*)(D + 432) = -0.75;
        // With D+352 set to 1, D+440 is set to 99999999.999 and D+304 becomes minus D+432, which
        // is 0.75. The two toggles bring the redraws to 5.
        ViewToggleRotation(View);
        Assert.Equal(99999999.999, *(double*)(D + 440));
        Assert.Equal(0.75, *(double*)(D + 304));
        Assert.Equal(5, W.Invalidated);
    }

    [Fact]
    public void CursorsAndFrameworkOverrides()
    {
        // Each mode maps to its own cursor id: mode 15 to 223, mode 16 to 224, mode 0 to 134.
        int[] modes = { 15, 16, 0 }, cursors = { 223, 224, 134 };
        for (int i = 0; i < 3; i++)
        {
            *(int*)(V + 352) = modes[i];
            ViewOnSetCursor(View, null, 1, 512);
            Assert.Equal(cursors[i], Win32.CursorId);
        }
        *(int*)(V + 352) = 16;
        // In mode 16 the move switches to mode 15 and sets cursor 223. In mode 0 the mode stays
        // and the cursor is left alone. Both calls still reach the default handler.
        ViewOnNcMouseMove(View, 2, default);
        Assert.Equal(15, *(int*)(V + 352));
        Assert.Equal(223, Win32.CursorId);
        *(int*)(V + 352) = 0;
        ViewOnNcMouseMove(View, 2, default);
        Assert.Equal(0, *(int*)(V + 352));
        Assert.Equal(223, Win32.CursorId);
        Assert.Equal(2, W.DefaultCalls);

        // The new client size is stored at V+960 and V+964.
        ViewOnSize(View, 0, 300, 200);
        Assert.Equal(300, *(int*)(V + 960));
        Assert.Equal(200, *(int*)(V + 964));

        // printing brings the map's ranges up to date (heights of pn >= 0 only) and counts the page
        CDigitalMap* map = (CDigitalMap*)(D + 1288);
        map->gtnum = 3;
        map->gtbl = (int)CRuntime.OperatorNew(3 * 32);
        CCalValue* c = (CCalValue*)map->gtbl;
        (c[0].h, c[0].kd, c[1].pn, c[1].h, c[1].kd, c[2].h, c[2].kd) = (2.5f, 1.5f, -1, 7f, 4f, 4f, -0.5f);
        ViewOnPrint(View, null, null);
        Assert.Equal((2.5f, 4f, -0.5f, 4f), (map->minkoudo, map->maxkoudo, map->minkd, map->maxkd));
        Assert.Equal(1, *(int*)(V + 892));

        // Release clears the pen's handle at V+864.
        PenCreate((CPen*)(V + 860), 0, 1, 255u);
        ViewRelease(View);
        Assert.Equal(0, *(int*)(V + 864));
    }

    [Fact]
    public void ResultCommandsAndPendingEdits()
    {
        *(int*)(D + 340) = 11;
        *(int*)(D + 344) = 22;
        *(int*)(D + 228) = 2;
        // With D+228 = 2, hkk then hkl leave the pair at V+872 as (0, D+344). With D+228 = 1, hkk
        // gives (0, D+340) and hkl then gives (1, 1). Each call redraws once.
        hkk(View);
        hkl(View);
        Assert.Equal((0, 22), (*(int*)(V + 872), *(int*)(V + 876)));
        *(int*)(D + 228) = 1;
        hkk(View);
        Assert.Equal((0, 11), (*(int*)(V + 872), *(int*)(V + 876)));
        hkl(View);
        Assert.Equal((1, 1), (*(int*)(V + 872), *(int*)(V + 876)));
        Assert.Equal(3, W.Invalidated);

        CDigitalMap* map = (CDigitalMap*)(D + 1288);
        map->gtnum = 3;
        // Accepting with D+2028 = 1 turns the state-1 entries that were 2 into 1 and leaves state
        // 0 of entry 1 at 2. Rejecting then turns state 1 of entry 2 from 2 back to 0.
        CDigitalMap_SetState1(map, 0, 2);
        CDigitalMap_SetState0(map, 1, 2);
        CDigitalMap_SetState1(map, 2, 2);
        *(int*)(D + 2028) = 1;
        ViewAcceptPending(View);
        Assert.Equal((1, 2, 1), (CDigitalMap_GetState1(map, 0), CDigitalMap_GetState0(map, 1), CDigitalMap_GetState1(map, 2)));
        CDigitalMap_SetState1(map, 2, 2);
        ViewRejectPending(View);
        Assert.Equal((0, 2), (CDigitalMap_GetState1(map, 2), CDigitalMap_GetState0(map, 1)));
    }
}
