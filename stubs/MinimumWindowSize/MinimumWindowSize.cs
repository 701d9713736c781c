// Stand-in for the MinimumWindowSize native window plug-in (global namespace): there is no desktop window here, so it
// only keeps the minimum size it is given until it is reset.
public static class MinimumWindowSize
{
    private static int _width, _height;

    public static void Set(int width, int height) => (_width, _height) = (width, height);

    public static void Reset() => (_width, _height) = (0, 0);
}
