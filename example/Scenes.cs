// The engine's part that scene files play: builds the Home, Ready and Main scenes and the
// templates, with the inspector fields that the scripts read, under the names that they load.
using System.Reflection;
using Prime31;
using PriraDor;
using UnityEngine;

/// <summary>
/// Scene builders are handed to Engine as delegates, so each scene's objects are created only when
/// that scene is loaded, while the SoundManager template is built once in Register.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Every access calls getInstance again, and each scene-name property decodes its string anew.
    /// </summary>
    static EncryptManager Codes => EncryptManager.getInstance();
    public static string Home => Codes.decode("AyQbJA==");
    public static string Ready => Codes.decode("GS4XJR0=");
    public static string Main => Codes.decode("BiofLw==");

    // Layers 11 and 14 are the ones the scripts name; the others are this example's choice.
    const int Ground = 8, Brick = 9, Item = 10, Enemy = 11, Plant = 12, EnemyBullet = 13, EnemyHead = 14, Hero = 15, Wall = 16, Zone = 17, HeroBullet = 18;
    /// <summary>
    /// The solid mask combines layers 8, 9 and 16: 256 | 512 | 65536 = 66304.
    /// </summary>
    static readonly int Solid = Mask(Ground, Brick, Wall);

    public static void Register()
    {
        var sound = new GameObject("SoundManager");
        var manager = sound.AddComponent<SoundManager>();
        // Every public field of type AudioSource gets its own child object, named after the field,
        // carrying a new AudioSource that is assigned back into the field by reflection.
        foreach (FieldInfo field in typeof(SoundManager).GetFields())
            if (field.FieldType == typeof(AudioSource))
                field.SetValue(manager, Child(field.Name, sound).AddComponent<AudioSource>());
        Engine.RegisterTemplate(Codes.decode("GCQDLwAnKiUXJgEY"), sound);
        // The builder methods are passed as delegates rather than called here.
        Engine.RegisterScene(Home, BuildHome);
        Engine.RegisterScene(Ready, BuildReady);
        Engine.RegisterScene(Main, BuildMain);
    }

    static void BuildHome()
    {
        // The exit popup is created inactive, so it stays out of the report until it is shown.
        new GameObject("HomeScene").AddComponent<HomeScene>().popupExit = Hidden(new GameObject("PopupExit"));
        new GameObject("HomeButton").AddComponent<HomeButton>();
        var popup = new GameObject("PopupSetting");
        var setting = popup.AddComponent<PopupSetting>();
        setting.btn_sound = SpriteButton("Sound", popup);
        setting.btn_music = SpriteButton("Music", popup);
        // The popup is hidden only after its two sprite buttons are attached, so the buttons are
        // inactive in the hierarchy with it.
        Hidden(popup);
        // The interstitial unit id is assigned from an encoded string decoded here.
        new GameObject("ShowAdmob").AddComponent<ShowAdmob>().interUnitId = Codes.decode("AgUlBDY+FAo4BTYlAg8pCCo+DhklFS0+Ago6HiUuFB44CDA1Ag8pCSE4Dg==");
    }

    static void BuildReady()
    {
        var ready = new GameObject("ReadyScene").AddComponent<ReadyScene>();
        // Each label is a child named after the ReadyScene field that holds it.
        ready.numLifeCenter = Label("numLifeCenter", ready.gameObject);
        ready.numLevelCenter = Label("numLevelCenter", ready.gameObject);
        ready.numLevelTop = Label("numLevelTop", ready.gameObject);
        ready.numScoreTop = Label("numScoreTop", ready.gameObject);
        ready.numCoinTop = Label("numCoinTop", ready.gameObject);
    }

    static void BuildMain()
    {
        var main = new GameObject("MainScene").AddComponent<MainScene>();
        var camera = new GameObject("Camera");
        // The camera sits at z -10. Its two posts below are children, so they follow it.
        camera.transform.localPosition = new Vector3(0f, 0f, -10f);
        main.cameraObj = camera.transform;
        // The two posts sit at the bottom corners of the view.
        main.postLeftCamera = Child("PostLeft", camera, -3.2f, -2.4f).transform;
        main.postRightCamera = Child("PostRight", camera, 3.2f, -2.4f).transform;
        var ui = new GameObject("UI");
        main.textScore = Label("textScore", ui);
        main.textCoin = Label("textCoin", ui);
        main.TextMap = Label("TextMap", ui);
        main.textTime = Label("textTime", ui);
        // The head trigger mask is Brick alone, 1 << 9 = 512. The enemy mask is 1 << 11 | 1 << 14
        // = 2048 + 16384 = 18432.
        main.mask_HeadTrigger = Mask(Brick);
        main.mask_DefaultMap = Solid;
        main.layerEnemy = Mask(Enemy, EnemyHead);
        // Each popup is hidden as soon as it is made, and its component is added to the inactive
        // object.
        main.popupPause = Hidden(new GameObject("PopupPause"));
        main.popupPause.AddComponent<PopupPause>();
        main.popupWin = Hidden(new GameObject("PopupWin"));
        var win = main.popupWin.AddComponent<PopupWin>();
        win.btn_Next = Child("btn_Next", main.popupWin);
        // lLevelMax is also hidden inside the hidden popup, so showing PopupWin alone leaves it
        // hidden.
        win.lLevelMax = Hidden(Child("lLevelMax", main.popupWin));
        win.effectWin = Child("effectWin", main.popupWin);
        main.popupLose = Hidden(new GameObject("PopupLose"));
        main.popupLose.AddComponent<PopupLose>();
        // The active state of this parent decides whether the report lists the touch buttons.
        main.moveButton_Parent = new GameObject("MoveButtons");
        main.btn_PlayerLeft = TouchButton("Left", main.moveButton_Parent);
        main.btn_PlayerRight = TouchButton("Right", main.moveButton_Parent);
        main.btn_PlayerJump = TouchButton("Jump", main.moveButton_Parent);
        main.btn_PlayerDown = TouchButton("Down", main.moveButton_Parent);
        // Down starts hidden while Left, Right, Jump and Shoot are shown.
        Hidden(main.btn_PlayerDown.gameObject);
        main.btn_PlayerShoot = TouchButton("Shoot", main.moveButton_Parent);
        main.Ins_Obj_Parent = new GameObject("Ins_Obj_Parent");
        new GameObject("MainButton").AddComponent<MainButton>();

        // A template with size 0 gets no collider, and a null tag leaves the default tag.
        var text = Template("TextScore", 0, null, 0f);
        text.AddComponent<tk2dTextMesh>();
        text.AddComponent<Item_Coin_Controller>().typeItem = TypeItem.text;
        main.textCoinAdd_obj = text;
        var coin = Template("CoinAdd", 0, null, 0f);
        coin.AddComponent<tk2dSprite>();
        coin.AddComponent<Item_Coin_Controller>().typeItem = TypeItem.coin;
        main.spriteCoinAdd_obj = coin;
        // The enemy bullet is tagged but is not on the Item layer, so its box is square: 0.16 by
        // 0.16.
        main.bulletEnemy4 = Template("BulletEnemy", EnemyBullet, "CT4aLQEeDiUTLB0=", 0.16f);
        main.bulletEnemy4.AddComponent<BulletEnemy_Controller>();
        main.effectWinObj = Template("EffectWin", 0, null, 0f);
        main.effectAnItem = Template("EffectAnItem", 0, null, 0f);
        main.s1Up = Template("OneUp", 0, null, 0f);

        var hero = new GameObject("Hero") { tag = Codes.decode("GycXOAEY"), layer = Hero };
        // With a 0.5-high box centred at -1.25, the hero's bottom is at -1.5, the top of the
        // ground blocks, so it starts standing on the ground.
        hero.transform.localPosition = new Vector3(-2f, -1.25f);
        Box(hero, 0.3f, 0.5f, true);
        // The hero's own box is a trigger, and the mover skips trigger boxes, so only ground,
        // bricks and walls stop it.
        hero.AddComponent<CharacterController2D>().platformMask = Solid;
        hero.AddComponent<Rigidbody2D>();
        hero.AddComponent<tk2dSprite>();
        hero.AddComponent<tk2dSpriteAnimator>();
        var player = hero.AddComponent<PlayerController>();
        // The shield is a hidden child of the hero and moves with it.
        player.shieldObj = Hidden(Child("Shield", hero));
        player.shieldObj.AddComponent<ShieldRotate>().typeRotate = TypeRotate.client;
        player.bullet_Obj = Template("BulletPlayer", HeroBullet, null, 0.16f);
        player.bullet_Obj.AddComponent<CharacterController2D>().platformMask = Solid;
        var bullet = player.bullet_Obj.AddComponent<BulletPlayer_Controller>();
        // The bullet mask is Enemy | Plant = 2048 + 4096 = 6144. The turning mask is Wall alone,
        // 65536.
        bullet.bulletMask = Mask(Enemy, Plant);
        bullet.bulletDoiHuong = Mask(Wall);

        // Tagged templates on the Item layer get a 0.4-wide, 0.44-high trigger box.
        var mushroom = Template("Mushroom", Item, "BSobHjQCJCURNQs=", 0.4f);
        mushroom.AddComponent<CharacterController2D>().platformMask = Solid;
        mushroom.AddComponent<Item_Nam_Controller>().groundMaskBrick = Mask(Wall);
        var flower = Template("Flower", Item, "AyQX", 0.4f);
        flower.AddComponent<Item_Hoa_Controller>();
        var star = Template("Star", Item, "GCoZ", 0.4f);
        star.AddComponent<CharacterController2D>().platformMask = Solid;
        star.AddComponent<Item_Sao_Controller>().groundMaskBrick = Mask(Wall);
        // The public fields level1 through level11 are filled by name. Each gets its own copy of
        // the course, all built with the same three item templates.
        for (int n = 1; n <= 11; n++)
            typeof(MainScene).GetField("level" + n).SetValue(main, Level(n, mushroom, flower, star));
    }

    /// <summary>The course, the same on every level but for the flag object's name.</summary>
    static GameObject Level(int n, GameObject mushroom, GameObject flower, GameObject star)
    {
        var level = new GameObject("level" + n);
        // The two ground blocks span x -4 to 14 and 15.5 to 45, with their top at -1.5. They leave
        // a 1.5-wide gap between 14 and 15.5.
        Block("Ground", level, Ground, 5f, -1.75f, 18f, 0.5f);
        Block("Ground", level, Ground, 30.25f, -1.75f, 29.5f, 0.5f);
        // The brick's bottom is at -0.75, a quarter unit above a standing hero's head at -1.0.
        // This brick gives five coins, one per hit.
        BrickAt("BrickCoin", level, 0f).numCoin = 5;
        BrickAt("BrickMushroom", level, 1.5f).itemObj = mushroom;
        BrickAt("BrickFlower", level, 3f).itemObj = flower;
        BrickAt("BrickStar", level, 4.5f).itemObj = star;
        // Three plain bricks sit at x 6, 6.5 and 7.
        for (int i = 0; i < 3; i++) BrickAt("Brick" + i, level, 6f + 0.5f * i);
        // The walls that remove a hero bullet carry the three tags that its trigger checks.
        Block("WallA", level, Wall, 8f, -1.25f, 0.5f, 0.5f).tag = Codes.decode("DyQfCREFJSwpCQ0OLhQkJAkFPS4=");
        Block("WallB", level, Wall, 16.5f, -1.25f, 0.5f, 0.5f).tag = Codes.decode("DyQfCREFJSw=");
        Block("WallEnd", level, Wall, 44f, 0f, 0.5f, 3f).tag = Codes.decode("GS4bLhIPCT4aLQEe");
        // At y 0, this walker's bottom is at -0.25, the top of the plain brick at x 6.5, so it
        // starts on the brick row.
        EnemyAt("BrickWalker", level, TypeEnemy.Enemy1, 6.5f, 0f, true);
        EnemyAt("Walker", level, TypeEnemy.Enemy1, 11f, -1.25f, true);
        EnemyAt("Turtle", level, TypeEnemy.Enemy2, 12.5f, -1.25f, false);
        EnemyController flyer = EnemyAt("Flyer", level, TypeEnemy.Enemy4, 20f, -0.5f, false);
        // The flyer's vertical range and its shooting range are both -1 to 0.5.
        flyer.posEnemy4Min = flyer.posEnemyShootMin = -1f;
        flyer.posEnemy4Max = flyer.posEnemyShootMax = 0.5f;
        EnemyAt("Hopper", level, TypeEnemy.Enemy3, 28f, -1.25f, false).posEnemy3FlyMax = 3;
        Block("PipePlant", level, Wall, 26f, -1f, 1f, 1f);
        // The plant's box spans y -1.2 to -0.6, inside the pipe block at x 26, which spans -1.5 to
        // -0.5.
        var plant = Child("Plant", level, 26f, -0.9f);
        plant.tag = Codes.decode("AyQXAAo+IyIC");
        plant.layer = Plant;
        Box(plant, 0.4f, 0.6f, true);
        plant.AddComponent<EnemyHoaController>();
        Block("PipeDoc", level, Wall, 30f, -1f, 1f, 1f);
        // This mouth spans y -0.5 to -0.3, resting on top of the pipe, and leads to level 5.
        PipeMouth("MouthDoc", level, TypeMatCong.Doc, 30f, -0.4f, 0.6f, 0.2f).numLevelNext = 5;
        Block("PipeNgang", level, Wall, 34f, -1f, 1f, 1f);
        // This mouth spans x 33.35 to 33.55, across the left face of the pipe at 33.5, at ground
        // height. It leads to level 8.
        PipeMouth("MouthNgang", level, TypeMatCong.Ngang, 33.45f, -1.25f, 0.2f, 0.4f).numLevelNext = 8;
        // The pole's box spans y -1.5 to 2.0, rising from the ground top.
        var pole = Child("Pole", level, 40f, 0.25f);
        pole.tag = Codes.decode("CCQCAgs=");
        pole.layer = Zone;
        Box(pole, 0.2f, 3.5f, true);
        // The level number is appended to the decoded name, so each course's flag differs only in
        // that suffix.
        Child(Codes.decode("Byo1LigPPS4a") + n, level, 40.3f, 1.5f).AddComponent<CotCoControler>();
        // Every course is returned hidden.
        return Hidden(level);
    }

    static EnemyController EnemyAt(string name, GameObject level, TypeEnemy type, float x, float y, bool turns)
    {
        var body = Child(name, level, x, y);
        // Enemy1 gets one tag, and every other kind gets the second one.
        body.tag = Codes.decode(type == TypeEnemy.Enemy1 ? "DiUTLB0=" : "DiUTLB1Y");
        body.layer = Enemy;
        Box(body, 0.5f, 0.5f, true);
        body.AddComponent<CharacterController2D>().platformMask = Solid;
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<tk2dSprite>();
        body.AddComponent<tk2dSpriteAnimator>();
        // The head, first child, is what a stomp hits.
        var head = Child("Head", body, 0f, 0.35f);
        // The head box spans 0.25 to 0.45 above the body's centre, so it sits flush on top of the
        // body's 0.5 box.
        head.tag = Codes.decode("Iy4XJTsPJS4bOA==");
        head.layer = EnemyHead;
        Box(head, 0.5f, 0.2f, true);
        // The controller is added after its head child exists.
        var enemy = body.AddComponent<EnemyController>();
        enemy.typeEnemy = type;
        enemy.enemyCanDoiHuong = turns;
        enemy.groundMask = Solid;
        enemy.groundMaskBrick = Mask(Wall);
        return enemy;
    }

    static Brick_Item_Controller BrickAt(string name, GameObject level, float x)
    {
        // A brick is a solid, non-trigger 0.5 square on the Brick layer at y -0.5.
        var brick = Block(name, level, Brick, x, -0.5f, 0.5f, 0.5f);
        brick.tag = Codes.decode("CTkfIg8=");
        return brick.AddComponent<Brick_Item_Controller>();
    }

    static MatCongController PipeMouth(string name, GameObject level, TypeMatCong type, float x, float y, float width, float height)
    {
        // A pipe mouth is a trigger on the Zone layer, so the mover passes through it.
        var mouth = Child(name, level, x, y);
        mouth.layer = Zone;
        Box(mouth, width, height, true);
        var pipe = mouth.AddComponent<MatCongController>();
        pipe.typeMatCong = type;
        return pipe;
    }

    static GameObject Block(string name, GameObject level, int layer, float x, float y, float width, float height)
    {
        var block = Child(name, level, x, y);
        block.layer = layer;
        Box(block, width, height, false);
        return block;
    }

    /// <summary>A template (prefab); a trigger box when it has a size.</summary>
    static GameObject Template(string name, int layer, string tag, float size)
    {
        var go = new GameObject(name) { layer = layer };
        if (tag != null) go.tag = Codes.decode(tag);
        // A box is added only when size is above 0. Its height is 0.44 just for tagged Item
        // templates; otherwise the box is square.
        if (size > 0f) Box(go, size, tag != null && layer == Item ? 0.44f : size, true);
        // What MakeTemplate returns is what the caller keeps.
        return Engine.MakeTemplate(go);
    }

    static GameObject SpriteButton(string name, GameObject parent)
    {
        var button = Child(name, parent);
        Child(name + "Sprite", button).AddComponent<UISprite>();
        return button;
    }

    static ETCButton TouchButton(string name, GameObject parent) => Child(name, parent).AddComponent<ETCButton>();
    static UILabel Label(string name, GameObject parent) => Child(name, parent).AddComponent<UILabel>();

    static GameObject Child(string name, GameObject parent, float x = 0f, float y = 0f)
    {
        var go = new GameObject(name);
        // The parent is set before localPosition, so the new object's world origin, which the
        // parent setter keeps, is then overwritten by a position relative to the parent.
        go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    /// <summary>
    /// The same object is returned, which lets calls nest and be assigned.
    /// </summary>
    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static BoxCollider2D Box(GameObject go, float width, float height, bool trigger)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// For example, Mask(11, 14) = 2048 | 16384 = 18432, and Mask() gives 0.
    /// </summary>
    static int Mask(params int[] layers)
    {
        int mask = 0;
        foreach (int layer in layers) mask |= 1 << layer;
        return mask;
    }
}
