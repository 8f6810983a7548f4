/*
 * Plays a press-and-release animation on the button by swapping the controller of the object's own
 * Animator between two controllers loaded from Resources. tapEnable makes the two strictly
 * alternate: a press plays the down controller only after a release, and a release or drag-out
 * plays the tap controller only after a press. OnValidate fills in the Animator and both source
 * references, and OnEnable clears the controller.
 */
using UnityEngine;

public class ButtonTapAnimation : MonoBehaviour
{
    [SerializeField]
    bool set;
    [SerializeField]
    Animator anim;
    [SerializeField]
    Animator downAnim;
    [SerializeField]
    Animator tapAnim;

    /// <summary>
    /// True once a down animation has played and a tap may follow; it starts false, so the first
    /// event that takes effect must be a press.
    /// </summary>
    bool tapEnable = false;

    /// <summary>
    /// Leaving the button while held ends the press like a release does.
    /// </summary>
    public void OnDragOut()
    {
        TapAnimation();
    }

    void OnEnable()
    {
        if (anim != null)
        {
            anim.runtimeAnimatorController = null;
        }
    }

    void OnValidate()
    {
        if (set)
        {
            set = false;
        }

        gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        //animator初期化
        anim = gameObject.GetComponent<Animator>();
        if (anim == null)
        {
            gameObject.AddComponent<Animator>();
            anim = gameObject.GetComponent<Animator>();
        }

        string tapPath = "Anime/ButtonTapAnimation";
        // Loaded as Animator components from prefabs; only their controllers are ever used.
        tapAnim = Resources.Load<Animator>(tapPath);

        string downPath = "Anime/ButtonDownAnimation";
        downAnim = Resources.Load<Animator>(downPath);
    }

    void OnPress(bool isDown)
    {
        //アニメーション再生
        if (isDown)
        {
            DownAnimation();
        }
        else
        {
            TapAnimation();
        }
    }

    public void TapAnimation()
    {
        // Also returns when no press came before.
        if (anim == null || tapAnim == null || downAnim == null || tapEnable == false)
        {
            return;
        }

        anim.runtimeAnimatorController = null;
        anim.runtimeAnimatorController = tapAnim.runtimeAnimatorController;
        tapEnable = false;
    }

    void DownAnimation()
    {
        if (anim == null || tapAnim == null || downAnim == null || tapEnable == true)
        {
            return;
        }

        anim.runtimeAnimatorController = null;
        anim.runtimeAnimatorController = downAnim.runtimeAnimatorController;
        tapEnable = true;
    }
}
