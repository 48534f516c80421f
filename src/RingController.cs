using UnityEngine;

public class RingController : MonoBehaviour {

    /// <summary>
    /// Completes the level once its kills and releases are met; otherwise the level goes on.
    /// </summary>
    public void CheckLevelStatus() {
        int kills = GameConstants.EnemyPoliceDiedCounter + GameConstants.EnemyPrisonerDiedCounter;
        if (kills >= GameConstants.NoOfKillRequiredPerLevel[GameConstants.currentexpisode, GameConstants.currentLevel] &&
            GameConstants.PrisonerSuccessfullyEscaped >= GameConstants.NoOfReleaseRequiredPerLevel[GameConstants.currentexpisode, GameConstants.currentLevel])
        {
            GameConstants.currentGameState = GameConstants.GameState.LevelCompleted;
        }
    }
}
