/*
 * Reloads the active scene by its build index when a pointer press on this element is released, so
 * the current level starts over.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class ResetButton : Selectable
{
    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
		System.GC.Collect();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

}
