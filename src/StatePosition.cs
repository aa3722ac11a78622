/*
 * Applies a one-off transform change to its GameObject when a state number or trigger name matches
 * this state's own. It then pushes the new state data onto the Objects component beside it. Both
 * Ejecutar overloads return true on a match and false otherwise. accion picks rotation, movement
 * or placement, and the two overloads handle movement differently.
 */
using UnityEngine;

public class StatePosition : State
{
    public enum tipo:int { rotar,mover,newPosition}
    public Vector3 direccionARotar;
    public float degreeRotate;
    public Vector3 direccionAMover;
    public Vector3 RotarAngulo;
    public Vector3 newDireccionAMover;
    public Vector3 newRotation;
   
    public tipo accion;
    /// <summary>
    /// Index 1 selects mover and any other value selects rotar. newPosition is set only by
    /// assigning accion directly.
    /// </summary>
    public void setAccion(int index)
    {
        if (index == 1)
            accion = tipo.mover;
        else
            accion = tipo.rotar;
    }
   
    public override bool Ejecutar(int pEstado)
    {
        if (pEstado == estado)
        {
            if (accion == tipo.mover)
            {
                // An enabled Animator would write over the transform, so it is switched off before
                // the change. On this path, mover sets absolute Euler angles from RotarAngulo and
                // does not move the object.
                GetComponent<Animator>().enabled = false;
                transform.eulerAngles = RotarAngulo;
            }
            else if (accion == tipo.rotar)
            {
                GetComponent<Animator>().enabled = false;
                // Rotates in local space and accumulates: axis (0,1,0) with 90 degrees adds a
                // further quarter turn on every match.
                transform.Rotate(direccionARotar, degreeRotate);
                
            }
            else
            {
                GetComponent<Animator>().enabled = false;
                transform.localPosition = newDireccionAMover;
                transform.localEulerAngles = newRotation;

            }
            // Requires an Objects component on this GameObject.
            Objects obj = gameObject.GetComponent<Objects>();
            // Texts are copied only when both arrays have a non-empty first entry. In that case
            // all three slots of each array, plus Informacion, are replaced. estado and the
            // interaction flags are written either way.
            if (mensajeNegativo[0] != string.Empty && mensajeNegativo1[0] != string.Empty)
            {
                obj.mensajeNegativo[0] = mensajeNegativo[0];
                obj.mensajeNegativo[1] = mensajeNegativo[1];
                obj.mensajeNegativo[2] = mensajeNegativo[2];
                obj.mensajeNegativo1[0] = mensajeNegativo1[0];
                obj.mensajeNegativo1[1] = mensajeNegativo1[1];
                obj.mensajeNegativo1[2] = mensajeNegativo1[2];
                obj.Informacion[0] = Informacion[0];
                obj.Informacion[1] = Informacion[1];
                obj.Informacion[2] = Informacion[2];

            }
            obj.estado = estado;
            obj.canItemInteraction = newCanItemInteraction;
            obj.executeActionInformation = newExecuteActionInformation;
            
            return true;
        }
        return false;
    }
    public override bool Ejecutar(string pTriger)
    {
        if (pTriger == objetoTriger)
        {
            if (accion == tipo.mover)
            {
                // The trigger path leaves the Animator as it is and adds direccionAMover to the
                // world position, so repeated triggers keep shifting the object.
                transform.position += direccionAMover;
               
            }
            else if (accion == tipo.rotar)
            {
                transform.Rotate(direccionARotar, degreeRotate);
                
            }else
            {
                transform.localPosition = newDireccionAMover;
                transform.localEulerAngles = newRotation;

            }
            Objects obj = gameObject.GetComponent<Objects>();
            if (mensajeNegativo[0] != string.Empty && mensajeNegativo1[0] != string.Empty)
            {
                obj.mensajeNegativo[0] = mensajeNegativo[0];
                obj.mensajeNegativo[1] = mensajeNegativo[1];
                obj.mensajeNegativo[2] = mensajeNegativo[2];
                obj.mensajeNegativo1[0] = mensajeNegativo1[0];
                obj.mensajeNegativo1[1] = mensajeNegativo1[1];
                obj.mensajeNegativo1[2] = mensajeNegativo1[2];
                obj.Informacion[0] = Informacion[0];
                obj.Informacion[1] = Informacion[1];
                obj.Informacion[2] = Informacion[2];

            }
            obj.estado = estado;
            obj.canItemInteraction = newCanItemInteraction;
            obj.executeActionInformation = newExecuteActionInformation;
            
            return true;
        }
        return false;
    }
}
