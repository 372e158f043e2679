/*
 * Shows the run's distance on the result panel and marks a new best run; once marked, the next
 * frame submits the score and saves user data a single time. UpdateDistance compares and records
 * the best, while Update does the submission and toggles the new-items icon.
 */
using UnityEngine;

public class ResultPanelScript : MonoBehaviour
{
	public InterfaceScript interfaceScript;

	public bool interfaceActive;

	public GameObject Distance;

	public GameObject NewBestRun;

	public UILabel distanceLabel;

	public Localization localization;

	private bool pSubmit;

	public GameObject pNewIcon;

	private void Awake()
	{
		distanceLabel.text = "0";
		NewBestRun.SetActive(false);
		localization = GameObject.Find("Localization").GetComponent<Localization>();
	}

	private void Update()
	{
		if (base.gameObject.activeSelf && !pSubmit && NewBestRun.activeSelf)
		{
			Scripts.levelScript.SubmitScore(GameData.player.distance);
			pSubmit = true;
			UserData.Save();
		}
		if (GameData.newStringList.Count > 0)
		{
			pNewIcon.SetActive(true);
		}
		else
		{
			pNewIcon.SetActive(false);
		}
	}

	public void UpdateDistance()
	{
		distanceLabel.text = GameData.player.distance.ToString() + localization.Get("InterfaceDistanceText");
		// The comparison is strict, so equalling the previous best shows no marker.
		if (GameData.player.bestDistance < GameData.player.distance)
		{
			ShowBestRun();
			// Clearing the flag lets Update submit this new best once on its next frame.
			pSubmit = false;
		}
		else
		{
			hideBestRun();
		}
	}

	public void ShowBestRun()
	{
		NewBestRun.SetActive(true);
		GameData.player.bestDistance = GameData.player.distance;
	}

	public void hideBestRun()
	{
		NewBestRun.SetActive(false);
	}
}
