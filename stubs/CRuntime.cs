// Stand-in for the C runtime the program linked in: the heap (malloc, free, operator new and
// delete), a few string and memory calls, the plot file's fclose, the clock, and the maths
// functions, which hand on to .NET's Math. The heap serves every block from one region mapped
// below 2 GiB, so that a pointer fits the program's 4-byte int slots.
global using static CRuntime;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

public static unsafe class CRuntime
{
    const int ProtReadWrite = 3, MapPrivateAnonymous = 0x22, MapFixedNoReplace = 0x100000;
    const uint RegionSize = 256u << 20;

    [DllImport("libc", SetLastError = true)]
    static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

    static byte* region;
    static uint top;
    static readonly Dictionary<int, uint> live = new Dictionary<int, uint>();
    static readonly Dictionary<uint, Stack<int>> freed = new Dictionary<uint, Stack<int>>();
    static readonly Dictionary<int, FileStream> files = new Dictionary<int, FileStream>();

    static void MapRegion()
    {
        for (long at = 0x10000000; at + RegionSize <= 0x80000000L; at += RegionSize)
        {
            IntPtr p = mmap((IntPtr)at, RegionSize, ProtReadWrite, MapPrivateAnonymous | MapFixedNoReplace, -1, IntPtr.Zero);
            if (p == (IntPtr)at)
            {
                region = (byte*)p;
                top = 16;
                return;
            }
        }
        throw new OutOfMemoryException("no room below 2 GiB for the heap");
    }

    /// <summary>Zeroed memory from the low region, in 16-byte steps; null when it cannot be had.</summary>
    public static void* malloc(uint size)
    {
        if (region == null)
        {
            MapRegion();
        }
        if (size > RegionSize)
        {
            return null;
        }
        uint rounded = (size + 15u) & ~15u;
        if (rounded == 0)
        {
            rounded = 16;
        }
        int block;
        if (freed.TryGetValue(rounded, out Stack<int> stack) && stack.Count > 0)
        {
            block = stack.Pop();
        }
        else if (RegionSize - top >= rounded)
        {
            block = (int)(region + top);
            top += rounded;
        }
        else if ((block = Reclaim(rounded)) == 0)
        {
            return null;
        }
        new Span<byte>((void*)block, (int)rounded).Clear();
        live[block] = rounded;
        return (void*)block;
    }

    /// <summary>When the region is used up: joins the free blocks that lie side by side, gives the
    /// last back to the region when it ends at the top, and serves the request from the first free
    /// block large enough, whose rest stays free, or else from the region (0 when neither has
    /// room).</summary>
    static int Reclaim(uint rounded)
    {
        var blocks = new List<(int At, uint Size)>();
        foreach (KeyValuePair<uint, Stack<int>> pair in freed)
        {
            foreach (int at in pair.Value)
            {
                blocks.Add((at, pair.Key));
            }
        }
        freed.Clear();
        blocks.Sort();
        var joined = new List<(int At, uint Size)>();
        foreach ((int At, uint Size) b in blocks)
        {
            if (joined.Count > 0 && joined[^1].At + joined[^1].Size == b.At)
            {
                joined[^1] = (joined[^1].At, joined[^1].Size + b.Size);
            }
            else
            {
                joined.Add(b);
            }
        }
        if (joined.Count > 0 && joined[^1].At + joined[^1].Size == (int)(region + top))
        {
            top -= joined[^1].Size;
            joined.RemoveAt(joined.Count - 1);
        }
        int block = 0;
        foreach ((int At, uint Size) b in joined)
        {
            if (block == 0 && b.Size >= rounded)
            {
                block = b.At;
                if (b.Size > rounded)
                {
                    Release(b.At + (int)rounded, b.Size - rounded);
                }
            }
            else
            {
                Release(b.At, b.Size);
            }
        }
        if (block == 0 && RegionSize - top >= rounded)
        {
            block = (int)(region + top);
            top += rounded;
        }
        return block;
    }

    /// <summary>Frees a block; freeing one that is not held is the heap corruption C would not report.</summary>
    public static void free(void* p)
    {
        if (p == null)
        {
            return;
        }
        if (!live.Remove((int)p, out uint size))
        {
            throw new InvalidOperationException("free of a block that is not allocated: 0x" + ((int)p).ToString("X"));
        }
        Release((int)p, size);
    }

    static void Release(int block, uint size)
    {
        if (!freed.TryGetValue(size, out Stack<int> stack))
        {
            freed[size] = stack = new Stack<int>();
        }
        stack.Push(block);
    }

    /// <summary>The number of blocks held, so that a leak or a double free can be seen.</summary>
    public static int HeapBlockCount => live.Count;

    public static uint BlockSize(void* p) => live.TryGetValue((int)p, out uint size) ? size : 0u;

    public static void* OperatorNew(uint size) => malloc(size);

    public static void ild(void* p) => free(p);

    public static void* memset(void* dest, int c, uint count)
    {
        new Span<byte>(dest, (int)count).Fill((byte)c);
        return dest;
    }

    public static uint strlen(sbyte* s)
    {
        uint n = 0;
        while (s[n] != 0)
        {
            n++;
        }
        return n;
    }

    public static void exit(int status) => Environment.Exit(status);

    public static FILE* fopen(sbyte* path, sbyte* mode)
    {
        string m = FromAnsi(mode);
        FileStream stream = new FileStream(FromAnsi(path), m.StartsWith("r") ? FileMode.Open : m.StartsWith("a") ? FileMode.Append : FileMode.Create);
        FILE* file = (FILE*)malloc((uint)sizeof(FILE));
        files[(int)file] = stream;
        return file;
    }

    /// <summary>Closes the stream; 0 on success, EOF (-1) for a stream that is not open.</summary>
    public static int fclose(FILE* file)
    {
        if (!files.Remove((int)file, out FileStream stream))
        {
            return -1;
        }
        stream.Dispose();
        free(file);
        return 0;
    }

    public static long _time64(long* timer)
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        if (timer != null)
        {
            *timer = now;
        }
        return now;
    }

    public static double fabs(double x) => Math.Abs(x);
    public static double sqrt(double x) => Math.Sqrt(x);
    public static double pow(double x, double y) => Math.Pow(x, y);
    public static double atan2(double y, double x) => Math.Atan2(y, x);
    public static double floor(double x) => Math.Floor(x);
    public static double log10(double x) => Math.Log10(x);
    public static double exp(double x) => Math.Exp(x);
    public static double cosh(double x) => Math.Cosh(x);
    public static double tanh(double x) => Math.Tanh(x);
    public static double sin(double x) => Math.Sin(x);
    public static double cos(double x) => Math.Cos(x);
}
