using System;
using System.Collections;
using UnityEngine;

namespace Utils
{
	/// <summary>
	/// Keeps a user's save data (the Hashtable made by SaveData.Serialize) in PlayerPrefs,
	/// as JSON text under a key of its own per user.
	/// </summary>
	public static class SaveDataUtil
	{
		private const string _KEY_PREFIX = "SAVE_DATA_";

		public static void SaveToPlayerPrefs( string saveId, object saveData )
		{
			string json = MiniJSON.jsonEncode( saveData );
			if( json == null )
			{
				throw( new Exception( "Save data of " + saveId + " could not be encoded" ) );
			}

			PlayerPrefs.SetString( _GetKey( saveId ), json );
			PlayerPrefs.Save();
		}

		/// <returns>The saved data (a Hashtable), or null when nothing was saved yet.</returns>
		public static object LoadFromPlayerPrefs( string saveId )
		{
			string key = _GetKey( saveId );
			if( !PlayerPrefs.HasKey( key ) )
			{
				return( null );
			}

			string json = PlayerPrefs.GetString( key );
			if( string.IsNullOrEmpty( json ) )
			{
				return( null );
			}

			Hashtable data = MiniJSON.jsonDecode( json ) as Hashtable;
			if( data == null )
			{
				throw( new Exception( "Save data of " + saveId + " is damaged" ) );
			}

			return( data );
		}

		public static void ResetPlayerPrefs( string saveId )
		{
			PlayerPrefs.DeleteKey( _GetKey( saveId ) );
			PlayerPrefs.Save();
		}

		private static string _GetKey( string saveId )
		{
			return( _KEY_PREFIX + saveId );
		}
	}
}
