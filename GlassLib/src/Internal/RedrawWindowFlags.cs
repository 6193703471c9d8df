namespace GlassLib.Internal
{
    /// <summary>
    /// RDW_ flags of User32 RedrawWindow, as the int its declaration takes.
    /// </summary>
    internal static class RedrawWindowFlags
    {
        public const int Invalidate = 0x0001;
        public const int Erase = 0x0004;
        public const int AllChildren = 0x0080;
    }
}
