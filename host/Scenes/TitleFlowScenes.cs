using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>AccountTakeoverScene, AdvScene and TutorialScene.</summary>
	public static class TitleFlowScenes
	{
		const int TutorialPages = 4;

		public static void Register()
		{
			Engine.RegisterScene("AccountTakeoverScene", AccountTakeoverScene);
			Engine.RegisterScene("AdvScene", AdvScene);
			Engine.RegisterScene("TutorialScene", TutorialScene);
		}

		/// <summary>The receiving side of a takeover: the user id and password fields and the two buttons.</summary>
		static void AccountTakeoverScene()
		{
			Ui.Camera();
			AccountTakeoverScene scene = Ui.Go("AccountTakeoverScene").With<AccountTakeoverScene>();
			GameObject canvas = Ui.Canvas();
			GameObject root = canvas.Rect("TakeoverReceiveRoot");
			root.Text("UserIdLabel", "ユーザID");
			root.InputField("UserIdInputField");
			root.Text("PasswordLabel", "引き継ぎパスワード");
			root.InputField("PasswordInputField");
			root.Button("TakeoverButton", scene, "OnClickTakeoverButton", label: "引き継ぐ");
			root.Button("CancelButton", scene, "OnClickCancelButton", label: "キャンセル");
			canvas.Panel("LoadingFilterRoot", false);
			canvas.Filter<ChangeSceneFilterRoot>("ChangeSceneFilterRoot", false);
		}

		/// <summary>The story: the Utage engine, its controller and the skip button. The SceneStrideData comes from the scene before.</summary>
		static void AdvScene()
		{
			Ui.Camera();
			Utage.AdvEngine engine = Ui.Go("AdvEngine").With<Utage.AdvEngine>();
			AdvSceneController controller = Ui.Go("AdvSceneController").With<AdvSceneController>(c => c.engine = engine);
			GameObject canvas = Ui.Canvas();
			canvas.Button("SkipButton", controller, "UserSkip", label: "SKIP");
			Filters(canvas);
		}

		/// <summary>The tutorial pages in a snapping scroll view, Prev/Next paging it, and the button on to the stages.</summary>
		static void TutorialScene()
		{
			Ui.Camera();
			Ui.Go("TutorialScene").AddComponent<TutorialScene>();
			GameObject canvas = Ui.Canvas();
			GameObject root = canvas.Rect("TutorialRoot");
			TutorialRoot tutorial = root.AddComponent<TutorialRoot>();
			GameObject view = root.Rect("TutorialImageScrollView");
			ScrollRectSnapExtend scroll = view.With<ScrollRectSnapExtend>(s => { s.horizontalPageCnt = TutorialPages; s.horizontal = true; s.vertical = false; });
			GameObject content = view.Rect("Viewport").Rect("Content");
			scroll.content = content.GetComponent<RectTransform>();
			for (int i = 1; i <= TutorialPages; i++) content.Image("Page" + i);
			root.Button("PrevButton", scroll, "ChangePagePrevHorizontal", label: "<");
			root.Button("NextButton", scroll, "ChangePageNextHorizontal", label: ">");
			root.Button("GoStageButton", tutorial, "OnClickGoStageButton", label: "ステージへ");
			Filters(canvas);
		}

		static void Filters(GameObject canvas)
		{
			canvas.Filter<StartSceneFilterRoot>("StartSceneFilterRoot", false);
			canvas.Filter<ChangeSceneFilterRoot>("ChangeSceneFilterRoot", false);
		}
	}
}
