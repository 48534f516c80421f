/*
 * Drives the on-foot scenes through the same command strings and checks the player's movement,
 * fighting, weapons, HUD and menus. Tests start either with load Level after setting
 * GameConstants.currentLevel, or with OnFoot, then act through HUD button clicks, touches and axis
 * input. Much state lives in static GameConstants fields, such as the current level, game state
 * and death counters, which tests both set and read.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;
using State = GameConstants.GameState;

public class OnFootGame : Play
{
    /// <summary>
    /// Looked up anew on every use, so it follows the Player of the latest scene load.
    /// </summary>
    static Transform Player { get { return Obj("Player").transform; } }
    static PlayerController Controller { get { return Get<PlayerController>("Player"); } }

    [Fact]
    public void The_joystick_moves_the_player_once_the_objective_is_hidden()
    {
        Run("load Level", "wait 0.1", "axis Vertical 1", "wait 0.5");
        Assert.Equal(Vector3.zero, Player.position);
        Run("click HUD HideLevelObjective", "wait 1");
        Assert.Equal(1, Player.position.z, 2);
        Assert.Equal(0, Player.position.y, 2);
        Run("axis Vertical 0", "axis Horizontal 1", "click Player Running", "wait 0.5");
        Assert.Equal(1.5f, Player.position.x, 2);
        Assert.Equal(1, Player.forward.x, 2);
        Wait(0.6);
        Assert.Equal(1, Seen("animation Player: Idle"));
        Assert.Equal(1, Controller.MovementSpeed);
    }

    [Fact]
    public void Hud_buttons_attack_jump_defend_and_get_hit()
    {
        OnFoot(2);
        Run("click HUD PlayerAttack");
        Assert.Equal(1, Seen("animation Player: Attack"));
        Assert.True(Get<BoxCollider>("Left Fist").enabled);
        Run("wait 1.1", "click HUD PlayerComboAttack", "wait 2");
        Assert.Equal(0, Player.position.y, 2);
        Run("click HUD PlayerJump", "click HUD Defend", "click HUD PlayerGotHit");
        Assert.Equal(1, Seen("sound SoundManager: sound 10"));
        Assert.Equal(1, Seen("animation Player: Defend"));
        Assert.Equal(100, Controller.currentHealth);
        Run("click HUD DefendReleased", "click HUD PlayerGotHit");
        Assert.Equal(90, Controller.currentHealth);
        Assert.Equal(1, Seen("spawn Blood(Clone)"));
        Run("wait 1.1", "set Player PlayerController.currentHealth 10", "click HUD PlayerGotHit");
        Assert.Equal(1, Seen("animation Player: Death"));
        Assert.Equal(State.LevelFailed, GameConstants.currentGameState);
        Assert.False(Active("Map Arrow"));
    }

    /// <summary>
    /// Armed means pickup 0, the sword, was taken first, which changes the clips and the step. The
    /// second clip starts within 0.03 seconds of step and the third by 2 × step; for step 0.583 the
    /// waits add 0.553 + 0.06 + 0.583 + 3.434 = 4.63 seconds with the button still off, then 5.13
    /// with it on and the bar at 5.
    /// </summary>
    [Theory]
    [InlineData(false, 0.583, "SuperAttack01", "ComboHit2", "ComboHit3")]
    [InlineData(true, 0.792, "SuperAttack02", "ComboHit3", "ComboHit4")]
    public void The_combo_plays_two_follow_up_clips_and_the_power_bar_refills_in_5_seconds(bool armed, double step, string first, string second, string third)
    {
        OnFoot();
        if (armed) Run("touch Player 0", "wait 1.1");
        Run("click HUD PlayerComboAttack");
        Assert.Equal(1, Seen("animation Player: " + first));
        Assert.False(Get<Button>("Combo Button").interactable);
        Wait(step - 0.03);
        Assert.Equal(0, Seen("animation Player: " + second));
        Wait(0.06);
        Assert.Equal(1, Seen("animation Player: " + second));
        Wait(step);
        Assert.Equal(1, Seen("animation Player: " + third));
        Wait(4.6 - 2 * step);
        Assert.False(Get<Button>("Combo Button").interactable);
        Wait(0.5);
        Assert.True(Get<Button>("Combo Button").interactable);
        Assert.Equal(5, Obj("Player Profile").transform.GetChild(2).GetComponent<Slider>().value);
    }

    [Fact]
    public void A_picked_up_weapon_is_in_hand_half_a_second_later()
    {
        OnFoot();
        Run("touch Player 0");
        Assert.False(Active("0"));
        Assert.Equal(1, Seen("sound SoundManager: sound 3"));
        Assert.True(Active("Weapon Switch Button"));
        Assert.False(Active("Sword"));
        Wait(0.5);
        Assert.True(Active("Sword"));
        Assert.True(Controller.isWeaponExist);
        OnFoot();
        Run("touch Player 2", "wait 0.5");
        Assert.True(Active("Bat") && Controller.isWeaponExist);
    }

    [Fact]
    public void Switching_runs_through_the_collected_weapons_then_unarmed_then_the_first()
    {
        OnFoot();
        Run("touch Player 0", "wait 1.1", "touch Player 1", "wait 1.1");
        Assert.True(Active("Axe") && Active("Sword on Back"));
        Run("click HUD PlayerSwitchWeapon", "wait 1.1");
        Assert.False(Active("Axe") || Active("Sword") || Controller.isWeaponExist);
        Run("click HUD PlayerSwitchWeapon", "wait 1.1");
        Assert.True(Active("Sword") && Active("Axe on Back"));
        Run("click HUD PlayerSwitchWeapon", "wait 1.1");
        Assert.True(Active("Axe"));
    }

    [Fact]
    public void Doors_and_people_answer_the_player()
    {
        OnFoot();
        Run("touch Player Door", "touch Player \"Locked Door\"", "touch Player Door");
        Assert.Equal(1, Seen("animation Door: Open"));
        Assert.Equal(1, Seen("sound SoundManager: sound 15"));
        Assert.Equal(1, Seen("sound SoundManager: sound 16"));
        Run("touch Player Prisoner", "wait 1.9");
        Assert.True(Get<NavMeshAgent>("Player").enabled);
        Wait(0.2);
        Assert.False(Get<NavMeshAgent>("Player").enabled);
    }

    [Fact]
    public void The_ring_completes_the_level_only_when_met_and_checks_again_after_ground()
    {
        OnFoot(1);
        Run("set GameConstants.EnemyPoliceDiedCounter 2", "set GameConstants.EnemyPrisonerDiedCounter 1", "touch Player Ring");
        Assert.Equal(State.GamePlay, GameConstants.currentGameState);
        Run("set GameConstants.PrisonerSuccessfullyEscaped 1", "touch Player Ring");
        Assert.Equal(State.GamePlay, GameConstants.currentGameState);
        Run("touch Player Ground", "touch Player Ring", "wait 1.6");
        Assert.Equal(State.LevelCompleted, GameConstants.currentGameState);
        Assert.True(Active("Level Completed"));
    }

    [Fact]
    public void The_hud_shows_counters_profiles_and_the_map()
    {
        OnFoot(1);
        Run("set GameConstants.EnemyPoliceDiedCounter 1", "click HUD PlayerGotHit", "wait 0.1");
        Assert.Equal("2", Get<Text>("Kill Count").text);
        Assert.Equal("1", Get<Text>("Release Count").text);
        Assert.Equal(90, Obj("Player Profile").transform.GetChild(1).GetComponent<Slider>().value);
        Run("click HUD showEnemyProfileStatus 40 100 20 1", "wait 4.9");
        Assert.True(Active("Enemy Profile"));
        Assert.Equal(40, Obj("Enemy Profile").transform.GetChild(1).GetComponent<Slider>().value);
        Wait(0.2);
        Assert.False(Active("Enemy Profile"));
        Run("click HUD changeMapCameraStatus");
        Assert.False(Active("Map Camera"));
        Assert.Equal("Map Off", Get<Image>("Map Button").sprite.name);
        OnFoot(0);
        Assert.False(Active("Release Panel"));
        Assert.True(Active("Kill Panel"));
    }

    [Fact]
    public void Menus_objective_pause_complete_rate_us_and_fail()
    {
        GameConstants.currentLevel = 2;
        Run("load Level", "wait 0.1");
        Assert.True(Active("Level Objective"));
        Assert.Equal(GameConstants.objectiveTexts[0, 2], Get<Text>("Objective Text").text);
        Run("click HUD HideLevelObjective", "click HUD PauseLevel");
        Assert.True(Active("Level Paused"));
        Assert.Equal(State.LevelPaused, GameConstants.currentGameState);
        Run("click HUD ResumeLevel", "set GameConstants.currentGameState LevelCompleted", "wait 1.4");
        Assert.False(Active("Level Completed"));
        Wait(0.2);
        Assert.True(Active("Level Completed") && Active("Rate Us"));
        Assert.Equal(1, Seen("sound Music: music 3"));
        Assert.Equal(3, PlayerPrefs.GetInt("unlockedLevel_ep0"));
        Run("click HUD RateUs", "click HUD HideRateUs");
        Assert.Equal(1, Seen("open URL market://details?id=com.example.prisoner.escape.survival.hero"));
        Assert.False(Active("Rate Us"));
        OnFoot(2);
        Run("set GameConstants.currentGameState LevelCompleted", "wait 1.6");
        Assert.False(Active("Rate Us"));
        OnFoot(2);
        Run("set GameConstants.currentGameState LevelFailed", "wait 1.6");
        Assert.True(Active("Level Failed"));
        Assert.Equal(1, Seen("sound Music: music 2"));
        Run("prefs unlockedLevel_ep0 5");
        OnFoot(1);
        Run("set GameConstants.currentGameState LevelCompleted", "wait 1.6");
        Assert.Equal(5, PlayerPrefs.GetInt("unlockedLevel_ep0"));
    }

    [Fact]
    public void Completing_the_last_level_of_an_episode_turns_next_off_and_stores_no_unlock()
    {
        OnFoot(14);
        Run("set GameConstants.currentGameState LevelCompleted", "wait 1.6");
        Assert.False(Get<Button>("Next Button").interactable);
        Assert.Equal(0, PlayerPrefs.GetInt("unlockedLevel_ep0"));
    }

    [Fact]
    public void Navigation_goes_through_the_loading_scene()
    {
        OnFoot(3);
        Run("click HUD NextLevel", "wait 0.1");
        Assert.Equal(4, GameConstants.currentLevel);
        Assert.True(GameConstants.isLevelSelection);
        Assert.Equal(1, Seen("scene Loading loaded"));
        GameConstants.currentScene = "";
        OnFoot(3);
        Run("click HUD Home", "wait 0.1");
        Assert.Equal("MainMenu", GameConstants.currentScene);
        OnFoot(3);
        Run("click HUD RestartLevel", "wait 0.1", "load Level", "click HUD Restart", "wait 0.1");
        Assert.Equal(3, GameConstants.currentLevel);
        Assert.Equal(3, Seen("scene Loading loaded"));
        Assert.Equal(1, Seen("scene #0 loaded"));
    }
}
