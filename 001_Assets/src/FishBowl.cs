/*
 * Runs the gacha bowl overlay, which releases captured fish and plants into the tank. While the
 * bowl is enabled, the game is paused and its panel slides in. Holding the press area calls
 * OnClick each frame, and each click takes one random capsule and chains two coroutines:
 * LoopGachaReward flies the capsule out, then LoopPongdang drops its contents into the tank. The
 * last capsule slides the panel out and disables the bowl.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SYVIRIO;

public class FishBowl : MonoBehaviour
{
    enum SoundFXType
    {
        WaterSplash,
        LaunchingFish
    }
    [SerializeField]
    GameObject m_gachaFishPrefab;
    [SerializeField]
    SYVIRIO.SlidingBar m_uibox;
    [SerializeField]
    GameObject m_gachaTank;
    [SerializeField]
    SYVIRIO.ImageAnimator m_gachaImageAnimator;
    [SerializeField]
    Transform m_gachaRewardStartPivot;
    [SerializeField]
    Transform m_gachaRewardGoalPivot;
    [SerializeField]
    Transform m_gachaSkyGoalPivot;
    [SerializeField]
    PressEventMgr m_pressEventMgr;
    [SerializeField]
    AudioClip[] m_audioClips;
    /// <summary>
    /// Capsules still waiting in the tank; each one is removed as soon as it is picked.
    /// </summary>
    List<GachaCapsule> m_gachaCapsules = new List<GachaCapsule>();

	void OnEnable ()
    {
        Singleton<GameMgr>.Instance.PauseAll = true;
        m_uibox.SetStartPosition(false);
        m_uibox.Slide(true);
    }

    void OnDisable()
    {
        Singleton<GameMgr>.Instance.PauseAll = false;
    }
	// Update is called once per frame
	void Update ()
    {
        // The press manager is ticked here each frame, and a capsule is released on every frame it
        // reports a press.
        m_pressEventMgr.Update();
        if (m_pressEventMgr.IsPressing)
        {
            OnClick();
        }
    }

    public void OnDown()
    {
        m_pressEventMgr.OnDown();
    }

    public void OnUp()
    {
        m_pressEventMgr.OnUp();
    }

    void AddGachaCapsule(GachaCapsule.Type type, object contents, SYVIRIO.SpriteClip[] clips)
    {
        RectTransform tankRectTr = m_gachaTank.GetComponent<RectTransform>();
        Vector2 halfSize = new Vector2(tankRectTr.rect.width / 2, tankRectTr.rect.height / 2);

        // Without clips nothing is spawned, so GachaCapsuleCount does not grow.
        if (clips != null)
        {
            var gobj = GameObject.Instantiate(m_gachaFishPrefab);
            gobj.transform.SetParent(m_gachaTank.transform);
            gobj.transform.localPosition = Vector3.zero;
            gobj.transform.localScale = Vector3.one;
            var gachaCapsule = gobj.GetComponent<GachaCapsule>();
            gachaCapsule.ImageAnimator.ReLoadSpriteClips = clips;
            gachaCapsule.SetContents(type, contents);
            gachaCapsule.DistanceLimit = halfSize;
            m_gachaCapsules.Add(gachaCapsule);
        }
    }

    public void AddGachaFish(FishUI fish)
    {
        AddGachaCapsule(GachaCapsule.Type.Fish, fish.gameObject, Singleton<GameMgr>.Instance.LoadAdultFishClips(fish.RefFishSpawner));
        // The fish's model position is set to the top center of the canvas: x 0, y the reference
        // height.
        fish.Fish.m_pos = new Vector2(0, GameMgr.GetCanvasReferenceSize().y);
    }

    public void AddGachaPlant(PlantUI plant)
    {
        var spr = Singleton<GameMgr>.Instance.LoadPlantSpriteClip(plant.RefPlantSpawner.spritePath);
        // A plant has a single sprite, so it is wrapped as a one-frame "idle" clip.
        AddGachaCapsule(GachaCapsule.Type.Plant, plant.gameObject, new SYVIRIO.SpriteClip[1] { new SYVIRIO.SpriteClip("idle", new Sprite[1] { spr }, 1) });
    }

    public int GachaCapsuleCount
    {
        get
        {
            return m_gachaCapsules.Count;
        }
    }

    public void OnClick()
    {
        if (m_gachaCapsules.Count == 0)
            return;
        // Random.Range with int bounds excludes the maximum, so the index always falls within the
        // list.
        int index = Random.Range(0, m_gachaCapsules.Count);
        var gachaCapsule = m_gachaCapsules[index];
        m_gachaCapsules.Remove(gachaCapsule);
        // finish is evaluated after the removal, so with 3 capsules only the third click passes
        // true. The coroutine runs on TankUI because Unity stops a behaviour's coroutines when its
        // GameObject is deactivated, and this bowl deactivates itself at the end.
        Singleton<GameMgr>.Instance.TankUI.StartCoroutine(LoopGachaReward(gachaCapsule, m_gachaCapsules.Count == 0));
        m_gachaImageAnimator.ChangeClip("press", 0.1f, "idle");
    }

    IEnumerator LoopGachaReward(GachaCapsule gachaCapsule, bool finish)
    {
        gachaCapsule.FollowingTarget = m_gachaRewardStartPivot;
        // The capsule trails the start pivot for half a second, then stops its own movement for
        // the scripted flight, whose first leg lasts about 0.5 s.
        yield return new WaitForSeconds(0.5f);
        gachaCapsule.MoveStop = true;
        float elapsed = 0;
        while (elapsed < 1.0f)
        {
            elapsed += (Time.deltaTime * 2.0f);
            gachaCapsule.transform.position = Vector2.Lerp(m_gachaRewardStartPivot.position, m_gachaRewardGoalPivot.position, elapsed);
            yield return null;
        }

        //play fishcapsule pong sound
        Singleton<GameMgr>.Instance.TankUI.SoundFX.clip = m_audioClips[(int)SoundFXType.LaunchingFish];
        Singleton<GameMgr>.Instance.TankUI.SoundFX.Play();


        Vector2 goal = m_gachaSkyGoalPivot.transform.localPosition;
        Vector2 start = gachaCapsule.transform.localPosition;
        elapsed = 0;
        while (elapsed < 1.0f)
        {
            elapsed += Time.deltaTime;
            // Lerping from the current position with a growing t eases out, covering most of the
            // distance early.
            gachaCapsule.transform.localPosition = Vector2.Lerp(gachaCapsule.transform.localPosition, goal, elapsed);
            yield return null;
        }
        gachaCapsule.transform.localPosition = goal;
        // The drop starts on TankUI using the type and contents read from the capsule, and only
        // then is the capsule object destroyed.
        Singleton<GameMgr>.Instance.TankUI.StartCoroutine(LoopPongdang(gachaCapsule.ContentsType, gachaCapsule.Contents, finish));
        GameObject.Destroy(gachaCapsule.gameObject);
    }

    IEnumerator LoopPongdang(GachaCapsule.Type type, object contents, bool finish)
    {
        if (finish)
        {
            // On the last capsule, the panel starts sliding out while the drop plays.
            m_uibox.Slide(false);
        }


        var gobj = contents as GameObject;
        for(int i=0;i<5;i++)
        {
            Singleton<GameMgr>.Instance.TankUI.FxFishBubbles(gobj);
        }

        Vector2 start = new Vector2(0, GameMgr.GetCanvasReferenceSize().y);
        Vector2 goal = type == GachaCapsule.Type.Fish ? new Vector2(0, 100) : new Vector2(0, -450);

        Singleton<GameMgr>.Instance.TankUI.SplashWater(goal, -0.1f);

        //play pong sound
        Singleton<GameMgr>.Instance.TankUI.SoundFX.clip = m_audioClips[(int)SoundFXType.WaterSplash];
        Singleton<GameMgr>.Instance.TankUI.SoundFX.Play();

        float elapsed = 0;

        if (type == GachaCapsule.Type.Fish)
        {
            var fishUI = gobj.GetComponent<FishUI>();
            while (elapsed < 1.0f)
            {
                elapsed += Time.deltaTime;
                fishUI.transform.localPosition = Vector3.Lerp(fishUI.transform.localPosition, goal, elapsed);
                // The boid location is synced every frame so the boid simulation tracks the
                // animated position.
                fishUI.Boid.location = fishUI.transform.localPosition;
                yield return null;
            }
            fishUI.Boid.location = fishUI.transform.localPosition;
        }
        else if (type == GachaCapsule.Type.Plant)
        {
            var plantUI = gobj.GetComponent<PlantUI>();
            while (elapsed < 1.0f)
            {
                elapsed += Time.deltaTime;
                plantUI.transform.localPosition = Vector3.Lerp(plantUI.transform.localPosition, goal, elapsed);
                yield return null;
            }
            // Unlike a fish, the plant's model position is written only once, after the move ends.
            plantUI.Plant.m_pos = plantUI.transform.localPosition;
        }

        if (finish)
        {
            // The bowl hides itself only after the final drop, and its OnDisable then unpauses the
            // game.
            gameObject.SetActive(false);
        }
    }
}
