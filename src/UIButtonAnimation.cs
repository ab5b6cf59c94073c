/*
 * Gives buttons press feedback through DOTween: pointer down shrinks the button to ToScale of its
 * starting size and plays Audiotype, and pointer up tweens it back to FromScale.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIButtonAnimation : MonoBehaviour
{
    public float FromScale = 1f;
    public float ToScale = 0.92f;
    public float FromAlpha = 1f;
    public float ToAlpha = 0.6f;
    public float DurationTime = 0.1f;


    Tween t;

    Vector3 formScale;
    Vector3 toScale;

    public string Audiotype;
    void Start()
    {
        // Both target scales are taken from the scale at Start, with z kept; a later rescale of
        // the object is not picked up.
        formScale = new Vector3(transform.localScale.x * FromScale, transform.localScale.y * FromScale, transform.localScale.z);
        // For example, a start scale of (2, 2, 1) with ToScale 0.92 gives (1.84, 1.84, 1).
        toScale = new Vector3(transform.localScale.x * ToScale, transform.localScale.y * ToScale, transform.localScale.z);

        // Uses += so any other down or up handlers already on the same listener keep working.
        UIEventTriggerListener.Get(this.gameObject).OnClickDown += OnPressDown;
        UIEventTriggerListener.Get(this.gameObject).OnClickUp += OnPressUp;
    }

    void OnPressDown(GameObject obj)
    {
        // While disabled, a press plays no shrink and no sound, but OnPressUp still tweens back to
        // formScale.
        if (enabled == false)
        {
            return;
        }

        UIPressAnimation();
        TSingleton<AudioManager>.Instance.PlaySound(Audiotype);
    }

    void OnPressUp(GameObject obj)
    {
        UINormalAnimation();
    }

    private void UIPressAnimation()
    {
        // Each press starts a new tween on the transform; auto-kill frees it once it ends.
        t = transform.DOScale(toScale, DurationTime);
        t.SetAutoKill(true);
    }

    private void UINormalAnimation()
    {
        t = transform.DOScale(formScale, DurationTime);
        t.SetAutoKill(true);
    }
}
