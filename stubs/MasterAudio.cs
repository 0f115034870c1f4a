// Stand-in for the Master Audio sound mixer plug-in: each call prints one line that names the
// sound and where it plays, or what it stops, so that a run shows what a player would hear.
namespace DarkTonic.MasterAudio
{
	public class MasterAudio
	{
		public static void PlaySound3DAtVector3(string sound, UnityEngine.Vector3 position)
		{
			System.Console.WriteLine("Sound " + sound + " at " + position);
		}

		public static void PlaySound3DAndForget(string sound, UnityEngine.Transform source)
		{
			System.Console.WriteLine("Sound " + sound + " at " + source.gameObject.name);
		}

		public static void PlaySound3DAtTransform(string sound, UnityEngine.Transform source)
		{
			System.Console.WriteLine("Sound " + sound + " at " + source.gameObject.name);
		}

		public static void StopAllSoundsOfTransform(UnityEngine.Transform source)
		{
			System.Console.WriteLine("Sounds stopped at " + source.gameObject.name);
		}
	}
}
