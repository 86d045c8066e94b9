using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Scenes.SceneLoader;

namespace Scenes
{
	/// <summary>
	/// The walk scene: the first-person CharController (its head camera is the main camera), the
	/// SimplePlayerController, and the small behaviours: a spinner, a hover cube, a text with a label at
	/// its right edge, a hint hidden at start, a selectable text menu and the All Settings Pro example.
	/// </summary>
	public static class WalkScene
	{
		public static void Build()
		{
			// CharController: body with its CharacterController, a head (pitched) holding the camera, an animator.
			var player = Make("Player", null, typeof(CharacterController));
			var head = Make("Head", player.transform);
			head.transform.localPosition = new Vector3(0, 1.6f, 0);
			var cam = Add<Camera>("Main Camera", head.transform);
			cam.tag = "MainCamera";
			var controller = player.AddComponent<CharController>();
			controller.headCamera = cam;
			controller.animator = Add<Animator>("Model", player.transform);
			controller.jumpGravity = new Vector3(0, -0.5f, 0);

			// SimplePlayerController: a second walker with its own camera.
			var walker = Make("SimplePlayer", null, typeof(SimplePlayerController));
			walker.transform.position = new Vector3(10, 0, 0);
			var walkerCam = Add<Camera>("Camera", walker.transform);
			walkerCam.transform.localPosition = new Vector3(0, 1.6f, 0);
			walker.GetComponent<SimplePlayerController>().playerCamera = walkerCam;

			Make("Spinner", null, typeof(Spinner));

			var cube = Make("Cube", null, typeof(MeshRenderer), typeof(CubeDetect));
			cube.GetComponent<MeshRenderer>().sharedMaterial = new Material(Color.white);

			// TMPBounds: Label's right edge carries Value.
			var label = Add<TextMeshPro>("Label");
			label.text = "Score";
			label.fontSize = 5;
			var value = Add<TextMeshPro>("Value");
			value.text = "0";
			value.fontSize = 5;
			label.gameObject.AddComponent<TMPBounds>().secondText = value;

			var hint = Add<TextMeshPro>("Hint");
			hint.text = "Press Escape for settings";
			hint.gameObject.AddComponent<DisableAtStart>();

			// bl_SelectableTextManager over two menu texts.
			var menu = Add<bl_SelectableTextManager>("Menu");
			foreach (var item in new[] { "Play", "Options" })
			{
				var text = Add<Text>(item, menu.transform);
				text.text = item;
				text.gameObject.AddComponent<bl_SelectableText>();
			}

			// bl_ShowExample_ASP opens the settings menu (hidden at start) on Pause.
			var settings = Add<bl_AllSettingsPro>("AllSettingsPro");
			settings.menu = Make("SettingsMenu", settings.transform);
			Add<Text>("Title", settings.menu.transform).text = "Settings";
			settings.menu.SetActive(false);
			Add<bl_ShowExample_ASP>("ShowExample");
		}
	}
}
