/*
 * Checks the numeric helpers against values worked by hand. These cover text lines split into
 * numbers, wave length from period and depth, an error function, and plane geometry on points,
 * segments and rings. They also cover sorting and searching integer pairs, heights along a
 * section, label placement along segments, and the view's map-to-screen mapping and direction
 * angle. Buffers come from the runtime heap and are passed as raw addresses. Screen y values are
 * kept as Top minus y. The screen test reaches the CGamen inside the shared View, and the
 * document's direction fields, at fixed byte offsets.
 */
using System;
using Xunit;
using static Module1;

public unsafe class CalculationTests : Start
{
    /// <summary>
    /// 2^27; vertical screen coordinates are kept as Top − y, so a y of 54 is expected as Top − 54.
    /// </summary>
    const double Top = 134217728;

    // low heap, with room past the terminator
    static sbyte* Line(string s)
    {
        // Only the characters are copied; the two extra bytes are left as malloc gives them.
        sbyte* p = (sbyte*)CRuntime.malloc((uint)s.Length + 2);
        for (int i = 0; i < s.Length; i++) p[i] = (sbyte)s[i];
        return p;
    }

    [Fact]
    public void ADataLineOfPeriodAndDepthGivesTheRoundedWaveLength()
    {
        sbyte* wk = Line("5, 100\n");
        double* dat = (double*)CRuntime.malloc(8 * 8);
        int* idt = (int*)CRuntime.malloc(8 * 4);
        // strcheck is given the buffer size, 8 for these 7 characters.
        strcheck(wk, 8);
        Assert.Equal(2, Data_Dvt(wk, dat, idt));
        // deep water: L0 = 9.8 * 25 / (2 pi) = 38.9930
        Assert.Equal(38.99, ymarume(cal_hlen(dat[0], dat[1]), 2));
    }

    [Fact]
    public void WaveLengthMeetsTheDispersionRelationAndErfItsValue()
    {
        // At period 10 and depth 10, the deep-water length of about 155.97 shrinks to 92.32, which
        // must satisfy L = L0 · tanh(2π h / L) to within 1e-6.
        double L = cal_hlen(10, 10), L0 = 9.8 * 100 / (2 * Math.PI);
        Assert.Equal(92.32, L, 2);
        Assert.True(Math.Abs(L / L0 - Math.Tanh(2 * Math.PI * 10 / L)) < 1e-6);
        // erf(0.5) is 0.5204999 to seven places, which rounds to 0.520500 at six.
        Assert.Equal(0.5205, cal_erf(0.5), 6);
        Assert.Equal(0, cal_erf(0), 6);
    }

    [Fact]
    public void GeometryFeetCrossingsAnglesAndRings()
    {
        double x = 99, y = 99;
        // The expected (16, 16) equals (3 − 1, 4 − 1) = (2, 3) taken to (2 · 0 + 3 · 1, 3 · 0 − 2
        // · 1) = (3, −2), doubled and moved by (10, 20).
        dcal_cvt(3, 4, 1, 1, 0, 1, 2, 10, 20, &x, &y);
        Assert.Equal((16d, 16d), (x, y));

        // The foot of (4, 5) on the segment from (0, 0) to (10, 0) is (4, 0), inside the segment,
        // so the result is 0; a foot past either end gives 1.
        Assert.Equal(0, dcal_asi(0, 0, 10, 0, 4, 5, &x, &y, 1));
        Assert.Equal((4d, 0d), (x, y));
        Assert.Equal(1, dcal_asi(0, 0, 10, 0, 13, 5, &x, &y, 0));
        Assert.Equal((13d, 0d), (x, y));
        // With the last argument 1, a foot off the segment is given as its overshoot over the
        // length. 13 lies 3 past the end of the 10-long segment, giving 0.3; −5 lies 5 before its
        // start, giving 0.5 with y 0.
        Assert.Equal(1, dcal_asi(0, 0, 10, 0, 13, 5, &x, &y, 1));
        Assert.Equal(0.3, x, 12);
        Assert.Equal(1, dcal_asi(0, 0, 10, 0, -5, 5, &x, &y, 1));
        Assert.Equal((0.5, 0d), (x, y));
        x = y = 99;
        // A zero-length segment gives −1 and leaves x and y untouched, which the 99s set just
        // before show.
        Assert.Equal(-1, dcal_asi(2, 2, 2, 2, 5, 5, &x, &y, 0));
        Assert.Equal((99d, 99d), (x, y));

        // The diagonals of the 10 square cross at (5, 5) and give 0; 1 or 2 says the crossing lies
        // off the first or the second segment, and the point is still set.
        Assert.Equal(0, dcal_ktn(0, 0, 10, 10, 0, 10, 10, 0, &x, &y));
        Assert.Equal((5d, 5d), (x, y));
        Assert.Equal(1, dcal_ktn(0, 0, 2, 2, 0, 10, 10, 0, &x, &y));
        Assert.Equal(2, dcal_ktn(0, 0, 10, 10, 0, 10, 2, 8, &x, &y));
        Assert.Equal((5d, 5d), (x, y));
        // Parallel segments give −1 and, unlike dcal_asi, set the point to (0, 0).
        Assert.Equal(-1, dcal_ktn(0, 0, 10, 0, 0, 5, 10, 5, &x, &y));
        Assert.Equal((0d, 0d), (x, y));

        // Swapping the two arms turns π/2 into 3π/2, so the angle is directed rather than the
        // smaller one between them.
        Assert.Equal(Math.PI / 2, jcal_rad(0, 0, 0, 1, 1, 0), 12);
        Assert.Equal(3 * Math.PI / 2, jcal_rad(0, 0, 1, 0, 0, 1), 12);

        // jcal_vrt stands 5 off the end (10, 0), square to the segment, giving (10, 5). jcal_hrz
        // goes 5 on from (3, 4) along (0.6, 0.8), giving (6, 8). Each gives −1 for a zero-length
        // segment.
        Assert.Equal(0, jcal_vrt(0, 0, 10, 0, 5, &x, &y));
        Assert.Equal((10d, 5d), (x, y));
        Assert.Equal(-1, jcal_vrt(1, 1, 1, 1, 5, &x, &y));
        Assert.Equal(0, jcal_hrz(0, 0, 3, 4, 5, &x, &y));
        Assert.Equal((6d, 8d), (x, y));
        Assert.Equal(-1, jcal_hrz(1, 1, 1, 1, 5, &x, &y));

        // closed square ring (0,0) (10,0) (10,10) (0,10) (0,0); y kept as 2^27 - y
        CPointD* ring = (CPointD*)CRuntime.OperatorNew(5 * 24);
        double* ys = (double*)CRuntime.OperatorNew(5 * 8);
        double[] rx = { 0, 10, 10, 0, 0 }, ry = { 0, 0, 10, 10, 0 };
        // x goes at byte offset 8 of each 24-byte CPointD, while y goes in the separate ys array.
        for (int i = 0; i < 5; i++) { *(double*)((byte*)ring + i * 24 + 8) = rx[i]; ys[i] = Top - ry[i]; }
        // Both values of the last argument give false for the centre (5, 5) and true for (15, 5),
        // outside the square.
        for (int lr = 0; lr < 2; lr++)
        {
            Assert.False(kchk_naigai(5, 5, ring, ys, 4, lr));
            Assert.True(kchk_naigai(15, 5, ring, ys, 4, lr));
        }
    }

    [Fact]
    public void SortingSearchAndHeightsAlongASection()
    {
        int[] ax = { 5, 1, 3, 1, 5, 3, 2, 1 }, ay = { 2, 7, 0, 7, 1, 0, 9, 3 };
        int* xs = (int*)CRuntime.OperatorNew(8 * 4), ys = (int*)CRuntime.OperatorNew(8 * 4);
        for (int i = 0; i < 8; i++) { xs[i] = ax[i]; ys[i] = ay[i]; }
        int cnt = 8;
        // (1, 7) and (3, 0) appear twice each; sorting by x then y drops the repeats, so cnt falls
        // from 8 to 6.
        sort_xy(xs, ys, &cnt);
        Assert.Equal(6, cnt);
        int[] ex = { 1, 1, 2, 3, 5, 5 }, ey = { 3, 7, 9, 0, 1, 2 };
        for (int i = 0; i < 6; i++) Assert.Equal((ex[i], ey[i]), (xs[i], ys[i]));
        Assert.Equal(0, search_point2(1, 3, xs, ys, cnt));
        Assert.Equal(3, search_point2(3, 0, xs, ys, cnt));
        Assert.Equal(5, search_point2(5, 2, xs, ys, cnt));
        Assert.Equal(4, search_point2(4, 4, xs, ys, cnt)); // absent: the last index tried
        cnt = 0;
        // An empty list stays empty.
        sort_xy(xs, ys, &cnt);
        Assert.Equal(0, cnt);

        // samples out of order: sorted 0:-1, 10:-2, 20:-3, 30:-4
        double* px = (double*)CRuntime.OperatorNew(4 * 8), ph = (double*)CRuntime.OperatorNew(4 * 8);
        double[] sx = { 30, 0, 20, 10 }, sh = { -4, -1, -3, -2 };
        for (int i = 0; i < 4; i++) { px[i] = sx[i]; ph[i] = sh[i]; }
        // The block count is the same after all the Cal_VHH calls, so none of them leaves a heap
        // block behind.
        int blocks = CRuntime.HeapBlockCount;
        double slp = 0; int n = 0;
        // Before the first sample the first height, −1, comes back with n set to 1; past the last
        // sample the last height, −4, does the same.
        Assert.Equal(-1, Cal_VHH(4, px, ph, -5, 0, &slp, &n, 0));
        Assert.Equal(1, n);
        n = 0;
        Assert.Equal(-4, Cal_VHH(4, px, ph, 40, 0, &slp, &n, 0));
        Assert.Equal(1, n);
        // x = 20 falls exactly on a sample: its height −3 comes back, and n, left at 1 by the call
        // before, becomes −1.
        Assert.Equal(-3, Cal_VHH(4, px, ph, 20, 0, &slp, &n, 0));
        Assert.Equal(-1, n);
        n = 0;
        // at 12: (-2 + 2 * -1 / 10) * 1/2; at 25: + (-3 + 5 * -1 / 10) * 1/5
        double v = Cal_VHH(4, px, ph, 12, 0, &slp, &n, 0);
        Assert.Equal((-1.1, 0.5), (Math.Round(v, 12), slp));
        // The second call starts from the first result, −1.1, and adds to it, while slp gathers
        // 0.5 + 0.2 = 0.7.
        v = Cal_VHH(4, px, ph, 25, v, &slp, &n, 0);
        Assert.Equal((-1.8, 0.7, 0), (Math.Round(v, 12), Math.Round(slp, 12), n));
        // left end (-2) above water -2.5: only the right height is added
        slp = 0;
        Assert.Equal(-3, Cal_VHH(4, px, ph, 12, 0, &slp, &n, -2.5));
        Assert.Equal((0d, 1), (slp, n));
        Assert.Equal(blocks, CRuntime.HeapBlockCount);
    }

    [Fact]
    public void TextIsSplitIntoNumbersAndRounded()
    {
        sbyte* wk = Line("1.25, -3  40\n");
        double* dat = (double*)CRuntime.malloc(8 * 8);
        int* idt = (int*)CRuntime.malloc(8 * 4);
        // strcheck drops the trailing newline, so the 13 characters become 12.
        strcheck(wk, 14);
        Assert.Equal(12u, CRuntime.strlen(wk));
        // Commas and runs of spaces both separate numbers; each number goes to dat as a double and
        // to idt as an int, so 1.25 gives 1.
        Assert.Equal(3, Data_Dvt(wk, dat, idt));
        Assert.Equal((1.25, -3d, 40d), (dat[0], dat[1], dat[2]));
        Assert.Equal((1, -3, 40), (idt[0], idt[1], idt[2]));
        // An empty line gives −1.
        Assert.Equal(-1, Data_Dvt(Line(""), dat, idt));

        // In binary, 2.675 and −1.005 lie just short of their halves, yet ymarume rounds them away
        // from zero to 2.68 and −1.01.
        Assert.Equal(2.68, ymarume(2.675, 2));
        Assert.Equal(-1.01, ymarume(-1.005, 2));
        Assert.Equal(0, ymarume(0, 2));
    }

    [Fact]
    public void LabelsSitAlongHorizontalAndSlopingSegments()
    {
        double x, y, rd;
        // 2 chars of 2 on 10: 3 along, 1 across (y down)
        p_contdrw(0, 0, 10, 0, 0, 0, 2, 2, 1, &x, &y, &rd);
        Assert.Equal((3d, -1d, 0d), (Math.Round(x, 9), Math.Round(y, 9), rd));
        // On the 6, 8 slope, 3 along is (1.8, 2.4) and 1 across is (0.8, −0.6), giving (2.6, 1.8);
        // −53.13 is atan(8 / 6) in degrees with its sign turned for y down.
        p_contdrw(0, 0, 6, 8, 0, 0, 2, 2, 1, &x, &y, &rd);
        Assert.Equal((2.6, 1.8), (Math.Round(x, 9), Math.Round(y, 9)));
        Assert.Equal(-53.130102354, rd, 9);

        // 12.3 with 1 decimal: 2 digits + 1 + 1 = 5 chars, 2.5 along
        p_cntdrw(0, 0, 10, 0, 12.3, 1, 1, 1, 1, &x, &y, &rd);
        Assert.Equal((2.5, 1d, 0d), (Math.Round(x, 9), Math.Round(y, 9), rd));
        // -0.3: 2 digits + 0 + 1 = 3 chars, 3.5 along the 6,8 slope
        p_cntdrw(0, 0, 6, 8, -0.3, 1, 0, 1, 0, &x, &y, &rd);
        Assert.Equal((2.1, 2.8), (Math.Round(x, 9), Math.Round(y, 9)));
        // On the same slope p_cntdrw gives +53.13, the opposite sign to p_contdrw.
        Assert.Equal(53.130102354, rd, 9);
        // 3 along the slope is 3 · (0.6, 0.8) = (1.8, 2.4), with no step across.
        p_cntdrw(0, 0, 6, 8, 0, 0, 4, 1, 0, &x, &y, &rd);
        Assert.Equal((1.8, 2.4), (Math.Round(x, 9), Math.Round(y, 9)));

        y_cntdrw(0, 0, 10, 0, 0, 3, 2, 1, &x, &y, &rd);
        Assert.Equal((2d, 1d, 0d), (Math.Round(x, 9), Math.Round(y, 9), rd));
        // sw 1: 4 back from b along the slope
        y_cntdrw(0, 0, 6, 8, 1, 3, 1, 0, &x, &y, &rd);
        Assert.Equal((3.6, 4.8), (Math.Round(x, 9), Math.Round(y, 9)));
    }

    [Fact]
    public void TheViewsScreenConvertsBothWaysAndTheDirectionWraps()
    {
        // The view keeps its CGamen at byte offset 184.
        CGamen* g = (CGamen*)((byte*)View + 184);
        gdd(g, 100, 200);
        gdf(g, 50, 60);
        CGamen_SetAngle(g, 90);
        CGamen_SetScale(g, 2);
        double kx, ky, ang; int gx, gy;
        gde(g, &kx, &ky); gdg(g, &gx, &gy); CGamen_GetAngle(g, &ang);
        double t = ang * Math.PI / 180, mx = 103, my = 204;
        // offset (3,4) turned by 90 and doubled: screen (58, 54), kept as 2^27 - 54
        CGamen_MapToScreen(g, kx, ky, gx, gy, Math.Cos(t), Math.Sin(t), CGamen_GetScale(g), &mx, &my);
        Assert.Equal((58d, Top - 54), (Math.Round(mx, 6), Math.Round(my, 6)));
        double sx = mx, sy = my;
        // Turning back by −90 at the same scale takes the screen point exactly back to (103, 204).
        CGamen_ScreenToMap(g, kx, ky, gx, gy, Math.Cos(-t), Math.Sin(-t), CGamen_GetScale(g), &mx, &my);
        Assert.Equal((103d, 204d), (Math.Round(mx, 9), Math.Round(my, 9)));
        // gdj starts from whole pixels; 58 and Top − 54 are already whole, so rounding loses
        // nothing.
        gdj(g, (int)Math.Round(sx), (int)Math.Round(sy), &mx, &my);
        Assert.Equal((103d, 204d), (Math.Round(mx, 9), Math.Round(my, 9)));

        // The shared document gives 90 before any of these fields are set.
        CMild_WinDoc* d = Doc;
        Assert.Equal(90, DocGetDirectionAngle(d));
        *(double*)((byte*)d + 240) = 30;
        *(double*)((byte*)d + 296) = 300;
        Assert.Equal(30, DocGetDirectionAngle(d), 9);   // 300 + 90
        *(int*)((byte*)d + 292) = 1;
        Assert.Equal(240, DocGetDirectionAngle(d), 9);  // 180 + 30 + 300 + 90
        *(int*)((byte*)d + 292) = 2;
        Assert.Equal(0, DocGetDirectionAngle(d), 9);    // 180 + 30 - 300 + 90
        *(int*)((byte*)d + 292) = 0;
        *(double*)((byte*)d + 296) = -800;
        // With the int at 292 back at 0, the 30 at offset 240 plays no part. −800 + 90 = −710 is
        // raised by two full turns to 10, so a sum more than one turn below zero still wraps.
        Assert.Equal(10, DocGetDirectionAngle(d), 9);
    }
}
