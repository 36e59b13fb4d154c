namespace EngineDefine
{
    // Keys of the sound budgets
    public enum UNIT_TYPE
    {
        TOWER,
        WEAPON
    }

    public enum WEAPON_TYPE
    {
        MISSLE,
        TORNADO,
        MORTAL,
        LIGHTNING_FIREBALL,
        NUCLEAR,
        EMP,
        BLACKHOLE,
        BOMBER,
        BOMBER_MINE
    }

    // Kind of path an enemy moves on: one target list each
    public enum PATH_TYPE
    {
        GROUND,
        SEA,
        AIR
    }

    public static class Define
    {
        /// <summary>
        /// Seconds an explosion effect of this weapon type lives.
        /// </summary>
        public static float GetMaxTimeExplosion(WEAPON_TYPE weaponType)
        {
            switch (weaponType)
            {
                case WEAPON_TYPE.NUCLEAR:
                    return 5f;
                case WEAPON_TYPE.BLACKHOLE:
                    return 4f;
                case WEAPON_TYPE.LIGHTNING_FIREBALL:
                case WEAPON_TYPE.EMP:
                case WEAPON_TYPE.BOMBER:
                    return 3f;
                default:
                    return 2f;
            }
        }
    }
}
