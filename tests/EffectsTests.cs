/*
 * Checks scene effects and a few small components in two ways. Some tests drive the built game
 * through Host.Run and split its output on "level: ", so index 0 is the text before the first look
 * and index n is the n-th look. The others build components in-process inside Engine.Building,
 * then wake them or call their methods by name. Every object those tests make is destroyed in a
 * finally block, so later tests start without leftovers.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The scene effects and the small components.</summary>
public class EffectsTests
{
    [Fact]
    public void Effects_FpsKept_MenuTextHighlightsUntilEscape_FireFlickers_RiverFlows()
    {
        // Six seconds pass the intro; pointing at Play before the first look should highlight its
        // text, and Options then Escape should clear it. Play, fifteen seconds and Escape reach
        // the level, and three looks one second apart then sample the animated effects.
        string[] looks = Host.Run("wait 6\npoint Play\nlook\nclick Options\nkey Escape\nlook\nclick Play\nwait 15\nkey Escape\nwait 1\nlook\nwait 1\nlook\nwait 1\nlook\n").Split("level: ");
        Assert.Contains("text FPS_Canvas/FPS: FPS: 60", looks[1]);
        Assert.Contains("highlighted: Menu_UI/Main_Menu/Play/Text, outlined", looks[1]);
        // The second look follows Options and Escape, so no highlight may remain.
        Assert.DoesNotContain("highlighted", looks[2]);
        Assert.StartsWith("Bohio", looks[3]);
        Assert.Contains("text FPS_Canvas/FPS: FPS: 60", looks[3]);
        Assert.Contains("material Game/Player/Cara: Lino_Cara offset (0.25, 0.00)", looks[3]);
        // The river offset is expected to fall by 0.1 each second: looks 3, 4 and 5 give -0.10,
        // -0.20 and -0.30, built from i - 2.
        for (int i = 3; i <= 5; i++) Assert.Contains("material Scene/Rio: Agua (Instance) offset (-0." + (i - 2) + "0, 0.00)", looks[i]);
        // Takes the Fire_Light intensity from the last three looks, parsed with the invariant
        // culture so a decimal point reads the same under any machine locale.
        float[] fire = looks.Skip(3).Select(l => float.Parse(Regex.Match(l, "light Scene/Fogon/Fire_Light: intensity (.*)").Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();
        Assert.All(fire, f => Assert.InRange(f, 0.25f, 0.5f));
        // At least two distinct values show the fire changes rather than holding one intensity.
        Assert.True(fire.Distinct().Count() > 1);
    }

    /// <summary>
    /// Makes a named object, tags it when a tag is given, and returns the component added to it; a
    /// null tag leaves the object's default tag.
    /// </summary>
    static T Make<T>(string name, string tag = null) where T : Component
    {
        GameObject go = new GameObject(name);
        if (tag != null) go.tag = tag;
        return go.AddComponent<T>();
    }

    [Fact]
    public void Rules_RiverSpeedOnFirstMatchOfLanguage_UnlocksOnce()
    {
        // With Lang at 1 the test expects matching on the second entry of each name array, so
        // River and flows are what count.
        PlayerPrefs.SetInt("Lang", 1);
        GameObject[] made;
        SetSpeedRiver current;
        Objects[] objs;
        using (Engine.Building())
        {
            // Three Obj-tagged objects: the first matches only the first name, Río, while the
            // second and third both carry River in the second slot. Only the first match should
            // get the current.
            objs = new[] { new[] { "Río", "Rock" }, new[] { "Roca", "River" }, new[] { "Otro", "River" } }.Select(n =>
            {
                Objects o = Make<Objects>(n[0], "Obj");
                o.nombre = new[] { n[0], n[1], "" };
                o.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material("Agua");
                o.gameObject.AddComponent<rioCorriente>();
                return o;
            }).ToArray();
            current = Make<SetSpeedRiver>("Corriente");
            current.nameObject = new[] { "Río", "River" };
            current.Informacion = new[] { "corre", "flows", "" };
            made = new[] { current.gameObject }.Concat(objs.Select(o => o.gameObject)).ToArray();
        }
        try
        {
            Engine.Call(current, "Start");
            // Only the second object, the first whose second name is River, gets speed -0.1; the
            // third is a later match and keeps 0.
            Assert.Equal(new[] { 0f, -0.1f, 0f }, objs.Select(o => o.GetComponent<rioCorriente>().Speed));
            Assert.Equal("flows", objs[1].Informacion[1]);
            // The text is copied only to the first match, so the third object's entry stays null.
            Assert.Null(objs[2].Informacion[1]);
            // Start then Update on each rioCorriente should turn item interaction on only where
            // the speed was set.
            foreach (Objects o in objs) { Engine.Call(o.GetComponent<rioCorriente>(), "Start"); Engine.Call(o.GetComponent<rioCorriente>(), "Update"); }
            Assert.Equal(new[] { false, true, false }, objs.Select(o => o.canItemInteraction));
            // Turning it off again and running Update once more must leave it off, so the unlock
            // happens once.
            objs[1].canItemInteraction = false;
            Engine.Call(objs[1].GetComponent<rioCorriente>(), "Update");
            Assert.False(objs[1].canItemInteraction);
        }
        finally
        {
            // Removes the language key and every made object even when an assert fails, so other
            // tests see no Lang and no leftover objects.
            PlayerPrefs.DeleteKey("Lang");
            foreach (GameObject go in made) Object.DestroyImmediate(go);
        }
    }

    [Fact]
    public void SmallComponents_GrabPulse_LayoutOffThenBackOn_DictionaryKeepsPairs()
    {
        // Time scale 1 lets Engine.Frame advance time; the later checks confirm TextAutoSize
        // leaves it at 1.
        Time.timeScale = 1;
        linoManager lino;
        TextAutoSize text;
        using (Engine.Building())
        {
            lino = Make<linoManager>("Lino");
            lino.Animator = lino.gameObject.AddComponent<Animator>();
            text = Make<TextAutoSize>("Text");
            text.gameObject.AddComponent<VerticalLayoutGroup>();
        }
        try
        {
            Engine.Activate(lino.gameObject);
            lino.Index = 2;
            // Holding E for one frame with Index 2 sets agarrar and passes the index to the
            // Animator. agarrar is still true after four frames in all and false again after
            // eight.
            Input.SetKey(KeyCode.E, true);
            Engine.Frame();
            Input.SetKey(KeyCode.E, false);
            Assert.True(lino.Animator.GetBool("agarrar"));
            Assert.Equal(2, lino.Animator.GetInteger("index"));
            for (int i = 0; i < 3; i++) Engine.Frame();
            Assert.True(lino.Animator.GetBool("agarrar"));
            for (int i = 0; i < 4; i++) Engine.Frame();
            Assert.False(lino.Animator.GetBool("agarrar"));

            // The layout group is on when the text wakes and off after ten frames. Deactivating
            // the object turns it back on, and a quick on-off cycle must not change time scale.
            Engine.Activate(text.gameObject);
            Assert.True(text.GetComponent<VerticalLayoutGroup>().enabled);
            for (int i = 0; i < 10; i++) Engine.Frame();
            Assert.False(text.GetComponent<VerticalLayoutGroup>().enabled);
            Assert.Equal(1, Time.timeScale);
            text.gameObject.SetActive(false);
            Assert.True(text.GetComponent<VerticalLayoutGroup>().enabled);
            text.gameObject.SetActive(true);
            text.gameObject.SetActive(false);
            Assert.Equal(1, Time.timeScale);
        }
        finally
        {
            Object.DestroyImmediate(lino.gameObject);
            Object.DestroyImmediate(text.gameObject);
        }

        // OnBeforeSerialize writes the pairs into PairList; removing a and writing again must
        // leave only b.
        SerializableDictionary<string, int> saved = new SerializableDictionary<string, int> { { "a", 1 }, { "b", 2 } };
        saved.OnBeforeSerialize();
        saved.Remove("a");
        saved.OnBeforeSerialize();
        // Deserializing into a dictionary that already holds old must replace its content rather
        // than merge it, leaving exactly b:2.
        SerializableDictionary<string, int> loaded = new SerializableDictionary<string, int> { { "old", 9 } };
        loaded.PairList = saved.PairList;
        loaded.OnAfterDeserialize();
        Assert.Equal(new[] { "b:2" }, loaded.Select(p => p.Key + ":" + p.Value));
    }
}
