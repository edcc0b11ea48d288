/*
 * Places one of eight tutorial cover objects over a target and turns them all off again. Every
 * static call goes through Instance, which Awake sets, so none may run before this object wakes.
 */
using UnityEngine;

/// <summary>
/// The tutorial's covers: each is one object put over the thing the player should press. Covers
/// stack until HideAll.
/// </summary>
public class TutorialMisc : MonoBehaviour
{
	public static TutorialMisc Instance;

	public GameObject CoverEverything;
	public GameObject CoverFull;
	public GameObject CoverMatch3;
	public GameObject CoverMatch5;
	public GameObject CoverStarMatch;
	public GameObject CoverPowerup;
	public GameObject CoverParking;
	public GameObject CoverUndo;

	/// <summary>
	/// Unlike the other covers, this one is not moved; it stays where the scene placed it.
	/// </summary>
	public static void ShowCoverEverything()
	{
		Instance.CoverEverything.SetActive(true);
	}

	public static void ShowCoverFull(GameObject target) { Cover(Instance.CoverFull, target); }
	public static void ShowCoverMatch3(GameObject target) { Cover(Instance.CoverMatch3, target); }
	public static void ShowCoverMatch5(GameObject target) { Cover(Instance.CoverMatch5, target); }
	public static void ShowCoverStarMatch(GameObject target) { Cover(Instance.CoverStarMatch, target); }
	public static void ShowCoverPowerup(GameObject target) { Cover(Instance.CoverPowerup, target); }
	public static void ShowCoverParking(GameObject target) { Cover(Instance.CoverParking, target); }
	public static void ShowCoverUndo(GameObject target) { Cover(Instance.CoverUndo, target); }

	static void Cover(GameObject cover, GameObject target)
	{
		// Keeps the target's x and y and sets z two lower: a target at (1, 2, 0) gets its cover at
		// (1, 2, -2).
		cover.transform.position = target.transform.position + new Vector3(0, 0, -2);
		cover.SetActive(true);
	}

	public static void HideAll()
	{
		Instance.CoverEverything.SetActive(false);
		Instance.CoverFull.SetActive(false);
		Instance.CoverMatch3.SetActive(false);
		Instance.CoverMatch5.SetActive(false);
		Instance.CoverStarMatch.SetActive(false);
		Instance.CoverPowerup.SetActive(false);
		Instance.CoverParking.SetActive(false);
		Instance.CoverUndo.SetActive(false);
	}

	void Awake()
	{
		Instance = this;
		// All covers start off, so none shows until a lesson asks for one.
		HideAll();
	}
}
