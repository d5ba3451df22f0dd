using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>StartScene, TitleScene and the system prefabs (popup and loading canvases).</summary>
	public static class BootScenes
	{
		public static void Register()
		{
			Engine.RegisterScene("StartScene", StartScene);
			Engine.RegisterScene("TitleScene", TitleScene);
			Engine.RegisterPrefab("Prefabs/System/CanvasForPopup", CanvasForPopup);
			Engine.RegisterPrefab("Prefabs/System/CanvasForLoading", CanvasForLoading);
			// This prefab is an object with its component only.
			Engine.RegisterPrefab("Prefabs/System/MasterStageInfoAccessor", () => Ui.Go("MasterStageInfoAccessor").With<MasterStageInfoAccessor>().gameObject);
		}

		/// <summary>The first scene: the start script and the managers that live across scenes.</summary>
		static void StartScene()
		{
			Ui.Camera();
			// The managers made here are the ones RecoverPurchaseScene relies on for its popups
			// and loading indicator.
			Ui.Go("StartRoot").AddComponent<StartRoot>();
			Ui.Go("SoundManager").AddComponent<SoundManager>();
			Ui.Go("PopupWindowManager").AddComponent<PopupWindowManager>();
			Ui.Go("LoadingIndicatorManager").AddComponent<LoadingIndicatorManager>();
			Ui.Go("SceneStrideData").AddComponent<SceneStrideData>();
		}

		static void TitleScene()
		{
			Ui.Camera();
			GameObject canvas = Ui.Canvas();
			GameObject main = canvas.Rect("MainRoot");
			main.Text("UserIdText");
			main.Text("VersionText");
			GameObject startButton = main.Rect("StartButton");
			startButton.AddComponent<Image>();
			TitleStartButton title = startButton.AddComponent<TitleStartButton>();
			// A persistent listener, so the button's click calls TitleStartButton.OnClick.
			startButton.AddComponent<Button>().onClick.AddPersistentListener(title, "OnClick");
			startButton.Text("Text", "START");
			// The terms panel starts inactive.
			GameObject terms = canvas.Panel("UserTermRoot", false);
			terms.Text("TermsText", "利用規約に同意しますか？");
			terms.Button("YesButton", title, "OnClickUserTermYesButton");
			terms.Button("NoButton", title, "OnClickUserTermNoButton");
			// The filter roots come last among the canvas's children, so they are drawn over
			// everything added before them.
			canvas.Panel("LoadingFilterRoot", false);
			canvas.Filter<ChangeSceneFilterRoot>("ChangeSceneFilterRoot", false);
			canvas.Filter<StartSceneFilterRoot>("StartSceneFilterRoot", false);
		}

		/// <summary>The popup window: a touch guard under the window, the text and three button slots.</summary>
		static GameObject CanvasForPopup()
		{
			GameObject canvas = Ui.Canvas("CanvasForPopup", 100);
			canvas.AddComponent<CanvasForPopup>();
			GameObject root = canvas.Rect("PopupWindowRoot");
			PopupWindowRoot popup = root.AddComponent<PopupWindowRoot>();
			// The guard is added before the window, so in draw order it lies under the window and
			// over what is behind.
			root.Panel("TouchGuardPanel", false);
			GameObject window = root.Rect("PopupWindow", false);
			window.Rect("TextAreaBackgroundPanel").Rect("ScrollView").Rect("Viewport").Rect("Content").Text("MainText");
			// With label: null the slots carry no text. Their faces come from the sprites set
			// below.
			window.Button("ButtonL", popup, "OnClickButtonLeft", label: null);
			window.Button("ButtonC", popup, "OnClickButtonCenter", label: null);
			window.Button("ButtonR", popup, "OnClickButtonRight", label: null);
			popup.okButtonSprite = Sprite("Ok");
			popup.cancelButtonSprite = Sprite("Cancel");
			popup.yesButtonSprite = Sprite("Yes");
			popup.noButtonSprite = Sprite("No");
			popup.retryButtonSprite = Sprite("Retry");
			popup.titleButtonSprite = Sprite("Title");
			return canvas;
		}

		/// <summary>A blank button face named by what it says.</summary>
		static Sprite Sprite(string name)
		{
			// The rect is 64 by 64 and the pivot is the bottom-left corner, since Vector2.zero is
			// a normalized pivot.
			return UnityEngine.Sprite.Create(new Texture2D { name = name }, new Rect(0, 0, 64, 64), Vector2.zero);
		}

		static GameObject CanvasForLoading()
		{
			GameObject canvas = Ui.Canvas("CanvasForLoading", 200);
			canvas.AddComponent<CanvasForLoading>();
			canvas.Rect("ProgressCircle2D", false);
			return canvas;
		}
	}
}
