/*
 * Static game state and level tables; as statics, they keep their values across scene loads.
 */
using UnityEngine;

/// <summary>
/// Game state and level data shared by the on-foot scenes. Tables are indexed [episode, level],
/// 15 levels an episode.
/// </summary>
public static class GameConstants {

    public enum GameState {
        GamePlay,
        LevelPaused,
        LevelObjective,
        LevelCompleted,
        LevelFailed
    }
    public static GameState currentGameState = GameState.GamePlay;

    public static int currentexpisode = 0;
    public static int currentLevel = 0;
    public static int unlockedLevel = 0;
    public static bool isLevelSelection = false;
    public static string currentScene = "MainMenu";

    public static int PrisonerDiedCounter = 0;
    public static int EnemyPrisonerDiedCounter = 0;
    public static int EnemyPoliceDiedCounter = 0;
    public static int PrisonerSuccessfullyEscaped = 0;

    /// <summary>
    /// Each table has a single row, so only episode 0 exists; the columns are level indexes 0 to
    /// 14. Index 4, for example, needs 5 kills and 2 releases, matching its text; a 0 means none
    /// are required.
    /// </summary>
    public static int[,] NoOfKillRequiredPerLevel = {
        { 2, 3, 0, 4, 5, 3, 6, 0, 5, 7, 6, 8, 0, 8, 10 }
    };
    public static int[,] NoOfReleaseRequiredPerLevel = {
        { 0, 1, 2, 0, 2, 3, 0, 4, 3, 0, 4, 3, 6, 5, 6 }
    };
    public static string[,] objectiveTexts = {
        {
            "Kill 2 guards and reach the ring.",
            "Kill 3 guards, free 1 prisoner and reach the ring.",
            "Free 2 prisoners and reach the ring.",
            "Kill 4 guards and reach the ring.",
            "Kill 5 guards, free 2 prisoners and reach the ring.",
            "Kill 3 guards, free 3 prisoners and reach the ring.",
            "Kill 6 guards and reach the ring.",
            "Free 4 prisoners and reach the ring.",
            "Kill 5 guards, free 3 prisoners and reach the ring.",
            "Kill 7 guards and reach the ring.",
            "Kill 6 guards, free 4 prisoners and reach the ring.",
            "Kill 8 guards, free 3 prisoners and reach the ring.",
            "Free 6 prisoners and reach the ring.",
            "Kill 8 guards, free 5 prisoners and reach the ring.",
            "Kill 10 guards, free 6 prisoners and reach the ring."
        }
    };
}
