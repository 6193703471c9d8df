namespace Examples
{
    static class NitroExample
    {
        public static int Run(string[] args) { return 0; }
    }
}
