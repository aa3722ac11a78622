/*
 * Checks the save types directly, without running the game. DatosSalva's LocationRelease only
 * overwrites blocks that already exist. Salva's list setters reset before they fill, and ClearData
 * empties the save and the mission rows. The checks also cover how map place names are filled and
 * renamed, and how milestones take slots until none are left.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules the saves rest on: Salva, DatosSalva and DatosConversacion.</summary>
public class SaveDataTests
{
    [Fact]
    public void SceneData_LocationReleaseOnlyReplaces()
    {
        DatosSalva scene = new DatosSalva();
        scene.addNewBlock("Cuarto-Sala1", new[] { true, true });
        // "Rio-Crucero1" was never added, so releasing it adds nothing. Releasing "Cuarto-Sala1"
        // replaces its pair with false, false.
        scene.LocationRelease("Rio-Crucero1", new[] { true, true });
        scene.LocationRelease("Cuarto-Sala1", new[] { false, false });
        Assert.Equal(new[] { "Cuarto-Sala1" }, scene.bloks.Keys);
        Assert.Equal(new[] { false, false }, scene.bloks["Cuarto-Sala1"]);
    }

    [Fact]
    public void Salva_ListsResetThenFill_ClearDataEmptiesAll()
    {
        Salva save = new Salva();
        save.AddIdMissions(new List<int> { 0, 1, 2 });
        // The second call resets all eight slots to -1 and then fills from the start, so only 4
        // remains of the earlier 0, 1, 2.
        save.AddIdMissions(new List<int> { 4 });
        Assert.Equal(new[] { 4, -1, -1, -1, -1, -1, -1, -1 }, save.idMissions);

        DatosConversacion talk = new DatosConversacion(2, true, false, 2, 1, false);
        talk.addMisiones(new List<int> { 5 });
        // One mission given to a two-slot record fills the first slot, and the other stays 0.
        Assert.Equal(new[] { 5, 0 }, talk.misionesCumplidas);

        Host.Clear();
        MissionScript.Instance = null;
        GameObject panel = new GameObject("Tasks");
        MissionScript missions = panel.AddComponent<MissionScript>();
        missions.missions = new List<Text> { new GameObject("Row", typeof(Text)).GetComponent<Text>() };
        missions.missions[0].text = "Rescatar a Lino";
        save.currentLevel = "Bohio";
        save.AddScenesToLoadCinematics("Bohio");
        save.AddIdHitosCompled(1);
        save.ClearData();
        Assert.Equal(string.Empty, save.currentLevel);
        Assert.Empty(save.scenesToLoadCinematics);
        Assert.All(save.idMissions, id => Assert.Equal(-1, id));
        Assert.False(save.ContainsHito(1));
        // ClearData also blanks the text of the mission panel's row.
        Assert.Equal(string.Empty, missions.missions[0].text);
    }

    [Fact]
    public void MapPlaces_OneNameFillsFreeSlots_SaveRenamesActivePlacesByPosition()
    {
        Salva save = new Salva();
        save.AddNameLocationMap("Camp_Container");
        // The first name fills every free slot, so the second finds none and is not stored.
        save.AddNameLocationMap("Forest_Container");
        Assert.All(save.nameLocationActiveMap, name => Assert.Equal("Camp_Container", name));

        string[] names = { "Town_Container", "Hut_Container", "River_Container", "Forest_Container", "Camp_Container" };
        List<GameObject> places = names.Select(n => new GameObject(n)).ToList();
        places.ForEach(p => p.SetActive(p.name == "Forest_Container" || p.name == "Camp_Container"));
        save.SaveNameLocationMap(places);
        // Only position 3 changes, to Forest_Container, because that place is active. Position 4
        // (Camp, active) already held that name, and the inactive positions keep their old names.
        Assert.Equal(new[] { "Camp_Container", "Camp_Container", "Camp_Container", "Forest_Container", "Camp_Container" }, save.nameLocationActiveMap);
    }

    [Fact]
    public void Milestones_TakeTheFirstFreeSlot_UntilFull()
    {
        Salva save = new Salva();
        Assert.False(save.ContainsHito(2));
        for (int hito = 1; hito <= 15; hito++) save.AddIdHitosCompled(hito);
        Assert.True(save.ContainsHito(2));
        Assert.True(save.ContainsHito(14));
        // Milestones 1 to 14 are stored, but the fifteenth finds no free slot and is not found.
        Assert.False(save.ContainsHito(15));
    }
}
