/*
 * Runs a single gameplay scene that hosts every level. On Awake it reads the selected and unlocked
 * level numbers from PlayerPrefs, activates that level's root object, and sets up the HUD, player
 * car or robot, minimap target and health for that number. A loading screen then shows for four
 * seconds before the objective dialog, whose OK button starts the level's countdown or info
 * message and brings the controls back. Public methods such as EnemyDecrese, LevelFinishPreEvent
 * and UpdatePlayerCarHealth lead to level_complete_dailoug or level_fail_dailoug. Those two share
 * one flag so only the first result is shown, freeze play with a near-zero time scale, and request
 * an ad. Completion also unlocks the next level; the next button carries the new level number
 * through PlayerPrefs into a scene reload.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;

public class Gameplay_Script_Handler : MonoBehaviour {

	/// <summary>
	/// Dialog, HUD and panel objects assigned in the Inspector; gp_1 and gp_2 are the groups that
	/// hide_all_game_play_buttons and show_all_game_play_buttons toggle.
	/// </summary>
	public GameObject objective_dailoug,gp_1,gp_2,gp_3,RCC_Canvas,loadingScreenObject,pause_dailoug,level_fail,level_complete,SpeedoMter;
    /// <summary>
    /// Indexed directly by the level number, so level 1 activates element 1; Awake only indexes it
    /// when the number is below the array length.
    /// </summary>
    public GameObject[] totalLevels;
    public GameObject CarControlsMenu,CameraCar, GP_sound;
    /// <summary>
    /// level_complete_or_fail_event is set by the first complete or fail call and blocks later ones
    /// and the Escape pause. level_complete_test and level_fail_test let the complete or fail
    /// dialog be triggered from the Inspector; Update clears them after one use.
    /// </summary>
    public bool level_complete_or_fail_event, displayAdsOnce, level_complete_test, level_fail_test;
	public GameObject rate_us_dialoug;

    /// <summary>
    /// Both level values default to 1 when the PlayerPrefs keys are absent.
    /// </summary>
    public int selectedLevel_Prefs, unlockedLevel_Prefs,totalEnemiesLvl11 = 10;
    /// <summary>
    /// Remaining enemy counts, indexed by level number, so the array must be longer than the
    /// highest level that calls EnemyDecrese.
    /// </summary>
    public int[] TotalEnemies;
    public GameObject MyRobot, FiringControls, FireRocket, weaponsStuff, touchScreenImage, EnemyCarHealthBar;
    public Text countDownTxt, InfoText;
    public GameObject playerCar, LaserGun;
    public bool DeleteAllPlayerPrefs;
    public Text CollisionText, CircCountText, CpCountText;
    public GameObject IntroRoboButton, imageCar, imageEnemy,BadSoldLvl3,Robo2, Level7Car1, Level7Car2,Level9Car,KickBtn,PunchBtn,fireButton,TimeObj,MapStuff,playerHealthBar;
    public bool isAttcking = false;
    /// <summary>
    /// WayPointsEnemy and EnemyCars are paired by index per level (0 for level 1, 1 for level 3).
    /// HideControlsForRCLvl holds the controls hidden on robot levels; each element needs an Image
    /// component.
    /// </summary>
    public GameObject[] EnemyCars, WayPointsEnemy, HideControlsForRCLvl;
    /// <summary>
    /// Setting mainTexture on this Material changes every renderer that shares it, so each level
    /// branch in Awake sets it explicitly, with only level 11 using NewRoboTextre.
    /// </summary>
    public Material RoboMat;
    public Texture NewRoboTextre, OldRoboTextre;
    public Text EnemyCountLvl11;

    void Awake(){
        // Wipes every saved key, unlock progress included, before the level values below are read,
        // so they fall back to level 1.
        if (DeleteAllPlayerPrefs)
        {
        	PlayerPrefs.DeleteAll();
        }
        selectedLevel_Prefs = PlayerPrefs.GetInt("Selected_level",1);
        unlockedLevel_Prefs = PlayerPrefs.GetInt("unlockLevel", 1);

        // Time.timeScale is static and survives scene loads; next_button_pressed reloads the scene
        // while the complete dialog still has it near zero, so it is restored to 1 here.
        Time.timeScale = 1;

        // Set to 1 for the whole gameplay scene; next_button_pressed sets it back to 0 after the
        // last level.
        PlayerPrefs.SetInt("ChartBoastPart", 1);

        Debug.Log("Hide Banner and Log Screen Event Call Sent");
        ConsoliGSSUtills.logScreen("User started playing : " + selectedLevel_Prefs);
        ConsoliGSSUtills.hideBanner();
        
        // Levels at or beyond the array length get no level root activated, but still run the
        // setup chain below.
        if (selectedLevel_Prefs < totalLevels.Length)
        {
            loadNextLevel(selectedLevel_Prefs);
        }

        // Each branch sets up one level: which HUD texts, timer, minimap and enemy objects are
        // visible, robot starting health and, for car levels, where the player car spawns and
        // which controller the dashboard reads. Numbers outside 1 to 11 match no branch.
        if (selectedLevel_Prefs == 1)
        {
            TimeObj.SetActive(false);
            // GameObject.Find only returns active objects, so this name must resolve to an active
            // object when Awake runs.
            GameObject.Find("StandardTimeScript").gameObject.SetActive(false);
            imageCar.SetActive(true);
            MapStuff.SetActive(true);
            // The minimap follows the player car on car levels and MyRobot on robot levels (6, 8,
            // 10, 11).
            MapStuff.transform.GetChild(0).GetComponent<bl_MiniMap>().m_Target = playerCar;
            WayPointsEnemy[0].SetActive(true);
            EnemyCars[0].SetActive(true);
            CarControlsMenu.SetActive(true);
            IntroRoboButton.SetActive(false);
            CollisionText.gameObject.SetActive(false);
            EnemyCarHealthBar.SetActive(true);
            CircCountText.gameObject.SetActive(false);
            CpCountText.gameObject.SetActive(false);
            MyRobot.GetComponent<RobotController>().currentHealth = 400;
            SpeedoMter.SetActive(true);
            playerCar.SetActive(true);

            // Points the dashboard at the player car's controller so the speedometer reads this
            // car.
            RCC_Canvas.GetComponent<RCC_DashboardInputs>().currentCarController = playerCar.GetComponent<RCC_CarControllerV3>();
            RoboMat.mainTexture = OldRoboTextre;
        }
        else if (selectedLevel_Prefs == 2)
        {
            TimeObj.SetActive(true);
            GameObject.Find("StandardTimeScript").gameObject.SetActive(true);
            EnemyCarHealthBar.SetActive(false);
            MapStuff.SetActive(false);
            IntroRoboButton.SetActive(false);
            CollisionText.gameObject.SetActive(false);
            CircCountText.gameObject.SetActive(false);
            CpCountText.gameObject.SetActive(false);
            MyRobot.GetComponent<RobotController>().currentHealth = 600;
            playerCar.SetActive(true);
            CarControlsMenu.SetActive(true);
            playerCar.transform.position = new Vector3(-180, 4, 344);
            playerCar.transform.rotation = Quaternion.Euler(0, 180, 0);
            SpeedoMter.SetActive(true);
            RCC_Canvas.GetComponent<RCC_DashboardInputs>().currentCarController = playerCar.GetComponent<RCC_CarControllerV3>();
            RoboMat.mainTexture = OldRoboTextre;
        }
        else if (selectedLevel_Prefs == 3)
        {
            SpeedoMter.SetActive(true);
            TimeObj.SetActive(false);
            GameObject.Find("StandardTimeScript").gameObject.SetActive(false);
            WayPointsEnemy[1].SetActive(true);
            EnemyCars[1].SetActive(true);
            MapStuff.SetActive(true);
            MapStuff.transform.GetChild(0).GetComponent<bl_MiniMap>().m_Target = playerCar;
            IntroRoboButton.SetActive(false);
            CollisionText.gameObject.SetActive(false);
            EnemyCarHealthBar.SetActive(true);
            CircCountText.gameObject.SetActive(false);
            CpCountText.gameObject.SetActive(false);
            imageCar.SetActive(true);
            MyRobot.GetComponent<RobotController>().currentHealth = 800;
            CarControlsMenu.SetActive(true);
            playerCar.SetActive(true);
            RCC_Canvas.GetComponent<RCC_DashboardInputs>().currentCarController = playerCar.GetComponent<RCC_CarControllerV3>();
            RoboMat.mainTexture = OldRoboTextre;
        }
        else if (selectedLevel_Prefs == 4)
        {
            TimeObj.SetActive(true);
            GameObject.Find("StandardTimeScript").gameObject.SetActive(true);
            MapStuff.SetActive(false);
            IntroRoboButton.SetActive(false);
            CollisionText.gameObject.SetActive(false);
            CircCountText.gameObject.SetActive(true);
            CpCountText.gameObject.SetActive(true);
            MyRobot.GetComponent<RobotController>().currentHealth = 900;
            CarControlsMenu.SetActive(true);
            playerCar.SetActive(true);
            playerCar.transform.position = new Vector3 (-253, 5, 347);
            EnemyCarHealthBar.SetActive(false);
            playerCar.transform.rotation = Quaternion.Euler(0, 180, 0);
            RoboMat.mainTexture = OldRoboTextre;
        }
        else if (selectedLevel_Prefs == 5)
        {
            IntroRoboButton.SetActive(false);
            CollisionText.gameObject.SetActive(false);
            CircCountText.gameObject.SetActive(false);
            CarControlsMenu.SetActive(false);
            TimeObj.SetActive(true);
            GameObject.Find("StandardTimeScript").gameObject.SetActive(true);
            FiringControls.SetActive(false);
            fireButton.SetActive(false);
            KickBtn.SetActive(false);
            PunchBtn.SetActive(false);
            EnemyCarHealthBar.SetActive(false);
            // Switches to robot form for levels that start as a robot (5, 6, 10, 11), then hides
            // the car-only RCC controls.
            GetComponent<RobotTransformController>().convertToTransform(true);
            RCC_Canvas.SetActive(true);
            HideRCCControlsForRobotLevels();
            MyRobot.GetComponent<RobotController>().currentHealth = 800;

            // Robo2 appears three seconds after load; its run starts only when the countdown from
            // InitLevel5Routine finishes.
            StartCoroutine(ActivateRobo2_Delayed());
            RoboMat.mainTexture = OldRoboTextre;
        }
        else if (selectedLevel_Prefs == 6)
        {
            MyRobot.GetComponent<RobotController>().currentHealth = 900;

            imageEnemy.SetActive(true);
            GameObject.Find("StandardTimeScript").gameObject.SetActive(false);
            IntroRoboButton.SetActive(false);
            CollisionText.gameObject.SetActive(false);
            CircCountText.gameObject.SetActive(false);
            CarControlsMenu.SetActive(false);
            HideRCCControlsForRobotLevels();
            FiringControls.SetActive(false);
            fireButton.SetActive(false);
            KickBtn.SetActive(false);
            PunchBtn.SetActive(true);
            GetComponent<RobotTransformController>().convertToTransform(true);
            MapStuff.SetActive(true);
            MapStuff.transform.GetChild(0).GetComponent<bl_MiniMap>().m_Target = MyRobot;
            EnemyCarHealthBar.SetActive(true);
            RoboMat.mainTexture = OldRoboTextre;
        }
        else if (selectedLevel_Prefs == 7)
        {
            WayPointsEnemy[2].SetActive(true);

            Level7Car1.SetActive(true);
            Level7Car2.SetActive(true);
            GameObject.Find("StandardTimeScript").gameObject.SetActive(false);
            RCC_Canvas.GetComponent<RCC_DashboardInputs>().currentCarController = playerCar.GetComponent<RCC_CarControllerV3>();
            // All three car controllers are disabled so no one can drive before the countdown;
            // DelayedCountDown re-enables them when it shows "Go!" and clears.
            Level7Car1.GetComponent<RCC_CarControllerV3>().enabled = false;
            Level7Car2.GetComponent<RCC_CarControllerV3>().enabled = false;
            playerCar.GetComponent<RCC_CarControllerV3>().enabled = false;
            RCC_Canvas.GetComponent<RCC_DashboardInputs>().currentCarController = playerCar.GetComponent<RCC_CarControllerV3>();
            MyRobot.GetComponent<RobotController>().currentHealth = 1200;
            EnemyCarHealthBar.SetActive(false);
            IntroRoboButton.SetActive(false);
            MapStuff.SetActive(true);
            MapStuff.transform.GetChild(0).GetComponent<bl_MiniMap>().m_Target = playerCar;
            playerCar.transform.position = new Vector3(200, 4, 204);
            CarControlsMenu.SetActive(true);
            playerCar.transform.rotation = Quaternion.Euler(0, 180, 0);
            RCC_Canvas.GetComponent<RCC_DashboardInputs>().currentCarController = playerCar.GetComponent<RCC_CarControllerV3>();
            RoboMat.mainTexture = OldRoboTextre;
        }
        else if (selectedLevel_Prefs == 8)
        {
            EnemyCarHealthBar.SetActive(true);
            // Level 8 starts with the robot intro button visible; Ok_dailoug_pressed shows it
            // again together with the car.
            IntroRoboButton.SetActive(true);
            GameObject.Find("StandardTimeScript").gameObject.SetActive(false);
            MapStuff.SetActive(true);
            MapStuff.transform.GetChild(0).GetComponent<bl_MiniMap>().m_Target = MyRobot;
            imageEnemy.SetActive(true);
            MyRobot.GetComponent<RobotController>().currentHealth = 900;
            RoboMat.mainTexture = OldRoboTextre;
        }
        else if (selectedLevel_Prefs == 9)
        {
            WayPointsEnemy[2].SetActive(true);
            MyRobot.GetComponent<RobotController>().currentHealth = 900;
            Level9Car.SetActive(true);
            GameObject.Find("StandardTimeScript").gameObject.SetActive(false);
            IntroRoboButton.SetActive(false);
            CollisionText.gameObject.SetActive(false);
            EnemyCarHealthBar.SetActive(true);
            CircCountText.gameObject.SetActive(false);
            CpCountText.gameObject.SetActive(false);
            playerCar.SetActive(true);
            MapStuff.SetActive(true);
            MapStuff.transform.GetChild(0).GetComponent<bl_MiniMap>().m_Target = playerCar;
            CarControlsMenu.SetActive(true);
            imageCar.SetActive(true);
            playerCar.transform.position = new Vector3(123, 4, 323);
            playerCar.transform.rotation = Quaternion.Euler(0, 180, 0);
            RoboMat.mainTexture = OldRoboTextre;
        }
        else if (selectedLevel_Prefs == 10)
        {
            MyRobot.GetComponent<RobotController>().currentHealth = 1000;
            // Level 10 and level 11 also set HealthManager's total (300 and 800) alongside the
            // RobotController health.
            MyRobot.GetComponent<HealthManager>().totalHealth = 300;
            GameObject.Find("StandardTimeScript").gameObject.SetActive(false);
            IntroRoboButton.SetActive(false);
            CollisionText.gameObject.SetActive(false);
            CircCountText.gameObject.SetActive(false);
            HideRCCControlsForRobotLevels();
            weaponsStuff.SetActive(false);
            FiringControls.SetActive(false);
            fireButton.SetActive(false);
            KickBtn.SetActive(false);
            GetComponent<RobotTransformController>().convertToTransform(true);
            EnemyCarHealthBar.SetActive(true);
            imageEnemy.SetActive(true);
            CarControlsMenu.SetActive(false);
            MapStuff.SetActive(true);
            MapStuff.transform.GetChild(0).GetComponent<bl_MiniMap>().m_Target = MyRobot;
            RoboMat.mainTexture = OldRoboTextre;
        }
        else if (selectedLevel_Prefs == 11)
        {
            MyRobot.GetComponent<RobotController>().currentHealth = 1000;
            MyRobot.GetComponent<HealthManager>().totalHealth = 800;
            GameObject.Find("StandardTimeScript").gameObject.SetActive(false);
            IntroRoboButton.SetActive(false);
            CollisionText.gameObject.SetActive(false);
            CircCountText.gameObject.SetActive(false);
            HideRCCControlsForRobotLevels();
            FiringControls.SetActive(true);
            fireButton.SetActive(true);
            KickBtn.SetActive(false);
            PunchBtn.SetActive(false);
            // Level 11 shows the enemy counter that UpdateEnemyCountLvl11 writes.
            EnemyCountLvl11.gameObject.SetActive(true);
            weaponsStuff.SetActive(true);
            GetComponent<RobotTransformController>().convertToTransform(true);
            EnemyCarHealthBar.SetActive(true);
            imageEnemy.SetActive(true);
            CarControlsMenu.SetActive(false);
            MapStuff.SetActive(true);
            MapStuff.transform.GetChild(0).GetComponent<bl_MiniMap>().m_Target = MyRobot;
            RoboMat.mainTexture = NewRoboTextre;
        }

        // Shows the loading screen for four seconds and then the objective dialog for the level
        // set up above.
        StartCoroutine (loadScreenDisplay ());
        // Resets the mobile RCC controls to controller mode 0 for every level.
        RCC_Canvas.GetComponent<RCC_MobileButtons>().ChangeController(0);
    }
        
    public void UpdateEnemyCountLvl11(int newCount)
    {
        // The denominator is fixed at 10 in the text, e.g. a count of 7 shows "evil bots : 7 /
        // 10".
        EnemyCountLvl11.text = "evil bots : " + newCount + " / 10";
    }
    /// <summary>
    /// Starts the countdown; when selectedLevel_Prefs is 5, the end of the countdown starts Robo2's
    /// running animation and spline movement.
    /// </summary>
    public void InitLevel5Routine()
    {
        StartCoroutine(DelayedCountDown());
    }
    /// <summary>
    /// Both deactivates each control and disables its Image, then makes sure the RCC canvas itself
    /// stays active so its other parts still show.
    /// </summary>
    public void HideRCCControlsForRobotLevels()
    {
        for (int i = 0; i < HideControlsForRCLvl.Length; i++)
        {
            HideControlsForRCLvl[i].SetActive(false);
            HideControlsForRCLvl[i].GetComponent<Image>().enabled = false;
        }
        RCC_Canvas.SetActive(true);
    }
    /// <summary>
    /// Reverses HideRCCControlsForRobotLevels for each control but leaves RCC_Canvas as it is.
    /// </summary>
    public void ShowRCCControlsForRobotLevels()
    {
        for (int i = 0; i < HideControlsForRCLvl.Length; i++)
        {
            HideControlsForRCLvl[i].SetActive(true);
            HideControlsForRCLvl[i].GetComponent<Image>().enabled = true;
        }
    }
    /// <summary>
    /// Shows a message for two seconds of scaled time; while the game is paused at near-zero time
    /// scale the hide is delayed accordingly.
    /// </summary>
    private IEnumerator DelayedInfo(string ptext)
    {
        InfoText.gameObject.SetActive(true);
        InfoText.text = ptext;
        yield return new WaitForSeconds(2);
        InfoText.gameObject.SetActive(false);
    }
    /// <summary>
    /// Keeps the text's existing content for the first 1.5 s, then shows "2", "1" and "Go!" 1.5 s
    /// apart, so it ends six seconds after starting.
    /// </summary>
    private IEnumerator DelayedCountDown()
    {
        countDownTxt.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        countDownTxt.text = "2";
        yield return new WaitForSeconds(1.5f);
        countDownTxt.text = "1";
        yield return new WaitForSeconds(1.5f);
        countDownTxt.text = "Go!";
        yield return new WaitForSeconds(1.5f);
        countDownTxt.text = string.Empty;
        countDownTxt.gameObject.SetActive(false);

        // Only levels 5 and 7 act after the countdown; other levels just hide the text.
        if (selectedLevel_Prefs == 5)
        {
            Robo2.GetComponent<Animation>().Play("running");
            Robo2.GetComponent<SWS.splineMove>().enabled = true;
        }
        else if (selectedLevel_Prefs == 7)
        {
            Level7Car1.GetComponent<RCC_CarControllerV3>().enabled = true;
            Level7Car2.GetComponent<RCC_CarControllerV3>().enabled = true;
            playerCar.GetComponent<RCC_CarControllerV3>().enabled = true;
            // Binds the dashboard again once the player car's controller is enabled.
            RCC_Canvas.GetComponent<RCC_DashboardInputs>().currentCarController = playerCar.GetComponent<RCC_CarControllerV3>();
        }
    }
    /// <summary>
    /// Public entry so other scripts can show a two-second info message through this object's
    /// coroutine.
    /// </summary>
    public void delayedInfoFromOtherCode(string str)
    {
        StartCoroutine(DelayedInfo(str));
    }
    private IEnumerator ActivateRobo2_Delayed()
    {
        yield return new WaitForSeconds(3);
        Robo2.SetActive(true);
    }

    public void EnemyDecrese()
    {
        // Pre-decrement, so completion fires on the call that reaches exactly zero: with 3 enemies
        // left, the third call completes the level; a fourth call goes to -1 and does nothing
        // more.
        if (--TotalEnemies[selectedLevel_Prefs] == 0) level_complete_dailoug();
    }
	 /// <summary>
	 /// Runs at the end of Awake; the objective dialog appears only after the four-second loading
	 /// screen.
	 /// </summary>
	 IEnumerator loadScreenDisplay(){
		loadingScreenObject.SetActive (true);
		yield return new WaitForSeconds (4);
		loadingScreenObject.SetActive (false);
		display_objective_dailoug ();
	}
		
	// Update is called once per frame
	void Update () {
		// Escape pauses only while no complete or fail dialog is up, so it cannot hide a result
		// screen.
		if (Input.GetKeyDown (KeyCode.Escape) && !level_complete_or_fail_event) {
			pause_game_play ();
		}
		if (level_complete_test) {
			// The flag is cleared before the call so the dialog is triggered once per Inspector
			// toggle.
			level_complete_test = false;
			level_complete_dailoug ();
		}
		if (level_fail_test) {
			level_fail_test = false;
			level_fail_dailoug ();
		}
	}

    public void rateUSButton(){
		// Opens the rate URL supplied by the ad library instance.
		Application.OpenURL (ConsoliAds.Instance.RateUsURL());
    }

	public void hide_all_game_play_buttons(){
		gp_1.SetActive(false);
		gp_2.SetActive (false);
	}
	/// <summary>
	/// Unlike the hide method, this also re-activates RCC_Canvas.
	/// </summary>
	public void show_all_game_play_buttons(){
		gp_1.SetActive(true);
		gp_2.SetActive(true);
        RCC_Canvas.SetActive(true);
	}
	/// <summary>
	/// Activates the canvas and dialog, then fills in the objective text for the current level.
	/// </summary>
	private void display_objective_dailoug(){
        RCC_Canvas.SetActive(true);
        objective_dailoug.SetActive (true);
		objective_text ();
	}

	/// <summary>
	/// Both string overloads write the same child Text (child 1, then its child 0) of the dialog;
	/// that hierarchy must exist or GetComponent returns null.
	/// </summary>
	private void display_objective_dailoug(string text){
		objective_dailoug.SetActive (true);
		objective_dailoug.transform.GetChild (1).GetChild (0).GetComponent<Text> ().text = text;
	}
	private void objective_text(string text){
		objective_dailoug.SetActive (true);
		objective_dailoug.transform.GetChild (1).GetChild (0).GetComponent<Text> ().text = text;
	}
	/// <summary>
	/// Independent checks per level; for a level outside 1 to 11 the dialog keeps whatever text it
	/// already had.
	/// </summary>
	private void objective_text(){
		if (selectedLevel_Prefs == 1) {
			objective_dailoug.transform.GetChild (1).GetChild (0).GetComponent<Text> ().text = "There is an overspeeding car in city, Chase it and stop it by hits.";
		}
		if (selectedLevel_Prefs == 2) {
			objective_dailoug.transform.GetChild (1).GetChild (0).GetComponent<Text> ().text = "Clear all checkpoints in time.";
		}
		if (selectedLevel_Prefs == 3) {
			objective_dailoug.transform.GetChild (1).GetChild (0).GetComponent<Text> ().text = "Another car is destroying city, Lets stop it.";
		}
		if (selectedLevel_Prefs == 4) {
			objective_dailoug.transform.GetChild (1).GetChild (0).GetComponent<Text> ().text = "Another round duty, this time complete two rounds of the city.";
		}
		if (selectedLevel_Prefs == 5) {
			objective_dailoug.transform.GetChild (1).GetChild (0).GetComponent<Text> ().text = "Ready for the chellenge! Go at the spot marked on map and race with new joiny in department.";
		}
		if (selectedLevel_Prefs == 6) {
			objective_dailoug.transform.GetChild (1).GetChild (0).GetComponent<Text> ().text = "A currepted robot is out of control, trace it using map and knock it out.";
		}
		if (selectedLevel_Prefs == 7) {
			objective_dailoug.transform.GetChild (1).GetChild (0).GetComponent<Text> ().text = "Lets participate this race event, Lets win it.";
		}
		if (selectedLevel_Prefs == 8) {
			objective_dailoug.transform.GetChild (1).GetChild (0).GetComponent<Text> ().text = "Drive this robotic car to currepted robot marked on map. Transform to a robot and knock it out.";
		}
		if (selectedLevel_Prefs == 9) {
			objective_dailoug.transform.GetChild (1).GetChild (0).GetComponent<Text> ().text = "Lets bust another evil car in city.";
		}
        if (selectedLevel_Prefs == 10)
        {
            objective_dailoug.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "More currepted robots are out of control, trace them using map and knock it out.";
        }
        if (selectedLevel_Prefs == 11)
        {
            objective_dailoug.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Upon your dedicated services you have been promoted to advance tech robot. City is occupied and your people are scared, Clean out all enemies, Fire at your will!";
        }
        
        
    }
    public void Ok_dailoug_pressed(){

        objective_dailoug.SetActive(false);        
        
        // Gameplay buttons come back two seconds after the dialog closes rather than at once.
        StartCoroutine(show_game_play_buttons_delayed(2f));

        // Rebinds the dashboard to the player car on every OK press, whatever the level.
        RCC_Canvas.GetComponent<RCC_DashboardInputs>().currentCarController = playerCar.GetComponent<RCC_CarControllerV3>();

        if (selectedLevel_Prefs == 2) {
            StartCoroutine(DelayedInfo("Go!"));
        }
        if (selectedLevel_Prefs == 4) {
            StartCoroutine(DelayedInfo("Go!"));
            StartCoroutine(DelayedInfo("Lap 01."));
        }
        if (selectedLevel_Prefs == 7)
        {
            // Level 7's race starts with the countdown that re-enables the car controllers; level
            // 8 shows the car and the robot intro button.
            playerCar.SetActive(true);
            StartCoroutine(DelayedCountDown());
        }
        if (selectedLevel_Prefs == 8)
        {
            playerCar.SetActive(true);
            IntroRoboButton.SetActive(true);
        }
    }
	
	IEnumerator show_game_play_buttons_delayed(float delay){
		
		// Uses scaled time, so a pause before the delay ends holds the buttons back until resume.
		yield return new WaitForSeconds (delay);
		show_all_game_play_buttons();
	}

    public void ChangeCamera()
    {
        CameraCar.GetComponent<RCC_Camera>().ChangeCamera();
    }
	public void pause_game_play(){
        // The sound object is looked up by name each press and must be active.
        GameObject.Find("Button Sound").GetComponent<AudioSource>().Play();
        Debug.Log("Interstitial Call Sent Now Show Ad = Pause Interstitial");
        // Requests ad placement 3 for pause; result dialogs use placement 2 through showAds.
        ConsoliGSSUtills.showAd(3);
        touchScreenImage.SetActive(false);
        hide_all_game_play_buttons();
		// A tiny non-zero scale rather than zero: physics and scaled timers effectively stop,
		// while Update still runs to catch input.
		Time.timeScale = 0.0000001f;
		pause_dailoug.SetActive (true);
	}
	public void resume_game_play(){
		touchScreenImage.SetActive(true);
		show_all_game_play_buttons ();
		Time.timeScale = 1;
		pause_dailoug.SetActive (false);
	}
	public void restart_game_play(){
		
		// Time scale is reset before reloading because it persists across scene loads and may
		// still be near zero from a pause or result.
		Time.timeScale = 1;

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}
	public void home(){
		Time.timeScale = 1;
        SceneManager.LoadScene("Main_Menu");
	}
	/// <summary>
	/// Closes the rate prompt and shows the completion panel that level_complete_dailoug held back
	/// when it showed the prompt.
	/// </summary>
	public void not_now_rate(){
		rate_us_dialoug.SetActive (false);
		level_complete.SetActive (true);
	}
    public void UpdatePlayerCarHealth()
    {
        // Damage applies only above speed 50. Each call removes 0.025 of the bar, so a full bar
        // (1.0) reaches zero after 40 such calls and triggers the fail dialog.
        if (playerCar.GetComponent<RCC_CarControllerV3>().speed > 50f)
        {
            playerHealthBar.GetComponent<Image>().fillAmount -= 0.025f;
            if (playerHealthBar.GetComponent<Image>().fillAmount <= 0)
            {
                level_fail_dailoug();
            }
        }
    }
    /// <summary>
    /// Levels 5, 6, 8, 10 and 11 do nothing here.
    /// </summary>
    public void LevelFinishPreEvent()
    {
        if (selectedLevel_Prefs == 1)
        {
            level_complete_dailoug();
        }
        if (selectedLevel_Prefs == 2)
        {
            level_complete_dailoug();
        }
        if (selectedLevel_Prefs == 3)
        {
            CollisionText.gameObject.SetActive(false);
            level_complete_dailoug();
        }
        if (selectedLevel_Prefs == 4)
        {
            CircCountText.gameObject.SetActive(false);
            level_complete_dailoug();
        }
        if (selectedLevel_Prefs == 7)
        {
            level_complete_dailoug();
        }
        if (selectedLevel_Prefs == 9)
        {
            // Level 9 completes two seconds later, in scaled time, instead of immediately.
            StartCoroutine(GetDelay(2f));
           
            
        }
    }
    private IEnumerator GetDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        level_complete_dailoug();
    }
	public void level_fail_dailoug(){
		// The shared flag makes fail and complete mutually exclusive: whichever runs first wins,
		// and repeat calls are ignored.
		if (!level_complete_or_fail_event) {
			ConsoliGSSUtills.logScreen("User Failed LevelNo : " + selectedLevel_Prefs);
			level_complete_or_fail_event = true;
			GP_sound.SetActive(false);
			GameObject.Find ("Level Fail Sound").GetComponent<AudioSource> ().Play ();
			hide_all_game_play_buttons ();
			touchScreenImage.SetActive (false);
			Handheld.Vibrate ();
			// Near-zero time scale freezes play behind the fail panel; restart, home or resume set
			// it back to 1.
			Time.timeScale = 0.0000001f;
			level_fail.SetActive (true);

            showAds();
		}
	}

    public void EnableAIOnPlayerCar()
    {
        // Adds a new AI controller component on each call, so calling it twice leaves two on the
        // car.
        playerCar.AddComponent<RCC_AICarController>();
    }
    public void level_complete_dailoug()
    {
        if (!level_complete_or_fail_event)
        {
            level_complete_or_fail_event = true;
            touchScreenImage.SetActive(false);
            ConsoliGSSUtills.logScreen("User Completed LevelNo : " + selectedLevel_Prefs);
            // Unlocks only when the played level is the highest unlocked one. For example,
            // selected 3 and unlocked 3 makes it 4, while replaying level 2 with 4 unlocked leaves
            // it at 4.
            if (PlayerPrefs.GetInt("Selected_level", 1) == PlayerPrefs.GetInt("unlockLevel", 1))
            {
                PlayerPrefs.SetInt("unlockLevel", PlayerPrefs.GetInt("unlockLevel", 1) + 1);
                unlockedLevel_Prefs = PlayerPrefs.GetInt("unlockLevel", 1);
            }
            Handheld.Vibrate();
            GameObject.Find("Level Complete Sound").GetComponent<AudioSource>().Play();
            hide_all_game_play_buttons();

            Time.timeScale = 0.0000001f;
            // The rate prompt appears only on completing level 3, and only once: the saved key,
            // which defaults to 0, is set to 1 the first time. In that case the completion panel
            // waits for not_now_rate.
            if (PlayerPrefs.GetInt("Selected_level", 1) == 3 && PlayerPrefs.GetInt("rateDialoug_show") != 1)
            {
                PlayerPrefs.SetInt("rateDialoug_show", 1);
                rate_us_dialoug.SetActive(true);
            }
            else
            {
                rate_us_dialoug.SetActive(false);
                level_complete.SetActive(true);
            }
            // The ad request comes after the result panel is set up, in both branches.
            showAds();
       
        }
    }
    

	public void next_button_pressed(){
        GameObject.Find("Button Sound").GetComponent<AudioSource>().Play();
		// While an entry for the next level exists, it is stored and scene index 2 is reloaded,
		// where Awake reads it back. After the last level, the flags for the menu are set and scene
		// 0 is loaded instead.
		if (selectedLevel_Prefs + 1 < totalLevels.Length) {
			// Increments the stored value rather than the field; the two match because Awake read
			// this key at load. Awake also resets the time scale that the completion dialog left
			// near zero.
			PlayerPrefs.SetInt ("Selected_level", PlayerPrefs.GetInt ("Selected_level", 1) + 1);
			selectedLevel_Prefs = PlayerPrefs.GetInt ("Selected_level", 1);
			SceneManager.LoadScene (2);
		} else {
			PlayerPrefs.SetString ("Coming_From_GP", "Yes");
            PlayerPrefs.SetInt ("ChartBoastPart", 0);
            SceneManager.LoadScene(0);
        }
	}

	/// <summary>
	/// No bounds check here; Awake only calls it with a number below totalLevels.Length.
	/// </summary>
	private void loadNextLevel(int levelNumber){
		totalLevels [levelNumber].SetActive (true);
	}
    /// <summary>
    /// Shared by the fail and complete dialogs, which reach it only once per scene load because of
    /// their flag.
    /// </summary>
    private void showAds()
    {
        Debug.Log("Interstitial Call Sent Now Show Ad = Gameplay(Fail/Complete) Interstitial");
        ConsoliGSSUtills.showAd(2);
    }
}
