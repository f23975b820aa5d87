/*
 * Copies the sprite arrays set in the Inspector into static fields in Awake, so other scripts can
 * read thumbnails by type once this object has awoken. Awake also sets the static tutorial flag
 * from the saved user record. Start subscribes OnEvent to three event-manager events, hides the
 * transient UI, shows the tutorial panel only while the tutorial is on, and starts the fake
 * loading. Those events then drive a timed message and a remove-object button that keeps its
 * target until clicked. The public methods are button handlers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NorvelixLibrary.EnumList;

/// <summary>
/// Holds the thumbnails every panel reads, the tutorial flag, and the in-game panels and buttons
/// that other scripts open: egg, nest, gold apple, interaction text, remove-object and free gem.
/// </summary>
public class UI_InGameUIManager : MonoBehaviour
{
    public static Sprite[] ObjectThumbnail;
    public static Dictionary<LiveType, Sprite[]> LiveThumbnail;
    public static Sprite[] EggSprite;
    /// <summary>
    /// Starts true, but Awake overwrites it from the saved record; being static, it can be read
    /// without a reference to this manager.
    /// </summary>
    public static bool isTutorial = true;

    public Sprite[] objectThumbnail, animalThumbnail, fishThumbnail, specialThumbnail, eggSprite;

    public GameObject tutorialPanel, goldApplePanel, removeObjectButton;
    public UI_InGameUIEggClickElement eggClickPanel;
    public UI_InGameUIEggElement eggPanel;
    public UI_FakeLoading fakeLoading;
    public Text interactionText;

    private P_Object nowRemoveObject;
    private Coroutine interactionTextCor;

    private void Awake()
    {
        // Filled before any panel's Start copies them.
        ObjectThumbnail = objectThumbnail;
        // A fresh dictionary each Awake replaces any left by an earlier instance; each key is
        // added once, so Add cannot meet a duplicate.
        LiveThumbnail = new Dictionary<LiveType, Sprite[]>();
        LiveThumbnail.Add(LiveType.ANIMAL, animalThumbnail);
        LiveThumbnail.Add(LiveType.FISH, fishThumbnail);
        LiveThumbnail.Add(LiveType.SPECIAL, specialThumbnail);
        EggSprite = eggSprite;

        // Needs M_DataManager.Instance and its dbUser ready before this Awake; a user who finished
        // the tutorial gives false.
        isTutorial = !M_DataManager.Instance.dbUser.isCompleteTutorial;
    }

    void Start()
    {
        M_EventManager.Instance.AddListener(EVENT_TYPE.CREATE_INTERACTION_TEXT, OnEvent);
        M_EventManager.Instance.AddListener(EVENT_TYPE.REMOVE_OBJECT_BUTTON_ACTIVE, OnEvent);
        M_EventManager.Instance.AddListener(EVENT_TYPE.REMOVE_OBJECT_BUTTON_INACTIVE, OnEvent);

        tutorialPanel.SetActive(isTutorial);
        removeObjectButton.SetActive(false);
        interactionText.gameObject.SetActive(false);

        // The coroutine runs on fakeLoading and its handle is kept there, so it belongs to that
        // object, not to this manager.
        fakeLoading.cor = fakeLoading.StartCoroutine(fakeLoading.StartLoading());
    }

    public void OnEvent(EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            // param must hold the type each case casts to, or the cast throws; event types not
            // listed are ignored.
            case EVENT_TYPE.CREATE_INTERACTION_TEXT: OnCreateInteractionText((CreateInteractionText)param); break;
            case EVENT_TYPE.REMOVE_OBJECT_BUTTON_ACTIVE: OnRemoveObjectButtonActive((RemoveObject)param); break;
            case EVENT_TYPE.REMOVE_OBJECT_BUTTON_INACTIVE: removeObjectButton.SetActive(false); break;
        }
    }

    private void OnCreateInteractionText(CreateInteractionText param)
    {
        // Stopping the running timer lets a new message replace the old one: message A for 3 s,
        // then B at 1 s for 3 s; without the stop, A's timer would hide B at 3 s instead of 4 s.
        if (interactionTextCor != null) StopCoroutine(interactionTextCor);
        interactionTextCor = StartCoroutine(InteractionTextCor(param));
    }
    public IEnumerator InteractionTextCor(CreateInteractionText param)
    {
        interactionText.text = param.text;
        interactionText.color = param.color;
        interactionText.gameObject.SetActive(true);
        yield return new WaitForSeconds(param.time);
        interactionText.gameObject.SetActive(false);
        // A null handle means no message is showing, so the next call has nothing to stop.
        interactionTextCor = null;
    }

    private void OnRemoveObjectButtonActive(RemoveObject param)
    {
        // Only one target is held; a second activate event retargets and moves the same button.
        nowRemoveObject = param.removeObject;
        removeObjectButton.transform.position = param.position;
        removeObjectButton.SetActive(true);
    }
    public void ClickRemoveObject()
    {
        M_SoundManager.Instance.click.Play();
        removeObjectButton.SetActive(false);
        O_GameFlow.Instance.RemoveObject(nowRemoveObject);
        // Cleared once used, so the next target must come with a new REMOVE_OBJECT_BUTTON_ACTIVE
        // event.
        nowRemoveObject = null;
    }

    public void ClickAcitveEggClickPanel(O_Egg param)
    {
        eggClickPanel.gameObject.SetActive(true);
        eggClickPanel.Init(param);
    }
    public void ClickAcitveEggPanel(O_Nest param)
    {
        // Unity starts no coroutine on an inactive object, so the panel is activated before Init
        // and StartTimerCor run.
        eggPanel.gameObject.SetActive(true);
        eggPanel.Init(param);
        eggPanel.StartTimerCor();
    }
    public void ClickAcitveGoldApplePanel()
    {
        goldApplePanel.SetActive(true);
    }

    public void ClickCompleteTutorial()
    {
        M_SoundManager.Instance.click.Play();
        // The saved record is updated through the data manager; the static flag and the panel
        // change here so the effect shows at once.
        M_DataManager.Instance.OnUpdateIsCompleteTutorial();
        isTutorial = false;
        tutorialPanel.SetActive(false);
    }

    /// <summary>
    /// The free gem: no ad network here, so the reward is given at once and the cooldown starts.
    /// </summary>
    public void ClickGainGem()
    {
        M_SoundManager.Instance.click.Play();
        // The reward amount travels as the event param; the cooldown event that follows carries
        // none.
        M_EventManager.Instance.PostNotification(EVENT_TYPE.GAIN_GEM_UI, this, VarList.afterAdsRewardGem);
        M_EventManager.Instance.PostNotification(EVENT_TYPE.START_GAIN_GEM_COOLTIME, this);
    }
}
