using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Sound table row (Resources/Data/SoundTemplate.txt): Name = ':'-separated variant files under
/// Resources/Audio; the mutex columns are ','-separated sound keys ("" when none).
/// </summary>
public class SoundTemplate
{
	public string Name;
	public bool IsLoop;
	public float Volume;
	public float Delay;
	// Not played while one of these is playing.
	public string MutexSoundID;
	// Stopped when this one plays.
	public string MutexAndStopSoundID;

	private static Dictionary<string, SoundTemplate> sDic;

	public static Dictionary<string, SoundTemplate> Dic()
	{
		if (sDic == null)
		{
			sDic = new Dictionary<string, SoundTemplate>();
			foreach (string[] f in GameUtils.LoadTable("Data/SoundTemplate"))
			{
				if (f.Length < 7)
				{
					continue;
				}
				sDic[f[0]] = new SoundTemplate {
					Name = f[1],
					IsLoop = f[2] == "1",
					Volume = float.Parse(f[3], CultureInfo.InvariantCulture),
					Delay = float.Parse(f[4], CultureInfo.InvariantCulture),
					MutexSoundID = f[5],
					MutexAndStopSoundID = f[6],
				};
			}
		}
		return sDic;
	}
}
