namespace Host
{
    public static class TournamentScene
    {
        public static void Build() { }
    }
}
