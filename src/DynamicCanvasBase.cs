/*
 * Base class for canvases that survive scene loads by default and keep their world camera pointed
 * at the main camera. Awake caches the Canvas and assigns Camera.main to it. Update assigns it
 * again whenever the world camera is null.
 */
using UnityEngine;

public abstract class DynamicCanvasBase : MonoBehaviour {
    //※基底クラスの都合上、Protectedで宣言する
    protected Canvas myCanvas;

    //デフォルトでDontDestroyにするかどうか
    [SerializeField]
    private bool isDontDestroyOnLoad = true;

    /// <summary>
    /// Subclasses that override this must call base.Awake, as CanvasForPopup does. Otherwise
    /// myCanvas stays null when Update reads it.
    /// </summary>
    protected virtual void Awake() {
        if (isDontDestroyOnLoad) {
            DontDestroyOnLoad(gameObject);
        }
        
        myCanvas = GetComponent<Canvas>();

        SearchCanvasCamera();
    }

	protected virtual void Update () {
        if (myCanvas.worldCamera == null) {
            SearchCanvasCamera();
        }
	}

    private void SearchCanvasCamera() {
        myCanvas.worldCamera = Camera.main;
    }
}
