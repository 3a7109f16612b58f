/*
 * Stores the mute setting in PlayerPrefs, applies it to the background and button audio sources,
 * and mirrors it on two pairs of on/off buttons. InputManager.ToggleGameSound drives the toggling.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public static SoundManager INST;
	[SerializeField] GameObject SoundOnBtn,SoundOffBtn,SoundOnBtn2,SoundOffBtn2;
	[SerializeField] AudioSource BgSound;
	[SerializeField] AudioSource ButtonSound;
	
	void Awake()
	{
		INST = this;
		
		// A stored value outside 0 and 1 is reset to 0, which is unmuted.
		if(PlayerPrefs.GetInt("IsMute") != 0 && PlayerPrefs.GetInt("IsMute") != 1)
		{
			PlayerPrefs.SetInt("IsMute",0);
		}
		
		BgSound.mute = GD.IsMute;	
		ButtonSound.mute = GD.IsMute;	
		
		UpdateButtons();
	}
	
	void UpdateButtons()
	{
		SoundOnBtn.SetActive(PlayerPrefs.GetInt("IsMute") == 0);
		SoundOffBtn.SetActive(!SoundOnBtn.activeSelf);
		
		// The second pair copies the first, so both pairs always show the same state.
		SoundOnBtn2.SetActive(SoundOnBtn.activeSelf);
		SoundOffBtn2.SetActive(SoundOffBtn.activeSelf);
	}

	void OnEnable ()
	{	
		InputManager.ToggleGameSound += HandleToggleGameSound;
	}
	
	void OnDisable ()
	{
		InputManager.ToggleGameSound -= HandleToggleGameSound;		
	}

	void HandleToggleGameSound ()
	{
		if(PlayerPrefs.GetInt("IsMute") == 0)
			PlayerPrefs.SetInt("IsMute",1);
		else
			PlayerPrefs.SetInt("IsMute",0);
	
		UpdateButtons();
		
		BgSound.mute = GD.IsMute;
		ButtonSound.mute = GD.IsMute;
	}
	
	public void PlayButtonSound()
	{
		ButtonSound.Play();
	}
}
