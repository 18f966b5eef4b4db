/*
 * Logs the trophy name and reports SUCCESS at once, with no platform call; the user argument is
 * not kept.
 */
using UnityEngine;

public class PCUnlockTrophyCommand : AbstractCommand
{
		private string _trophyName;
		
		public PCUnlockTrophyCommand (IUser user, string trophyName) : base( null, null)
		{
				_trophyName = trophyName;
		}
		
		public override void Execute ()
		{
				Debug.Log ("Awarding trophy: " + _trophyName);
				_CommandDone (SUCCESS, null);
		}
}
