/*
 * Groups string constants naming tower radius, wave start and pause or setting button events; each
 * constant's value equals its own name.
 */
using UnityEngine;

public class GameEventDefine
{
    public const string TOWER_RADIUS = "TOWER_RADIUS";
    public const string TOWER_BASE_RADIUS = "TOWER_BASE_RADIUS";

    public const string LEVEL_START_WAVE = "LEVEL_START_WAVE";

    public const string LEVEL_BUTTON_CLICK_PAUSE = "LEVEL_BUTTON_CLICK_PAUSE";
    public const string LEVEL_BUTTON_CLICK_SETTING = "LEVEL_BUTTON_CLICK_SETTING";

}
