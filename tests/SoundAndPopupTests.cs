using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundAndPopupTests : GameTest
{
    private GameObject m_soundGo;
    private AudioBank m_bank;

    /// <summary>The sound player as the Init scene holds it, beside GameInit, with the AudioBank asset.</summary>
    private void placeSoundPlayer()
    {
        m_soundGo = new GameObject("SoundPlayer");
        m_soundGo.SetActive(false);
        m_bank = Resources.Load<AudioBank>("AudioBank");
        set(m_soundGo.AddComponent<SoundPlayer>(), "m_audioBank", m_bank);
        m_soundGo.SetActive(true);
    }

    private AudioClip clip(AudioIDs id)
    {
        return m_bank[id].Single().clip;
    }

    private List<AudioSource> playing()
    {
        return m_soundGo.GetComponents<AudioSource>().Where(s => s.isPlaying).ToList();
    }

    private static tk2dUIItem button(string name, GameObject target, string method)
    {
        tk2dUIItem item = new GameObject(name).AddComponent<tk2dUIItem>();
        item.sendMessageTarget = target;
        item.SendMessageOnClickMethodName = method;
        return item;
    }

    [Fact]
    public void loadingASceneStopsTheOtherMusicAndLoopsTheScenesMusic()
    {
        placeSoundPlayer();
        startGame();

        AudioSource music = Assert.Single(playing());
        Assert.Same(clip(AudioIDs.EXPLORATION_MUSIC_01), music.clip);
        Assert.True(music.loop);
        Assert.Equal(0.8f, music.volume);

        LoadScene.loadSceneStatic(LoadScene.GameScenes.CAR_FIGHT);

        AudioSource fightMusic = Assert.Single(playing());
        Assert.Same(clip(AudioIDs.CARFIGHT_MUSIC_01), fightMusic.clip);
        Assert.True(fightMusic.loop);

        LoadScene.loadSceneStatic(LoadScene.GameScenes.MAP);

        Assert.Same(music, Assert.Single(playing()));
        Assert.Equal(2, m_soundGo.GetComponents<AudioSource>().Length);
    }

    [Fact]
    public void aDragAndADropPlayTheirSoundsOnceAndAnIdWithoutAClipPlaysNothing()
    {
        placeSoundPlayer();
        startGame();

        // As DragAndDropConvoySlotDelegate raises them when a vehicle is picked up and dropped.
        EventManager.Instance.Raise(new SoundEvents.Play(AudioIDs.DRAG_VEHICLE));
        EventManager.Instance.Raise(new SoundEvents.Play(AudioIDs.DROP_VEHICLE));
        EventManager.Instance.Raise(new SoundEvents.Play(AudioIDs.CLICK_BUTTON_01));

        List<AudioSource> sources = playing();
        Assert.Equal(new[] { clip(AudioIDs.EXPLORATION_MUSIC_01), clip(AudioIDs.DRAG_VEHICLE), clip(AudioIDs.DROP_VEHICLE) },
            sources.Select(s => s.clip));
        Assert.False(sources[1].loop);
        Assert.Null(m_bank[AudioIDs.CLICK_BUTTON_01]);
        Assert.Equal(3, m_soundGo.GetComponents<AudioSource>().Length);
    }

    [Fact]
    public void theSettingsPopupOpensCentredUnderItsManager()
    {
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        GameObject popupPrefab = new GameObject("SettingsPopup");
        popupPrefab.transform.parent = prefabs.transform;
        popupPrefab.transform.localPosition = new Vector3(3f, 4f, 0f);
        GameObject layer = new GameObject("PopupLayer");
        layer.transform.position = new Vector3(10f, 5f, 0f);
        set(layer.AddComponent<SettingsPopupManager>(), "m_settingsPopupPrefab", popupPrefab);

        Assert.True(button("SettingsButton", layer, "showSettingsPopup").simulateClick());

        Transform popup = layer.transform.GetChild(0);
        Assert.Equal("SettingsPopup(Clone)", popup.gameObject.name);
        Assert.True(popup.gameObject.activeInHierarchy);
        Assert.Equal(new Vector3(10f, 5f, 0f), popup.position);
    }

    [Fact]
    public void theCommonPopupClosesItsObjectAndTheErrorPopupShowsItsText()
    {
        GameObject popup = new GameObject("ErrorPopup");
        tk2dTextMesh message = new GameObject("Message").AddComponent<tk2dTextMesh>();
        message.transform.parent = popup.transform;
        ErrorPopupView view = set(popup.AddComponent<ErrorPopupView>(), "m_errorMessageTextMesh", message);
        tk2dUIItem close = button("CloseButton", null, "closePopup");
        close.transform.parent = popup.transform;
        close.sendMessageTarget = close.gameObject;
        set(close.gameObject.AddComponent<CommonPopupController>(), "m_popupObject", popup);

        view.setErrorMessage("No connection to the server");

        Assert.Equal("No connection to the server", message.text);

        Assert.True(close.simulateClick());

        Assert.True(popup == null);
        Assert.True(message == null);
    }

    [Fact]
    public void aDynamicScrollStacksOneCloneOfTheCellPerItem()
    {
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        tk2dUILayout cell = new GameObject("Cell").AddComponent<tk2dUILayout>();
        cell.transform.parent = prefabs.transform;
        cell.bMin = new Vector3(0f, -1.5f, 0f);
        cell.bMax = new Vector3(4f, 0f, 0f);
        GameObject scroll = new GameObject("Scroll");
        DynamicScrollableAreaDelegateTest cells = scroll.AddComponent<DynamicScrollableAreaDelegateTest>();
        cells.cellTemplate = cell;
        cells.itemsCount = 3;
        set(scroll.AddComponent<DynamicScrollableArea>(), "m_delegate", cells);

        tick();

        Assert.Equal(3, scroll.transform.childCount);
        Assert.Equal(new[] { 0f, -1.5f, -3f }, Enumerable.Range(0, 3).Select(i => scroll.transform.GetChild(i).localPosition.y));
        Assert.All(Enumerable.Range(0, 3), i => Assert.NotNull(scroll.transform.GetChild(i).GetComponent<tk2dUILayout>()));
        Assert.Same(prefabs.transform, cell.transform.parent);
    }
}
