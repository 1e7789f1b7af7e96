/*
 * Checks the sound player and three popups on top of the garage scene setup. Tests call
 * placeSoundPlayer before startGame, so the player is in place when the first scene loads; playing
 * lists the AudioSources on the player's object that are playing at that moment.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundAndPopupTests : GarageScene
{
    private GameObject m_soundGo;
    private AudioBank m_bank;

    /// <summary>The sound player as the Init scene holds it, beside GameInit, with the AudioBank asset.</summary>
    private void placeSoundPlayer()
    {
        // Kept inactive until the bank is set, so the SoundPlayer wakes with it.
        m_soundGo = inactive("SoundPlayer");
        m_bank = Resources.Load<AudioBank>("AudioBank");
        set(m_soundGo.AddComponent<SoundPlayer>(), "m_audioBank", m_bank);
        m_soundGo.SetActive(true);
    }

    private AudioClip clip(AudioIDs id)
    {
        // Single fails if the bank holds more or fewer than one entry for the id.
        return m_bank[id].Single().clip;
    }

    private List<AudioSource> playing()
    {
        return m_soundGo.GetComponents<AudioSource>().Where(s => s.isPlaying).ToList();
    }

    [Fact]
    public void loadingASceneStopsTheOtherMusicAndLoopsTheScenesMusic()
    {
        placeSoundPlayer();
        startGame();

        AudioSource music = Assert.Single(playing());
        Assert.Same(clip(AudioIDs.EXPLORATION_MUSIC_01), music.clip);
        Assert.True(music.loop);
        // Scene music loops at volume 0.8.
        Assert.Equal(0.8f, music.volume);

        LoadScene.loadSceneStatic(LoadScene.GameScenes.CAR_FIGHT);

        AudioSource fightMusic = Assert.Single(playing());
        Assert.Same(clip(AudioIDs.CARFIGHT_MUSIC_01), fightMusic.clip);
        Assert.True(fightMusic.loop);

        LoadScene.loadSceneStatic(LoadScene.GameScenes.MAP);

        // Back on Map the first music source plays again; the player keeps two sources and adds
        // none.
        Assert.Same(music, Assert.Single(playing()));
        Assert.Equal(2, m_soundGo.GetComponents<AudioSource>().Length);
    }

    [Fact]
    public void aVehicleDraggedAndDroppedOnTheConvoyScreenPlaysEachSoundOnceAndAnIdWithoutAClipPlaysNothing()
    {
        placeSoundPlayer();
        startGame();
        openConvoy();

        // Pointer down then up at the origin drags and drops a vehicle on the convoy screen.
        pointer(Vector2.zero, true);
        pointer(Vector2.zero, false);
        EventManager.Instance.Raise(new SoundEvents.Play(AudioIDs.CLICK_BUTTON_01));

        List<AudioSource> sources = playing();
        Assert.Equal(new[] { clip(AudioIDs.EXPLORATION_MUSIC_01), clip(AudioIDs.DRAG_VEHICLE), clip(AudioIDs.DROP_VEHICLE) },
            sources.Select(s => s.clip));
        Assert.False(sources[1].loop);
        // CLICK_BUTTON_01 has no bank entry, so its Play adds no source: three in all, with the
        // effect sources not looping.
        Assert.Null(m_bank[AudioIDs.CLICK_BUTTON_01]);
        Assert.Equal(3, m_soundGo.GetComponents<AudioSource>().Length);
    }

    [Fact]
    public void theSettingsPopupOpensCentredUnderItsManagerTheErrorPopupShowsItsTextAndTheCommonPopupClosesIt()
    {
        GameObject popupPrefab = child(inactive("Prefabs"), "SettingsPopup");
        // The prefab sits at (3, 4, 0), but the copy lands on the layer's own position (10, 5, 0),
        // so its local offset is reset to zero.
        popupPrefab.transform.localPosition = new Vector3(3f, 4f, 0f);
        GameObject layer = new GameObject("PopupLayer");
        layer.transform.position = new Vector3(10f, 5f, 0f);
        set(layer.AddComponent<SettingsPopupManager>(), "m_settingsPopupPrefab", popupPrefab);

        Assert.True(button(new GameObject("SettingsButton"), layer, "showSettingsPopup").simulateClick());

        Transform settings = layer.transform.GetChild(0);
        Assert.Equal("SettingsPopup(Clone)", settings.gameObject.name);
        Assert.True(settings.gameObject.activeInHierarchy);
        Assert.Equal(new Vector3(10f, 5f, 0f), settings.position);

        GameObject popup = new GameObject("ErrorPopup");
        tk2dTextMesh message = add<tk2dTextMesh>(popup, "Message");
        ErrorPopupView view = set(popup.AddComponent<ErrorPopupView>(), "m_errorMessageTextMesh", message);
        GameObject close = child(popup, "CloseButton");
        set(close.AddComponent<CommonPopupController>(), "m_popupObject", popup);

        view.setErrorMessage("No connection to the server");

        Assert.Equal("No connection to the server", message.text);
        Assert.True(button(close, close, "closePopup").simulateClick());
        // Closing destroys the popup with its children; Unity's == null is true for destroyed
        // objects.
        Assert.True(popup == null);
        Assert.True(message == null);
    }
}
