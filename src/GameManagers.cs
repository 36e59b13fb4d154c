namespace GameManagers
{
    // Pace of a wave group
    public enum WaveGroupVelosity
    {
        SLOW,
        NORMAL,
        FAST
    }
}
