// The host's options and pause menus: language toggles (Dialog), volume sliders (Sound), graphics
// settings (Graphic), the credits button, and the pause menu's sub-menus, each closed by Escape
// through its MenuID.
using UnityEngine;
using UnityEngine.UI;
using static Build;

static partial class Stage
{
    /// <summary>
    /// Builds the options menu and fills in the pause, exit-confirmation and extras menus, with
    /// every listener added persistently as if set in the inspector. It expects ui's object to hold
    /// a Manager, the camera to already hold Sound, Credits and Extras, and the canvas to have an
    /// Extras_Menu child.
    /// </summary>
    static partial void OptionsMenu(UI_Manager ui, GameObject camera, Transform canvas)
    {
        Manager manager = ui.GetComponent<Manager>();
        Transform options = ui.Options_Menu.transform;
        Label(options, "Title", "Opciones", "Options");

        // The toggle order is the language index saved under "Lang".
        GameObject languages = Ui("Languages", options);
        ToggleGroup group = languages.Add<ToggleGroup>();
        // Dialog is given the parent of the toggles, and every toggle's change calls its
        // ChangeLanguage.
        Dialog dialog = camera.Add<Dialog>(d => d.language_list = languages);
        foreach (string language in new[] { "Spanish", "English" })
            Ui(language, languages.transform).Add<Toggle>(t => t.group = group).onValueChanged.AddPersistentListener(dialog, "ChangeLanguage");

        // Sound is fetched rather than added, so its dialogos, musica and fx sliders must already
        // be assigned; only their listeners are wired here.
        Sound sound = camera.GetComponent<Sound>();
        sound.dialogos.onValueChanged.AddPersistentListener(sound, "UpdateDialogVolume");
        sound.musica.onValueChanged.AddPersistentListener(sound, "UpdateMusicVolume");
        sound.fx.onValueChanged.AddPersistentListener(sound, "UpdateFxVolume");

        // The controls are created inside the init callback, so the fields are set before Add
        // returns and the listeners below can use graphic.quality and graphic.fullscreen. The
        // quality slider moves in whole steps up to 5.
        Graphic graphic = camera.Add<Graphic>(g =>
        {
            g.quality = Ui("Quality_Slider", options).Add<Slider>(s => { s.maxValue = 5; s.wholeNumbers = true; });
            g.fullscreen = Ui("Fullscreen", options).Add<Toggle>();
            g.ScreenResolutionValue = Text(options, "Resolution", string.Empty);
        });
        graphic.quality.onValueChanged.AddPersistentListener(graphic, "ChangeQuality");
        graphic.fullscreen.onValueChanged.AddPersistentListener(graphic, "FullScreen");
        Button(options, "Resolution_Down", graphic, "ResolutionDown");
        Button(options, "Resolution_Up", graphic, "ResolutionUp");

        // Clicking calls Credits.Show(true) first, then makes Credits_Menu the Manager's current
        // active menu through the property setter.
        Button credits = Button(options, "Credits", camera.GetComponent<Credits>(), "Show", true);
        credits.onClick.AddPersistentListener(manager, "set_Current_Active_Menu", ui.Credits_Menu);
        Label(credits.transform, "Text", "Créditos", "Credits");

        // The pause menu: options over it; extras and the exit dialog in its place (Escape brings it back).
        Transform pause = ui.Pause_Menu.transform;
        Label(pause, "Title", "Pausa", "Pause");
        // ShowOptions opens the options over the pause menu without hiding it.
        Label(Button(pause, "Options", ui, "ShowOptions").transform, "Text", "Opciones", "Options");
        GameObject extras = canvas.Find("Extras_Menu").gameObject;
        Swap(pause, "Extras", "Extras", "Extras", ui.Pause_Menu, extras, manager);
        Swap(pause, "Exit", "Salir", "Exit", ui.Pause_Menu, ui.Pause_Confirmation_Dialog, manager);
        Label(ui.Pause_Confirmation_Dialog.transform, "Text", "¿Salir del juego?", "Quit the game?");
        Label(Button(ui.Pause_Confirmation_Dialog.transform, "Yes", ui, "Exit").transform, "Text", "Sí", "Yes");

        Extras pages = camera.GetComponent<Extras>();
        Label(Button(extras.transform, "Next", pages, "Next").transform, "Text", "Siguiente", "Next");
        Label(Button(extras.transform, "Back", pages, "Back").transform, "Text", "Atrás", "Back");
        // The extras page's own Exit listener is added after Swap's three, so it runs once the
        // pause menu is back and active.
        Swap(extras.transform, "Exit", "Salir", "Exit", extras, ui.Pause_Menu, manager).onClick.AddPersistentListener(pages, "Exit");
    }

    /// <summary>A button that hides one menu and shows another as the active menu.</summary>
    static Button Swap(Transform parent, string name, string spanish, string english, GameObject from, GameObject to, Manager manager)
    {
        // Listener order is hide from, show to, then record to as the active menu.
        Button b = Button(parent, name, from, "SetActive", false);
        b.onClick.AddPersistentListener(to, "SetActive", true);
        b.onClick.AddPersistentListener(manager, "set_Current_Active_Menu", to);
        Label(b.transform, "Text", spanish, english);
        return b;
    }
}
