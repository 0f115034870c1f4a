/*
 * Holds speech settings kept in PlayerPrefs and passes text to MacSpeech. Rate and voice changes
 * are saved as soon as they are made, and the voice is chosen by index into MacSpeech's voice
 * list.
 */
using UnityEngine;

public class TTS : MonoBehaviour
{
	public static TTS I;
	public int voiceNumber;
	public int rate;
	public VoiceEngines voiceEngine;

	void Awake()
	{
		I = this;
		voiceNumber = PlayerPrefs.GetInt("VoiceNumber", 0);
		rate = PlayerPrefs.GetInt("VoiceRate", 0);
		DetectVoiceEngine();
	}

	void OnDestroy()
	{
		I = null;
	}

	public void IncreaseRate()
	{
		// Grows by 100 each call with no upper limit.
		rate += 100;
		UnityEngine.Debug.Log(rate);
		PlayerPrefs.SetInt("VoiceRate", rate);
		PlayerPrefs.Save();
		Speak("Voice rate: " + rate, true);
	}

	public void DecreaseRate()
	{
		rate -= 100;
		// Rate stays at 0 or above: at 50, a decrease gives -50, clamped to 0.
		if(rate<0)
			rate = 0;
		PlayerPrefs.SetInt("VoiceRate", rate);
		PlayerPrefs.Save();
		Speak("Voice rate: " + rate, true);
	}

	public void Speak(string text, bool interrupt = false)
	{
		MacSpeech.I.Say(text);
	}
	public void SpeakAndWait(string text)
	{
	}

	public void Stop()
	{
	}

	public string ChangeVoiceEngine()
	{
		
			// Toggles between Tolk and SAPI; any other engine leaves the setting unchanged.
			if(voiceEngine==VoiceEngines.Tolk)
			{
				voiceEngine = VoiceEngines.SAPI;
				return "Voice Engine Changed to SAPI.";
			}
			if(voiceEngine==VoiceEngines.SAPI)
			{
				voiceEngine = VoiceEngines.Tolk;
				return "Voice Engine Changed to Tolk.";
			}
			else
			{
				return "Error. No voice engines set.";
			}
		
	}

	public string ChangeVoice()
	{
		int max = MacSpeech.I.voices.Length;
		// Cycles through the list: with three voices, 0 goes to 1, 1 to 2 and 2 back to 0.
		if(voiceNumber<max-1)
		{
			voiceNumber++;
			PlayerPrefs.SetInt("VoiceNumber", voiceNumber);
			PlayerPrefs.Save();
			MacSpeech.I.voice = MacSpeech.I.voices[voiceNumber];
			return "Voice set to " + MacSpeech.I.voice;
		}
		else
		{
			voiceNumber = 0;
			PlayerPrefs.SetInt("VoiceNumber", voiceNumber);
			PlayerPrefs.Save();
			MacSpeech.I.voice = MacSpeech.I.voices[voiceNumber];
			return "Voice set to " + MacSpeech.I.voice;
		}
	}

	public bool DetectVoiceEngine(VoiceEngines engineToDetect = VoiceEngines.None)
	{
		return false;
		
	}
	public void Pause()
	{
		
	}

}
