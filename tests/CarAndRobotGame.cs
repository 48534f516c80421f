/*
 * Drives the car-and-robot Gameplay scene through scripted commands and asserts on what it shows,
 * stores and logs. Each test either loads the scene itself, by setting Selected_level in player
 * prefs and waiting, or calls Level, then feeds strings such as touch, leave, click, key, set and
 * wait to Run. Active, Get and Obj look objects up by name, and Seen counts how often a given line
 * was recorded, so many checks are exact counts. Timing is checked by bracketing a moment with one
 * wait just before it and one just after.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CarAndRobotGame : Play
{
    /// <summary>
    /// Names with spaces are written in quotes inside commands, as here and in the click targets
    /// below.
    /// </summary>
    const string Bot1 = "\"Evil Bot 1\"";
    /// <summary>
    /// Integer halves of the screen size, taken once when the type is first used; the slide test
    /// compares dialog positions against it exactly, so a 1920 by 1080 screen gives (960, 540, 0).
    /// </summary>
    static readonly Vector3 ScreenCentre = new Vector3(Screen.width / 2, Screen.height / 2, 0);

    /// <summary>
    /// Each row gives the level, the robot's starting currentHealth, whether MyRobo is active and
    /// HealthManager.totalHealth; level 11 alone uses the advanced texture. At 3.9 seconds the
    /// loading screen still covers the level, and by 4.1 it is gone and the objective dialog shows
    /// some text.
    /// </summary>
    [Theory]
    [InlineData(1, 400, false, 1000)]
    [InlineData(5, 800, true, 1000)]
    [InlineData(7, 1200, false, 1000)]
    [InlineData(10, 1000, true, 300)]
    [InlineData(11, 1000, true, 800)]
    public void Level_start_sets_up_the_level_then_shows_its_objective(int level, int health, bool robot, float pool)
    {
        Run("prefs Selected_level " + level, "load Gameplay", "wait 3.9");
        Assert.True(Active("Level " + level));
        Assert.Equal(health, Get<RobotController>("MyRobo").currentHealth);
        Assert.Equal(pool, Get<HealthManager>("MyRobo").totalHealth);
        Assert.Equal(robot, Active("MyRobo"));
        Assert.Equal(level == 11 ? "Advanced Robot Texture" : "Robot Texture", Get<Gameplay_Script_Handler>("Gameplay_Script").RoboMat.mainTexture.name);
        Assert.True(Active("Loading Screen"));
        Assert.False(Active("Objective Dialog"));
        Wait(0.2);
        Assert.False(Active("Loading Screen"));
        Assert.True(Active("Objective Dialog"));
        Assert.NotEqual("", Get<Text>("Objective Text").text);
    }

    [Fact]
    public void Objective_ok_closes_the_dialog_and_starts_the_level()
    {
        Level(4);
        Assert.False(Active("Objective Dialog"));
        Assert.Equal(1, Seen("text Info: Go!"));
        Assert.Equal("Lap 01.", Get<Text>("Info").text);
        Wait(1.9);
        Assert.False(Active("gp_1"));
        Wait(0.2);
        Assert.True(Active("gp_1") && Active("gp_2"));
        Level(8);
        Assert.True(Active("PlayerCar") && Active("Robot Button"));
    }

    [Fact]
    public void Pause_freezes_time_and_resume_restores_it()
    {
        Level(2);
        Run("key Escape");
        Assert.True(Active("Pause Dialog"));
        Assert.True(Time.timeScale < 0.001f);
        Assert.Equal(1, Seen("ad: placement 3 asked, no ad shown"));
        Wait(3);
        Assert.False(Active("gp_1"));
        Run("click Gameplay_Script resume_game_play");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Active("Pause Dialog"));
        Assert.True(Active("gp_1"));
        Run("click Gameplay_Script level_fail_dailoug", "key Escape");
        Assert.False(Active("Pause Dialog"));
        Assert.True(Time.timeScale < 0.001f);
    }

    [Fact]
    public void Restart_home_and_next_load_their_scenes()
    {
        Level(10);
        Run("click Gameplay_Script restart_game_play", "wait 0.1");
        Assert.Equal(2, Seen("scene Gameplay loaded"));
        Run("click Gameplay_Script next_button_pressed", "wait 0.1");
        Assert.Equal(11, PlayerPrefs.GetInt("Selected_level"));
        Assert.True(Active("Level 11"));
        Run("click Gameplay_Script home", "wait 0.1");
        Assert.Equal(1, Seen("scene Main_Menu loaded"));
        Level(11);
        Run("click Gameplay_Script next_button_pressed", "wait 0.1");
        Assert.Equal("Yes", PlayerPrefs.GetString("Coming_From_GP"));
        Assert.Equal(1, Seen("scene #0 loaded"));
        Assert.Equal(0, Seen("analytics: User started playing : 12"));
    }

    [Fact]
    public void Complete_and_fail_show_their_dialogs_and_freeze_time()
    {
        Level(2);
        Run("click Gameplay_Script level_complete_dailoug");
        Assert.True(Active("Level Complete Dialog"));
        Assert.True(Time.timeScale < 0.001f);
        Level(2);
        Run("click Gameplay_Script level_fail_dailoug", "click Gameplay_Script rateUSButton");
        Assert.True(Active("Level Fail Dialog"));
        Assert.Equal(2, Seen("vibrate"));
        Assert.Equal(2, Seen("ad: placement 2 asked, no ad shown"));
        Assert.Equal(1, Seen("open URL " + ConsoliAds.Instance.RateUsURL()));
    }

    /// <summary>
    /// Row one: completing level 3 with unlockLevel 3 raises it to 4; row two: completing level 2
    /// with unlockLevel 4 leaves 4.
    /// </summary>
    [Theory]
    [InlineData(3, 3, 4)]
    [InlineData(2, 4, 4)]
    public void Completing_unlocks_a_level_only_from_the_highest_unlocked_one(int selected, int unlocked, int after)
    {
        Run("prefs unlockLevel " + unlocked);
        Level(selected);
        Run("click Gameplay_Script level_complete_dailoug");
        Assert.Equal(after, PlayerPrefs.GetInt("unlockLevel"));
    }

    [Fact]
    public void The_first_of_complete_and_fail_wins()
    {
        Level(2);
        Run("click Gameplay_Script level_complete_dailoug", "click Gameplay_Script level_fail_dailoug");
        Assert.False(Active("Level Fail Dialog"));
        Assert.Equal(1, Seen("vibrate"));
    }

    [Fact]
    public void Rate_us_shows_once_after_level_3_and_not_now_opens_the_complete_dialog()
    {
        Level(3);
        Run("click Gameplay_Script level_complete_dailoug");
        Assert.True(Active("Rate Us Dialog"));
        Assert.False(Active("Level Complete Dialog"));
        Run("click Gameplay_Script not_now_rate");
        Assert.True(Active("Level Complete Dialog"));
        Level(3);
        Run("click Gameplay_Script level_complete_dailoug");
        Assert.False(Active("Rate Us Dialog"));
        Assert.True(Active("Level Complete Dialog"));
    }

    /// <summary>
    /// One hit is a touch followed by a leave between the player car and the named car, so each
    /// loop pass is one whole collision.
    /// </summary>
    void Bust(string car, int hits)
    {
        for (int i = 0; i < hits; i++) Run("touch PlayerCar " + car, "leave PlayerCar " + car);
    }

    [Fact]
    public void Hits_stop_the_enemy_car_and_the_bust_spot_completes_the_level()
    {
        Level(9);
        Bust("Car_35", 1);
        Assert.Equal("0.5 / 10", Get<Text>("Collisions").text);
        Level(1);
        Bust("Car_22", 19);
        Wait(0.3);
        Assert.Equal(0.05f, Get<Image>("Enemy Health").fillAmount, 3);
        Assert.False(Active("BustSpotLvl1"));
        Bust("Car_22", 1);
        Assert.False(Get<RCC_CarControllerV3>("Car_22").enabled || Get<RCC_AICarController>("Car_22").enabled);
        Assert.Equal(RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation, Get<Rigidbody>("Car_22").constraints);
        Assert.False(Active("Enemy Health"));
        Run("touch PlayerCar BustSpotLvl1", "wait 4.1");
        Assert.True(Active("Level Complete Dialog"));
    }

    [Fact]
    public void The_bust_completes_only_when_the_bar_is_full_and_keeps_its_fill_outside()
    {
        Level(1);
        Bust("Car_22", 20);
        Run("touch PlayerCar BustSpotLvl1", "wait 2", "leave PlayerCar BustSpotLvl1");
        Assert.False(Active("Busting Filler"));
        Assert.Equal(0.5f, Get<Image>("Busting Filler").fillAmount, 2);
        Run("touch PlayerCar BustSpotLvl1", "wait 1.9");
        Assert.False(Active("Level Complete Dialog"));
        Wait(0.2);
        Assert.True(Active("Level Complete Dialog"));
    }

    [Fact]
    public void Checkpoints_vanish_and_final_ends_the_level_or_the_lap()
    {
        Level(2);
        Run("touch PlayerCar cp1");
        Assert.False(Active("cp1"));
        Run("touch PlayerCar Final", "wait 1.9");
        Assert.NotNull(Get<RCC_AICarController>("PlayerCar"));
        Assert.False(Active("Level Complete Dialog"));
        Wait(0.2);
        Assert.True(Active("Level Complete Dialog"));
        Level(4);
        Run("touch PlayerCar cp1");
        Assert.Equal("1/22", Get<Text>("Checkpoints").text);
        Run("touch PlayerCar Final", "wait 0.6", "leave PlayerCar Final");
        Assert.Equal("2 / 2", Get<Text>("Laps").text);
        Assert.Equal("Lap 02.", Get<Text>("Info").text);
        Run("touch PlayerCar Final", "wait 2.1");
        Assert.True(Active("Level Complete Dialog"));
    }

    [Fact]
    public void On_lap_2_a_checkpoint_counts_twice_and_is_removed()
    {
        Level(4);
        Run("touch PlayerCar Final", "wait 0.6", "touch PlayerCar cp1", "touch PlayerCar cp2");
        Assert.Equal("4/22", Get<Text>("Checkpoints").text);
        Assert.False(Active("cp1"));
    }

    [Fact]
    public void Building_hits_at_speed_drain_the_car_and_fail_the_level()
    {
        Level(2);
        Run("set PlayerCar RCC_CarControllerV3.speed 60");
        for (int i = 0; i < 39; i++) Run("touch PlayerCar Buildings", "leave PlayerCar Buildings");
        Assert.Equal(0.025f, Get<Image>("Car Health").fillAmount, 3);
        Assert.False(Active("Level Fail Dialog"));
        Run("touch PlayerCar Buildings", "leave PlayerCar Buildings", "touch PlayerCar Buildings");
        Assert.True(Active("Level Fail Dialog"));
    }

    /// <summary>
    /// 50 does nothing and 50.5 costs one 0.025 hit, so the speed must be strictly above 50.
    /// </summary>
    [Theory]
    [InlineData("50", 1)]
    [InlineData("50.5", 0.975f)]
    public void Building_hits_count_only_above_speed_50(string speed, float fill)
    {
        Level(2);
        Run("set PlayerCar RCC_CarControllerV3.speed " + speed, "touch PlayerCar Buildings");
        Assert.Equal(fill, Get<Image>("Car Health").fillAmount, 3);
    }

    [Fact]
    public void Races_count_down_release_the_racers_and_the_winner_completes()
    {
        Run("prefs Selected_level 5", "load Gameplay", "wait 2.9");
        Assert.False(Active("MyRobo2"));
        Wait(4.2);
        Assert.True(Active("MyRobo2"));
        Run("click Gameplay_Script Ok_dailoug_pressed", "touch MyRobo RoboActivateSpot", "wait 6.1");
        Assert.Equal(3, new[] { "2", "1", "Go!" }.Count(t => Seen("text CountDown: " + t) == 1));
        Assert.Equal(1, Seen("animation MyRobo2: running"));
        Assert.True(Get<SWS.splineMove>("MyRobo2").enabled);
        Run("wait 0.1", "touch MyRobo Final");
        Assert.True(Active("Level Complete Dialog"));
        Level(7);
        string[] cars = { "PlayerCar", "Car_22 (1)", "Car_53 (1)" };
        Assert.DoesNotContain(cars, c => Get<RCC_CarControllerV3>(c).enabled);
        Wait(6.1);
        Assert.All(cars, c => Assert.True(Get<RCC_CarControllerV3>(c).enabled));
        Run("touch PlayerCar Final", "wait 2.1");
        Assert.Equal("You Won!", Get<Text>("Info").text);
        Assert.True(Active("Level Complete Dialog"));
    }

    /// <summary>
    /// Either rival reaching Final shows You Lose! and the fail dialog at once, with no wait.
    /// </summary>
    [Theory]
    [InlineData(5, "MyRobo2")]
    [InlineData(7, "\"Car_22 (1)\"")]
    public void A_rival_at_the_final_fails_the_race(int level, string rival)
    {
        Level(level);
        Run("touch " + rival + " Final");
        Assert.Equal("You Lose!", Get<Text>("Info").text);
        Assert.True(Active("Level Fail Dialog"));
    }

    [Fact]
    public void The_car_turns_into_the_robot_where_it_stands()
    {
        Level(8);
        Obj("PlayerCar").transform.position = new Vector3(30, 4, 50);
        Run("touch PlayerCar EnemyArea");
        Assert.False(Active("PlayerCar"));
        Assert.True(Active("MyRobo"));
        Assert.Equal(new Vector3(30, 4, 50), Obj("MyRobo").transform.position);
        Assert.False(Active("Gas"));
        Obj("MyRobo").transform.position = new Vector3(10, 4, 140);
        Run("wait 0.1", "touch MyRobo Final");
        Assert.Equal(new Vector3(10, 4, 140), Obj("MyRobo").transform.position);
        Level(8);
        Run("wait 0.1", "touch PlayerCar Final");
        Assert.True(Active("MyRobo"));
        Assert.False(Active("Final") || Active("Kick Button") || Active("Robot Button"));
    }

    [Fact]
    public void Damage_fills_the_bar_and_the_last_enemy_ends_the_level()
    {
        Level(10);
        Run("click MyRobo applyDamage 30");
        Assert.Equal(0.9f, Get<Image>("Robot Health").fillAmount, 3);
        Run("click \"Evil Robot 1\" applyDamage 400", "wait 2.4");
        Assert.Equal(1, Seen("animation Evil Robot 1: dead"));
        Assert.Contains(Engine.Objects, o => o.name == "Evil Robot 1");
        Wait(0.2);
        Assert.DoesNotContain(Engine.Objects, o => o.name == "Evil Robot 1");
        Run("click \"Evil Robot 2\" applyDamage 400", "wait 0.1");
        Assert.False(Active("Level Complete Dialog"));
        Run("click \"Evil Robot 3\" applyDamage 400", "wait 0.1");
        Assert.True(Active("Level Complete Dialog"));
    }

    [Fact]
    public void Player_death_fails_the_level_2_seconds_later()
    {
        Level(6);
        Run("click MyRobo applyDamage 1001", "wait 1.9");
        Assert.Equal(1, Seen("animation MyRobo: dead"));
        Assert.False(Active("Level Fail Dialog"));
        Wait(0.2);
        Assert.True(Active("Level Fail Dialog"));
    }

    [Fact]
    public void Explosion_damage_lands_at_most_once_in_3_seconds()
    {
        Level(6);
        Run("click MyRobo explosionDamage 100", "click MyRobo explosionDamage 100", "wait 2.9", "click MyRobo explosionDamage 100");
        Assert.Equal(900, Get<HealthManager>("MyRobo").totalHealth);
        Run("wait 0.2", "click MyRobo explosionDamage 100");
        Assert.Equal(800, Get<HealthManager>("MyRobo").totalHealth);
    }

    [Fact]
    public void Level_11_counts_the_evil_bots_down_and_completes_at_none()
    {
        Level(11);
        Run("click " + Bot1 + " applyDamageEnemy 150", "wait 0.1");
        Assert.Equal("evil bots : 9 / 10", Get<Text>("Evil Bots").text);
        for (int i = 2; i <= 10; i++)
        {
            Assert.False(Active("Level Complete Dialog"));
            Run("click \"Evil Bot " + i + "\" applyDamageEnemy 100", "click \"Evil Bot " + i + "\" applyDamageEnemy 100");
            Assert.Equal("evil bots : " + (10 - i) + " / 10", Get<Text>("Evil Bots").text);
        }
        Assert.True(Active("Level Complete Dialog"));
    }

    [Fact]
    public void The_rocket_homes_on_the_nearest_enemy_and_hits_it()
    {
        Level(11);
        Run("click \"Rocket Launcher\" rocketLauncher_Clicked", "wait 0.9");
        Assert.Equal(1, Seen("sound Rocket Launcher: Rocket Fire"));
        Assert.True(Active("Reloading"));
        Assert.False(Get<Button>("Rocket Button").interactable);
        Assert.Equal(0, Seen("spawn Rocket(Clone)"));
        Wait(2);
        Assert.True(Get<Button>("Rocket Button").interactable);
        Assert.True(Obj("Evil Bot 1").transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(Obj("Evil Bot 1").transform.position, Obj("Rocket(Clone)").transform.position);
        Run("touch Rocket(Clone) " + Bot1, "wait 0.1");
        Assert.Equal(-200, Get<HealthManager>("Evil Bot 1").totalHealth);
        Assert.Equal(1, Seen("spawn Explosion(Clone)"));
        Assert.Equal(1, Seen("destroy Rocket(Clone)"));
        Level(11);
        Obj("Evil Bot 2").transform.position = new Vector3(0, 5, 5);
        Run("click \"Evil Bot 2\" applyDamage 400", "wait 1.2", "click \"Rocket Launcher\" rocketLauncher_Clicked", "wait 3");
        Assert.Equal(1, Seen("destroy Evil Bot 2"));
        Assert.Equal(Obj("Evil Bot 1").transform.position, Obj("Rocket(Clone)").transform.position);
    }

    [Fact]
    public void The_laser_damages_an_enemy_on_its_line_until_disabled()
    {
        Level(11);
        Run("click \"Laser Gun\" Enable_laser \"Laser Button\"", "wait 0.5");
        Assert.True(Active("Laser Bar"));
        Assert.Equal(1, Seen("animator Laser Bar: IsOn = True"));
        Assert.InRange(Get<HealthManager>("Evil Bot 1").totalHealth, 60, 90);
        Assert.Equal(100, Get<HealthManager>("Evil Bot 2").totalHealth);
        Run("click \"Laser Gun\" Disable_laser \"Laser Button\"", "wait 0.3");
        float health = Get<HealthManager>("Evil Bot 1").totalHealth;
        Run("wait 1.6");
        Assert.Equal(health, Get<HealthManager>("Evil Bot 1").totalHealth);
        Assert.False(Get<Button>("Laser Button").interactable);
        Wait(0.2);
        Assert.True(Get<Button>("Laser Button").interactable);
        Assert.False(Active("Laser Bar"));
    }

    [Fact]
    public void The_intro_cutscene_holds_the_level_back_and_kicks_the_car()
    {
        Run("prefs Selected_level 1", "load Gameplay", "wait 0.5");
        Assert.False(Active("GP Canvas") || Active("Car Controls Menu") || Active("Loading Screen"));
        Assert.True(Obj("Cutscene Robot").transform.position.x > 0);
        Run("touch \"Cutscene Robot\" \"Cutscene Car\"", "wait 1");
        Assert.Equal(1, Seen("animation Cutscene Robot: Kick"));
        Assert.True(Active("GP Canvas") && Active("RCC Canvas"));
        Assert.Equal(0, Obj("Cutscene Car").transform.position.y);
        Wait(0.2);
        Assert.True(Obj("Cutscene Car").transform.position.y > 0);
        Wait(1.5);
        Assert.False(Active("Cutscene"));
        Assert.True(Active("Traffic") && Active("Car Controls Menu"));
    }

    [Fact]
    public void The_camera_button_changes_the_camera_mode()
    {
        Level(1);
        Run("click Gameplay_Script ChangeCamera");
        Assert.Equal(1, Get<RCC_Camera>("RCC Camera").cameraMode);
        Assert.Equal(1, Seen("camera RCC Camera: mode 1"));
    }

    [Fact]
    public void Dialogs_slide_in_and_out()
    {
        Run("prefs Selected_level 2", "load Gameplay", "wait 4.1");
        Transform dialog = Obj("Objective Dialog").transform;
        Assert.NotEqual(ScreenCentre, dialog.position);
        Wait(2);
        Assert.Equal(ScreenCentre, dialog.position);
        Run("click \"Objective Dialog\" exitAnimation", "wait 1.2");
        Assert.True(dialog.gameObject.activeSelf);
        Wait(0.1);
        Assert.False(dialog.gameObject.activeSelf);
        Assert.NotEqual(ScreenCentre, dialog.position);
        Run("click Gameplay_Script pause_game_play", "wait 1", "click Gameplay_Script level_complete_dailoug");
        Assert.Equal(ScreenCentre, Obj("Pause Dialog").transform.position);
        Assert.Equal(ScreenCentre, Obj("Level Complete Dialog").transform.position);
    }

    [Fact]
    public void Hints_change_every_2_seconds()
    {
        Run("set Hint_Populate_Data.enableHints true", "prefs Selected_level 2", "load Gameplay", "wait 1.9");
        Assert.StartsWith("Hint: ", Get<Text>("Hint").text);
        string first = Get<Text>("Hint").text;
        Wait(0.2);
        Assert.NotEqual(first, Get<Text>("Hint").text);
        Run("load Gameplay");
        Get<Hint_Populate_Data>("Hint").hint_data = new[] { "The only hint." };
        Wait(2.1);
        Assert.Equal("Hint: The only hint.", Get<Text>("Hint").text);
    }

    [Fact]
    public void Timed_effects_remove_or_hide_themselves()
    {
        Level(11);
        var missile = Get<LauncherMechanics_Handler>("Rocket Launcher").rocket.GetComponent<HomingMissile_Launcher>();
        GameObject blast = Object.Instantiate(missile.explosiveDamage, Vector3.zero, Quaternion.identity);
        GameObject hidden = Object.Instantiate(missile.explosiveDamage, Vector3.zero, Quaternion.identity);
        GameObject fire = Object.Instantiate(missile.explosion, Vector3.zero, Quaternion.identity);
        hidden.GetComponent<DisableMe>().destroy = false;
        Wait(1.1);
        Assert.True(blast == null);
        Assert.False(hidden == null || hidden.activeSelf);
        hidden.SetActive(true);
        Wait(0.8);
        Assert.False(fire == null);
        Assert.True(hidden.activeSelf);
        Wait(0.3);
        Assert.True(fire == null);
        Assert.False(hidden.activeSelf);
    }
}
