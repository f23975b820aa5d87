/*
 * Builds the game's runtime scene in code through two calls that GameHost makes with one engine
 * frame between them. BuildManagers creates the managers and the IAP manager. BuildInGame then
 * reads M_DataManager.Instance's tables to size prefab arrays, thumbnails and rows. It creates the
 * camera, gets O_GameFlow from GameFlowSetup, adds the rain and the river fish, and builds the
 * loading canvas and the main canvas, partly through BuildCreateButton, BuildEditPanel and
 * BuildBottomBar. The small helpers put each UI piece under its own named child, which lets
 * GameHost's Find reach it by path or by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Lean.Touch;
using Percent;

/// <summary>
/// The game's scene as the editor would hold it, built in code: the managers, then (after one frame,
/// so their Start has loaded the tables and the player) the camera, O_GameFlow and the canvas with
/// every UI script wired. Each group is built inactive, wired, then activated, so every Awake sees
/// its fields set. Element prefabs are inactive roots that never wake; their parents clone them.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Set by BuildInGame. The same camera is tagged MainCamera, which is how GameHost's ToScreen
    /// reaches it through Camera.main.
    /// </summary>
    public static Camera MainCamera;
    /// <summary>
    /// GameHost's Down, Drag and DoubleTap call this panel directly, so it must be set by
    /// BuildInGame before any touch command runs.
    /// </summary>
    public static UI_InGameTouchPanel TouchPanel;

    /// <summary>
    /// Each Manager call activates its object before the next one is created, so the managers'
    /// Awake calls run in the order listed here.
    /// </summary>
    public static void BuildManagers()
    {
        Manager<M_EventManager>("M_EventManager");
        Manager<M_DataManager>("M_DataManager");
        Manager<M_GameManager>("M_GameManager");
        Manager<M_SoundManager>("M_SoundManager");
        Manager<LocalizationManager>("LocalizationManager");

        // IapManager is built by hand rather than through Manager<T>, because its product id
        // fields must be set before the object is activated.
        GameObject tmpIap = Inactive("IapManager", false);
        tmpIap.AddComponent<PercentTracker>();
        IapManager tmpIapManager = tmpIap.AddComponent<IapManager>();
        tmpIapManager.androidPublicKey = "";
        // Each product id string equals the name of the field that holds it.
        tmpIapManager.inapp_gem_0 = "inapp_gem_0"; tmpIapManager.inapp_gem_1 = "inapp_gem_1"; tmpIapManager.inapp_gem_2 = "inapp_gem_2";
        tmpIapManager.inapp_gem_3 = "inapp_gem_3"; tmpIapManager.inapp_gem_4 = "inapp_gem_4";
        tmpIapManager.inapp_package_0 = "inapp_package_0"; tmpIapManager.inapp_package_1 = "inapp_package_1";
        tmpIapManager.inapp_package_2 = "inapp_package_2"; tmpIapManager.inapp_package_3 = "inapp_package_3";
        // Activated last, so IapManager's Awake sees every product id above.
        tmpIap.SetActive(true);
    }

    /// <summary>
    /// Reads M_DataManager.Instance's table lengths, so it needs BuildManagers and at least one
    /// stepped frame first, as GameHost.Start does.
    /// </summary>
    public static void BuildInGame()
    {
        M_DataManager tmpData = M_DataManager.Instance;

        // The camera sits at z -10, so world objects at z 0 are in front of it.
        GameObject tmpCameraGo = Inactive("Main Camera", false);
        tmpCameraGo.tag = "MainCamera";
        tmpCameraGo.transform.position = new Vector3(0f, 0f, -10f);
        // Kept in MainCamera and also handed to the touch panel below.
        MainCamera = tmpCameraGo.AddComponent<Camera>();
        MainCamera.orthographic = true;
        tmpCameraGo.AddComponent<O_MainCamera>();
        // This LeanCameraMove goes to TouchPanel.leanCameraMove, so touches on the board can drive
        // the camera.
        LeanCameraMove tmpLean = tmpCameraGo.AddComponent<LeanCameraMove>();
        tmpCameraGo.SetActive(true);

        // BuildWorldExtras reads tmpFlow.objectPrefab, so it must run after GameFlowSetup.Build
        // has filled that array.
        O_GameFlow tmpFlow = GameFlowSetup.Build();
        BuildWorldExtras(tmpFlow, tmpData);

        // The loading screen has its own canvas, shown only while loading.
        GameObject tmpLoadingGo = Inactive("LoadingCanvas", true);
        UI_FakeLoading tmpLoading = tmpLoadingGo.AddComponent<UI_FakeLoading>();
        tmpLoading.canvas = tmpLoadingGo.AddComponent<Canvas>();
        // While the canvas is disabled, GameHost's IsShown treats everything under it as hidden:
        // show skips its texts, and click refuses InstaButton as hidden.
        tmpLoading.canvas.enabled = false;
        // OnSelf gives InstaButton an Image and a Button whose click calls goInstgramTag.
        UI_InstaTagLink tmpInsta = Add<UI_InstaTagLink>(tmpLoadingGo.transform, "InstaButton");
        OnSelf(tmpInsta, tmpInsta.goInstgramTag);
        // This must come after OnSelf, which is the call that put the Image on InstaButton.
        tmpLoading.instaButtonImage = tmpInsta.GetComponent<Image>();
        tmpLoading.instaContentList = Wiring.Sprites(3);
        // The three texts below are not assigned before this call, so these lines must stay after
        // Wiring.Fill.
        Wiring.Fill(tmpLoading);
        tmpLoading.instaTest1.text = "Show us your garden on Instagram";
        tmpLoading.tagText.text = "#for_rest";
        tmpLoading.tipText.text = "Loading...";
        tmpLoadingGo.SetActive(true);

        // Built inactive like the other groups; the canvas is activated only at the end of
        // BuildInGame, once every child is wired.
        GameObject tmpCanvasGo = Inactive("Canvas", true);
        tmpCanvasGo.AddComponent<Canvas>();
        Transform cv = tmpCanvasGo.transform;

        // Behind every other UI element: touches that hit no button reach the board.
        TouchPanel = Add<UI_InGameTouchPanel>(cv, "TouchPanel");
        // The touch panel gets the UI manager, the camera and the camera mover before the canvas
        // wakes.
        UI_InGameUIManager tmpUi = Add<UI_InGameUIManager>(cv, "UIManager");
        TouchPanel.uiManager = tmpUi;
        TouchPanel.mainCamera = MainCamera;
        TouchPanel.leanCameraMove = tmpLean;

        // The Coin and Gem components are kept because the reward panel's uiHeart and uiGem use
        // their transforms.
        UI_InGameUICoin tmpCoin = Wiring.Fill(Add<UI_InGameUICoin>(cv, "Coin"));
        UI_InGameUIGem tmpGem = Wiring.Fill(Add<UI_InGameUIGem>(cv, "Gem"));
        Wiring.Fill(Add<UI_InGameUICoinPerSecond>(cv, "CoinPerSecond"));
        // Both counters share one component type; liveType (ANIMAL here, FISH below) is set before
        // Wiring.Fill and before activation.
        UI_InGameUILiveCount tmpAnimalCount = Add<UI_InGameUILiveCount>(cv, "AnimalCount");
        tmpAnimalCount.liveType = LiveType.ANIMAL;
        Wiring.Fill(tmpAnimalCount);
        UI_InGameUILiveCount tmpFishCount = Add<UI_InGameUILiveCount>(cv, "FishCount");
        tmpFishCount.liveType = LiveType.FISH;
        Wiring.Fill(tmpFishCount);

        // The create button needs the animal counter, and the two buff elements below need the
        // create button, so this order must hold.
        UI_InGameCreateButton tmpCreate = BuildCreateButton(cv, tmpAnimalCount);

        UI_InGamePartyTimeElement tmpParty = Add<UI_InGamePartyTimeElement>(cv, "PartyTime");
        tmpParty.elementListButton = OnSelf(tmpParty, tmpParty.ClickStart);
        Wiring.Fill(tmpParty);
        // Builds CreateBuff1 and CreateBuff2 with createIndex 1 and 2; no buff element gets
        // createIndex 0.
        for (int i = 1; i <= 2; i++)
        {
            UI_InGameCreateBuffElement tmpBuff = Add<UI_InGameCreateBuffElement>(cv, "CreateBuff" + i);
            tmpBuff.createIndex = i;
            tmpBuff.createButton = tmpCreate;
            tmpBuff.elementListButton = OnSelf(tmpBuff, tmpBuff.ClickStart);
            // The cooldown cover holds the time left.
            tmpBuff.elementListImage = Img(tmpBuff.transform, "elementListImage");
            // The hour and minute texts are children of the cover image, so hiding the cover hides
            // them too.
            tmpBuff.timeHourText = Txt(tmpBuff.elementListImage.transform, "timeHourText");
            tmpBuff.timeMinuteText = Txt(tmpBuff.elementListImage.transform, "timeMinuteText");
            Wiring.Fill(tmpBuff);
        }

        UI_GainGemCoolTimeControl tmpGainGem = Add<UI_GainGemCoolTimeControl>(cv, "GainGemButton");
        tmpGainGem.button = OnSelf(tmpGainGem, tmpUi.ClickGainGem);
        Wiring.Fill(tmpGainGem);
        tmpGainGem.gameObject.AddComponent<SButton>();

        // The edit panel is built before EditButton so that the button's lambda can capture it: a
        // click first calls ClickEditMode, then opens the panel.
        GameObject tmpEditPanel = BuildEditPanel(cv, tmpFlow);
        Button tmpEditButton = Btn(cv, "EditButton", () => { tmpFlow.ClickEditMode(); tmpEditPanel.SetActive(true); });
        // The edit button's "new" marker starts inactive, and UI_ObjectNewControl receives it as
        // newObject.
        tmpEditButton.gameObject.AddComponent<UI_ObjectNewControl>().newObject = NewMarker(tmpEditButton);
        Btn(cv, "ObjectActiveModeButton", tmpFlow.ClickObjectActiveMode);

        BuildBottomBar(cv, tmpData);

        tmpUi.removeObjectButton = Btn(cv, "RemoveObjectButton", tmpUi.ClickRemoveObject).gameObject;
        tmpUi.interactionText = Txt(cv, "InteractionText");

        UI_InGameUIEggClickElement tmpEggClick = Add<UI_InGameUIEggClickElement>(cv, "EggClickPanel");
        // Both arrays take their size from recipe 0's resourceLiveIndex, so mixRecipeInfo needs at
        // least one entry, or this line throws. For example, a recipe with three resources gives
        // three part images and three count texts.
        tmpEggClick.nestElementPartsImage = Wiring.Children<Image>(tmpEggClick.transform, "nestElementPartsImage", tmpData.mixRecipeInfo[0].resourceLiveIndex.Length);
        tmpEggClick.nestElementCountText = Wiring.Children<Text>(tmpEggClick.transform, "nestElementCountText", tmpData.mixRecipeInfo[0].resourceLiveIndex.Length);
        Wiring.Fill(tmpEggClick);
        CloseButton(tmpEggClick.gameObject);
        tmpUi.eggClickPanel = tmpEggClick;

        UI_InGameUIEggElement tmpEgg = Add<UI_InGameUIEggElement>(cv, "EggPanel");
        // Btn registers ClickHatch first; the close listener on the next line is added after it,
        // so the hatch runs before the panel closes.
        tmpEgg.eggElementHatchButton = Btn(tmpEgg.transform, "HatchButton", tmpEgg.ClickHatch).gameObject;
        // Its onClick also closes the panel: the nest it shows is empty after the hatch.
        tmpEgg.eggElementHatchButton.GetComponent<Button>().onClick.AddListener(() => tmpEgg.gameObject.SetActive(false));
        Wiring.Fill(tmpEgg);
        CloseButton(tmpEgg.gameObject);
        tmpUi.eggPanel = tmpEgg;

        tmpUi.goldApplePanel = Ui(cv, "GoldApplePanel");
        CloseButton(tmpUi.goldApplePanel);

        // The reward panel shares the flow's camera corner transforms and uses the Coin and Gem
        // counters' transforms.
        UI_GetRewardPanel tmpReward = Add<UI_GetRewardPanel>(cv, "RewardPanel");
        tmpReward.uiHeart = tmpCoin.transform;
        tmpReward.uiGem = tmpGem.transform;
        tmpReward.cameraTopLeft = tmpFlow.cameraTopLeft;
        tmpReward.cameraBottomRight = tmpFlow.cameraBottomRight;
        tmpReward.heartPanel = Ui(tmpReward.transform, "HeartPanel").transform;
        tmpReward.gemPanel = Ui(tmpReward.transform, "GemPanel").transform;
        // Five heart images and five gem images; both panels start hidden.
        Wiring.Children<Image>(tmpReward.heartPanel, "heart", 5);
        Wiring.Children<Image>(tmpReward.gemPanel, "gem", 5);
        tmpReward.heartPanel.gameObject.SetActive(false);
        tmpReward.gemPanel.gameObject.SetActive(false);
        tmpReward.time = 1f;

        tmpUi.tutorialPanel = Ui(cv, "TutorialPanel");
        Txt(tmpUi.tutorialPanel.transform, "TutorialText", "Tap the create button to make an animal; drop two alike on each other to merge them.").gameObject.AddComponent<ChangedFontText>();
        Btn(tmpUi.tutorialPanel.transform, "CompleteButton", tmpUi.ClickCompleteTutorial);

        // Each thumbnail array is sized to its table, one sprite per row; eggSprite has one per
        // mix recipe.
        tmpUi.fakeLoading = tmpLoading;
        tmpUi.objectThumbnail = Wiring.Sprites(tmpData.objectInfo.Length);
        tmpUi.animalThumbnail = Wiring.Sprites(tmpData.animalInfo.Length);
        tmpUi.fishThumbnail = Wiring.Sprites(tmpData.fishInfo.Length);
        tmpUi.specialThumbnail = Wiring.Sprites(tmpData.specialInfo.Length);
        tmpUi.eggSprite = Wiring.Sprites(tmpData.mixRecipeInfo.Length);

        // Activating the canvas last lets every UI script under it wake with its fields already
        // set.
        tmpCanvasGo.SetActive(true);
    }

    /// <summary>
    /// The rain drop (a pooled drop, inactive until its manager calls Init), the rain manager and the
    /// fish that swims inside the first river decoration.
    /// </summary>
    static void BuildWorldExtras(O_GameFlow tmpFlow, M_DataManager tmpData)
    {
        // The rain object is never activated here; only RainManager is.
        GameObject tmpRainGo = Inactive("Rain", false);
        O_Rain tmpRain = tmpRainGo.AddComponent<O_Rain>();
        tmpRain.posZ = tmpRainGo.AddComponent<O_ControlPosZ>();
        tmpRain.spriteVariation = Wiring.Sprites(3);
        tmpRain.opacityVariationMin = 0.5f;
        tmpRain.opacityVariationMax = 1f;
        // Touching the ground triggers DropSpriteActiveControl on the same rain.
        tmpRain.onMeetGroundEvent = new UnityEvent();
        tmpRain.onMeetGroundEvent.AddListener(tmpRain.DropSpriteActiveControl);
        // rainSprite and rainDropObject are read right after this call and are not set before it,
        // so the next lines depend on Wiring.Fill.
        Wiring.Fill(tmpRain);
        tmpRain.rainSpriteObject = tmpRain.rainSprite.gameObject;
        tmpRain.rainSpriteObject.name = "rainSpriteObject";
        tmpRain.rainDropObject.AddComponent<RainDropActiveControl>();
        // The splash clip's animation event hides the drop when the splash ends.
        AnimationClip tmpSplash = new AnimationClip();
        // The event calls AnimationFinish 0.4 seconds into the splash clip.
        tmpSplash.AddEvent(new AnimationEvent { functionName = "AnimationFinish", time = 0.4f });
        tmpRain.rainDropObject.AddComponent<Animation>().clip = tmpSplash;
        // The pool holds exactly one rain, the one built above.
        GameObject tmpRainManagerGo = Inactive("RainManager", false);
        tmpRainManagerGo.AddComponent<O_RainManager>().rainPool = new List<O_Rain> { tmpRain };
        tmpRainManagerGo.SetActive(true);

        // Only the first objectInfo row whose objectType is RIVER gets the fish: the break ends
        // the search. If no row is RIVER, no fish is added.
        for (int i = 0; i < tmpData.objectInfo.Length; i++)
        {
            if (tmpData.objectInfo[i].objectType == ObjectType.RIVER)
            {
                // The fish goes under the inactive prefab root, so every clone of that decoration
                // carries it.
                GameObject tmpFish = Wiring.Child(tmpFlow.objectPrefab[i].transform, "FishInObject");
                tmpFish.AddComponent<SpriteRenderer>().sprite = Wiring.Blank;
                tmpFish.AddComponent<O_FishInObject>();
                break;
            }
        }
    }

    /// <summary>
    /// The create button, its three gauge sets, and its two sibling auto buttons.
    /// </summary>
    static UI_InGameCreateButton BuildCreateButton(Transform cv, UI_InGameUILiveCount tmpAnimalCount)
    {
        UI_InGameCreateButton tmpCreate = Add<UI_InGameCreateButton>(cv, "CreateButton");
        tmpCreate.animalCountUi = tmpAnimalCount;
        // OnSelf adds the Image that the next line reads back as buttonBackImage.
        tmpCreate.createButton = OnSelf(tmpCreate, tmpCreate.ClickCreateAnimal);
        tmpCreate.buttonBackImage = tmpCreate.GetComponent<Image>();
        // One gauge set per create slot (animal 0, 2 and 4).
        tmpCreate.createGaugeBack = Wiring.Children<Image>(tmpCreate.transform, "createGaugeBack", 3);
        tmpCreate.createGaugeFrontCase = Wiring.Children<Image>(tmpCreate.transform, "createGaugeFront", 3);
        tmpCreate.partyBackImageCase = Wiring.Children<Image>(tmpCreate.transform, "partyBackImage", 3);
        // The current gauge front and party back start at slot 0 of their three-element arrays.
        tmpCreate.createGaugeFront = tmpCreate.createGaugeFrontCase[0];
        tmpCreate.partyBackImage = tmpCreate.partyBackImageCase[0];

        // The auto-create and auto-merge buttons are children of the canvas, not of CreateButton;
        // each gets its own gauge image and text.
        Button tmpAutoCreate = Btn(cv, "AutoCreateButton", tmpCreate.ClickAutoCreateButton);
        tmpCreate.autoCreateGaugeFront = Img(tmpAutoCreate.transform, "autoCreateGaugeFront");
        tmpCreate.autoCreateGaugeText = Txt(tmpAutoCreate.transform, "autoCreateGaugeText");
        Button tmpAutoMerge = Btn(cv, "AutoMergeButton", tmpCreate.ClickAutoMergeButton);
        tmpCreate.autoMergeGaugeFront = Img(tmpAutoMerge.transform, "autoMergeGaugeFront");
        tmpCreate.autoMergeGaugeText = Txt(tmpAutoMerge.transform, "autoMergeGaugeText");
        // Wiring.Fill runs after every field above has been set by hand.
        Wiring.Fill(tmpCreate);
        return tmpCreate;
    }

    /// <summary>Edit mode's panel: one tab per object type with its placeable decorations.</summary>
    static GameObject BuildEditPanel(Transform cv, O_GameFlow tmpFlow)
    {
        // The panel starts hidden, and is closed again at the end of this method.
        GameObject tmpPanel = Ui(cv, "EditPanel");
        P_TapParent tmpTabs = tmpPanel.AddComponent<P_TapParent>();
        // Tab i's parent gets objectType (ObjectType)i, so these names must follow the enum's
        // first four values in order.
        GameObject[] tmpPanels = TabGroup<P_TapButton>(tmpTabs, new[] { "EditLive", "EditStructure", "EditPlant", "EditRiver" }, true);
        // One inactive element prefab is shared by all four parents, which clone it.
        GameObject tmpElement = Prefab("EditElement");
        UI_InGameEditElement tmpEdit = tmpElement.AddComponent<UI_InGameEditElement>();
        tmpEdit.editButton = OnSelf(tmpEdit, tmpEdit.ClickActive);
        Wiring.Fill(tmpEdit);
        for (int i = 0; i < tmpPanels.Length; i++)
        {
            UI_InGameEditParent tmpParent = tmpPanels[i].AddComponent<UI_InGameEditParent>();
            tmpParent.objectType = (ObjectType)i;
            tmpParent.elementPrefab = tmpElement;
        }
        Btn(tmpPanel.transform, "CompleteButton", () => { tmpFlow.ClickEditComplete(); tmpPanel.SetActive(false); });
        // Hidden until EditButton opens it; CompleteButton calls ClickEditComplete and then hides
        // it.
        tmpPanel.SetActive(false);
        return tmpPanel;
    }

    /// <summary>
    /// The five bottom tabs, each with its own panel and sub-tabs.
    /// </summary>
    static void BuildBottomBar(Transform cv, M_DataManager tmpData)
    {
        UI_InGameUIBottomTapParent tmpBar = Add<UI_InGameUIBottomTapParent>(cv, "BottomBar");
        tmpBar.navShadow = Img(tmpBar.transform, "NavShadow");
        tmpBar.navShadow.gameObject.SetActive(false);
        // Passes false for isOnlyType, unlike every other tab group in this file.
        string[] tmpNames = { "Upgrade", "HomeTree", "Shop", "Achievement", "Book" };
        GameObject[] tmpPanels = TabGroup<UI_InGameUIBottomTapButton>(tmpBar, tmpNames, false);
        // Every bottom tab gets an "icon" child whose swap image is its only pressDownObject.
        foreach (P_TapButton x in tmpBar.tapButtons)
        {
            UI_InGameUIBottomTapButton tmpButton = (UI_InGameUIBottomTapButton)x;
            UI_InGameUISwapImageButtonPress tmpSwap = Add<UI_InGameUISwapImageButtonPress>(tmpButton.transform, "icon");
            tmpSwap.image = tmpSwap.gameObject.AddComponent<Image>();
            // Distinct art for the selected look, so the swap can be told apart.
            tmpSwap.pressSprite = tmpButton.activeSprite = new Sprite("pressed");
            // The same sprite object is used as both pressSprite and activeSprite.
            Wiring.Fill(tmpSwap);
            tmpButton.pressDownObject = new[] { tmpSwap };
            Wiring.Fill(tmpButton);
        }
        // Closed panels wait below the screen and slide up to y 0 when their tab opens.
        foreach (GameObject tmpPanel in tmpPanels)
        {
            // Every bottom panel starts at y -1500.
            tmpPanel.transform.localPosition = new Vector3(0f, -1500f, 0f);
        }

        // Creature upgrades, one tab per creature type.
        P_TapParent tmpUpgradeTabs = tmpPanels[0].AddComponent<P_TapParent>();
        // Panel i is given tmpLiveTypes[i], so the order Animal, Fish, Special must match that
        // array.
        GameObject[] tmpUpgradePanels = TabGroup<P_TapButton>(tmpUpgradeTabs, new[] { "Animal", "Fish", "Special" }, true);
        GameObject tmpUpgradeElement = Prefab("UpgradeElement");
        UI_InGameUIUpgradeElement tmpUpgrade = tmpUpgradeElement.AddComponent<UI_InGameUIUpgradeElement>();
        tmpUpgrade.elementListButton = OnSelf(tmpUpgrade, tmpUpgrade.ClickUpgrade);
        Btn(tmpUpgradeElement.transform, "InfoButton", tmpUpgrade.ClickInfo);
        Wiring.Fill(tmpUpgrade);
        LiveType[] tmpLiveTypes = { LiveType.ANIMAL, LiveType.FISH, LiveType.SPECIAL };
        for (int i = 0; i < tmpUpgradePanels.Length; i++)
        {
            UI_InGameUpgradeTapParent tmpParent = tmpUpgradePanels[i].AddComponent<UI_InGameUpgradeTapParent>();
            tmpParent.liveType = tmpLiveTypes[i];
            tmpParent.elementTreeSprite = Wiring.Blank;
            tmpParent.elementPrefab = tmpUpgradeElement;
        }
        // Only the Special panel gets an empty notice.
        tmpUpgradePanels[2].AddComponent<UI_SpecialEmptyActiveControl>().emptyObject = Txt(tmpUpgradePanels[2].transform, "EmptyNotice", "No special creature yet: hatch one from an egg").gameObject;

        // The seven home-tree upgrades; the river's two show once the river is unlocked.
        Type[] tmpTreeTypes = { typeof(UI_InGameUIHomeTreeMaxAnimalCount), typeof(UI_InGameUIHomeTreeMaxCreateCount), typeof(UI_InGameUIHomeTreeGaugeSpeedCount),
            typeof(UI_InGameUIHomeTreeAutoCreateCount), typeof(UI_InGameUIHomeTreeAutoMergeCount), typeof(UI_InGameUIHomeTreeMaxFishCount), typeof(UI_InGameUIHomeTreeFishCreateSpeed) };
        // Names pair with tmpTreeTypes by index. Rows 5 and 6 (MaxFishCount, FishCreateSpeed) are
        // the ones RiverUnlock shows, so reordering either array breaks that link.
        string[] tmpTreeNames = { "MaxAnimalCount", "MaxCreateCount", "GaugeSpeed", "AutoCreate", "AutoMerge", "MaxFishCount", "FishCreateSpeed" };
        P_InGameUpgradeTapElement[] tmpRows = new P_InGameUpgradeTapElement[tmpTreeTypes.Length];
        for (int i = 0; i < tmpTreeTypes.Length; i++)
        {
            tmpRows[i] = (P_InGameUpgradeTapElement)Ui(tmpPanels[1].transform, tmpTreeNames[i]).AddComponent(tmpTreeTypes[i]);
            tmpRows[i].elementListButton = OnSelf(tmpRows[i], tmpRows[i].ClickUpgrade);
            Wiring.Fill(tmpRows[i]);
        }
        // RiverUnlock is added after the seven rows, so it comes after them among HomeTreePanel's
        // children.
        UI_UnlockRiverLevelPanel tmpRiver = Add<UI_UnlockRiverLevelPanel>(tmpPanels[1].transform, "RiverUnlock");
        tmpRiver.activeObject = new[] { tmpRows[5].gameObject, tmpRows[6].gameObject };
        // The river's picture and title stay in view: white when open, gray while locked, unseen before the first quiz.
        Text tmpRiverLocked = Txt(tmpRiver.transform, "RiverLocked", "River opens at home tree level " + VarList.riverUnlockLevel);
        // The locked notice is also the second entry in texts. Its wording includes
        // VarList.riverUnlockLevel, read once at build time.
        tmpRiver.inactiveObject = new[] { tmpRiverLocked.gameObject };
        tmpRiver.images = new[] { tmpRiver.gameObject.AddComponent<Image>() };
        tmpRiver.texts = new[] { Txt(tmpRiver.transform, "RiverTitle", "River"), tmpRiverLocked };

        // The shop: decorations per object type, the packages and the gem shop.
        P_TapParent tmpShopTabs = tmpPanels[2].AddComponent<P_TapParent>();
        // Only the first four tabs are decoration shops, with ObjectType 0 to 3. Tab 4 holds the
        // packages and tab 5 the gem shop.
        GameObject[] tmpShopPanels = TabGroup<P_TapButton>(tmpShopTabs, new[] { "Live", "Structure", "Plant", "River", "Package", "GemShop" }, true);
        GameObject tmpBuyElement = Prefab("BuyElement");
        UI_InGameBuyTapElement tmpBuy = tmpBuyElement.AddComponent<UI_InGameBuyTapElement>();
        tmpBuy.elementListButton = OnSelf(tmpBuy, tmpBuy.ClickBuy);
        Wiring.Fill(tmpBuy);
        for (int i = 0; i < 4; i++)
        {
            UI_InGameBuyTapParent tmpParent = tmpShopPanels[i].AddComponent<UI_InGameBuyTapParent>();
            tmpParent.objectType = (ObjectType)i;
            tmpParent.elementPrefab = tmpBuyElement;
        }
        // One package element per VarList.inAppPackagePrice entry; each detail panel starts closed
        // and has its own open and close buttons.
        for (int i = 0; i < VarList.inAppPackagePrice.Length; i++)
        {
            UI_PackageElement tmpPackage = Add<UI_PackageElement>(tmpShopPanels[4].transform, "Package" + i);
            tmpPackage.packageIndex = i;
            OnSelf(tmpPackage, tmpPackage.ClickBuyPackage);
            tmpPackage.detailPanel = Ui(tmpPackage.transform, "Detail");
            Btn(tmpPackage.transform, "DetailButton", () => tmpPackage.ActiveDetail(true));
            Btn(tmpPackage.detailPanel.transform, "CloseButton", () => tmpPackage.ActiveDetail(false));
            tmpPackage.detailPanel.SetActive(false);
            Wiring.Fill(tmpPackage);
        }
        // Requires the IapManager built by BuildManagers.
        IapManager tmpIap = IapManager.Instance;
        for (int i = 0; i < VarList.inAppGemAmount.Length; i++)
        {
            // A C# for loop uses one variable for all its iterations. Without this copy, every
            // lambda would see the final i, so each gem button would call
            // BuyGem(inAppGemAmount.Length). The label reads "$ price : amount".
            int tmpNum = i;
            Txt(Btn(tmpShopPanels[5].transform, "Gem" + i, () => tmpIap.BuyGem(tmpNum)).transform, "price", "$ " + VarList.inAppGemAmountPrice[i] + " : " + VarList.inAppGemAmount[i]);
        }
        Btn(tmpShopPanels[5].transform, "RestoreButton", tmpIap.RestorePurchases);

        // Quiz, achievements and daily achievements, with their "new" markers.
        P_TapParent tmpAchievementTabs = tmpPanels[3].AddComponent<P_TapParent>();
        // Tab 0's panel is the quiz; Goals and Daily both use UI_InGameAchievementPanelParent,
        // with isDayAchievement set only on Daily.
        GameObject[] tmpAchievementPanels = TabGroup<P_TapButton>(tmpAchievementTabs, new[] { "Quiz", "Goals", "Daily" }, true);
        UI_QuizPanel tmpQuiz = tmpAchievementPanels[0].AddComponent<UI_QuizPanel>();
        tmpQuiz.quizAimImageThumbnail = Wiring.Sprites(tmpData.quizInfo.Length);
        tmpQuiz.rewardButton = Btn(tmpQuiz.transform, "RewardButton", tmpQuiz.ClickReward);
        Wiring.Fill(tmpQuiz);
        UI_InGameAchievementPanelParent tmpGoals = tmpAchievementPanels[1].AddComponent<UI_InGameAchievementPanelParent>();
        UI_InGameAchievementPanelParent tmpDaily = tmpAchievementPanels[2].AddComponent<UI_InGameAchievementPanelParent>();
        tmpDaily.isDayAchievement = true;
        // The bar's tapButtons[3] is the Achievement tab, following tmpNames; its marker and the
        // three sub-tab markers all belong to one control.
        UI_AchievementNewControl tmpAchievementNew = tmpBar.tapButtons[3].gameObject.AddComponent<UI_AchievementNewControl>();
        tmpAchievementNew.mainAchievementNewImage = NewMarker(tmpBar.tapButtons[3]);
        tmpAchievementNew.quizNewImage = NewMarker(tmpAchievementTabs.tapButtons[0]);
        tmpAchievementNew.achievementNewImage = NewMarker(tmpAchievementTabs.tapButtons[1]);
        tmpAchievementNew.dayAchievementNewImage = NewMarker(tmpAchievementTabs.tapButtons[2]);
        tmpAchievementNew.achievement = tmpGoals;
        tmpAchievementNew.dayAchievement = tmpDaily;

        // The book (its pages are not part of the game's code): the "new" markers per creature type.
        UI_BookNewControl tmpBookNew = tmpPanels[4].AddComponent<UI_BookNewControl>();
        tmpBookNew.mainBookNewImage = NewMarker(tmpBar.tapButtons[4]);
        // This shares the tmpLiveTypes array itself, so its order also sets the order of
        // bookTypeNewImage.
        tmpBookNew.newImageTypeOrder = tmpLiveTypes;
        tmpBookNew.bookTypeNewImage = new GameObject[tmpLiveTypes.Length];
        for (int i = 0; i < tmpLiveTypes.Length; i++)
        {
            tmpBookNew.bookTypeNewImage[i] = NewMarker(Ui(tmpPanels[4].transform, "Book" + tmpLiveTypes[i]).transform);
        }
    }

    /// <summary>Tab buttons NameTab and panels NamePanel under the parent, wired to it.</summary>
    static GameObject[] TabGroup<T>(P_TapParent tmpParent, string[] tmpNames, bool tmpIsOnlyType) where T : P_TapButton
    {
        // Both arrays are filled by index, so button i and panel i belong to the same tab.
        tmpParent.isOnlyType = tmpIsOnlyType;
        tmpParent.tapButtons = new P_TapButton[tmpNames.Length];
        tmpParent.tapPanels = new GameObject[tmpNames.Length];
        for (int i = 0; i < tmpNames.Length; i++)
        {
            // All buttons are created before any panel, which sets the child order. Under
            // BottomBar, NavShadow is already child 0, so UpgradeTab is 1 and BookTab is 5;
            // UpgradePanel is 6, and ShopPanel is the path index 8.
            T tmpButton = Add<T>(tmpParent.transform, tmpNames[i] + "Tab");
            tmpButton.tapParent = tmpParent;
            tmpButton.tapButtonIndex = i;
            Txt(tmpButton.transform, "label", tmpNames[i]);
            tmpParent.tapButtons[i] = tmpButton;
        }
        for (int i = 0; i < tmpNames.Length; i++)
        {
            tmpParent.tapPanels[i] = Ui(tmpParent.transform, tmpNames[i] + "Panel");
        }
        // Returns the parent's own tapPanels array, not a copy.
        return tmpParent.tapPanels;
    }

    static GameObject NewMarker(Component tmpOwner) => NewMarker(tmpOwner.transform);
    static GameObject NewMarker(Transform tmpOwner)
    {
        // An Image named "new" with a "new" label; it starts inactive, and the caller keeps it to
        // show later.
        GameObject tmpNew = Img(tmpOwner, "new").gameObject;
        Txt(tmpNew.transform, "label", "new");
        tmpNew.SetActive(false);
        return tmpNew;
    }

    /// <summary>
    /// Adds a CloseButton that hides the panel, and hides the panel now.
    /// </summary>
    static void CloseButton(GameObject tmpPanel)
    {
        Btn(tmpPanel.transform, "CloseButton", () => tmpPanel.SetActive(false));
        tmpPanel.SetActive(false);
    }

    /// <summary>
    /// Wiring.Fill runs while the object is still inactive, so the component's Awake waits until
    /// SetActive.
    /// </summary>
    static void Manager<T>(string tmpName) where T : Component
    {
        GameObject tmpGo = Inactive(tmpName, false);
        Wiring.Fill(tmpGo.AddComponent<T>());
        tmpGo.SetActive(true);
    }

    /// <summary>
    /// UI objects get a RectTransform from the start, because a GameObject's Transform type cannot
    /// be changed by AddComponent.
    /// </summary>
    public static GameObject Inactive(string tmpName, bool tmpIsUi)
    {
        GameObject tmpGo = tmpIsUi ? new GameObject(tmpName, typeof(RectTransform)) : new GameObject(tmpName);
        tmpGo.SetActive(false);
        return tmpGo;
    }

    /// <summary>
    /// A UI root that is left inactive. Nothing here activates it; the parents that clone it keep
    /// it as elementPrefab.
    /// </summary>
    static GameObject Prefab(string tmpName) => Inactive(tmpName, true);

    /// <summary>
    /// Every UI piece is its own named child, which is what GameHost's Find matches on.
    /// </summary>
    static GameObject Ui(Transform tmpParent, string tmpName) => Wiring.Child(tmpParent, tmpName);

    static T Add<T>(Transform tmpParent, string tmpName) where T : Component => Ui(tmpParent, tmpName).AddComponent<T>();

    static Image Img(Transform tmpParent, string tmpName) => Add<Image>(tmpParent, tmpName);

    static Text Txt(Transform tmpParent, string tmpName, string tmpText = "")
    {
        Text tmp = Add<Text>(tmpParent, tmpName);
        tmp.text = tmpText;
        return tmp;
    }

    /// <summary>
    /// Img gives the new child an Image, which OnSelf then reuses as the button's target graphic.
    /// </summary>
    static Button Btn(Transform tmpParent, string tmpName, UnityAction tmpAction) => OnSelf(Img(tmpParent, tmpName), tmpAction);

    /// <summary>The component's own object becomes the button.</summary>
    static Button OnSelf(Component tmpOwner, UnityAction tmpAction)
    {
        // Reuses an Image already on the object, or adds one, then adds the Button. Returning the
        // Button lets callers store it.
        Image tmpImage = tmpOwner.GetComponent<Image>() ?? tmpOwner.gameObject.AddComponent<Image>();
        Button tmpButton = tmpOwner.gameObject.AddComponent<Button>();
        tmpButton.targetGraphic = tmpImage;
        tmpButton.onClick.AddListener(tmpAction);
        return tmpButton;
    }
}
