// The host's loading screen and levels.
using UnityEngine;
using UnityEngine.UI;
using static Build;

static partial class Stage
{
    /// <summary>The loading screen: its picture in each language, the progress bar and a tip.</summary>
    static void Cargando()
    {
        // The loading screen gets its own Canvas. Both language pictures start inactive under
        // Loading_Picture, and Multi_Language_Image receives the two objects so it can switch
        // between them.
        GameObject ui = Ui("Cargando_UI");
        ui.Add<Canvas>();
        GameObject picture = Ui("Loading_Picture", ui.transform);
        GameObject es = Ui("Loading_es", picture.transform, false);
        es.Add<Image>(i => i.sprite = new Sprite("Cargando_es"));
        GameObject en = Ui("Loading_en", picture.transform, false);
        en.Add<Image>(i => i.sprite = new Sprite("Cargando_en"));
        picture.Add<Multi_Language_Image>(m => { m.loading_es = es; m.loading_en = en; });
        // The bar starts at fillAmount 0 and carries FillLoadImage. Look.Print appends "filled"
        // and the current fill to any image with FillLoadImage, so this bar first prints as "Bar
        // filled 0".
        Ui("Progress_Bar", ui.transform).Add<Image>(i => { i.sprite = new Sprite("Bar"); i.fillAmount = 0; }).gameObject.Add<FillLoadImage>();
        Text tip = Text(ui.transform, "Tip", string.Empty);
        ui.Add<Loading_Helper>(h =>
        {
            h.helper = tip;
            // The global:: prefix makes Scenes resolve to the top-level type rather than to
            // anything of that name inside Stage.
            h.sceneSelect = global::Scenes.Bohio;
            // There is one HelpMod per scene name. Tips takes each scene's text as Spanish/English
            // pairs, so Bohio's four strings become two tips.
            h.HelpArray = new[]
            {
                Tips("Campamento", "En el campamento, habla con todos.", "At the camp, talk to everyone."),
                Tips("Bohio", "Haz doble clic para trotar.", "Double click to trot.", "Mantén pulsado un objeto para ver qué hacer con él.", "Hold the button on an object to see what to do with it."),
                Tips("LaKaka", "Combina objetos en el inventario.", "Combine items in the inventory.")
            };
        });
    }

    /// <summary>
    /// Arguments alternate Spanish, English. For the four Bohio strings, tips has 4 / 2 = 2
    /// entries: tips[0] takes strings 0 and 1, and tips[1] takes strings 2 and 3. Integer division
    /// drops an odd last string, and no strings give an empty array.
    /// </summary>
    static HelpMod Tips(string scene, params string[] spanishEnglish)
    {
        Helpers[] tips = new Helpers[spanishEnglish.Length / 2];
        for (int i = 0; i < tips.Length; i++) tips[i] = new Helpers { Esp = spanishEnglish[2 * i], Eng = spanishEnglish[2 * i + 1] };
        return new HelpMod { sceneName = scene, array = tips };
    }

    /// <summary>A view camera of a level: its Camera (off until chosen), ambient sound, image effects and the pause effects.</summary>
    static GameObject ViewCamera(Transform cameras, string name, Vector3 position, Vector3 lookAt, int ambientClip)
    {
        GameObject cam = Go(name, cameras);
        cam.transform.position = position;
        // LookAt runs after the position is set, so the orientation is aimed from the final place.
        cam.transform.LookAt(lookAt);
        cam.Add<Camera>(c => c.enabled = false);
        // The ambient clip is an 8-second placeholder named after the view, for example
        // "CamaraCuarto_Ambient". Ambient_Player gets the clip index to play and a range of 1 to
        // 3.
        cam.Add<AudioSource>(a => a.clip = Clip(name + "_Ambient", 8));
        cam.Add<Ambient_Player>(a => { a.play_audio_clip = ambientClip; a.rand_min = 1; a.rand_max = 3; });
        cam.Add<Blur>(b => b.enabled = false);
        VignetteAndChromaticAberration vignette = cam.Add<VignetteAndChromaticAberration>(v => v.enabled = false);
        // Only the vignette is listed in CameraEffects. Look.Print reports a view's effects from
        // this list, so a fresh view prints "effects none". Blur is reported separately, from
        // UI_Manager's main camera.
        cam.Add<CameraEffects>(e => { e.effects = new Behaviour[] { vignette }; e.minimumQuality = new[] { 3 }; });
        return cam;
    }

    /// <summary>The hut: its room camera and the ground the player walks on.</summary>
    static void Bohio()
    {
        GameObject scene = Go("Scene");
        GameObject cameras = Go("Cameras"); // beside Scene: the credits hide Scene, then find "Cameras/<view>"
        // The room camera must exist before BohioViews runs, because BohioViews finds "Cameras"
        // and then "CamaraCuarto" under it.
        ViewCamera(cameras.transform, "CamaraCuarto", new Vector3(0, 8, 8), new Vector3(0, 0, 20), 2);
        GameObject ground = Go("Ground", scene.transform);
        ground.transform.position = new Vector3(0, -0.5f, 20);
        ground.Add<BoxCollider>(b => b.size = new Vector3(20, 1, 20));
        BohioViews(scene);
        BohioObjects(scene);
        BohioEffects(scene);
        // Bohio passes null where Level passes its single view camera.
        LevelObjects(scene, null);
    }
}
