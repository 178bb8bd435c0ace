/*
 * Checks the view's drawing routines by plotting onto memory DCs and reading back each recorded
 * primitive with its points and pen. The constructor fixes the view mapping so that a world point
 * (x, y) lands at device (10x, 500 - 10y), and every expected coordinate below follows from that.
 * ViewPlotPoint is driven across calls: mode 0 starts a figure, 1 adds a segment and 2 ends it,
 * closing back to the start when the closing flag is 1. Lines added to the document's area list
 * through AddLine are drawn by ViewDrawAveAreaLines. A line-type table swapped into Ltype gives
 * dashed output.
 */
using System.Collections.Generic;
using Xunit;
using static Module1;

public unsafe class DrawingTests : Start
{
    public DrawingTests()
    {
        *(int*)((byte*)View + 772) = 500;       // device y of the origin
        *(double*)((byte*)View + 776) = 10;     // x scale
        *(double*)((byte*)View + 784) = 10;     // y scale
    }

    /// <summary>
    /// Wraps a fresh compatible DC in a raw CDC. Each test takes a new one so that Drawn starts
    /// from an empty list.
    /// </summary>
    static CDC* NewDc()
    {
        CDC* dc = (CDC*)CRuntime.OperatorNew((uint)sizeof(CDC));
        Mfc.DCAttach(dc, Win32.CreateCompatibleDC(null));
        return dc;
    }

    /// <summary>
    /// The handle at offset 4 of the CDC keys the list of recorded primitives.
    /// </summary>
    static List<Win32.Drawn> Drawn(CDC* dc) => Win32.DrawnOn(*(int*)((byte*)dc + 4));

    /// <summary>
    /// Checks one recorded primitive as a polygon with the given device points and pen value.
    /// </summary>
    static void Segment(Win32.Drawn d, uint pen, params int[] points)
    {
        Assert.Equal("polygon", d.Kind);
        Assert.Equal(points, d.Points);
        Assert.Equal(pen, d.Pen);
    }

    /// <summary>
    /// Builds a polyline from x, y pairs by rewriting one point buffer (x at 8, y at 16) for each
    /// pair. It then appends the line to the area list at Doc+1192, which ViewDrawAveAreaLines
    /// draws.
    /// </summary>
    CPolyLine* AddLine(params double[] xy)
    {
        CPolyLine* line = (CPolyLine*)CRuntime.OperatorNew((uint)sizeof(CPolyLine));
        CPointD* p = (CPointD*)CRuntime.OperatorNew((uint)sizeof(CPointD));
        for (int i = 0; i < xy.Length; i += 2)
        {
            *(double*)((byte*)p + 8) = xy[i];
            *(double*)((byte*)p + 16) = xy[i + 1];
            CPolyLine_AddPoint(line, p);
        }
        CAveArea_AddLine((CAveArea*)((byte*)Doc + 1192), line);
        return line;
    }

    [Fact]
    public void DrawsFiguresOnTheView()
    {
        CDC* dc = NewDc();
        // Mode 0 at (0, 0) draws nothing on its own. (10, 0) then maps to device (100, 500) and
        // (10, 10) to (100, 400), and mode 2 with closing flag 1 adds the segment back to (0,
        // 500).
        ViewPlotPoint(View, 0, 0, 0, 1, 0, 1, 0, dc);
        ViewPlotPoint(View, 10, 0, 1, 1, 0, 1, 0, dc);
        ViewPlotPoint(View, 10, 10, 2, 1, 0, 1, 0, dc);
        Assert.Equal(3, Drawn(dc).Count);
        Segment(Drawn(dc)[0], 255, 0, 500, 100, 500);
        Segment(Drawn(dc)[1], 255, 100, 500, 100, 400);
        Segment(Drawn(dc)[2], 255, 100, 400, 0, 500);
        // The heap block count is recorded so that repeated drawing can be shown to leave no
        // blocks behind.
        int hdc = *(int*)((byte*)dc + 4), blocks = CRuntime.HeapBlockCount;
        Win32.Rectangle(hdc, 0, 0, 5, 5);
        Assert.Equal(0u, Drawn(dc)[3].Pen);     // the DC's own black pen is back
        // The colour argument alternates between 1 and 3, switching pens on each call.
        for (int i = 0; i < 4; i++) ViewDrawSolidLine(View, 0, 0, 1, 1, 0, 1 + i % 2 * 2, 0, dc);
        Assert.Equal(blocks, CRuntime.HeapBlockCount);

        dc = NewDc();
        ViewDrawArc(View, 0, 2, 0, 0, 0, -2, 1, 0, 3, 0, dc);   // half circle of radius 2
        // Radius 2 is 20 device units, so the half circle is pi * 20 = 62.8 long and is drawn as
        // 62 segments, about one per device unit. It starts at device (0, 480) moving left and
        // ends at (0, 520).
        Assert.Equal(62, Drawn(dc).Count);
        Segment(Drawn(dc)[0], 65280, 0, 480, -1, 480);
        Assert.Equal(new[] { 0, 520 }, Drawn(dc)[61].Points[2..]);

        dc = NewDc();
        ViewDrawEllipse(View, 0, 0, 3, 1, 0, 0, 360, 0, 5, 0, dc);  // 2pi*3*10 = 188 segments, closed
        Assert.Equal(188, Drawn(dc).Count);
        // The ellipse starts at world (3, 0), device (30, 500), and its last segment returns
        // there.
        Assert.Equal(new[] { 30, 500 }, Drawn(dc)[0].Points[..2]);
        Assert.Equal(new[] { 30, 500 }, Drawn(dc)[187].Points[2..]);

        dc = NewDc();
        // ic 25 draws both heads and the shaft. Each head stroke runs to the tip from a point 2
        // back along the shaft and 1 to the side; for example, world (2, -1) is device (20, 510).
        ViewDrawArrow(View, 0, 0, 10, 0, 2, 2, 25, 0, 2, 0, dc);
        Assert.Equal(5, Drawn(dc).Count);
        Segment(Drawn(dc)[0], 65535, 20, 510, 0, 500);
        Segment(Drawn(dc)[1], 65535, 20, 490, 0, 500);
        Segment(Drawn(dc)[2], 65535, 0, 500, 100, 500);
        Segment(Drawn(dc)[3], 65535, 80, 510, 100, 500);
        Segment(Drawn(dc)[4], 65535, 80, 490, 100, 500);
        dc = NewDc();
        // ic 5 draws only the two strokes of the head at the end.
        ViewDrawArrow(View, 0, 0, 10, 0, 2, 2, 5, 0, 2, 0, dc);
        Assert.Equal(2, Drawn(dc).Count);
        Segment(Drawn(dc)[0], 65535, 80, 510, 100, 500);

        AddLine(0, 0, 5, 1, 10, 2);
        AddLine(0, 10, 5, 11);
        dc = NewDc();
        // The first line's three points give two segments and the second line gives one.
        ViewDrawAveAreaLines(View, dc, 0, 0, 0);
        Assert.Equal(3, Drawn(dc).Count);
        Segment(Drawn(dc)[0], 16776960, 0, 500, 50, 490);
        Segment(Drawn(dc)[1], 16776960, 50, 490, 100, 480);
        Segment(Drawn(dc)[2], 16776960, 0, 400, 50, 390);
    }

    [Fact]
    public void PenStateDashesAndOpenFigures()
    {
        // An 8-byte table whose second entry, at offset 4, points to a CLtype. The plot calls
        // below select it with line type 1.
        int table = (int)CRuntime.OperatorNew(8);
        CLtype* type = (CLtype*)CRuntime.OperatorNew((uint)sizeof(CLtype));
        *(double*)type = 2;                     // dash
        *(double*)((byte*)type + 8) = 1;        // gap
        *(int*)(table + 4) = (int)type;
        *(int*)((byte*)Doc + 1944) = 2;
        // Ltype is global, so it is restored in finally even if an assertion fails.
        int saved = Ltype;
        Ltype = table;
        CDC* dc = NewDc();
        try
        {
            ViewPlotPoint(View, 0, 0, 0, 1, 0, 1, 1, dc);
            // 856 is 1 while a figure is open and back to 0 once mode 2 has ended it.
            Assert.Equal(1, *(int*)((byte*)View + 856));
            ViewPlotPoint(View, 10, 0, 1, 1, 0, 1, 1, dc);
            // Each segment takes the pen of the call that ends it: colour 1 gave 255, and colour 3
            // gives 65280.
            ViewPlotPoint(View, 10, 3, 2, 0, 0, 3, 1, dc);    // csw 0: not closed
            *(double*)type = 1; *(double*)((byte*)type + 8) = 0.1;
            CDC* fine = NewDc();
            ViewPlotPoint(View, 0, 0, 0, 0, 0, 1, 1, fine);
            // Dash 10 and gap 1 in device units make an 11-unit period. Nine periods reach 99, and
            // a tenth dash is cut at 100.
            ViewPlotPoint(View, 10, 0, 2, 0, 0, 1, 1, fine);  // dash 1, gap 0.1: ten dashes
            Assert.Equal(10, Drawn(fine).Count);
            Segment(Drawn(fine)[9], 255, 99, 500, 100, 500);
        }
        finally
        {
            Ltype = saved;
        }
        Assert.Equal(0, *(int*)((byte*)View + 856));
        Assert.Equal(6, Drawn(dc).Count);
        // Dash 2 and gap 1 are 20 and 10 device units. That gives dashes at 0-20, 30-50 and 60-80,
        // and a cut one at 90-100.
        Segment(Drawn(dc)[0], 255, 0, 500, 20, 500);
        Segment(Drawn(dc)[1], 255, 30, 500, 50, 500);
        Segment(Drawn(dc)[2], 255, 60, 500, 80, 500);
        Segment(Drawn(dc)[3], 255, 90, 500, 100, 500);
        Segment(Drawn(dc)[4], 65280, 100, 500, 100, 490);   // pattern carried on: 1 of dash left
        // After the 10-unit gap from 490 to 480, the next 20-unit dash is cut at 470, the end of
        // the 3-unit segment.
        Segment(Drawn(dc)[5], 65280, 100, 480, 100, 470);

        AddLine(3, 3);                          // one point: nothing drawn
        // A two-point line gives one segment, from device (0, 500) to (10, 500).
        AddLine(0, 0, 1, 0);
        dc = NewDc();
        ViewDrawAveAreaLines(View, dc, 0, 0, 0);
        Assert.Single(Drawn(dc));
        Segment(Drawn(dc)[0], 16776960, 0, 500, 10, 500);
    }

    [Fact]
    public void ArcsEllipsesAndArrowsFollowTheirBranches()
    {
        CDC* dc = NewDc();
        ViewDrawArc(View, 0, 2, 0, 0, 0, -2, 2, 0, 1, 0, dc);   // ic 2: ends swapped, 270 to 450
        Assert.Equal(62, Drawn(dc).Count);
        // Swapped ends start the arc at (0, -2), device (0, 520), moving right.
        Segment(Drawn(dc)[0], 255, 0, 520, 1, 519);
        dc = NewDc();
        ViewDrawArc(View, 2, -1e-9, 0, 0, 2, 1e-9, 1, 0, 1, 0, dc);  // ends meet: full circle
        // A full circle of radius 20 device units is 2pi*20 = 125.7 long, giving 125 segments that
        // end back at device (20, 500).
        Assert.Equal(125, Drawn(dc).Count);
        Assert.Equal(new[] { 20, 500 }, Drawn(dc)[124].Points[2..]);
        dc = NewDc();
        ViewDrawEllipse(View, 0, 0, 0.1, 0.1, 0, 0, 90, 0, 1, 0, dc);    // at least 8
        Assert.Equal(8, Drawn(dc).Count);
        dc = NewDc();
        ViewDrawEllipse(View, 0, 0, 2, 2, 0, 270, 90, 0, 1, 0, dc);      // end below start: +360
        // 270 to 450 is a half circle of radius 20, so again 62 segments.
        Assert.Equal(62, Drawn(dc).Count);
        dc = NewDc();
        ViewDrawEllipse(View, 0, 0, 3, 1, 90, 0, 360, 0, 1, 0, dc);      // rotated a quarter turn
        // Rotating by 90 moves the start from world (3, 0) to (0, 3), device (0, 470).
        Assert.Equal(new[] { 0, 470 }, Drawn(dc)[0].Points[..2]);

        int[] counts = new int[4];
        int[] ics = { 9, 10, 19, 20 };
        for (int i = 0; i < 4; i++)
        {
            dc = NewDc();
            ViewDrawArrow(View, 0, 0, 10, 0, 2, 2, ics[i], 0, 1, 0, dc);
            counts[i] = Drawn(dc).Count;
        }
        // For the same arrow, ic 9, 10, 19 and 20 give 2, 3, 3 and 5 segments.
        Assert.Equal(new[] { 2, 3, 3, 5 }, counts);
    }

    [Fact]
    public void ColoursAndSquares()
    {
        CDC* dc = NewDc();
        // With true the square is 3 wide around (100, 100) whatever the size. With false it is the
        // given 7 wide, starting at 100 - 7 / 2 = 97.
        d_fillrect(100, 100, 7, 255, true, dc);
        d_fillrect(100, 100, 7, 255, false, dc);
        Assert.Equal(new[] { 99, 99, 3, 3 }, Drawn(dc)[0].Points);
        Assert.Equal(new[] { 97, 97, 7, 7 }, Drawn(dc)[1].Points);
        Assert.Equal(255u, Drawn(dc)[0].Brush);

        *(int*)((byte*)View + 732) = 1;
        // With View+732 at 1, index 1 gives 0; after View+728 is set to 3 it gives 255.
        Assert.Equal(0u, ViewGetColor(View, 1));
        *(int*)((byte*)View + 728) = 3;
        Assert.Equal(255u, ViewGetColor(View, 1));

        // Five height bands of two doubles each: 0-10, 10-20, 20-30, 30-40 and 40-50.
        double* g = (double*)CRuntime.OperatorNew(80);
        for (int i = 0; i < 5; i++)
        {
            g[2 * i] = 10 * i;
            g[2 * i + 1] = 10 * i + 10;
        }
        HeightBand* grd = (HeightBand*)g;
        // Heights -1 and 40.5 give 0, or 16777215 when the last argument is 1.
        Assert.Equal(new uint[] { 0, 16777215, 16744192, 8453888, 65407, 33023, 255, 0, 16777215 }, new[] {
            ViewGetHeightColor(View, -1, grd, 0), ViewGetHeightColor(View, -1, grd, 1), ViewGetHeightColor(View, 5, grd, 0), ViewGetHeightColor(View, 15, grd, 0),
            ViewGetHeightColor(View, 25, grd, 0), ViewGetHeightColor(View, 35, grd, 0), ViewGetHeightColor(View, 40, grd, 0), ViewGetHeightColor(View, 40.5, grd, 0),
            ViewGetHeightColor(View, 40.5, grd, 1) });
        *(int*)((byte*)Doc + 500) = 1;
        // With Doc+500 at 1 and the shorts at Doc+800 set, the same bands give other colours.
        short* palette = (short*)((byte*)Doc + 800);
        palette[0] = 1; palette[1] = 2; palette[2] = 13; palette[3] = 99;
        Assert.Equal(new uint[] { 255, 65535, 16777215, 0, 8421504, 0, 16777215 }, new[] {
            ViewGetHeightColor(View, 10, grd, 0), ViewGetHeightColor(View, 15, grd, 0), ViewGetHeightColor(View, 25, grd, 0), ViewGetHeightColor(View, 25, grd, 1),
            ViewGetHeightColor(View, 35, grd, 0), ViewGetHeightColor(View, 45, grd, 0), ViewGetHeightColor(View, 45, grd, 1) });

        tagRECT* r = (tagRECT*)CRuntime.OperatorNew(16);
        r->left = 1; r->top = 2; r->right = 3; r->bottom = 4;
        // DCRectangle records the rectangle's four values as its points.
        DCRectangle(dc, r);
        Assert.Equal(new[] { 1, 2, 3, 4 }, Drawn(dc)[2].Points);
        CDC* memory = (CDC*)CRuntime.OperatorNew((uint)sizeof(CDC));
        Assert.Equal(1, DCCreateCompatibleDC(memory, dc));
        // The memory DC reports 1024 for device cap 8.
        Assert.Equal(1024, DCGetDeviceCaps(memory, 8));
        CBitmap* b1 = (CBitmap*)CRuntime.OperatorNew(8), b2 = (CBitmap*)CRuntime.OperatorNew(8);
        BitmapCreateCompatibleBitmap(b1, memory, 4, 4);
        BitmapCreateCompatibleBitmap(b2, memory, 4, 4);
        CBitmap* initial = DCSelectObject(memory, b1);     // a new DC holds its own one-pixel bitmap
        CBitmap* old = DCSelectObject(memory, b2);
        // Each select returns the previously selected bitmap. Handles are compared, so the check
        // holds whatever wrapper DCSelectObject returns.
        Assert.True(GdiObjectGetSafeHandle((CGdiObject*)old) == GdiObjectGetSafeHandle((CGdiObject*)b1));
        Assert.True(GdiObjectGetSafeHandle((CGdiObject*)DCSelectObject(memory, old)) == GdiObjectGetSafeHandle((CGdiObject*)b2));
        // Selecting the initial bitmap back returns b1, since b1 was reselected on the line
        // before.
        Assert.True(GdiObjectGetSafeHandle((CGdiObject*)DCSelectObject(memory, initial)) == GdiObjectGetSafeHandle((CGdiObject*)b1));
    }
}
