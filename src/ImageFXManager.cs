/*
 * Plain data types: anti-aliasing modes, scene names, and serializable pairs of help strings
 * grouped under a scene name.
 */
using UnityEngine;

public enum AAMode
{
	FXAA2,
	FXAA3Console,
	FXAA1PresetA,
	FXAA1PresetB,
	NFAA,
	SSAA,
	DLAA
}

[System.Serializable]
public struct HelpMod
{
    public string sceneName;
    public Helpers[] array;
}

[System.Serializable]
public struct Helpers
{
    public string Esp;
    public string Eng;
}

public enum Scenes
{
    Campamento,
    Bohio,
    LaKaka
}
