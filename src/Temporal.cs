/*
 * Plain holder for one element's settings: its type, state, model, numeric values, three-slot
 * message arrays, trigger name, and rotation or movement data.
 */
using UnityEngine;
using System;

public class Temporal
{
    public Type tipoElement;

    public int estado;

    public GameObject modelo;
    public bool valueB;
    public float valueF;
    public float degreeRotate;
    public float spaceMove;
    public string[] mensajeNegativo = new string[3];
    public string[] mensajeNegativo1 = new string[3];
    public string[] Informacion = new string[3];

    public string objetoTriger = string.Empty;
    public string nombreVar = string.Empty;
    public Vector3 direccionARotar = Vector3.zero;
    public Vector3 direccionAMover = Vector3.zero;
    public string accion = string.Empty;
    public Temporal()
    {
        createMemori();
    }
    public void createMemori()
    {

    }
    /// <summary>
    /// Marks estado, degreeRotate and spaceMove as unset with -1 instead of 0. modelo, valueB,
    /// valueF, Informacion, objetoTriger and nombreVar keep their values.
    /// </summary>
    public void eraseTemporal()
    {
        tipoElement = null;

        estado = -1;

        mensajeNegativo.Initialize();
        mensajeNegativo1.Initialize();
        direccionARotar = Vector3.zero;
        degreeRotate = -1;
        direccionAMover = Vector3.zero;
        spaceMove = -1;
        accion = string.Empty;
    }
}
