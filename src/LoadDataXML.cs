using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;


/// <summary>
/// clase encargada de guardar los tag xml asignados de los dialogos
/// </summary>
public class LoadDataXML
{
    //parametro de respuesta donde carga cada uno de los atributos respectivos de cada respuesta
    private attributesAnswer attAnsw;

    //objeto donde se almacena la pregunta, lista de respuestas y variables necesarios para saber si lo siguiente es la siguiente pregunta u otro nodo
    private answer objAnsw;
    //clave-valor donde va a guardar cada pregunta con su respectiva respuesta o lista de respuestas
    public Dictionary<string, answer> dialogue;

    //contador de nodos para saber en que nodo esta y cargar las preguntas respectivas de ese nodo
    private int countNode;
    /// <summary>
    /// Public field, separate from the loop variable node inside ParseDataTextXML.
    /// </summary>
    public int node;
    //texto de la pregunta
    private string textQuestion = string.Empty;

    /// <summary>
    /// metodo encargado de parsear el texto xml de la conversacion y cargarlo a memoria
    /// </summary>
    /// <param name="dataTexFileXML">data de entrada a ser parseada</param>
    /// <param name="nodeConversation">nodo de la conversacion</param>
    /// <returns>retorna un diccionario con las respectivas preguntas con sus respuestas o retorna nulo por el motivo</returns>
    public Dictionary<string, answer> ParseDataTextXML(TextAsset dataTexFileXML, int nodeConversation)
    {
        //string reader
        string textDataXML = dataTexFileXML.text;
        //creamos XmlDocument y lo cargamos con nuestro archivo xml
        XmlDocument docXML = new XmlDocument();
        // With no resolver, external entities and DTDs in the text are not fetched.
        docXML.XmlResolver = null;
        docXML.Load(new StringReader(textDataXML));

        //2-hacemos una evaluacion por solo tomar el tag dialogue y lo cargamos en un nodo del tipo XmlNodeList
        string xpath = "conversation/dialogue";
        // The path is relative to the document node, so the root element must be named
        // conversation.
        XmlNodeList nodeN = docXML.SelectNodes(xpath);
        //por cada uno de los dialogo que estan en el archivo vamos a tomar los atributos respectivos y los que sean sub nodos 
        foreach (XmlNode node in nodeN)
        {
            //creamos un nuevo clave-valor encapsulado con la pregunta y el objeto donde esta la lista de respuestas
            dialogue = new Dictionary<string, answer>();
            //3-condicion para saber si el numero de nodos fue alcanzado
            if (countNode < nodeConversation)
            {
                //recorremos la estructura del dialogue buscando los subnodos de questions que contienen la pregunta, respuesta y atributos
                foreach (XmlNode data in node.SelectNodes("question"))
                {
                    //recorremos sus subtags a buscar respuestas
                    objAnsw = new answer();
                    objAnsw.L_attAnsw = new List<attributesAnswer>();
                    //cargamos los atributos del tag question en el objeto answer
                    objAnsw.nextDialogue = XmlConvert.ToInt32(data.Attributes.GetNamedItem("nextDialogue").Value);
                    objAnsw.task = XmlConvert.ToInt32(data.Attributes.GetNamedItem("task").Value);
                    objAnsw.exitConversation = XmlConvert.ToInt32(data.Attributes.GetNamedItem("exit").Value);

                    // sacamos la pregunta con SelectSingleNode solo es text ya que solo es una pregunta por question nunca van a ser dos preguntas
                    textQuestion = data.SelectSingleNode("text").InnerText;
                    //hacemos la evaluacion del texto de la pregunta, para hacer un recorrido de solo los subnodos de answer
                    //las cuales necesitamos sacar el mensaje y los atributos respectivos ti y tf de cada texto
                    foreach (XmlNode answerNode in data.SelectNodes("answers/answer"))
                    {
                        attAnsw = new attributesAnswer();
                        //cargamos los atributos que predefinimos de cada subnodo que es la respuesta
                        attAnsw.TimeInic = XmlConvert.ToInt32(answerNode.Attributes.GetNamedItem("ti").Value);
                        attAnsw.TimeEnd = XmlConvert.ToInt32(answerNode.Attributes.GetNamedItem("tf").Value);
                        //cargamos el mensaje de texto de la respuesta
                        attAnsw.subAnswer = answerNode.InnerText;

                        //insertamos el todo a la lista
                        objAnsw.L_attAnsw.Add(attAnsw);
                    }//fin del recorrido de subnodos de answer

                    // insertamos la pregunta y el objeto anterior creado en el clave-valor
                    dialogue.Add(textQuestion, objAnsw);

                    //fin del recorrido de pregunta y respuestas
                }//fin del recorrido de question

                //aumentamos el contador de los nodos que hay en el archivo con conversaciones
                countNode++;
                // Example: nodeConversation 2 reads the first and second dialogues and returns the
                // second. countNode is reset here and before a null return, so the next call counts
                // from the first dialogue again.
                if (countNode == nodeConversation)
                {
                    //reseteamos el contador cuando se cumpla esta condicion						
                    countNode = 0;
                    //4-retornamos el diccionario capturado que contiene pregunta con lista de respuestas a la preguntas que se llama
                    return dialogue;
                }//fin de condicion del contador
            }//fin del if condicion de numero de nodos
        }//fin del foreach que nombramos al inicio por nodeN que son dialogue
        countNode = 0;
        return null;
    }//end method

    //iniciar la conversacion cargando el texto necesario para introducir en sistema de conversacion
    public Dictionary<string, answer> initConversation()
    {
        Dictionary<string, answer> dialogue = new Dictionary<string, answer>();
        //creamos un nuevo clave-valor encapsulado con la pregunta y el objeto donde esta la lista de respuestas
        answer objAnsw = new answer();
        objAnsw.L_attAnsw = new List<attributesAnswer>();

        objAnsw.nextDialogue = 0;
        objAnsw.task = 0;
        objAnsw.exitConversation = 1;

        attributesAnswer attAnsw = new attributesAnswer();
        attAnsw.TimeInic = 100;
        attAnsw.TimeEnd = 200;
        attAnsw.subAnswer = "Que bien muchacho.";
        // attributesAnswer is a struct, so each Add stores a copy and the later edits don't change
        // earlier entries.
        objAnsw.L_attAnsw.Add(attAnsw);
        attAnsw.TimeInic = 100;
        attAnsw.TimeEnd = 200;
        attAnsw.subAnswer = "Buena idea.";
        objAnsw.L_attAnsw.Add(attAnsw);
        attAnsw.TimeInic = 100;
        attAnsw.TimeEnd = 200;
        attAnsw.subAnswer = "Coje esta lista de unas cuantas cosas que necesito.";
        objAnsw.L_attAnsw.Add(attAnsw);

        // insertamos la pregunta y el objeto anterior creado en el clave-valor
        dialogue.Add("Hey Jacinto, aquí te traigo miel para el café.", objAnsw);



        return dialogue;
    }

    //estructura de respuesta donde esta almacenado si lo siguiente es preguta/respuesta y la una lista de respuestas
    public struct answer
    {
        /// <summary>
        /// These values come straight from the question attributes nextDialogue, task and exit.
        /// </summary>
        public int nextDialogue;
        public int task;
        public int exitConversation;
        public List<attributesAnswer> L_attAnsw;
    }

    //estructura de atributos que predefinimos de cada subnodo que es la respuesta
    public struct attributesAnswer
    {
        /// <summary>
        /// From the ti and tf attributes, as whole numbers.
        /// </summary>
        public int TimeInic;
        public int TimeEnd;
        public string subAnswer;
    }


}
