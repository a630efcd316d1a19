/*
 * Loads the scene named "Main Menu" when a pointer press on this selectable is released. The press
 * and exit handlers only pass through to the base Selectable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class MenuButton : Selectable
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

        LoadMissionMenu();
    }

    public void LoadMissionMenu()
    {
        SceneManager.LoadScene("Main Menu");
    }
}
