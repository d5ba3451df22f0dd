/*
 * Popup canvas that fills its PopupWindowRoot child with text, type, attribute bits and button
 * delegates, then opens it. ShowPopupRoot runs this in a coroutine. The coroutine first waits, one
 * frame at a time, until the root reports no button click in progress, so a new popup is never set
 * up in the middle of a click.
 */
using UnityEngine;
using System.Collections;

public class CanvasForPopup : DynamicCanvasBase {
    //ポップアップルート
    PopupWindowRoot popupWindowRoot = null;
    
    protected override void Awake() {
        base.Awake();

        // Found once in Awake by child name. The coroutine uses this cached reference.
        popupWindowRoot = transform.FindChild("PopupWindowRoot").GetComponent<PopupWindowRoot>();
    }

    public void ShowPopupRoot(string textStr, PopupWindowRoot.Type type, int attrBit, params PopupWindowRoot.ButtonDelegateObject[] objs) {
        StartCoroutine(ShowPopupRootCoroutine(textStr, type, attrBit, objs));
    }

    private IEnumerator ShowPopupRootCoroutine(string textStr, PopupWindowRoot.Type type, int attrBit, params PopupWindowRoot.ButtonDelegateObject[] objs) {
        while (popupWindowRoot.IsExecButtonClickProcess) {
            Debug.Log("ShowCoroutine:ボタンクリック処理終了待ち");
            yield return null;
        }

        // The setup ends with OpenPopupWindow, so the window opens only after all of its content
        // has been set.
        popupWindowRoot.SetMainTextString(textStr);
        popupWindowRoot.SetType(type);
        popupWindowRoot.SetAttributeBit(attrBit);
        popupWindowRoot.AddButtonDelegateObject(objs);
        popupWindowRoot.OpenPopupWindow();

        yield return null;
    }
}
