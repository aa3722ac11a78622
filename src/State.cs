using UnityEngine;
using GEMS;

/// <summary>
/// MClase en cargada de actualizar un objeto
/// </summary>
public abstract class State : GameEventListener
{

    #region atributes
    /// <summary>
    /// Estado numerico del objeto
    /// </summary>
    public int estado;

    /// <summary>
    /// Si tendra comportamiento diferente cuando sea cogido
    /// </summary>
    public bool newCanItemInteraction;
    /// <summary>
    /// Three entries each, same language order as Objects; they are copied onto the object when the
    /// state runs.
    /// </summary>
    public string[] mensajeNegativo = new string[3];
    public string[] mensajeNegativo1 = new string[3];
    public string[] Informacion = new string[3];


    /// <summary>
    /// Solo sera aplicado si el item al interactuar con un objeto tiene que moverse hasta el objeto
    /// </summary>
    public string objetoTriger;
    public string showMessageAction; //Mensaje a visualizar al ejecutar el estado
    public bool newExecuteActionInformation; //Ejecutar accion al investigar

    /// <summary>
    /// When set, Ejecutar also writes newState into the object's estado.
    /// </summary>
    public bool chanceNewState;
    public int newState;
    #endregion

    #region methods
    /// <summary>
    /// Método encargado de actualizar el estado del objeto
    /// </summary>
    /// <param name="pEstad">El estado numerico del comportamiento del objeto</param>
    /// <returns>True si es que el estado cambio al ejecutar el método</returns>
    public abstract bool Ejecutar(int pEstad);

    /// <summary>
    /// Método encargado de actualizar el estado del objeto
    /// </summary>
    /// <param name="pTriger">El objeto que sera intersectado</param>
    /// <returns>True si es que se produjo el objeto con el que se sobrepusó</returns>
    public abstract bool Ejecutar(string pTriger);

    #endregion
}
