/*
 * Moves the player between areas from the map menu. Teleport parses a block-and-scene string,
 * updates which map entries are shown, and records a block level on DataCamera.Intance. It then
 * either loads a new scene or only closes the menu and resumes. Before a load, ResetPositionBlocks
 * sets the StateBlock gate children of the scene being left to fixed active states, chosen by wall
 * name. Both methods share the Manager.SceneManager state (current_level, map_elements, Player)
 * and close the menu through UI_Manager.Instance.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

using static Manager;

public class Map : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Expects at least two space-separated tokens: a block level name, then the destination scene.
    /// Fewer tokens make data[1] throw. For example "Rio-Crucero Monte" gives data[0] =
    /// "Rio-Crucero" and data[1] = "Monte"; extra tokens are ignored.
    /// </summary>
    public void Teleport(string block_scene)
    {
        // The player's agent is stopped first, so it is not left moving while the menu closes and
        // the scene changes.
        SceneManager.Player.GetComponent<Player_Movement>().StopAgentMovement();

        string[] data = block_scene.Split(' ');

        // Hides the chosen area's map entry and its label, so the destination just picked is not
        // offered again while there; the entries hidden before are offered again.
        foreach (GameObject place in SceneManager.map_elements)
        {
            foreach (Transform entry in place.transform)
            {
                entry.gameObject.SetActive(true);
            }
        }
        // The destination picks which map_elements slot is hidden, and Monte hides slots 2 and 3,
        // so the list needs at least five entries. A destination not matched here leaves every
        // entry shown.
        if (data[1] == "Pueblo")
        {
            SceneManager.map_elements[0].transform.FindChild("Town").gameObject.SetActive(false);
            SceneManager.map_elements[0].transform.FindChild("Town_Label").gameObject.SetActive(false);
        }
        else if (data[1] == "Bohio")
        {
            SceneManager.map_elements[1].transform.FindChild("Hut").gameObject.SetActive(false);
            SceneManager.map_elements[1].transform.FindChild("Hut_Label").gameObject.SetActive(false);
        }
        else if (data[1] == "Monte")
        {
            SceneManager.map_elements[2].transform.FindChild("River").gameObject.SetActive(false);
            SceneManager.map_elements[2].transform.FindChild("River_Label").gameObject.SetActive(false);
            SceneManager.map_elements[3].transform.FindChild("Forest").gameObject.SetActive(false);
            SceneManager.map_elements[3].transform.FindChild("Forest_Label").gameObject.SetActive(false);
        }
        else if (data[1] == "Campamento")
        {
            SceneManager.map_elements[4].transform.FindChild("Camp").gameObject.SetActive(false);
            SceneManager.map_elements[4].transform.FindChild("Camp_Label").gameObject.SetActive(false);
        }

        // Monte always takes the loading path, even when it is already the current level. Any
        // other destination loads only when it differs from current_level.
        if (data[1] == "Monte" || data[1] != SceneManager.current_level)
        {
            // For Bohio the block level comes from the area being left, not from data[0]. From
            // Monte or Campamento it is "Monte-Bohio", from Pueblo it is "Pueblo-Bohio", and from
            // anywhere else blockLevel keeps its previous value.
            if (data[1] == "Bohio")
            {
                if (SceneManager.current_level == "Monte" || SceneManager.current_level == "Campamento")
                {
                    DataCamera.Intance.blockLevel = "Monte-Bohio";
                }
                else if (SceneManager.current_level == "Pueblo")
                {
                    DataCamera.Intance.blockLevel = "Pueblo-Bohio";
                }
            }
            else
            {
                // With "Rio-Crucero Monte", blockLevel becomes "Rio-Crucero".
                DataCamera.Intance.blockLevel = data[0];
            }

            SceneManager.sceneToLoad = data[1];
            UI_Manager.Instance.Map_Menu.SetActive(false);
            // Map_Menu is hidden first, so while the pause menu is closed, isPaused turns off the
            // blur, vignette and black background.
            UI_Manager.Instance.isPaused();
            // Runs while current_level still names the area being left and its walls are still
            // loaded, ahead of SceneManager.Salvar(1) and the load.
            ResetPositionBlocks(SceneManager.current_level);
            SceneManager.Salvar(1);
            SceneManager.LoadScene(data[1]);
        }
        else
        {
            // Picking the current area (other than Monte) only closes the menu and calls
            // SceneManager.GameAwake. No scene loads and blockLevel is unchanged.
            UI_Manager.Instance.Map_Menu.SetActive(false);
            UI_Manager.Instance.isPaused();
            SceneManager.GameAwake();
        }
    }

    /// <summary>
    /// For each BlockWall whose name is listed under the given scene, switches its StateBlock
    /// children on or off as written. Walls not listed keep their state, and an unlisted scene name
    /// changes nothing.
    /// </summary>
    private void ResetPositionBlocks(string nameScene)
    {

        // FindGameObjectsWithTag returns only active objects, so an inactive BlockWall is not
        // reset.
        GameObject[] blockWall = GameObject.FindGameObjectsWithTag("BlockWall");

        switch (nameScene)
        {
            case "Bohio":
                foreach (GameObject wall in blockWall)
                {
                    // Passing true includes inactive children; two-sided gates assume at least two
                    // StateBlock children, since sides[1] throws otherwise.
                    var sides = wall.GetComponentsInChildren<StateBlock>(true);

                    // GetComponentsInChildren returns components in hierarchy order, so sides[0]
                    // is the first StateBlock found under the wall.
                    if (wall.name == "Frente-Sala")
                    {
                        sides[0].gameObject.SetActive(true);
                        sides[1].gameObject.SetActive(true);
                    }
                    else if (wall.name == "Cuarto-Patio")
                    {
                        sides[0].gameObject.SetActive(true);
                        sides[1].gameObject.SetActive(true);
                    }

                    else if (wall.name == "Corral-Patio")
                    {
                        // Corral-Patio is the one Bohio gate whose first side is switched off
                        // while the second is switched on.
                        sides[0].gameObject.SetActive(false);
                        sides[1].gameObject.SetActive(true);
                    }
                    else if (wall.name == "Sembrado-Patio")
                    {
                        sides[0].gameObject.SetActive(true);
                        sides[1].gameObject.SetActive(true);

                    }
                    else if (wall.name == "Frente-Patio")
                    {
                        sides[0].gameObject.SetActive(true);
                        sides[1].gameObject.SetActive(true);

                    }
                    else if (wall.name == "Monte-Bohio")
                    {
                        // Monte-Bohio and Pueblo-Bohio, the values Teleport writes when heading to
                        // Bohio, touch only sides[0], so one StateBlock child is enough.
                        sides[0].gameObject.SetActive(true);
                    }
                    else if (wall.name == "Pueblo-Bohio")
                    {
                        sides[0].gameObject.SetActive(true);
                    }
                    else if (wall.name == "Cuarto-Sala")
                    {
                        sides[0].gameObject.SetActive(true);
                        sides[1].gameObject.SetActive(true);
                    }
                }
                break;
            // Campamento-Monte and Monte-Bohio are also handled under Monte, so a wall joining two
            // areas is reset from either side.
            case "Campamento":
                foreach (var wall in blockWall)
                {
                    var sides = wall.GetComponentsInChildren<StateBlock>(true);

                    if (wall.name == "Campamento-Monte")
                    {
                        sides[0].gameObject.SetActive(true);
                    }
                    else if (wall.name == "Centro-Entrada")
                    {
                        sides[0].gameObject.SetActive(true);
                        sides[1].gameObject.SetActive(true);
                    }
                    else if (wall.name == "Jefe-Centro")
                    {
                        // Jefe-Centro, Cocina-Centro and Cepo-Centro share one layout: first side
                        // on, second side off.
                        sides[0].gameObject.SetActive(true);
                        sides[1].gameObject.SetActive(false);
                    }
                    else if (wall.name == "Cocina-Centro")
                    {
                        sides[0].gameObject.SetActive(true);
                        sides[1].gameObject.SetActive(false);
                    }
                    else if (wall.name == "Cepo-Centro")
                    {
                        sides[0].gameObject.SetActive(true);
                        sides[1].gameObject.SetActive(false);
                    }
                    else if (wall.name == "Centro-Campamento-Cinematica")
                    {
                        sides[0].gameObject.SetActive(true);
                    }
                }
                break;

            case "Monte":
                foreach (var wall in blockWall)
                {
                    var sides = wall.GetComponentsInChildren<StateBlock>(true);

                    if (wall.name == "Rio-Crucero")
                    {
                        sides[0].gameObject.SetActive(true);
                        sides[1].gameObject.SetActive(true);

                    }
                    else if (wall.name == "Crucero-Arbol")
                    {
                        sides[0].gameObject.SetActive(true);
                        sides[1].gameObject.SetActive(true);

                    }
                    else if (wall.name == "Monte-Bohio")
                    {
                        sides[0].gameObject.SetActive(true);
                    }
                    else if (wall.name == "Campamento-Monte")
                    {
                        sides[0].gameObject.SetActive(true);
                    }
                }
                break;

            case "Pueblo":
                foreach (var wall in blockWall)
                {
                    var sides = wall.GetComponentsInChildren<StateBlock>(true);

                    if (wall.name == "Pueblo-Bohio")
                    {
                        sides[0].gameObject.SetActive(true);
                    }
                    else if (wall.name == "Frente-Calle")
                    {
                        sides[0].gameObject.SetActive(true);
                        sides[1].gameObject.SetActive(true);
                    }
                    else if (wall.name == "Bodega-Calle")
                    {
                        sides[0].gameObject.SetActive(true);
                        sides[1].gameObject.SetActive(true);
                    }
                    else if (wall.name == "Bodega-Patio")
                    {
                        sides[0].gameObject.SetActive(true);
                        sides[1].gameObject.SetActive(true);
                    }
                    else if (wall.name == "Calle-Josefa")
                    {
                        sides[0].gameObject.SetActive(true);
                        sides[1].gameObject.SetActive(false);
                    }
                }
                break;
            default:
                break;
        }
    }
}
