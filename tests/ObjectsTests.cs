/*
 * Checks look, take and talk, the inventory and object states. The first three tests drive the
 * game by script from Host.Playing or from a written save. The rest build components in-process: a
 * five-slot bag, items, State subclasses and a Manager, activating them through Engine. Those
 * in-process tests call Host.Clear before and after, and restore Manager.SceneManager when they
 * replace it, so static singletons do not carry over between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Looking, taking and talking; the inventory; object states. Then the rules they rest on.</summary>
public class ObjectsTests
{
    /// <summary>A save in Bohio's room holding the given items; with objects, Bohio's saved estados too.</summary>
    static string Save(string[] items, Dictionary<string, int> objects = null)
    {
        // Items fill itemsInventory from slot 0. With objects given, Bohio gets a DatosSalva:
        // camera CamaraCuarto, character at (0, 0, 20), and each name mapped to its estado.
        return Host.WriteSave("Bohio", "CamaraCuarto", save =>
        {
            items.CopyTo(save.itemsInventory, 0);
            if (objects == null) return;
            DatosSalva bohio = new DatosSalva { camaraActiva = "CamaraCuarto", posCharacter = new float[] { 0, 0, 20 } };
            foreach (KeyValuePair<string, int> o in objects) bohio.objsScene[o.Key] = o.Value;
            save.AddElemento("Bohio", bohio);
        });
    }

    [Fact]
    public void LookTakeTalk_RefusalAndInformationInBalloons_HoldOpensMenu_TakeFillsSlot_TalkOpensQuestions()
    {
        // The script does three things. It tries Coger, then Informacion, on the hammock. It
        // hovers over the rag, holds it to open the action menu, and takes it. It talks to Katy,
        // after a five-second wait for the take to finish.
        string[] looks = Host.Looks(Host.Playing + "press Hamaca\nwait 0.6\npoint Coger\nrelease\nwait 0.5\nlook\npress Hamaca\nwait 0.6\npoint Informacion\nrelease\nwait 0.5\nlook\n"
            + "point Trapo\nlook\npress Trapo\nwait 0.6\nlook\npoint Coger\nrelease\nwait 2.7\nlook\nwait 1\nlook\nwait 5\npress Katy\nwait 0.6\npoint Hablar\nrelease\nwait 3\nlook\n");
        Assert.Contains("Globe_Right/Text: Es demasiado grande para llevarla.", looks[1]);
        Assert.Contains("Globe_Right/Text: Al moverla cae la telaraña.", looks[2]);
        Assert.DoesNotContain("object Scene/Telaraña", looks[2]);
        Assert.Contains("text Game/Canvas/Hint: Trapo", looks[3]);
        Assert.Contains("object Scene/Trapo: estado 0 Outline", looks[3]);
        Assert.Contains("images: Informacion, Coger, Hablar\n", looks[4]);
        // At 2.7 s the player is at the rag in the Take pose, but the slot is still empty. One
        // second later the item is in the first slot and the scene object is hidden at estado -1.
        Assert.Contains("player: shown at (-3.0, 0.0, 15.1) facing (-0.5, 0.0, -0.9) Take\n", looks[5]);
        Assert.Contains("inventory: hidden, slots -, -, -, -, -", looks[5]);
        Assert.Contains("inventory: hidden, slots trapo, -, -, -, -", looks[6]);
        Assert.Contains("object Scene/Trapo: estado -1 hidden", looks[6]);
        Assert.Contains("Globe_Right/Text: Esto me servirá.", looks[6]);
        Assert.Contains("player: shown at (-3.5, 0.0, 13.1)", looks[7]);
        Assert.Contains("Preguntas/Pregunta3: ¿Qué te pasó, Katy?", looks[7]);
    }

    [Fact]
    public void Inventory_ScrollsAndLabels_ShowsAndHides_DragsAndDrops_Combines_UsesOnObjects_GivenItemLeaves()
    {
        string data = Save(new[] { "trapo", "sabila", "llave", "palo", "escoba", "fosforos" });
        File.WriteAllText(Path.Combine(data, "PlayerPrefs.txt"), "Lang\t1\n");
        // There are six items for five slots, and the language is English. The script opens the
        // inventory and scrolls left. It combines the rag and the aloe into a bandage. It drags
        // the key over the chest, hides the bar, then uses the key on the chest and the broom on
        // the cobweb.
        string[] looks = Host.Looks(Host.Continue + "key Mouse1\nwait 1\nlook\nclick Left\npoint Slot1\nlook\nclick Inventory_Button\nwait 1\nlook\n"
            + "click Inventory_Button\nwait 1\nclick Slot1\nclick Slot2\nwait 0.2\nlook\nclick Slot1\npoint Baúl\nlook\nkey Mouse1\nwait 1\nlook\n"
            + "click Inventory_Button\nwait 1\nclick Slot1\nclick Baúl\nwait 1\nlook\nclick Inventory_Button\nwait 1\nclick Slot2\nclick Telaraña\nwait 1\nlook\n", data);
        // Six items in five slots show the newest five, and one Left brings the rag back at the
        // front.
        Assert.Contains("inventory: shown, slots sabila, llave, palo, escoba, fosforos\n", looks[1]);
        Assert.Contains("inventory: shown, slots trapo, sabila, llave, palo, escoba\n", looks[2]);
        // Pointing at the first slot lights its item and shows the English label "Rag" last.
        Assert.Contains("images: trapo lit, sabila, llave, palo, escoba, Label Rag\n", looks[2]);
        Assert.Contains("inventory: hidden", looks[3]);
        Assert.Contains("inventory: shown, slots llave, palo, escoba, fosforos, venda\n", looks[4]);
        Assert.Contains("inventory: shown, slots llave, palo, escoba, fosforos, venda, dragging llave at (922.5, 161.6, 0.0)", looks[5]);
        Assert.Contains("llave lit\n", looks[5]);
        // The line ends right after "venda", with no dragging part, so hiding the bar with the
        // right button dropped the dragged key back.
        Assert.Contains("inventory: hidden, slots llave, palo, escoba, fosforos, venda\n", looks[6]);
        Assert.Contains("slots palo, escoba, fosforos, venda, amuleto\n", looks[7]);
        Assert.Matches("object Scene/Baúl: estado 1 .* Abierto", looks[7]);
        Assert.Contains("Save_en/Text: Game saved", looks[7]);
        // Opening the chest also saves the game, and the save records milestone 5.
        Assert.Contains(5, Host.ReadSave(data).idHitosCompled);
        Assert.Contains("slots palo, escoba, fosforos, venda, amuleto\n", looks[8]);
        // The broom clears the cobweb but stays in the bag, unlike the key, which is spent.
        Assert.DoesNotContain("object Scene/Telaraña", looks[8]);

        // A second save in Campamento holds a single item. Giving it to the cook removes it,
        // leaving all five slots empty.
        data = Host.WriteSave("Campamento", "CamaraEntrada", s => s.itemsInventory[0] = "Cubo con Peces");
        looks = Host.Looks(Host.Continue + "key Mouse1\nwait 1\nclick Slot1\nclick Cocinero\nwait 1\nlook\n", data);
        Assert.Contains("Globe_Right/Text: Aquí tienes los peces.", looks[1]);
        Assert.Contains("inventory: hidden, slots -, -, -, -, -\n", looks[1]);
    }

    [Fact]
    public void ObjectStates_SavedEstadosRestored_ItemMovesObject_FiveLeftAllInView()
    {
        // Six items and a saved estado for every Bohio object. Trapo at -1 is hidden, Telaraña at
        // -2 is absent, and Vela at 1 is replaced by a lit clone. Using the first visible item
        // (palo) on Tronco moves the log from z 15 to z 17.
        string data = Save(new[] { "trapo", "palo", "sabila", "escoba", "fosforos", "llave" }, new Dictionary<string, int> { ["Trapo"] = -1, ["Hamaca"] = 0, ["Baúl"] = 1, ["Tronco"] = 0, ["Telaraña"] = -2, ["Vela"] = 1, ["Katy"] = 0, ["Río"] = 0 });
        string[] looks = Host.Looks(Host.Continue + "look\nkey Mouse1\nwait 1\nclick Slot1\nclick Tronco\nwait 1\nlook\n", data);
        Assert.Contains("object Scene/Trapo: estado -1 hidden", looks[1]);
        Assert.Matches("object Scene/Baúl: estado 1 .* Abierto", looks[1]);
        Assert.DoesNotContain("Telaraña", looks[1]);
        Assert.DoesNotContain("object Scene/Vela:", looks[1]);
        Assert.Contains("object Scene/Vela encendida(Clone): estado 1 Lit candle at (7.0, 0.0, 27.0)", looks[1]);
        Assert.Contains("object Scene/Tronco: estado 0 Log at (6.0, 0.0, 15.0)", looks[1]);
        Assert.Contains("object Scene/Tronco: estado 1 Log (Instance) at (6.0, 0.0, 17.0)", looks[2]);
        // With palo spent, five items are left, so the window once more starts at trapo.
        Assert.Contains("inventory: hidden, slots trapo, sabila, escoba, fosforos, llave\n", looks[2]);
    }

    /// <summary>An awake inventory of five slots.</summary>
    static InvScript Bag()
    {
        // Builds the bag inactive with empty lists, five slots and a drag icon as children, then
        // activates it in one step.
        InvScript bag;
        using (Engine.Building())
        {
            GameObject inv = new GameObject("Bag", typeof(RectTransform));
            bag = inv.AddComponent<InvScript>();
            bag.listaItems = new List<GameObject>();
            bag.listaItemsRecicle = new List<string>();
            bag.ItemConvinados = new List<GameObject>();
            bag.listSlots = Enumerable.Range(1, 5).Select(i => new GameObject("Slot" + i, typeof(RectTransform))).ToList();
            bag.DragIconInv = new GameObject("Drag", typeof(RectTransform));
            foreach (GameObject g in bag.listSlots.Append(bag.DragIconInv)) g.transform.SetParent(inv.transform);
        }
        Engine.Activate(bag.gameObject);
        return bag;
    }

    /// <summary>An item: awake (so it joins the bag) or, under a holder, a prefab.</summary>
    static GameObject NewItem(string names, Transform holder = null)
    {
        // Without a holder the item is activated, so it joins the bag. With a holder it is left
        // unactivated under it and serves as a prefab.
        GameObject go;
        using (Engine.Building())
        {
            go = new GameObject(names, typeof(RectTransform));
            go.AddComponent<Image>();
            go.AddComponent<Item>().names = names;
            if (holder) go.transform.SetParent(holder);
        }
        if (!holder) Engine.Activate(go);
        return go;
    }

    /// <summary>
    /// Lists, for each slot, the name of the Item under it, or "-" for an empty slot.
    /// </summary>
    static string Window(InvScript bag) { return string.Join(",", bag.listSlots.Select(s => s.GetComponentInChildren<Item>()?.names ?? "-")); }

    [Fact]
    public void Rules_WindowShowsNewestFive_ScrollClampsAndHoldsOnce_EarlierDuplicatesDropped_ItemJoinsItsOwnBag()
    {
        Host.Clear();
        InvScript bag = Bag();
        try
        {
            foreach (char n in "abcdefg") NewItem(n.ToString());
            Assert.Equal("c,d,e,f,g", Window(bag));
            // Seven items allow only two scroll steps past the newest five. The third Left is
            // ignored, and three Rights return to c..g.
            for (int i = 0; i < 3; i++) bag.Left();
            Assert.Equal("a,b,c,d,e", Window(bag));
            for (int i = 0; i < 3; i++) bag.Right();
            Assert.Equal("c,d,e,f,g", Window(bag));
            bag.Left();
            // The window is scrolled one step left. Adding "c" again drops the earlier c from the
            // list, appends it, and shows the newest five, d..c, instead of keeping the scroll.
            NewItem("c");
            Assert.Equal("d,e,f,g,c", Window(bag));
            Assert.Equal(2, bag.countItemInventary(bag.listaItems[2]));
            bag.DragIcon = bag.listaItems[0].GetComponent<Item>();
            bag.dragedIcon = true;
            // With "a" dragged, ChangeStateConv("g") leaves the item list unchanged and clears the
            // drag flag.
            bag.ChangeStateConv("g");
            Assert.Equal("a,b,d,e,f,g,c", string.Join(",", bag.listaItems.Select(o => o.GetComponent<Item>().names)));
            Assert.False(bag.dragedIcon);

            InvScript.intance = null;
            Item h;
            using (Engine.Building())
            {
                h = new GameObject("h", typeof(RectTransform), typeof(Image)).AddComponent<Item>();
                (h.names, h.inventoryInScene) = ("h", bag);
            }
            // The static bag instance is null, so the item must use the bag set on it directly.
            // Standard error is captured during activation and restored in finally, and must
            // contain no exception.
            TextWriter stderr = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            try { Engine.Activate(h.gameObject); }
            finally { Console.SetError(stderr); }
            Assert.DoesNotContain("Exception", log.ToString());
        }
        finally { Host.Clear(); }
    }

    [Fact]
    public void Rules_HideInventaryHidesTheBarHalfASecondLater()
    {
        Host.Clear();
        GEMS.GameEventHandler.Instance = null;
        GameObject root;
        CheckOutMenu bar;
        using (Engine.Building())
        {
            root = new GameObject("Inventory", typeof(GEMS.GameEventHandler));
            bar = new GameObject("Bar", typeof(Animator)).AddComponent<CheckOutMenu>();
            bar.transform.SetParent(root.transform);
        }
        Engine.Activate(root);
        try
        {
            Animator animator = bar.GetComponent<Animator>();
            Engine.Frame();
            animator.SetBool("Show", true);
            // After a first frame sets things up, Show is turned on and HideInventary is called.
            // Show is still on after 25 frames and off after 35.
            bar.HideInventary();
            for (int i = 0; i < 25; i++) Engine.Frame();
            Assert.True(animator.GetBool("Show"));
            for (int i = 0; i < 10; i++) Engine.Frame();
            Assert.False(animator.GetBool("Show"));
        }
        finally { Host.Clear(); }
    }

    /// <summary>A thing with an animator and state T that runs for estado 1 or the item "x", giving information "i" and executeActionInformation.</summary>
    static T Stated<T>(string name) where T : State
    {
        // The Objects component gets empty three-language texts. The state runs for estado 1 or
        // for item "x" and carries texts "i" and "n". Callers build it inside Engine.Building.
        GameObject go = new GameObject(name, typeof(Animator));
        Objects o = go.AddComponent<Objects>();
        (o.Informacion, o.mensajeNegativo, o.mensajeNegativo1) = (new[] { "", "", "" }, new[] { "", "", "" }, new[] { "", "", "" });
        T s = go.AddComponent<T>();
        (s.estado, s.objetoTriger, s.newExecuteActionInformation) = (1, "x", true);
        (s.Informacion, s.mensajeNegativo, s.mensajeNegativo1) = (new[] { "i", "i", "" }, new[] { "n", "n", "" }, new[] { "n", "n", "" });
        return s;
    }

    [Fact]
    public void Rules_StatesSetTheirObject_BoolReachesAnimator_FlagsToTheirOwn_NewModelTakesTheState()
    {
        Host.Clear();
        Manager before = Manager.SceneManager;
        try
        {
            StateAnimation open;
            StatePosition moved;
            StateModel[] models;
            using (Engine.Building())
            {
                Manager.SceneManager = new GameObject("Game").AddComponent<Manager>();
                Manager.SceneManager.gameObject.SetActive(false);
                GameObject prefabs = new GameObject("Prefabs");
                prefabs.SetActive(false);
                GameObject lit = new GameObject("Lit", typeof(Objects));
                lit.transform.SetParent(prefabs.transform);
                open = Stated<StateAnimation>("Chest");
                (open.tipo, open.nombreVar, open.valueB) = (StateAnimation.TipoVar.booleana, "Open", true);
                moved = Stated<StatePosition>("Log");
                models = new[] { Stated<StateModel>("Candle"), Stated<StateModel>("Lamp") };
                foreach (StateModel m in models) m.ModeloNuevo = lit;
            }
            foreach (State s in new State[] { open, moved, models[0], models[1] }) Engine.Activate(s.gameObject);
            Animator animator = open.GetComponent<Animator>();
            // Both triggers (estado 1 and item "x") set the "Open" bool on the animator. The bool
            // is reset in between, so the second check is not satisfied by the first run.
            Assert.True(open.Ejecutar(1) && animator.GetBool("Open"));
            animator.SetBool("Open", false);
            Assert.True(open.Ejecutar("x") && animator.GetBool("Open"));

            Objects log = moved.GetComponent<Objects>();
            log.canItemInteraction = true;
            Assert.True(moved.Ejecutar(1));
            // Running the position state turns off item interaction on its Objects and sets
            // executeActionInformation. The item trigger sets the flag again after it is cleared.
            Assert.Equal((false, true), (log.canItemInteraction, log.executeActionInformation));
            log.executeActionInformation = false;
            Assert.True(moved.Ejecutar("x"));
            Assert.True(log.executeActionInformation);

            // The && runs the second model only if the first returned true. One model runs by
            // estado and one by item.
            Assert.True(models[0].Ejecutar(1) && models[1].Ejecutar("x"));
            Engine.Frame();
            // After a frame there are exactly two "Lit" copies, one per model, and the template
            // under the inactive holder is not among them. Each copy carries the state's "i" and
            // "n" texts, estado 1 and the flag.
            Objects[] copies = Object.FindObjectsOfType<Objects>().Where(o => o.name.StartsWith("Lit")).ToArray();
            Assert.Equal(2, copies.Length);
            Assert.All(copies, c => Assert.Equal(("i", "n", 1, true), (c.Informacion[0], c.mensajeNegativo[0], c.estado, c.executeActionInformation)));
        }
        finally
        {
            Manager.SceneManager = before;
            Host.Clear();
        }
    }

    [Fact]
    public void Rules_ExecuteActionRecordsUnvisitedScene_ChangesSavedSceneOnce_TakenHiddenAndDeletedGoneOnLoad()
    {
        Host.Clear();
        Manager before = Manager.SceneManager;
        InvScript bag = Bag();
        try
        {
            Manager manager;
            Objects[] things;
            using (Engine.Building())
            {
                manager = new GameObject("Game").AddComponent<Manager>();
                manager.gameObject.SetActive(false);
                GameObject prefabs = new GameObject("Prefabs");
                prefabs.SetActive(false);
                things = new[] { "trapo", "sabila", "palo" }.Select(n =>
                {
                    GameObject go = new GameObject(n) { tag = "Obj" };
                    go.AddComponent<MeshRenderer>();
                    go.AddComponent<BoxCollider>();
                    Objects o = go.AddComponent<Objects>();
                    o.nombre = new[] { n, n, "" };
                    o.logoItems = NewItem(n, prefabs.transform);
                    return o;
                }).ToArray();
            }
            Manager.SceneManager = manager;
            foreach (Objects o in things) Engine.Activate(o.gameObject);
            NewItem("trapo");
            // trapo (which is in the bag) and sabila (which is not) both start at -1, while palo
            // starts at -2.
            things[0].Iniciar(-1);
            things[1].Iniciar(-1);
            things[2].Iniciar(-2);
            Engine.Frame();
            foreach (Objects o in things.Take(2))
            {
                Assert.Equal(-1, o.estado);
                Assert.False(o.GetComponent<MeshRenderer>().enabled || o.GetComponent<BoxCollider>().enabled);
            }
            // Starting at -2 destroys palo, so the Unity object reference converts to false.
            Assert.False(things[2]);

            // Reads the private save object and its ChangeStatesObjects dictionary by reflection,
            // so that pending changes can be inspected and set.
            object salva = typeof(Manager).GetField("salva", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(manager);
            Dictionary<string, int> changes = (Dictionary<string, int>)salva.GetType().GetField("ChangeStatesObjects").GetValue(salva);
            // Monte has no saved scene, so changing Puente to 1 is recorded as a pending change
            // and returns true.
            Assert.True(manager.ExecuteAction(Manager.typeAction.changeModel, new[] { "Puente", "Bridge" }, false, "Monte", 1, false));
            Assert.Equal(1, changes["Puente"]);
            object pueblo = Activator.CreateInstance(typeof(Manager).Assembly.GetType("DatosSalva"), true);
            Dictionary<string, int> saved = (Dictionary<string, int>)pueblo.GetType().GetField("objsScene").GetValue(pueblo);
            saved["Puerta"] = 0;
            ((System.Collections.IDictionary)salva.GetType().GetField("scenes").GetValue(salva))["Pueblo"] = pueblo;
            // Pueblo has a saved scene with Puerta at 0, so the change writes 2 into that scene.
            // Repeating the same change returns false.
            Assert.True(manager.ExecuteAction(Manager.typeAction.changeModel, new[] { "Puerta", "Door" }, false, "Pueblo", 2, false));
            Assert.Equal(2, saved["Puerta"]);
            Assert.False(manager.ExecuteAction(Manager.typeAction.changeModel, new[] { "Puerta", "Door" }, false, "Pueblo", 2, false));
            changes["Puerta"] = 5;
            // With a pending change of 5 recorded for Puerta, a request for 3 returns false, and
            // the saved scene keeps 2.
            Assert.False(manager.ExecuteAction(Manager.typeAction.changeModel, new[] { "Puerta", "Door" }, false, "Pueblo", 3, false));
            Assert.Equal(2, saved["Puerta"]);
        }
        finally
        {
            Manager.SceneManager = before;
            Host.Clear();
        }
    }
}
