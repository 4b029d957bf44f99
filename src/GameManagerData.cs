/*
 * Holds the current level, the highest unlocked level and the level count used for wraparound,
 * plus per-level completion times, all as public fields.
 */
using UnityEngine;

public class GameManagerData
{
    public int MaxLevelIndex = 8;
    public int LevelIndex = 1;
    //已开啟解鎖
    public int HasLevelIndex = 1;
    
    //第一关通关时间
    public int LevelCompleteTime_1 = 30;
    public int LevelCompleteTime_2 = 60;
    public int LevelCompleteTime_3 = 60;
    public int LevelCompleteTime_4 = 30;
    public int LevelCompleteTime_5 = 60;
    public int LevelCompleteTime_6 = 60;
    public int LevelCompleteTime_7 = 60;
    public int LevelCompleteTime_8 = 60;
}
