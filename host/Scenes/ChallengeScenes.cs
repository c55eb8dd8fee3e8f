namespace Host
{
    public static class ChallengeScenes
    {
        public static void BuildChallenge01() { }
        public static void BuildChallenge02() { }
        public static void BuildChallenge03() { }
    }
}
