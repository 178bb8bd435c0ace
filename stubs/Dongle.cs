// Stand-in for the hardware protection key (dongle) library. There is no key here: every
// login is refused, and logging out has nothing to end.
global using static Dongle;

public static class Dongle
{
    /// <summary>The library's "key not found" status.</summary>
    public const int KeyNotFound = 7;

    public static int HaspLogIn(int code1, int code2, int code3, int code4, int code5, int code6, int code7, int code8) => KeyNotFound;

    public static int end_logout(int protectType) => KeyNotFound;
}
