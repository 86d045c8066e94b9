using TMPro;
using UnityEngine;
using static Scenes.SceneLoader;

namespace Scenes
{
	/// <summary>
	/// The prototype scene: the satellite importer and its texts, the colour quiz, the NPC objectives and
	/// the two calculator tests. Their methods are called as the prototype's FSMs did (the host's `call`).
	/// </summary>
	public static class PrototypeScene
	{
		public static void Build()
		{
			Add<Camera>("Main Camera").tag = "MainCamera";

			// GSCSVImporter: the satellite texts, the country bar and the timer (a number, added to the score).
			var importer = Add<GSCSVImporter>("GSCSVImporter");
			var t = importer.transform;
			importer.txtTimer = Text("Timer", t, "10");
			importer.txtDebug = Text("Debug", t, "");
			importer.txtSatelliteName = Text("SatelliteName", t, "");
			importer.txtSatelliteCountry = Text("SatelliteCountry", t, "");
			importer.txtBarPercentage = Text("BarPercentage", t, "0%");
			importer.goBar = Make("Bar", t);
			importer.goBar.transform.localScale = new Vector3(0.15f, 0.0581629f, 1.28216f);

			// GSGameController: the tinted colour name.
			var quiz = Add<GSGameController>("GSGameController");
			quiz.txt_Color = Text("Color", quiz.transform, "");
			quiz.txt_Satellite = Text("Satellite", quiz.transform, "");

			// NPC_OBJECTIVES: three ascending stroop thresholds.
			var objectives = Add<NPC_OBJECTIVES>("NPC_OBJECTIVES");
			objectives.ObjectivesList.Add(new npc_base_objective { sObjectiveName = "stroops_2", nTotalStroops = 2 });
			objectives.ObjectivesList.Add(new npc_base_objective { sObjectiveName = "stroops_4", nTotalStroops = 4 });
			objectives.ObjectivesList.Add(new npc_base_objective { sObjectiveName = "stroops_6", nTotalStroops = 6 });

			// DroneCalculatorTest: 140 drones and 14 ZB over three purchases (weights 1, 4, 9).
			var drones = Add<DroneCalculatorTest>("DroneCalculatorTest");
			drones.totalDroneNeeded = 140;
			drones.totalZB = 14;
			drones.totalBuyLimit = 3;

			// NewSignalTest: data per point of signal gained.
			var signal = Add<NewSignalTest>("NewSignalTest");
			signal.droneDataRate = 2;
		}

		static TextMeshPro Text(string name, Transform parent, string text)
		{
			var tmp = Add<TextMeshPro>(name, parent);
			tmp.text = text;
			return tmp;
		}
	}
}
