/*
 * Drives the in-level screen. It binds to the player object, mirrors the player's health and the
 * level's remaining kill and release counts, and turns on-screen button presses into
 * PlayerController calls. Menus are switched by activating children of this object's second child,
 * indexed by the GP_Menus values, while its first child holds the play controls. Update polls the
 * shared GameConstants.currentGameState and opens the failed, completed or objective menu when
 * another script sets that state. Level-end menus appear after a short slowed-down delay, and the
 * navigation methods set GameConstants fields before loading the Loading scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Audio;

public class HUD : MonoBehaviour {
    public GameObject mapCam;
    public CnControls.SimpleJoystick joystick;
    public Button superPowerBtn, nextLevelBtn, showCamBtn, weaponSwitchBtn;
    public Text objectiveTxt, killCounter, releaseCounter;
    public GameObject enemyProfile, playerProfile;
    public Sprite[] playerProfilePics, enemyProfileProfilePics;

    public GameObject externalArea;
    private Slider playerHealthBar, playerPowerStatusBar;
    private PlayerController mPlayerConroller;
    private EnemyAI mEnemyController;
    /// <summary>
    /// Seconds since the enemy profile was last shown. Starting at 10 keeps the profile hidden
    /// until showEnemyProfileStatus resets it to 0.
    /// </summary>
    float enemyProfileVisiblityCounter = 10;
    /// <summary>
    /// Latch the failed and completed menus so each opens once. Their panels only become active
    /// after the 0.75 s delay, and until then Update's activeSelf check alone would call the
    /// handler again every frame.
    /// </summary>
    bool isLevelFailed, isLevelCompleted;

    public Sprite[] killingCounters, mapCamBtnSprites;
    bool isMapCamVisible = true;

    /// <summary>
    /// Order matters because each value's integer is used as a child index of the menu container,
    /// so LevelCompleted is child 0, LevelFaided child 1 and so on; reordering the enum needs the
    /// hierarchy reordered too.
    /// </summary>
    public enum GP_Menus {
        LevelCompleted,
        LevelFaided,
        LevelPaused,
        LevelObjective,
        RateUs,
        GamePlayHUD
    }
    /// <summary>
    /// Names the menu whose panel ResumeLevel hides; each menu method sets it before activating
    /// that panel.
    /// </summary>
    public GP_Menus currentMeue = GP_Menus.GamePlayHUD;

    SoundManager mSoundManager;
    
    void Start () {
        
        // Time.timeScale persists across scene loads, and the level-end path sets it to 0.5, so
        // normal speed is restored here.
        Time.timeScale = 1;
        currentMeue = GP_Menus.LevelObjective;
        mSoundManager = GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundManager>();
        enemyProfileVisiblityCounter = 10;
        externalArea.SetActive(true);
        enemyProfile.SetActive(false);

        // A level whose required kill count is zero or less has no kill goal, so its counter panel
        // is hidden; the release counter below works the same way.
        if (GameConstants.NoOfKillRequiredPerLevel[GameConstants.currentexpisode, GameConstants.currentLevel] <= 0)
        {
            killCounter.transform.parent.gameObject.SetActive(false);
        }
        if (GameConstants.NoOfReleaseRequiredPerLevel[GameConstants.currentexpisode, GameConstants.currentLevel] <= 0)
        {
            releaseCounter.transform.parent.gameObject.SetActive(false);
        }
        // One counter sprite per episode, indexed by currentexpisode, so killingCounters needs an
        // entry for each episode.
        killCounter.transform.parent.GetComponent<Image>().sprite = killingCounters[GameConstants.currentexpisode];
        // Opens the objective menu at once, which also sets the game state to LevelObjective.
        LevelObjective();
        isLevelFailed = false;
        isLevelCompleted = false;
        weaponSwitchBtn.gameObject.SetActive(false);
    }
    
    void Update () {
        // Until a GameObject named Player exists, Update only searches and returns, so the
        // counters and menu polling below do not run; setPlayerController can bind the player
        // directly instead.
        if (mPlayerConroller == null)
        {
            GameObject _pPlayer = GameObject.Find("Player");
            if (_pPlayer != null)
            {
                mPlayerConroller = _pPlayer.GetComponent<PlayerController>();
                setPlayerStatus();
            }
            return;
        }

        playerHealthBar.value = mPlayerConroller.currentHealth;
        // Counters show what is still needed. With 5 kills required and 2 police plus 1 prisoner
        // dead, the kill counter reads 2; it goes negative if more die than required.
        releaseCounter.text = (GameConstants.NoOfReleaseRequiredPerLevel[GameConstants.currentexpisode, GameConstants.currentLevel] - GameConstants.PrisonerSuccessfullyEscaped) + string.Empty;
        killCounter.text = (GameConstants.NoOfKillRequiredPerLevel[GameConstants.currentexpisode, GameConstants.currentLevel] - (GameConstants.EnemyPoliceDiedCounter + GameConstants.EnemyPrisonerDiedCounter)) + string.Empty;

        // The profile hides 5 s after the last showEnemyProfileStatus call, because that call
        // zeroes the counter and it grows by frame time here.
        if (enemyProfileVisiblityCounter >= 5)
        {
            enemyProfile.SetActive(false);
        }
        enemyProfileVisiblityCounter += Time.deltaTime;
        
        // These menus open from state changes made by other scripts; the activeSelf test skips the
        // call when the panel is already up.
        if (GameConstants.currentGameState == GameConstants.GameState.LevelFailed && !transform.GetChild(1).GetChild((int)GP_Menus.LevelFaided).gameObject.activeSelf && !isLevelFailed)
        {
            isLevelFailed = true;
            LevelFailed();
        }
        else if (GameConstants.currentGameState == GameConstants.GameState.LevelCompleted && !transform.GetChild(1).GetChild((int)GP_Menus.LevelCompleted).gameObject.activeSelf && !isLevelCompleted) 
        {
            isLevelCompleted = true;
            LevelComplete();
        }
        else if (GameConstants.currentGameState == GameConstants.GameState.LevelObjective && !transform.GetChild(1).GetChild((int)GP_Menus.LevelObjective).gameObject.activeSelf) 
        {
            LevelObjective();
        }
    }

    /// <summary>
    /// Needs mPlayerConroller set. The health bar's maximum is the player's health at bind time, so
    /// it starts full. The power bar's maximum of 5 matches the recharge loop in
    /// ResetSuperPowerOption.
    /// </summary>
    private void setPlayerStatus()
    {
        playerProfile.transform.GetChild(0).GetComponent<Image>().sprite = playerProfilePics[0];
        playerHealthBar = playerProfile.transform.GetChild(1).GetComponent<Slider>();
        playerPowerStatusBar = playerProfile.transform.GetChild(2).GetComponent<Slider>();
        playerHealthBar.value = playerHealthBar.maxValue = mPlayerConroller.currentHealth;
        playerPowerStatusBar.value = playerPowerStatusBar.maxValue = 5;
    }

    public void showWeaponSwitchButton()
    {
        weaponSwitchBtn.gameObject.SetActive(true);
    }

    public void setPlayerController(Transform pPlayer)
    {
        mPlayerConroller = pPlayer.GetComponent<PlayerController>();
        setPlayerStatus();
    }

    public void PlayerJump()
    {
        mPlayerConroller.Jumping();
    }

    public void PlayerDying()
    {
        mPlayerConroller.Died();
    }

    /// <summary>
    /// Picks the armed or unarmed attack from whether the player currently has a weapon;
    /// PlayerComboAttack chooses its super attack the same way.
    /// </summary>
    public void PlayerAttack()
    {
        if (mPlayerConroller.isWeaponExist)
        {
            mPlayerConroller.AttackWithArmed();
        }
        else
        {
            mPlayerConroller.Attack();
        }
    }

    public void PlayerComboAttack()
    {
        // The button stays disabled until ResetSuperPowerOption finishes refilling the power bar.
        superPowerBtn.interactable = false;
        if (mPlayerConroller.isWeaponExist)
        {
            mPlayerConroller.SuperAttack02();
        }
        else
        {
            mPlayerConroller.SuperAttack01();
        }
        StartCoroutine(ResetSuperPowerOption());
    }

    public void PlayerSwitchWeapon()
    {
        mPlayerConroller.ShowNextWeapon(true);
    }

    public void PlayerGotHit()
    {
        mPlayerConroller.GotHit(10);
    }

    public void Defend()
    {
        mPlayerConroller.Defend();
    }

    public void DefendReleased()
    {
        mPlayerConroller.DefendReleased();
    }

    /// <summary>
    /// Loads the scene at build index 0, unlike the other navigation methods, which go through the
    /// Loading scene.
    /// </summary>
    public void Restart()
    {
        SceneManager.LoadScene(0);
    }

    #region MapCamera

    public void changeMapCameraStatus()
    {
        mSoundManager.PlaySound(0);
        // ResumeLevel also reads this flag to restore the map camera after the pause and objective
        // menus, so the player's choice survives those menus.
        isMapCamVisible = !isMapCamVisible;

        if (isMapCamVisible)
        {
            // Sprite 0 is shown while the map camera is visible, sprite 1 while it is hidden.
            showCamBtn.transform.GetComponent<Image>().sprite = mapCamBtnSprites[0];
        }
        else
        {
            showCamBtn.transform.GetComponent<Image>().sprite = mapCamBtnSprites[1];
        }

        mapCam.SetActive(isMapCamVisible);
    }

    IEnumerator HideMapCamFromHUD()
    {
        yield return new WaitForSeconds(4);
        mapCam.SetActive(false);
        showCamBtn.gameObject.SetActive(true);
    }
    #endregion

    /// <summary>
    /// Refills the bar in 0.1 steps every 0.1 s, about 5 s of scaled time for the 0 to 5 range. The
    /// final assignment sets exactly 5 because the summed floats stop just short of it.
    /// </summary>
    IEnumerator ResetSuperPowerOption()
    {
        playerPowerStatusBar.value = 0;
        for (float i = 0.1f; i < 5; i += 0.1f)
        {
            playerPowerStatusBar.value = i;
            yield return new WaitForSeconds(0.1f);
        }
        playerPowerStatusBar.value = 5;
        superPowerBtn.interactable = true;
    }

    /// <summary>
    /// Child 0 is the picture, child 1 the health slider scaled to pTotalHealth, and child 2 the
    /// hitting-power slider on a fixed 0 to 50 scale; pPictureID must index
    /// enemyProfileProfilePics. Resetting the counter keeps the panel up for the next 5 s.
    /// </summary>
    public void showEnemyProfileStatus(int pCurrentHealth, int pTotalHealth, int pHittingPower, int pPictureID)
    {
        enemyProfileVisiblityCounter = 0;
        enemyProfile.transform.GetChild(0).GetComponent<Image>().sprite = enemyProfileProfilePics[pPictureID];
        enemyProfile.transform.GetChild(1).GetComponent<Slider>().maxValue = pTotalHealth;
        enemyProfile.transform.GetChild(1).GetComponent<Slider>().value = pCurrentHealth;
        enemyProfile.transform.GetChild(2).GetComponent<Slider>().maxValue = 50;
        enemyProfile.transform.GetChild(2).GetComponent<Slider>().value = pHittingPower;
        enemyProfile.SetActive(true);
    }

    public void RestartLevel()
    {
        SceneManager.LoadSceneAsync("Loading");
    }

    /// <summary>
    /// Advances the shared level index before loading, so the Loading scene works from the next
    /// level.
    /// </summary>
    public void NextLevel()
    {
        GameConstants.isLevelSelection = true;
        GameConstants.currentLevel++;
        SceneManager.LoadSceneAsync("Loading");
    }

    public void LevelSelection()
    {
        GameConstants.isLevelSelection = true;
        GameConstants.currentScene = "MainMenu";
        SceneManager.LoadSceneAsync("Loading");
    }

    /// <summary>
    /// Unlike LevelSelection, this leaves isLevelSelection unchanged.
    /// </summary>
    public void Home()
    {
        GameConstants.currentScene = "MainMenu";
        SceneManager.LoadSceneAsync("Loading");
    }



    public void ResumeLevel()
    {
        mSoundManager.PlaySound(0);
        mSoundManager.PlayMusic(1);
        // Hides the menu container and the current menu's panel, then shows the play controls in
        // child 0. This works for both the pause and objective menus because currentMeue names
        // whichever was open.
        transform.GetChild(1).gameObject.SetActive(false);
        transform.GetChild(1).GetChild((int)currentMeue).gameObject.SetActive(false);
        GameConstants.currentGameState = GameConstants.GameState.GamePlay;
        currentMeue = GP_Menus.GamePlayHUD;
        transform.GetChild(0).gameObject.SetActive(true);
        mapCam.gameObject.SetActive(isMapCamVisible);
    }

    /// <summary>
    /// Mirror of ResumeLevel. It hides the play controls and map camera, sets the paused state,
    /// then shows the container and the pause panel.
    /// </summary>
    public void PauseLevel()
    {
        ConsoliGSSUtills.showAd(3);
        mSoundManager.PlaySound(0);
        mSoundManager.PlayMusic(4);
        transform.GetChild(0).gameObject.SetActive(false);
        mapCam.gameObject.SetActive(false);
        GameConstants.currentGameState = GameConstants.GameState.LevelPaused;
        currentMeue = GP_Menus.LevelPaused;
        transform.GetChild(1).gameObject.SetActive(true);
        transform.GetChild(1).GetChild((int)currentMeue).gameObject.SetActive(true);
    }

    public void LevelComplete()
    {
        ConsoliGSSUtills.showAd(2);
        // Half speed during the level-end delay; showLevelEndDelay restores 1 when the menu
        // appears. Because WaitForSeconds counts scaled time, the 0.75 s wait takes 1.5 s of real
        // time.
        Time.timeScale = 0.5f;

        // With 15 levels per episode, the last level (index 14) disables Next and unlocks nothing;
        // a replay of an earlier level keeps the higher unlock already stored.
        if (GameConstants.currentLevel + 1 >= 15) {
            nextLevelBtn.interactable = false;
        }
        else if (GameConstants.currentLevel + 1 > PlayerPrefs.GetInt("unlockedLevel_ep" + GameConstants.currentexpisode))
        {
            GameConstants.unlockedLevel = GameConstants.currentLevel + 1;
			PlayerPrefs.SetInt("unlockedLevel_ep" + GameConstants.currentexpisode, GameConstants.unlockedLevel);
			PlayerPrefs.Save();
        }
        transform.GetChild(0).gameObject.SetActive(false);
        mapCam.gameObject.SetActive(false);
        GameConstants.currentGameState = GameConstants.GameState.LevelCompleted;
        currentMeue = GP_Menus.LevelCompleted;
        // The panel is shown only after the delay, by showLevelEndDelay, which reads currentMeue
        // to pick the panel and the music.
        StartCoroutine(showLevelEndDelay());
    }


    public void LevelFailed()
    {
        ConsoliGSSUtills.showAd(2);
        Time.timeScale = 0.5f;
        transform.GetChild(0).gameObject.SetActive(false);
        mapCam.gameObject.SetActive(false);
        GameConstants.currentGameState = GameConstants.GameState.LevelFailed;
        currentMeue = GP_Menus.LevelFaided;
        StartCoroutine(showLevelEndDelay());
    }


    public void LevelObjective()
    {
        mSoundManager.PlayMusic(4);
        // Releases the joystick so an input held when the menu opens does not stay applied.
        joystick.OnPointerUp(null);
        transform.GetChild(0).gameObject.SetActive(false);
        mapCam.gameObject.SetActive(false);
        GameConstants.currentGameState = GameConstants.GameState.LevelObjective;
        currentMeue = GP_Menus.LevelObjective;
        // Objective text is looked up by episode and level, the same indices used by the
        // required-count tables.
        objectiveTxt.text = GameConstants.objectiveTexts[GameConstants.currentexpisode, GameConstants.currentLevel];
        transform.GetChild(1).gameObject.SetActive(true);
        transform.GetChild(1).GetChild((int)currentMeue).gameObject.SetActive(true);
    }

    public void HideLevelObjective()
    {
        // Closing the objective menu works as a resume, since currentMeue is LevelObjective at
        // that point.
        ResumeLevel();
    }

    void ShowRateUs()
    {
        transform.GetChild(1).GetChild((int)GP_Menus.RateUs).gameObject.SetActive(true);
    }

    public void HideRateUs()
    {
        mSoundManager.PlaySound(0);
        transform.GetChild(1).GetChild((int)GP_Menus.RateUs).gameObject.SetActive(false);
    }

    public void RateUs()
    {
        mSoundManager.PlaySound(0);
        Application.OpenURL("market://details?id=com.example.prisoner.escape.survival.hero");
    }

    IEnumerator showLevelEndDelay()
    {
        yield return new WaitForSeconds(0.75f);
        transform.GetChild(1).gameObject.SetActive(true);
        transform.GetChild(1).GetChild((int)currentMeue).gameObject.SetActive(true);
        // Releases the joystick again, since it may have been held during the delay.
        joystick.OnPointerUp(null);
        Time.timeScale = 1f;
        // Music 2 plays for a failed level and music 3 for a completed one.
        if (currentMeue == GP_Menus.LevelFaided)
        {
            mSoundManager.PlayMusic(2);
        }
        else if (currentMeue == GP_Menus.LevelCompleted)
        {
            mSoundManager.PlayMusic(3);
        }

        // The rate prompt appears once ever. After level index 2 is completed, the stored flag is
        // set to 1 before the prompt is shown, so later completions skip it.
        if (GameConstants.currentLevel == 2 && PlayerPrefs.GetInt("RateUS",0) == 0 && currentMeue == GP_Menus.LevelCompleted)
        {
            PlayerPrefs.SetInt("RateUS", 1);
            PlayerPrefs.Save();
            ShowRateUs();
        }
    }
    
}
