/*
 * Low-level helpers that work on raw struct memory at fixed byte offsets. They fall into five
 * groups: member-wise assign, construct and destroy routines for small record types; thin wrappers
 * that read a device-context handle from offset 4 of a CDC and pass it to GDI calls;
 * plane-geometry routines for projection, line intersection, angles, offsets and a
 * point-in-outline test; text parsing and rounding helpers; and height handling. sort_xy and
 * search_point2 work as a pair: the binary search relies on the x-then-y order sort_xy leaves.
 * Cal_VHH sorts sample indices with sort_xyh to interpolate a height, and ViewGetHeightColor turns
 * a height into a colour using bands and settings read from the view's document.
 */
using System;

internal unsafe partial class Module1
{
    /// <summary>
    /// Copies the four 32-bit fields at offsets 0 to 12 by value, then hands the string at offset
    /// 16 to StringAssignString so the string is assigned through its own routine rather than as
    /// raw bytes. It returns the destination so calls can chain like an assignment operator.
    /// CLayer_Destruct releases the same offset-16 string.
    /// </summary>
    internal static CLayer* CLayer_Assign(CLayer* a, CLayer* A_0)
    {
        *(int*)a = *(int*)A_0;
        *(int*)((nint)a + 4) = *(int*)((nint)A_0 + 4);
        *(int*)((nint)a + 8) = *(int*)((nint)A_0 + 8);
        *(int*)((nint)a + 12) = *(int*)((nint)A_0 + 12);
        StringAssignString((ATL.CString*)((nint)a + 16), (ATL.CString*)((nint)A_0 + 16));
        CLayer* b = a;
        return b;
    }
    /// <summary>
    /// Same pattern as CLayer_Assign: the doubles at 0, 8, 16, 24 and 40 and the int at 48 are
    /// copied by value, and the string at 32 goes through StringAssignString. A member added to the
    /// record must also be added here, since this routine copies field by field.
    /// </summary>
    internal static CVkanji* CVkanji_Assign(CVkanji* a, CVkanji* A_0)
    {
        *(double*)a = *(double*)A_0;
        *(double*)((nint)a + 8) = *(double*)((nint)A_0 + 8);
        *(double*)((nint)a + 16) = *(double*)((nint)A_0 + 16);
        *(double*)((nint)a + 24) = *(double*)((nint)A_0 + 24);
        StringAssignString((ATL.CString*)((nint)a + 32), (ATL.CString*)((nint)A_0 + 32));
        *(double*)((nint)a + 40) = *(double*)((nint)A_0 + 40);
        *(int*)((nint)a + 48) = *(int*)((nint)A_0 + 48);
        CVkanji* b = a;
        return b;
    }
    /// <summary>
    /// Builds a GDI font by passing every argument straight to CreateFontA, then attaches the
    /// returned handle to the CFont object; the result is whatever GdiObjectAttach returns.
    /// </summary>
    internal static int hqw(CFont* a, int nHeight, int nWidth, int nEscapement, int nOrientation, int nWeight, byte bItalic, byte bUnderline, byte cStrikeOut, byte nCharSet, byte nOutPrecision, byte nClipPrecision, byte nQuality, byte nPitchAndFamily, sbyte* lpszFacename)
    {
        int b = GdiObjectAttach((CGdiObject*)a, (void*)CreateFontA(nHeight, nWidth, nEscapement, nOrientation, nWeight, bItalic, bUnderline, cStrikeOut, nCharSet, nOutPrecision, nClipPrecision, nQuality, nPitchAndFamily, lpszFacename));
        return b;
    }
    internal static uint hqy(CDC* a, int x, int y, uint crColor)
    {
        // Each device-context wrapper in this file reads the handle as a 32-bit int at offset 4 of
        // the CDC and passes it as the first GDI argument, so that field must stay at that offset.
        uint b = SetPixel(*(int*)((nint)a + 4), x, y, crColor);
        return b;
    }
    internal static int DCPolygon(CDC* a, tagPOINT* lpPoints, int nCount)
    {
        // GDI Polygon closes the outline itself, so lpPoints needs nCount vertices without
        // repeating the first one.
        int b = Polygon(*(int*)((nint)a + 4), lpPoints, nCount);
        return b;
    }
    internal static int hrc(CBrush* a, uint crColor)
    {
        int b = GdiObjectAttach((CGdiObject*)a, (void*)CreateSolidBrush(crColor));
        return b;
    }
    /// <summary>
    /// Moves the point so (kx,ky) becomes the origin, turns it by the pair cs, sn, scales by scl
    /// and shifts it to (gx,gy). When cs and sn are the cosine and sine of one angle this is a true
    /// rotation. Example: xa=3, ya=4, kx=ky=1, cs=0, sn=1, scl=2, gx=10, gy=0 gives offsets 2 and
    /// 3, turned values 3 and -2, and output (16,-4). Always returns 0.
    /// </summary>
    internal static int dcal_cvt(double xa, double ya, double kx, double ky, double cs, double sn, double scl, double gx, double gy, double* xk, double* yk)
    {
        double a;
        double b = xa - kx;
        a = ya - ky;
        int c;
        double d;
        // e = b·cs + a·sn and d = a·cs − b·sn turn the offset clockwise by the angle in a y-up
        // frame, as in the example where (2,3) becomes (3,-2).
        double e = b * cs + a * sn;
        d = a * cs - b * sn;
        *xk = gx + e * scl;
        *yk = gy + d * scl;
        c = 0;
        return c;
    }
    /// <summary>
    /// Dot product of vectors A→B and C→D: zero when they are perpendicular, positive when they
    /// point the same general way.
    /// </summary>
    internal static double dcal_vec1(double xa, double ya, double xb, double yb, double xc, double yc, double xd, double yd)
    {
        double a = (xb - xa) * (xd - xc) + (yb - ya) * (yd - yc);
        return a;
    }
    /// <summary>
    /// Projects C onto the line through A and B. The parameter a = (AB·AC)/|AB|² places the foot at
    /// A + a·(B − A), which is written to xk, yk. Returns -1 when A and B coincide (outputs
    /// untouched), 0 when the foot lies on the segment (a in [0,1] with a tiny tolerance), else 1.
    /// Example: A(0,0), B(2,0), C(3,5) gives a = 6/4 = 1.5, foot (3,0), result 1.
    /// </summary>
    internal static int dcal_asi(double xa, double ya, double xb, double yb, double xc, double yc, double* xk, double* yk, int sw)
    {
        double a;
        int b;
        double c;
        double d = dcal_vec1(xa, ya, xb, yb, xa, ya, xc, yc);
        c = (xa - xb) * (xa - xb) + (ya - yb) * (ya - yb);
        if (fabs(c) < 1E-10)
        {
            b = -1;
        }
        else
        {
            a = d / c;
            *xk = xa * (1 - a) + a * xb;
            *yk = ya * (1 - a) + a * yb;
            if (a < 1.000000001 && a > -1E-09)
            {
                b = 0;
            }
            else
            {
                // With sw 1 and the foot off the segment, xk is overwritten with how far outside
                // the segment it lies, in units of segment length: |a| before A or a − 1 past B.
                // yk still holds the foot's y. In the example above xk becomes 0.5.
                if (sw == 1)
                {
                    if (a < 0)
                    {
                        *xk = fabs(a);
                    }
                    else
                    {
                        *xk = a - 1;
                    }
                }
                b = 1;
            }
        }
        return b;
    }
    /// <summary>
    /// Angle at the base point (bx,by) from the direction to (xb,yb) to the direction to (xa,ya),
    /// counter-clockwise in a y-up frame, in radians within [0, 2π). Both atan2 results are first
    /// moved into [0, 2π) and the difference is wrapped once. With the base at the origin, A(0,1)
    /// and B(1,0) give π/2; swapping A and B gives 3π/2.
    /// </summary>
    internal static double jcal_rad(double bx, double by, double xa, double ya, double xb, double yb)
    {
        double a, b, c;
        double d = 6.283185307179586;
        c = atan2(ya - by, xa - bx);
        b = atan2(yb - by, xb - bx);
        if (c < 0)
        {
            c = c + d;
        }
        if (b < 0)
        {
            b = b + d;
        }
        a = c - b;
        if (a < 0)
        {
            a = a + d;
        }
        double e = a;
        return e;
    }
    /// <summary>
    /// The z component of the cross product of A→B and C→D: zero when the vectors are parallel, and
    /// its sign tells which way CD turns relative to AB.
    /// </summary>
    internal static double dcal_vec2(double xa, double ya, double xb, double yb, double xc, double yc, double xd, double yd)
    {
        double a = (xb - xa) * (yd - yc) - (yb - ya) * (xd - xc);
        return a;
    }
    /// <summary>
    /// Intersects the infinite lines AB and CD. b is the parameter along AB and a the parameter
    /// along CD, each a ratio of cross products. i always equals −e, so the single near-zero check
    /// on e catches parallel or degenerate lines, which return -1 with (xk,yk) left at (0,0).
    /// Otherwise the result is a bit mask: 1 if the crossing is off segment AB, 2 if it is off CD,
    /// 0 when the segments really cross. Example: A(0,0), B(2,0), C(1,−1), D(1,1) gives e = 4, b =
    /// 2/4, a = −2/−4, point (1,0), result 0.
    /// </summary>
    internal static int dcal_ktn(double xa, double ya, double xb, double yb, double xc, double yc, double xd, double yd, double* xk, double* yk)
    {
        double a, b;
        int c, d;
        double e = dcal_vec2(xa, ya, xb, yb, xc, yc, xd, yd);
        double f, h;
        double i = dcal_vec2(xc, yc, xd, yd, xa, ya, xb, yb);
        h = dcal_vec2(xa, ya, xc, yc, xc, yc, xd, yd);
        f = dcal_vec2(xc, yc, xa, ya, xa, ya, xb, yb);
        *xk = 0;
        *yk = 0;
        if (fabs(e) < 1E-10)
        {
            d = -1;
        }
        else
        {
            b = h / e;
            a = f / i;
            // The point is computed from whichever parameter is smaller in magnitude, that is from
            // the nearer start point, so a large extrapolation does not magnify rounding error. In
            // exact arithmetic both formulas give the same point.
            if (fabs(b) <= fabs(a))
            {
                *xk = xa * (1 - b) + b * xb;
                *yk = ya * (1 - b) + b * yb;
            }
            else
            {
                *xk = xc * (1 - a) + a * xd;
                *yk = yc * (1 - a) + a * yd;
            }
            c = 0;
            if (b < 0 || b > 1)
            {
                c = c + 1;
            }
            if (a < 0 || a > 1)
            {
                c = c + 2;
            }
            d = c;
        }
        return d;
    }
    /// <summary>
    /// Returns the point at distance rl from B on the perpendicular to AB. Simplified, xk = xb +
    /// (rl/|AB|)·(ya − yb) and yk = yb + (rl/|AB|)·(xb − xa): AB turned 90° counter-clockwise
    /// (y-up) and scaled to length rl. A negative rl goes to the other side. Example: A(0,0),
    /// B(2,0), rl 1 gives (2,1). Returns -1 without writing the outputs when A and B coincide.
    /// </summary>
    internal static int jcal_vrt(double xa, double ya, double xb, double yb, double rl, double* xk, double* yk)
    {
        double a;
        int b;
        double c = sqrt((xa - xb) * (xa - xb) + (ya - yb) * (ya - yb));
        if (fabs(c) < 1E-10)
        {
            b = -1;
        }
        else
        {
            a = rl / c;
            *xk = xb * (1 - a) + a * (xb - yb + ya);
            *yk = yb * (1 - a) + a * (yb - xa + xb);
            b = 0;
        }
        return b;
    }
    /// <summary>
    /// Extends AB past B by rl: the parameter (|AB| + rl)/|AB|, applied from A, lands rl beyond B
    /// on the same line, or before B if rl is negative. Example: A(0,0), B(2,0), rl 1 gives
    /// parameter 1.5 and point (3,0). Returns -1, outputs untouched, for a zero-length AB.
    /// </summary>
    internal static int jcal_hrz(double xa, double ya, double xb, double yb, double rl, double* xk, double* yk)
    {
        double a;
        double b = sqrt((xa - xb) * (xa - xb) + (ya - yb) * (ya - yb));
        int c;
        if (fabs(b) < 1E-10)
        {
            c = -1;
        }
        else
        {
            a = (b + rl) / b;
            *xk = xa * (1 - a) + a * xb;
            *yk = ya * (1 - a) + a * yb;
            c = 0;
        }
        return c;
    }
    /// <summary>
    /// Winding-angle test of the point (mx, l) against an outline. The outline's x values sit at
    /// offset 8 of 24-byte CPointD entries and its y values come from the separate yyy array. For
    /// each edge, the change in direction from the test point is wrapped into [−π, π] and summed. A
    /// total magnitude near 2π (point enclosed once) gives false, near 0 gives true, anything else
    /// false. Both LRsw directions read entries 0 through acnt, so the arrays need acnt + 1
    /// entries, and the outline is closed only when entry acnt repeats entry 0.
    /// </summary>
    internal static bool kchk_naigai(double mx, double my, CPointD* a, double* yyy, int acnt, int LRsw)
    {
        double b, c;
        int d, e;
        double f, h;
        bool i;
        int k;
        // The test point's y is not my itself but a fixed constant minus my, so yyy must hold y
        // values in that same frame.
        double l = 134217728 - my;
        c = 0;
        e = 0;
        while (e < acnt)
        {
            // LRsw 0 walks the edges forwards (d = 0..acnt−1 to d+1); any other value walks
            // backwards from acnt down to 1, toward d−1. The direction only flips the sign of the
            // sum, which fabs removes afterwards.
            if (LRsw == 0)
            {
                d = e;
                k = d + 1;
            }
            else
            {
                d = acnt - e;
                k = d - 1;
            }
            h = atan2(*(double*)((nint)yyy + d * 8) - l, *(double*)((nint)a + d * 24 + 8) - mx);
            if (h < 0)
            {
                h = 6.283185307179586 + h;
            }
            f = atan2(*(double*)((nint)yyy + k * 8) - l, *(double*)((nint)a + k * 24 + 8) - mx);
            if (f < 0)
            {
                f = 6.283185307179586 + f;
            }
            b = h - f;
            // Each step is taken the shorter way round the test point, so the sum counts how many
            // full turns the outline makes about it.
            if (b < -3.141592653589793)
            {
                b = b + 6.283185307179586;
            }
            if (b > 3.141592653589793)
            {
                b = b - 6.283185307179586;
            }
            c = c + b;
            e = e + 1;
        }
        c = fabs(c);
        if (fabs(c - 6.283185307179586) < 0.001)
        {
            i = false;
        }
        else if (fabs(c - 0) < 0.001)
        {
            i = true;
        }
        else
        {
            i = false;
        }
        return i;
    }
    /// <summary>
    /// Replaces every line-feed byte (10) in the first lwk bytes with 0, which cuts the text at its
    /// first newline. It then forces the buffer's final byte to 0 so the text is terminated even
    /// when no newline was present. lwk must be at least 1, or that last write lands before the
    /// buffer.
    /// </summary>
    internal static void strcheck(sbyte* wk, int lwk)
    {
        int a = 0;
        while (a < lwk)
        {
            if (*(sbyte*)((nint)wk + a) == 10)
            {
                *(sbyte*)((nint)wk + a) = 0;
            }
            a = a + 1;
        }
        *(sbyte*)((nint)wk + (lwk - 1)) = 0;
    }
    /// <summary>
    /// Parses space- or comma-separated decimal numbers from wk into dat as doubles and into idt as
    /// truncated ints. Returns how many were found, or -1 for an empty string. The terminating zero
    /// at wk[h] is overwritten with a space so the last number is flushed by the separator logic,
    /// and the buffer stays unterminated afterwards. dat needs one slot beyond the count, since the
    /// next slot is always zeroed. Example: "12,-3.5" gives dat {12, −3.5}, idt {12, −3} and result
    /// 2.
    /// </summary>
    internal static int Data_Dvt(sbyte* wk, double* dat, int* idt)
    {
        int a, b;
        double c;
        int d, e, f;
        int h = (int)strlen(wk);
        int i;
        if (h < 1)
        {
            i = -1;
        }
        else
        {
            a = 0;
            *(double*)((nint)dat + a * 8) = 0;
            e = 0;
            f = 1;
            c = 1;
            *(sbyte*)((nint)wk + h) = 32;
            d = 0;
            while (d <= h)
            {
                b = *(sbyte*)((nint)wk + d);
                // CR and LF are skipped without ending the number, so digits split across them
                // join into one value.
                switch (b)
                {
                    case 13:
                    {
                        d = d + 1;
                        continue;
                    }

                    case 10:
                    {
                        d = d + 1;
                        continue;
                    }
                }

                if (b == 32 || b == 44)
                {
                    // e records whether the current token has a digit yet, so repeated separators
                    // make no empty entries. The sign and fraction state (f, c) survive such
                    // skipped separators, so a lone '-' applies to the next number.
                    if (e == 0)
                    {
                        d = d + 1;
                        continue;
                    }
                    *(double*)((nint)dat + a * 8) = *(double*)((nint)dat + a * 8) * f;
                    *(int*)((nint)idt + a * 4) = (int)(*(double*)((nint)dat + a * 8));
                    a = a + 1;
                    *(double*)((nint)dat + a * 8) = 0;
                    e = 0;
                    f = 1;
                    c = 1;
                }
                else if (b == 45)
                {
                    // The sign is applied only when the number ends, so a '-' anywhere inside a
                    // token makes it negative. Characters other than separators, '-', '.' and
                    // digits are ignored; this includes bytes above 127, which are negative as
                    // sbyte.
                    f = -1;
                }
                else if (b == 46)
                {
                    c = 0.1;
                }
                else if (b >= 48 && b <= 57)
                {
                    // c above 0.5 means no '.' has been seen yet, so the digit is shifted in.
                    // After '.', c holds the place value (0.1, 0.01, ...) of the next fractional
                    // digit. For "3.5": 3, then '.', then 3 + 5·0.1 = 3.5, and c becomes 0.01.
                    if (c > 0.5)
                    {
                        *(double*)((nint)dat + a * 8) = *(double*)((nint)dat + a * 8) * 10 + b - 48;
                    }
                    else
                    {
                        *(double*)((nint)dat + a * 8) = *(double*)((nint)dat + a * 8) + (b - 48) * c;
                        c = c * 0.1;
                    }
                    if (e == 0)
                    {
                        e = 1;
                    }
                }

                d = d + 1;
            }
            i = a;
        }
        return i;
    }
    /// <summary>
    /// Rounds value to kt decimal places, half away from zero. The magnitude is scaled by 10^kt,
    /// raised by 0.5 plus a tiny nudge, floored, scaled back, and the sign is restored. Zero
    /// returns at once, which also keeps log10 away from 0. A negative kt rounds to tens, hundreds
    /// and so on.
    /// </summary>
    internal static double ymarume(double value, double kt)
    {
        double a;
        int b;
        double c;
        if (value == 0)
        {
            c = 0;
        }
        else
        {
            b = 0;
            if (value < 0)
            {
                b = 1;
                value = -value;
            }
            a = pow(10, kt);
            value = value * a;
            // The nudge, 10 to the power −(15 − integer part of log10 v), sits near the last
            // significant digit of a double that size. A product that should be exactly .5 but was
            // computed a hair below therefore still rounds up. For 2.345 with kt 2, the scaled
            // value is near 234.5 and log10 gives 2, so the nudge is 1e-13 and the result is 2.35.
            value = value + 0.5 + 1 / pow(10, 15 - (int)log10(value));
            value = floor(value);
            value = value / a;
            if (b == 1)
            {
                value = -value;
            }
            c = value;
        }
        return c;
    }
    /// <summary>
    /// Computes the start point and angle for a run of ndt characters, each hight long, centred
    /// along segment A-B and shifted sideways by dl. The y inputs grow downward: the segment angle
    /// is atan2(ya − yb, xb − xa), and the local offset (e along, dl across), with e half the spare
    /// length, is rotated by that angle. xk and yk receive the start point and rd the angle in
    /// degrees. Example: A(0,0), B(10,0), hight 2, ndt 3, dl 0 gives e = (10 − 6)/2 = 2, point
    /// (2,0) and rd 0.
    /// </summary>
    internal static void p_contdrw(double xa, double yaa, double xb, double ybb, double dat, int idt, int ndt, double hight, double dl, double* xk, double* yk, double* rd)
    {
        double a, b;
        double c = ybb;
        b = yaa;
        double d, e, f, h, i;
        int k = ndt;
        i = hight * k;
        h = sqrt((xa - xb) * (xa - xb) + (c - b) * (c - b));
        e = (h - i) / 2;
        a = 0;
        d = 0;
        // For a zero-length segment or a zero offset the guard leaves that angle at 0 instead of
        // calling atan2 with both arguments zero.
        if (fabs(xa - xb) > 1E-10 || fabs(c - b) > 1E-10)
        {
            a = atan2(b - c, xb - xa);
        }
        // e is negative when the text is longer than the segment, which puts the start point
        // before A.
        if (fabs(dl) > 1E-10 || fabs(e) > 1E-10)
        {
            d = atan2(dl, e);
        }
        f = sqrt(dl * dl + e * e);
        *xk = xa + f * cos(d + a);
        *yk = yaa - f * sin(d + a);
        *rd = a * 180 / 3.141592653589793;
    }
    /// <summary>
    /// Comb sort on the paired arrays, ordering by x then y, followed by an in-place pass that
    /// drops repeated (x, y) pairs and stores the new length in *cntp. The gap shrinks by a factor
    /// of 1.3 each pass (20 gives 15, 11, 8, 6, 4, 3, 2, 1), and gaps of 9 or 10 become 11. The
    /// sort ends only after a gap-1 pass with no swaps. An empty input leaves *cntp at 0.
    /// </summary>
    internal static void sort_xy(int* xx, int* yy, int* cntp)
    {
        int a, b;
        int c = *cntp;
        while (true)
        {
            c = (int)(c / 1.3);
            if (c < 1)
            {
                c = 1;
            }
            else if (c == 9 || c == 10)
            {
                c = 11;
            }
            int d;
            int e = 0;
            a = 0;
            while (a < *cntp - c)
            {
                b = a + c;
                if (*(int*)((nint)xx + a * 4) < *(int*)((nint)xx + b * 4))
                {
                    a = a + 1;
                    continue;
                }
                // Equal x with a y that is not greater counts as already in order, so equal pairs
                // are never swapped.
                if (*(int*)((nint)xx + a * 4) == *(int*)((nint)xx + b * 4) && *(int*)((nint)yy + a * 4) <= *(int*)((nint)yy + b * 4))
                {
                    a = a + 1;
                    continue;
                }
                d = *(int*)((nint)xx + a * 4);
                *(int*)((nint)xx + a * 4) = *(int*)((nint)xx + b * 4);
                *(int*)((nint)xx + b * 4) = d;
                d = *(int*)((nint)yy + a * 4);
                *(int*)((nint)yy + a * 4) = *(int*)((nint)yy + b * 4);
                *(int*)((nint)yy + b * 4) = d;
                e = e + 1;
                a = a + 1;
            }
            if (e == 0 && c == 1)
            {
                break;
            }
        }
        // b is the write position for the next kept pair. Each entry is compared only with the
        // last kept one, which is enough once the sort has made duplicates adjacent:
        // (1,2),(1,2),(3,4) becomes two entries.
        b = *cntp > 0 ? 1 : 0;
        a = 1;
        while (a < *cntp)
        {
            if (*(int*)((nint)xx + (b - 1) * 4) == *(int*)((nint)xx + a * 4) && *(int*)((nint)yy + (b - 1) * 4) == *(int*)((nint)yy + a * 4))
            {
                a = a + 1;
                continue;
            }
            *(int*)((nint)xx + b * 4) = *(int*)((nint)xx + a * 4);
            *(int*)((nint)yy + b * 4) = *(int*)((nint)yy + a * 4);
            b = b + 1;
            a = a + 1;
        }
        *cntp = b;
    }
    /// <summary>
    /// Binary search for (sx, sy) in arrays ordered as sort_xy leaves them (x, then y). Returns the
    /// index of the match. When there is no match it returns the last probed index instead, so
    /// callers must compare xx and yy at the result themselves. An entry is read before any range
    /// test, so cntp must be at least 1.
    /// </summary>
    internal static int search_point2(int sx, int sy, int* xx, int* yy, int cntp)
    {
        int a, b;
        int c = 0;
        b = cntp - 1;
        while (true)
        {
            a = (int)((c + b) * 0.5);
            if (*(int*)((nint)xx + a * 4) == sx && *(int*)((nint)yy + a * 4) == sy)
            {
                break;
            }
            if (c >= b)
            {
                break;
            }
            if (*(int*)((nint)xx + a * 4) == sx)
            {
                // When the probe lies past the target, the upper bound moves to the probe, or one
                // below it if it already sits there; the lower bound moves up the same way.
                // Example: x values {1,2,3} and target x 3 probe indexes 1, 1 and 2, found at 2.
                // Target x 4 ends at index 2 with no match.
                if (*(int*)((nint)yy + a * 4) > sy)
                {
                    if (b == a)
                    {
                        b = a - 1;
                    }
                    else
                    {
                        b = a;
                    }
                }
                else if (*(int*)((nint)yy + a * 4) < sy)
                {
                    if (c == a)
                    {
                        c = a + 1;
                    }
                    else
                    {
                        c = a;
                    }
                }
            }
            else if (*(int*)((nint)xx + a * 4) > sx)
            {
                if (b == a)
                {
                    b = a - 1;
                }
                else
                {
                    b = a;
                }
            }
            else if (c == a)
            {
                c = a + 1;
            }
            else
            {
                c = a;
            }
        }
        int d = a;
        return d;
    }
    /// <summary>
    /// Comb sort with the same gap rule as sort_xy. It reorders only the index array kk1, so that
    /// ansxy[kk1[0]], ansxy[kk1[1]], ... ascend; ansxy itself is not moved. Positions within 1e-10
    /// of each other count as equal and stay in place.
    /// </summary>
    internal static void sort_xyh(int cnt, double* ansxy, int* kk1)
    {
        int a = cnt;
        while (true)
        {
            a = (int)(a / 1.3);
            if (a < 1)
            {
                a = 1;
            }
            else if (a == 9 || a == 10)
            {
                a = 11;
            }
            int b, c;
            int d = 0;
            b = 0;
            while (b < cnt - a)
            {
                c = b + a;
                if (*(double*)((nint)ansxy + *(int*)((nint)kk1 + b * 4) * 8) < *(double*)((nint)ansxy + *(int*)((nint)kk1 + c * 4) * 8))
                {
                    b = b + 1;
                    continue;
                }
                if (fabs(*(double*)((nint)ansxy + *(int*)((nint)kk1 + b * 4) * 8) - *(double*)((nint)ansxy + *(int*)((nint)kk1 + c * 4) * 8)) < 1E-10)
                {
                    b = b + 1;
                    continue;
                }
                int e = *(int*)((nint)kk1 + b * 4);
                *(int*)((nint)kk1 + b * 4) = *(int*)((nint)kk1 + c * 4);
                *(int*)((nint)kk1 + c * 4) = e;
                d = d + 1;
                b = b + 1;
            }
            if (d == 0 && a == 1)
            {
                break;
            }
        }
    }
    /// <summary>
    /// Estimates a height at position xy from samples (positions in ansxy, heights in ansh). It
    /// adds into a running total that starts at h, with *slp as a weight sum and *n_ct as a
    /// counter, both kept by the caller across calls. With no samples it returns h. Samples are
    /// reached through a sorted index array and never moved. Near an end or between two samples,
    /// heights at or below wlevel are added or interpolated and those above it are skipped. An
    /// exact hit returns that sample's height alone and sets *n_ct to -1.
    /// </summary>
    internal static double Cal_VHH(int cnt, double* ansxy, double* ansh, double xy, double h, double* slp, int* n_ct, double wlevel)
    {
        int* a;
        double b;
        int c;
        double d;
        int e;
        double f, i, k, l, n;
        double p = 0;
        b = h;
        if (cnt < 1)
        {
            n = h;
        }
        else
        {
            // When a count's byte size would not fit in 32 bits, -1 is passed as the size rather
            // than a wrapped small value. A null result ends the process through exit(1).
            int r = cnt;
            int s;
            if ((uint)r <= 1073741823)
            {
                s = r * 4;
            }
            else
            {
                s = -1;
            }
            a = (int*)OperatorNew((uint)s);
            if (a == null)
            {
                exit(1);
            }
            c = 0;
            while (c < cnt)
            {
                *(int*)((nint)a + c * 4) = c;
                c = c + 1;
            }
            sort_xyh(cnt, ansxy, a);
            // At or beyond either end of the range, the end sample's height is added and *n_ct is
            // raised, but only while no weight has been gathered (*slp near 0) and that height is
            // at or below wlevel.
            if (xy < *(double*)((nint)ansxy + *(int*)((nint)a + unchecked(4 * 0)) * 8) + 1E-10)
            {
                if (*slp < 1E-10 && *(double*)((nint)ansh + *(int*)((nint)a + unchecked(4 * 0)) * 8) < wlevel + 1E-10)
                {
                    b = b + *(double*)((nint)ansh + *(int*)((nint)a + unchecked(4 * 0)) * 8);
                    *n_ct = *n_ct + 1;
                }
                ild(a);
                n = b;
            }
            else if (xy > *(double*)((nint)ansxy + *(int*)((nint)a + (cnt - 1) * 4) * 8) - 1E-10)
            {
                if (*slp < 1E-10 && *(double*)((nint)ansh + *(int*)((nint)a + (cnt - 1) * 4) * 8) < wlevel + 1E-10)
                {
                    b = b + *(double*)((nint)ansh + *(int*)((nint)a + (cnt - 1) * 4) * 8);
                    *n_ct = *n_ct + 1;
                }
                ild(a);
                n = b;
            }
            else
            {
                c = 0;
                // c stops at the first sorted sample that is not left of xy (within 1e-10).
                // Because xy lies strictly inside the range here, c is at least 1 and c − 1 is a
                // valid left neighbour.
                while (xy > *(double*)((nint)ansxy + *(int*)((nint)a + c * 4) * 8) + 1E-10 && c < cnt - 1)
                {
                    c = c + 1;
                }
                if (fabs(xy - *(double*)((nint)ansxy + *(int*)((nint)a + c * 4) * 8)) < 1E-10)
                {
                    b = *(double*)((nint)ansh + *(int*)((nint)a + c * 4) * 8);
                    *n_ct = -1;
                    ild(a);
                    n = b;
                }
                else
                {
                    l = xy;
                    k = *(double*)((nint)ansxy + *(int*)((nint)a + c * 4) * 8);
                    d = *(double*)((nint)ansxy + *(int*)((nint)a + (c - 1) * 4) * 8);
                    i = *(double*)((nint)ansh + *(int*)((nint)a + c * 4) * 8);
                    f = *(double*)((nint)ansh + *(int*)((nint)a + (c - 1) * 4) * 8);
                    // If the two neighbours share a position, e walks left to the first sample
                    // that is not right of xy, and that sample's position and height replace the
                    // left neighbour.
                    if (fabs(k - d) < 1E-10)
                    {
                        e = c - 1;
                        while (xy < *(double*)((nint)ansxy + *(int*)((nint)a + e * 4) * 8) && e > 0)
                        {
                            e = e - 1;
                        }
                        d = *(double*)((nint)ansxy + *(int*)((nint)a + e * 4) * 8);
                        f = *(double*)((nint)ansh + *(int*)((nint)a + e * 4) * 8);
                    }
                    if (fabs(k - d) < 1E-10)
                    {
                        if (*slp < 1E-10 && *(double*)((nint)ansh + *(int*)((nint)a + (cnt - 1) * 4) * 8) < wlevel + 1E-10)
                        {
                            b = b + i;
                            *n_ct = *n_ct + 1;
                        }
                    }
                    else if (!(f > wlevel + 1E-10 && i > wlevel + 1E-10))
                    {
                        // When only one neighbour lies above wlevel, the other neighbour's height
                        // is added while *slp is still near 0. When both lie above it, nothing is
                        // added.
                        if (f > wlevel + 1E-10)
                        {
                            if (*slp < 1E-10)
                            {
                                b = b + i;
                                *n_ct = *n_ct + 1;
                            }
                        }
                        else if (i > wlevel + 1E-10)
                        {
                            if (*slp < 1E-10)
                            {
                                b = b + f;
                                *n_ct = *n_ct + 1;
                            }
                        }
                        else
                        {
                            // When both neighbours are at or below wlevel, the first weighted term
                            // resets the total to 0, dropping h and any plain heights added
                            // earlier. Each term is the linear interpolation weighted by one over
                            // the distance to the nearer neighbour, and that weight is added to
                            // *slp. Example: neighbours at 0 and 10 with heights 2 and 4 and xy 3
                            // give interpolation 2.6 and weight 1/3, adding about 0.867.
                            if (*slp < 1E-10)
                            {
                                b = 0;
                            }
                            if (fabs(k - l) > fabs(d - l))
                            {
                                p = 1 / fabs(d - l);
                            }
                            else
                            {
                                p = 1 / fabs(k - l);
                            }
                            b = b + ((l - d) * (i - f) / (k - d) + f) * p;
                            *slp = *slp + p;
                        }
                    }

                    ild(a);
                    n = b;
                }
            }
        }
        return n;
    }
    /// <summary>
    /// Maps palette numbers 1 through 14 to fixed colour values, and any other number to a default
    /// value. Number 13 depends on sw and returns the same two values that ViewGetHeightColor uses
    /// for heights outside its bands.
    /// </summary>
    internal static uint ViewGetPaletteColor(CMild_WinView* a, int no, int sw)
    {
        uint b;
        if (no == 1)
        {
            b = 255;
        }
        else if (no == 2)
        {
            b = 65535;
        }
        else if (no == 3)
        {
            b = 65280;
        }
        else if (no == 4)
        {
            b = 16776960;
        }
        else if (no == 5)
        {
            b = 16711680;
        }
        else if (no == 6)
        {
            b = 16711935;
        }
        else if (no == 7)
        {
            b = 8388800;
        }
        else if (no == 8)
        {
            b = 4227264;
        }
        else if (no == 9)
        {
            b = 33023;
        }
        else if (no == 10)
        {
            b = 8437888;
        }
        else if (no == 11)
        {
            b = 16744448;
        }
        else if (no == 12)
        {
            b = 16728192;
        }
        else if (no == 13)
        {
            if (sw == 0)
            {
                b = 16777215;
            }
            else
            {
                b = 0;
            }
        }
        else if (no == 14)
        {
            b = 12632256;
        }
        else
        {
            b = 8421504;
        }
        return b;
    }
    /// <summary>
    /// hgrd holds 16-byte bands of two doubles each. A document int at offset 500 picks the mode.
    /// Zero gives a continuous gradient over the first doubles of bands 0 to 4. Any other value
    /// uses the palette number stored for bands 0 to 3, read as shorts at document offsets 800 to
    /// 806. Heights matching no band get a fallback colour chosen by sw.
    /// </summary>
    internal static uint ViewGetHeightColor(CMild_WinView* a, double h, HeightBand* hgrd, int sw)
    {
        int b;
        uint c;
        CMild_WinDoc* d = ViewGetDocument(a);
        if (*(int*)((nint)d + 500) == 0)
        {
            // In gradient mode the value runs from 0xFF0000 at boundary 0 through 0xFFFF00,
            // 0x00FF00 and 0x00FFFF to 0x0000FF at boundary 4. One byte ramps in each interval, so
            // neighbouring intervals meet exactly at each boundary. In COLORREF byte order this is
            // blue through cyan, green and yellow to red.
            if (h < *(double*)((nint)hgrd + 16 * 0 + 8 * 0) || h > *(double*)((nint)hgrd + 16 * 4 + 8 * 0))
            {
                if (sw == 0)
                {
                    c = 0;
                }
                else
                {
                    c = 16777215;
                }
            }
            else if (h > *(double*)((nint)hgrd + 16 * 3 + 8 * 0) - 0.0001)
            {
                // The fraction through the interval is scaled to 0–255 and clamped, because the
                // 0.0001 tolerance lets h fall slightly below the interval's lower boundary.
                // Example: boundaries 100 and 200 with h 150 give 255 − 127 = 128, so the colour
                // is 0x0080FF.
                b = 255 - (int)((h - *(double*)((nint)hgrd + 16 * 3 + 8 * 0)) / (*(double*)((nint)hgrd + 16 * 4 + 8 * 0) - *(double*)((nint)hgrd + 16 * 3 + 8 * 0)) * 255);
                if (b < 0)
                {
                    b = 0;
                }
                else if (b > 255)
                {
                    b = 255;
                }
                c = (uint)(byte)b << 8 | 255;
            }
            else if (h > *(double*)((nint)hgrd + 16 * 2 + 8 * 0) - 0.0001)
            {
                b = (int)((h - *(double*)((nint)hgrd + 16 * 2 + 8 * 0)) / (*(double*)((nint)hgrd + 16 * 3 + 8 * 0) - *(double*)((nint)hgrd + 16 * 2 + 8 * 0)) * 255);
                if (b < 0)
                {
                    b = 0;
                }
                else if (b > 255)
                {
                    b = 255;
                }
                c = (byte)b | 65280u;
            }
            else if (h > *(double*)((nint)hgrd + 16 + 8 * 0) - 0.0001)
            {
                b = 255 - (int)((h - *(double*)((nint)hgrd + 16 + 8 * 0)) / (*(double*)((nint)hgrd + 16 * 2 + 8 * 0) - *(double*)((nint)hgrd + 16 + 8 * 0)) * 255);
                if (b < 0)
                {
                    b = 0;
                }
                else if (b > 255)
                {
                    b = 255;
                }
                c = (uint)(byte)b << 16 | 65280;
            }
            else
            {
                b = (int)((h - *(double*)((nint)hgrd + 16 * 0 + 8 * 0)) / (*(double*)((nint)hgrd + 16 + 8 * 0) - *(double*)((nint)hgrd + 16 * 0 + 8 * 0)) * 255);
                if (b < 0)
                {
                    b = 0;
                }
                else if (b > 255)
                {
                    b = 255;
                }
                c = (uint)(byte)b << 8 | 16711680;
            }
        }
        else if (h > *(double*)((nint)hgrd + 16 * 0 + 8 * 0) - 0.0001 && h < *(double*)((nint)hgrd + 16 * 0 + 8) + 0.0001)
        {
            // Palette mode tests bands 0 to 3 in order, using both doubles of each band as an
            // inclusive range with tolerance, so the first band containing h wins when ranges
            // overlap.
            c = ViewGetPaletteColor(a, *(short*)((nint)d + 800 + 2 * 0), sw);
        }
        else if (h > *(double*)((nint)hgrd + 16 + 8 * 0) - 0.0001 && h < *(double*)((nint)hgrd + 24) + 0.0001)
        {
            c = ViewGetPaletteColor(a, *(short*)((nint)d + 802), sw);
        }
        else if (h > *(double*)((nint)hgrd + 16 * 2 + 8 * 0) - 0.0001 && h < *(double*)((nint)hgrd + 16 * 2 + 8) + 0.0001)
        {
            c = ViewGetPaletteColor(a, *(short*)((nint)d + 800 + 2 * 2), sw);
        }
        else if (h > *(double*)((nint)hgrd + 16 * 3 + 8 * 0) - 0.0001 && h < *(double*)((nint)hgrd + 16 * 3 + 8) + 0.0001)
        {
            c = ViewGetPaletteColor(a, *(short*)((nint)d + 800 + 2 * 3), sw);
        }
        else if (sw == 0)
        {
            c = 0;
        }
        else
        {
            c = 16777215;
        }
        return c;
    }
    /// <summary>
    /// Gets the count from the document's CAveArea collection at offset 1192 and draws each entry
    /// in index order with ViewDrawAveAreaLine. The grid counts and sw are forwarded, and 4 is
    /// passed as the final argument.
    /// </summary>
    internal static void ViewDrawAveAreaLines(CMild_WinView* a, CDC* pDC, int cntx, int cnty, int sw)
    {
        int b, c;
        CMild_WinDoc* d = ViewGetDocument(a);
        c = CAveArea_GetCount((CAveArea*)((nint)d + 1192));
        b = 0;
        while (b < c)
        {
            ViewDrawAveAreaLine(a, pDC, cntx, cnty, b, sw, 4);
            b = b + 1;
        }
    }
    internal static int DCRectangle(CDC* a, tagRECT* lpRect)
    {
        // The RECT fields are read in Win32 order (left, top, right, bottom) from four consecutive
        // ints.
        int b = Rectangle(*(int*)((nint)a + 4), *(int*)lpRect, *(int*)((nint)lpRect + 4), *(int*)((nint)lpRect + 8), *(int*)((nint)lpRect + 12));
        return b;
    }
    internal static int hst(CDC* a, int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4)
    {
        // Arc, like Chord below, takes the bounding rectangle first and then the points that set
        // where the curve starts and ends.
        int b = Arc(*(int*)((nint)a + 4), x1, y1, x2, y2, x3, y3, x4, y4);
        return b;
    }
    internal static int DCRectangle(CDC* a, int x1, int y1, int x2, int y2)
    {
        int b = Rectangle(*(int*)((nint)a + 4), x1, y1, x2, y2);
        return b;
    }
    internal static int hsu(CDC* a, int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4)
    {
        int b = Chord(*(int*)((nint)a + 4), x1, y1, x2, y2, x3, y3, x4, y4);
        return b;
    }
    internal static int hsv(CDC* a, int x, int y, uint crColor)
    {
        // Unlike SetPixel, SetPixelV reports only success and not the colour actually set.
        int b = SetPixelV(*(int*)((nint)a + 4), x, y, crColor);
        return b;
    }
    internal static CRuntimeClass* hsw()
    {
        CRuntimeClass* a = DialogGetThisClass();
        return a;
    }
    internal static void CMojiDlg_DoDataExchange(CMojiDlg* a, CDataExchange* pDX)
    {
        // The base exchange runs first. Then control 1119 is bound to the string member at offset
        // 180 and control 1040 to the double at 184, which DDX_Text converts as a number. Control
        // 3 is attached to the window member at offset 192.
        WndDoDataExchange((CWnd*)a, pDX);
        DDX_Text(pDX, 1119, (ATL.CString*)((nint)a + 180));
        DDX_Text(pDX, 1040, (double*)((nint)a + 184));
        DDX_Control(pDX, 3, (CWnd*)((nint)a + 192));
    }
    internal static AFX_MSGMAP* CMojiDlg_GetMessageMap(CMojiDlg* a)
    {
        // The instance is not consulted; every CMojiDlg gets the same static map.
        AFX_MSGMAP* b = CMojiDlg_GetThisMessageMap();
        return b;
    }
    internal static void htg(CMojiDlg* a)
    {
        // The owning view pointer is held as a 32-bit int at offset 168, so it must be set before
        // this runs. Control 1119 is filled from the document's string at offset 372.
        CMild_WinDoc* b = ViewGetDocument((CMild_WinView*)*(int*)((nint)a + 168));
        WndSetDlgItemText((CWnd*)a, 1119, StringGetString((ATL.CSimpleString*)((nint)b + 372)));
    }
    /// <summary>
    /// Two doubles, zeroed by the default constructor or set from DatX and DatY by the second one.
    /// </summary>
    internal static CPointPF* CPointPF_Construct(CPointPF* a)
    {
        *(double*)a = 0;
        *(double*)((nint)a + 8) = 0;
        return a;
    }
    internal static CPointPF* CPointPF_Construct(CPointPF* a, double DatX, double DatY)
    {
        *(double*)a = DatX;
        *(double*)((nint)a + 8) = DatY;
        return a;
    }
    internal static void htj(CPointPF* a)
    {
    }
    /// <summary>
    /// Releases the string member at offset 24 through StringDestruct.
    /// </summary>
    internal static void CLtype_Destruct(CLtype* a)
    {
        StringDestruct((ATL.CString*)((nint)a + 24));
    }
    internal static void CLayer_Destruct(CLayer* a)
    {
        StringDestruct((ATL.CString*)((nint)a + 16));
    }
    /// <summary>
    /// Four doubles followed by the int PNO at offset 32; both constructors write every field.
    /// </summary>
    internal static CDline* CDline_Construct(CDline* a)
    {
        *(double*)a = 0;
        *(double*)((nint)a + 8) = 0;
        *(double*)((nint)a + 16) = 0;
        *(double*)((nint)a + 24) = 0;
        *(int*)((nint)a + 32) = 0;
        return a;
    }
    internal static CDline* CDline_Construct(CDline* a, double XA, double YA, double XB, double YB, int PNO)
    {
        *(double*)a = XA;
        *(double*)((nint)a + 8) = YA;
        *(double*)((nint)a + 16) = XB;
        *(double*)((nint)a + 24) = YB;
        *(int*)((nint)a + 32) = PNO;
        return a;
    }
    internal static void CDline_Destruct(CDline* a)
    {
    }
    /// <summary>
    /// Two doubles followed by three ints at offsets 16, 20 and 24; both constructors write every
    /// field.
    /// </summary>
    internal static CPlline* CPlline_Construct(CPlline* a)
    {
        *(double*)a = 0;
        *(double*)((nint)a + 8) = 0;
        *(int*)((nint)a + 16) = 0;
        *(int*)((nint)a + 20) = 0;
        *(int*)((nint)a + 24) = 0;
        return a;
    }
    internal static CPlline* CPlline_Construct(CPlline* a, double XA, double YA, int PSW, int CSW, int PNO)
    {
        *(double*)a = XA;
        *(double*)((nint)a + 8) = YA;
        *(int*)((nint)a + 16) = PSW;
        *(int*)((nint)a + 20) = CSW;
        *(int*)((nint)a + 24) = PNO;
        return a;
    }
    internal static void CPlline_Destruct(CPlline* a)
    {
    }
    /// <summary>
    /// Three doubles followed by two ints at offsets 24 and 28; both constructors write every
    /// field.
    /// </summary>
    internal static CAploff* CAploff_Construct(CAploff* a)
    {
        *(double*)a = 0;
        *(double*)((nint)a + 8) = 0;
        *(double*)((nint)a + 16) = 0;
        *(int*)((nint)a + 24) = 0;
        *(int*)((nint)a + 28) = 0;
        return a;
    }
    internal static CAploff* CAploff_Construct(CAploff* a, double XA, double YA, double R, int PK, int PNO)
    {
        *(double*)a = XA;
        *(double*)((nint)a + 8) = YA;
        *(double*)((nint)a + 16) = R;
        *(int*)((nint)a + 24) = PK;
        *(int*)((nint)a + 28) = PNO;
        return a;
    }
    internal static void CAploff_Destruct(CAploff* a)
    {
    }
    /// <summary>
    /// Seven doubles followed by the int PNO at offset 56; both constructors write every field.
    /// </summary>
    internal static CDelips* CDelips_Construct(CDelips* a)
    {
        *(double*)a = 0;
        *(double*)((nint)a + 8) = 0;
        *(double*)((nint)a + 16) = 0;
        *(double*)((nint)a + 24) = 0;
        *(double*)((nint)a + 32) = 0;
        *(double*)((nint)a + 40) = 0;
        *(double*)((nint)a + 48) = 0;
        *(int*)((nint)a + 56) = 0;
        return a;
    }
    internal static CDelips* CDelips_Construct(CDelips* a, double XA, double YA, double A, double B, double C, double D, double E, int PNO)
    {
        *(double*)a = XA;
        *(double*)((nint)a + 8) = YA;
        *(double*)((nint)a + 16) = A;
        *(double*)((nint)a + 24) = B;
        *(double*)((nint)a + 32) = C;
        *(double*)((nint)a + 40) = D;
        *(double*)((nint)a + 48) = E;
        *(int*)((nint)a + 56) = PNO;
        return a;
    }
    internal static void CDelips_Destruct(CDelips* a)
    {
    }
    /// <summary>
    /// Zeros the six doubles and the int at 52, but sets the int at 48 to 1, unlike the other
    /// default constructors here, which zero every field.
    /// </summary>
    internal static CGcir* CGcir_Construct(CGcir* a)
    {
        *(double*)a = 0;
        *(double*)((nint)a + 8) = 0;
        *(double*)((nint)a + 16) = 0;
        *(double*)((nint)a + 24) = 0;
        *(double*)((nint)a + 32) = 0;
        *(double*)((nint)a + 40) = 0;
        *(int*)((nint)a + 48) = 1;
        *(int*)((nint)a + 52) = 0;
        return a;
    }
}
