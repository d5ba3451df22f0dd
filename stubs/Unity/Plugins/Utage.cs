// Stand-in for the Utage story engine: AdvEngine plays a scenario label and reports its end. The
// scenarios are content that is not here, so a label "plays" for a fixed time and ends, unless
// EndScenario ends it first.
using System.Collections.Generic;
using UnityEngine;

namespace Utage
{
	public enum AdvColumnName { Command, Arg1, Arg2, Arg3, Arg4, Arg5, Arg6, Text }

	public class AdvParamManager
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public bool TrySetParameter(string name, object value) { values[name] = value; return true; }
	}

	public class AdvCommand
	{
		/// <summary>The scenario sheet is content that is not here, so every optional cell is empty.</summary>
		public T ParseCellOptional<T>(AdvColumnName name, T defaultValue) { return defaultValue; }
	}

	public class AdvCommandSendMessageByName : AdvCommand { }

	public class AdvEngine : MonoBehaviour
	{
		/// <summary>How long a scenario plays, in game seconds.</summary>
		public const float ScenarioSeconds = 10f;
		readonly AdvParamManager param = new AdvParamManager();
		float endTime = -1f;
		bool playing;

		public AdvParamManager Param { get { return param; } }
		public bool IsEndScenario { get { return !playing || Time.time >= endTime; } }
		public string CurrentLabel { get; private set; }

		public void JumpScenario(string label)
		{
			CurrentLabel = label;
			playing = true;
			endTime = Time.time + ScenarioSeconds;
			Debug.Log("Utage: scenario " + label + " plays");
		}

		public void EndScenario()
		{
			playing = false;
			Debug.Log("Utage: scenario " + CurrentLabel + " ended");
		}
	}
}
