/*
 * Builds the Gameplay scene in code with Make's helpers and wires the Gameplay_Script_Handler
 * fields (gsh) to the objects it creates. Engine.Load calls Build and wakes the root objects only
 * afterwards, so every field set here is in place before any Awake, OnEnable or Start runs. The
 * local functions Checks, Car, Enemy and Spot repeat common set-ups. Checks and Enemy read gsh
 * fields, bustSpots, busting and robot, so those must be assigned before their first call.
 * Everything that belongs to one level hangs under the hidden roots in totalLevels, and Enemy
 * keeps TotalEnemies in step with the enemies it places.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static Make;

/// <summary>
/// The car and robot game, scene "Gameplay" (build index 2): the objects its scripts find, are
/// given or compare by name or tag, with their inspector fields set. Levels 1 to 11 each have a
/// level object; the one selected in PlayerPrefs is shown by Gameplay_Script_Handler.
/// </summary>
public static class GameplayScene
{
    public static void Build()
    {
        // The handler and the robot transform controller share one object; transformer is later
        // handed to the player car's ConvertIntoRobo.
        GameObject script = Obj("Gameplay_Script");
        var gsh = script.AddComponent<Gameplay_Script_Handler>();
        var transformer = script.AddComponent<RobotTransformController>();
        // Gets no component; only its name is present in the scene.
        Obj("StandardTimeScript");
        Sound("Button Sound");
        Sound("Level Fail Sound");
        Sound("Level Complete Sound");
        // Of the four sound objects only GP Sound is wired to gsh; each one gets a clip named like
        // its object.
        gsh.GP_sound = Sound("GP Sound").gameObject;

        // The canvas sits at half the screen size, e.g. 800 by 600 gives (400, 300, 0); the HUD
        // objects below are its children and follow its active state.
        GameObject canvas = At(Obj("GP Canvas"), Screen.width / 2, Screen.height / 2, 0);
        gsh.loadingScreenObject = Obj("Loading Screen", canvas, false);
        // The hint label sits inside the hidden loading screen and is given the four hint texts
        // directly.
        Label("Hint", gsh.loadingScreenObject).gameObject.AddComponent<Hint_Populate_Data>().hint_data = new[] {
            "Hit the speeding car again and again to stop it.",
            "Stay in the bust spot until the bar is full.",
            "Crashing into buildings at speed damages your car.",
            "Rockets find the nearest enemy by themselves." };
        gsh.gp_1 = Obj("gp_1", canvas, false);
        gsh.gp_2 = Obj("gp_2", canvas, false);
        gsh.gp_3 = Obj("gp_3", canvas, false);
        // Only the objective dialog gets DialogAnimation; the pause, fail, complete and rate-us
        // dialogs go without it, and Make.Dialog starts all five hidden.
        gsh.objective_dailoug = Dialog("Objective Dialog", canvas, true);
        Label("Objective Title", gsh.objective_dailoug, "Objective");
        // The objective text is nested one level deeper, inside Objective Body, while the title is
        // a direct child of the dialog.
        Label("Objective Text", Obj("Objective Body", gsh.objective_dailoug));
        gsh.pause_dailoug = Dialog("Pause Dialog", canvas);
        gsh.level_fail = Dialog("Level Fail Dialog", canvas);
        gsh.level_complete = Dialog("Level Complete Dialog", canvas);
        gsh.rate_us_dialoug = Dialog("Rate Us Dialog", canvas);
        gsh.SpeedoMter = Obj("Speedometer", canvas, false);
        gsh.touchScreenImage = Img("Touch Screen", canvas).gameObject;
        gsh.EnemyCarHealthBar = Img("Enemy Health", canvas, false).gameObject;
        gsh.playerHealthBar = Img("Car Health", canvas).gameObject;
        // The busting filler starts hidden and empty (fill 0), while every other Img keeps the
        // default fill of 1; Checks hands its object to each CheckCollision.
        Image busting = Img("Busting Filler", canvas, false, 0);
        Image robotHealth = Img("Robot Health", canvas);
        GameObject damage = Img("Damage Image", canvas, false).gameObject;
        gsh.countDownTxt = Label("CountDown", canvas, "3", false);
        gsh.InfoText = Label("Info", canvas, "", false);
        // The starting counter texts match what is built below: 22 checkpoints on level 4 give
        // 0/22, and 10 bots on level 11 give 10 / 10.
        gsh.CollisionText = Label("Collisions", canvas, "0 / 10");
        gsh.CircCountText = Label("Laps", canvas);
        gsh.CpCountText = Label("Checkpoints", canvas, "0/22");
        gsh.EnemyCountLvl11 = Label("Evil Bots", canvas, "evil bots : 10 / 10", false);
        gsh.IntroRoboButton = Btn("Robot Button", canvas, false).gameObject;
        gsh.imageCar = Obj("Enemy Car Icon", canvas, false);
        gsh.imageEnemy = Obj("Enemy Robot Icon", canvas, false);
        gsh.KickBtn = Btn("Kick Button", canvas).gameObject;
        gsh.PunchBtn = Btn("Punch Button", canvas).gameObject;
        gsh.fireButton = Btn("Fire Button", canvas).gameObject;
        gsh.FiringControls = Obj("Firing Controls", canvas);
        gsh.weaponsStuff = Obj("Weapons", canvas);
        // The rocket button is nested under Fire Rocket, which is under Weapons; its hidden
        // Cooldown child holds a Reloading label that is hidden as well.
        gsh.FireRocket = Obj("Fire Rocket", gsh.weaponsStuff);
        Button rocketButton = Btn("Rocket Button", gsh.FireRocket);
        Label("Reloading", Obj("Cooldown", rocketButton.gameObject, false), "Reloading", false);
        Btn("Laser Button", gsh.weaponsStuff);
        // Hidden, with an Animator; it is passed to the laser script as Laserbar further down.
        GameObject laserBar = Obj("Laser Bar", gsh.weaponsStuff, false);
        laserBar.AddComponent<Animator>();
        gsh.TimeObj = Obj("Timer", canvas, false);
        gsh.MapStuff = Obj("Map", canvas, false);
        Obj("MiniMap", gsh.MapStuff).AddComponent<bl_MiniMap>();
        gsh.CarControlsMenu = Obj("Car Controls Menu", canvas, false);

        // The RCC canvas is a hidden root, not a child of GP Canvas, so showing or hiding the HUD
        // canvas leaves it as it is.
        gsh.RCC_Canvas = Obj("RCC Canvas", null, false);
        gsh.RCC_Canvas.AddComponent<RCC_DashboardInputs>();
        gsh.RCC_Canvas.AddComponent<RCC_MobileButtons>();
        // Gas, Brake and Steering are images inside the RCC canvas, collected in that order.
        gsh.HideControlsForRCLvl = new[] { "Gas", "Brake", "Steering" }.Select(n => Img(n, gsh.RCC_Canvas).gameObject).ToArray();
        gsh.CameraCar = Obj("RCC Camera");
        gsh.CameraCar.AddComponent<RCC_Camera>();
        gsh.RoboMat = new Material { name = "Robot Material" };
        gsh.OldRoboTextre = new Texture { name = "Robot Texture" };
        gsh.NewRoboTextre = new Texture { name = "Advanced Robot Texture" };

        // Twelve hidden roots named Level 0 to Level 11, so an index equals its level number;
        // nothing in this builder goes under Level 0. TotalEnemies has the same twelve slots, all
        // starting at zero.
        gsh.totalLevels = Enumerable.Range(0, 12).Select(i => Obj("Level " + i, null, false)).ToArray();
        gsh.TotalEnemies = new int[12];
        Box(At(Obj("Buildings"), 100, 0, 100), false, 20);
        // Hidden root triggers of size 6. Checks reads this array by position, so the order Lvl1,
        // Lvl3, Lvl9 must stay as listed.
        GameObject[] bustSpots = new[] { "BustSpotLvl1", "BustSpotLvl3", "BustSpotLvl9" }.Select(n => Box(Obj(n, null, false), true, 6)).ToArray();

        // Adds a CheckCollision that shares the HUD counter texts, the bust spots, the enemy
        // health bar and the busting filler; it goes on the player car, both level-7 cars, MyRobo
        // and MyRobo2.
        void Checks(GameObject go)
        {
            var check = go.AddComponent<CheckCollision>();
            check.gsh = gsh;
            check.CollisionsText = gsh.CollisionText;
            check.CircCountText = gsh.CircCountText;
            check.CpText = gsh.CpCountText;
            check.BustSpotLvl1 = bustSpots[0];
            check.BustSpotLvl3 = bustSpots[1];
            check.BustSpotLvl9 = bustSpots[2];
            check.EnemyCarHealth = gsh.EnemyCarHealthBar;
            check.BustingFiller = busting.gameObject;
        }
        // A hidden root car: a solid 3-unit box at height 4 with the RCC controller and a
        // Rigidbody, plus the AI controller only when ai is true.
        GameObject Car(string name, bool ai)
        {
            GameObject car = Box(At(Obj(name, null, false), 0, 4, 0), false, 3);
            car.AddComponent<RCC_CarControllerV3>();
            car.AddComponent<Rigidbody>();
            if (ai) car.AddComponent<RCC_AICarController>();
            return car;
        }

        gsh.playerCar = Car("PlayerCar", false);
        // The tag is set afterwards because Car always creates its object with the default
        // Untagged tag.
        gsh.playerCar.tag = "PlayerCar";
        Checks(gsh.playerCar);
        gsh.playerCar.AddComponent<ConvertIntoRobo>().RobotTransform_Controller = transformer;
        gsh.EnemyCars = new[] { Car("Car_22", true), Car("Car_53", true) };
        gsh.Level9Car = Car("Car_35", true);
        // Unlike the enemy cars of the same model names, the two level-7 cars are built without AI
        // and get CheckCollision.
        gsh.Level7Car1 = Car("Car_22 (1)", false);
        gsh.Level7Car2 = Car("Car_53 (1)", false);
        Checks(gsh.Level7Car1);
        Checks(gsh.Level7Car2);
        // The three routes are empty hidden roots; no waypoint children are created under them.
        gsh.WayPointsEnemy = new[] { "Chase Route", "Chase Route 2", "Race Route" }.Select(n => Obj(n, null, false)).ToArray();
        gsh.BadSoldLvl3 = Obj("Bad Soldier", null, false);

        // MyRobo is a hidden root tagged Player, with a default 1-unit solid box.
        GameObject robot = Box(Obj("MyRobo", null, false, "Player"));
        gsh.MyRobot = robot;
        robot.AddComponent<RobotController>().gamePlay = gsh;
        robot.AddComponent<AudioSource>();
        robot.AddComponent<Animation>();
        var health = robot.AddComponent<HealthManager>();
        // The player robot has 1000 health, with robotHealth as its filler and damage as its
        // damage image; Enemy gives enemies the shared enemy bar instead.
        health.totalHealth = 1000;
        health.isPlayer = true;
        health.HealthFiller = robotHealth;
        health.damageImage = damage;
        health.dieSound = Clip("Robot Down");
        Checks(robot);
        Obj("Robot Body", robot);
        // The laser gun sits 1 unit up in the robot, and Laser End lies 20 units ahead of it along
        // local z.
        gsh.LaserGun = At(Obj("Laser Gun", robot), 0, 1, 0);
        At(Obj("Laser End", gsh.LaserGun), 0, 0, 20);
        var laser = gsh.LaserGun.AddComponent<LaserGunFiringScript>();
        laser.LaserLine = gsh.LaserGun.AddComponent<LineRenderer>();
        laser.Laserbar = laserBar;
        // The launcher is tagged Launcher, sits 2 units up and is also its own rocket spawn point;
        // its AudioSource holds the Rocket Fire clip.
        GameObject launcher = At(Obj("Rocket Launcher", robot, true, "Launcher"), 0, 2, 0);
        var launch = launcher.AddComponent<LauncherMechanics_Handler>();
        launch.rocketSpawn_Point = launcher;
        launch.launcherButton = rocketButton.gameObject;
        launch.fireRocket = launcher.AddComponent<AudioSource>();
        launch.fireRocket.clip = Clip("Rocket Fire");
        At(Obj("No Target", robot), 0, 0, 30);

        // The rocket is built as a scene object and then removed by Engine.Prefab, so it is never
        // woken; only copies made from it run.
        GameObject rocket = Box(Obj("Rocket"));
        rocket.AddComponent<Rigidbody>();
        var missile = rocket.AddComponent<HomingMissile_Launcher>();
        missile.velocity = 20;
        missile.explosiveDamage = Obj("Explosive Damage");
        missile.explosiveDamage.AddComponent<DisableMe>().time = 1;
        missile.explosion = Obj("Explosion");
        missile.explosion.AddComponent<HitParticles_Enabler>();
        // Prefab takes only an object's children along, and the two explosion objects are separate
        // roots, so each needs its own Prefab call.
        launch.rocket = Engine.Prefab(rocket);
        Engine.Prefab(missile.explosiveDamage);
        Engine.Prefab(missile.explosion);

        // Places an active enemy tagged Enemy under its level root at (x, 5, z) with a 2-unit
        // solid box, hp as its total health, the shared enemy health bar and MyRobo as its player,
        // then counts it. The calls below leave TotalEnemies at 1 for levels 6 and 8, 3 for level
        // 10 and 10 for level 11.
        GameObject Enemy(string name, int level, float x, float z, float hp)
        {
            GameObject enemy = Box(At(Obj(name, gsh.totalLevels[level], true, "Enemy"), x, 5, z), false, 2);
            enemy.AddComponent<AudioSource>();
            enemy.AddComponent<Animation>();
            var life = enemy.AddComponent<HealthManager>();
            life.totalHealth = hp;
            life.EnemyHealthFiller = gsh.EnemyCarHealthBar.GetComponent<Image>();
            life.dieSound = Clip("Robot Down");
            enemy.AddComponent<EnemyShooting_AI>().player = robot;
            Obj("Target Marker", enemy, false);
            gsh.TotalEnemies[level]++;
            return enemy;
        }
        // An active 8-unit trigger at (x, 4, z) under the level root, with the default tag.
        GameObject Spot(string name, int level, float x, float z)
        {
            return Box(At(Obj(name, gsh.totalLevels[level]), x, 4, z), true, 8);
        }

        // Level 1 opens with the intro cutscene: a robot patrols, kicks a car and hands over.
        GameObject level1 = gsh.totalLevels[1];
        // CutsceneLifeTime gets the hidden cutscene and traffic groups, the canvas, the car
        // controls menu and the player car, with a delay of 3.
        var lifeTime = level1.AddComponent<CutsceneLifeTime>();
        lifeTime.CutSceneStuff = Obj("Cutscene", level1, false);
        lifeTime.GamePlayStuff = Obj("Traffic", level1, false);
        lifeTime.Canvas_stuff = canvas;
        lifeTime.controls = gsh.CarControlsMenu;
        lifeTime.player_car = gsh.playerCar;
        lifeTime.Delay_time = 3;
        // The cutscene car is tagged PlayerCar, sits 12 units ahead and has a Rigidbody; it is
        // also the kicker's look-at target.
        GameObject kickedCar = Box(At(Obj("Cutscene Car", lifeTime.CutSceneStuff, true, "PlayerCar"), 0, 0, 12), false, 3);
        kickedCar.AddComponent<Rigidbody>();
        GameObject kicker = Box(Obj("Cutscene Robot", lifeTime.CutSceneStuff), true, 2);
        kicker.AddComponent<NavMeshAgent>();
        kicker.AddComponent<Animation>();
        var cutscene = kicker.AddComponent<CutsceneHandler>();
        // Two patrol points inside the cutscene group, at (6, 0, 0) and (6, 0, 8).
        cutscene.patrolWayPoints = new[] { At(Obj("Patrol 1", lifeTime.CutSceneStuff), 6, 0, 0).transform, At(Obj("Patrol 2", lifeTime.CutSceneStuff), 6, 0, 8).transform };
        cutscene.atTargetWaitTime = 0.5f;
        cutscene.lookAtTarget = kickedCar.transform;
        cutscene.Power = 500;
        cutscene.Rcc_canvas = gsh.RCC_Canvas;
        cutscene.GP_canvas = canvas;

        // Level 2 gets cp1 to cp5 at z 50 to 250, then Final at 300.
        for (int i = 1; i <= 5; i++) Spot("cp" + i, 2, 0, 50 * i);
        Spot("Final", 2, 0, 300);
        // Level 4 gets cp1 to cp22 every 40 units, from z 40 to 880, with its Final back at z 0.
        for (int i = 1; i <= 22; i++) Spot("cp" + i, 4, 0, 40 * i);
        Spot("Final", 4, 0, 0);
        Spot("RoboActivateSpot", 5, 0, 20);
        // Level 5's Final is kept in final5 as the end of MyRobo2's route.
        GameObject final5 = Spot("Final", 5, 0, 200);
        Enemy("Robt1", 6, 0, 60, 500);
        Spot("Final", 7, 0, 400);
        Spot("Final", 8, 0, 150);
        // Level 8's EnemyArea trigger is tagged after Spot, because Spot always leaves the default
        // tag.
        Spot("EnemyArea", 8, 0, 120).tag = "EnemyArea";
        Enemy("Robt8", 8, 0, 160, 500);
        // Level 10 robots stand at x -20, 0 and 20 (20 * i - 40); level 11 bots stand at x 0 to
        // 135 in steps of 15 and z 10 to 100.
        for (int i = 1; i <= 3; i++) Enemy("Evil Robot " + i, 10, 20 * i - 40, 40, 300);
        for (int i = 1; i <= 10; i++) Enemy("Evil Bot " + i, 11, 15 * (i - 1), 10 * i, 100);

        // MyRobo2 is a hidden root at (4, 4, 0) with a 1-unit solid box.
        gsh.Robo2 = Box(At(Obj("MyRobo2", null, false), 4, 4, 0));
        gsh.Robo2.AddComponent<Animation>();
        Checks(gsh.Robo2);
        var walker = gsh.Robo2.AddComponent<SWS.splineMove>();
        // The spline mover starts disabled; its route runs from Race Point at z 100 in level 5 to
        // level 5's Final at z 200.
        walker.enabled = false;
        walker.waypoints = new[] { At(Obj("Race Point", gsh.totalLevels[5]), 4, 4, 100).transform, final5.transform };
    }
}
