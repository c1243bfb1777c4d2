// The host's part: the prefabs and the objects of MenuScene and GameScene, built in code and wired
// as the Inspector would wire them. Sprites, clips, the video and effects are blank named placeholders.
using System;
using System.Reflection;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

public static class Scenes
{
    public static readonly Vector3 PadPosition = new Vector3(0, -10, 0);
    public static readonly Vector3 BullsEyePosition = new Vector3(0, 10, 0);

    /// <summary>
    /// Parents first and then sets the local position, so x and y are offsets from the parent.
    /// SetParent keeps the world position, so the other order would leave the object at x, y in
    /// world space.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var o = new GameObject(name);
        o.transform.SetParent(parent);
        o.transform.localPosition = new Vector3(x, y, 0);
        return o;
    }

    static GameObject Prefab(string name) => Engine.MakePrefab(new GameObject(name));
    static T Asset<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };
    static ParticleSystem Effect(string name) => Prefab(name).AddComponent<ParticleSystem>();

    /// <summary>Sets a field as the Inspector does, private [SerializeField] ones too.</summary>
    static void Inspector(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    static Collider2D Collider(GameObject o, float radius, bool trigger = false)
    {
        Collider2D c = o.AddComponent<Collider2D>();
        c.radius = radius;
        c.isTrigger = trigger;
        return c;
    }

    static Rigidbody2D Body(GameObject o, float mass)
    {
        Rigidbody2D body = o.AddComponent<Rigidbody2D>();
        body.mass = mass;
        return body;
    }

    static void MainCamera()
    {
        GameObject camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        // With the camera at the origin, size 10 spans y from -10 to 10, so PadPosition and
        // BullsEyePosition sit on the bottom and top edges.
        camera.AddComponent<Camera>().orthographicSize = 10;
    }

    /// <summary>
    /// The Slider sits under a Canvas one unit above the owner; Show's Bar finds it through
    /// GetComponentInChildren.
    /// </summary>
    static Slider HealthBar(GameObject owner) =>
        Make("HealthBar", Make("Canvas", owner.transform, 0, 1).AddComponent<Canvas>().transform).AddComponent<Slider>();

    /// <summary>Registers both scenes with their prefabs and loads MenuScene.</summary>
    public static void Boot()
    {
        Engine.Reset();
        // Prefabs are made once here and captured by the scene builders, so every load of a scene
        // reuses the same ones.
        GameObject[] meteors = { Meteor("MeteorSmall", 1), Meteor("MeteorBig", 2) };
        SceneManager.Register("MenuScene", () => BuildMenu(meteors));
        // "pick N" passes N to OnButtonClick, and this array, in this order, is the
        // characterDataArray it works on. The second value of each entry is its energyCost.
        var characters = new CharacterSwitchButton.CharacterData[]
        {
            Entry(Character<Char_Rabbit>("Rabbit"), 100),
            Entry(Character<Char_Turtle>("Turtle"), 150),
            Entry(Bat(), 200),
            Entry(Character<Char_Elephant>("Elephant", (o, c) => o.AddComponent<Animator>()), 250),
            Entry(Hedgehog(), 200),
            Entry(Character<Char_MilkCow>("MilkCow"), 150),
            Entry(Character<Char_RocketCat>("RocketCat", (o, c) => c.RocketCatAnim = o.AddComponent<Animator>()), 300),
        };
        GameObject[] rocks = { Rock("RockGrey"), Rock("RockBrown") };
        // The names Cloud, IceBar, BatBullet, EnemyBullet, MeteorSmall and MeteorBig must match
        // the names that Show's Group calls look for.
        GameObject cloud = Prefab("Cloud");
        cloud.AddComponent<SpriteRenderer>();
        Collider(cloud, 0.5f, true);
        GameObject ice = Prefab("IceBar");
        ice.tag = "ice";
        ice.AddComponent<SpriteRenderer>();
        Collider(ice, 0.5f, true);
        SceneManager.Register("GameScene", () => BuildGame(characters, rocks, cloud, ice));
        SceneManager.LoadScene("MenuScene");
        // One frame runs before Main reads the first command.
        Engine.Step();
    }

    static CharacterSwitchButton.CharacterData Entry(GameObject prefab, float cost) =>
        new CharacterSwitchButton.CharacterData { characterPrefab = prefab, energyCost = cost };

    static GameObject Meteor(string name, float mass)
    {
        GameObject o = Prefab(name);
        Body(o, mass);
        o.AddComponent<SpriteRenderer>().sprite = Asset<Sprite>(name);
        return o;
    }

    static void BuildMenu(GameObject[] meteors)
    {
        MainCamera();
        GameObject video = Make("StoryVideo");
        VideoPlayer player = video.AddComponent<VideoPlayer>();
        // Starts inactive, so show reports the story video as hidden until something activates it.
        video.SetActive(false);
        MenuButton menu = Make("Menu").AddComponent<MenuButton>();
        menu.videoplayer = video;
        menu.videoPlayer = player;
        MainMenuBackgroundMeteroid meteorSpawner = Make("MeteorSpawner").AddComponent<MainMenuBackgroundMeteroid>();
        // Only the second meteor sets respawnTime; the first keeps the field's default.
        meteorSpawner.meteors = new[]
        {
            new MainMenuBackgroundMeteroid.Meteor { prefab = meteors[0], spawnLocation = new Vector2(-5, 8), targetLocation = new Vector2(5, -8), force = 240, lifeTime = 6 },
            new MainMenuBackgroundMeteroid.Meteor { prefab = meteors[1], spawnLocation = new Vector2(5, 9), targetLocation = new Vector2(-4, -9), force = 600, lifeTime = 8, respawnTime = 2 },
        };
        GameObject background = Make("Background");
        background.AddComponent<SpriteRenderer>().sprite = Asset<Sprite>("MenuBackground");
        background.AddComponent<ScrollBackground>();
        background.AddComponent<BackgroundGyroMove>();
    }

    static GameObject Character<T>(string kind, Action<GameObject, T> extra = null) where T : Character
    {
        GameObject o = Prefab(kind);
        // Every character gets mass 50 and a solid collider of radius 0.5.
        Body(o, 50);
        Collider(o, 0.5f);
        // Show reads positionCount from this on the selected character, so every character prefab
        // needs one.
        o.AddComponent<LineRenderer>();
        GameObject bar = Make("HealthBar", o.transform, 0, 0.9f);
        Make("Fill", bar.transform).AddComponent<Image>();
        Make("KMH", bar.transform).AddComponent<TMP_Text>();
        T c = o.AddComponent<T>();
        c.BackGroundSpriteRenderer = Make("Background", o.transform).AddComponent<SpriteRenderer>();
        c.MainSpriteRenderer = Make("Sprite", o.transform).AddComponent<SpriteRenderer>();
        c.healthbarobj = bar;
        // The normal sprite is also the one shown when the character appears.
        c.NormalSprite = c.MainSpriteRenderer.sprite = Asset<Sprite>(kind + "Normal");
        c.SkillSprite = Asset<Sprite>(kind + "Skill");
        c.GetHurtSprite = Asset<Sprite>(kind + "Hurt");
        c.DeadSprite = Asset<Sprite>(kind + "Dead");
        // Each call makes a new effect prefab, so characters share effect names but never effect
        // instances.
        c.SpeedUpEffect = Effect("SpeedUpEffect");
        c.HealEffect = Effect("HealEffect");
        c.SkillEffect = Effect("SkillEffect");
        c.ExplosionEffect = Effect("ExplosionEffect");
        c.HurtEffect = Effect("HurtEffect");
        c.ColliderEffect = Effect("ColliderEffect");
        c.AudioSource = o.AddComponent<AudioSource>();
        c.SpeedUpAudioClip = Asset<AudioClip>("SpeedUp");
        c.HealAudioClip = Asset<AudioClip>("Heal");
        c.SkillAudioClip = Asset<AudioClip>(kind + "Skill");
        c.ExplosionAudioClip = Asset<AudioClip>("Explosion");
        c.HurtAudioClip = Asset<AudioClip>("Hurt");
        clouddestroy clouds = o.AddComponent<clouddestroy>();
        clouds.hitcloudSound = Asset<AudioClip>("HitCloud");
        clouds.hitrocksound = Asset<AudioClip>("HitRock");
        clouds.cloudeffect = Effect("CloudEffect");
        // Runs after the shared wiring, so a kind can add parts or replace what was set above.
        extra?.Invoke(o, c);
        return o;
    }

    static GameObject Bat()
    {
        // Boot calls Bat() once, so every bat shares this one bullet prefab.
        GameObject bullet = Prefab("BatBullet");
        Body(bullet, 1);
        Collider(bullet, 0.1f, true);
        bullet.AddComponent<SpriteRenderer>();
        bullet.AddComponent<Bat_bullet>().hitsound = Asset<AudioClip>("BulletHit");
        return Character<Char_Bat>("Bat", (o, c) =>
        {
            c.bulletPrefab = bullet;
            // Bullets start 0.8 above the bat's centre.
            c.bulletSpawnPoint = Make("BulletSpawn", o.transform, 0, 0.8f).transform;
        });
    }

    static GameObject Hedgehog() => Character<Char_Hedgehog>("Hedgehog", (o, c) =>
    {
        GameObject area = Make("SkillArea", o.transform);
        Collider(area, 1.6f, true);
        area.AddComponent<Hedgehog_Skill>().skilleffect = area.AddComponent<ParticleSystem>();
        // Starts inactive; its trigger has radius 1.6 against the body's 0.5.
        area.SetActive(false);
        c.skillarea = area;
    });

    /// <summary>A solid and a trigger collider, so a hit reaches both the character and clouddestroy.</summary>
    static GameObject Rock(string name)
    {
        GameObject o = Prefab(name);
        o.tag = "Rock";
        // The solid collider is added first, so GetComponent<Collider2D> on a rock returns it
        // rather than the trigger.
        Collider(o, 0.5f);
        Collider(o, 0.5f, true);
        o.AddComponent<SpriteRenderer>().sprite = Asset<Sprite>(name);
        HealthBar(o);
        RockMain rock = o.AddComponent<RockMain>();
        rock.RockDestroyEffect = Effect("RockDestroyEffect");
        // Set by reflection, so the name must match a field declared on RockMain itself: GetField
        // misses private fields of a base class, and a wrong name throws NullReferenceException.
        Inspector(rock, "starthp", 600f);
        return o;
    }

    static void BuildGame(CharacterSwitchButton.CharacterData[] characters, GameObject[] rocks, GameObject cloud, GameObject ice)
    {
        MainCamera();
        GameObject virtualCamera = Make("VirtualCamera");
        CinemachineVirtualCamera follow = virtualCamera.AddComponent<CinemachineVirtualCamera>();
        // Kept on the same object because the stub's GetCinemachineComponent is a plain
        // GetComponent on the virtual camera.
        virtualCamera.AddComponent<CinemachineTransposer>();
        Transform pad = Make("LaunchPad", null, PadPosition.x, PadPosition.y).transform;
        GameObject bullsEye = Make("BullsEye", null, BullsEyePosition.x, BullsEyePosition.y);

        LevelManager level = Make("LevelManager").AddComponent<LevelManager>();
        level.timerText = Make("TimerText").AddComponent<TMP_Text>();
        // Hidden at start, so show prints no timer line until it is activated.
        level.timerText.gameObject.SetActive(false);
        level.WhichPlayerWin = Make("ResultText").AddComponent<TMP_Text>();
        level.TargetBullsEye = bullsEye;
        level.CVC = follow;

        CharacterSwitchButton select = Make("SelectCharacter").AddComponent<CharacterSwitchButton>();
        select.characterDataArray = characters;
        select.launchPad = pad;

        GameObject player = Make("Player");
        CharacterControl control = player.AddComponent<CharacterControl>();
        player.AddComponent<AudioSource>();
        control.team = 1;
        control.energyBar = Make("EnergyBar").AddComponent<Scrollbar>();
        control.NoEnergyText = Make("NoEnergyText");
        control.NoEnergyText.AddComponent<TMP_Text>().text = "Not enough energy";
        control.launchPad = pad;
        control.VirtualCamera = follow;
        control.bgmAudioSource = Make("Music").AddComponent<AudioSource>();
        control.dragrelease1 = Asset<AudioClip>("DragRelease");
        control.bbboscobgm = Asset<AudioClip>("Bgm");
        level.player1 = control;

        RockSpawn rockSpawn = Make("RockSpawn").AddComponent<RockSpawn>();
        rockSpawn.RockPrefabs = rocks;
        // Four rocks, scale bounds 1 and 1.6, borders at -5 and 5 on both axes.
        rockSpawn.ScaleRockmin = 1f;
        rockSpawn.ScaleRockmax = 1.6f;
        rockSpawn.parentTransform = Make("Rocks").transform;
        rockSpawn.leftborder = -5;
        rockSpawn.rightborder = 5;
        rockSpawn.downborder = -5;
        rockSpawn.upborder = 5;
        rockSpawn.rocknumber = 4;

        cloudspawn cloudSpawn = Make("CloudSpawn").AddComponent<cloudspawn>();
        cloudSpawn.cloudPrefab = cloud;
        cloudSpawn.cloudSprites = new[] { Asset<Sprite>("CloudA"), Asset<Sprite>("CloudB") };
        cloudSpawn.ScaleCloudmin = 1.5f;
        cloudSpawn.ScaleCloudmax = 2.5f;
        cloudSpawn.parentTransform = Make("Clouds").transform;
        cloudSpawn.leftborder = -5;
        cloudSpawn.rightborder = 5;
        cloudSpawn.downborder = -5;
        cloudSpawn.upborder = 5;
        cloudSpawn.cloudnumber = 3;

        Make("IceMaker").AddComponent<CurlingIceMaker>().rectanglePrefab = ice;

        GameObject enemyBullet = Prefab("EnemyBullet");
        Body(enemyBullet, 1);
        Collider(enemyBullet, 0.1f, true);
        enemyBullet.AddComponent<SpriteRenderer>();
        enemyBullet.AddComponent<RotateVelocity>();
        GameObject enemyObject = Make("Enemy", null, 4, 1);
        // The radius-5 trigger is added before the radius-0.8 solid collider, so
        // GetComponent<Collider2D> on the enemy returns the trigger.
        Collider(enemyObject, 5f, true);
        Collider(enemyObject, 0.8f);
        enemyObject.AddComponent<SpriteRenderer>().sprite = Asset<Sprite>("Enemy");
        HealthBar(enemyObject);
        EnemieBig enemy = enemyObject.AddComponent<EnemieBig>();
        enemy.Explosion = Effect("EnemyExplosion");
        enemy.bulletPrefab = enemyBullet;
        enemy.Audiosource = enemyObject.AddComponent<AudioSource>();
        enemy.hitsound = Asset<AudioClip>("EnemyShot");
        enemy.gethitsound = Asset<AudioClip>("EnemyHit");
        enemy.playerplatform = pad.gameObject;

        Make("BackButton").AddComponent<UIButton>();
        GameObject background = Make("Background");
        background.AddComponent<SpriteRenderer>().sprite = Asset<Sprite>("GameBackground");
        background.AddComponent<ScrollBackground>();
    }
}
