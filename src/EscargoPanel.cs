/*
 * Holds three audio sources and exposes one public method to play each of them separately.
 */
using UnityEngine;	

public class EscargoPanel : MonoBehaviour {
	public AudioSource eA;
	public AudioSource scarA;
	public AudioSource goA;

	public void PlayE() { eA.Play(); }
	public void PlaySCAR() { scarA.Play(); }
	public void PlayGO() { goA.Play(); }
}
