/*
 * Builds the Level scene in code with Make's helpers: the sound manager and its clip tables, the
 * two cameras, the player with its PlayerController tables, the HUD wired to its widgets, and the
 * world objects the player can touch. All fields are set before Engine.Load wakes the root
 * objects, so the scripts see them from Awake on.
 */
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.AI;
using static Make;

/// <summary>
/// The on-foot game, scene "Level": the player, the HUD with its menus in GP_Menus order, the
/// sound manager, cameras and what the player touches. The level played is GameConstants.currentLevel.
/// </summary>
public static class LevelScene
{
    public static void Build()
    {
        GameObject sounds = Obj("SoundManager", null, true, "SoundManager");
        var soundManager = sounds.AddComponent<SoundManager>();
        // Seventeen sound clips (sound 0 to sound 16) and five music clips; soundSource is on the
        // manager itself and musicSource on its Music child.
        soundManager.sounds = Enumerable.Range(0, 17).Select(i => Clip("sound " + i)).ToArray();
        soundManager.music = Enumerable.Range(0, 5).Select(i => Clip("music " + i)).ToArray();
        soundManager.soundSource = sounds.AddComponent<AudioSource>();
        soundManager.musicSource = Obj("Music", sounds).AddComponent<AudioSource>();

        // The main camera sits at (0, 8, -10), tilted 30 degrees down.
        GameObject mainCamera = At(Obj("Main Camera", null, true, "MainCamera"), 0, 8, -10);
        mainCamera.AddComponent<Camera>();
        mainCamera.transform.rotation = Quaternion.Euler(30, 0, 0);
        GameObject mapCamera = Obj("Map Camera");
        mapCamera.AddComponent<Camera>();

        GameObject player = Obj("Player", null, true, "Player");
        player.AddComponent<CharacterController>();
        player.AddComponent<Animation>();
        player.AddComponent<AudioSource>();
        player.AddComponent<NavMeshAgent>();
        var controller = player.AddComponent<PlayerController>();
        controller.animationNames = new[] { "Idle", "Walk", "running", "Jump", "GotHit", "Defend", "Death", "WeaponSwitch",
            "Attack", "AttackWithArmed", "SuperAttack01", "SuperAttack02", "ComboHit2", "ComboHit3", "ComboHit4" };
        // Both fists are 1-unit trigger boxes, and they are switched off right after creation.
        controller.weaponsColliders = new[] { "Left Fist", "Right Fist" }.Select(n => Box(Obj(n, player), true).GetComponent<BoxCollider>()).ToArray();
        foreach (BoxCollider fist in controller.weaponsColliders) fist.enabled = false;
        string[] weapons = { "Sword", "Axe", "Bat" };
        controller.extraWeapons = Obj("Weapons", player);
        controller.extraWeaponsHanger = Obj("Hanger", player);
        // Each weapon gets a hidden copy under Weapons and a hidden copy named with "on Back"
        // under Hanger.
        foreach (string weapon in weapons)
        {
            Obj(weapon, controller.extraWeapons, false);
            Obj(weapon + " on Back", controller.extraWeaponsHanger, false);
        }
        controller.bloodParticle = Obj("Blood");
        controller.bloodParticle.AddComponent<HitParticles_Enabler>();
        // The blood effect becomes a prefab and stays out of the scene until it is copied.
        Engine.Prefab(controller.bloodParticle);
        controller.mapArrow = Obj("Map Arrow", player);

        GameObject hudObject = Obj("HUD", null, true, "HUD");
        GameObject play = Obj("Play HUD", hudObject);
        GameObject menus = Obj("Menus", hudObject, false);
        // Menu index 0 holds the Next button, and index 3 holds the objective text.
        GameObject[] menu = new[] { "Level Completed", "Level Failed", "Level Paused", "Level Objective", "Rate Us" }
            .Select(n => Obj(n, menus, false)).ToArray();
        var hud = hudObject.AddComponent<HUD>();
        hud.mapCam = mapCamera;
        hud.joystick = Obj("Joystick", play).AddComponent<SimpleJoystick>();
        hud.superPowerBtn = Btn("Combo Button", play);
        hud.showCamBtn = Btn("Map Button", play);
        hud.weaponSwitchBtn = Btn("Weapon Switch Button", play);
        hud.nextLevelBtn = Btn("Next Button", menu[0]);
        hud.objectiveTxt = Label("Objective Text", menu[3]);
        hud.killCounter = Label("Kill Count", Img("Kill Panel", play).gameObject);
        hud.releaseCounter = Label("Release Count", Img("Release Panel", play).gameObject);
        hud.playerProfile = Obj("Player Profile", play);
        hud.enemyProfile = Obj("Enemy Profile", play);
        // Both profiles get the same Picture, Health and Power children.
        foreach (GameObject profile in new[] { hud.playerProfile, hud.enemyProfile })
        {
            Img("Picture", profile);
            Bar("Health", profile);
            Bar("Power", profile);
        }
        hud.playerProfilePics = new[] { new Sprite { name = "Player Face" } };
        hud.enemyProfileProfilePics = new[] { new Sprite { name = "Guard Face" }, new Sprite { name = "Prisoner Face" } };
        hud.killingCounters = new[] { new Sprite { name = "Kill Counter" } };
        hud.mapCamBtnSprites = new[] { new Sprite { name = "Map On" }, new Sprite { name = "Map Off" } };
        hud.externalArea = Obj("External Area", null, false);

        foreach (string name in new[] { "Door", "Locked Door" })
        {
            // Each door's x equals its name length, 4 for Door and 11 for Locked Door, at z 20;
            // only the plain Door gets isOpenOnPrisonerCollide.
            GameObject door = Box(At(Obj(name, null, true, "Door"), name.Length, 0, 20));
            door.AddComponent<Animation>();
            door.AddComponent<OpenDoor>().isOpenOnPrisonerCollide = name == "Door";
        }
        Box(At(Obj("Ring", null, true, "Ring"), 0, 0, 40)).AddComponent<RingController>();
        // The 200 by 1 by 200 ground is centred at y -0.5, so its top is at 0.
        Box(At(Obj("Ground", null, true, "Ground"), 0, -0.5f, 0)).GetComponent<BoxCollider>().size = new Vector3(200, 1, 200);
        // Three pickups named 0, 1 and 2, all tagged ExtraWeapon.
        Box(At(Obj("0", null, true, "ExtraWeapon"), 5, 0, 5));
        Box(At(Obj("1", null, true, "ExtraWeapon"), -5, 0, 5));
        Box(At(Obj("2", null, true, "ExtraWeapon"), 0, 0, -5));
        Box(At(Obj("Prisoner", null, true, "Prisoner"), 8, 0, 10));
        Box(At(Obj("Guard", null, true, "Enemy"), -8, 0, 10));
    }
}
