/*
 * Loading canvas that shows or hides its ProgressCircle2D child. Both methods look the child up by
 * name on every call.
 */
using UnityEngine;

public class CanvasForLoading : DynamicCanvasBase {
    private const string GAME_OBJECT_NAME = "ProgressCircle2D";

    public void StartAnime() {
        transform.FindChild(GAME_OBJECT_NAME).gameObject.SetActive(true);
    }

    public void StopAnime() {
		transform.FindChild(GAME_OBJECT_NAME).gameObject.SetActive(false);
    }
}
