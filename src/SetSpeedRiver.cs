/*
 * At start, finds the first "Obj"-tagged object whose Objects.nombre, at the current language
 * index, equals nameObject at that index. It sets that object's rioCorriente.Speed to -0.1 and
 * copies in the three-entry message and information arrays. The "Lang" value is used directly as
 * an index, so both name arrays need an entry for it, and every tagged object needs an Objects
 * component.
 */
using UnityEngine;

public class SetSpeedRiver : MonoBehaviour
{
    public string[] nameObject;
    public string[] Informacion = new string[3];
    public string[] mensajeNegativo = new string[3];
    public string[] mensajeNegativo1 = new string[3];
    // Use this for initialization
    void Start()
    {
        int idioma = PlayerPrefs.GetInt("Lang");
        GameObject[] Objetos = GameObject.FindGameObjectsWithTag("Obj");

        foreach (GameObject obj in Objetos)
        {
            Objects script = obj.GetComponent<Objects>();
            if (script.nombre[idioma] == nameObject[idioma])
            {
                obj.GetComponent<rioCorriente>().Speed = -0.1f;
                script.mensajeNegativo[0] = mensajeNegativo[0];
                script.mensajeNegativo[1] = mensajeNegativo[1];
                script.mensajeNegativo[2] = mensajeNegativo[2];
                script.mensajeNegativo1[0] = mensajeNegativo1[0];
                script.mensajeNegativo1[1] = mensajeNegativo1[1];
                script.mensajeNegativo1[2] = mensajeNegativo1[2];
                script.Informacion[0] = Informacion[0];
                script.Informacion[1] = Informacion[1];
                script.Informacion[2] = Informacion[2];
                break;
            }
        }
    }
}
