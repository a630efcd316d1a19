/*
 * Cycles a set of camera objects each time a pointer press on this button is released. NextCamera
 * advances a stored index, wraps to zero after the last entry, and leaves only the chosen object
 * active.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CameraButton : Selectable
{
    public GameObject[] CameraObjects;
    int m_CurrentActiveObject;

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

        NextCamera();
    }

    public void NextCamera()
    {
        // The index starts at 0, so the first release activates element 1. With three objects and
        // index 2, the next index wraps to 0.
        int newCameraActive = m_CurrentActiveObject + 1 >= CameraObjects.Length ? 0 : m_CurrentActiveObject + 1;

        for (int i = 0; i < CameraObjects.Length; i++)
        {
            CameraObjects[i].SetActive(i == newCameraActive);
        }

        m_CurrentActiveObject = newCameraActive;
    }
}
