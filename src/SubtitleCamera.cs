/*
 * Places itself 2.5 up, 6.5 forward in the target's local space, faces it, then unparents.
 */
using UnityEngine;

public class SubtitleCamera : MonoBehaviour
{
    public void CameraMove(GameObject Object)
    {
        transform.SetParent(Object.transform);
        transform.localPosition = new Vector3(0, 2.5f, 6.5f);
        transform.LookAt(Object.transform.position);
        transform.parent = null;
    }
}
