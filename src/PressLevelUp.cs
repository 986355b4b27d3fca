/*
 * While a pointer is held on this object, calls LevelUpView.OnLevelUp after a 0.5 s delay, then
 * every 0.1 s until release.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class PressLevelUp : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
    private bool isDown = false;

    public void OnPointerDown(PointerEventData eventData)
    {
        isDown = true;
        StartCoroutine(YieldPress());
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isDown = false;
        // Also cancels the initial wait, so a short tap triggers nothing.
        StopAllCoroutines();
    }

    private IEnumerator YieldPress()
    {
        yield return new WaitForSeconds(0.5f);
        while (isDown)
        {
            Singletons<ViewManager>.Instance.GetView<LevelUpView>().OnLevelUp();
            yield return new WaitForSeconds(0.1f);
        }
    }
}
