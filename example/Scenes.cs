// The host's scenes, made from the game's real classes with the objects, names, tags and fields
// its scripts look up, as the Unity scenes hold them. Present holds the persistent objects; the
// other scenes are registered by name for Application.LoadLevel.
using System.Collections.Generic;
using GEMS;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Build;

static partial class Stage
{
    /// <summary>
    /// Registers the named scenes with Engine before any of them loads. RegisterLevels adds the
    /// levels from the job files; with no body in any part of Stage, the call does nothing.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Present", Present);
        Engine.RegisterScene("Menus", Menus);
        Engine.RegisterScene("Cargando", Cargando);
        Engine.RegisterScene("Bohio", Bohio);
        RegisterLevels();
    }

    /// <summary>The intro scene: the loading image and every object kept across levels.</summary>
    static void Present()
    {
        // Game carries the managers, and the objects built below hang under it, directly or
        // through the canvas.
        GameObject game = Go("Game");
        game.Add<GameEventHandler>();
        Manager manager = game.Add<Manager>();
        UI_Manager ui = game.Add<UI_Manager>();
        game.Add<AudioSource>();
        game.Add<Menus_FX>(fx => fx.audios.AddRange(new[] { Clip("Menu_Click", 0.3f), Clip("Menu_Refuse", 0.4f) }));
        game.Add<EventSystem>();

        // Main camera: follows the active view, renders the menus, carries the image effects.
        GameObject camera = Go("Main Camera", game.transform, true, "MainCamera");
        camera.Add<Camera>();
        camera.Add<AudioListener>();
        camera.Add<DataCamera>();
        // Both image effects start disabled, so the view is plain until a script enables them.
        camera.Add<Blur>(b => b.enabled = false);
        camera.Add<VignetteAndChromaticAberration>(v => v.enabled = false);
        camera.Add<Credits>();
        // Kept in a local so that ExtrasPages can fill this same Extras instance further down.
        Extras extras = camera.Add<Extras>();
        // MapPlaces finds this Map through manager.Full_Main_Camera, so Full_Main_Camera must be
        // set before MapPlaces runs.
        camera.Add<Map>();

        GameObject music = Go("Music_Audio_Player", game.transform);
        music.Add<AudioSource>(a => a.loop = true);
        music.Add<Music_Player>(m => m.audio_clips.AddRange(new[] { Clip("Menu_Theme", 120), Clip("Credits_Theme", 90), Clip("Bohio_Ambient", 60), Clip("Campamento_Ambient", 60), Clip("Monte_Ambient", 60), Clip("Pueblo_Ambient", 60) }));

        Go("Loading", game.transform).Add<Loading>();
        // The player is built before the HUD, so manager.Player is set before anything below uses
        // the manager.
        Player(game.transform, manager);

        GameObject canvas = Ui("Canvas", game.transform);
        canvas.Add<Canvas>();
        manager.imagenCarga = Ui("Loading_Image", canvas.transform);
        manager.imagenCarga.Add<Image>(i => i.sprite = new Sprite("Present_Loading"));
        manager.Normal_Cursor_Texture = new Texture2D("Normal_Cursor");
        manager.Over_Cursor_Texture = new Texture2D("Over_Cursor");
        manager.outLineMaterial = new Material("Outline");
        manager.Full_Main_Camera = camera;
        Cinematics(game.transform, canvas.transform);
        Hud(canvas.transform, manager);
        // Both read the InvScript that Hud placed under manager.Inventario, so they must run after
        // Hud.
        InventoryItems(game, manager.Inventario.GetComponentInChildren<InvScript>());
        MissionItems(game, manager.Inventario.GetComponentInChildren<InvScript>());

        ui.Main_Camera = camera;
        ui.Black_Background = Ui("Black_Background", canvas.transform, false);
        ui.Black_Background.Add<Image>();
        ui.Pause_Menu = Menu(canvas.transform, "Pause_Menu", 0);
        ui.Options_Menu = Menu(canvas.transform, "Options_Menu", 1);
        ui.Credits_Menu = Menu(canvas.transform, "Credits_Menu", 6);
        ui.Pause_Confirmation_Dialog = Menu(canvas.transform, "Pause_Confirmation_Dialog", 7);
        ui.Map_Menu = Menu(canvas.transform, "Map Menu", 8);
        ui.Tutorial_Menu = Menu(canvas.transform, "Tutorial_Menu", 14);
        Label(ui.Tutorial_Menu.transform, "Tutorial_Text", "Haz clic en el suelo para caminar. Esc cierra.", "Click the ground to walk. Esc closes.");
        GameObject roll = Ui("Roll", ui.Credits_Menu.transform);
        roll.Animate(Credits(20f));
        Label(roll.transform, "Credits_Text", "Creditos", "Credits");
        ExtrasPages(canvas.transform, extras);
        // Added only now because its three sliders are made inside ui.Options_Menu, which must
        // already exist; each Volume call creates its slider as the field is set.
        camera.Add<Sound>(s => { s.dialogos = Volume(ui.Options_Menu.transform, "Dialog_Slider"); s.musica = Volume(ui.Options_Menu.transform, "Music_Slider"); s.fx = Volume(ui.Options_Menu.transform, "Fx_Slider"); });
        MapPlaces(ui.Map_Menu.transform, manager);
        OptionsMenu(ui, camera, canvas.transform);
        PresentEffects(game, canvas.transform);
    }

    // Parts of the scenes that each job's file adds (Options.cs, Moving.cs, Objects.cs, Effects.cs ...).
    static partial void RegisterLevels();
    /// <summary>
    /// A partial method with no body in any part of Stage is dropped, and so are its calls,
    /// together with their argument expressions.
    /// </summary>
    static partial void OptionsMenu(UI_Manager ui, GameObject camera, Transform canvas);
    static partial void PresentEffects(GameObject game, Transform canvas);
    static partial void MenusOptions(GameObject menuUI, Transform main);
    static partial void BohioViews(GameObject scene);
    static partial void BohioObjects(GameObject scene);
    static partial void InventoryItems(GameObject game, InvScript bag);
    static partial void BohioEffects(GameObject scene);
    static partial void MenusEffects(GameObject menuUI);
    static partial void MissionItems(GameObject game, InvScript bag);
    static partial void LevelObjects(GameObject scene, GameObject view);

    static void Player(Transform parent, Manager manager)
    {
        GameObject player = Go("Player", parent, true, "Character");
        player.transform.position = new Vector3(0, 0, 20f);
        // The box sits one unit up and is two tall, so its bounds centre, where the point and
        // click commands aim, is at mid-body.
        player.Add<BoxCollider>(b => { b.center = new Vector3(0, 1, 0); b.size = new Vector3(0.6f, 2, 0.6f); });
        player.Add<NavMeshAgent>(a => a.stoppingDistance = 0.1f);
        player.Animate(Build.Player());
        player.Add<AudioSource>();
        player.Add<Player_Movement>(p => p.step_audio_clip = Clip("Step", 0.4f));
        player.Add<Player_Take>();
        manager.Player = player;
        // Three balloon anchors are children of the player, so they follow it: one above the head,
        // and one 0.8 to each side at 1.6 up.
        manager.posGlobePlayer = Go("Globe_Pos", player.transform).transform;
        manager.posGlobePlayer.localPosition = new Vector3(0.5f, 2.2f, 0);
        manager.posGlobePlayerLeft = Go("Globe_Pos_Left", player.transform).transform;
        manager.posGlobePlayerLeft.localPosition = new Vector3(-0.8f, 1.6f, 0);
        manager.posGlobePlayerRigth = Go("Globe_Pos_Right", player.transform).transform;
        manager.posGlobePlayerRigth.localPosition = new Vector3(0.8f, 1.6f, 0);
    }

    /// <summary>The movie player: the video image, the subtitles and the three movies in the order Bohio, Campamento, Menus.</summary>
    static void Cinematics(Transform parent, Transform canvas)
    {
        GameObject cinematics = Go("Cinematics", parent);
        cinematics.Add<AudioSource>();
        CinematicsControl control = cinematics.Add<CinematicsControl>();
        Ui("Video", cinematics.transform).Add<RawImage>();
        GameObject subtitles = Ui("Subtitles", cinematics.transform);
        subtitles.Add<VerticalLayoutGroup>();
        control.texUISubtitle = Text(subtitles.transform, "Subtitle", string.Empty);
        // The scene names double as the movie list: index 0 Bohio gives Cinematica_Bohio with
        // audio Cinematica_Bohio_Audio, so both lists keep the same order.
        control.scenesToLoadCinematics.AddRange(new[] { "Bohio", "Campamento", "Menus" });
        foreach (string movie in control.scenesToLoadCinematics)
            control.cinematicsScenes.Add(new MovieTexture("Cinematica_" + movie, 12f, Clip("Cinematica_" + movie + "_Audio", 12f)));
    }

    /// <summary>What the player sees in play: inventory, tasks, hint, interaction menu, balloons and the save notice.</summary>
    static void Hud(Transform canvas, Manager manager)
    {
        // Inventario is only the container; the panel inside, tagged inventario, carries the
        // InvScript that InventoryItems and MissionItems get with GetComponentInChildren.
        manager.Inventario = Ui("Inventory", canvas);
        GameObject inv = Ui("Menu", manager.Inventario.transform, true, "inventario");
        inv.Animate(Panel());
        inv.Add<CheckOutMenu>();
        InvScript bag = inv.Add<InvScript>(b => b.dipx = 10);
        // One hidden item label on the canvas is shared by all five slots.
        GameObject label = Ui("Item_Label", canvas, false);
        label.Add<Image>();
        bag.slots = Ui("Slots", inv.transform);
        // Slots stand 90 apart from x 400 and are 80 wide: Slot1 at 400 and Slot5 at 760, with a
        // gap of 10 between each.
        for (int i = 0; i < 5; i++)
        {
            GameObject slot = Ui("Slot" + (i + 1), bag.slots.transform);
            slot.transform.localPosition = new Vector3(400 + 90 * i, 60, 0);
            ((RectTransform)slot.transform).sizeDelta = new Vector2(80, 80);
            slot.Add<Image>();
            Ui("Item_Label_Pos", slot.transform).transform.localPosition = new Vector3(0, 60, 0);
            // Names count from 1 and ids from 0, so Slot3 gets id 2; listSlots keeps the same
            // order.
            slot.Add<SlotScript>(s => { s.id = i; s.Item_Label = label; });
            bag.listSlots.Add(slot);
        }
        // The arrow buttons call the bag's Left and Right methods by name.
        Button(inv.transform, "Left", bag, "Left");
        Button(inv.transform, "Right", bag, "Right");
        Ui("Inventory_Button", manager.Inventario.transform).Add<InventoryButton>();
        bag.DragIconInv = Ui("DragIcon", canvas, false);
        bag.DragIconInv.Add<Image>();

        manager.Tareas = Ui("Tasks", canvas);
        GameObject tasks = Ui("Menu", manager.Tareas.transform);
        tasks.Animate(Panel());
        tasks.Add<CheckOutMenu>();
        MissionScript missions = tasks.Add<MissionScript>();
        // The Spanish and English lists share indexes, thirteen texts each: index 1 is Héroe in
        // one list and Hero in the other.
        missions.text_mission_es.AddRange(new[] { "Rescatar a Lino", "Héroe", "Convencer a Albinson de que ayude a Katy a hacer la llave", "Hacer una venda para Katy", "Conseguir los 4 amuletos", "Usar el horno del abuelo", "Conseguir medicamentos", "Buscar el gallo", "Honrar a los ancestros", "Escapar del caldero", "Seducir al mago", "Conseguir los artefactos", "Entregar la llave" });
        missions.text_mission_en.AddRange(new[] { "Rescue Lino", "Hero", "Convince Albinson to help Katy make the key", "Make a bandage for Katy", "Get the 4 amulets", "Use grandpa's oven", "Get medicine", "Find the rooster", "Honour the ancestors", "Escape the cauldron", "Charm the wizard", "Get the artifacts", "Deliver the key" });
        Ui("Big_Pen", tasks.transform).Add<Image>();
        // Seven rows, Task1 to Task7, go into missions.missions in order. Each has a hidden Delete
        // holding the animated pen and strike images.
        for (int i = 0; i < 7; i++)
        {
            Text row = Text(tasks.transform, "Task" + (i + 1), string.Empty);
            GameObject delete = Ui("Delete", row.transform, false);
            Ui("Pen", delete.transform).Animate(Pen()).gameObject.Add<Image>(im => im.sprite = new Sprite("Pen"));
            Ui("Strike", delete.transform).Animate(Strike()).gameObject.Add<Image>(im => im.sprite = new Sprite("Strike"));
            missions.missions.Add(row);
        }

        manager.Quick = Ui("Quick", canvas);
        manager.Quick.Add<Image>();
        manager.Hint = Ui("Hint", canvas);
        manager.Hint.Add<Text>();

        // The menu's own Image comes first; its buttons have none, their two icons are the Images it switches.
        manager.MenuInteraccion = Ui("MenuInteraccion", canvas, false);
        manager.MenuInteraccion.Add<Image>();
        manager.MenuInteraccion.Add<InfoMenuInteraction>();
        // Each action button gets an active icon and a hidden one whose sprite name adds " off".
        foreach (string action in new[] { "Informacion", "Coger", "Hablar" })
        {
            GameObject b = Ui(action, manager.MenuInteraccion.transform);
            b.Add<Button>();
            onMouse hover = b.Add<onMouse>();
            PointerHover pointer = b.Add<PointerHover>();
            // PointerHover forwards pointer enter and exit to the onMouse methods named here, as
            // persistent listeners.
            pointer.onEnter.AddPersistentListener(hover, "OnEnterMouse");
            pointer.onExit.AddPersistentListener(hover, "OnExitMouse");
            Ui("ImageActive", b.transform).Add<Image>(i => i.sprite = new Sprite(action));
            Ui("ImageInactive", b.transform, false).Add<Image>(i => i.sprite = new Sprite(action + " off"));
        }

        manager.GlobesInformation = Ui("GlobesInformation", canvas, false);
        foreach (string globe in new[] { "Globe_Right", "Globe_Left", "Globe_Bottom_Right", "Globe_Bottom_Left" })
        {
            GameObject g = Ui(globe, manager.GlobesInformation.transform, false);
            g.Add<Image>();
            Text(g.transform, "Text", string.Empty);
            // Each balloon has three anchors: rigth 120 to the right, left 120 to the left, and
            // top 60 up.
            Ui("rigth", g.transform).transform.localPosition = new Vector3(120, 0, 0);
            Ui("left", g.transform).transform.localPosition = new Vector3(-120, 0, 0);
            Ui("top", g.transform).transform.localPosition = new Vector3(0, 60, 0);
        }
        // GlobesInformationBlocks is the same object as GlobesInformation, not a second set.
        manager.GlobesInformationBlocks = manager.GlobesInformation;

        manager.NotificationSave = Ui("NotificationSave", canvas);
        manager.NotificationSave.Add<StartNotificationSave>();
        // The notice has a Spanish and an English child, both hidden, each with its own animation
        // and text.
        GameObject es = Ui("Save_es", manager.NotificationSave.transform, false);
        es.Animate(Notice());
        Text(es.transform, "Text", "Partida guardada");
        GameObject en = Ui("Save_en", manager.NotificationSave.transform, false);
        en.Animate(Notice());
        Text(en.transform, "Text", "Game saved");
    }

    /// <summary>A volume slider from 1 to 11, wired to the Sound script on the main camera.</summary>
    static Slider Volume(Transform options, string name)
    {
        // Whole numbers from 1 to 11 give eleven settings; the host's slide command sets the value
        // directly.
        return Ui(name, options).Add<Slider>(s => { s.minValue = 1; s.maxValue = 11; s.wholeNumbers = true; });
    }

    /// <summary>The extras pages: each page holds one text, paired by index with one image.</summary>
    static void ExtrasPages(Transform canvas, Extras extras)
    {
        GameObject panel = Menu(canvas, "Extras_Menu", 9);
        extras.Extra_Text_List = Ui("Extra_Text_List", panel.transform);
        extras.Extra_Text_List.Add<ScrollRect>();
        extras.Extra_Image_List = Ui("Extra_Image_List", panel.transform);
        // Page i and Image i share a number; only page 1 and image 1 get true as the third
        // argument.
        for (int i = 1; i <= 3; i++)
        {
            GameObject page = Ui("Page" + i, extras.Extra_Text_List.transform, i == 1);
            Text text = Label(page.transform, "Page" + i + "_Text", "Extra " + i, "Extra " + i);
            text.gameObject.Add<VerticalLayoutGroup>();
            // The sprite follows the page number, so Image2 shows Extra_2.
            Ui("Image" + i, extras.Extra_Image_List.transform, i == 1).Add<Image>(im => im.sprite = new Sprite("Extra_" + i));
        }
        extras.Extra_Slider = Ui("Extra_Slider", panel.transform).Add<Slider>();
        extras.Extra_ScrollBar = Ui("Extra_ScrollBar", panel.transform).Add<Scrollbar>();
    }

    /// <summary>The map's five places, each a container with its label and its button taking the player to a gate of its level.</summary>
    static void MapPlaces(Transform map, Manager manager)
    {
        // Each row is button name, level and gate. River gives button River, label Monte and
        // Teleport argument "Monte-Bohio Monte", the gate and level joined by a space.
        string[][] places = { new[] { "Town", "Pueblo", "Pueblo-Bohio" }, new[] { "Hut", "Bohio", "Monte-Bohio" }, new[] { "River", "Monte", "Monte-Bohio" }, new[] { "Forest", "Monte", "Campamento-Monte" }, new[] { "Camp", "Campamento", "Campamento-Monte" } };
        foreach (string[] place in places)
        {
            GameObject container = Ui(place[0] + "_Container", map, false);
            Button(container.transform, place[0], manager.Full_Main_Camera.GetComponent<Map>(), "Teleport", place[2] + " " + place[1]);
            Text(container.transform, place[0] + "_Label", place[1]);
            // map_elements keeps the order Town, Hut, River, Forest, Camp; Hut and River share one
            // gate but lead to different levels.
            manager.map_elements.Add(container);
        }
    }

    /// <summary>
    /// The profile menu: three slots, each an input field whose first text is the name label and second
    /// the typed text; a click on a slot selects it, Rename and Erase act on the selected one.
    /// </summary>
    static void Profiles(GameObject menuUI, Transform main)
    {
        Manager manager = Manager.SceneManager;
        GameObject menu = Menu(menuUI.transform, "Profile_Menu", 13);
        // Profile sits on the menu canvas. The lambda also builds the current-profile text on the
        // main menu and the profile-exists dialog with its message.
        Profile profile = menuUI.Add<Profile>(p =>
        {
            p.Profile_Menu = menu;
            p.highlighted_color = new Color(1f, 0.8f, 0.2f);
            p.menu_fx = manager.GetComponent<Menus_FX>();
            p.current_profile_text = Text(main, "Current_Profile", string.Empty);
            p.exist_profile = Menu(menuUI.transform, "Profile_Exists", 11);
            Label(p.exist_profile.transform, "Text", "Ese perfil ya existe", "That profile already exists");
        });
        for (int i = 1; i <= 3; i++)
        {
            GameObject slot = Ui("Profile" + i, menu.transform);
            Label(slot.transform, "Label", "Perfil " + i, "Profile " + i);
            InputField field = slot.Add<InputField>(f => f.textComponent = Text(slot.transform, "Typed", string.Empty));
            // CanChangeName runs on every change of the typed text, and SetName runs when editing
            // ends.
            field.onValueChanged.AddPersistentListener(profile, "CanChangeName");
            field.onEndEdit.AddPersistentListener(profile, "SetName");
            // A click passes the slot's number, 1 to 3, to Curren_Profile; the host's click
            // command also selects the slot's input field.
            slot.Add<PointerClick>().onClick.AddPersistentListener(profile, "Curren_Profile", i);
            profile.profile_list.Add(slot);
        }
        // Rename and Erase call ChangeName and Erase on Profile, which act on the slot last picked
        // through Curren_Profile.
        Label(Button(menu.transform, "Rename", profile, "ChangeName").transform, "Text", "Cambiar nombre", "Rename");
        Label(Button(menu.transform, "Erase", profile, "Erase").transform, "Text", "Borrar", "Erase");
        // The Profiles button first opens the profile menu, then passes the same menu to the
        // Manager's Current_Active_Menu setter.
        Button profiles = Button(main, "Profiles", menu, "SetActive", true);
        profiles.onClick.AddPersistentListener(manager, "set_Current_Active_Menu", menu);
        Label(profiles.transform, "Text", "Perfiles", "Profiles");
    }

    /// <summary>The main menu scene.</summary>
    static void Menus()
    {
        // Menu_UI has no parent, so unlike Present's objects it does not hang under Game.
        GameObject menuUI = Ui("Menu_UI", null, true, "MenuUI");
        menuUI.Add<Canvas>();
        GameObject main = Ui("Main_Menu", menuUI.transform);
        Label(main.transform, "Title", "Menu principal", "Main menu");
        // Play is added to the main menu object itself, and its button calls Cargar.
        Label(Button(main.transform, "Play", main.Add<Play>(), "Cargar").transform, "Text", "Jugar", "Play");
        Label(Button(main.transform, "Options", UI_Manager.Instance, "ShowOptions").transform, "Text", "Opciones", "Options");
        // The call order sets the main menu's children: title, Play, Options, Profiles and the job
        // files' options, with Exit last.
        Profiles(menuUI, main.transform);
        MenusOptions(menuUI, main.transform);
        Label(Button(main.transform, "Exit", UI_Manager.Instance, "Exit").transform, "Text", "Salir", "Exit");
        MenusEffects(menuUI);
    }
}
