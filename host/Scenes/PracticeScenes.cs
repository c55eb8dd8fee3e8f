namespace Host
{
    public static class PracticeScenes
    {
        public static void BuildPractice01() { }
        public static void BuildPractice02() { }
    }
}
