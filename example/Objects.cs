// The host's objects and inventory: the item prefabs the inventory knows, two that
// combine into a third; in Bohio the things to look at, take, use items on and talk to, each State
// kind on its own object. Prefabs are kept under an inactive holder, as assets out of the scene.
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using static Build;

static partial class Stage
{
    /// <summary>The item catalogue, the bandage made of rag and aloe, and the broom kept after use.</summary>
    static partial void InventoryItems(GameObject game, InvScript bag)
    {
        // The holder is inactive, so every item prefab made under it stays inactive in the
        // hierarchy.
        Transform items = Go("Item_Prefabs", game.transform, false).transform;
        Item amulet = ItemPrefab(items, "amuleto", "Amuleto", "Amulet");
        Item key = ItemPrefab(items, "llave", "Llave", "Key");
        // The amulet is made before the key so it can serve as the key's NewItem. The key's
        // trigger names are the chest's Spanish and English names, and using it completes
        // milestone 5.
        key.gameObject.Add<ItemStateInv>(s => { s.list_objetosTriger.AddRange(new[] { "Baúl", "Chest" }); s.NewItem = amulet.gameObject; s.CumpleHito = true; s.numberHito = 5; });
        Item bandage = ItemPrefab(items, "venda", "Venda", "Bandage");
        // The bandage's two ingredient names match the "trapo" and "sabila" prefabs made below.
        // The bandage is also registered among the bag's combined items.
        bandage.nameConvinado1 = "trapo";
        bandage.nameConvinado2 = "sabila";
        bag.ItemConvinados.Add(bandage.gameObject);
        // The broom is listed by its prefab name "escoba", matching the prefab made below.
        bag.listaItemsRecicle.Add("escoba");
        // Each triple gives the prefab name, then the Spanish label, then the English label.
        foreach (string[] i in new[] { new[] { "trapo", "Trapo", "Rag" }, new[] { "sabila", "Sábila", "Aloe" }, new[] { "palo", "Palo", "Stick" }, new[] { "escoba", "Escoba", "Broom" }, new[] { "fosforos", "Fósforos", "Matches" } })
            bag.listaItemsObjects.Add(ItemPrefab(items, i[0], i[1], i[2]).gameObject);
        // The catalogue ends as trapo, sabila, palo, escoba, fosforos, amuleto, llave, venda.
        bag.listaItemsObjects.AddRange(new[] { amulet.gameObject, key.gameObject, bandage.gameObject });
    }

    /// <summary>An item prefab: its sprites named after it, its label in each language.</summary>
    static Item ItemPrefab(Transform holder, string names, string spanish, string english)
    {
        // The prefab's object name is also its Item.names, which Look.Print shows for each
        // inventory slot.
        GameObject go = Ui(names, holder);
        go.Add<Image>();
        return go.Add<Item>(i =>
        {
            i.names = names;
            // For "llave" the sprites are "llave", "llave lit", "llave held" and "llave held lit".
            // The labels are "Etiqueta Llave" and "Label Key".
            i.inventoryInactive = new Sprite(names);
            i.inventoryActive = new Sprite(names + " lit");
            i.sceneInactive = new Sprite(names + " held");
            i.sceneActive = new Sprite(names + " held lit");
            i.label_es = new Sprite("Etiqueta " + spanish);
            i.label_en = new Sprite("Label " + english);
        });
    }

    /// <summary>An object tagged Obj: its mesh, its box and its texts in both languages (name, information, refusal).</summary>
    static Objects Thing(Transform parent, string[] name, Vector3 at, string[] info, string[] refusal)
    {
        // name[0] names the object and name[1] names its placeholder material. The box centre is
        // raised half a unit.
        GameObject go = Go(name[0], parent, true, "Obj");
        go.transform.position = at;
        go.Add<MeshRenderer>(r => r.sharedMaterial = new Material(name[1]));
        go.Add<BoxCollider>(b => b.center = new Vector3(0, 0.5f, 0));
        return go.Add<Objects>(o =>
        {
            // The name, information and refusal texts have a third, empty entry; the two item
            // interaction messages have only two.
            o.nombre = new[] { name[0], name[1], "" };
            o.Informacion = new[] { info[0], info[1], "" };
            o.mensajeNegativo = new[] { refusal[0], refusal[1], "" };
            o.mensajeNegativo1 = new[] { "No puedo hablar con eso.", "I can't talk to that.", "" };
            o.mensajeInteraccionItem = new[] { string.Empty, string.Empty };
            o.mensajeInteraccionAnyItem = new[] { string.Empty, string.Empty };
            // The outline material comes from Manager.SceneManager, so a Manager must exist when a
            // Thing is made.
            o.outline_material = Manager.SceneManager.outLineMaterial;
        });
    }

    /// <summary>Makes the object react to an item dragged onto it with the given State.</summary>
    static T Reacts<T>(Objects o, string item, string[] info, System.Action<T> init) where T : State
    {
        // Add fills the defaults first, then this initializer sets the trigger item, estado 1 and
        // the texts. The caller's init runs last, so it can override any of them.
        o.canItemInteraction = true;
        return o.gameObject.Add<T>(s =>
        {
            s.objetoTriger = item;
            s.estado = 1;
            s.Informacion = new[] { info[0], info[1], "" };
            s.mensajeNegativo = new[] { "", "", "" };
            s.mensajeNegativo1 = new[] { "", "", "" };
            init(s);
        });
    }

    static partial void BohioObjects(GameObject scene)
    {
        // The lit candle and Katy's conversation menu live under this inactive holder, out of the
        // active scene.
        Transform prefabs = Go("Prefabs", scene.transform, false).transform;
        InvScript bag = InvScript.intance;

        Objects rag = Thing(scene.transform, new[] { "Trapo", "Rag" }, new Vector3(-3, 0, 15), new[] { "Un trapo limpio.", "A clean rag." }, new[] { "Esto me servirá.", "This will come in handy." });
        rag.puedoSerCogido = true;
        // The rag's inventory item is looked up in the bag by its prefab name "trapo".
        rag.logoItems = bag.FindItemByName("trapo");

        Objects hammock = Thing(scene.transform, new[] { "Hamaca", "Hammock" }, new Vector3(-6, 0, 25), new[] { "Al moverla cae la telaraña.", "Moving it brings the cobweb down." }, new[] { "Es demasiado grande para llevarla.", "It's too big to carry." });
        hammock.executeActionInformation = true;
        // Looking at the hammock deletes the cobweb, found by both of its names in the local
        // scene, and sets newState 1.
        hammock.executeActions.Add(new AssemblyCSharp.Action { type = Manager.typeAction.deleteObject, nameObject = new[] { "Telaraña", "Cobweb" }, findObjectLocalScene = true, newState = 1 });

        Objects chest = Thing(scene.transform, new[] { "Baúl", "Chest" }, new Vector3(4, 0, 14), new[] { "Está cerrado con llave.", "It is locked." }, new[] { "Pesa demasiado.", "It's too heavy." });
        chest.gameObject.Animate(new RuntimeAnimatorController("Baul", "Cerrado").Add("Cerrado", "Abierto", -1, "Abrir"));
        // The trigger name "Abrir" matches the chest controller's only transition, so using the
        // key moves the chest from Cerrado to Abierto.
        Reacts<StateAnimation>(chest, "llave", new[] { "El baúl está abierto.", "The chest is open." }, s => { s.tipo = StateAnimation.TipoVar.triger; s.nombreVar = "Abrir"; s.chanceNewState = true; s.newState = 1; });

        Objects log = Thing(scene.transform, new[] { "Tronco", "Log" }, new Vector3(6, 0, 15), new[] { "Un tronco atravesado.", "A log in the way." }, new[] { "Pesa demasiado.", "It's too heavy." });
        log.gameObject.Add<Animator>();
        // With the stick, the log moves 2 units along z and turns 90 degrees about y.
        Reacts<StatePosition>(log, "palo", new[] { "Ya no estorba.", "It's out of the way." }, s => { s.accion = StatePosition.tipo.mover; s.direccionAMover = new Vector3(0, 0, 2); s.RotarAngulo = new Vector3(0, 90, 0); });

        Objects cobweb = Thing(scene.transform, new[] { "Telaraña", "Cobweb" }, new Vector3(-7, 0, 28), new[] { "Una telaraña enorme.", "A huge cobweb." }, new[] { "No quiero tocarla.", "I don't want to touch it." });
        // The cobweb is removed with the broom, which the bag lists as kept after use.
        Reacts<StateDelete>(cobweb, "escoba", new[] { string.Empty, string.Empty }, s => { });

        Objects lit = Thing(prefabs, new[] { "Vela encendida", "Lit candle" }, Vector3.zero, new[] { "La vela alumbra el cuarto.", "The candle lights the room." }, new[] { "Quema.", "It's hot." });
        Objects candle = Thing(scene.transform, new[] { "Vela", "Candle" }, new Vector3(7, 0, 27), new[] { "Una vela apagada.", "An unlit candle." }, new[] { "Mejor la dejo aquí.", "Better leave it here." });
        // Using matches on the candle swaps its model for the lit candle held in the inactive
        // Prefabs holder.
        Reacts<StateModel>(candle, "fosforos", new[] { string.Empty, string.Empty }, s => s.ModeloNuevo = lit.gameObject);

        Objects katy = Thing(scene.transform, new[] { "Katy", "Katy" }, new Vector3(-5, 0, 13), new[] { "Es Katy, está herida.", "It's Katy, she is hurt." }, new[] { "No puedo llevarla.", "I can't carry her." });
        katy.puedoHablar = true;
        katy.nodoConversacion = 1;
        katy.lino_start_point_conversation = Go("Punto_Conversacion", katy.transform);
        // Lino's conversation start point sits 1.5 units along Katy's local x axis.
        katy.lino_start_point_conversation.transform.localPosition = new Vector3(1.5f, 0, 0);
        // Reset returns Katy to Idle from any state.
        katy.gameObject.Animate(new RuntimeAnimatorController("Katy", "Idle").Add("", "Idle", -1, "Reset"));
        Transform globe = Go("Globe_Pos", katy.transform).transform;
        globe.localPosition = new Vector3(0, 2.2f, 0);
        GameObject menu = Ui("Menu_Conversacion", prefabs);
        GameObject questions = Ui("Preguntas", menu.transform, false);
        questions.Add<VerticalLayoutGroup>();
        // Makes three empty text rows, Pregunta1 to Pregunta3, each also a Button, in an inactive
        // vertical list.
        for (int i = 1; i <= 3; i++) Text(questions.transform, "Pregunta" + i, string.Empty).gameObject.Add<Button>();
        katy.gameObject.Add<Conversacion>(c =>
        {
            c.dataTexFileXML_Spanish = Dialogue("Katy.spanish.xml");
            c.dataTexFileXML_English = Dialogue("Katy.english.xml");
            c.uiMenu = menu;
            c.posGlobeObject = globe;
        });
    }

    static TextAsset Dialogue(string file)
    {
        // The file is read from Resources/Customs/Dialogos under Application.dataPath and wrapped
        // as a TextAsset. File.ReadAllText throws if the file or folder is missing.
        return new TextAsset(File.ReadAllText(Path.Combine(Application.dataPath, "Resources", "Customs", "Dialogos", file)));
    }
}
