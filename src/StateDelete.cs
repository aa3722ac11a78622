using UnityEngine;
using GEMS;

/// <summary>
/// Encargado de destruir al objeto con esta clase asignada
/// </summary>
public class StateDelete : State
{
    #region methods

    /// <summary>
    /// Hides the object instead of destroying it and sets this component's estado to -2;
    /// Objects.estado does not change.
    /// </summary>
    public override bool Ejecutar(int pEstado)
    {
        if (pEstado == estado)
        {
            estado = -2;
            gameObject.SetActive(false);

            return true;
        }

        return false;
    }

    public override bool Ejecutar(string pTriger)
    {
        if (objetoTriger == pTriger)
        {
            estado = -2;
            gameObject.SetActive(false);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Otra opcion de ejecutar el destroy
    /// </summary>
    /// <param name="pDelete"></param>
    /// <returns></returns>
    public bool Ejecutar(bool pDelete)
    {
        if (pDelete)
        {
            estado = -2;
            gameObject.SetActive(false);

            return true;
        }
        return false;
    }

    #endregion
}
