// The two levels as their scenes would hold them: placeholder art, inspector values chosen to play well.
using UnityEngine;

public static class Levels
{
    /// <summary>
    /// Level numbers follow the order of Add, so Title is level 0 and Game is level 1, the numbers
    /// Application.LoadLevel takes. Each entry runs only when Engine.Frame loads its level, after
    /// the previous level's objects have been removed.
    /// </summary>
    public static void Register()
    {
        Engine.levels.Add(Title);
        Engine.levels.Add(Game);
    }

    /// <summary>
    /// Each call makes a new Texture that carries only its name. The GUI stub prints a drawn
    /// texture as that name in brackets, such as [logo].
    /// </summary>
    static Texture Art(string name) => new Texture { name = name };

    /// <summary>
    /// A GameObject joins the loaded level as soon as it is constructed, so whatever Make builds is
    /// live until Engine.Prefab takes it out. With the defaults the object is untagged, at the root
    /// and at the origin.
    /// </summary>
    static GameObject Make(string name, string tag = "Untagged", Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.parent = parent;
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    // Level 0: the title screen.
    static void Title()
    {
        var splash = Make("Splash").AddComponent<splashscreen>();
        splash.logoTexture = Art("logo");
        splash.headerTexture = Art("header");
    }

    // Level 1: the player with camera and weapons, the score counter, two spawners, four waypoints, and the prefabs.
    static void Game()
    {
        // The prefabs are built first, because the enemies and weapons below keep references to
        // them. Body and Enemy call Engine.Prefab themselves, while Explosion and Decoy are taken
        // out by hand.
        var bullet = Body("Bullet");
        var blast = Make("Explosion");
        blast.AddComponent<explosion>();
        blast.AddComponent<ParticleEmitter>().emit = false;
        Engine.Prefab(blast);
        var dead = Body("DeadCube");
        var decoy = Make("Decoy", "Decoy");
        decoy.AddComponent<BoxCollider>();
        decoy.AddComponent<damagereceiver>().hitPoints = 20;
        var decoyBody = decoy.AddComponent<Rigidbody>();
        Engine.Prefab(decoy);
        // Both enemy prefabs share one explosion prefab and one dead-cube prefab. Enemy hands back
        // the AI script so that its tuning can be set here.
        var melee = Enemy<enemyainew>("MeleeCube", blast, dead);
        melee.standardSpeed = 5;
        melee.damageDelay = 0.5f;
        var launcher = Enemy<enemyailauncher>("LauncherCube", blast, dead);
        launcher.standardSpeed = 4;
        launcher.targetBuffer = 12;
        launcher.attackSpeed = 1.5f;
        launcher.projectile = Body("Bolt");

        var player = Make("Player", "Player");
        player.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        player.AddComponent<healthmanager>();
        // The camera is a child of the player, so the weapons and radar on it go with the player's
        // hierarchy. With the player at the origin, the camera sits at (0, 1.5, 0).
        var camera = Make("MainCamera", "MainCamera", player.transform, 0, 1.5f);
        var weapons = camera.AddComponent<playerweapons>();
        weapons.crosshairText = Art("crosshair");
        weapons.crosshairPos = new Rect(0, 0, 44, 44);
        var radar = camera.AddComponent<radarnew>();
        radar.centerObject = player.transform;
        radar.radarBG = Art("radarBG");
        radar.blip = Art("blip");
        radar.blipChasing = Art("blipChasing");
        var pistol = Weapon(camera, "Pistol", "Sidearm", 0, 0, bullet, 1, 0.25f, 12, 1, 1f);
        pistol.infiniteAmmo = true;
        var stats = pistol.GetComponent(typeof(weaponstats)) as weaponstats;
        stats.purchased = true;
        stats.canSell = false;
        // The shotgun and rifle are built under the camera, but they are not put in
        // weapons.weapons below, which holds only the pistol as a real weapon.
        Weapon(camera, "Shotgun", "Primary", 100, 20, bullet, 6, 0.8f, 6, 2, 1.5f);
        Weapon(camera, "Rifle", "Primary", 300, 40, bullet, 1, 0.1f, 30, 2, 2f).autoFire = true;
        var decoyLauncher = Weapon(camera, "Decoy Launcher", "Special", 50, 25, decoyBody, 1, 1f, 1, 3, 1f);
        decoyLauncher.decoyLauncher = true;
        decoyLauncher.initialSpeed = 15;
        // One placeholder object fills every empty slot. It is not made a prefab, so it stays in
        // the level, and its weaponstats names itself as its weapon.
        var nullWeapon = Make("nullWeapon", "nullWeapon");
        var none = nullWeapon.AddComponent<weaponstats>();
        none.description = "None";
        none.tooltip = "An empty slot";
        none.purchased = true;
        none.canSell = false;
        none.weapon = nullWeapon;
        nullWeapon.AddComponent<weaponlocking>();
        // Slot 0 holds the pistol, and slots 1 to 4 all hold the same nullWeapon object, so a
        // change made through one empty slot shows in all four.
        weapons.weapons = new[] { pistol.gameObject, nullWeapon, nullWeapon, nullWeapon, nullWeapon };

        var counter = Make("ScoreCounter", "ScoreCounter");
        var score = counter.AddComponent<scoring>();
        score.timeLimit = 60;
        score.numMultiplierMax = 40;
        score.addSpeed = 1;
        score.subtractSpeed = 1;
        score.subtractInterval = 5;
        score.timeBonusMax = 3;
        var shop = counter.AddComponent<store>();
        shop.startMoney = 150;
        shop.healthAdd = 25;
        shop.healthCost = 50;
        shop.hcostAdd = 25;
        shop.storeImage = Art("storeBanner");
        shop.weaponListTexture = Art("panel");
        counter.AddComponent<leaderboardtest>();
        var waves = counter.AddComponent<wavecontroller>();
        waves.numWaves = 3;
        waves.waveInterval = 3;
        waves.displayTime = 2;
        counter.AddComponent<lockcursor>();
        counter.AddComponent<GUIText>().text = "Escape pauses, a click plays";
        counter.AddComponent<AudioSource>();

        waves.spawners = new[] { Spawner("SpawnerWest", -30, melee.gameObject, launcher.gameObject), Spawner("SpawnerEast", 30, melee.gameObject, launcher.gameObject) };
        // The corners are created in this order. autowaypoint.GetNextWayPoint steps through
        // FindObjectsOfType, which keeps creation order, so the loop runs (20, 20), (-20, -20),
        // (20, -20), (-20, 20) and back to the first.
        foreach (var (x, z) in new[] { (20, 20), (-20, -20), (20, -20), (-20, 20) })
            Make("Waypoint", x: x, z: z).AddComponent<autowaypoint>();
    }

    /// <summary>
    /// Builds a lone Rigidbody object, takes it out of the level at once and returns the body. The
    /// body is the reference that projectiles and deadReplacement need.
    /// </summary>
    static Rigidbody Body(string name)
    {
        var body = Make(name).AddComponent<Rigidbody>();
        Engine.Prefab(body.gameObject);
        return body;
    }

    /// <summary>
    /// Builds one enemy prefab with AI type T: a body, a collider, the AI, a damage receiver, an
    /// animated model child and a sparks child whose emitter starts off. The explosion and
    /// dead-body references point outside this tree, so Instantiate leaves them on the shared
    /// prefabs.
    /// </summary>
    static T Enemy<T>(string name, GameObject blast, Rigidbody dead) where T : Component
    {
        var enemy = Make(name, "Enemy");
        enemy.AddComponent<Rigidbody>();
        enemy.AddComponent<BoxCollider>();
        var ai = enemy.AddComponent<T>();
        var receiver = enemy.AddComponent<enemydamagereceiver>();
        receiver.explosion = blast.transform;
        receiver.deadReplacement = dead;
        var model = Make("CubeModel", parent: enemy.transform);
        model.AddComponent<Animation>();
        model.AddComponent<animationspeedmodifier>();
        var sparks = Make("Sparks", parent: enemy.transform);
        sparks.AddComponent<ParticleEmitter>().emit = false;
        sparks.AddComponent<ParticleAnimator>();
        Engine.Prefab(enemy);
        return ai;
    }

    /// <summary>
    /// Builds one weapon under the camera, tagged with its slot name, and fills both the launcher
    /// and its shop stats from the same arguments. Every weapon gets an initial speed of 30 and at
    /// most 5 clips.
    /// </summary>
    static launcherscript Weapon(GameObject camera, string name, string slot, int cost, int ammoCost, Rigidbody projectile,
        int shotCount, float fireRate, int bulletsPerClip, int clips, float reloadTime)
    {
        var weapon = Make(name, slot, camera.transform, 0, 1.5f, 0.5f);
        weapon.AddComponent<Renderer>();
        weapon.AddComponent<Animation>();
        weapon.AddComponent<AudioSource>();
        weapon.AddComponent<weaponlocking>().isLocked = false;
        var gun = weapon.AddComponent<launcherscript>();
        gun.projectile = projectile;
        gun.initialSpeed = 30;
        gun.shotCount = shotCount;
        gun.fireRate = fireRate;
        gun.bulletsPerClip = bulletsPerClip;
        gun.clips = clips;
        gun.maxClips = 5;
        gun.reloadTime = reloadTime;
        gun.muzzleFlash = Make("muzzle_flash", parent: weapon.transform, y: 1.5f, z: 1).AddComponent<Renderer>();
        var stats = weapon.AddComponent<weaponstats>();
        stats.weapon = weapon;
        stats.description = name;
        stats.tooltip = name + ": $" + cost;
        stats.weaponInfo = shotCount + " shot(s) a pull";
        stats.cost = cost;
        // This is integer division: the shotgun's cost of 100 resells for 50, and an odd cost such
        // as 51 rounds down to 25.
        stats.resaleValue = cost / 2;
        stats.ammoCost = ammoCost;
        // Damage scales with the shot count: the shotgun's 6 shots give 60, and each single-shot
        // weapon gives 10.
        stats.damage = 10 * shotCount;
        stats.fireRate = fireRate;
        stats.clipSize = bulletsPerClip;
        stats.reloadTime = reloadTime;
        stats.accuracy = shotCount > 1 ? "Wide" : "Tight";
        stats.iconUnpurchased = Art(name);
        return gun;
    }

    /// <summary>
    /// Each spawner sits at z = 40 and is turned 180 degrees about y, so its forward points along
    /// -z, towards the waypoints around the origin.
    /// </summary>
    static GameObject Spawner(string name, float x, GameObject melee, GameObject launcher)
    {
        var spawner = Make(name, x: x, z: 40);
        spawner.transform.rotation = Quaternion.Euler(0, 180, 0);
        // Each spawner gets its own three wave children, in the order 2 melee cubes, 2 launcher
        // cubes, then 3 melee cubes.
        spawner.AddComponent<wavespawn>().waves = new[] { Wave(spawner, melee, 2), Wave(spawner, launcher, 2), Wave(spawner, melee, 3) };
        return spawner;
    }

    static wave Wave(GameObject spawner, GameObject enemy, int spawnNumber)
    {
        var w = Make("Wave", parent: spawner.transform).AddComponent<wave>();
        w.spawnCharacter = enemy;
        w.spawnNumber = spawnNumber;
        w.spawnInterval = 4;
        return w;
    }
}
