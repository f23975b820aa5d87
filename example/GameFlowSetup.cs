using UnityEngine;
using DG.Tweening;

/// <summary>
/// Builds O_GameFlow's part of the in-game scene as the editor's scene and prefabs would hold it:
/// the board's corners, the river's start, the home tree's gold fruit, a prefab per creature (by
/// liveIndex) and per decoration (by objectIndex; nests carry O_Nest), and the follow icon. Art is
/// a blank placeholder sprite. Call it after the managers' first frame (it reads the table sizes).
/// </summary>
public static class GameFlowSetup
{
    // The decorations that are nests.
    static readonly int[] nestObjectIndex = { 25, 26, 27, 28 };

    public static O_GameFlow Build()
    {
        M_DataManager tmpData = M_DataManager.Instance;

        GameObject tmpRoot = new GameObject("GameFlow");
        tmpRoot.SetActive(false);
        O_GameFlow tmpFlow = tmpRoot.AddComponent<O_GameFlow>();
        tmpFlow.cameraTopLeft = Child(tmpRoot, "CameraTopLeft", new Vector3(-6f, 10f)).transform;
        tmpFlow.cameraBottomRight = Child(tmpRoot, "CameraBottomRight", new Vector3(6f, -10f)).transform;
        tmpFlow.fishEggCreatePos = Child(tmpRoot, "FishEggCreatePos", new Vector3(-6f, -7f)).transform;
        GameObject tmpGoldFruit = Child(tmpRoot, "GoldFruit", new Vector3(0f, 8f));
        tmpGoldFruit.tag = "GoldFruit";
        tmpGoldFruit.layer = LayerMask.NameToLayer("Nest");
        tmpGoldFruit.AddComponent<BoxCollider2D>();

        tmpFlow.animalPrefab = new GameObject[tmpData.animalInfo.Length];
        for (int i = 0; i < tmpFlow.animalPrefab.Length; i++)
        {
            tmpFlow.animalPrefab[i] = LivePrefab<P_Live>("Animal" + i, LiveType.ANIMAL, i, 1f);
        }
        tmpFlow.specialPrefab = new GameObject[tmpData.specialInfo.Length];
        for (int i = 0; i < tmpFlow.specialPrefab.Length; i++)
        {
            tmpFlow.specialPrefab[i] = LivePrefab<P_Live>("Special" + i, LiveType.SPECIAL, i, 1f);
        }
        tmpFlow.eggPrefab = new GameObject[tmpData.eggInfo.Length];
        for (int i = 0; i < tmpFlow.eggPrefab.Length; i++)
        {
            tmpFlow.eggPrefab[i] = LivePrefab<O_Egg>("Egg" + i, LiveType.EGG, i, 0f);
        }
        // The gold fish (liveIndex 0) comes down the river as an egg on its path; the others swim.
        tmpFlow.fishPrefab = new GameObject[tmpData.fishInfo.Length];
        for (int i = 1; i < tmpFlow.fishPrefab.Length; i++)
        {
            tmpFlow.fishPrefab[i] = LivePrefab<O_Fish>("Fish" + i, LiveType.FISH, i, 1.5f);
            tmpFlow.fishPrefab[i].GetComponent<O_ControlPosZ>().isRiverLive = true;
        }
        tmpFlow.fishPrefab[(int)LIVE.FISH_GOLD] = LivePrefab<O_FishEgg>("FishEgg", LiveType.FISH, (int)LIVE.FISH_GOLD, 0.3f);
        O_FishEgg tmpFishEgg = tmpFlow.fishPrefab[(int)LIVE.FISH_GOLD].GetComponent<O_FishEgg>();
        tmpFishEgg.path = tmpFishEgg.gameObject.AddComponent<DOTweenPath>();
        tmpFishEgg.path.duration = 5f;
        tmpFishEgg.path.wps.Add(new Vector3(-3f, -8f, 0f));
        tmpFishEgg.path.wps.Add(new Vector3(0f, -7f, 0f));
        tmpFishEgg.path.wps.Add(new Vector3(2f, -8f, 0f));
        tmpFishEgg.path.onComplete.AddListener(tmpFishEgg.DoFisnish);

        tmpFlow.objectPrefab = new GameObject[tmpData.objectInfo.Length];
        for (int i = 0; i < tmpFlow.objectPrefab.Length; i++)
        {
            tmpFlow.objectPrefab[i] = ObjectPrefab(i, System.Array.IndexOf(nestObjectIndex, i) >= 0);
        }

        tmpFlow.followIconPrefab = Prefab("FollowIcon");
        tmpFlow.followIconPrefab.AddComponent<SpriteRenderer>().sprite = Wiring.Blank;
        tmpFlow.followIconPrefab.AddComponent<O_FollowIcon>();

        tmpRoot.SetActive(true);
        return tmpFlow;
    }

    static GameObject Prefab(string tmpName) => Scene.Inactive(tmpName, false);

    static GameObject Child(GameObject tmpParent, string tmpName, Vector3 tmpLocalPos)
    {
        GameObject tmpGo = Wiring.Child(tmpParent.transform, tmpName);
        tmpGo.transform.localPosition = tmpLocalPos;
        return tmpGo;
    }

    static SpriteRenderer RendererChild(GameObject tmpParent, string tmpName)
    {
        SpriteRenderer tmpRenderer = Child(tmpParent, tmpName, Vector3.zero).AddComponent<SpriteRenderer>();
        tmpRenderer.sprite = Wiring.Blank;
        return tmpRenderer;
    }

    /// <summary>
    /// Children: 0 the rigid body's collider, 1 the emotion pivot, 2 the shadow, 3 the sprite (the
    /// fish egg tints and bobs child 3). The touch collider on the root is tagged and layered "Live".
    /// </summary>
    static GameObject LivePrefab<T>(string tmpName, LiveType tmpType, int tmpLiveIndex, float tmpMoveSpeed) where T : P_Live
    {
        GameObject tmpGo = Prefab(tmpName);
        tmpGo.tag = "Live";
        tmpGo.layer = LayerMask.NameToLayer("Live");
        GameObject tmpRigidChild = Child(tmpGo, "Rigid", Vector3.zero);
        Transform tmpEmotionPivot = Child(tmpGo, "EmotionPivot", new Vector3(0f, 1f, 0f)).transform;
        RendererChild(tmpGo, "Shadow");
        SpriteRenderer tmpSprite = RendererChild(tmpGo, "Sprite");

        BoxCollider2D tmpTouchColl = tmpGo.AddComponent<BoxCollider2D>();
        tmpTouchColl.size = new Vector2(1.5f, 1.5f);
        Rigidbody2D tmpRigid = tmpGo.AddComponent<Rigidbody2D>();
        tmpGo.AddComponent<O_ControlPosZ>();
        O_LiveRigid tmpRigidScript = tmpGo.AddComponent<O_LiveRigid>();
        T tmpLive = tmpGo.AddComponent<T>();

        tmpLive.liveType = tmpType;
        tmpLive.liveIndex = tmpLiveIndex;
        tmpLive.moveSpeed = tmpMoveSpeed;
        tmpLive.emotionPivot = tmpEmotionPivot;
        tmpLive.spriteRenderer = tmpSprite;
        tmpLive.rigid = tmpRigid;
        tmpLive.rigidColl = tmpRigidChild.AddComponent<BoxCollider2D>();
        tmpLive.touchColl = tmpTouchColl;
        tmpLive.liveRigidScript = tmpRigidScript;
        tmpRigidScript.live = tmpLive;
        return tmpGo;
    }

    /// <summary>
    /// Child 0 marks the remove button. The root collider is tagged and layered "Object" (edit
    /// mode); a nest also has a child collider tagged and layered "Nest" (play).
    /// </summary>
    static GameObject ObjectPrefab(int tmpObjectIndex, bool tmpIsNest)
    {
        GameObject tmpGo = Prefab((tmpIsNest ? "Nest" : "Object") + tmpObjectIndex);
        tmpGo.tag = "Object";
        tmpGo.layer = LayerMask.NameToLayer("Object");
        Child(tmpGo, "RemoveButtonPos", new Vector3(1f, 1f, 0f));
        SpriteRenderer tmpSprite = RendererChild(tmpGo, "Sprite");
        SpriteRenderer tmpShadow = RendererChild(tmpGo, "Shadow");
        tmpGo.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
        tmpGo.AddComponent<O_ControlPosZ>();
        P_Object tmpObject = tmpIsNest ? tmpGo.AddComponent<O_Nest>() : tmpGo.AddComponent<P_Object>();
        tmpObject.spriteRenderer = new SpriteRenderer[] { tmpSprite };
        tmpObject.shadowSprite = new SpriteRenderer[] { tmpShadow };
        if (tmpIsNest)
        {
            GameObject tmpNestTouch = Child(tmpGo, "NestTouch", Vector3.zero);
            tmpNestTouch.tag = "Nest";
            tmpNestTouch.layer = LayerMask.NameToLayer("Nest");
            tmpNestTouch.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
        }
        return tmpGo;
    }
}
