// The host's part: each scene the scripts name, built in code with just the objects its scripts use
// (Unity's scene files are not written, and the art is blank: a sprite is only a name on screen).
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Maps each scene name to the method that builds it; Engine.LoadScene clears every object and
    /// then runs the builder, so this must run before the first load, and a name missing here is
    /// reported and not loaded. Assigning by key means a second call replaces the entries instead
    /// of failing.
    /// </summary>
    public static void Register()
    {
        Engine.sceneBuilders["Title Screen"] = TitleScreen;
        Engine.sceneBuilders["Character Select Screen"] = CharacterSelectScreen;
        Engine.sceneBuilders["Intro Cutscene"] = IntroCutscene;
        Engine.sceneBuilders["Emerald Hill Zone Act 1"] = ActOne;
        Engine.sceneBuilders["Emerald Hill Zone Act 2"] = ActTwo;
        Engine.sceneBuilders["Emerald Hill Zone Act 3"] = ActThree;
        // The Ending scene holds only a camera.
        Engine.sceneBuilders["Ending"] = () => MainCamera(0, 0);
    }

    static GameObject Make(string name, float x, float y, Transform parent = null)
    {
        // The GameObject constructor adds the object to the engine's list, so whatever is made
        // here belongs to the scene being built; x and y are relative to the parent when one is
        // given.
        var made = new GameObject(name, parent);
        made.transform.localPosition = new Vector3(x, y, 0);
        return made;
    }

    static GameObject Sprite(string name, float x, float y, Transform parent = null)
    {
        var made = Make(name, x, y, parent);
        made.AddComponent<SpriteRenderer>();
        return made;
    }

    static T Box<T>(GameObject owner, float width, float height, bool trigger = false, float offsetY = 0) where T : Collider2D, new()
    {
        // Sets the size, a vertical offset from the owner's centre and whether the collider is a
        // trigger; the horizontal offset is always 0.
        var box = owner.AddComponent<T>();
        box.size = new Vector2(width, height);
        box.offset = new Vector2(0, offsetY);
        box.isTrigger = trigger;
        return box;
    }

    // A block from left to right and from bottom to top.
    static GameObject Block(string name, float left, float right, float bottom, float top, string layer, string tag = "Untagged", bool trigger = false)
    {
        // The centre is the midpoint and the size is the span: the pit block from -6 to -4.5 and
        // from -3 to -1.5 sits at (-5.25, -2.25) and is 1.5 by 1.5.
        var block = Sprite(name, (left + right) / 2, (bottom + top) / 2);
        block.layer = LayerMask.NameToLayer(layer);
        block.tag = tag;
        Box<BoxCollider2D>(block, right - left, top - bottom, trigger);
        return block;
    }

    static void MainCamera(float x, float y)
    {
        var camera = Make("Main Camera", x, y);
        // Camera.main looks for the MainCamera tag among active objects, so Level can reach this
        // camera right after making it.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
    }

    static void TitleScreen()
    {
        MainCamera(0, 0);
        Sprite("Title", 0, 0).AddComponent<TitleFunctions>();
    }

    static void CharacterSelectScreen()
    {
        MainCamera(0, 0);
        var select = Make("Character Select", 0, 0).AddComponent<SelectCharacter>();
        select.sonicSelection = Sprite("Sonic Highlight", -2, 0);
        select.tailsSelection = Sprite("Tails Highlight", 0, 0);
        select.knucklesSelection = Sprite("Knuckles Highlight", 2, 0);
        // The three highlights are made and then hidden, so none shows before a pick.
        select.sonicSelection.SetActive(false);
        select.tailsSelection.SetActive(false);
        select.knucklesSelection.SetActive(false);
        Make("Character Manager", 0, 0).AddComponent<ManageCharacters>().startGameNextLevel = true;
    }

    static void IntroCutscene()
    {
        MainCamera(0, 0.5f);
        // Ground from -10 to 10 with its top at 0, the height the walkers rest on.
        Block("Ground", -10, 10, -1, 0, "Ground", "Terrain");
        var manager = Make("Character Manager", 0, 0).AddComponent<ManageCharacters>();
        manager.sonic = Walker("Sonic");
        manager.tails = Walker("Tails");
        manager.knuckles = Walker("Knuckles");
        var ruby = Ruby(0, 0.3f);
        // Unlike Act 1's Ruby, this one is tagged and gets a solid box 0.3 by 0.6 around y 0.3, so
        // its bottom meets the ground at 0.
        ruby.tag = "Ruby";
        Box<BoxCollider2D>(ruby, 0.3f, 0.6f);
        Make("Level Text", 0, 0).AddComponent<LevelText>();
    }

    // The picked character walks into Ruby; ManageCharacters shows the one picked.
    static GameObject Walker(string name)
    {
        // At y 0.2 the 0.4-tall capsule reaches down to exactly 0, the ground's top, so the walker
        // starts standing rather than falling; Character uses the same height.
        var walker = Sprite(name, -3, 0.2f);
        walker.AddComponent<Rigidbody2D>();
        Box<CapsuleCollider2D>(walker, 0.3f, 0.4f);
        walker.AddComponent<Animator>();
        walker.AddComponent<CutsceneCharacter>().moveSpeed = 1.5f;
        walker.SetActive(false);
        return walker;
    }

    static GameObject Ruby(float x, float y)
    {
        var ruby = Sprite("Ruby", x, y);
        // The warp is a child at local (0, 0), so it sits on Ruby and moves with it.
        ruby.AddComponent<RubyFunctions>().warp = Sprite("Warp", 0, 0, ruby.transform);
        return ruby;
    }

    // Act 1, left to right: a wall, an enemy moving up and down, a pit, a hazard, the start beside the
    // arriving Ruby, 110 rings on level ground, a downhill and an uphill stretch, a wall, an enemy, the
    // goal sign and a wall.
    static void ActOne()
    {
        // The camera is given -1 and 86 as its left and right extremes; the End Wall starts at 91,
        // five past the right one.
        Level("Emerald Hill Zone Act 1", -1, 86);
        var levelName = Make("Level Name", 0, 2);
        levelName.AddComponent<Text>().text = "Emerald Hill Zone Act 1";
        levelName.SetActive(false);
        var levelText = Make("Level Text", 0, 0).AddComponent<LevelText>();
        levelText.currentLevelName = levelName;
        levelText.timeToShowLevelName = 3;
        // This Ruby has no tag and no collider, unlike the intro's.
        Ruby(-1.5f, 0.3f);

        Block("Left Wall", -13, -12, 0, 3, "Ground", "Terrain");
        // The gap from -6 to -4.5 has no ground; the Pit trigger below it, from -3 to -1.5, is
        // what a fall through it reaches.
        Ground(-12, -6, "Even Terrain");
        Block("Pit", -6, -4.5f, -3, -1.5f, "Pit", "Untagged", true);
        Ground(-4.5f, 30, "Even Terrain");
        // The spikes stand 0.3 high on the ground, right of the pit and left of the start at 0.
        Block("Spikes", -2.75f, -2.25f, 0, 0.3f, "Hazardous Material", "Untagged", true);
        // The ground block under each hill is still flat; the slope exists only as the layer name
        // the scripts read from the hidden trigger.
        Ground(30, 40, "Right Hill");
        Ground(40, 50, "Left Hill");
        Ground(50, 92, "Even Terrain");
        // With 110 rings from x 1, the last starts at 1 + 109 × 0.25 = 28.25 and ends at 28.45,
        // before the hill begins at 30.
        Rings(1, 110);
        Block("Wall", 54, 55, 0, 1.2f, "Ground", "Terrain");
        var enemy = Enemy(62, 0.25f);
        // The first enemy is given 59 and 65 as its extremes, three either side of its start at
        // 62.
        enemy.leftExtreme = new Vector2(59, 0.25f);
        enemy.rightExtreme = new Vector2(65, 0.25f);
        Goal(76, "Emerald Hill Zone Act 2");
        // Made after the other enemy, so FindObjectOfType still finds that one first; it wakes within 3 of the
        // player, out of reach of a fall into the pit, and faces right, the way the player comes from.
        var bobbing = Enemy(-9.5f, 0.25f);
        bobbing.verticallyMoving = true;
        bobbing.goingUp = true;
        // It is given 0.25 and 1.5 as its low and high extremes, and it starts at the low one.
        bobbing.lowExtreme = 0.25f;
        bobbing.highExtreme = 1.5f;
        bobbing.enemyVSpeed = 1;
        bobbing.minimumRangeOfPlayer = 2.5f;
        bobbing.GetComponent<SpriteRenderer>().flipX = true;
        // The ground runs on to 92, under this wall.
        Block("End Wall", 91, 92, 0, 3, "Ground", "Terrain");
    }

    // A row of rings on the ground from left, a quarter apart.
    static void Rings(float left, int count)
    {
        for (var i = 0; i < count; i++)
        {
            // Each ring is 0.2 wide and 0.2 tall, from 0.15 to 0.35 above the ground, leaving 0.05
            // between neighbours; all are triggers tagged Ring on the Default layer.
            Block("Ring", left + i * 0.25f, left + 0.2f + i * 0.25f, 0.15f, 0.35f, "Default", "Ring", true);
        }
    }

    // Ground from left to right with its top at 0, marked level, downhill or uphill by a layer the scripts read.
    static void Ground(float left, float right, string slopeLayer)
    {
        Block("Ground", left, right, -1, 0, "Ground", "Terrain");
        // Two blocks share the span: a solid one on the Ground layer, and a trigger on the slope
        // layer with its sprite turned off, so the host's look lists only the solid one.
        Block(slopeLayer, left, right, -1, 0, slopeLayer, "Terrain", true).GetComponent<SpriteRenderer>().enabled = false;
    }

    // What every level holds: the camera, the HUD, the lives, and the three characters, inactive until one is picked.
    static ManageCharacters Level(string scene, float cameraLeft, float cameraRight)
    {
        MainCamera(0, 1);
        // Camera.main finds the camera just made at (0, 1) by its tag, so MainCamera must run
        // first.
        var camera = Camera.main.gameObject.AddComponent<CameraFunctions>();
        // SetField reaches these fields even where they are private; -1 and 8 are the low and high
        // extremes in every level.
        Engine.SetField(camera, "leftExtreme", cameraLeft);
        Engine.SetField(camera, "rightExtreme", cameraRight);
        Engine.SetField(camera, "lowExtreme", -1f);
        Engine.SetField(camera, "highExtreme", 8f);
        Make("Lives", 0, 0).AddComponent<LivesFunctions>();
        var rings = Make("Rings Text", 0, 0).AddComponent<Text>();
        var lives = Make("Lives Text", 0, 0).AddComponent<Text>();

        // The dropped ring is a root with a rigidbody and a solid box, plus a trigger child tagged
        // Dropped Ring that carries the pickup script.
        var droppedRing = Make("Dropped Ring", 0, 0);
        droppedRing.AddComponent<Rigidbody2D>();
        Box<BoxCollider2D>(droppedRing, 0.2f, 0.2f);
        var collectable = Sprite("Dropped Ring Pickup", 0, 0, droppedRing.transform);
        collectable.tag = "Dropped Ring";
        Box<BoxCollider2D>(collectable, 0.2f, 0.2f, true);
        var pickup = collectable.AddComponent<CollectDroppedRing>();
        pickup.duration = 4;
        // parentRing points at the root; when Instantiate copies the tree, it remaps fields that
        // point into it, so each copy's pickup refers to its own ring and not to this template.
        Engine.SetField(pickup, "parentRing", droppedRing);
        // Taking the ring and its child out of the object list keeps the template from running or
        // being shown; it appears in play only through copies.
        Engine.KeepAsPrefab(droppedRing);

        var manager = Make("Character Manager", 0, 0).AddComponent<ManageCharacters>();
        // All three characters share the same rings and lives texts and the same dropped ring
        // template; each also gets its own extra ability script.
        manager.sonic = Character("Sonic", scene, rings, lives, droppedRing);
        manager.sonic.AddComponent<DropDash>();
        manager.tails = Character("Tails", scene, rings, lives, droppedRing);
        var flight = manager.tails.AddComponent<Flight>();
        flight.neutralFlightLift = -0.5f;
        flight.risingFlightLift = 2;
        flight.timeToFly = 3;
        flight.flightTopSpeed = 4;
        manager.knuckles = Character("Knuckles", scene, rings, lives, droppedRing);
        var glide = manager.knuckles.AddComponent<GlidingAndClimbing>();
        glide.glideLift = -0.5f;
        glide.glideTopSpeed = 5;
        glide.climbUpSpeed = 1;
        glide.climbDownSpeed = -1;
        // The manager is returned because Act 2 needs the Sonic object for its boss.
        return manager;
    }

    static GameObject Character(string name, string scene, Text rings, Text lives, GameObject droppedRing)
    {
        var character = Sprite(name, 0, 0.2f);
        character.tag = "Player";
        character.AddComponent<Rigidbody2D>();
        Box<CapsuleCollider2D>(character, 0.3f, 0.4f);
        // A disabled circle, 0.3 wide and 0.05 below the centre, sits alongside the capsule.
        Box<CircleCollider2D>(character, 0.3f, 0.3f, false, -0.05f).enabled = false;
        // A thin trigger 0.2 by 0.04 centred 0.18 below the centre spans -0.2 to -0.16, so its
        // bottom lines up with the capsule's bottom at -0.2.
        Box<BoxCollider2D>(character, 0.2f, 0.04f, true, -0.18f);
        // The Duck clip is 0.25 long and does not loop; the stub animator clamps time at the
        // length and fires events up to and including it, so FinishDucking is sent once, when the
        // clip ends.
        character.AddComponent<Animator>().clips["Duck"] = new AnimationClip { length = 0.25f, events = { (0.25f, "FinishDucking") } };
        var player = character.AddComponent<MomentumPlatforming>();
        player.currentSceneName = scene;
        player.ringsText = rings;
        player.livesText = lives;
        player.droppableRing = droppedRing;
        player.rightCollider = Make("Right Side", 0.17f, 0.05f, character.transform);
        player.leftCollider = Make("Left Side", -0.17f, 0.05f, character.transform);
        // Side triggers 0.06 wide at ±0.17 span 0.14 to 0.20 from the centre, so they straddle the
        // capsule's edge at 0.15.
        Box<BoxCollider2D>(player.rightCollider, 0.06f, 0.2f, true);
        Box<BoxCollider2D>(player.leftCollider, 0.06f, 0.2f, true);
        // Top speeds are 6 on level ground, 8 downhill and 4 uphill, the same in both directions.
        player.levelTopRightSpeed = player.levelTopLeftSpeed = 6;
        player.downhillTopRightSpeed = player.downhillTopLeftSpeed = 8;
        player.uphillTopRightSpeed = player.uphillTopLeftSpeed = 4;
        player.acceleration = 4;
        player.deceleration = 6;
        player.jumpPower = 6;
        player.minSpeedForFastRunAnimation = 4;
        player.mercyInvincibilityPeriod = 2;
        player.knockPeriod = 0.5f;
        player.knockForce = 2;
        player.deathTimer = 1;
        player.levelEndTimer = 3;
        character.SetActive(false);
        return character;
    }

    static EnemyFunctions Enemy(float x, float y)
    {
        var enemy = Sprite("Enemy", x, y);
        enemy.tag = "Enemy";
        enemy.AddComponent<Rigidbody2D>().isKinematic = true;
        Box<BoxCollider2D>(enemy, 0.4f, 0.4f);
        // The Attack clip is 0.5 long, does not loop, and sends Shoot 0.3 into it.
        enemy.AddComponent<Animator>().clips["Attack"] = new AnimationClip { length = 0.5f, events = { (0.3f, "Shoot") } };
        var functions = enemy.AddComponent<EnemyFunctions>();
        // Each enemy gets its own projectile template, since Projectile makes a new one on each
        // call.
        functions.projectile = Projectile();
        // The projectile origin is a child at the enemy's centre.
        functions.projectileOrigin = Make("Projectile Origin", 0, 0, enemy.transform);
        functions.projectileSpeed = 3;
        functions.enemyHSpeed = 1;
        functions.minimumRangeOfPlayer = 5;
        functions.shotCoolDownTime = 2;
        functions.canShoot = true;
        return functions;
    }

    static GameObject Projectile()
    {
        var projectile = Sprite("Projectile", 0, 0);
        projectile.AddComponent<Rigidbody2D>().isKinematic = true;
        Box<BoxCollider2D>(projectile, 0.1f, 0.1f, true);
        projectile.AddComponent<ProjectileFunctions>();
        // KeepAsPrefab takes the projectile out of the scene and returns it, so it serves only as
        // a template.
        return Engine.KeepAsPrefab(projectile);
    }

    static void Goal(float x, string nextLevel)
    {
        var goal = Sprite("Goal Sign", x, 1).AddComponent<GoalFunctions>();
        // The sign stands at y 1 and its trigger is 2 tall, so it covers 0 to 2 above the ground.
        Box<BoxCollider2D>(goal.gameObject, 0.6f, 2, true);
        goal.nextLevel = nextLevel;
        goal.spinTimes = 3;
        goal.levelMusic = Make("Level Music", 0, 0);
        // The spin clip loops every 0.5 and sends CompleteCycle at its end; the stub animator
        // fires an event at exactly the length before it wraps, so the message is sent once per
        // cycle.
        goal.gameObject.AddComponent<Animator>().clips["Sign Spin"] = new AnimationClip { length = 0.5f, loop = true, events = { (0.5f, "CompleteCycle") } };
    }

    // A boss act: rings on the way in, then an arena whose trigger closes the wall behind, swaps the music and wakes the boss.
    static BossInitiator BossArena(float cameraRight, GameObject boss)
    {
        // The Left Wall runs from -6 to -5, and the ground runs from -5 to 8 past the camera's
        // right extreme: 44 in Act 2 and 38 in Act 3.
        Block("Left Wall", -6, -5, 0, 4, "Ground", "Terrain");
        Ground(-5, cameraRight + 8, "Even Terrain");
        // Ten rings from x 2 to 4.45, before the arena.
        Rings(2, 10);
        var initiator = Make("Boss Arena", 8, 2).AddComponent<BossInitiator>();
        Box<BoxCollider2D>(initiator.gameObject, 0.5f, 4, true);
        // The trigger, 0.5 wide at x 8, spans 7.75 to 8.25 and 0 to 4; the hidden boss wall from 6
        // to 6.5 lies left of it, behind a player who has passed the trigger.
        initiator.leftBossWall = Block("Boss Wall", 6, 6.5f, 0, 4, "Ground", "Terrain");
        initiator.leftBossWall.SetActive(false);
        initiator.normalMusic = Make("Level Music", 0, 0);
        initiator.bossMusic = Make("Boss Music", 0, 0);
        initiator.bossMusic.SetActive(false);
        initiator.boss = boss;
        // Each boss gets its collider from the caller before this runs; the tag, rigidbody and
        // animator are added here.
        boss.tag = "Boss";
        boss.AddComponent<Rigidbody2D>().isKinematic = true;
        boss.AddComponent<Animator>();
        boss.SetActive(false);
        return initiator;
    }

    // Act 2: the Eggmobile's arena, and past it the goal sign.
    static void ActTwo()
    {
        // Act 2's camera extremes are 0 and 36.
        var manager = Level("Emerald Hill Zone Act 2", 0, 36);
        var eggmobile = Sprite("Eggmobile", 18, 1.6f);
        Box<BoxCollider2D>(eggmobile, 1.2f, 0.8f);
        var boss = eggmobile.AddComponent<BossFight>();
        var initiator = BossArena(36, eggmobile);
        // SetField sets these fields even if they are private; sonic is always the Sonic object,
        // whichever character is picked.
        Engine.SetField(boss, "projectile", Projectile());
        Engine.SetField(boss, "sonic", manager.sonic);
        boss.projectileOrigin = Make("Projectile Origin", 0, 0, eggmobile.transform);
        // The boss shares the Boss Music object that BossArena made, so BossArena must run before
        // this line.
        boss.bossMusic = initiator.bossMusic;
        boss.hitCountdown = 2;
        boss.hitsToDestroy = 3;
        boss.bossSpeed = 1;
        // The boss is given 11 and 22 as its extremes, around its start at 18.
        boss.leftExtreme = 11;
        boss.rightExtreme = 22;
        boss.maxProjectilesToChamber = 1;
        boss.timeToChamber = 2;
        boss.projectileCooldownPeriod = 2;
        boss.projectileSpeed = 3;
        boss.countdownToEnding = 3;
        boss.whenToPlayVictoryClip = 2;
        // The goal at 30 lies past the arena trigger at 8, on the ground that runs to 44.
        Goal(30, "Emerald Hill Zone Act 3");
    }

    // Act 3: the Muncher's arena, and the abduction Ruby that appears once the Muncher explodes.
    static void ActThree()
    {
        Level("Emerald Hill Zone Act 3", 0, 30);
        // The Muncher starts at y -1, with its box from -1.3 to -0.7, inside the ground whose top
        // is 0; its extremes are set to -1 and 1.2 below.
        var muncher = Sprite("Muncher", 16, -1);
        Box<BoxCollider2D>(muncher, 0.6f, 0.6f);
        var boss = muncher.AddComponent<MuncherBossFunctions>();
        BossArena(30, muncher);
        // A right wall from 30 to 31 closes the arena; the ground runs on to 38 beyond it.
        Block("Right Wall", 30, 31, 0, 4, "Ground", "Terrain");
        boss.highExtreme = 1.2f;
        boss.lowExtreme = -1;
        boss.enemyVSpeed = 2;
        boss.bossHitpoints = 3;
        boss.explosionSprite = Sprite("Explosion", 0, 0, muncher.transform);
        // The explosion is a child scaled to 0; the host's look still lists it as an enabled
        // sprite in view, with scale 0.00.
        boss.explosionSprite.transform.localScale = new Vector3(0, 0, 0);
        var ruby = Sprite("Abduction Ruby", 20, 1.5f);
        ruby.GetComponent<SpriteRenderer>().enabled = false;
        var abduction = ruby.AddComponent<AbductionRuby>();
        abduction.warp = Sprite("Warp", 0, 0, ruby.transform);
        abduction.warp.transform.localScale = new Vector3(0, 0, 0);
        abduction.eventTime = 1;
        // The abduction Ruby is hidden in three ways: its sprite is off, its warp child is scaled
        // to 0, and the object is inactive, which also takes the warp out of the active objects.
        ruby.SetActive(false);
        boss.abductionRuby = ruby;
    }
}
