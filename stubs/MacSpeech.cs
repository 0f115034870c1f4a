// Stand-in for the Mac speech plug-in: Say prints the voice and the text that would be spoken.
public class MacSpeech : UnityEngine.MonoBehaviour
{
	public static MacSpeech I;
	public string[] voices = { "Anna", "Bruno", "Clara" };
	public string voice;

	void Awake()
	{
		I = this;
		voice = voices[0];
	}

	public void Say(string text)
	{
		System.Console.WriteLine(voice + " says: " + text);
	}
}
