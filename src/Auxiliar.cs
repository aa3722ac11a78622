/*
 * Plain data holder pairing a GameObject with a string, with no behavior.
 */
using UnityEngine;

public class Auxiliar
{
    public GameObject modelo;
    public string ObjetoTriger;
}
