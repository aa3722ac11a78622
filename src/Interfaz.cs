/*
 * Holds an object's interaction data as public fields exposed in the Inspector: a hint object,
 * talk and pick-up flags, names and information texts, an XML asset, and state, milestone and
 * mission numbers. It has no behavior of its own.
 */
using UnityEngine;

public class Interfaz : MonoBehaviour
{

    public GameObject hint;
    public int Id = -1;

    public bool puedoHablar, puedoSerCogido;

    /// <summary>
    /// Conversación
    /// </summary>
    // Espacios para los nombres de los personajes
    public string[] nombres = new string[3];

    public string[] Informacion = new string[3];

    public static Interfaz Intance = null;

    public GameObject modelo;

    public GameObject logoItems;

    public GameObject menu;

    public GameObject globoInterac;

    public int nodoConversacion = 0;

    public int estado = 0;

    [HideInInspector]
    public bool cumpleHito = false;

    public int numberHito = 0;
    public bool CumpleMission = false;

    public int numberMission = 0;

    /// <summary>
    /// Like nombres and Informacion, both message arrays start as three null entries.
    /// </summary>
    public string[] mensajeNegativo = new string[3];
    public string[] mensajeNegativo1 = new string[3];

    public TextAsset xml;
    public GameObject Globos, MenuQuestion;
}
