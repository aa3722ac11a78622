using System.Collections;
using System.Collections.Generic;
using System;
using GEMS;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Conversacion : GameEventListener
{
    //Numero del Nodo de la conversacion al anterior de interaccion, para conservar la conversacion
    public int nodeSaveConversation = 0;

    /* ------------------------------------- Text from language ------------------------- */
    [Header("Text Conversation:")]
    public TextAsset dataTexFileXML_Spanish;
    public TextAsset dataTexFileXML_English;
    public GameObject uiGlobesConvers;
    public GameObject uiMenu;

    public Dictionary<string, LoadDataXML.answer> dialogue = null;

    public string[] textNegativeObjectToSpeak = new string[2];
    public string nameObjectToSpeak = string.Empty;
    public string[] negativeInformationTask = new string[2];

    public List<int> list_taskCompled;
    public List<string> list_itemsGiven;
    public List<string> itemsToCompleteMissions;
    public List<GameObject> itemsToGive;
    private string nameObjectConversation = string.Empty;
    private Dictionary<string, LoadDataXML.answer> aux_Dialogue = null;

    [Header("Object to Converst:")]
    public GameObject ObjectToConverst = null;

    [Header("Position Balloon:")]
    public Transform posGlobePlayer;
    public Transform posGlobePlayerLeft;
    public Transform posGlobePlayerRigth;
    public Transform posGlobeObject;

    [Header("Other Config:")]
    public bool taskcompleted = true;
    public bool CumplingMisions = false;
    public bool needObjectToSpeak = false;

    private bool endGiveItem = false;
    private bool conversation = false;
    private bool saveConversation = false;
    private bool taskquestion = false;
    private bool nextTaskQuestion = false;
    private bool showMenuTask = false;
    private bool endConversation = false;
    private bool finishConversation = false;
    private bool startConversation = false;
    private bool showNextGlobe = false;

    private int nodeTaskQuestion = 0;
    private int auxContTaskQuestion = 0;
    private int contTaskQuestion = 0;
    private int countMenuText = 0;
    private int idioma = 0;

    private Vector3 posWorldObject;
    private Vector3 posWordCharacter;
    private Vector3 positionPlayerCamera;
    private Vector3 positionObjectCamera;

    private Renderer rendObject = null;
    private Renderer rendCharacter = null;
    private BoxCollider rendObjectColl = null;
    private Image[] verGlobes;

    [Header("Globes Text")]
    private Text[] list_textQuestionUI;
    private Text textGlobeDerUI = null;
    private Text textGlobeIzqUI = null;
    [HideInInspector]
    private string taskToComplete;
    private List<string> list_textAnswer;
    [HideInInspector]
    private GameObject menuUIConversation = null;
    private GameObject menuText = null;
    private GameObject m_Gobles = null;
    private GameObject m_MenuQuestion = null;

    public int nodeConversation = 0;

    //Globes
    private Image[] ver;
    private Image globoDer;
    private Image globoIzq;
    private Image globoBottonIzq;
    private Image globoBottonDer;

    private void Start()
    {
        positionPlayerCamera = Vector3.zero;         //Start de los globos
        positionObjectCamera = Vector3.zero;        //Start de los globos


        ObjectToConverst = Manager.SceneManager.Player;
        taskcompleted = true;
        conversation = false;
        taskquestion = false;
        nextTaskQuestion = false;
        showMenuTask = false;
        endConversation = false;
        finishConversation = false;

        nodeTaskQuestion = 0;
        auxContTaskQuestion = 0;

        nameObjectConversation = GetComponent<Objects>().nombre[idioma];


    }

    private void UpdateLanguaje()
    {
        idioma = PlayerPrefs.GetInt("Lang");
    }

    public void BeginConversation(int pNodoConversation)
    {

        nodeConversation = pNodoConversation;
        finishConversation = false;
        // The stop coroutine keeps player movement and interaction blocked every frame until
        // finishConversation is set.
        StartCoroutine(StopInteractionConversation());


        // The menu prefab is instantiated once and reused until PlayInteractionPlayer destroys it.
        if(m_MenuQuestion == null)
        {
            m_MenuQuestion = Instantiate(uiMenu);
           
        }

        menuText = m_MenuQuestion.GetComponentsInChildren<VerticalLayoutGroup>(true)[0].gameObject;

        list_textQuestionUI = menuText.GetComponentsInChildren<Text>(true);

        ver = uiGlobesConvers.GetComponentsInChildren<Image>(true);

        // Relies on the balloon prefab's child Image order: right, left, bottom-right,
        // bottom-left.
        globoDer = ver[0];
        globoIzq = ver[1];
        globoBottonDer = ver[2];
        globoBottonIzq = ver[3];

        nameObjectConversation = GetComponent<Objects>().nombre[idioma];

        if (!taskcompleted)
        {
            UpdateTaskCompletedQuestionMenu();
        }

        // The cook withholds the menu until mission 1 is done and the player holds the mission
        // items; without them only the negative line in the current language is shown and
        // interaction resumes.
        if ((!MissionScript.Instance.idsMissionCompleted.Contains(1)) && (nameObjectConversation == "Cocinero" || nameObjectConversation == "chef"))
        {
            if (InvScript.intance.existeItem(itemsToCompleteMissions))
            {
                ShowMenuQuestion(nodeConversation);
            }
            else
            {
                UpdateLanguaje();

                if (idioma == 0)
                {
                    StartCoroutine(ShowGlobeAnswer(negativeInformationTask[0]));
                }
                else
                {
                    StartCoroutine(ShowGlobeAnswer(negativeInformationTask[1]));
                }

                StartCoroutine(PlayInteractionPlayer());
            }
        }
        else if ((nameObjectConversation == "Doña josefa" || nameObjectConversation== "Dona josefa") ) {
            if (InvScript.intance.existeItem(itemsToCompleteMissions))
            {
                ShowMenuQuestion(nodeConversation);
            }
            else if (MissionScript.Instance.idsMissionCompleted.Contains(14))
            {
                taskcompleted = true;
                ShowMenuQuestion(nodeConversation);
            }
            else
            {
                UpdateLanguaje();
                if (idioma == 0)
                {

                    StartCoroutine(ShowGlobeAnswer(textNegativeObjectToSpeak[0]));
                }
                else
                {
                    StartCoroutine(ShowGlobeAnswer(textNegativeObjectToSpeak[1]));
                }
                StartCoroutine(PlayInteractionPlayer());
            }
        }
        else
        {
            // For every other character, carrying the mission items marks the pending task as done
            // before the menu is built.
            if (InvScript.intance.existeItem(itemsToCompleteMissions))
            {
                taskcompleted = true;
            }

            ShowMenuQuestion(nodeConversation);
        }
    }

    private IEnumerator GiveSomeItemsToObject()
    {
        Manager.SceneManager.active_Conversation = false;
        endGiveItem = false;
        InvScript.intance.ItemsCompliesMission(itemsToCompleteMissions);
        Manager.SceneManager.Player.GetComponent<Animator>().SetTrigger("Give");
        
        yield return new WaitForSeconds(0.5f);
        GetComponent<Animator>().SetTrigger("Agarrando");
        yield return new WaitForSeconds(1.5f);
        endGiveItem = true;
    }

    private IEnumerator GiveItemToObject(string nameItem)
    {
        Manager.SceneManager.active_Conversation = false;
        endGiveItem = false;
        InvScript.intance.ShowHideInventary();
        yield return new WaitForSeconds(1.5f);
        InvScript.intance.GiveItems(nameItem);
        endGiveItem = true;
        Manager.SceneManager.Player.GetComponent<Animator>().SetTrigger("Give");
        yield return new WaitForSeconds(0.5f);
        GetComponent<Animator>().SetTrigger("Agarrando");
    }

    public void ShowMenuQuestion(int pNodoConversation)
    {
        // Completed missions may clear the pending task list first, which flips taskcompleted back
        // to true.
        if (!taskcompleted)
        {
            UpdateTaskCompletedQuestionMenu();
        }

        // While a task is pending and unfinished, the menu is replaced by the negative task line.
        if (taskcompleted)
        {
            GEHandler.StopInteraction.Try.Invoke();
            LoadDataXML dataXML = new LoadDataXML();

            UpdateLanguaje();
            if (idioma == 0)
            {
                dialogue = dataXML.ParseDataTextXML(dataTexFileXML_Spanish, pNodoConversation);
            }
            else
            {
                dialogue = dataXML.ParseDataTextXML(dataTexFileXML_English, pNodoConversation);
            }

            CleanMenuText();

            // Each menu rebuild restarts slot filling from the last slot.
            countMenuText = list_textQuestionUI.Length;
            auxContTaskQuestion = 0;

            if (dialogue != null && menuText != null)
            {
                GEHandler.StopInteraction.Try.Invoke();
                foreach (KeyValuePair<string, LoadDataXML.answer> item in dialogue)
                {
                    LoadDataXML.answer attributes = item.Value;
                    // An entry with task >= 1 and nextDialogue 0 is a task offer; it is listed
                    // only while that mission is not yet completed, except task 3, which is always
                    // listed.
                    if (attributes.task >= 1 && attributes.nextDialogue == 0)
                    {
                        if ((!MissionScript.Instance.idsMissionCompleted.Contains(attributes.task)) || attributes.task == 3)
                        {
                            string question = item.Key;
                            // Menu slots are filled from the last Text upward, so the first
                            // dialogue entry lands in the bottom slot; more entries than slots
                            // drive the index below zero.
                            list_textQuestionUI[countMenuText - 1].GetComponent<Text>().text = item.Key;
                            list_textQuestionUI[countMenuText - 1].GetComponent<Button>().onClick.RemoveAllListeners();
                            // The lambda captures this iteration's attributes and question locals,
                            // so each button answers with its own entry rather than the last one
                            // in the loop.
                            list_textQuestionUI[countMenuText - 1].GetComponent<Button>().onClick.AddListener(() => ShowAnswer(attributes, question));
                            countMenuText--;
                            auxContTaskQuestion++;

                            // Task 3 is not recorded here; it is tracked through the batch of
                            // tasks 2 to 7 added when the cook's task 3 answer is chosen.
                            if (attributes.task != 3)
                            {
                                Add_list_taskCompled(attributes.task);
                            }

                            // Offering a task pins the saved node to the current one, so the next
                            // conversation reopens this same menu.
                            nodeSaveConversation = nodeConversation;
                            gameObject.GetComponent<Objects>().nodoConversacion = nodeSaveConversation;

                            saveConversation = true;
                        }
                        else
                        {
                            Debug.Log("Es una tarea pero no esta en la lista");
                        }
                    }
                    else
                    {
                        GEHandler.StopInteraction.Try.Invoke();
                        string question = item.Key;
                        list_textQuestionUI[countMenuText - 1].GetComponent<Text>().text = item.Key;
                        list_textQuestionUI[countMenuText - 1].GetComponent<Button>().onClick.RemoveAllListeners();
                        list_textQuestionUI[countMenuText - 1].GetComponent<Button>().onClick.AddListener(() => ShowAnswer(attributes, question));
                        countMenuText--;
                    }
                }
            }
            else
            {
                Debug.Log(dialogue);
                Debug.Log(menuText);
                Debug.Log("Problema al cargar un nuevo dialogo los menu de las preguntas");
                // With no dialogue or menu the conversation is ended, though the menu object is
                // still activated below.
                finishConversation = true;
            }

            menuText.gameObject.SetActive(true);
            Debug.Log("Tareas: " + auxContTaskQuestion);
        }
        else
        {

            GEHandler.StopInteraction.Try.Invoke();
            UpdateLanguaje();

            if (idioma == 0)
            {
                StartCoroutine(ShowGlobeAnswer(negativeInformationTask[0]));
            }
            else
            {
                StartCoroutine(ShowGlobeAnswer(negativeInformationTask[1]));
            }

            StartCoroutine(PlayInteractionPlayer());

        }
    }

    public void ShowAnswer(LoadDataXML.answer answ, string question)
    {
        // The answer flags task, nextDialogue and exitConversation select what follows the reply;
        // each branch sets one flag read by ShowGlobeAnswer once the balloons are dismissed.
        if (answ.task == 0 && answ.exitConversation == 0)
        {
            if (nodeSaveConversation == 0)
            {
                nodeSaveConversation = nodeConversation;
                gameObject.GetComponent<Objects>().nodoConversacion = nodeSaveConversation;
            }
            if ((nameObjectConversation == "Cocinero" || nameObjectConversation == "chef") && !MissionScript.Instance.idsMissionCompleted.Contains(1))
            {

                // The cook only continues this branch if the player holds the required object;
                // otherwise nothing is shown and the menu stays hidden.
                if (InvScript.intance.existeItem(nameObjectToSpeak))
                {
                    StartCoroutine(GiveItemToObject(nameObjectToSpeak));
                    conversation = true;
                    StartCoroutine(ShowGlobeQuestion(question, answ));

                }
            }
            else
            {
                conversation = true;
                StartCoroutine(ShowGlobeQuestion(question, answ));
            }
        }
        else if (answ.task >= 1 && answ.nextDialogue == 0 && answ.exitConversation == 0)
        {
            // Remembers how many task offers the last menu listed.
            contTaskQuestion = auxContTaskQuestion;
            taskcompleted = false;
            if (answ.task == 3 && (nameObjectConversation == "Cocinero" || nameObjectConversation == "chef"))
            {
                // CumplingMisions guards the batch so tasks 2 to 7 are registered with
                // MissionScript only once, and only after mission 1.
                if (!CumplingMisions && MissionScript.Instance.idsMissionCompleted.Contains(1))
                {
                    Add_list_taskCompled(2);
                    Add_list_taskCompled(3);
                    Add_list_taskCompled(4);
                    Add_list_taskCompled(5);
                    Add_list_taskCompled(6);
                    Add_list_taskCompled(7);
                    MissionScript.Instance.AddListMissions(list_taskCompled);
                    CumplingMisions = true;
                }
            }
            else if (answ.task == 14 && (nameObjectConversation == "Doña josefa" || nameObjectConversation == "Dona josefa"))
            {
                CumplingMisions = true;
            }

            taskquestion = true;
            StartCoroutine(ShowGlobeQuestion(question, answ));
        }

        else if (answ.nextDialogue == 1 && answ.task == 0 && answ.exitConversation == 1)
        {

            nextTaskQuestion = true;
            StartCoroutine(ShowGlobeQuestion(question, answ));
        }
        else if (answ.nextDialogue == 1 && answ.task == 1 && answ.exitConversation == 0)
        {
            showMenuTask = true;
            StartCoroutine(ShowGlobeQuestion(question, answ));
        }
        else if (answ.nextDialogue == 1 && answ.task == 1 && answ.exitConversation == 1)
        {
            endConversation = true;
            StartCoroutine(ShowGlobeQuestion(question, answ));
        }
        else if (answ.task == 0 && answ.nextDialogue == 0 && answ.exitConversation == 1)
        {
            finishConversation = true;
            StartCoroutine(ShowGlobeQuestion(question, answ));
        }
        else
        {
            StartCoroutine(ShowGlobeQuestion(question, answ));
        }
    }

    private IEnumerator ShowGlobeQuestion(string question, LoadDataXML.answer answ)
    {

        Manager.SceneManager.Player.GetComponent<Animator>().SetTrigger("StartConversation");
        menuText.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        PositionGlobeUIConvertation();

        // The player's balloon goes on the left or the right depending on which side of the screen
        // the player stands relative to the NPC.
        if (positionPlayerCamera.x <= positionObjectCamera.x)
        {
            StartCoroutine(LocateBalloon(question, false, true));
        }
        else
        {
            StartCoroutine(LocateBalloon(question, true, true));

        }

        bool waiting = true;
        showNextGlobe = false;

        // Waits one frame at a time until the player clicks the balloon away, or no balloon could
        // be placed; either sets showNextGlobe.
        while (waiting)
        {
            if (showNextGlobe)
            {
                waiting = false;
                showNextGlobe = false;
                StartCoroutine(ShowGlobeAnswer(answ));
            }
            yield return null;
        }

    }

    private IEnumerator ShowGlobeAnswer(LoadDataXML.answer answ)
    {
        Manager.SceneManager.Player.GetComponent<Animator>().SetTrigger("EndConversation");
        GetComponent<Animator>().SetTrigger("Hablando");

        bool showing = true;
        bool waitingClick = true;
        showNextGlobe = false;
        // Each sub answer is shown in turn and the next starts only after the previous balloon is
        // dismissed.
        while (showing)
        {
            if (answ.L_attAnsw.Count > 0)
            {
                foreach (LoadDataXML.attributesAnswer attributesAnswer in answ.L_attAnsw)
                {
                    StartCoroutine(ShowGlobeAnswer(attributesAnswer.subAnswer));
                    waitingClick = true;
                    while (waitingClick)
                    {
                        if (showNextGlobe)
                        {


                            waitingClick = false;
                            showNextGlobe = false;


                        }
                        yield return null;
                    }

                }
            }
            showing = false;
            yield return null;

        }

        if (conversation)
        {

            // A plain answer either moves on to the next node's menu or reopens the current menu.
            if (answ.nextDialogue == 1 && answ.exitConversation == 0)
            {
                nodeConversation++;
                ShowMenuQuestion(nodeConversation);
            }
            else
            {
                menuText.gameObject.SetActive(true);
            }
            conversation = false;
        }

        else if (taskquestion)
        {
            // Accepting a task advances the saved node past the offer, so the next talk starts
            // from the following node.
            if (answ.task >= 1 && answ.exitConversation == 0)
            {

                nodeConversation++;
                nodeSaveConversation = nodeConversation;
                gameObject.GetComponent<Objects>().nodoConversacion = nodeConversation;
                // Tasks 3 and 14 are not added as missions here; they are handled by the cook and
                // Doña josefa branches.
                if (answ.task != 3 && answ.task != 14)
                {
                    Add_list_taskCompled(answ.task);
                    GEHandler.AddMission.Try.Invoke(answ.task);
                }

                if (answ.task == 3 && (nameObjectConversation == "Cocinero" || nameObjectConversation == "chef"))
                {
                    GEHandler.ExecuteHito.Try.Invoke(3);
                }

                else if (answ.task == 8)
                {
                    if (nameObjectConversation == "bodeguero" || nameObjectConversation == "food store owner")
                    {

                        string[] nameObject = new string[2] { "escoba", "broom" };
                        Manager.SceneManager.ExecuteAction(Manager.typeAction.changeModel, nameObject, false, "Bohio", 1, true);
                    }
                }
                else if (answ.task == 9)
                {
                    if (nameObjectConversation == "bodeguero" || nameObjectConversation == "food store owner")
                    {
                        string[] nameObject = new string[2] { "hierbas", "grass" };
                        Manager.SceneManager.ExecuteAction(Manager.typeAction.changeModel, nameObject, true, string.Empty, 1, true);
                    }
                }
                else if (answ.task == 10)
                {
                    // list_itemsGiven keeps each scripted gift from being handed out twice across
                    // conversations.
                    if ((nameObjectConversation == "bodeguero" || nameObjectConversation == "food store owner") && (!list_itemsGiven.Contains("otro paquete")))
                    {
                        string[] nameObject = new string[2] { "Doña josefa", "Dona josefa" };
                        Manager.SceneManager.ExecuteAction(Manager.typeAction.changeModel, nameObject, true, string.Empty, 1, true);
                        StartCoroutine(GiveItem("otro paquete", false));
                    }
                }
                else if (answ.task == 14)
                {
                    if ((nameObjectConversation == "Doña josefa" || nameObjectConversation == "Dona josefa") && (!list_itemsGiven.Contains("otro paquete1")))
                    {
                        foreach (string item in itemsToCompleteMissions)
                        {
                            if (InvScript.intance.existeItem(item))
                            {
                                StartCoroutine(GiveItemToObject(item));
                            }
                        }
                        string[] nameObject = new string[2] { "hierbas", "grass" };
                        Manager.SceneManager.ExecuteAction(Manager.typeAction.changeModel, nameObject, true, string.Empty, 1, true);
                        StartCoroutine(GiveItem("otro paquete1", false));
                    }

                }

                StartCoroutine(PlayInteractionPlayer());
                Manager.SceneManager.active_Conversation = false;
            }

            taskquestion = false;
        }
        else if (nextTaskQuestion)
        {
            if (nameObjectConversation == "Cocinero" || nameObjectConversation == "chef")
            {
                int contItem = InvScript.intance.countItemExist(itemsToCompleteMissions);
                // Two or more mission items are handed over together; a single one goes through
                // the one-item handover.
                if (contItem >= 2)
                {
                    StartCoroutine(GiveSomeItemsToObject());
                }
                else if (contItem > 0)
                {
                    foreach (string item in itemsToCompleteMissions)
                    {
                        if (InvScript.intance.existeItem(item))
                        {
                            StartCoroutine(GiveItemToObject(item));
                        }
                    }
                }

                bool waiting = true;
                // Waits until the handover coroutine sets endGiveItem before reading which pending
                // tasks are now complete; with no mission item held there is no handover to wait for.
                while (waiting)
                {
                    if (endGiveItem || contItem == 0)
                    {
                        yield return new WaitForSeconds(0.0001f);
                        UpdateTaskCompletedQuestionMenu();
                        waiting = false;
                    }
                    yield return null;
                }


            }
            // With tasks still pending the menu moves one node on; otherwise it skips two nodes.
            if (list_taskCompled.Count >= 1)
            {
                nodeConversation++;
            }
            else
            {
                Debug.Log("No hay mas tarea q asignar");
                nodeConversation = nodeConversation + 2;
            }


            nodeSaveConversation = nodeConversation;
            gameObject.GetComponent<Objects>().nodoConversacion = nodeSaveConversation;

            if ((MissionScript.Instance.idsMissionCompleted.Contains(10)) && (!list_itemsGiven.Contains("paquete azucar")))
            {
                if ((nameObjectConversation == "bodeguero" || nameObjectConversation == "food store owner"))
                {
                    foreach (string item in itemsToCompleteMissions)
                    {
                        if (InvScript.intance.existeItem(item))
                        {
                            StartCoroutine(GiveItemToObject(item));
                        }
                    }
                    StartCoroutine(GiveItem("paquete azucar", false));
                }

            }
            if ((MissionScript.Instance.idsMissionCompleted.Contains(8)) && (!list_itemsGiven.Contains("granos de cafe sin tostar")))
            {
                if (nameObjectConversation == "bodeguero" || nameObjectConversation == "food store owner")
                {
                    string[] nameObject = new string[2] { "bandeja de metal", "metal tray" };
                    Manager.SceneManager.ExecuteAction(Manager.typeAction.changeModel, nameObject, false, "Bohio", 1, true);
                    string[] nameObject1 = new string[2] { "pilón", "pilon" };
                    Manager.SceneManager.ExecuteAction(Manager.typeAction.changeModel, nameObject1, false, "Bohio", 1, true);
                    StartCoroutine(GiveItem("granos de cafe sin tostar", false));
                }

            }
            if ((MissionScript.Instance.idsMissionCompleted.Contains(9)) && (!list_itemsGiven.Contains("paquete arroz")))
            {
                if (nameObjectConversation == "bodeguero" || nameObjectConversation == "food store owner")
                {
                    StartCoroutine(GiveItem("paquete arroz", false));
                }

            }

            // The 4.5 second pause lets the gift animations and inventory display finish before
            // the next menu appears.
            yield return new WaitForSeconds(4.5f);
            ShowMenuQuestion(nodeConversation);
            nextTaskQuestion = false;
        }
        else if (showMenuTask)
        {
            // Moves back two nodes to show the task menu again.
            nodeConversation = nodeConversation - 2;
            ShowMenuQuestion(nodeConversation);
            showMenuTask = false;
        }

        else if (endConversation)
        {

            nodeSaveConversation = nodeConversation;
            gameObject.GetComponent<Objects>().nodoConversacion = nodeSaveConversation;

            Manager.SceneManager.Player.GetComponent<Animator>().SetTrigger("EndConversation");
            yield return new WaitForSeconds(2.0f);

            // Closing the cook's conversation fires milestone 4 after the reset animation has had
            // 4 seconds to play.
            if (nameObjectConversation == "Cocinero" || nameObjectConversation == "chef")
            {
                GetComponent<Animator>().SetTrigger("Reset");
                Manager.SceneManager.Player.GetComponent<Animator>().SetTrigger("EndConversation");
                yield return new WaitForSeconds(4.0f);
                GEHandler.ExecuteHito.Try.Invoke(4);
            }

            Manager.SceneManager.active_Conversation = false;
            finishConversation = true;

        }
        else
        {
            StartCoroutine(PlayInteractionPlayer());
            finishConversation = true;
        }


    }

    private IEnumerator ShowGlobeAnswer(string strAnswer)
    {
        PositionGlobeUIConvertation();

        if (positionPlayerCamera.x <= positionObjectCamera.x)
        {
            StartCoroutine(LocateBalloon(strAnswer, false, false));
        }
        else
        {
            StartCoroutine(LocateBalloon(strAnswer, true, false));
        }

        yield return null;
    }

    /// <summary>
    /// Entry point for a one-shot exchange outside the question menu: one player line and one NPC
    /// reply, with an optional inventory display.
    /// </summary>
    public void ShowGlobeInteraction(string question, string answ, bool reciveItem, bool endConversation)
    {
        if (m_MenuQuestion == null)
        {
            m_MenuQuestion = Instantiate(uiMenu);
           
        }
        menuText = m_MenuQuestion.GetComponentsInChildren<VerticalLayoutGroup>(true)[0].gameObject;

        list_textQuestionUI = menuText.GetComponentsInChildren<Text>(true);

        ver = uiGlobesConvers.GetComponentsInChildren<Image>(true);

        globoDer = ver[0];
        globoIzq = ver[1];
        globoBottonDer = ver[2];
        globoBottonIzq = ver[3];
        StartCoroutine(GlobeInteractionConversation(question, answ, reciveItem, endConversation));
    }

    private IEnumerator GlobeInteractionConversation(string question, string answ, bool reciveItem, bool endConver)
    {

        Manager.SceneManager.active_Conversation = true;
        GEHandler.StopInteraction.Try.Invoke();
        PositionGlobeUIConvertation();

        // The sides here are the reverse of ShowGlobeQuestion.
        if (positionPlayerCamera.x <= positionObjectCamera.x)
        {
            StartCoroutine(LocateBalloon(question, true, true));
        }
        else
        {
            StartCoroutine(LocateBalloon(question, false, true));
        }
        bool waitingClick = true;
        Manager.SceneManager.Player.GetComponent<Animator>().SetTrigger("Give");
        yield return new WaitForSeconds(0.5f);
        Manager.SceneManager.Player.GetComponent<Animator>().SetTrigger("StartConversation");
        // StopInteraction is raised every frame for as long as the first balloon stays up.
        while (waitingClick)
        {
            GEHandler.StopInteraction.Try.Invoke();
            if (showNextGlobe)
            {
                waitingClick = false;
                showNextGlobe = false;
                StartCoroutine(ShowGlobeAnswer(answ));
                GetComponent<Animator>().SetTrigger("Agarrando");
                yield return new WaitForSeconds(0.6f);
                GetComponent<Animator>().SetTrigger("Hablando");
                if (reciveItem)
                {
                    yield return new WaitForSeconds(0.1f);
                    InvScript.intance.ShowHideInventary();
                }

                bool waitingSecondClick = true;
                // The second click releases the player, resets both animators and, for a closing
                // exchange, fires milestone 4 after 4 seconds.
                while (waitingSecondClick)
                {
                    if (showNextGlobe)
                    {
                        showNextGlobe = false;
                        yield return new WaitForSeconds(0.0001f);
                        GetComponent<Animator>().SetTrigger("Reset");
                        Manager.SceneManager.Player.GetComponent<Animator>().SetTrigger("EndConversation");
                        Manager.SceneManager.active_Conversation = false;
                        GEHandler.PlayInteraction.Try.Invoke();
                        waitingSecondClick = false;

                        if (endConver)
                        {
                            GetComponent<Animator>().SetTrigger("Reset");
                            Manager.SceneManager.Player.GetComponent<Animator>().SetTrigger("EndConversation");
                            yield return new WaitForSeconds(4.0f);
                            GEHandler.ExecuteHito.Try.Invoke(4);
                        }
                    }
                    yield return null;
                }

            }

            yield return null;
        }
    }

    /// <summary>
    /// Records the gift before the 2.5 second wait, so a second call for the same name during the
    /// wait is already seen in list_itemsGiven.
    /// </summary>
    private IEnumerator GiveItem(string nameItem, bool canCompleteMission)
    {
        Add_list_itemsGiven(nameItem);
        // The menu is hidden only if it was showing, and is restored afterwards.
        bool menuShown = menuText.gameObject.activeSelf;
        if (menuShown)
        {
            menuText.gameObject.SetActive(false);
        }
        Manager.SceneManager.active_Conversation = false;
        InvScript.intance.ShowHideInventary();

        yield return new WaitForSeconds(2.5f);

        foreach (GameObject itemG in itemsToGive)
        {
            // Every prefab whose Item name matches is instantiated, so duplicate names give
            // several copies.
            if (itemG.GetComponent<Item>().names == nameItem)
            {
                GameObject newItem = Instantiate(itemG);
                Item item = newItem.GetComponent<Item>();
                item.state = 0;
                newItem.name = item.names;
                // The item's mission is completed only when the caller allows it; its milestone
                // fires either way.
                if (item.CumpleMission && canCompleteMission)
                {
                    GEHandler.CompleteMission.Try.Invoke(item.numberMission);
                }
                if (item.CumpleHito)
                {
                    GEHandler.ExecuteHito.Try.Invoke(item.numberHito);
                }
                Manager.SceneManager.active_Conversation = false;
            }

        }
        if (menuShown)
        {
            menuText.gameObject.SetActive(true);
        }
        GEHandler.StopInteraction.Try.Invoke();
    }

    /// <summary>
    /// Keeps list_taskCompled free of duplicates.
    /// </summary>
    public void Add_list_taskCompled(int numberTask)
    {
        if (!list_taskCompled.Contains(numberTask))
        {
            list_taskCompled.Add(numberTask);
        }
    }


    public void Add_list_itemsGiven(string nameItem)
    {
        if (!list_itemsGiven.Contains(nameItem))
        {
            list_itemsGiven.Add(nameItem);
        }
    }

    /// <summary>
    /// Removes every pending task that MissionScript reports as completed; taskcompleted becomes
    /// true only if at least one was removed.
    /// </summary>
    public void UpdateTaskCompletedQuestionMenu()
    {
        if (list_taskCompled.Count > 0 && MissionScript.Instance.idsMissionCompleted.Count > 0)
        {
            foreach (int task in MissionScript.Instance.idsMissionCompleted)
            {

                if (list_taskCompled.Contains(task))
                {
                    list_taskCompled.Remove(task);
                    taskcompleted = true;
                }
            }
        }
    }

    /// <summary>
    /// Passing true completes the most recently added pending task; the list must not be empty
    /// then.
    /// </summary>
    public void CallShowMenuQuestion(bool taskC)
    {
        if (taskC)
        {
            GEHandler.CompleteMission.Try.Invoke(list_taskCompled[list_taskCompled.Count - 1]);
        }

        taskcompleted = taskC;

    }


    public bool FindTask(int mission)
    {
        foreach (var task in list_taskCompled)
        {
            if (task == mission)
            {
                return true;
            }
        }
        return false;
    }



    private void PositionGlobeUIConvertation()
    {
        if (ObjectToConverst == null)
        {
            ObjectToConverst = Manager.SceneManager.Player;
        }
        // Screen positions of both anchors decide which side each balloon goes on.
        positionPlayerCamera = DataCamera.Intance.GetComponent<Camera>().WorldToScreenPoint(posGlobePlayer.position);
        positionObjectCamera = DataCamera.Intance.GetComponent<Camera>().WorldToScreenPoint(posGlobeObject.position);

    }

    /// <summary>
    /// Returns right after Remove, so the list is not touched again while the foreach is still
    /// enumerating it.
    /// </summary>
    private bool DeleteItemToCompleteMission(string itemMission)
    {
        foreach (string item in itemsToCompleteMissions)
        {
            if (item == itemMission)
            {
                itemsToCompleteMissions.Remove(item);
                return true;
            }

        }
        return false;
    }
    private void CleanMenuText()
    {
        countMenuText = list_textQuestionUI.Length;
        for (int i = 0; i < countMenuText; i++)
        {
            list_textQuestionUI[i].GetComponent<Text>().text = string.Empty;
            list_textQuestionUI[i].GetComponent<Button>().onClick.RemoveAllListeners();
        }
    }



    /// <summary>
    /// Hides both side balloons after 4 seconds.
    /// </summary>
    private IEnumerator CleanGlobes()
    {
        yield return new WaitForSeconds(4f);

        if (globoDer)
        {
            textGlobeDerUI.text = string.Empty;

            globoDer.GetComponent<Image>().enabled = false;

        }
        if (globoIzq)
        {
            textGlobeIzqUI.text = string.Empty;

            globoIzq.GetComponent<Image>().enabled = false;
        }
    }

    /// <summary>
    /// After 4 seconds clears the menu and balloons, destroys both UI instances and gives
    /// interaction back.
    /// </summary>
    private IEnumerator CleanUIConversation()
    {
        yield return new WaitForSeconds(4f);

        countMenuText = list_textQuestionUI.Length;
        for (int i = 0; i < countMenuText; i++)
        {
            list_textQuestionUI[i].GetComponent<Text>().text = string.Empty;
            list_textQuestionUI[i].GetComponent<Button>().onClick.RemoveAllListeners();
        }

        if (globoDer)
        {
            textGlobeDerUI.text = string.Empty;

            globoDer.GetComponent<Image>().enabled = false;

        }
        else if (globoIzq)
        {
            textGlobeIzqUI.text = string.Empty;

            globoIzq.GetComponent<Image>().enabled = false;
        }

        menuText = null;
        list_textQuestionUI = null;
        verGlobes = null;
        textGlobeDerUI.text = string.Empty;
        textGlobeIzqUI.text = string.Empty;
        Destroy(m_Gobles);
        Destroy(m_MenuQuestion);

        Manager.SceneManager.active_Conversation = false;


        GEHandler.PlayInteraction.Try.Invoke();

    }

    /// <summary>
    /// Ends the exchange after 1.5 seconds: resets both animators, destroys the menu and signals
    /// the stop coroutine to finish.
    /// </summary>
    private IEnumerator PlayInteractionPlayer()
    {
        yield return new WaitForSeconds(1.5f);
        GetComponent<Animator>().SetTrigger("Reset");
        Manager.SceneManager.Player.GetComponent<Animator>().SetTrigger("EndConversation");
        menuText = null;
        Destroy(m_MenuQuestion);
        finishConversation = true;
    }


    private IEnumerator LocateBalloon(string text, bool activeGlobeder, bool playerGlobe)
    {
        // Only one balloon can be open at a time; a call while the balloon UI is active shows
        // nothing and ends at once.
        if (!uiGlobesConvers.activeSelf)
        {
            uiGlobesConvers.SetActive(true);

            Vector3 positionPlayerCamera = Vector3.zero;
            globoDer.gameObject.SetActive(true);
            globoBottonDer.gameObject.SetActive(true);
            globoBottonIzq.gameObject.SetActive(true);

            if (playerGlobe)
            {
                positionPlayerCamera = DataCamera.Intance.GetComponent<Camera>().WorldToScreenPoint(posGlobePlayer.position);
                globoDer.GetComponent<RectTransform>().position = new Vector2(positionPlayerCamera.x, positionPlayerCamera.y);

                positionPlayerCamera = DataCamera.Intance.GetComponent<Camera>().WorldToScreenPoint(posGlobePlayerLeft.position);
                globoBottonIzq.GetComponent<RectTransform>().position = new Vector2(positionPlayerCamera.x, positionPlayerCamera.y);

                positionPlayerCamera = DataCamera.Intance.GetComponent<Camera>().WorldToScreenPoint(posGlobePlayerRigth.position);
                globoBottonDer.GetComponent<RectTransform>().position = new Vector2(positionPlayerCamera.x, positionPlayerCamera.y);
            }
            else
            {
                positionObjectCamera = DataCamera.Intance.GetComponent<Camera>().WorldToScreenPoint(posGlobeObject.position);
                globoDer.GetComponent<RectTransform>().position = new Vector2(positionObjectCamera.x, positionObjectCamera.y);

                // All three candidate spots use the object's anchor, so the NPC's fallbacks sit at
                // the same point.
                positionObjectCamera = DataCamera.Intance.GetComponent<Camera>().WorldToScreenPoint(posGlobeObject.position);
                globoBottonIzq.GetComponent<RectTransform>().position = new Vector2(positionObjectCamera.x, positionObjectCamera.y);

                positionObjectCamera = DataCamera.Intance.GetComponent<Camera>().WorldToScreenPoint(posGlobeObject.position);
                globoBottonDer.GetComponent<RectTransform>().position = new Vector2(positionObjectCamera.x, positionObjectCamera.y);
            }

            // The first candidate balloon that lies inside the screen gets the text and the others
            // are hidden; with none inside, the UI closes with no text shown and the talk moves on.
            if (Manager.SceneManager.IsinsideScreen(globoDer.gameObject))
            {
                globoDer.GetComponentInChildren<Text>().text = text;
                globoBottonIzq.GetComponentInChildren<Text>().text = string.Empty;
                globoBottonDer.GetComponentInChildren<Text>().text = string.Empty;
                globoBottonDer.gameObject.SetActive(false);
                globoBottonIzq.gameObject.SetActive(false);

            }
            else if (Manager.SceneManager.IsinsideScreen(globoBottonIzq.gameObject))
            {
                globoBottonIzq.GetComponentInChildren<Text>().text = text;
                globoBottonDer.GetComponentInChildren<Text>().text = string.Empty;
                globoDer.GetComponentInChildren<Text>().text = string.Empty;
                globoBottonDer.gameObject.SetActive(false);
                globoDer.gameObject.SetActive(false);
            }
            else if (Manager.SceneManager.IsinsideScreen(globoBottonDer.gameObject))
            {
                globoBottonDer.GetComponentInChildren<Text>().text = text;
                globoBottonIzq.GetComponentInChildren<Text>().text = string.Empty;
                globoDer.GetComponentInChildren<Text>().text = string.Empty;
                globoBottonIzq.gameObject.SetActive(false);
                globoDer.gameObject.SetActive(false);
            }
            else
            {
                Debug.Log("Dont Place to put Globes");
                globoDer.gameObject.SetActive(false);
                globoBottonDer.gameObject.SetActive(false);
                globoBottonIzq.gameObject.SetActive(false);
                uiGlobesConvers.SetActive(false);

            }

            // The half second delay keeps the click that opened the balloon from closing it.
            yield return new WaitForSeconds(0.5f);
            // With no balloon placed, the waiting coroutine is told to move on at once.
            if (!uiGlobesConvers.activeSelf)
            {
                showNextGlobe = true;
            }

            while (uiGlobesConvers.activeSelf)
            {
                if (Input.GetKeyDown(KeyCode.Mouse0) && uiGlobesConvers.activeSelf)
                {
                    uiGlobesConvers.GetComponentInChildren<Text>().text = string.Empty;

                    globoDer.GetComponentsInChildren<Text>(true)[0].text = string.Empty;
                    globoIzq.GetComponentsInChildren<Text>(true)[0].text = string.Empty;


                    globoDer.gameObject.SetActive(false);
                    globoBottonDer.gameObject.SetActive(false);
                    globoBottonIzq.gameObject.SetActive(false);
                    uiGlobesConvers.SetActive(false);
                    // A left click clears and hides every balloon and tells the waiting coroutine
                    // to move on.
                    showNextGlobe = true;
                }
                yield return null;
            }

        }
        yield return null;
    }


    private IEnumerator StopInteractionConversation()
    {

        bool running = true;
        // The Interaccion setting is read again each frame, so a change applies while the
        // conversation is still open.
        int interaccion = PlayerPrefs.GetInt("Interaccion");
        while (running)
        {
            Debug.Log("stop");
            if (interaccion == 0 && !finishConversation)
            {
                GEHandler.StopInteraction.Try.Invoke();
                Manager.SceneManager.Player.GetComponent<Player_Movement>().StopAgentMovement();
            }

            if (!Manager.SceneManager.active_Conversation && !finishConversation)
            {
                Manager.SceneManager.active_Conversation = true;
            }

            if (interaccion == 1 && finishConversation)
            {
                GEHandler.PlayInteraction.Try.Invoke();
            }

            // Ends the loop, gives interaction back and clears finishConversation so the next
            // conversation starts fresh.
            if (finishConversation)
            {
                running = false;
                GEHandler.PlayInteraction.Try.Invoke();
                finishConversation = false;
                Manager.SceneManager.active_Conversation = false;
                StopCoroutine(StopInteractionConversation());
            }
            yield return null;
            interaccion = PlayerPrefs.GetInt("Interaccion");
        }
        yield return null;
    }

    private void Update()
    {
        // In the editor only, the A and S debug keys set the pending task state straight away; S
        // also completes the last pending task.
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.A))
        {
            CallShowMenuQuestion(false);
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            CallShowMenuQuestion(true);
        }
#endif

        Debug.Log("SaveConver: " + nodeSaveConversation);
        Debug.Log("taskcompleted: " + taskcompleted);
    }

}
