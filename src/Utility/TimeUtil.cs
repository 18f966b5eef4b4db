public static class TimeUtil
{
	/// <summary>
	/// A time in seconds as "m:ss", or "m:ss.hh" with hundredths.
	/// </summary>
	public static string FormatTime(float seconds, bool showHundredths)
	{
		if(seconds < 0f)
		{
			seconds = 0f;
		}

		int hundredths = (int)System.Math.Round(seconds * 100f);
		if(!showHundredths)
		{
			hundredths = (int)seconds * 100;
		}

		int minutes = hundredths / 6000;
		int secs = (hundredths / 100) % 60;

		string result = minutes + ":" + secs.ToString("00");
		if(showHundredths)
		{
			result += "." + (hundredths % 100).ToString("00");
		}
		return result;
	}
}
