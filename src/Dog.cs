/*
 * Drives the dog sprite as a small state machine. Each ActionType indexes two delegate lists: one
 * entry action run once when the type is set, and one update run every frame. The scene name at
 * Start picks a scene update as well: on stage select the dog follows the selected stage icon and
 * switches between walking and standing by distance, while the game scenes start it hidden. Other
 * code reaches it through the static instance set in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Dog : MonoBehaviour
{
    public enum ActionType
    {
        None,
        Neutral,
        StageSelectNeutral,

        Walk,

        ComboAction,
    }

    public static Dog instance;

    public UISprite sprite;
    public GameObject animationLayer;
    public Camera stageIconCamera;


    /// <summary>
    /// Update calls this with no null check, so Start assigns it for every scene, falling back to
    /// ActionDummy.
    /// </summary>
    System.Action sceneUpdate;

    ActionType actionTypeValue = ActionType.Neutral;
    /// <summary>
    /// Setting the property always reruns the entry action, even for the type already active.
    /// </summary>
    public ActionType actionType
    {
        get
        {
            return actionTypeValue;
        }
        set
        {
            SetActionType(value);
        }
    }

    /// <summary>
    /// Empty until InitActionType fills them in Start, before the first Update.
    /// </summary>
    List<System.Action> actionRunList = new List<System.Action>();
    List<System.Action> actionUpdateList = new List<System.Action>();


    float animationTimer = 0.0f;

    int currentStage = -1;

    GameObject currentStageIcon = null;

    Vector3 movePosition = Vector3.zero;
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        InitActionType();

        switch (Application.loadedLevelName)
        {
            case "StageSelect000":
                {
                    InitStageSelect();
                    break;
                }
            case "Stage"://スタッフロール
            case "Endress": // エンドレス
            case "Classic": // クラシック
                {
                    InitGame();
                    break;
                }
            default:
                sceneUpdate = ActionDummy;
                break;
        }
    }

    void Update()
    {
        sceneUpdate();
        // The enum value is the list index: None is 0 and runs ActionDummy.
        actionUpdateList[(int)actionTypeValue]();
    }

    void InitActionType()
    {
        // Order must match the ActionType members, None, Neutral, StageSelectNeutral, Walk,
        // ComboAction; the update list follows the same order.
        actionRunList = new System.Action[]
        {
            RunNone,
            RunNeutral,
            RunStageSelectNeutral,
            
            RunWalk,

            RunComboAction,
        }.ToList();
        actionUpdateList = new System.Action[]
        {
            ActionDummy,
            UpdateNeutral,
            UpdateStageSelectNeutral,
            
            UpdateWalk,

            UpdateComboAction,
        }.ToList();
    }

    public void SetActionType(ActionType actionType)
    {
        actionTypeValue = actionType;
        // Alpha and scale are reset first so a fade or shrink from the last action does not carry
        // over.
        sprite.alpha = 1.0f;
        animationLayer.transform.localScale = Vector3.one;
        actionRunList[(int)actionTypeValue]();
    }



    void ActionDummy() { }

    void RunNone()
    {
        sprite.spriteName = "dog_1";
        // Hidden by shrinking the layer, not by deactivating it, so Update keeps running.
        animationLayer.transform.localScale = Vector3.one * 0.00001f;
    }
    void RunNeutral()
    {
        animationTimer = 0;
        sprite.spriteName = "dog_1";
    }
    void UpdateNeutral()
    {
        animationTimer += Time.deltaTime;
        // Multiplying by 2π·3 makes the sine repeat every third of a second and its absolute value
        // every sixth, so six bounces a second, peaking at 1.05 when the timer is 1/12.
        animationLayer.transform.localScale = new Vector3(1.0f, 1.0f + 0.05f * Mathf.Abs(Mathf.Sin(animationTimer * Mathf.PI * 2 * 3)), 1.0f);

    }

    void RunStageSelectNeutral()
    {
        animationTimer = 0;
        sprite.spriteName = "frame_6_9";
    }
    void UpdateStageSelectNeutral()
    {
        animationTimer += Time.deltaTime;
        // Wrapping at one second keeps the timer small; |sin(2πt)| peaks twice per cycle, so two
        // bounces a second.
        if (animationTimer > 1.0f)
        {
            animationTimer -= 1.0f;
        }
        animationLayer.transform.localScale = new Vector3(1.0f, 1.0f + 0.05f * Mathf.Abs(Mathf.Sin(animationTimer * Mathf.PI * 2 * 1)), 1.0f);
    }

    void RunWalk()
    {
        animationTimer = 0;
        sprite.spriteName = "dog_7";
    }
    void UpdateWalk()
    {
        // At double speed the timer wraps every half second: dog_7 for the first quarter second,
        // dog_3 for the second.
        animationTimer += Time.deltaTime * 2.0f;
        if (animationTimer > 1.0f)
        {
            animationTimer -= 1.0f;
        }
        if (animationTimer > 0.5f)
        {
            sprite.spriteName = "dog_3";
        }
        else
        {
            sprite.spriteName = "dog_7";
        }
    }

    void RunComboAction()
    {
        animationTimer = 0;
        // Each call moves the pose one step, from dog_1 to dog_2 (which also slides in from 200
        // right and 200 down over 0.7 s), then dog_4, then dog_6, and any other pose jumps to a
        // random dog_1 to dog_7.
        switch (sprite.spriteName)
        {
            case "dog_1":
                sprite.spriteName = "dog_2";
                iTween.MoveFrom(
                    gameObject,
                    new Hashtable()
                    {
                        {"islocal", true},
                        {"position", gameObject.transform.localPosition + new Vector3(200,-200,0)},
                        {"time", 0.7f},
                        {"easetype", iTween.EaseType.easeInOutBack},
                    }
                );
                break;
            case "dog_2":
                sprite.spriteName = "dog_4";
                break;
            case "dog_4":
                sprite.spriteName = "dog_6";
                break;
            default:
                sprite.spriteName = "dog_" + Random.Range(1, 8);
                break;
        }
        iTween.ScaleFrom(
            gameObject,
            new Hashtable()
            {
                {"islocal", true},
                {"scale", new Vector3(1.10f, 1.10f, 1.0f)},
                {"time", 0.30f},
                {"easetype", iTween.EaseType.easeInOutBack},
            });
    }
    void UpdateComboAction()
    {
        animationTimer += Time.deltaTime;
        // After 2 s, alpha falls 2 per second, so the fade takes about half a second before the
        // dog is hidden.
        if (animationTimer > 2.0f)
        {
            sprite.alpha -= Time.deltaTime * 2;
        }

        if (sprite.alpha <= 0.0f)
        {
            SetActionType(ActionType.None);
        }

    }


    void InitStageSelect()
    {
        sceneUpdate = UpdateStageSelect;
        SetActionType(ActionType.StageSelectNeutral);

        transform.position = stageIconCamera.transform.position;
        // Starts at the stage icon camera's world position, with local z set to 0.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
    }
    void UpdateStageSelect()
    {
        // The icon is looked up by name only when the stage changes; stage 7 is found as "007".
        if (currentStage != WorldManager.GetStageNumber())
        {
            currentStage = WorldManager.GetStageNumber();
            currentStageIcon = GameObject.Find(currentStage.ToString("000"));
        }

        if (currentStageIcon != null)
        {
            Vector3 target = currentStageIcon.transform.position + new Vector3(0.15f, 0.15f, 0.0f);
            Vector3 moveDist = target - transform.position;

            // Each step covers 10% of the remaining gap, capped at 0.1 world units: a gap of 3
            // gives 0.3, cut down to 0.1.
            movePosition = moveDist * 0.1f;
            // 差が大きすぎたら無理やり修正
            if (Vector3.Distance(Vector3.zero, movePosition) > 0.1f)
            {
                movePosition = movePosition.normalized * 0.1f;
            }

            transform.position += movePosition;
            movePosition *= 0.8f;

            // The walk threshold is measured to the offset target it walks to.
            if (actionType == ActionType.StageSelectNeutral && Vector3.Distance(transform.position, target) > 0.01f)
            {
                SetActionType(ActionType.Walk);
            }
            if (actionType == ActionType.Walk && Vector3.Distance(transform.position, target) <= 0.01f)
            {
                SetActionType(ActionType.StageSelectNeutral);
            }
        }
    }


    void InitGame()
    {
        // Game scenes start with the dog hidden and have no per-frame scene logic.
        sceneUpdate = UpdateGame;
        SetActionType(ActionType.None);
    }
    void UpdateGame() 
    {

    }
}
