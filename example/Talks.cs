// The host's conversations, missions and milestones: Katy's line for a task still
// pending; in Bohio the toad, taking it is milestone 1; in Monte the vine, taking it is milestone 2;
// in Campamento the gate milestone 2 leads to and the cook, whose dialogue offers task 3 (milestone 3
// and missions 2 to 7), takes the six provisions that complete them and ends the game (milestone 4).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Build;

static partial class Stage
{
    /// <summary>The cook's provisions: item names (as ItemStateInv knows them), in missions 2 to 7 order, with their labels.</summary>
    static readonly string[][] Provisions = { new[] { "Cubo con Peces", "Cubo con peces", "Bucket of fish" }, new[] { "saco boniato", "Saco de boniato", "Sack of sweet potatoes" }, new[] { "saco maiz", "Saco de maíz", "Sack of corn" }, new[] { "cafe molido", "Café molido", "Ground coffee" }, new[] { "paquete azucar", "Paquete de azúcar", "Bag of sugar" }, new[] { "paquete arroz", "Paquete de arroz", "Bag of rice" } };

    static partial void MissionItems(GameObject game, InvScript bag)
    {
        Transform items = game.transform.Find("Item_Prefabs");
        bag.listaItemsObjects.Add(ItemPrefab(items, "sapo", "Sapo", "Toad").gameObject);
        bag.listaItemsObjects.Add(ItemPrefab(items, "liana", "Liana", "Vine").gameObject);
        for (int i = 0; i < Provisions.Length; i++)
        {
            Item provision = ItemPrefab(items, Provisions[i][0], Provisions[i][1], Provisions[i][2]);
            provision.CumpleMission = true;
            provision.numberMission = i + 2;
            if (i == 0) provision.gameObject.Add<ItemStateInv>(s => { s.list_objetosTriger.AddRange(new[] { "Cocinero", "chef" }); s.interactionConvertation = true; s.question = new[] { "Aquí tienes los peces.", "Here is the fish." }; s.answer = new[] { "¡Gracias!", "Thanks!" }; });
            bag.listaItemsObjects.Add(provision.gameObject);
        }
    }

    static partial void LevelObjects(GameObject scene, GameObject view)
    {
        switch (Application.loadedLevelName)
        {
            case "Bohio":
                Conversacion katy = scene.transform.Find("Katy").GetComponent<Conversacion>();
                katy.nodeSaveConversation = 1;
                katy.negativeInformationTask = new[] { "Primero lleva la llave a Albinson.", "First take the key to Albinson." };
                Milestone(scene.transform, new[] { "Sapo", "Toad" }, new Vector3(3, 0, 22), new[] { "¡Este sapo es Lino!", "This toad is Lino!" }, "sapo", 1);
                break;
            case "Monte":
                Milestone(scene.transform, new[] { "Liana", "Vine" }, new Vector3(3, 0, 22), new[] { "Con ella bajo del árbol.", "With it I climb down the tree." }, "liana", 2);
                break;
            case "Campamento":
                Gate(scene.transform, "Centro-Campamento-Cinematica", "Campamento", view, view, new Vector3(9, 0, 20));
                scene.transform.Find("Centro-Campamento-Cinematica/Puerta").GetComponent<StateBlock>().active = false;
                Objects cook = Thing(scene.transform, new[] { "Cocinero", "chef" }, new Vector3(-3, 0, 24), new[] { "El cocinero del campamento.", "The camp's cook." }, new[] { "No puedo llevarlo.", "I can't carry him." });
                cook.canItemInteraction = true;
                Talker(cook, "Cocinero").itemsToCompleteMissions.AddRange(Provisions.Select(p => p[0]));
                cook.GetComponent<Conversacion>().negativeInformationTask = new[] { "Tráeme lo que te pedí.", "Bring me what I asked for." };
                break;
        }
    }

    /// <summary>An object to take whose taking reaches a milestone; its information is the line said on taking it.</summary>
    static void Milestone(Transform scene, string[] name, Vector3 at, string[] taken, string item, int hito)
    {
        Objects o = Thing(scene, name, at, taken, taken);
        o.puedoSerCogido = true;
        o.logoItems = InvScript.intance.FindItemByName(item);
        o.CumpleHito = true;
        o.numberHito = hito;
    }

    /// <summary>Makes an object talk: its walk-to point, balloon anchor, question-menu prefab and dialogue from Dialogos/&lt;file&gt;.&lt;language&gt;.xml.</summary>
    static Conversacion Talker(Objects o, string file)
    {
        o.puedoHablar = true;
        o.nodoConversacion = 1;
        o.lino_start_point_conversation = Go("Punto_Conversacion", o.transform);
        o.lino_start_point_conversation.transform.localPosition = new Vector3(1.5f, 0, 0);
        o.gameObject.Animate(new RuntimeAnimatorController(file, "Idle"));
        Transform globe = Go("Globe_Pos", o.transform).transform;
        globe.localPosition = new Vector3(0, 2.2f, 0);
        GameObject menu = Ui("Menu_Conversacion", Go("Prefabs", o.transform.parent, false).transform);
        GameObject questions = Ui("Preguntas", menu.transform, false);
        questions.Add<VerticalLayoutGroup>();
        for (int i = 1; i <= 3; i++) Text(questions.transform, "Pregunta" + i, string.Empty).gameObject.Add<Button>();
        return o.gameObject.Add<Conversacion>(c =>
        {
            c.dataTexFileXML_Spanish = Dialogue(file + ".spanish.xml");
            c.dataTexFileXML_English = Dialogue(file + ".english.xml");
            c.uiMenu = menu;
            c.posGlobeObject = globe;
            c.nodeSaveConversation = 1;
        });
    }
}
