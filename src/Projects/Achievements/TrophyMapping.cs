/*
 * Singleton two-way lookup between trophy names and numbers, kept in a single dictionary keyed by
 * name.
 */
using System;
using System.Collections.Generic;
using VelraNix;

public class TrophyMapping : Singleton<TrophyMapping>
{
		private Dictionary<string, int>_trophyMappings = new Dictionary<string, int> ();
		
		public TrophyMapping ()
		{
		}
		
		public void AddTrophyMapping (string name, int trophyNumber)
		{
				// If a name is already present it keeps its first number, and the later call is
				// ignored.
				if (!_trophyMappings.ContainsKey (name))
				{
						_trophyMappings.Add (name, trophyNumber);
				}
		}
		
		public int GetTrophyNumber (string name)
		{
				if (_trophyMappings.ContainsKey (name))
				{
						return _trophyMappings [name];
				}
				else
				{
						OnScreenLog.Add ("No trophy with name " + name + " registered");
						throw new Exception ("No trophy with name " + name + " registered");
				}
		}
		
		public string GetTrophyName (int number)
		{
				// Linear scan over all entries. When two names share a number, the first one found
				// in enumeration order is returned; no match returns null.
				foreach(KeyValuePair<string, int> kvp in _trophyMappings)
				{
						if (kvp.Value == number)
								return kvp.Key;
				}
				
				return null;
		}
}
