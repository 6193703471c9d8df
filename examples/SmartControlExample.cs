namespace Examples
{
    static class SmartControlExample
    {
        public static int Run() { return 0; }
    }
}
