/*
 * Pairs a battle command with a slot; ToString shows the slot only for Change. The default is
 * CMove with slot 0, and the copy constructor duplicates both fields.
 */
using UnityEngine;

public class Command {

	public Command(ECommand act, int slot) {
		action = act;
		changeSlot = slot;
	}

	public Command(Command cmd) {
		action = cmd.action;
		changeSlot = cmd.changeSlot;
	}

	public Command() {

	}

	public ECommand action = ECommand.CMove;

	public int changeSlot = 0;

	public override string ToString ()
	{
		if (action == ECommand.Change)
			return string.Format ("Action:{0} (To:{1})", action, changeSlot);
		return string.Format("Action:{0}", action);
	}

}
