/*
 * A State that, when matched by a saved state number or by a dropped item's trigger name, sets one
 * Animator parameter and copies its texts and flags onto the Objects component on the same
 * GameObject. The Animator is fetched when the state runs, not cached at startup. Returning true
 * tells the loops in Objects to stop at this component.
 */
using UnityEngine;
using System.Collections;
using GEMS;

/// <summary>
/// Encargado de animar el objeto
/// </summary>
public class StateAnimation : State
{

    private Animator animator;

    #region atributes

    /// <summary>
    /// Tipo de componente del animator
    /// </summary>
    public enum TipoVar { booleana, flotante,triger, NoSelected };

    /// <summary>
    /// Tipo de variable
    /// </summary>
    public TipoVar tipo = TipoVar.NoSelected;

    /// <summary>
    /// Nombre de la animacion a interpolar
    /// </summary>
    public string nombreVar = string.Empty;

    /// <summary>
    /// Valor caso de es un valor booleano
    /// </summary>
    public bool valueB;

    /// <summary>
    /// Valor caso se un valor flotante
    /// </summary>
    public float valueF;

    /// <summary>
    /// Si muestra un estado inactivo en el animator
    /// </summary>
    public bool inactiveState;
    #endregion

    #region methods

    /// <summary>
    /// Maps 0, 1 and 2 to booleana, flotante and triger; any other index, negatives included, gives
    /// NoSelected.
    /// </summary>
    public void setTipo(int index)
    {
        if (index == 0)
        {
            tipo = TipoVar.booleana;
        }
        else if (index == 1)
        {
            tipo = TipoVar.flotante;
        }
        else if (index == 2)
        {
            tipo = TipoVar.triger;
        }
        else
        {
            tipo = TipoVar.NoSelected;
        }
    }
    /// <summary>
    /// Only the number equal to estado runs. Bool and float parameters also mark inactiveState; any
    /// other tipo, NoSelected included, fires nombreVar as a trigger. An empty nombreVar or a
    /// missing Animator skips the animation but still applies the copies below.
    /// </summary>
    public override bool Ejecutar(int pEstado)
    {
        if (pEstado == estado) //Si coincide con el estado del objeto, ejecutar la animacion
        {
            try{
                animator = gameObject.GetComponent<Animator>();
            } catch (System.Exception e) {
                Debug.LogWarning(e);
            }

            if (animator != null && nombreVar != string.Empty && tipo == TipoVar.booleana)
            {
                animator.SetBool(nombreVar, valueB);
                inactiveState = true;
            }
            else if (animator != null && nombreVar != string.Empty && tipo == TipoVar.flotante)
            {
                animator.SetFloat(nombreVar, valueF);
                inactiveState = true;
            }else if(animator != null && nombreVar != string.Empty){
                animator.SetTrigger(nombreVar);
            }

            // Assumes an Objects component on the same GameObject; without one, the copies below
            // throw NullReferenceException.
            Objects obj = gameObject.GetComponent<Objects>();

            // The negative messages are copied only when the first entry of both arrays is
            // non-empty, whereas Informacion and both flags below are always overwritten, so an
            // empty Informacion here blanks the object's text.
            if (mensajeNegativo[0] != string.Empty && mensajeNegativo1[0] != string.Empty)
            {
                obj.mensajeNegativo[0] = mensajeNegativo[0];
                obj.mensajeNegativo[1] = mensajeNegativo[1];
                obj.mensajeNegativo[2] = mensajeNegativo[2];

                obj.mensajeNegativo1[0] = mensajeNegativo1[0];
                obj.mensajeNegativo1[1] = mensajeNegativo1[1];
                obj.mensajeNegativo1[2] = mensajeNegativo1[2];
            }

            // Objects.estado takes newState only when chanceNewState is set; otherwise it keeps
            // its current value.
            if (chanceNewState)
            {
                obj.estado = newState;
            }

            obj.Informacion[0] = Informacion[0];
            obj.Informacion[1] = Informacion[1];
            obj.Informacion[2] = Informacion[2];
            obj.canItemInteraction = newCanItemInteraction;
            obj.executeActionInformation = newExecuteActionInformation;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Matches a dropped item's name. Unlike the numeric path, bool and float types also fire the
    /// "inactive" trigger and leave inactiveState untouched.
    /// </summary>
    public override bool Ejecutar(string pTriger)
    {
        if (pTriger == objetoTriger)
        {
            try
            {
                animator = gameObject.GetComponent<Animator>();
            }
            catch (System.Exception e)
            {
                Debug.LogWarning(e);
            }

            if (animator != null && nombreVar != string.Empty && tipo == TipoVar.booleana)
            {
                animator.SetBool(nombreVar, valueB);
                animator.SetTrigger("inactive");
            }
            else if (animator != null && nombreVar != string.Empty && tipo == TipoVar.flotante)
            {
                animator.SetFloat(nombreVar, valueF);
                animator.SetTrigger("inactive");
            }else if(animator != null && nombreVar != string.Empty){
                animator.SetTrigger(nombreVar);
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
            }

            if (chanceNewState)
            {
                obj.estado = newState;
            }
            obj.Informacion[0] = Informacion[0];
            obj.Informacion[1] = Informacion[1];
            obj.Informacion[2] = Informacion[2];
            obj.canItemInteraction = newCanItemInteraction;
            obj.executeActionInformation = newExecuteActionInformation;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Waits two seconds and then disables the Animator, which freezes it in its current pose.
    /// </summary>
    IEnumerator StopAnimation()
    {
        yield return new WaitForSeconds(2);

        animator.enabled = false;

        StopCoroutine(StopAnimation());
    }
    #endregion

}
