namespace Host
{
    public static class ForestScene
    {
        public static void Build() { }
    }
}
