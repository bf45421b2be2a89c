// The engine's part for the example: the scene builders (the scenes are not scene files here, so
// their objects and inspector values are set in code), and the commands that drive the stand-in.
using System;
using System.Globalization;
using System.Reflection;
using UnityEditor;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Engine.Build runs each builder here with AwakeAll held off, so no component wakes while its
/// fields are still being filled in; all of them wake once the builder returns, in creation order.
/// </summary>
public static class Host
{
    /// <summary>
    /// Must run before Engine.Boot: Build looks the scene up by name in a dictionary, so a name
    /// that was never registered throws KeyNotFoundException.
    /// </summary>
    public static void RegisterScenes()
    {
        Engine.RegisterScene("Title", BuildTitle);
        Engine.RegisterScene("Main", BuildMain);
    }

    static void BuildTitle()
    {
        TitleManager title = new GameObject("Title").AddComponent<TitleManager>();
        title.ui = Node("UI", title.gameObject);
        title.groupObjects = Node("Group", title.gameObject);
        GameObject candle = Node("Candle", title.groupObjects);
        title.candleLight = candle.AddComponent<Light>();
        title.candleLight.intensity = 2f;
        title.candle = candle.AddComponent<Candle>();
        title.clickText = Label("ClickText", title.ui, "Click to start");
        title.skipButton = ButtonObject("Skip", title.ui, null);
        title.skipButton.onClick = title.OnSkipButtonPressed;
    }

    static void BuildMain()
    {
        new GameObject("ConfigFileManager").AddComponent<ConfigFileManager>().dummyFill = true;
        new GameObject("GameStatusManager").AddComponent<GameStatusManager>();
        GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
        // Every prefab hangs under this root, which is switched off at once, so no prefab is
        // active in the hierarchy: the engine neither wakes nor updates its components, and Find
        // and Show pass over it.
        GameObject prefabs = Node("Prefabs", null);
        prefabs.SetActive(false);
        game.daytimePrefab = BuildDay(prefabs);
        game.nightPrefab = BuildNight(prefabs);
        game.gameOverPrefab = Label("GameOver", prefabs, "Game Over").gameObject;
        // Only a copy of the daytime prefab enters the scene, at the root and so active; the night
        // and game-over prefabs stay as references on the GameManager.
        Object.Instantiate(game.daytimePrefab);
    }

    /// <summary>
    /// DaytimeManager, OpenningManager, PatientSpawner, Disease, CheckManager, MagicManager and
    /// ResultManager all sit on the one Day object, with their UI built as its children; the
    /// returned component is what Main keeps as the prefab.
    /// </summary>
    static DaytimeManager BuildDay(GameObject prefabs)
    {
        GameObject day = Node("Day", prefabs);
        DaytimeManager daytime = day.AddComponent<DaytimeManager>();
        daytime.hpBar = Picture("HP", day);
        daytime.currentGoldText = Label("Gold", day, "");
        daytime.expBar = Picture("EXP", day);
        daytime.currentLvText = Label("Lv", day, "");
        daytime.dayText = Label("Day", day, "");

        OpenningManager opening = day.AddComponent<OpenningManager>();
        opening.openningUI = Node("Opening", day);
        opening.remainPatientsText = Label("RemainPatients", opening.openningUI, "");
        opening.currentLvText = Label("OpeningLv", opening.openningUI, "");
        ButtonObject("Skip", opening.openningUI, opening.OnSkipButtonPressed);

        day.AddComponent<PatientSpawner>();
        day.AddComponent<Disease>();
        // The patient's dialog and text hang under Day beside the patient, not under it, whereas
        // the player's hang under Player, so only the player's move with their owner.
        Patient patient = Node("Patient", day).AddComponent<Patient>();
        patient.patientSprite = patient.gameObject.AddComponent<SpriteRenderer>();
        patient.dialog = Picture("PatientDialog", day);
        patient.dialogContent = Label("PatientSays", day, "");

        Player player = Node("Player", day).AddComponent<Player>();
        player.playerSprite = player.gameObject.AddComponent<SpriteRenderer>();
        player.dialog = Picture("PlayerDialog", player.gameObject);
        player.dialogContent = Label("PlayerSays", player.gameObject, "");
        player.table = Node("Table", player.gameObject);
        player.pot = Node("Pot", player.gameObject);
        CandleArm arm = Node("CandleArm", player.gameObject).AddComponent<CandleArm>();
        arm.pathNode = new Transform[3];
        // The height 1 - i % 2 alternates, so the three nodes sit at world positions (0,1,0),
        // (1,0,0) and (2,1,0), one unit apart in x.
        for (int i = 0; i < arm.pathNode.Length; i++)
        {
            arm.pathNode[i] = Node("PathNode" + i, arm.gameObject).transform;
            arm.pathNode[i].position = new Vector3(i, 1 - i % 2, 0);
        }
        player.candleArm = arm.gameObject;
        player.waterDrop = Animation("WaterDrop", player.gameObject, true).gameObject;
        GameObject particle = Node("Particle", prefabs);
        particle.AddComponent<SpriteRenderer>();
        player.throwDust = Throw("ThrowDust", player.gameObject, particle);
        player.throwFrog = Throw("ThrowFrog", player.gameObject, particle);
        player.endPosi = Animation("EndAnimation", player.gameObject, false);

        CheckManager check = day.AddComponent<CheckManager>();
        check.checkUI = Node("CheckUI", day);
        check.diseaseColor = new Color[] { new Color(0.4f, 0.8f, 0.4f), new Color(0.9f, 0.7f, 0.2f), new Color(0.9f, 0.2f, 0.2f) };
        check.checkToolButtons = new CheckToolButton[4];
        check.usedToolImageList = new Sprite[4];
        // Tool buttons are numbered from 1 while the arrays start at 0: for i = 0 the button gets
        // index 1 and sprites named Tool1 and Tool1Used, and slot 0 of usedToolImageList starts
        // with its available sprite.
        for (int i = 0; i < 4; i++)
        {
            CheckToolButton tool = Picture("Tool" + (i + 1), check.checkUI).gameObject.AddComponent<CheckToolButton>();
            tool.checkToolIndex = i + 1;
            tool.availableImage = new Sprite { name = "Tool" + (i + 1) };
            tool.disableImage = new Sprite { name = "Tool" + (i + 1) + "Used" };
            tool.gameObject.AddComponent<Button>().onClick = tool.OnButtonPressed;
            check.checkToolButtons[i] = tool;
            check.usedToolImageList[i] = tool.availableImage;
        }
        check.listHolder = Node("CheckList", check.checkUI).transform;
        check.usedTool1 = Picture("UsedTool1", check.checkUI);
        check.usedTool2 = Picture("UsedTool2", check.checkUI);
        // The Skip object also carries the Image made by Picture, and that Image is what
        // CheckManager receives.
        check.skipButton = ButtonObject("Skip", check.checkUI, check.OnSkipButtonPress).GetComponent<Image>();
        check.diseaseListItemPrefab = Label("DiseaseListItem", prefabs, "");

        MagicManager magic = day.AddComponent<MagicManager>();
        // This one AudioSource on Day serves MagicManager and, below, ResultManager, so both hold
        // the same component.
        magic.bgm = day.AddComponent<AudioSource>();
        magic.magicUI = Node("MagicUI", day);
        magic.listItemHolder = Node("DiseaseList", magic.magicUI).transform;
        magic.diseaseColor = Color.white;
        magic.healedLabel = Picture("Healed", magic.magicUI);
        magic.cursedLabel = Picture("Cursed", magic.magicUI);
        magic.healHintX = Picture("HealHintX", magic.magicUI);
        magic.healHintY = Picture("HealHintY", magic.magicUI);
        magic.healHintZ = Picture("HealHintZ", magic.magicUI);
        magic.curseHintX = Picture("CurseHintX", magic.magicUI);
        magic.curseHintY = Picture("CurseHintY", magic.magicUI);
        magic.curseHintZ = Picture("CurseHintZ", magic.magicUI);
        magic.progressValueX = Picture("GaugeX", magic.magicUI);
        magic.progressValueY = Picture("GaugeY", magic.magicUI);
        magic.progressValueZ = Picture("GaugeZ", magic.magicUI);
        ButtonObject("Finish", magic.magicUI, magic.OnFinishButtonPressed);
        // The disease item prefab pairs an Image with a Button whose click calls the item's own
        // handler; lying under Prefabs, it stays inactive until copied.
        MagicDiseaseButton item = Picture("DiseaseItem", prefabs).gameObject.AddComponent<MagicDiseaseButton>();
        item.diseaseName = Label("DiseaseName", item.gameObject, "");
        item.selectColor = new Color(1f, 0.9f, 0.3f);
        item.gameObject.AddComponent<Button>().onClick = item.OnDiseaseButtonPresssed;
        magic.diseaseListItemPrefab = item;
        // The ingredients sit outside magicUI, so their Start has run when MagicManager.Init reads them.
        GameObject ingredients = Node("Ingredients", day);
        magic.buttonList = new MagicButton[4];
        for (int i = 0; i < 4; i++)
        {
            // For i = 2 this gives Ingredient3 with index 3003 and hot key Alpha3, since KeyCode's
            // values from Alpha1 to Alpha9 are consecutive.
            MagicButton button = Picture("Ingredient" + (i + 1), ingredients).gameObject.AddComponent<MagicButton>();
            button.magicButtonIndex = 3001 + i;
            button.hotKeyCode = KeyCode.Alpha1 + i;
            button.keyDownColor = new Color(1f, 0.6f, 0.2f);
            button.magicNameText = Label("IngredientName" + (i + 1), button.gameObject, "");
            button.magicDesc = Label("IngredientDesc" + (i + 1), button.gameObject, "");
            magic.buttonList[i] = button;
        }

        ResultManager result = day.AddComponent<ResultManager>();
        result.resultUI = Node("ResultUI", day);
        result.goldAwardText = Label("GoldAward", result.resultUI, "");
        result.expAwardText = Label("ExpAward", result.resultUI, "");
        result.bgm = magic.bgm;
        return daytime;
    }

    /// <summary>
    /// The whole night screen is one object carrying NightManager, with its bar and two texts as
    /// children.
    /// </summary>
    static NightManager BuildNight(GameObject prefabs)
    {
        NightManager night = Node("Night", prefabs).AddComponent<NightManager>();
        night.hpBarValue = Picture("NightHP", night.gameObject);
        night.lostGoldText = Label("LostGold", night.gameObject, "");
        night.currentGoldText = Label("NightGold", night.gameObject, "");
        return night;
    }

    static GameObject Node(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent == null ? null : parent.transform);
        return go;
    }

    /// <summary>
    /// Each text element is its own child object, so Find can reach it either by that name or by
    /// the text it shows.
    /// </summary>
    static Text Label(string name, GameObject parent, string text)
    {
        Text label = Node(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(string name, GameObject parent)
    {
        return Node(name, parent).AddComponent<Image>();
    }

    /// <summary>
    /// The Image from Picture is needed because pointer input reaches an object only through an
    /// enabled Graphic that is a raycast target; a Button alone would never be hit.
    /// </summary>
    static Button ButtonObject(string name, GameObject parent, Action onClick)
    {
        Button button = Picture(name, parent).gameObject.AddComponent<Button>();
        button.onClick = onClick;
        return button;
    }

    /// <summary>
    /// Builds a SpriteRenderer plus a SpriteAnimation with four placeholder frames named after the
    /// object, e.g. WaterDrop0 to WaterDrop3.
    /// </summary>
    static SpriteAnimation Animation(string name, GameObject parent, bool loop)
    {
        GameObject go = Node(name, parent);
        go.AddComponent<SpriteRenderer>();
        SpriteAnimation animation = go.AddComponent<SpriteAnimation>();
        animation.m_loop = loop;
        animation.m_sprites = new Sprite[4];
        for (int i = 0; i < animation.m_sprites.Length; i++)
            animation.m_sprites[i] = new Sprite { name = name + i };
        return animation;
    }

    /// <summary>
    /// Wraps Animation as a looping throw, points ThowAnimation at it and at the shared particle,
    /// and switches the object off so it neither wakes nor runs until something activates it.
    /// </summary>
    static GameObject Throw(string name, GameObject parent, GameObject particle)
    {
        SpriteAnimation animation = Animation(name, parent, true);
        ThowAnimation thrower = animation.gameObject.AddComponent<ThowAnimation>();
        thrower.spriteAni = animation;
        thrower.throwObjParticle = particle;
        animation.gameObject.SetActive(false);
        return animation.gameObject;
    }

    /// <summary>The first active object of that name or showing that text.</summary>
    public static GameObject Find(string name)
    {
        foreach (GameObject go in Engine.Objects)
        {
            Text text = go.GetComponent<Text>();
            if (go.activeInHierarchy && (go.name == name || (text != null && text.enabled && text.text == name)))
                return go;
        }
        return null;
    }

    /// <summary>A press and/or a release on the object (both make a click), then one frame.</summary>
    public static void Pointer(string name, bool press, bool release)
    {
        GameObject target = Find(name);
        if (target == null)
        {
            Console.WriteLine("nothing shows " + name);
            return;
        }
        if (press)
            Engine.Press(target);
        if (release)
            Engine.Release(target);
        if (press && release)
            Engine.Click(target);
        Engine.Frame();
    }

    public static void Wait(float seconds)
    {
        float frameRate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
        for (int frames = (int)Math.Round(seconds * frameRate); frames > 0; frames--)
            Engine.Frame();
    }

    /// <summary>Each active, enabled Text with its text and Image with its fill amount.</summary>
    public static void Show()
    {
        foreach (GameObject go in Engine.Objects)
        {
            if (!go.activeInHierarchy)
                continue;
            Text text = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            if (text != null && text.enabled)
                Console.WriteLine(go.name + ": " + text.text);
            if (image != null && image.enabled)
                Console.WriteLine(go.name + ": " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
        }
    }

    /// <summary>Runs the [MenuItem] method of that path, as the editor's menu does.</summary>
    public static void Menu(string path)
    {
        foreach (Type type in typeof(Engine).Assembly.GetTypes())
        {
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                MenuItemAttribute item = method.GetCustomAttribute<MenuItemAttribute>();
                if (item != null && item.menuItem == path)
                {
                    method.Invoke(null, null);
                    return;
                }
            }
        }
        Console.WriteLine("no menu item " + path);
    }
}
