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
        int aux = PlayerPrefs.GetInt("Lang");
        GameObject[] Objetos = GameObject.FindGameObjectsWithTag("Obj");

        foreach (GameObject obj in Objetos)
        {
            Objects aux2 = obj.GetComponent<Objects>();
            // "Lang" indexes the name arrays, so both must hold an entry for each language. Only
            // the first match is changed, and every "Obj" object needs an Objects component.
            if (aux2.nombre[aux] == nameObject[aux])
            {
                obj.GetComponent<rioCorriente>().Speed = -0.1f;
                aux2.mensajeNegativo[0] = mensajeNegativo[0];
                aux2.mensajeNegativo[1] = mensajeNegativo[1];
                aux2.mensajeNegativo[2] = mensajeNegativo[2];
                aux2.mensajeNegativo1[0] = mensajeNegativo1[0];
                aux2.mensajeNegativo1[1] = mensajeNegativo1[1];
                aux2.mensajeNegativo1[2] = mensajeNegativo1[2];
                aux2.Informacion[0] = Informacion[0];
                aux2.Informacion[1] = Informacion[1];
                aux2.Informacion[2] = Informacion[2];
                break;
            }
        }
    }
}
