/*
 * A State that replaces its object with a new prefab instance. The copy takes the same parent,
 * local position, local rotation and this state's estado, is passed to
 * SceneManager.InitStateObject, and then receives this state's texts and flags while the original
 * GameObject is destroyed. Both Ejecutar overloads do the same work and differ only in matching on
 * a state number or on a trigger name.
 */
using UnityEngine;
using GEMS;
using static Manager;

///<summary>  
/// Clase encargada de cambiar el modelo al ejecutar el estado
///</summary> 
public class StateModel : State
{
    #region attributes

    /// <summary>
    /// Nuevo modelo del objeto
    /// </summary>
    public GameObject ModeloNuevo;

    #endregion

    #region methods

    public override bool Ejecutar(int pEstado)
    {
        if (pEstado == estado)
        {
            GameObject temp = Instantiate(ModeloNuevo);
            temp.transform.parent = gameObject.transform.parent;
            temp.transform.localPosition = transform.localPosition;
            temp.transform.localRotation = transform.localRotation;
            // estado is set before InitStateObject, so the initialisation sees the matched state
            // number.
            temp.GetComponent<Objects>().estado = estado;

            SceneManager.InitStateObject(temp.GetComponent<Objects>());
            
            // Unity's Destroy takes effect at the end of the frame, so the rest of this method
            // still runs.
            Destroy(gameObject);

            // The values set below go to the new copy, not to the object being destroyed.
            Objects tempObj = temp.GetComponent<Objects>();
            tempObj.name = temp.name;

            // Informacion is copied only together with the negative messages here, whereas
            // StateAnimation always overwrites it.
            if (mensajeNegativo[0] != string.Empty && mensajeNegativo1[0] != string.Empty)
            {
                tempObj.mensajeNegativo[0] = mensajeNegativo[0];
                tempObj.mensajeNegativo[1] = mensajeNegativo[1];
                tempObj.mensajeNegativo[2] = mensajeNegativo[2];

                tempObj.mensajeNegativo1[0] = mensajeNegativo1[0];
                tempObj.mensajeNegativo1[1] = mensajeNegativo1[1];
                tempObj.mensajeNegativo1[2] = mensajeNegativo1[2];

                tempObj.Informacion[0] = Informacion[0];
                tempObj.Informacion[1] = Informacion[1];
                tempObj.Informacion[2] = Informacion[2];
            }


            // Reassigned after InitStateObject, so any change that initialisation made to estado
            // is reset to the matched number.
            tempObj.estado = estado;
            tempObj.canItemInteraction = newCanItemInteraction;
            tempObj.executeActionInformation = newExecuteActionInformation;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same replacement, matched by trigger name.
    /// </summary>
    public override bool Ejecutar(string pTriger)
    {
        if (pTriger == objetoTriger)
        {
            GameObject temp = Instantiate(ModeloNuevo);
            temp.transform.parent = gameObject.transform.parent;
            temp.transform.localPosition = transform.localPosition;
            temp.transform.localRotation = transform.localRotation;
            // The trigger path also gives the copy this state's estado, not a value derived from
            // the trigger.
            temp.GetComponent<Objects>().estado = estado;

            SceneManager.InitStateObject(temp.GetComponent<Objects>());
            
            Destroy(gameObject);

            Objects tempObj = temp.GetComponent<Objects>();

            if (mensajeNegativo[0] != string.Empty && mensajeNegativo1[0] != string.Empty)
            {
                tempObj.mensajeNegativo[0] = mensajeNegativo[0];
                tempObj.mensajeNegativo[1] = mensajeNegativo[1];
                tempObj.mensajeNegativo[2] = mensajeNegativo[2];

                tempObj.mensajeNegativo1[0] = mensajeNegativo1[0];
                tempObj.mensajeNegativo1[1] = mensajeNegativo1[1];
                tempObj.mensajeNegativo1[2] = mensajeNegativo1[2];

                tempObj.Informacion[0] = Informacion[0];
                tempObj.Informacion[1] = Informacion[1];
                tempObj.Informacion[2] = Informacion[2];
            }

            // As in the numeric overload, the flags are always overwritten on the copy, even when
            // the message copy above is skipped.
            tempObj.estado = estado;
            tempObj.canItemInteraction = newCanItemInteraction;
            tempObj.executeActionInformation = newExecuteActionInformation;
            return true;
        }

        return false;
    }
    #endregion
}
