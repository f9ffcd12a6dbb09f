/*
 * Recognizes slash-prefixed chat commands through a lazily created shared instance: CheckCommand
 * logs the line, splits it on spaces, lower-cases the first word and dispatches "openui" to
 * OpenUI.
 */
using UnityEngine;
using ION.Rule;
using ION.Simulation;
using ION.Share;

public class LineCommand {
	static LineCommand s_instance;
	public static LineCommand instance
	{
		get {
			if(s_instance == null)
			{
				s_instance = new LineCommand();
			}
			
			return s_instance;
		}
	}

	//커맨트 확인가능이면 true
	public bool CheckCommand(string command)
	{
		if(false == string.IsNullOrEmpty(command))
		{
			if(command[0] != '/') return false;

			CDebugRule.Log(LOG_TYPE.INFORMATION,command);

			string[] tokens = command.Substring(1).Split(' ');
			if(0 < tokens.Length)
			{
				string keyString = tokens[0].ToLower();

				switch(keyString)
				{
				case "openui":
					OpenUI(tokens);
					break;
				}
			}


			// Any input that starts with '/' returns true, even when its keyword matches no case.
			return true;
		}


		return false;
	}

	private void OpenUI(string[] tokens)
	{
	}
}
