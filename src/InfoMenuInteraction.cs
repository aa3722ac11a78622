/*
 * Stores one action name; itAccion reports whether a given name matches it exactly, case included.
 */
using UnityEngine;

public class InfoMenuInteraction : MonoBehaviour
{
	public string accion;
	GameObject manoAbierta;
	GameObject manoCerrada;

	public bool itAccion(string nAccion){
		if (nAccion == accion)
			return true;

		return false;
	}

	public void setAccion(string pAccion){
		accion = pAccion;
	}


}
