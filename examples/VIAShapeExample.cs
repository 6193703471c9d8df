namespace Examples
{
    static class VIAShapeExample
    {
        public static int Run() { return 0; }
    }
}
